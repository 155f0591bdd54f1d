/*
 * Edge polarity choice: Falling is zero and Rising is one.
 */
namespace uEye.Defines.IO
{
  public enum Edge
  {
    Falling = 0,
    Rising = 1,
  }
}
