using System;

namespace uEye.Defines.Whitebalance
{
  /// <summary>
  /// This has the same bit values as GainPhotomMode, plus CenterAverage at 0x10. Keep the shared
  /// values aligned between the two enums.
  /// </summary>
  [Flags]
  public enum ShutterPhotomMode 
	{
		None					  = 0x00, //!< Exposure is set to continuously working and will not switch off.
		CenterWeighted	= 0x01, //!< The center of the image is preferred when determining the brightness.
		CenterSpot      = 0x02, //!< Only the image center is weighted in determining the brightness.
		Portrait        = 0x04, //!< Face detection is switched on.
		Landscape       = 0x08, //!< The back of the image is preferred when determining the brightness.
		CenterAverage   = 0x10, //!< The average value of the image is calculated taking into account the central region.
	}
}
