namespace uEye.Types
{
  using System;
  using System.Runtime.InteropServices;

  using uEye.Defines.IO;

  /// <summary> Structure to write flash configurations</summary>
  [StructLayout(LayoutKind.Sequential)]
  public struct SequencerFlashConfiguration
  {
    /// <summary> The operation mode of the channel.</summary>
    public FlashMode u32Mode;

    /// <summary> set this to the duration from the start of the flash output to the end of the flash output</summary>
    public Int32 u32Duration;

    /// <summary>set this to the exposure time received by a call to <see cref="Camera.Timing.Exposure.Time.Max()"/></summary>
    public Int32 u32Delay;

  }
}
