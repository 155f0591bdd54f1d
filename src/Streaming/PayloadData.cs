using System;
using System.Runtime.InteropServices;

namespace uEye.Streaming
{
  /// <summary>
  /// Sequential layout keeps the field order for marshaling. cbSizeOfData gives the number of bytes
  /// at pData.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  public struct PayloadData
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
    /// The p data.
    /// </summary>
    public IntPtr pData;
    
    /// <summary>
    /// The cb size of data.
    /// </summary>
    public Int32 cbSizeOfData;

    #endregion
  }
}
