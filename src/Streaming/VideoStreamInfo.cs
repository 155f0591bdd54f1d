using System;
using System.Runtime.InteropServices;

namespace uEye.Streaming
{
  /// <summary>
  /// Sequential layout embeds VideoConfiguration inline after the two ids.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  public struct VideoStreamInfo
  {
    #region Public Fields

    /// <summary>
    /// The id session.
    /// </summary>
    public IntPtr idSession;

    /// <summary>
    /// The id stream.
    /// </summary>
    public IntPtr idStream;

    /// <summary>
    /// The video configuration.
    /// </summary>
    public VideoConfiguration videoConfiguration;

    #endregion
  }
}
