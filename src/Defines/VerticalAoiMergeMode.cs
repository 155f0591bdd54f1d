/*
 * Single-choice vertical AOI merge modes numbered 0 to 6, not flags.
 */
namespace uEye.Defines
{
  public enum VerticalAoiMergeMode
  {
    Off = 0x00,
    Freerun = 0x01,
    Software = 0x02,
    FallingGpio1 = 0x03,
    RisingGpio1 = 0x04,
    FallingGpio2 = 0x05,
    RisingGpio2 = 0x06
  }
}
