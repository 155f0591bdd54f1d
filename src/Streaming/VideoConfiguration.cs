namespace uEye.Streaming
{
  using System;

  using uEye.Streaming.Defines;

  /// <summary>
  /// This struct has no StructLayout attribute, but a C# struct defaults to sequential layout
  /// anyway. It is embedded in VideoStreamInfo, so reordering its fields changes that struct's
  /// layout too. Codec None takes the type of the last configured source.
  /// </summary>
  public struct VideoConfiguration
  {
    #region Public Fields

    /// <summary>
    /// The src width.
    /// </summary>
    public Int32 srcWidth;

    /// <summary>
    /// The src height.
    /// </summary>
    public Int32 srcHeight;

    /// <summary>
    /// The dst width.
    /// </summary>
    public Int32 dstWidth;

    /// <summary>
    /// The dst height.
    /// </summary>
    public Int32 dstHeight;

    /// <summary>
    /// The src pixelformat.
    /// </summary>
    public PixelFormat srcPixelformat;

    /// <summary>
    /// The dst pixelformat.
    /// </summary>
    public PixelFormat dstPixelformat;

    /// <summary>
    /// The src codec.
    /// </summary>
    public Codec srcCodec;

    /// <summary>
    /// The dst codec.
    /// </summary>
    public Codec dstCodec;

    /// <summary>
    /// The framerate.
    /// </summary>
    public Int32 framerate;

    /// <summary>
    /// The bitrate.
    /// </summary>
    public uint bitrate;

    #endregion
  }
}
