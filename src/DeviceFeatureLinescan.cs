/*
 * Controls the camera's line-scan mode and line count through the device-feature call. It sets and
 * reads the mode and the number, and checks which line-scan variants the capability word
 * advertises. The nested ApiWrapper binds the native is_DeviceFeature entry point from a 64-bit
 * and a 32-bit library and declares its own command and capability enums. The public methods send
 * their requests through Interface.DeviceFeature.Func with the inherited camera handle, and
 * IsSupported builds on GetSupported by comparing a requested mode against the masked capability
 * bits.
 */
using System;
using System.Runtime.InteropServices;

namespace uEye
{
	public class DeviceFeatureLinescan : IBaseSubCamera
	{
		#region API Wrapper (generated)
		/// <summary>
		/// The wrapper class for the API functions of "ueye_api".
		/// </summary>
		private class ApiWrapper
		{
			/// <summary>
			/// Both imports bind the same is_DeviceFeature entry point with the cdecl convention
			/// and differ only in the library name.
			/// </summary>
			[System.Runtime.InteropServices.DllImport("ueye_api_64", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "is_DeviceFeature")]
			unsafe private static extern Int32 DeviceFeature_64(Int32 s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam);

			[System.Runtime.InteropServices.DllImport("ueye_api", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "is_DeviceFeature")]
			unsafe private static extern Int32 DeviceFeature_32(Int32 s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam);

			/// <summary>
			/// IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one, so the call goes to the
			/// library that matches the process bitness.
			/// </summary>
			unsafe public static Int32 DeviceFeature(Int32 s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam)
			{
				if (IntPtr.Size == 8)
				{
					return DeviceFeature_64(s32CamHandle, u32Command, pParam, u32SizeOfParam);
				}
				// Any pointer size other than 8 falls through to the 32-bit import.
				return DeviceFeature_32(s32CamHandle, u32Command, pParam, u32SizeOfParam);
			}

            /// <summary>
            /// Class that contains structure type declarations for the API functions of "ueye_deviceapi".
            /// </summary>
            public class Types
			{

			}

