using System;
using uEye.Defines;
using System.Runtime.InteropServices;

namespace uEye
{
    /// <summary>
    /// Object containing functions accessible by Camera.Linescan
    /// </summary>
    public partial class Linescan : IBaseSubCamera
    {
        /// <summary>
        /// Constructor for the Linescan object, taking the parent Camera object as a parameter
        /// </summary>
        /// <param name="camParent"></param>
        public Linescan(Camera camParent)
            : base(camParent)
        {
        }

        /// <summary>
        /// Constructor only called internally
        /// </summary>
        internal Linescan()
        {
        }


        /// <summary>
        /// Entry point for library internal imports
        /// </summary>
        private class ApiWrapper
        {
            #region profile code to .NET/C#
            /*
             * definitions for:
             *     
             * is_DeviceFeature
             * 
             * z.B:
                #include <uEye.h>

                ULONG nMode;
                is_DeviceFeature (hCam, IS_DEVICE_FEATURE_CMD_SET_PREFER_XS_HS_MODE, (void*)&nMode, sizeof(nMode));
             */

            /// <summary>
            /// [C++ to .NET C#] caps
            /// </summary>
            public enum Caps
            {
                /// <summary>
                /// Same capability bits as in XSHSMode; the two copies must be kept in step with
                /// the driver.
                /// </summary>
                IS_DEVICE_FEATURE_CAP_SHUTTER_MODE_ROLLING									=	0x00000001,			// Enhanced "rolling" shutter mode
                IS_DEVICE_FEATURE_CAP_SHUTTER_MODE_GLOBAL									=	0x00000002,			// Enhanced "global" shutter mode
                IS_DEVICE_FEATURE_CAP_LINESCAN_MODE_FAST									=	0x00000004,			// Linescan mode allowing small image heights
                IS_DEVICE_FEATURE_CAP_LINESCAN_NUMBER										=	0x00000008,			// Linescan number is available
                IS_DEVICE_FEATURE_CAP_PREFER_XS_HS_MODE										=	0x00000010,			// Setting preferred XS/HS mode is available
                IS_DEVICE_FEATURE_CAP_LOG_MODE												=	0x00000020,			// Log mode feature is available
                IS_DEVICE_FEATURE_CAP_SHUTTER_MODE_ROLLING_GLOBAL_START						=	0x00000040,			// Enhanced "rolling global start" shutter mode
                IS_DEVICE_FEATURE_CAP_SHUTTER_MODE_GLOBAL_ALTERNATIVE_TIMING				=	0x00000080,			// Enhanced "global shutter" shutter mode in alternative timing
            }

            /// <summary>
            /// [C++ to .NET C#] command
            /// </summary>
            public enum Command
            {
                /// <summary>
                /// Same command codes as in XSHSMode, declared again here.
                /// </summary>
                IS_DEVICE_FEATURE_CMD_GET_SUPPORTED_FEATURES								=	0x00000001,			// Get supported features (Linescan mode, Shutter mode)
                                                                                                       
                IS_DEVICE_FEATURE_CMD_SET_LINESCAN_MODE										=	0x00000002,			// Configure linescan mode
                IS_DEVICE_FEATURE_CMD_GET_LINESCAN_MODE										=	0x00000003,			// Retrieve linescan mode state
                                                                                                       
                IS_DEVICE_FEATURE_CMD_SET_LINESCAN_NUMBER									=	0x00000004,			// Configure linescan mode number
                IS_DEVICE_FEATURE_CMD_GET_LINESCAN_NUMBER									=	0x00000005,			// Retrieve linescan mode number
                                                                                                       
                IS_DEVICE_FEATURE_CMD_SET_SHUTTER_MODE										=	0x00000006,			// Configure shutter mode
                IS_DEVICE_FEATURE_CMD_GET_SHUTTER_MODE										=	0x00000007,			// Retrieve shutter mode state
                                                                                                       
                IS_DEVICE_FEATURE_CMD_SET_PREFER_XS_HS_MODE									=	0x00000008,			// Use XS/HS mode to increase frame rate
                IS_DEVICE_FEATURE_CMD_GET_PREFER_XS_HS_MODE									=	0x00000009,			// Get preferred XS/HS mode 
                IS_DEVICE_FEATURE_CMD_GET_DEFAULT_PREFER_XS_HS_MODE							=	0x0000000A,			// Get _default_ preferred XS/HS mode
                                                                                                       
                IS_DEVICE_FEATURE_CMD_GET_LOG_MODE_DEFAULT									=	0x0000000B,			// Get default log mode
                IS_DEVICE_FEATURE_CMD_GET_LOG_MODE											=	0x0000000C,			// Get current log mode
                IS_DEVICE_FEATURE_CMD_SET_LOG_MODE											=	0x0000000D,			// Set log mode
                IS_DEVICE_FEATURE_CMD_GET_LOG_MODE_MANUAL_VALUE_DEFAULT						=	0x0000000E,			// Get default value for manual log mode
                IS_DEVICE_FEATURE_CMD_GET_LOG_MODE_MANUAL_VALUE_RANGE						=	0x0000000F,			// Get value range for manual log mode
                IS_DEVICE_FEATURE_CMD_GET_LOG_MODE_MANUAL_VALUE								=	0x00000010,			// Get current value for manual log mode
                IS_DEVICE_FEATURE_CMD_SET_LOG_MODE_MANUAL_VALUE								=	0x00000011,			// Set value for manual log mode
                IS_DEVICE_FEATURE_CMD_GET_LOG_MODE_MANUAL_GAIN_DEFAULT						=	0x00000012,			// Get default gain for manual log mode
                IS_DEVICE_FEATURE_CMD_GET_LOG_MODE_MANUAL_GAIN_RANGE						=	0x00000013,			// Get gain range for manual log mode
                IS_DEVICE_FEATURE_CMD_GET_LOG_MODE_MANUAL_GAIN								=	0x00000014,			// Get current gain for manual log mode
                IS_DEVICE_FEATURE_CMD_SET_LOG_MODE_MANUAL_GAIN								=	0x00000015,			// Set gain for manual log mode
            }

            /// <summary>
            /// C data structures (C and C++ to .NET C# mapping)
            /// </summary>
            public class Types
            {
            }
            #endregion

            /// <summary>
            /// A second import of is_DeviceFeature, private to this class.
            /// </summary>
            [DllImport("ueye_api_64.dll", EntryPoint = "is_DeviceFeature")]
            private unsafe static extern Int32 DeviceFeature_64(Int32 s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam);
            [DllImport("ueye_api.dll", EntryPoint = "is_DeviceFeature", CallingConvention = CallingConvention.Cdecl)]
            private unsafe static extern Int32 DeviceFeature_32(Int32 s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam);
            public unsafe static Int32 DeviceFeature(Int32 s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam)
            {
                // Chooses the library matching the process bitness.
                if (IntPtr.Size == 8)
                {
                    return ApiWrapper.DeviceFeature_64(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                }
                else
                {
                    return ApiWrapper.DeviceFeature_32(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                }
            }
        }
    }
}
