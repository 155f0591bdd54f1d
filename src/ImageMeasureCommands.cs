using System;
using System.Drawing;

using uEye.Interface;
using static uEye.Interface.Types;
using uEye.Defines;
using uEye.Types;

namespace uEye
{
    partial class ImageMeasure
    {
        /// <summary>
        /// This wrapper has the same bitness switch as the others, calling is_Measure from the
        /// matching library.
        /// </summary>
        internal unsafe class ApiWrapper
        {
            [System.Runtime.InteropServices.DllImport("ueye_api_64", EntryPoint = "is_Measure", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
            public static extern unsafe int Measure_64(int s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam);

            [System.Runtime.InteropServices.DllImport("ueye_api", EntryPoint = "is_Measure", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
            public static extern unsafe int Measure_32(int s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam);
            public static unsafe int Func(int s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam)
            {
                if (IntPtr.Size == 8)
                {
                    return Measure_64(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                }
                else
                {
                    return Measure_32(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                }
            }

            #region Constants, Enumerations and Types

            public class Types
            {
                /// <summary>Structure used for measure sharpness functions.</summary>
                public struct MEASURE_SHARPNESS_INFO
                {
                    /// <summary>Sharpness AOI index</summary>
                    public uint u32NumberAOI;
                    /// <summary>Measured sharpness value</summary>
                    public float fSharpnessValue;
                    /// <summary>AOI data</summary>
                    public uEye.Interface.Types.IS_RECT rcAOI;
                    /// <summary>Pointer to the image data to be measured.
                    /// If NULL measure sharpness uses the current live image.</summary>
                    public unsafe byte* pcImageMem;
                }
            }

            // Commands for is_Measure()
            public enum Command
            {
                /// <summary>Sets an AOI over which the camera measures the sharpness of the captured images.</summary>
                IS_MEASURE_CMD_SHARPNESS_AOI_SET = 1,
                /// <summary>Returns the measured sharpness value.</summary>
                IS_MEASURE_CMD_SHARPNESS_AOI_INQUIRE,
                /// <summary>Sets a presets defining the size and position of the AOI over which the camera measures a captured image’s focus.</summary>
                IS_MEASURE_CMD_SHARPNESS_AOI_SET_PRESET,
                /// <summary>Defines the function for calculating sharpness.</summary>
                IS_MEASURE_CMD_SHARPNESS_CALCULATION_ALGORITHM_SET
            }
            #endregion Constants, Enumerations and Types
        }
    }
}
