using System.Runtime.InteropServices;

using uEye.Defines;

namespace uEye.Interface
{
    /// <summary>
    /// Thin wrapper over the native is_AutoParameter entry point, routed to the 32- or 64-bit
    /// library by process bitness.
    /// </summary>
    internal class AutoParameter
    {
        #region External library

        /// <summary>
        /// Both imports share the native entry point name; only the library name differs, so the
        /// signature must stay identical in both.
        /// </summary>
        [DllImport("ueye_api_64", EntryPoint = "is_AutoParameter", CallingConvention = CallingConvention.Cdecl)]
        public static unsafe extern int AutoParameter_64(int s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam);

        [DllImport("ueye_api", EntryPoint = "is_AutoParameter", CallingConvention = CallingConvention.Cdecl)]
        public static unsafe extern int AutoParameter_32(int s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam);

        #endregion External library

        #region Internal library

        /// <summary>
        /// pParam must point to memory of at least u32SizeOfParam bytes laid out as the command
        /// expects; the native side reads or writes through it directly.
        /// </summary>
        public static unsafe Status Func(int s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam)
        {
            Status e = Status.Success;

            // IntPtr.Size is 8 only in a 64-bit process, so this picks the library matching the
            // process, not the operating system.
            if (System.IntPtr.Size == 8)
            {
                // The raw native return value is cast straight to Status, unlike the other
                // wrappers, which go through InterfaceHelper.ConvertToStatusCode.
                e = (Status)AutoParameter_64(s32CamHandle, u32Command, pParam, u32SizeOfParam);
            }
            else
            {
                e = (Status)AutoParameter_32(s32CamHandle, u32Command, pParam, u32SizeOfParam);
            }

            return e;
        }

        #endregion Internal library

        #region Internal Types

        public class Types
        {
            #region Private Structs

            /// <summary>
            /// Pack = 1 removes all implicit padding, so field order and sizes here must match the
            /// native layout byte for byte.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public unsafe struct AES_PEAK_CONFIGURATION
            {
                //  Mode of the algorithm (e.g. peak or peak white).
                public int s32AesMode;

                //  Area of interest in pixel (if type == AES_TYPE_USER only) if this is 0.0f
                //  the uEye's default is used.
                public Interface.Types.IS_RECT rectUserAOI;

                //  SkipFrame value to reduce CPU load.
                public uint nFrameSkip;

                //  Minimum intensity difference (at least 1) to trigger a new computation.
                public uint nHysteresis;

                //  The reference value the algorithm is trying to hold steady.
                public uint nReference;

                //  color channel to use (0: red, 1: green 2: blue). Relevant for sensors with Bayer mask only
                public uint nChannel;

                // Maximum value of the control variable, e.g. maximum gain.
                public double f64Maximum;
                // Minimum value of the control variable, e.g. minimum gain.
                public double f64Minimum;

                /// <summary>
                /// nMode and nGranularity have no comments in this code; their meaning depends on
                /// the native algorithm.
                /// </summary>
                public uint nMode;
                public uint nGranularity;

                /// <summary>
                /// The three trailing bytes are part of the size passed to the native call;
                /// removing them changes sizeof and the byte count sent.
                /// </summary>
                fixed byte padding[3];
            }


            /// <summary>
            /// Filled by IS_AES_CMD_GET_CONFIGURATION_RANGE; also packed to 1, so the trailing
            /// padding counts toward the size.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public struct AES_PEAK_CONFIGURATION_RANGE
            {
                public int s32AesMode;
                public Interface.Types.IS_RANGE_S32 rangeFrameSkip;
                public Interface.Types.IS_RANGE_S32 rangeHysteresis;
                public Interface.Types.IS_RANGE_S32 rangeReference;

                unsafe fixed byte padding[3];
            }

            /// <summary>
            /// Without an explicit StructLayout, C# structs default to sequential layout with
            /// natural alignment, unlike the packed replacement.
            /// </summary>
            [System.Obsolete("Use AES_PEAK_CONFIGURATION instead.")]
            public unsafe struct AES_PEAK_WHITE_CONFIGURATION
            {
                public int s32Mode;
                public Interface.Types.IS_RECT rectUserAOI;
                public uint nFrameSkip;
                public uint nHysteresis;
                public uint nReference;
                public uint nChannel;
                public double f64Maximum;
                public double f64Minimum;

                public fixed byte reserved[32];
            }

            [System.Obsolete("Use AES_PEAK_CONFIGURATION_RANGE instead.")]
            public unsafe struct AES_PEAK_WHITE_CONFIGURATION_RANGE
            {
                public int s32Mode;
                public Interface.Types.IS_RANGE_S32 rangeFrameSkip;
                public Interface.Types.IS_RANGE_S32 rangeHysteresis;
                public Interface.Types.IS_RANGE_S32 rangeReference;

