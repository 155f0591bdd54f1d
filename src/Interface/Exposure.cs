using System;
using System.Runtime.InteropServices;

namespace uEye.Interface {
    /// <summary>
    /// Wraps the native is_Exposure entry point, with the same 32-bit/64-bit selection as
    /// DeviceFeature.
    /// </summary>
    class Exposure {
        /// <summary>
        /// Gets and sets the exposure time.
        /// </summary>
        /// <remarks>
        /// The exposure time is the length of time that the pixels are exposed to the light during the recording of an image.Thus, it has a direct influence on the brightness of the resulting image.
        /// </remarks>
        /// <param name="s32CamHandle">camera handle</param>
        /// <param name="u32Command">
        /// Command to be executed:
        /// IS_EXPOSURE_CMD_GET_CAPS
        /// IS_EXPOSURE_CMD_GET_EXPOSURE_DEFAULT
        /// IS_EXPOSURE_CMD_GET_EXPOSURE_RANGE_MIN
        /// IS_EXPOSURE_CMD_GET_EXPOSURE_RANGE_MAX
        /// IS_EXPOSURE_CMD_GET_EXPOSURE_RANGE_INC
        /// IS_EXPOSURE_CMD_GET_EXPOSURE_RANGE
        /// IS_EXPOSURE_CMD_GET_EXPOSURE
        /// IS_EXPOSURE_CMD_GET_FINE_INCREMENT_RANGE_MIN
        /// IS_EXPOSURE_CMD_GET_FINE_INCREMENT_RANGE_MAX
        /// IS_EXPOSURE_CMD_GET_FINE_INCREMENT_RANGE_INC
        /// IS_EXPOSURE_CMD_GET_FINE_INCREMENT_RANGE
        /// IS_EXPOSURE_CMD_SET_EXPOSURE
        /// IS_EXPOSURE_CMD_GET_LONG_EXPOSURE_RANGE_MIN
        /// IS_EXPOSURE_CMD_GET_LONG_EXPOSURE_RANGE_MAX
        /// IS_EXPOSURE_CMD_GET_LONG_EXPOSURE_RANGE_INC
        /// IS_EXPOSURE_CMD_GET_LONG_EXPOSURE_RANGE
        /// IS_EXPOSURE_CMD_GET_LONG_EXPOSURE_ENABLE
        /// IS_EXPOSURE_CMD_SET_LONG_EXPOSURE_ENABLE
        /// IS_EXPOSURE_CMD_GET_DUAL_EXPOSURE_RATIO_DEFAULT
        /// IS_EXPOSURE_CMD_GET_DUAL_EXPOSURE_RATIO_RANGE
        /// IS_EXPOSURE_CMD_GET_DUAL_EXPOSURE_RATIO
        /// IS_EXPOSURE_CMD_SET_DUAL_EXPOSURE_RATIO
        /// </param>
        /// <param name="pParam">
        /// [IN] depends on the command-parameter
        /// [OUT] depends on the command-parameter
        /// </param>
        /// <param name="u32SizeOfParam">parameter size in bytes</param>
        /// <returns>status code of the native call</returns>
        [DllImport ("ueye_api_64", EntryPoint = "is_Exposure", CallingConvention = CallingConvention.Cdecl)]
        public static unsafe extern Int32 Exposure_64 (Int32 s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam);
        /// <summary>
        /// This is the 32-bit counterpart of Exposure_64. It is public like the 64-bit declaration,
        /// but callers should go through Func so the correct library is chosen.
        /// </summary>
        [DllImport ("ueye_api", EntryPoint = "is_Exposure", CallingConvention = CallingConvention.Cdecl)]
        public static unsafe extern Int32 Exposure_32 (Int32 s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam);

        /// <summary>
        /// Picks the library that matches the pointer size of the process. The buffer behind pParam
        /// must match the command: a double for single values, three doubles (minimum, maximum,
        /// increment) for the RANGE commands, and 24 bytes in u32SizeOfParam for those.
        /// </summary>
        public static unsafe int Func (Int32 s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam) {
            // A 64-bit process can only load ueye_api_64. Calling the 32-bit import from there
            // would throw at the first use.
            if (IntPtr.Size == 8)
                return Exposure_64 (s32CamHandle, u32Command, pParam, u32SizeOfParam);
            else return Exposure_32 (s32CamHandle, u32Command, pParam, u32SizeOfParam);
        }

