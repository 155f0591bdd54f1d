using System;
using System.Runtime.InteropServices;
using uEye.Types;

namespace uEye
{
  /// <summary>
  /// Wraps the on-camera image buffer: iteration and image ranges, transfers, releases and the
  /// enable switch.
  /// </summary>
  public class ImageBuffer : IBaseSubCamera
  {
    /// <summary>
    /// Construct the ImageBuffer class.
    /// </summary>
    public ImageBuffer(Camera camParent)
      : base(camParent)
    {
    }

    internal ImageBuffer()
      : base()
    {
    }

    /// <summary>
    /// This function returns the information about the iterations range.
    /// </summary>
    /// <param name="s32First">Identifier of the first iteration.</param>
    /// <param name="s32Last">Identifier of the last iteration.</param>
    /// <returns>Status</returns>
    public unsafe Defines.Status GetIterationRange(out int s32First, out int s32Last)
    {
      Defines.Status statRet = Defines.Status.Success;
      s32First = 0;
      s32Last = 0;

      uEye.Interface.ImageBuffer.Types.ID_RANGE idRange = new uEye.Interface.ImageBuffer.Types.ID_RANGE();

      UInt32 u32Cmd = (UInt32)uEye.Interface.ImageBuffer.Constants.RangeIteration.Get; 
      // The size passed to the driver comes from the marshalled struct layout, which must match
      // the native one.
      UInt32 u32Size = Convert.ToUInt32( Marshal.SizeOf( idRange ) );
      statRet = (Defines.Status)uEye.Interface.ImageBuffer.Func(m_CameraHandle, u32Cmd, &idRange, u32Size);

      if( statRet == Defines.Status.Success )
      {
        s32First = idRange.s32First;
        s32Last = idRange.s32Last;
      }

      return statRet;
    }

    /// <summary>
    /// This function returns the information about the iterations range.
    /// </summary>
    /// <param name="iterationRange">Identifier of the first and last iteration. Type of ret is Range<int></param>
    /// <returns>Status</returns>
    public Defines.Status GetIterationRange( out Types.Range<int> iterationRange )
    {
      Defines.Status statRet = Defines.Status.Success;
      iterationRange = new Types.Range<int>();

      Int32 Min, Max;

      // Unlike the other Range overloads, the fields are copied even on failure; they are then
      // zero from the initialisation.
      statRet = GetIterationRange( out Min, out Max );
      iterationRange.Minimum = Min;
      iterationRange.Maximum = Max;

      return statRet;
    }

    /// <summary>
    /// With this function you can retrieve the image IDs of an iteration.
    /// </summary>
    /// <param name="u32Iteration">Queried iteration.</param>
    /// <param name="s32First">Identifier of the first image of the iteration.</param>
    /// <param name="s32Last">Identifier of the last image of the iteration.</param>
    /// <returns>Status</returns>
    public unsafe Defines.Status GetImageRange(uint u32Iteration, out int s32First, out int s32Last)
    {
      Defines.Status statRet = Defines.Status.Success;
      uEye.Interface.ImageBuffer.Types.IMGBUF_ITERATION_INFO item = new uEye.Interface.ImageBuffer.Types.IMGBUF_ITERATION_INFO();
      // The iteration ID is an input the driver reads from the same struct it fills with the image
      // range.
      item.u32IterationID = u32Iteration;
      s32First = 0;
      s32Last = 0;

      UInt32 u32Cmd = (UInt32)uEye.Interface.ImageBuffer.Constants.Command.GetIterationInfo;
      UInt32 u32Size = Convert.ToUInt32( Marshal.SizeOf( item ) );
      statRet = (Defines.Status)uEye.Interface.ImageBuffer.Func(m_CameraHandle, u32Cmd, &item, u32Size);

      if (statRet == Defines.Status.Success)
      {
        s32First = item.rangeImageID.s32First;
        s32Last = item.rangeImageID.s32Last;
      }

      return statRet;
    }

    /// <summary>
    /// With this function you can retrieve the image IDs of an iteration.
    /// </summary>
    /// <param name="u32Iteration">Queried iteration.</param>
    /// <param name="imageRange">Range object with ids of the first image of the iteration and the last image of the iteration.</param>
    /// <returns>Status</returns>
    public Defines.Status GetImageRange(uint u32Iteration, out Types.Range<int> imageRange)
    {
      Defines.Status statRet = Defines.Status.Success;
      imageRange = new Types.Range<int>();

      Int32 Min, Max;

      // Fields are copied regardless of status; on failure both are zero.
      statRet = GetImageRange( u32Iteration, out Min, out Max );
      imageRange.Minimum = Min;
      imageRange.Maximum = Max;

      return statRet;
    }

