/*
 * Declares the native image-stabilization entry point for 64-bit and 32-bit processes, with a
 * dispatcher that chooses between them by pointer size. It also defines the command and capability
 * values that ImageStabilization passes and compares.
 */
using System;

using uEye.Interface;
using uEye.Types;
using uEye.Defines;

namespace uEye
{
    partial class ImageStabilization
    {
        private unsafe class ApiWrapper
        {
            [System.Runtime.InteropServices.DllImport("ueye_api_64", EntryPoint = "is_ImageStabilization", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
            public static extern unsafe int ImageStabilization_64(int s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam);

            [System.Runtime.InteropServices.DllImport("ueye_api", EntryPoint = "is_ImageStabilization", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
            public static extern unsafe int ImageStabilization_32(int s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam);

            /// <summary>
            /// An IntPtr.Size of 8 selects the 64-bit library; both imports bind
            /// is_ImageStabilization.
            /// </summary>
            public static unsafe int Func(int s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam)
            {
                if (IntPtr.Size == 8)
                {
                    return ImageStabilization_64(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                }
                else
                {
                    return ImageStabilization_32(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                }
            }

            #region Constants, Enumerations and Types

            public class Types
            {
            }

            // Commands for is_ImageStabilization()
            public enum Command
            {
                /// <summary>
                /// Disable and enable send no parameter block. The two get commands write one uint,
                /// which callers compare with IMGSTAB_CAP_IMAGE_STABILIZATION_SUPPORTED.
                /// </summary>
                IMGSTAB_CMD_GET_CAPABILITIES = 0,
                IMGSTAB_CMD_SET_DISABLE = 1,
                IMGSTAB_CMD_SET_ENABLE = 2,
                IMGSTAB_CMD_GET_ENABLE = 3
            }
            // Image Stabilization info bits
            public enum Caps
            {
                /// <summary>
                /// Only a read value of 1 gives true in GetEnable and GetSupported; any other
                /// value, including 0, gives false.
                /// </summary>
                IMGSTAB_CAP_INVALID = 0x00000000,
                IMGSTAB_CAP_IMAGE_STABILIZATION_SUPPORTED = 0x00000001
            }

            #endregion Constants, Enumerations and Types
        }
    }
}
