using System;
using System.Runtime.InteropServices;

using uEye.Types;
using uEye.Interface;

namespace uEye
{
    /// <summary>
    /// Represents a function wrapper to be able to transfer images directly into an application define buffer.
    /// </summary>
    #region sample
    /// <example>
    /// <h2>Sample transferring images into application define buffers and handle arrived data</h2>
    /// The following main method shows, how to capture images into user defined buffers.
    /// <c>m_Cam</c> is a field of the type <see cref="uEye.Camera"/>.
    /// <code>
    /// Status statusRet = Status.Success;
    /// //--------------------------------------
    /// // open a connection to the first free camera available
    /// this.status = this.m_Cam.Init(0);
    ///
    /// statusRet = m_Cam.MemoryImageBuffer.SetEnable(true);
    ///
    /// int Iteration;
    /// int Image;
    /// int nImageID;
    /// UInt64 nInSequence;
    /// UInt64 nOutSequence;
    ///
    /// bool initStatus = true;
    /// int memId;
    /// IntPtr memPointer;
    /// UInt32 bytesPerPixel = 3;
    /// Bitmap bmp_320x190 = new Bitmap(320, 180, PixelFormat.Format24bppRgb);
    /// int lineIncrement = bmp.Width * bytesPerPixel;
    /// System.Drawing.Imaging.BitmapData bitmapdata;
    /// // allocate some image Memory using the Bitmap class
    /// bitmapdata = bmp_320x190.LockBits(new Rectangle(0, 0, bmp_320x190.Width, bmp_320x190.Height), System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
    /// m_Cam.Memory.AllocUserMem(320, 180, 24, 1, 10, bitmapdata.Scan0, out memId);
    ///
    /// statusRet = m_Cam.MemoryImageBuffer.TransferImage(1, 1);
    /// statusRet = m_Cam.MemoryImageBuffer.GetImageRange(0, out Iteration, out Image);
    ///
    /// m_Cam.MemoryImageBuffer.ReleaseIteration(0);
    /// //--------------------------------------
    /// // close the connection to the camera
    /// statusRet = m_Cam.Exit();
    ///
    /// </code>
    /// </example>
    #endregion sample
    public class MemoryImageBuffer : IBaseSubCamera
    {
        /// <summary>
        /// Initializes a new object of the type <see cref="uEye.MemoryImageBuffer"/>.
        /// </summary>
        /// <param name="camParent">Parent object of type <see cref="uEye.Camera"/>.</param>
        public MemoryImageBuffer(Camera camParent)
            : base(camParent)
        { }

        /// <summary>
        /// The default constructor is not used.
        /// </summary>
        internal MemoryImageBuffer() { }


        /// <summary>
        /// Specifies the range of acquired image iterations.
        /// </summary>
        /// <param name="s32First">The ID of the first iteration.</param>
        /// <param name="s32Last">The ID of the last iteration.</param>
        /// <returns>An enumeration of type <see cref="uEye.Defines.Status"/>.</returns>
        public unsafe Defines.Status GetIterationRange(out int s32First, out int s32Last)
        {
            s32First = 0;
            s32Last = 0;
            // The struct is sized with Marshal.SizeOf so the driver is told the exact byte count
            // of the range record.
            ImageBuffer.Types.ID_RANGE rng = new ImageBuffer.Types.ID_RANGE();
            // This image buffer command returns the first and last iteration IDs.
            const uint nCommand = (uint)ImageBuffer.Command.IS_IMGBUF_DEVMEM_CMD_GET_AVAILABLE_ITERATIONS;
            uint size = System.Convert.ToUInt32(Marshal.SizeOf(rng));

            // The struct is a local, so it lives on the stack and needs no pinning before its
            // address is taken.
            int ret = ImageBuffer.Func(this.m_CameraHandle, nCommand, &rng, size);
            if (ret == (int)Defines.Status.Success)
            {
                // Out values are copied only on success; on failure both stay zero.
                s32First = rng.s32First;
                s32Last = rng.s32Last;
            }

            return (Defines.Status)ret;
        }

        /// <summary>
        /// Specifies the range of acquired image iterations.
        /// </summary>
        /// <param name="iterationRange">The ID range of the first and last acquired iteration.</param>
        /// <returns>An enumeration of type <see cref="uEye.Defines.Status"/>.</returns>
        public Defines.Status GetIterationRange(out Range<int> iterationRange)
        {
            // The range is filled even on failure, then holding zeros, so the returned status is
            // the only error signal.
            iterationRange = new Range<int>();
            int min = 0;
            int max = 0;

            Defines.Status status = GetIterationRange(out min, out max);
            iterationRange.Minimum = min;
            iterationRange.Maximum = max;

            return status;
        }

