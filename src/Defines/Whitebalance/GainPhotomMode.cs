using System;

namespace uEye.Defines.Whitebalance
{
  /// <summary>
  /// None is zero, so HasFlag(None) is always true. The other modes each use one bit.
  /// </summary>
  [Flags]
  public enum GainPhotomMode 
	{
		None					  = 0x00, //!< Exposure is set to continuously working and will not switch off.
		CenterWeighted	= 0x01, //!< The center of the image is preferred when determining the brightness.
		CenterSpot      = 0x02, //!< Only the image center is weighted in determining the brightness.
		Portrait        = 0x04, //!< Face detection is switched on.
		Landscape       = 0x08, //!< The back of the image is preferred when determining the brightness.
	}
}
