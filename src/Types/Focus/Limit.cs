namespace uEye.Types.Focus
{
  using System;
  using System.Runtime.InteropServices;

  /// <summary>
  /// Sequential layout with Min before Max. Nothing here checks that Min is at most Max.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  public struct Limit
  {
    #region Public Fields

    /// <summary>
    /// The min.
    /// </summary>
    public Int32 Min;

    /// <summary>
    /// The max.
    /// </summary>
    public Int32 Max;

    #endregion
  }
}