        /// <summary>
        /// Returns for a given iteration the ranges of the image IDs that correspond to it.
        /// </summary>
        /// <param name="u32Iteration">The iteration to get more detailed information.</param>
        /// <param name="s32First">The ID of the first image in this iteration.</param>
        /// <param name="s32Last">The ID of the last image in this iteration.</param>
        /// <returns>An enumeration of type <see cref="uEye.Defines.Status"/>.</returns>
        public unsafe Defines.Status GetImageRange(uint u32Iteration, out int s32First, out int s32Last)
        {
            // The iteration ID goes in and the image ID range comes back in the same struct.
            ImageBuffer.Types.IMGBUF_ITERATION_INFO ii = new ImageBuffer.Types.IMGBUF_ITERATION_INFO();
            ii.u32IterationID = u32Iteration;
            s32First = 0;
            s32Last = 0;
            // This command asks for the image range of one iteration.
            const uint nCommand = (uint)ImageBuffer.Command.IS_IMGBUF_DEVMEM_CMD_GET_ITERATION_INFO;
            uint size = System.Convert.ToUInt32(Marshal.SizeOf(ii));

            int ret = ImageBuffer.Func(this.m_CameraHandle, nCommand, &ii, size);
            if (ret == (int)Defines.Status.Success)
            {
                // Copied only on Success, so a failed call reports the range 0 to 0.
                s32First = ii.rangeImageID.s32First;
                s32Last = ii.rangeImageID.s32Last;
            }

            return (Defines.Status)ret;
        }
        /// <summary>
        /// Returns for a given iteration the ranges of the image IDs that correspond to it.
        /// </summary>
        /// <param name="u32Iteration">The iteration to get more detailed information.</param>
        /// <param name="imageRange">The detailed information about the iteration.</param>
        /// <returns>An enumeration of type <see cref="uEye.Defines.Status"/>.</returns>
        public Defines.Status GetImageRange(uint u32Iteration, out Range<int> imageRange)
        {
            // Zeros are stored on failure, as with the iteration range overload.
            imageRange = new Range<int>();
            int first = 0;
            int last = 0;

            Defines.Status status = GetImageRange(u32Iteration, out first, out last);
            imageRange.Minimum = first;
            imageRange.Maximum = last;

            return status;
        }

        /// <summary>
        /// Triggers the transfer of the specified image into the specified user buffer.
        /// </summary>
        /// <param name="u32Iteration">The iteration in which the specified image is located.
        /// May also be IS_IMGBUF_TARGET_LAST_CAPTURED_IMAGE.</param>
        /// <param name="s32Image">The image within the specified iteration to assign.
        /// For low load capture operations, the same ID as that of the image to transfer
        /// must be specified. For high load operations, IS_IMGBUF_TARGET_ANY_IMAGE can
        /// also be specified here.</param>
        /// <returns>An enumeration of type <see cref="uEye.Defines.Status"/>.</returns>
        public unsafe Defines.Status TransferImage(uint u32Iteration, int s32Image)
        {
            // The item names the source image by iteration and image ID; the target buffer is not
            // passed here.
            ImageBuffer.Types.IMGBUF_ITEM itm = new ImageBuffer.Types.IMGBUF_ITEM();

            itm.u32IteradtionID = u32Iteration;
            itm.s32ImageID = s32Image;
            // This command starts the transfer into a user buffer.
            const uint nCommand = (uint)ImageBuffer.Command.IS_IMGBUF_DEVMEM_CMD_TRANSFER_IMAGE;
            uint size = System.Convert.ToUInt32(Marshal.SizeOf(itm));

            return (Defines.Status)ImageBuffer.Func(this.m_CameraHandle, nCommand, &itm, size);
        }

        /// <summary>
        /// Releases an image iteration and its images from the capture queue.
        /// </summary>
        /// <param name="u32Iteration">The iteration to release.</param>
        /// <returns>An enumeration of type <see cref="uEye.Defines.Status"/>.</returns>
        public unsafe Defines.Status ReleaseIteration(uint u32Iteration)
        {
            // This command releases the iteration given by value; its address is passed because
            // the function takes a pointer.
            const uint nCommand = (uint)ImageBuffer.Command.IS_IMGBUF_DEVMEM_CMD_RELEASE_ITERATIONS;
            // Marshal.SizeOf of a uint is four, which is the byte count the driver expects for an
            // iteration ID.
            uint size = System.Convert.ToUInt32(Marshal.SizeOf(u32Iteration));

            // u32Iteration is a by-value parameter on the stack, so taking its address needs no
            // fixed block.
            return (Defines.Status)ImageBuffer.Func(this.m_CameraHandle, nCommand, &u32Iteration, size);
        }



