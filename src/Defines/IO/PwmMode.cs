/*
 * PWM targets: Flash uses 0x8000, and the two GPIOs use 1 and 2.
 */
namespace uEye.Defines.IO
{
  public enum PwmMode
  {
    Flash = (0x8000),
    Gpio1 = (0x0001),
    Gpio2 = (0x0002)
  }
}
