using System;
using System.Runtime.InteropServices;

using uEye.Defines;

namespace uEye
{
    /// <summary>
    /// Provides managed access to the capture configuration functions.
    /// </summary>
    public class CaptureConfiguration : IBaseSubCamera
    {
        /// <summary>
        /// Instantiates a new object of type <see cref="uEye.CaptureConfiguration"/>.
        /// </summary>
        /// <param name="camParend">Parent object of type <see cref="uEye.Camera"/>.</param>
        public CaptureConfiguration(Camera camParend)
            : base(camParend)
        { }

        /// <summary>
        /// The default constructor is not used.
        /// </summary>
        internal CaptureConfiguration() { }

        /// <summary>
        /// Sets the queue buffer count for capturing images.
        /// </summary>
        /// <param name="bufferCount">The number of buffers for the image queue.
        /// A value of 0 will disable the image queue.
        /// The minimum number of allocated buffer must be two.
        /// If the image queue is smaller than two, no image queue will be used.</param>
        /// <returns>An enumeration of type <see cref="uEye.Defines.Status"/>.</returns>
        public Status SetQueueBufferCount(uint bufferCount)
        {
            // The count travels by ref into the native call, so the driver may overwrite it, but
            // the caller never sees the change because the parameter is passed by value.
            return ApiWrapper.CaptureConfiguration(this.m_CameraHandle, ApiWrapper.CaptureConfigurationCMD.IS_CAPTURE_CONFIGURATION_CMD_SET_QUEUE_BUFFER_COUNT, ref bufferCount);
        }

        /// <summary>
        /// Gets the current queue buffer count for capturing images.
        /// </summary>
        /// <param name="bufferCount">A zero indicates a disabled image queue.</param>
        /// <returns>An enumeration of type <see cref="uEye.Defines.Status"/>.</returns>
        public Status GetQueueBufferCount(out uint bufferCount)
        {
            // Pre-set so the out parameter holds zero when the native call fails and leaves the
            // value untouched.
            bufferCount = 0;
            return ApiWrapper.CaptureConfiguration(this.m_CameraHandle, ApiWrapper.CaptureConfigurationCMD.IS_CAPTURE_CONFIGURATION_CMD_GET_QUEUE_BUFFER_COUNT, ref bufferCount);
        }

        /// <summary>
        /// Specifies the size of the internal image buffers.
        /// Default is the current AOI width * height * device pixel depth.
        /// If the actual factual requirement exceeds the current buffer size,
        /// the size of the internal buffers is increased automatically from now on
        /// until up to 5 seconds after the transfer of the last image has been completed.
        /// </summary>
        /// <param name="bufferSize">Size over constraints needs to be set exactly,
        /// it will not be set to boundaries.
        /// Can be used to get the constraints.
        /// However, device may adapt this size to internal settings if necessary.
        /// To get the actual internal buffer size, use <see cref="GetInternalBufferSize(out uint)"/>.</param>
        /// <returns>An enumeration of type <see cref="uEye.Defines.Status"/>.</returns>
        public Status SetInternalBufferSize(uint bufferSize)
        {
            // The size is passed as a single 32-bit value, so sizes above UInt32.MaxValue bytes
            // cannot be requested through this wrapper.
            return ApiWrapper.CaptureConfiguration(this.m_CameraHandle, ApiWrapper.CaptureConfigurationCMD.IS_CAPTURE_CONFIGURATION_CMD_SET_INTERNAL_BUFFER_SIZE, ref bufferSize);
        }

        /// <summary>
        /// Gets the actual internal buffer size for capturing images.
        /// </summary>
        /// <param name="bufferSize">The size of the internal image buffers in bytes.</param>
        /// <returns>An enumeration of type <see cref="uEye.Defines.Status"/>.</returns>
        public Status GetInternalBufferSize(out uint bufferSize)
        {
            // Zero remains the result on failure, so callers must check the returned status before
            // trusting the size.
            bufferSize = 0;
            return ApiWrapper.CaptureConfiguration(this.m_CameraHandle, ApiWrapper.CaptureConfigurationCMD.IS_CAPTURE_CONFIGURATION_CMD_GET_INTERNAL_BUFFER_SIZE, ref bufferSize);
        }

        /// <summary>
        /// Gets the default internal buffer size for capturing images.
        /// Default is the current AOI width * height * device pixel depth.
        /// </summary>
        /// <param name="bufferSize">The default size of the internal image buffers in bytes.</param>
        /// <returns>An enumeration of type <see cref="uEye.Defines.Status"/>.</returns>
        public Status GetInternalBufferSizeDefault(out uint bufferSize)
        {
            // As with the other getters, the out value is zero unless the driver writes one.
            bufferSize = 0;
            return ApiWrapper.CaptureConfiguration(this.m_CameraHandle, ApiWrapper.CaptureConfigurationCMD.IS_CAPTURE_CONFIGURATION_CMD_GET_INTERNAL_BUFFER_SIZE_DEFAULT, ref bufferSize);
        }