            /// <summary>
            /// Enumeration for the API function is_DeviceFeature().
            /// </summary>
            public enum Command
			{
				/// <summary>
				/// Each value is a command code passed as the u32Command argument.
				/// </summary>
				IS_DEVICE_FEATURE_CMD_GET_SUPPORTED_FEATURES = 1,
				IS_DEVICE_FEATURE_CMD_SET_LINESCAN_MODE = 2,
				IS_DEVICE_FEATURE_CMD_GET_LINESCAN_MODE = 3,
				IS_DEVICE_FEATURE_CMD_SET_LINESCAN_NUMBER = 4,
				IS_DEVICE_FEATURE_CMD_GET_LINESCAN_NUMBER = 5,
				IS_DEVICE_FEATURE_CMD_SET_SHUTTER_MODE = 6,
				IS_DEVICE_FEATURE_CMD_GET_SHUTTER_MODE = 7,
				IS_DEVICE_FEATURE_CMD_SET_PREFER_XS_HS_MODE = 8,
				IS_DEVICE_FEATURE_CMD_GET_PREFER_XS_HS_MODE = 9,
				IS_DEVICE_FEATURE_CMD_GET_DEFAULT_PREFER_XS_HS_MODE = 10,
				IS_DEVICE_FEATURE_CMD_GET_LOG_MODE_DEFAULT = 11,
				IS_DEVICE_FEATURE_CMD_GET_LOG_MODE = 12,
				IS_DEVICE_FEATURE_CMD_SET_LOG_MODE = 13,
				IS_DEVICE_FEATURE_CMD_GET_LOG_MODE_MANUAL_VALUE_DEFAULT = 14,
				IS_DEVICE_FEATURE_CMD_GET_LOG_MODE_MANUAL_VALUE_RANGE = 15,
				IS_DEVICE_FEATURE_CMD_GET_LOG_MODE_MANUAL_VALUE = 16,
				IS_DEVICE_FEATURE_CMD_SET_LOG_MODE_MANUAL_VALUE = 17,
				IS_DEVICE_FEATURE_CMD_GET_LOG_MODE_MANUAL_GAIN_DEFAULT = 18,
				IS_DEVICE_FEATURE_CMD_GET_LOG_MODE_MANUAL_GAIN_RANGE = 19,
				IS_DEVICE_FEATURE_CMD_GET_LOG_MODE_MANUAL_GAIN = 20,
				IS_DEVICE_FEATURE_CMD_SET_LOG_MODE_MANUAL_GAIN = 21,
				IS_DEVICE_FEATURE_CMD_GET_VERTICAL_AOI_MERGE_MODE_DEFAULT = 22,
				IS_DEVICE_FEATURE_CMD_GET_VERTICAL_AOI_MERGE_MODE = 23,
				IS_DEVICE_FEATURE_CMD_SET_VERTICAL_AOI_MERGE_MODE = 24,
				IS_DEVICE_FEATURE_CMD_GET_VERTICAL_AOI_MERGE_POSITION_DEFAULT = 25,
				IS_DEVICE_FEATURE_CMD_GET_VERTICAL_AOI_MERGE_POSITION_RANGE = 26,
				IS_DEVICE_FEATURE_CMD_GET_VERTICAL_AOI_MERGE_POSITION = 27,
				IS_DEVICE_FEATURE_CMD_SET_VERTICAL_AOI_MERGE_POSITION = 28,
				IS_DEVICE_FEATURE_CMD_GET_FPN_CORRECTION_MODE_DEFAULT = 29,
				IS_DEVICE_FEATURE_CMD_GET_FPN_CORRECTION_MODE = 30,
				IS_DEVICE_FEATURE_CMD_SET_FPN_CORRECTION_MODE = 31,
				IS_DEVICE_FEATURE_CMD_GET_SENSOR_SOURCE_GAIN_RANGE = 32,
				IS_DEVICE_FEATURE_CMD_GET_SENSOR_SOURCE_GAIN_DEFAULT = 33,
				IS_DEVICE_FEATURE_CMD_GET_SENSOR_SOURCE_GAIN = 34,
				IS_DEVICE_FEATURE_CMD_SET_SENSOR_SOURCE_GAIN = 35,
				IS_DEVICE_FEATURE_CMD_GET_BLACK_REFERENCE_MODE_DEFAULT = 36,
				IS_DEVICE_FEATURE_CMD_GET_BLACK_REFERENCE_MODE = 37,
				IS_DEVICE_FEATURE_CMD_SET_BLACK_REFERENCE_MODE = 38,
				IS_DEVICE_FEATURE_CMD_GET_ALLOW_RAW_WITH_LUT = 39,
				IS_DEVICE_FEATURE_CMD_SET_ALLOW_RAW_WITH_LUT = 40,
				IS_DEVICE_FEATURE_CMD_GET_SUPPORTED_SENSOR_BIT_DEPTHS = 41,
				IS_DEVICE_FEATURE_CMD_GET_SENSOR_BIT_DEPTH_DEFAULT = 42,
				IS_DEVICE_FEATURE_CMD_GET_SENSOR_BIT_DEPTH = 43,
				IS_DEVICE_FEATURE_CMD_SET_SENSOR_BIT_DEPTH = 44,
				IS_DEVICE_FEATURE_CMD_GET_TEMPERATURE = 45,
				IS_DEVICE_FEATURE_CMD_GET_JPEG_COMPRESSION = 46,
				IS_DEVICE_FEATURE_CMD_SET_JPEG_COMPRESSION = 47,
				IS_DEVICE_FEATURE_CMD_GET_JPEG_COMPRESSION_DEFAULT = 48,
				IS_DEVICE_FEATURE_CMD_GET_JPEG_COMPRESSION_RANGE = 49,
				IS_DEVICE_FEATURE_CMD_GET_NOISE_REDUCTION_MODE = 50,
				IS_DEVICE_FEATURE_CMD_SET_NOISE_REDUCTION_MODE = 51,
				IS_DEVICE_FEATURE_CMD_GET_NOISE_REDUCTION_MODE_DEFAULT = 52,
				IS_DEVICE_FEATURE_CMD_GET_TIMESTAMP_CONFIGURATION = 53,
				IS_DEVICE_FEATURE_CMD_SET_TIMESTAMP_CONFIGURATION = 54,
			}

            /// <summary>
            /// Enumeration for the API function is_DeviceFeature().
            /// </summary>
            public enum Caps
			{
				/// <summary>
				/// Each capability is a distinct power of two from 1 to 65536, so several can share
				/// one word and each can be tested with a bitwise AND.
				/// </summary>
				IS_DEVICE_FEATURE_CAP_SHUTTER_MODE_ROLLING = 1,
				IS_DEVICE_FEATURE_CAP_SHUTTER_MODE_GLOBAL = 2,
				IS_DEVICE_FEATURE_CAP_LINESCAN_MODE_FAST = 4,
				IS_DEVICE_FEATURE_CAP_LINESCAN_NUMBER = 8,
				IS_DEVICE_FEATURE_CAP_PREFER_XS_HS_MODE = 16,
				IS_DEVICE_FEATURE_CAP_LOG_MODE = 32,
				IS_DEVICE_FEATURE_CAP_SHUTTER_MODE_ROLLING_GLOBAL_START = 64,
				IS_DEVICE_FEATURE_CAP_SHUTTER_MODE_GLOBAL_ALTERNATIVE_TIMING = 128,
				IS_DEVICE_FEATURE_CAP_VERTICAL_AOI_MERGE = 256,
				IS_DEVICE_FEATURE_CAP_FPN_CORRECTION = 512,
				IS_DEVICE_FEATURE_CAP_SENSOR_SOURCE_GAIN = 1024,
				IS_DEVICE_FEATURE_CAP_BLACK_REFERENCE = 2048,
				IS_DEVICE_FEATURE_CAP_SENSOR_BIT_DEPTH = 4096,
				IS_DEVICE_FEATURE_CAP_TEMPERATURE = 8192,
				IS_DEVICE_FEATURE_CAP_JPEG_COMPRESSION = 16384,
				IS_DEVICE_FEATURE_CAP_NOISE_REDUCTION = 32768,
				IS_DEVICE_FEATURE_CAP_TIMESTAMP_CONFIGURATION = 65536,
			}
		}
		#endregion

