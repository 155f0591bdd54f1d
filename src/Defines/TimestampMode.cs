/*
 * Timestamp handling codes; Ignore is -1, so the int base stays signed.
 */
namespace uEye.Defines
{
  public enum TimestampMode
  {
    Ignore = -1,
    Once = 0x01
  }
}
