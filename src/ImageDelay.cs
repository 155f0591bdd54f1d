namespace uEye
{
    using System;
    using System.Runtime.InteropServices;
    using uEye.Defines;
    using uEye.Interface;
    using uEye.Types;

    public class ImageDelay: IBaseSubCamera
    {
        /// <summary>
        /// Constructor for the <see cref="ImageDelay"/>class
        /// </summary>
        /// <param name="camParent">Parent camera</param>
        public ImageDelay(Camera camParent)
            : base(camParent)
        {
        }

        // Just used to create a dummy-instance
        internal ImageDelay() { }

        /// <summary>
        /// Sets the start delay between frame trigger and exposure
        /// </summary>
        /// <param name="u32Value">Delay in microseconds</param>
        /// <returns></returns>
        public Status Set(UInt32 u32Value)
        {
            Int32 s32Ret = 0;

            unsafe
            {
                // The delay is passed by address as a 4-byte unsigned value, in microseconds.
                s32Ret = ApiWrapper.Transfer(m_CameraHandle, (uint)ApiWrapper.Command.TRANSFER_CMD_SET_IMAGEDELAY_US, &u32Value, (uint)Marshal.SizeOf(u32Value));
            }

            return (Status)s32Ret;
        }

        /// <summary>
        /// Gets the current start delay between frame trigger and exposure
        /// </summary>
        /// <param name="u32Value">Delay in microseconds</param>
        /// <returns></returns>
        public Status Get(out UInt32 u32Value)
        {
            Int32 s32Ret = 0;

            unsafe
            {
                // The out parameter is pinned for the duration of the native write.
                fixed (UInt32* pu32Value = &u32Value)
                {
                    s32Ret = ApiWrapper.Transfer(m_CameraHandle, (uint)ApiWrapper.Command.TRANSFER_CMD_GET_IMAGEDELAY_US, pu32Value, (uint)Marshal.SizeOf(u32Value));
                }
            }

            return (Status)s32Ret;
        }

        /// <summary>
        /// Gets the range of the possible start delay values
        /// </summary>
        /// <param name="u32Min">Minimum delay in microseconds</param>
        /// <param name="u32Max">Maximum delay in microseconds</param>
        /// <param name="u32Inc">Increment value range in microseconds</param>
        /// <returns></returns>
        public Status GetRange(out UInt32 u32Min, out UInt32 u32Max, out UInt32 u32Inc)
        {
            Int32 s32Ret = 0;
            Interface.Types.RANGE_OF_VALUES_U32 range = new Interface.Types.RANGE_OF_VALUES_U32();

            // All three outputs are zeroed, so they stay 0 if the range query fails.
            u32Inc = u32Max = u32Min = 0;

            unsafe
            {
                s32Ret = ApiWrapper.Transfer(m_CameraHandle, (uint)ApiWrapper.Command.TRANSFER_CMD_GETRANGE_IMAGEDELAY_US, &range, (uint)Marshal.SizeOf(range));
            }

            if (s32Ret == (Int32)Status.Success)
            {
                u32Min = range.u32Minimum;
                u32Max = range.u32Maximum;
                u32Inc = range.u32Increment;
            }

            return (Status)s32Ret;
        }

        /// <summary>
        /// Gets the minimum maximum and the increment 
        /// for the easier use with visual components
        /// </summary>
        /// <param name="range">Range object for setting maximum, minmum and increment</param>
        /// <returns></returns>
        public Status GetRange(out Range<UInt32> range)
        {
            Status statusRet = Status.Success;

            range = new Range<UInt32>();
            UInt32 max, min, inc;
            statusRet = GetRange(out min, out max, out inc);

            if (statusRet == Status.Success)
            {
                range.Minimum = min;
                range.Maximum = max;
                range.Increment = inc;
            }

            return statusRet;
        }

        /// <summary>
        /// Gets the default start delay value
        /// </summary>
        /// <param name="u32DefaultValue"></param>
        /// <returns>Delay in microseconds</returns>
        public Status GetDefault(out UInt32 u32DefaultValue)
        {
            Int32 s32Ret = 0;
            Interface.Types.RANGE_OF_VALUES_U32 range = new Interface.Types.RANGE_OF_VALUES_U32();

            u32DefaultValue = 0;

            unsafe
            {
                // The default comes from the same range query, which reports the default alongside
                // min, max and increment.
                s32Ret = ApiWrapper.Transfer(m_CameraHandle, (uint)ApiWrapper.Command.TRANSFER_CMD_GETRANGE_IMAGEDELAY_US, &range, (uint)Marshal.SizeOf(range));
            }

            if (s32Ret == (Int32)Status.Success)
            {
                u32DefaultValue = range.u32Default;
            }

            return (Status)s32Ret;
        }

        /// <summary>
        /// Retrieves, if image delay is supported for current camera
        /// </summary>
        /// <param name="bSupported">Boolean if delay is supported</param>
        /// <returns></returns>
        public Status GetSupported(out Boolean bSupported)
        {
            Int32 s32Ret = 0;
            UInt32 caps = 0;

            // False is kept on any failure, even when the failure is not about support.
            bSupported = false;

            unsafe
            {
                s32Ret = ApiWrapper.Transfer(m_CameraHandle, (uint)ApiWrapper.Command.TRANSFER_CMD_QUERY_CAPABILITIES, &caps, (uint)Marshal.SizeOf(caps));
            }
            
            // Support requires both a successful query and the image delay capability bit being
            // set in caps.
            if (s32Ret == (Int32)Status.Success && ( (caps & (UInt32)ApiWrapper.Caps.TRANSFER_CAP_IMAGEDELAY) == (UInt32)ApiWrapper.Caps.TRANSFER_CAP_IMAGEDELAY))
            {
                bSupported = true;
            }

            return (Status)s32Ret;
        }

        /// <summary>
        /// Gets if image delay is supported for current camera
        /// </summary>
        public bool Supported
        {
            get
            {
                Boolean result;
                // The status is discarded here, so a failed query reads as not supported.
                GetSupported(out result);
                return result;
            }
        }
        #region "Api Wrapper"
        /// <summary>
        /// Wrapper for the low level api functions
        /// </summary>
        private class ApiWrapper
        {

            /// <summary>
            /// transfer enumeration
            /// </summary>
            public enum Command : int
            {
                /// <summary>
                /// The command groups are spaced by thousands: set starts at 1000, get at 2000,
                /// getrange at 3000 and image destination at 5000. Matching commands differ only by
                /// their group base.
                /// </summary>
                TRANSFER_CMD_QUERY_CAPABILITIES               = 0x00000000,

                TRANSFER_CMD_SET_IMAGEDELAY_US                = 0x000003E8,
                TRANSFER_CMD_SET_PACKETINTERVAL_US            = 0x000003ED,

                TRANSFER_CMD_GET_IMAGEDELAY_US                = 0x000007D0,
                TRANSFER_CMD_GET_PACKETINTERVAL_US            = 0x000007D5,

                TRANSFER_CMD_GETRANGE_IMAGEDELAY_US           = 0x00000BB8,
                TRANSFER_CMD_GETRANGE_PACKETINTERVAL_US       = 0x00000BBD,

                // image destination
                TRANSFER_CMD_SET_IMAGE_DESTINATION            = 0x00001388,
                TRANSFER_CMD_GET_IMAGE_DESTINATION            = 0x00001389,
                TRANSFER_CMD_GET_IMAGE_DESTINATION_CAPABILITIES = 0x0000138A,

            }

            public enum Caps : int
            {
                /// <summary>
                /// The capabilities are bit flags tested with AND against the caps word. They are
                /// not sequential values.
                /// </summary>
                TRANSFER_CAP_IMAGEDELAY                       = 0x00000001,
                TRANSFER_CAP_PACKETINTERVAL                   = 0x00000020,
            }

            // is_Transfer (64 & 32bit version)
            [DllImport("ueye_api_64.dll", EntryPoint = "is_Transfer")]
            private static extern unsafe Int32 Transfer_64(Int32 s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam);

            [DllImport("ueye_api.dll", EntryPoint = "is_Transfer", CallingConvention = CallingConvention.Cdecl)]
            private static extern unsafe Int32 Transfer_32(Int32 s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam);

            /// <summary>
            /// Wrapper function for 64bit and 32bit version
            /// </summary>
            /// <param name="s32CamHandle"></param>
            /// <param name="u32Command"></param>
            /// <param name="pParam"></param>
            /// <param name="u32SizeOfParam"></param>
            /// <returns></returns>
            public static unsafe Int32 Transfer(Int32 s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam)
            {
                // The DLL is chosen by pointer size, as in the other wrappers.
                if (IntPtr.Size == 8)
                {
                    return Transfer_64(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                }
                else
                {
                    return Transfer_32(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                }
            }

            public class Types
            {

            }
        }
        #endregion
    }
}