        /// <summary>
        /// Gets a value indicating whether the image buffer is supported.
        /// </summary>
        /// <param name="bSupported">True if the image buffer is supported, false if not.
        /// </param>
        /// <returns>An enumeration of type <see cref="uEye.Defines.Status"/>.</returns>
        public unsafe Defines.Status GetSupported(out bool bSupported)
        {
            bSupported = false;
            uint u32Value = 0;
            // This transfer command is the support query, unlike the image buffer commands above.
            const uint nCommand = (uint)Interface.Transfer.Command.TRANSFER_CMD_GET_IMAGE_DESTINATION_CAPABILITIES;
            uint size = System.Convert.ToUInt32(Marshal.SizeOf(u32Value));

            int ret = Interface.Transfer.Func(this.m_CameraHandle, nCommand, &u32Value, size);
            if (ret == (int)Defines.Status.Success)
            {
                // Only bit 0 is tested, so other set bits do not affect the result.
                if ((u32Value & 1u) != 0)
                {
                    bSupported = true;
                }
            }

            return (Defines.Status)ret;
        }



        /// <summary>
        /// Gets or sets a value indicating whether the image buffer is enabled.
        /// </summary>
        public bool Enabled
        {
            get
            {
                // The status from GetEnable is dropped, so a failed query reads as false rather
                // than raising an error.
                bool enabled;
                this.GetEnable(out enabled);
                return enabled;
            }

            // Any error status from SetEnable is lost through the property setter.
            set { this.SetEnable(value); }
        }

        /// <summary>
        /// Enables the image buffer.
        /// </summary>
        /// <param name="bEnable">True to turn on the image buffer transfer or false to switch off.
        /// </param>
        /// <returns>An enumeration of type <see cref="uEye.Defines.Status"/>.</returns>
        public unsafe Defines.Status SetEnable(bool bEnable)
        {
            // Disable is sent as 2, not 0, so the value is not a plain boolean.
            uint u32Value = bEnable ? (uint)Interface.Transfer.Target.IS_TRANSFER_DESTINATION_DEVICE_MEMORY : (uint)Interface.Transfer.Target.IS_TRANSFER_DESTINATION_USER_MEMORY;
            // This command sets the enable state; GetEnable reads it back.
            uint nCommand = (uint)Interface.Transfer.Command.TRANSFER_CMD_SET_IMAGE_DESTINATION;
            uint size = System.Convert.ToUInt32(Marshal.SizeOf(u32Value));

            return (Defines.Status)Interface.Transfer.Func(this.m_CameraHandle, nCommand, &u32Value, size);
        }

        /// <summary>
        /// Gets a value indicating whether the image buffer is enabled.
        /// </summary>
        /// <param name="bEnable">True if the image buffer transfer is turned on, false if it is switched off.
        /// </param>
        /// <returns>An enumeration of type <see cref="uEye.Defines.Status"/>.</returns>
        public unsafe Defines.Status GetEnable(out bool bEnable)
        {
            bEnable = false;
            uint u32Value = 0;
            uint nCommand = (uint)Interface.Transfer.Command.TRANSFER_CMD_GET_IMAGE_DESTINATION;
            uint size = System.Convert.ToUInt32(Marshal.SizeOf(u32Value));

            int ret = Interface.Transfer.Func(this.m_CameraHandle, nCommand, &u32Value, size);
            if (ret == (int)Defines.Status.Success)
            {
                // Only exactly 1 counts as enabled; the disable value 2 and any other value read
                // as false.
                if (u32Value == (uint)Interface.Transfer.Target.IS_TRANSFER_DESTINATION_DEVICE_MEMORY)
                {
                    bEnable = true;
                }
            }

            return (Defines.Status)ret;
        }

        /// <summary>
        /// Gets a value indicating whether the image buffer is supported.
        /// </summary>
        public bool Supported
        {
            get
            {
                // As with Enabled, a failed query is reported as false with no status.
                bool supported;
                this.GetSupported(out supported);
                return supported;
            }
        }
    }
}