        /// <summary>
        /// Specifies the maximum number of internal image buffers.
        /// </summary>
        /// <param name="bufferCount">The maximum number of internal image buffers.
        /// If the number of buffers is changed during a running capture operation,
        /// the new number will not be used until capturing is stopped.
        /// The minimum number of internal buffers is one.</param>
        /// <returns>An enumeration of type <see cref="uEye.Defines.Status"/>.</returns>
        public Status SetInternalBufferCount(uint bufferCount)
        {
            // One shared helper serves every command; only the command code distinguishes a set
            // from a get.
            return ApiWrapper.CaptureConfiguration(this.m_CameraHandle, ApiWrapper.CaptureConfigurationCMD.IS_CAPTURE_CONFIGURATION_CMD_SET_INTERNAL_BUFFER_COUNT, ref bufferCount);
        }

        /// <summary>
        /// Gets the maximum number of internal image buffers for capturing images.
        /// </summary>
        /// <param name="bufferCount">The maximum number of internal image buffers.</param>
        /// <returns>An enumeration of type <see cref="uEye.Defines.Status"/>.</returns>
        public Status GetInternalBufferCount(out uint bufferCount)
        {
            // Zero here means "not read", not a real count, unless the status is Success.
            bufferCount = 0;
            return ApiWrapper.CaptureConfiguration(this.m_CameraHandle, ApiWrapper.CaptureConfigurationCMD.IS_CAPTURE_CONFIGURATION_CMD_GET_INTERNAL_BUFFER_COUNT, ref bufferCount);
        }

        /// <summary>
        /// Gets the default maximum number of internal image  buffers for capturing images.
        /// Default is two buffers.
        /// </summary>
        /// <param name="bufferCount">The default maximum number of internal image buffers.</param>
        /// <returns>An enumeration of type <see cref="uEye.Defines.Status"/>.</returns>
        public Status GetInternalBufferCountDefault(out uint bufferCount)
        {
            // Pre-set to zero so a failed query does not leave the out parameter undefined.
            bufferCount = 0;
            return ApiWrapper.CaptureConfiguration(this.m_CameraHandle, ApiWrapper.CaptureConfigurationCMD.IS_CAPTURE_CONFIGURATION_CMD_GET_INTERNAL_BUFFER_COUNT_DEFAULT, ref bufferCount);
        }



        #region ApiWrapper

        /// <summary>
        /// Wrapper methods for p/invoke to the native uEye API.
        /// </summary>
        private class ApiWrapper
        {
            /// <summary>
            /// Defines the methods provided by the uEye SDK.
            /// </summary>



            [DllImport("ueye_api_64", CallingConvention = CallingConvention.Cdecl, EntryPoint = "is_CaptureConfiguration")]
            unsafe static extern int CaptureConfiguration_64(int s32Cam, UInt32 nCommand, void* pParam, UInt32 cbSizeOfParams);



            /// <summary>
            /// The 32-bit library shares the entry point name; the helper picks between the two
            /// imports by pointer size at run time.
            /// </summary>
            [DllImport("ueye_api", CallingConvention = CallingConvention.Cdecl, EntryPoint = "is_CaptureConfiguration")]
            unsafe static extern int CaptureConfiguration_32(int s32Cam, UInt32 nCommand, void* pParam, UInt32 cbSizeOfParams);











            #region Wrapper methods




            /// <summary>
            /// Every command exchanges exactly one UInt32, so the size argument is always four
            /// bytes; a command needing a larger struct would overflow this buffer.
            /// </summary>
            public unsafe static Status CaptureConfiguration(Int32 s32Cam, CaptureConfigurationCMD cmd, ref UInt32 param)
            {
                var status = Status.Success;

                // Pinning is needed because the ref argument may live on the managed heap, and the
                // GC must not move it while the driver holds the pointer.
                fixed (UInt32* pParam = &param)
                {
                    // IntPtr.Size is 8 only in a 64-bit process, which must load the 64-bit
                    // library; calling the other import would fail to load.
                    if (IntPtr.Size == 8)
                    {
                        status = (Status)CaptureConfiguration_64(s32Cam, (uint)cmd, pParam, sizeof(UInt32));
                    }
                    else
                    {
                        status = (Status)CaptureConfiguration_32(s32Cam, (uint)cmd, pParam, sizeof(UInt32));
                    }
                }

                // The native int is cast straight to Status, so any code the enum lacks comes back
                // as an unnamed value.
                return status;
            }


            #endregion

            /// <summary>
            /// Provides uEye managed types used on invocation.
            /// </summary>
            public enum CaptureConfigurationCMD
            {
                /// <summary>
                /// These values are sent to the driver as is; renumbering them changes which
                /// command runs.
                /// </summary>
                IS_CAPTURE_CONFIGURATION_CMD_SET_QUEUE_BUFFER_COUNT = 1,
                IS_CAPTURE_CONFIGURATION_CMD_GET_QUEUE_BUFFER_COUNT = 2,
                IS_CAPTURE_CONFIGURATION_CMD_SET_INTERNAL_BUFFER_SIZE = 3,
                IS_CAPTURE_CONFIGURATION_CMD_GET_INTERNAL_BUFFER_SIZE = 4,
                IS_CAPTURE_CONFIGURATION_CMD_GET_INTERNAL_BUFFER_SIZE_DEFAULT = 5,
                IS_CAPTURE_CONFIGURATION_CMD_SET_INTERNAL_BUFFER_COUNT = 6,
                IS_CAPTURE_CONFIGURATION_CMD_GET_INTERNAL_BUFFER_COUNT = 7,
                IS_CAPTURE_CONFIGURATION_CMD_GET_INTERNAL_BUFFER_COUNT_DEFAULT = 8
            }
        }

        #endregion
    }
}
