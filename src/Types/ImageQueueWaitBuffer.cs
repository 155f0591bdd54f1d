/*
 * Sequential-layout struct carrying a wait timeout and two native pointers for an image queue
 * wait.
 */
namespace uEye.Types
{
  using System;
  using System.Runtime.InteropServices;

  [StructLayout(LayoutKind.Sequential)]
  public struct ImageQueueWaitBuffer
  {
    #region Public Fields

    public uint Timeout;
    public IntPtr ppcMem;
    public IntPtr pnMemID;

    #endregion
  }
}
