using System;
using System.Runtime.InteropServices;
using uEye.Defines;

namespace uEye.Interface
{
    /// <summary>
    /// Func returns the raw native int, not a Status, so callers must interpret the code
    /// themselves.
    /// </summary>
    internal class Convert
    {
        #region External library

        [DllImport("ueye_api_64", EntryPoint = "is_Convert", CallingConvention = CallingConvention.Cdecl)]
        static extern unsafe int Convert_64(int s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam);

        [DllImport("ueye_api", EntryPoint = "is_Convert", CallingConvention = CallingConvention.Cdecl)]
        static extern unsafe int Convert_32(int s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam);

        #endregion External library

        #region Internal library

        public static unsafe int Func(int s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam)
        {
            if (IntPtr.Size == 8)
            {
                return Convert_64(s32CamHandle, u32Command, pParam, u32SizeOfParam);
            }
            else
            {
                return Convert_32(s32CamHandle, u32Command, pParam, u32SizeOfParam);
            }
        }

        #endregion Internal library

        #region Internal Types

        public class Types
        {
            /// <summary>
            /// Default sequential layout with natural alignment: the two pointers make the struct
            /// size differ between 32- and 64-bit processes, so pass its sizeof at runtime.
            /// </summary>
            [StructLayout(LayoutKind.Sequential)]
            public unsafe struct BUFFER_CONVERSION_PARAMS
            {
                /// <summary>
                /// Pointer to the source image memory
                /// (must contain an image in a supported source color format and must not be an uneven number).
                /// </summary>
                public IntPtr pSourceBuffer;
                /// <summary>
                /// Pointer to the destination image memory
                /// (must have the correct size for the destination image format and color mode)
                /// </summary>
                public IntPtr pDestBuffer;
                /// <summary>
                /// Destination image color format (uEye color mode campatible format always must be selected)
                /// </summary>
                public int s32DestPixelFormat;
                /// <summary>
                /// Pixel converter mode for creation of the destination image
                /// (for normal mode IS_CONV_MODE_SOFTWARE() should be selected)
                /// </summary>
                public int s32DestPixelConverter;
                /// <summary>
                /// Gamma value for correction of the destination image
                /// </summary>
                public int s32DestGamma;
                /// <summary>
                /// Edge enhancement mode for creation of destination image
                /// </summary>
                public int s32DestEdgeEnhancement;
                /// <summary>
                /// Selects the color correction algorithm.
                /// (available only with <see cref="PixelConverter.Mode.Software"/> and <see cref="PixelConverter.Mode.DirectionalFilter"/>)
                /// </summary>
                public int s32DestColorCorrectionMode;
                /// <summary>
                /// Saturation value for U (Y8, Y12, Y16)
                /// </summary>
                public int s32DestSaturationU;
                /// <summary>
                /// Saturation value for V (Y8,Y12, Y16)
                /// </summary>
                public int s32DestSaturationV;

                /// <summary>
                /// The 32 reserved bytes are part of the size the native call checks.
                /// </summary>
                public fixed byte reserved[32];
            }
        }

        public enum Command
        {
            /// <summary>
            /// Applies the parameters in BUFFER_CONVERSION_PARAMS and converts the source buffer
            /// into the destination buffer in one call.
            /// </summary>
            IS_CONVERT_CMD_APPLY_PARAMS_AND_CONVERT_BUFFER = 0x00000001
        }

        #endregion Internal Types
    }
}
