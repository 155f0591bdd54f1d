/*
 * LED selector and state codes; One and Red share 0, Two and Green share 1.
 */
namespace uEye.Defines.IO
{  
  public enum LedState
  {
    One = 0x00,
    Two = 0x01,
    Red = 0x00,
    Green = 0x01,
    Off = 0x03,
    Blink = 0x04,
    BlinkFiveTimes = 0x06
  }
}
