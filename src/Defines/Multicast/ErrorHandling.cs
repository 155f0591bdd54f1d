/*
 * Multicast error-handling choices as distinct codes 1 to 4, not bit flags.
 */
namespace uEye.Defines.Multicast
{
  public enum ErrorHandling
  {
    RejectImages = 0x00000001,
    IgnoreMissingParts = 0x00000002,
    MergeImagesReleaseOnComplete = 0x00000003,
    MergeImagesReleaseOnReceivedImgLen = 0x00000004
  }
}
