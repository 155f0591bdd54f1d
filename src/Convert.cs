/*
 * Converts an image buffer held by the camera's memory manager into another buffer with a chosen
 * pixel format and processing settings, through the native is_Convert function.
 * ApplyParamsAndConvertBuffer turns the public ConversionParameter into the native
 * BUFFER_CONVERSION_PARAMS struct and resolves both memory IDs to pointers. It then passes the
 * struct's address and size to ApiWrapper.Convert, which picks the 64- or 32-bit library at run
 * time.
 */
using System;
using System.Runtime.InteropServices;

namespace uEye
{
    /// <summary>
    /// Represents a class that allows various color conversion settings.
    /// </summary>
    public class Convert : IBaseSubCamera
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Convert"/> class.
        /// </summary>
        public Convert(Camera camParent)
            : base(camParent)
        { }

        internal Convert()
        { }

        private class ApiWrapper
        {
            public class Types
            {
                /// <summary>
                /// Mirrors the native parameter block field by field; as a C# struct it is laid out
                /// sequentially, so the field order here must match the native order.
                /// </summary>
                public struct BUFFER_CONVERSION_PARAMS
                {
                    public IntPtr pSourceBuffer;
                    public IntPtr pDestBuffer;
                    public Int32 s32DestPixelFormat;
                    public Int32 s32DestPixelConverter;
                    public Int32 s32DestGamma;
                    public Int32 s32DestEdgeEnhancement;
                    public Int32 s32DestColorCorrectionMode;
                    public Int32 s32DestSaturationU;
                    public Int32 s32DestSaturationV;

                    /// <summary>
                    /// The explicit Size makes the reserved field span 32 bytes, and Marshal.SizeOf
                    /// includes them in the size handed to the native call.
                    /// </summary>
                    [StructLayout(LayoutKind.Sequential, Size = 32)]
                    [System.Runtime.CompilerServices.UnsafeValueType]
                    public struct z
                    {
                        public Byte FixedElementField;
                    }

                    public z reserved;
                }
            }

            public enum Command
            {
                IS_CONVERT_CMD_APPLY_PARAMS_AND_CONVERT_BUFFER = 1
            }

            [DllImport("ueye_api_64.dll", EntryPoint = "is_Convert")]
            private static extern unsafe Int32 Convert_64(Int32 s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam);
            [DllImport("ueye_api.dll", EntryPoint = "is_Convert", CallingConvention = CallingConvention.Cdecl)]
            private static extern unsafe Int32 Convert_32(Int32 s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam);

            public static unsafe Int32 Convert(Int32 s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam)
            {
                // IntPtr.Size is 8 in a 64-bit process, which selects the 64-bit library;
                // otherwise the 32-bit entry point with the Cdecl convention is used.
                if (IntPtr.Size == 8)
                    return Convert_64(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                else
                    return Convert_32(s32CamHandle, u32Command, pParam, u32SizeOfParam);
            }
        }

        /// <summary>
        /// Applies parameters and converts the buffer of a color camera.
        /// </summary>
        /// <param name="ConversionParam">ConversionParameter object description.</param>
        /// <returns></returns>
        public unsafe Defines.Status ApplyParamsAndConvertBuffer(Types.ConversionParameter ConversionParam)
        {
            // Stays NoSuccess when there is no parent camera, because the memory manager needed to
            // resolve the buffers belongs to that parent.
            Defines.Status ret = Defines.Status.NoSuccess;

            if (m_CamParent != null)
            {
                ApiWrapper.Types.BUFFER_CONVERSION_PARAMS buffConvParam = new ApiWrapper.Types.BUFFER_CONVERSION_PARAMS();
                uint cmd = (uint)ApiWrapper.Command.IS_CONVERT_CMD_APPLY_PARAMS_AND_CONVERT_BUFFER;
                uint size = (uint)Marshal.SizeOf(buffConvParam);

                // Memory IDs are mapped to raw buffer pointers through the parent camera's memory
                // manager; the native call receives only these pointers.
                m_CamParent.m_MemoryManager.MemIDToPtr(ConversionParam.DstMemID, out buffConvParam.pDestBuffer);
                m_CamParent.m_MemoryManager.MemIDToPtr(ConversionParam.SrcMemID, out buffConvParam.pSourceBuffer);

                buffConvParam.s32DestColorCorrectionMode = (Int32)ConversionParam.DstColorCorrectionMode;
                buffConvParam.s32DestEdgeEnhancement = ConversionParam.DstEdgeEnhancement;
                buffConvParam.s32DestGamma = ConversionParam.DstGamma;
                buffConvParam.s32DestPixelConverter = (Int32)ConversionParam.DstPixelConverter;
                buffConvParam.s32DestPixelFormat = (Int32)ConversionParam.DstPixelFormat;
                buffConvParam.s32DestSaturationU = ConversionParam.DstSaturationU;
                buffConvParam.s32DestSaturationV = ConversionParam.DstSaturationV;

                // The struct is a local on the stack, so taking its address needs no pinning; the
                // native return code is cast directly to Status.
                ret = (Defines.Status)ApiWrapper.Convert(m_CameraHandle, cmd, &buffConvParam, size);
            }

            return ret;
        }
    }
}
