using System;
using System.Reflection;
using System.Runtime.InteropServices;
using uEye.Defines;
using uEye.Interface;

namespace uEye.Info
{
    /// <summary>
    /// Reports the native driver version and this wrapper's assembly version.
    /// </summary>
    static public class System
    {
        /// <summary>
        /// Returns the API version number.
        /// </summary>
        /// <param name="s32Version">Version number of the API.</param>
        /// <returns></returns>
        static public Status GetApiVersion(out Int32 s32Version)
        {
            // GetDLLVersion always returns 0, so this overload always reports Success and passes
            // the raw packed value through.
            Info.System.ApiWrapper.GetDLLVersion(out s32Version);
            return Status.Success;
        }

        /// <summary>
        /// Returns the software version number.
        /// </summary>
        /// <param name="s32Major"></param>
        /// <param name="s32Minor"></param>
        /// <param name="s32Build"></param>
        /// <returns></returns>
        static public Status GetApiVersion(out Int32 s32Major, out Int32 s32Minor, out Int32 s32Build)
        {
            int iRetVal = 0;
            int s32Version = 0;
            iRetVal = Info.System.ApiWrapper.GetDLLVersion(out s32Version);
            // The packed value holds major in bits 24 to 31, minor in 16 to 23, and build in 0 to
            // 15. Example: 0x04050C1A gives 4.5.3098.
            s32Build = s32Version & 0xFFFF;
            s32Version = s32Version >> 16;
            s32Minor = s32Version & 0xFF;
            s32Version = s32Version >> 8;
            s32Major = s32Version & 0xFF;
            return (Status)iRetVal; 
        }
        


        /// <summary>
        /// Returns the software version number.
        /// </summary>
        /// <param name="version"></param>
        /// <returns></returns>
        static public Status GetApiVersion(out global::System.Version version)
        {
            // version defaults to 0.0 so callers get a non-null object even when the status is not
            // Success.
            version = new global::System.Version();
            Int32 s32Major;
            Int32 s32Minor;
            Int32 s32Build;

            Status ret = GetApiVersion(out s32Major, out s32Minor, out s32Build);
            if(ret == Status.Success)
            {
                version = new global::System.Version(s32Major, s32Minor, s32Build);
            }
            return ret;
        }



        /// <summary>
        /// Returns the .NET wrapper version number.
        /// </summary>
        /// <param name="s32Major"></param>
        /// <param name="s32Minor"></param>
        /// <param name="s32Build"></param>
        /// <returns></returns>
        static public Status GetNetVersion(out Int32 s32Major, out Int32 s32Minor, out Int32 s32Build)
        {
            int s32Ret = 0;
            // Reads the version of the assembly that contains this code, not of the calling
            // application.
            Version version = Assembly.GetExecutingAssembly().GetName().Version;
            s32Major = version.Major;
            s32Minor = version.Minor;
            s32Build = version.Build;
            return (Status)s32Ret;
        }

        /// <summary>
        /// Returns the .NET wrapper version number.
        /// </summary>
        /// <param name="version"></param>
        /// <returns></returns>
        static public Status GetNetVersion(out global::System.Version version)
        {
            int s32Ret = 0;
            version = Assembly.GetExecutingAssembly().GetName().Version;
            return (Status)s32Ret;
        }

        #region ApiWrapper class

        /// <summary>
        /// Wrapper of all calls inside the dependent unmanaged dlls.
        /// </summary>
        private class ApiWrapper
        {
            // UINT is_GetDLLVersion (void)
            [DllImport("ueye_api_64", EntryPoint = "is_GetDLLVersion", CallingConvention = CallingConvention.Cdecl)]
            static extern Int32 GetDLLVersion_64();

            // UINT is_GetDLLVersion (void)
            [DllImport("ueye_api", EntryPoint = "is_GetDLLVersion", CallingConvention = CallingConvention.Cdecl)]
            static extern Int32 GetDLLVersion_32();

            public static Int32 GetDLLVersion(out Int32 s32Version)
            {
                if(IntPtr.Size == 8)
                {
                    s32Version = GetDLLVersion_64();
                }
                else
                {
                    s32Version = GetDLLVersion_32();
                }
                // The native call returns the version itself and no status, so 0, which means
                // success, is always returned.
                return 0;
            }

            /// <summary>
            /// Types only to use inside the ApiWrapper container.
            /// </summary>
            public class Types
            {
            }
        }
        #endregion
    }
}
