/*
 * Sends image-format commands for one camera to the native is_ImageFormat entry point. Each method
 * picks a command code from ApiWrapper.Command, passes the address of a 32-bit value and its byte
 * size, and casts the native integer result to Status. ApiWrapper sends each call to the 64-bit or
 * the 32-bit DLL according to the process bitness, and every call passes m_CameraHandle.
 */
using System;
using System.Runtime.InteropServices;
using uEye.Defines;

namespace uEye
{
    public class ImageFormat : IBaseSubCamera
    {
        public ImageFormat(Camera camParent)
            : base(camParent)
        { }

        internal ImageFormat()
            : base()
        { }

        private class ApiWrapper
        {
            // ----------------------------
            // 64Bit
            // ----------------------------
            [DllImport("ueye_api_64.dll", EntryPoint = "is_ImageFormat")]
            static extern unsafe Int32 ImageFormat_64(Int32 s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam);

            // ----------------------------
            // 32Bit
            // ----------------------------
            [DllImport("ueye_api.dll", EntryPoint = "is_ImageFormat", CallingConvention = CallingConvention.Cdecl)]
            static extern unsafe Int32 ImageFormat_32(Int32 s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam);

            public static unsafe Int32 ImageFormat(Int32 s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam)
            {
                // IntPtr.Size is 8 only in a 64-bit process, which must load ueye_api_64.dll. A
                // 32-bit process gets 4 and uses the Cdecl import of ueye_api.dll.
                if (IntPtr.Size == 8)
                {
                    return ImageFormat_64(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                }
                else
                {
                    return ImageFormat_32(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                }
            }

            public class Types
            {
                public Types()
                {
                }
            }

            public enum Command : int
            {
                IMGFRMT_CMD_GET_NUM_ENTRIES = 1,
                IMGFRMT_CMD_GET_LIST = 2,
                IMGFRMT_CMD_SET_FORMAT = 3,
                IMGFRMT_CMD_GET_ARBITRARY_AOI_SUPPORTED = 4,
                IMGFRMT_CMD_GET_FORMAT_INFO = 5
            }
        }

        /// <summary>
        /// Sets image formats.
        /// </summary>
        /// <param name="u32Format">SensorScaler image format</param>
        public unsafe Status Set(UInt32 u32Format)
        {
            Int32 s32Return = 0;
            UInt32 nCommand = (UInt32)ApiWrapper.Command.IMGFRMT_CMD_SET_FORMAT;

            UInt32 nSizeOfParam = (UInt32)Marshal.SizeOf(u32Format);

            // u32Format is a by-value parameter on the stack, so its address can be taken directly
            // without a fixed block.
            s32Return = ApiWrapper.ImageFormat(m_CameraHandle, nCommand, &u32Format, nSizeOfParam);

            return (Status)s32Return;
        }

        private unsafe Status GetNumOfEntries(out UInt32 u32Number)
        {
            Int32 s32Return = 0;
            // The zero is required before Marshal.SizeOf can read the out parameter, and the
            // caller sees it if the driver writes nothing.
            u32Number = 0;
            UInt32 nCommand = (UInt32)ApiWrapper.Command.IMGFRMT_CMD_GET_NUM_ENTRIES;
            UInt32 nSizeOfParam = (UInt32)Marshal.SizeOf(u32Number);

            // An out parameter may refer to a field of a heap object, so it is pinned while the
            // native code writes to it.
            fixed (UInt32* pu32Res = &u32Number)
            {
                s32Return = ApiWrapper.ImageFormat(m_CameraHandle, nCommand, pu32Res, nSizeOfParam);
            }

            return (Status)s32Return;

        }
        /// <summary>
        /// Retrieves whether the use of arbitrary AOI sizes is supported.
        /// </summary>
        /// <param name="bSupported">Status of arbitrary AOI size support: TRUE = arbitrary AOI size supported, FALSE = arbitrary AOI size not supported, AOI size interpolation needed</param>
        public unsafe Status GetArbitraryAOISupported(out Boolean bSupported)
        {
            Int32 s32Return = 0;
            UInt32 u32Res = 0;
            UInt32 nCommand = (UInt32)ApiWrapper.Command.IMGFRMT_CMD_GET_ARBITRARY_AOI_SUPPORTED; ;
            // This is fixed at 4, the byte size of u32Res.
            UInt32 nSizeOfParam = 4;

            bSupported = false;

            s32Return = ApiWrapper.ImageFormat(m_CameraHandle, nCommand, &u32Res, nSizeOfParam);

            // Only a successful call that returns the value exactly 1 counts as supported. Any
            // other value, such as 2, leaves bSupported false.
            if ((s32Return == 0) && (u32Res == 1))
            {
                bSupported = true;
            }

            return (Status)s32Return;
        }

    }
} // uEyeDotNet
