using System;

namespace uEye.Defines
{
  /// <summary> Frame subsampling types. </summary>
  [Flags]
  public enum SubsamplingType
  {
    /// <summary> Color subsampling (all sensor types). </summary>
    Color = 0x01,

    /// <summary> Monochrome subsampling (all sensor types). </summary>
    Mono = 0x02,
  }
}
