/*
 * Holds the native entry points that Image uses, each with a 64-bit and a 32-bit library import
 * behind one dispatcher. It also defines the parameter block and command values for the image-file
 * call. Each dispatcher picks the 64-bit library when pointers are 8 bytes and the other one
 * otherwise, so callers never name a library. IMAGE_FILE_PARAMS is laid out sequentially because
 * it is passed to the native side by address, together with its marshaled size.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

using uEye.Interface;
using static uEye.Interface.Types;
using uEye.Defines;
using uEye.Types;

namespace uEye
{
    partial class Image
    {
        /// <summary>
        /// Nested privately in Image, so these imports are reachable only from inside Image.
        /// </summary>
        private unsafe class ApiWrapper
        {

            [DllImport("ueye_api_64", CallingConvention = CallingConvention.Cdecl, EntryPoint = "is_ImageFile")]
            private static extern unsafe int ImageFile_64(Int32 s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam);

            [DllImport("ueye_api", CallingConvention = CallingConvention.Cdecl, EntryPoint = "is_ImageFile")]
            private static extern unsafe int ImageFile_32(Int32 s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam);

            /// <summary>
            /// IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one; both imports bind the
            /// same is_ImageFile entry point.
            /// </summary>
            public static unsafe int ImageFile(Int32 s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam)
            {
                if (IntPtr.Size == 8)
                {
                    return ImageFile_64(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                }
                else
                {
                    return ImageFile_32(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                }
            }


            [DllImport("ueye_api_64", CallingConvention = CallingConvention.Cdecl, EntryPoint = "is_GetImageHistogram")]
            private static extern Int32 GetImageHistogram_64(Int32 s32CamHandle, Int32 s32MemID, Int32 s32ColorMode, uint[] ps32HistoMem);
            [DllImport("ueye_api", CallingConvention = CallingConvention.Cdecl, EntryPoint = "is_GetImageHistogram")]
            private static extern Int32 GetImageHistogram_32(Int32 s32CamHandle, Int32 s32MemID, Int32 s32ColorMode, uint[] ps32HistoMem);

            /// <summary>
            /// The array is passed without a length, so the caller must size it for the color mode,
            /// as GetHistogram does.
            /// </summary>
            public static Int32 GetImageHistogram(Int32 s32CamHandle, Int32 s32MemID, Int32 s32ColorMode, uint[] ps32HistoMem)
            {
                if (IntPtr.Size == 8)
                {
                    return GetImageHistogram_64(s32CamHandle, s32MemID, s32ColorMode, ps32HistoMem);
                }
                else
                {
                    return GetImageHistogram_32(s32CamHandle, s32MemID, s32ColorMode, ps32HistoMem);
                }
            }

            #region Constants, Enumerations and Types

            public class Types
            {
                /// <summary>
                /// Field order and types must match the native structure, since the block is read
                /// through its address.
                /// </summary>
                [StructLayout(LayoutKind.Sequential)]
                unsafe public struct IMAGE_FILE_PARAMS
                {
                    public char* pFileName;
                    public uint u32FileType;
                    public uint u32Quality;
                    public byte** ppImageMem;
                    public uint* pImageID;
                    /// <summary>
                    /// reserved takes 32 bytes because its struct declares Size = 32, which pads
                    /// past its single byte field.
                    /// </summary>
                    public r reserved;
                    [StructLayout(LayoutKind.Sequential, Size = 32)]
                    public unsafe struct r
                    {
                        public byte FixedElementField;
                    }
                }
            }

            // Commands for ImageFile()
            public enum Command
            {
                /// <summary>
                /// Load sends 1 and Save sends 2 as the command argument.
                /// </summary>
                IS_IMAGE_FILE_CMD_LOAD = 1,
                IS_IMAGE_FILE_CMD_SAVE = 2
            }

            // Image formats for ImageFile()
            public enum ImageFormat
            {
                IS_IMG_BMP = 0,
                IS_IMG_JPG = 1,
                IS_IMG_PNG = 2,
                IS_IMG_RAW = 4,
                IS_IMG_TIF = 8,
            }

            #endregion Constants, Enumerations and Types
        }
    }
}
