using System;
using System.Runtime.InteropServices;

namespace uEye.Streaming
{
  /// <summary>
  /// Sequential layout keeps the field order for marshaling. The string fields use the default
  /// marshaling, since no CharSet is set.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  public struct SessionInfo
  {
    #region Public Fields

    /// <summary>
    /// The id session.
    /// </summary>
    public IntPtr idSession;

    /// <summary>
    /// The str name.
    /// </summary>
    public string strName;

    /// <summary>
    /// The str info.
    /// </summary>
    public string strInfo;

    /// <summary>
    /// The str description.
    /// </summary>
    public string strDescription;

    /// <summary>
    /// The str url.
    /// </summary>
    public string strURL;

    #endregion
  }
}