		public DeviceFeatureLinescan(Camera camParent) : base(camParent)
		{
		}

		internal DeviceFeatureLinescan()
		{
		}

		public Defines.Status Set(Defines.LinescanMode mode)
		{
			var status = Defines.Status.Success;
			// The enum travels as a 32-bit word read by reference.
			uint uMode = (uint)mode;

			var sizeSet = (uint)Marshal.SizeOf(uMode);
			status = (Defines.Status)Interface.DeviceFeature.Func(m_CameraHandle, (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_SET_LINESCAN_MODE, ref uMode, sizeSet);

			return status;
		}

		public Defines.Status SetNumber(uint u32Number)
		{
			var status = Defines.Status.Success;

			var sizeSet = (uint)Marshal.SizeOf(u32Number);
			// The count is passed by reference as the method's own parameter copy, and this method
			// does no range check.
			status = (Defines.Status)Interface.DeviceFeature.Func(m_CameraHandle, (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_SET_LINESCAN_NUMBER, ref u32Number, sizeSet);

			return status;
		}

		public Defines.Status Get(out Defines.LinescanMode mode)
		{
			uint uMode = 0;
			mode = Defines.LinescanMode.Disable;

			int status = Interface.DeviceFeature.Func(m_CameraHandle, (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_LINESCAN_MODE, ref uMode, (uint)Marshal.SizeOf(uMode));

			// Disable stays in mode unless the call returns Success.
			if (status == (int)Defines.Status.Success)
			{
				mode = (Defines.LinescanMode)uMode;
			}
			return (Defines.Status)status;
		}

		public unsafe Defines.Status GetNumber(out uint u32Number)
		{
			int status;

			// Pins the out parameter and hands its address to the native call, which writes the
			// count straight into the caller's variable.
			fixed (uint* n = &u32Number)
			{
				status = Interface.DeviceFeature.Func(m_CameraHandle, (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_LINESCAN_NUMBER, n, (uint)Marshal.SizeOf(u32Number));
			}

			// There is no Success check here, so the caller must test the status before using the
			// number.
			return (Defines.Status)status;
		}

        public Defines.Status GetSupported(out Defines.LinescanMode mode)
		{
			uint uFeatureCaps = 0;
			int status = Interface.DeviceFeature.Func(m_CameraHandle, (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_SUPPORTED_FEATURES, ref uFeatureCaps, (uint)Marshal.SizeOf(uFeatureCaps));
			// Only the FAST and NUMBER line-scan flags survive the mask, and the result is cast
			// straight to LinescanMode. This runs even when the call fails, so check the returned
			// status. For example, a word holding the FAST flag and the JPEG flag yields the FAST
			// flag alone.
			mode = (Defines.LinescanMode)((int)uFeatureCaps & 
			                              ((int)Interface.DeviceFeature.Caps.IS_DEVICE_FEATURE_CAP_LINESCAN_MODE_FAST |
			                               (int)Interface.DeviceFeature.Caps.IS_DEVICE_FEATURE_CAP_LINESCAN_NUMBER)
			                             );

			// IsSupported compares this status with Success before looking at the mode.
			return (Defines.Status)status;
		}

		public bool IsSupported(Defines.LinescanMode mode)
		{
			// This stays false if the capability query fails, so a failed query and missing
			// support both read as false.
			bool supported = false;
            Defines.LinescanMode supportedMode = Defines.LinescanMode.Disable;

            if (GetSupported(out supportedMode) == Defines.Status.Success)
			{
				// Every bit of the requested mode must be present. A mode whose value is 0 always
				// passes, because x & 0 == 0, provided the capability query succeeded.
				supported = ((supportedMode & mode) == mode);
			}

			return supported;
		}
	}
}