                /// <summary>
                /// Both the 32 reserved bytes and the 3 padding bytes are part of the struct size
                /// seen by the native call.
                /// </summary>
                public fixed byte reserved[32];
                public fixed byte padding[3];
            }
            #endregion Private Structs
        }

        /// <summary>
        /// Values are passed through pParam with the enable and type commands; RUNONCE turns itself
        /// off once the value has converged.
        /// </summary>
        public enum Caps
        {
            /// <summary>
            /// Disables the autoparameter feature.
            /// </summary>
            IS_AUTOPARAMETER_DISABLE = 0,
            /// <summary>
            /// Enables the autoparameter feature.
            /// </summary>
            IS_AUTOPARAMETER_ENABLE = 1,
            /// <summary>
            /// Enables the Autoparameter to work once.<br/>
            /// Once the convergence has been reached, the feature is turned automatically off again.
            /// </summary>
            IS_AUTOPARAMETER_ENABLE_RUNONCE = 2,
        }

        /// <summary>
        /// Codes 1 to 8 select white balance and 9 to 17 select exposure shutter; the numbers are
        /// sent to the native call as they are, so they must not be renumbered.
        /// </summary>
        public enum Command
        {
            /// <summary>
            /// "Enables you to retrieve the bit mask of the supported types (see Is_AwbCmd) of the AutoWhileBalance feature.
            /// </summary>
            IS_AWB_CMD_GET_SUPPORTED_TYPES = 1,
            /// <summary>
            /// Enables you to get the current settings of the "AutoWhiteBalance Type".
            /// </summary>
            IS_AWB_CMD_GET_TYPE = 2,
            /// <summary>
            /// Enables you to set the "AutoWhiteBalance Type". (see. Is_AwbCmd).
            /// </summary>
            IS_AWB_CMD_SET_TYPE = 3,
            /// <summary>
            /// Enables you to get the current state of the AutoWhiteBalance.
            /// </summary>
            IS_AWB_CMD_GET_ENABLE = 4,
            /// <summary>
            /// Enables you to disable or enable the AutoWhiteBalance.
            /// </summary>
            IS_AWB_CMD_SET_ENABLE = 5,
            /// <summary>
            /// Enables to retrieve the mask of supported RGB color models.
            /// </summary>
            IS_AWB_CMD_GET_SUPPORTED_RGB_COLOR_MODELS = 6,
            /// <summary>
            /// Enables to retrieve the RGB color model for the next convergence.
            /// </summary>
            IS_AWB_CMD_GET_RGB_COLOR_MODEL = 7,
            /// <summary>
            /// Enables to set RGB color model for the next convergence.
            /// </summary>
            IS_AWB_CMD_SET_RGB_COLOR_MODEL = 8,
            /// <summary>
            /// Enables you to get the bit mask of the available types.
            /// </summary>
            IS_AES_CMD_GET_SUPPORTED_TYPES = 9,
            /// <summary>
            /// Enables you to disable or enable the AutoExposureShutter.
            /// </summary>
            IS_AES_CMD_SET_ENABLE = 10,
            /// <summary>
            /// Enables you to get the current state of the AutoExposureShutter.
            /// </summary>
            IS_AES_CMD_GET_ENABLE = 11,
            /// <summary>
            /// Enables you to set the "AutoExposureShutter type" (see "Is_AwbCmd" on page Is_AwbCmd).
            /// </summary>
            IS_AES_CMD_SET_TYPE = 12,
            /// <summary>
            /// Returns the "AutoExposureShutter type" (Only available with the new AutoFeature engine).
            /// </summary>
            IS_AES_CMD_GET_TYPE = 13,
            /// <summary>
            /// Sets the configuration settings for an algorithm (currently used for the peak algorithm only).
            /// </summary>
            IS_AES_CMD_SET_CONFIGURATION = 14,
            /// <summary>
            /// Gets the configuration settings for an algorithm (currently used for the peak algorithm only).
            /// </summary>
            IS_AES_CMD_GET_CONFIGURATION = 15,
            /// <summary>
            /// Gets the default settings for the configuration of the algorithms (currently used for the peak algorithm only).
            /// </summary>
            IS_AES_CMD_GET_CONFIGURATION_DEFAULT = 16,
            /// <summary>
            /// Gets the possible ranges for the parameters of the algorithms (currently used for the peak algorithm only).
            /// </summary>
            IS_AES_CMD_GET_CONFIGURATION_RANGE = 17,
        }

        #endregion Internal Types
    }
}
