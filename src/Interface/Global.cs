/*
 * Holds shared interop settings: the native library names that each wrapper's DllImport attributes
 * choose between by process bitness, the Cdecl calling convention, the raw success and failure
 * codes, the string encoding for the platform, and a shared on/off enum.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace uEye.Interface {
    /// <summary>
    /// Constants and enums
    /// </summary>
    internal static class Global {

        #region ''' Constants   '''

        // API identifier
        public const string IdentAPI_X64 = "ueye_api_64";
        public const string IdentAPI_X86 = "ueye_api"; // 32-BIT DLL

        public const string IdentToolsAPIx64 = "uEye_tools_64";
        public const string IdentToolsAPIx86 = "uEye_tools"; // 32-BIT DLL
        
        /// <summary>
        /// Both bitnesses use the same stream library name, unlike the API and tools libraries.
        /// </summary>
        public const string IdentStreamAPIx64 = "ueye_stream";
        public const string IdentStreamAPIx86 = "ueye_stream"; // 32-BIT DLL

        // default calling convention
        public const CallingConvention CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl;

        /// <summary>
        /// These are the raw int results that native calls return.
        /// </summary>
        public const int NoSuccess = -1; // IS_NO_SUCCESS
        public const int Success = 0;    // IS_SUCCESS

        // Required String Encoding
        public static readonly Encoding PreferredEncoding = Environment.OSVersion.Platform == PlatformID.Unix ? Encoding.UTF32 : Encoding.Unicode;
        #endregion

        /// <summary>
        /// Enable and Disable reuse the values of On and Off (1 and 0), so each pair compares
        /// equal; IgnoreParameter is -1.
        /// </summary>
        public enum Common {
            Off = 0,
            On = 1,
            IgnoreParameter = -1,

            Enable = 1,
            Disable = 0
        }
    }
}
