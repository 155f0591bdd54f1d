using System;

namespace uEye.Defines.Whitebalance
{
  /// <summary>
  /// The two methods are separate bits, and zero has no name, so a default value matches neither
  /// type.
  /// </summary>
  [Flags]
  public enum Type
  {
    GreyWorld = 0x01,         //!< The brightness levels per color component are equalized for the overall image.  Side effects can include very strong brightness blanking and saturation effects.
		ColorTemperature = 0x02,  //!< Specifying a color temperature to fine tune the white balance setting which shifts the colors of the picture towards the red or blue end of the spectrum.
	}
}
