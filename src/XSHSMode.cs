using System;
using uEye.Defines;
using System.Runtime.InteropServices;

namespace uEye
{
    /// <summary>
    /// Object containing functions accessible by Camera.XSHSMode
    /// </summary>
    public partial class XSHSMode : IBaseSubCamera
    {
        /// <summary>
        /// Constructor for the XSHSMode object, taking the parent Camera object as a parameter
        /// </summary>
        /// <param name="camParent"></param>
        public XSHSMode(Camera camParent)
            : base(camParent)
        {
        }

        /// <summary>
        /// Constructor only called internally
        /// </summary>
        internal XSHSMode()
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
                /// Bit flags; the supported-features command returns an OR of these, and each class
                /// masks out the bits that belong to other features.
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
                /// Commands are plain sequential codes, not flags, and each value selects exactly
                /// one operation.
                /// </summary>
                IS_DEVICE_FEATURE_CMD_GET_SUPPORTED_FEATURES								=	0x00000001,			// Get supported features (Linescan mode, Shutter mode)
                                                                                                       
                IS_DEVICE_FEATURE_CMD_SET_LINESCAN_MODE										=	0x00000002,			// Configure linescan mode
                IS_DEVICE_FEATURE_CMD_GET_LINESCAN_MODE										=	0x00000003,			// Retrieve linescan mode state
                                                                                                       
                IS_DEVICE_FEATURE_CMD_SET_LINESCAN_NUMBER									=	0x00000004,			// Configure linescan mode number
                IS_DEVICE_FEATURE_CMD_GET_LINESCAN_NUMBER									=	0x00000005,			// Retrieve linescan mode number
                                                                                                       
                IS_DEVICE_FEATURE_CMD_SET_SHUTTER_MODE										=	0x00000006,			// Configure shutter mode
                IS_DEVICE_FEATURE_CMD_GET_SHUTTER_MODE										=	0x00000007,			// Retrieve shutter mode state
                                                                                                       
                /// <summary>
                /// The value for this command is passed as a 32-bit unsigned integer, matching the
                /// ULONG in the example above.
                /// </summary>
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
            /// The same is_DeviceFeature entry point is also imported by Linescan; each class keeps
            /// its own private copy.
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
