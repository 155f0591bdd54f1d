using System;

namespace uEye.Defines.Whitebalance
{
  /// <summary>
  /// Disable is zero. The fixed modes set the minimum exposure to one mains period: 1/50 Hz gives
  /// 20 ms and 1/60 Hz gives 16.666 ms.
  /// </summary>
  [Flags]
  public enum AntiFlickerMode 
	{
		Disable			= 0x00, //!< Disables the anti-flicker detection.
		SensorAuto	= 0x01, //!< Automatically detects the ambient frequency.
		Sensor50Fixed	= 0x02, //!< Correspondingly sets minimum exposure to 20.000 ms.
		Sensor60Fixed	= 0x04, //!< Correspondingly sets minimum exposure to 16.666 ms.
	}
}
