/*
 * White balance mode flags; Disable is zero and every other mode owns one bit, 0x01 to 0x80.
 */
using System;

namespace uEye.Defines.Whitebalance
{
  [Flags]
  public enum WhiteBalanceMode 
	{
		Disable				      = 0x00,
		Automatic			      = 0x01,
		AllPullin				      = 0x02,
		IncandescentLamp	  = 0x04,
		FluorescentDL		      = 0x08,
		OutdoorClearSky		  = 0x10,
		OutdoorCloudy		    = 0x20,
		FluorescentLamp		  = 0x40,
		FluorescentNL		    = 0x80,
	}
}