        /// <summary>
        /// Commands used by the is_Exposure() function.
        /// </summary>
        public enum Command {
            /// <summary>
            /// Get the supported exposure capabilities.
            /// </summary>
            IS_EXPOSURE_CMD_GET_CAPS = 1,
            /// <summary>
            /// Get the default exposure time in ms.
            /// </summary>
            IS_EXPOSURE_CMD_GET_EXPOSURE_DEFAULT = 2,
            /// <summary>
            /// Get the minimum exposure time in ms.
            /// </summary>
            IS_EXPOSURE_CMD_GET_EXPOSURE_RANGE_MIN = 3,
            /// <summary>
            /// Get the maximum exposure time in ms.
            /// </summary>
            IS_EXPOSURE_CMD_GET_EXPOSURE_RANGE_MAX = 4,
            /// <summary>
            /// Get the exposure time increment in ms.
            /// </summary>
            IS_EXPOSURE_CMD_GET_EXPOSURE_RANGE_INC = 5,
            /// <summary>
            /// Get the minimum, maximum and incremental exposure time in ms. [ 0] = Minimum [ 1] = Maximum [ 2] = Increment
            /// </summary>
            IS_EXPOSURE_CMD_GET_EXPOSURE_RANGE = 6,
            /// <summary>
            /// Get current exposure.
            /// </summary>
            IS_EXPOSURE_CMD_GET_EXPOSURE = 7,
            /// <summary>
            /// Get the minimum of fine increment exposure range in ms.
            /// </summary>
            IS_EXPOSURE_CMD_GET_FINE_INCREMENT_RANGE_MIN = 8,
            /// <summary>
            /// Get the maximum of fine increment exposure range in ms.
            /// </summary>
            IS_EXPOSURE_CMD_GET_FINE_INCREMENT_RANGE_MAX = 9,
            /// <summary>
            /// Get the increment of fine increment exposure range in ms.
            /// </summary>
            IS_EXPOSURE_CMD_GET_FINE_INCREMENT_RANGE_INC = 10,
            /// <summary>
            /// Get the minimum, maximum and incremental of fine increment exposure range in ms. [ 0] = Minimum [ 1] = Maximum [ 2] = Increment
            /// </summary>
            IS_EXPOSURE_CMD_GET_FINE_INCREMENT_RANGE = 11,
            /// <summary>
            /// Set the exposure time in ms.
            /// </summary>
            IS_EXPOSURE_CMD_SET_EXPOSURE = 12,
            /// <summary>
            /// Get the minimum of long exposure range in ms.
            /// </summary>
            IS_EXPOSURE_CMD_GET_LONG_EXPOSURE_RANGE_MIN = 13,
            /// <summary>
            /// Get the maximum of long exposure range in ms.
            /// </summary>
            IS_EXPOSURE_CMD_GET_LONG_EXPOSURE_RANGE_MAX = 14,
            /// <summary>
            /// Get the increment of long exposure range in ms.
            /// </summary>
            IS_EXPOSURE_CMD_GET_LONG_EXPOSURE_RANGE_INC = 15,
            /// <summary>
            /// Get the minimum, maximum and incremental of long exposure range in ms. [ 0] = Minimum [ 1] = Maximum [ 2] = Increment
            /// </summary>
            IS_EXPOSURE_CMD_GET_LONG_EXPOSURE_RANGE = 16,
            /// <summary>
            /// Get the enable state of long exposure.
            /// </summary>
            IS_EXPOSURE_CMD_GET_LONG_EXPOSURE_ENABLE = 17,
            /// <summary>
            /// Enable or disable long exposure.
            /// </summary>
            IS_EXPOSURE_CMD_SET_LONG_EXPOSURE_ENABLE = 18,
            /// <summary>
            /// Get the default dual exposure ratio.
            /// </summary>
            IS_EXPOSURE_CMD_GET_DUAL_EXPOSURE_RATIO_DEFAULT = 19,
            /// <summary>
            /// Get a list of supported exposure ratios.
            /// </summary>
            IS_EXPOSURE_CMD_GET_DUAL_EXPOSURE_RATIO_RANGE = 20,
            /// <summary>
            /// Get the exposure ratio between the two exposure stages
            /// </summary>
            IS_EXPOSURE_CMD_GET_DUAL_EXPOSURE_RATIO = 21,
            /// <summary>
            /// Set the exposure ratio between the two exposure stages.
            /// </summary>
            IS_EXPOSURE_CMD_SET_DUAL_EXPOSURE_RATIO = 22
        }
        /// <summary>
        /// Bit flags returned by IS_EXPOSURE_CMD_GET_CAPS, tested with a bitwise AND. For example,
        /// 0x5 means basic exposure plus long exposure, with no fine increment.
        /// </summary>
        public enum Caps {
            IS_EXPOSURE_CAP_EXPOSURE = 0x00000001,
            IS_EXPOSURE_CAP_FINE_INCREMENT = 0x00000002,
            IS_EXPOSURE_CAP_LONG_EXPOSURE = 0x00000004,
            IS_EXPOSURE_CAP_DUAL_EXPOSURE = 0x00000008,
        }
        /// <summary>
        /// Left empty so that the shape of Exposure stays the same as DeviceFeature, which places
        /// its parameter types under Types.
        /// </summary>
        public class Types {
        }
    }
}