    /// <summary>
    /// With this function you can make an image available to the application program.
    /// </summary>
    /// <param name="u32Iteration">Queried iteration.</param>
    /// <param name="s32Image">Queried image.</param>
    /// <returns>Status</returns>
    public unsafe Defines.Status TransferImage(UInt32 u32Iteration, Int32 s32Image)
    {
      Defines.Status statRet = Defines.Status.Success;
      uEye.Interface.ImageBuffer.Types.IMGBUF_ITEM item = new uEye.Interface.ImageBuffer.Types.IMGBUF_ITEM();
      item.u32IteradtionID = u32Iteration;
      item.s32ImageID = s32Image;

      UInt32 u32Cmd = (UInt32)uEye.Interface.ImageBuffer.Constants.Command.TransferImage;
      UInt32 u32Size = Convert.ToUInt32(Marshal.SizeOf(item));
      statRet = (Defines.Status)uEye.Interface.ImageBuffer.Func(m_CameraHandle, u32Cmd, &item, u32Size);

      return statRet;
    }

    /// <summary>
    /// With this function you can release an iteration for recycling purposes.
    /// </summary>
    /// <param name="u32Iteration">Iteration to be released</param>
    /// <returns>Status</returns>
    public unsafe Defines.Status ReleaseIteration(UInt32 u32Iteration)
    {
      Defines.Status statRet = Defines.Status.Success;

      UInt32 u32Cmd = (UInt32)uEye.Interface.ImageBuffer.Constants.Command.ReleaseIteration;
      UInt32 u32Size = Convert.ToUInt32(Marshal.SizeOf(u32Iteration));
      // The iteration number is passed by address from the parameter itself; the driver reads one
      // uint.
      statRet = (Defines.Status)uEye.Interface.ImageBuffer.Func(m_CameraHandle, u32Cmd, &u32Iteration, u32Size);

      return statRet;
    }

    /// <summary>
    /// With this function you can retrieve the support of the image buffer of the device.
    /// </summary>
    /// <param name="bSupported">true if the Imagebuffer is supported false if not</param>
    /// <returns>Status</returns>
    public unsafe Defines.Status GetSupported(out bool bSupported)
    {
      Defines.Status statRet = Defines.Status.Success;

      bSupported = false;
      UInt32 u32Support = 0;

      // Support is read through the transfer capability query, not an image buffer command.
      UInt32 u32Cmd = (UInt32)uEye.Interface.Transfer.Constants.Command.GetCapabilities;
      UInt32 u32Size = Convert.ToUInt32(Marshal.SizeOf(u32Support));
      statRet = (Defines.Status)uEye.Interface.Transfer.Func(m_CameraHandle, u32Cmd, &u32Support, u32Size);

      // Support needs both a successful call and the use-image-buffer capability bit.
      if ((statRet == Defines.Status.Success) && ((u32Support & (UInt32)uEye.Interface.Transfer.Constants.Caps.UseImageBuffer) != 0))
      {
        bSupported = true;
      }

      return statRet;
    }

    /// <summary>
    /// This function enables or disables the image buffer.
    /// </summary>
    public bool Enabled
    {
      get
      {
        bool Enabled;
        // The status is dropped; a failed query reads as disabled.
        GetEnable(out Enabled);

        return Enabled;
      }
      set
      {
        SetEnable(value);
      }
    }

    /// <summary>
    /// This function enables or disables the image buffer.
    /// </summary>
    /// <param name="bEnable">Enable/disable flag</param>
    /// <returns>Status</returns>
    public unsafe Defines.Status SetEnable(bool bEnable)
    {
      Defines.Status statRet = Defines.Status.Success;

      UInt32 u32Mode = bEnable ? (UInt32)uEye.Interface.Transfer.Constants.Action.Enable : (UInt32)uEye.Interface.Transfer.Constants.Action.Disable ;

      UInt32 u32Cmd = (UInt32)uEye.Interface.Transfer.Constants.Command.Set;
      UInt32 u32Size = Convert.ToUInt32(Marshal.SizeOf(u32Mode));
      statRet = (Defines.Status)uEye.Interface.Transfer.Func(m_CameraHandle, u32Cmd, &u32Mode, u32Size);
      return statRet;
    }

    /// <summary>
    /// This function checks whether the image buffer is enabled.
    /// </summary>
    /// <param name="bEnable">Enable/disable flag</param>
    /// <returns>Status</returns>
    public unsafe Defines.Status GetEnable(out bool bEnable)
    {
      Defines.Status statRet = Defines.Status.Success;
      bEnable = false;

      UInt32 u32Mode = 0;

      UInt32 u32Cmd = (UInt32)uEye.Interface.Transfer.Constants.Command.Get;
      UInt32 u32Size = Convert.ToUInt32(Marshal.SizeOf(u32Mode));
      statRet = (Defines.Status)uEye.Interface.Transfer.Func(m_CameraHandle, u32Cmd, &u32Mode, u32Size);

      // Enabled only when the call succeeds and the mode equals the enable action value exactly.
      if ((statRet == Defines.Status.Success) && (u32Mode == (UInt32)uEye.Interface.Transfer.Constants.Action.Enable))
      {
        bEnable = true;
      }

      return statRet;
    }

    /// <summary>
    /// Returns a flag If the image buffer is supported
    /// </summary>
    public bool Supported
    {
      get
      {
        bool Supported;
        GetSupported(out Supported);

        return Supported;
      }
    }
  }
}
