using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;
using uEye.Defines;

namespace uEye
{
    /// <summary>Binning settings of the camera.</summary>
    public class Binning : IBaseSubCamera
    {
        #region Internal Api-Wrapper for x32 and x64
        /// <summary>
        /// This class is just for internal use, to satsify different uEye.dll-PlatformInvokes 
        /// for 32 Bit and 64 Bit Systems.
        /// </summary>
        private class ApiWrapper
        {
            #region Api-Imports for 64Bit
            /// <summary />
            [DllImport("ueye_api_64.dll", EntryPoint = "is_SetBinning", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
            static extern int Binning_64(Int32 s32Cam, Int32 s32Mode);
            #endregion

            #region Api-Imports for 32Bit
            /// <summary />
            [DllImport("ueye_api.dll", EntryPoint = "is_SetBinning", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            static extern int Binning_32(Int32 s32Cam, Int32 s32Mode);
            #endregion

            #region Platformdependent Api-Redirection
            /// <summary />
            public static Int32 Binning(Int32 s32Cam, Int32 s32Mode)
            {
                // is_SetBinning returns the requested value itself for get commands and a status
                // for set commands, so the caller decides how to read the result.
                Int32 s32Ret = 0;

                // 8-byte pointers mean a 64-bit process, so the call goes to ueye_api_64.dll;
                // otherwise it goes to ueye_api.dll.
                if (IntPtr.Size == 8)
                    s32Ret = Binning_64(s32Cam, s32Mode);
                else
                    s32Ret = Binning_32(s32Cam, s32Mode);
                return s32Ret;
            }
            #endregion

            #region Internal Imports -> Just placeholders!
            /// <summary>
            /// Placeholder for API types.
            /// </summary>
            public class Types
            {
            }

            /// <summary  />
            public enum Command
            {
                /// <summary>Returns the current binning mode.     Return values IS_SUCCESS</summary>
                IS_GET_BINNING						= 0x8000,
                /// <summary>Returns the supported bining modes.   Return values IS_SUCCESS</summary>
                IS_GET_SUPPORTED_BINNING			= 0x8001,
                /// <summary>Returns the current binning type.     Return values IS_SUCCESS</summary>
                IS_GET_BINNING_TYPE					= 0x8002,
                /// <summary>Returns the horizontal binning factor (0=disabled).   Return values IS_SUCCESS</summary>
                IS_GET_BINNING_FACTOR_HORIZONTAL	= 0x8004,
                /// <summary>Returns the vertical binning factor (0=disabled).   Return values IS_SUCCESS</summary>
                IS_GET_BINNING_FACTOR_VERTICAL		= 0x8008,
                /// <summary>Disables binning.      Return values IS_SUCCESS</summary>
                IS_BINNING_DISABLE					= 0,
            }
            #endregion
        }
        #endregion

        #region Dummy Constructor ------------------------------------------------------------------
        /// <summary>
        /// Internal parameterless constructor; the camera handle is not taken from a Camera.
        /// </summary>
        internal Binning() { }
        /// <summary>Default constructor.</summary>
        public Binning(Camera camParent) : base(camParent)
        {
        }
        #endregion

        #region Set --------------------------------------------------------------------------------

        /// <summary>Enables and sets the binning mode.</summary>
        /// <param name="s32Mode">Binning mode.</param>
        /// <returns>See <see cref="Defines.Status"/> for a list of possible return values.</returns>
        public Defines.Status Set(Int32 s32Mode)
        {
            // For a set, the native return value is a status code.
            Int32 s32Ret = 0;
            // The mode goes straight to the driver, so passing a value at 0x8000 or above issues a
            // get command rather than a set.
            s32Ret = ApiWrapper.Binning(m_CameraHandle, s32Mode);
            return (Defines.Status)s32Ret;
        }
        /// <summary>Enables and sets the binning mode.</summary>
        /// <param name="mode">Binning mode.</param>
        /// <returns>See <see cref="Defines.Status"/> for a list of possible return values.</returns>
        public Defines.Status Set(Defines.BinningMode mode)
        {
            // Convert.ToInt32 on the enum yields its numeric value.
            return this.Set(System.Convert.ToInt32(mode));
        }

        #endregion

        #region Get --------------------------------------------------------------------------------

        /// <summary>Returns the current binning mode.</summary>
        /// <param name="s32Mode">Returns the current binning mode. See also <see cref="Defines.BinningMode"/>.</param>
        /// <returns>See <see cref="Defines.Status"/> for a list of possible return values.</returns>
        public Defines.Status Get(out Int32 s32Mode)
        {
            // This stays 0, so the method always returns Success whatever the driver does.
            Int32 s32Ret = 0;
            // For IS_GET_BINNING (0x8000) the native return value is the mode itself, not a
            // status.
            s32Mode = ApiWrapper.Binning(m_CameraHandle, (int)ApiWrapper.Command.IS_GET_BINNING);
            return (Defines.Status)s32Ret;
        }
        /// <summary>Returns the current binning mode.</summary>
        /// <param name="mode">Returns the current binning mode. See also <see cref="Defines.BinningMode"/>.</param>
        /// <returns>See <see cref="Defines.Status"/> for a list of possible return values.</returns>
        public Defines.Status Get(out Defines.BinningMode mode)
        {
            Defines.Status s32Ret = Status.Success;
            Int32 s32Mode = 0;
            mode = Defines.BinningMode.Disable;
            // The inner Get always reports Success, so this branch always casts the raw value.
            s32Ret = this.Get( out s32Mode);
            if (s32Ret == Status.Success)
                mode = (Defines.BinningMode)s32Mode;
            return s32Ret;            
        }
        #endregion

        #region GetFactorVertical ------------------------------------------------------------------
        /// <summary>Returns the vertical binning factor (0=disabled).</summary>
        /// <param name="s32Factor">Vertical binning factor (0=disabled).</param>
        /// <returns>See <see cref="Defines.Status"/> for a list of possible return values.</returns>
        public Defines.Status GetFactorVertical(out Int32 s32Factor)
        {
            Int32 s32Ret = 0;
            // The return value is the vertical factor; 0 means binning is disabled.
            s32Factor = ApiWrapper.Binning(m_CameraHandle, (int)ApiWrapper.Command.IS_GET_BINNING_FACTOR_VERTICAL);
            return (Defines.Status)s32Ret;
        }
        #endregion

        #region GetFactorHorizontal ----------------------------------------------------------------
        /// <summary>Returns the horizontal binning factor (0=disabled).</summary>
        /// <param name="s32Factor">Horizontal binning factor (0=disabled).</param>
        /// <returns>See <see cref="Defines.Status"/> for a list of possible return values.</returns>
        public Defines.Status GetFactorHorizontal(out Int32 s32Factor)
        {
            Int32 s32Ret = 0;
            // The return value is the horizontal factor; 0 means disabled.
            s32Factor = ApiWrapper.Binning(m_CameraHandle, (int)ApiWrapper.Command.IS_GET_BINNING_FACTOR_HORIZONTAL) ;
            return (Defines.Status)s32Ret;

        }
        #endregion

        #region GetSupported -----------------------------------------------------------------------
        /// <summary>Returns the supported binning modes as a bit combination.</summary>
        /// <param name="s32Modes">Returns the supported binning modes as a bit combination. See also <see cref="Defines.BinningMode"/>.</param>
        /// <returns>See <see cref="Defines.Status"/> for a list of possible return values.</returns>
        public Defines.Status GetSupported(out Int32 s32Modes)
        {
            Int32 s32Ret = 0;
            // The return value is the supported-modes bit mask.
            s32Modes = ApiWrapper.Binning(m_CameraHandle, (int)ApiWrapper.Command.IS_GET_SUPPORTED_BINNING) ;
            return (Defines.Status)s32Ret;
        }

        /// <summary>Returns the supported binning modes as a bit combination.</summary>
        /// <param name="mode">Returns the supported binning modes as a bit combination. See also <see cref="Defines.BinningMode"/>.</param>
        /// <returns>See <see cref="Defines.Status"/> for a list of possible return values.</returns>
        public Defines.Status GetSupported(out Defines.BinningMode mode)
        {
            Defines.Status s32Ret = Status.Success;
            Int32 s32Mode = 0;
            mode = Defines.BinningMode.Disable;
            // The status is always Success, so the mask is always cast.
            s32Ret = this.GetSupported(out s32Mode);
            if (s32Ret == Status.Success)
                mode = (Defines.BinningMode)s32Mode;
            return s32Ret;
        }
        /// <summary>Returns if the given binning mode is suppoted.</summary>
        /// <param name="mode">Binning mode.</param>
        /// <returns>True if the given binning mode is suppoted. Otherwise false.</returns>
        public bool IsSupported(Defines.BinningMode mode)
        {
            Defines.Status s32Ret = Status.Success;
            bool bSup = false;
            Defines.BinningMode modeSup = Defines.BinningMode.Disable;
            s32Ret = this.GetSupported(out modeSup);
            if (s32Ret == Status.Success)
                bSup = (modeSup & mode) == mode;
            return bSup;
        }
        #endregion

        #region GetType ----------------------------------------------------------------------------

        /// <summary>Returns the current binning type.</summary>
        /// <param name="s32Type">Returns the current binning type.</param>
        /// <returns>See <see cref="Defines.Status"/> for a list of possible return values.</returns>
        public Defines.Status GetType(out Int32 s32Type)
        {
            Int32 s32Ret = 0;
            // The return value is the binning type from IS_GET_BINNING_TYPE (0x8002).
            s32Type = ApiWrapper.Binning(m_CameraHandle, (int)ApiWrapper.Command.IS_GET_BINNING_TYPE) ;
            return (Defines.Status)s32Ret;
        }
        /// <summary>Returns the current binning type.</summary>
        /// <param name="mode">Returns the current binning type.</param>
        /// <returns>See <see cref="Defines.Status"/> for a list of possible return values.</returns>
        public Defines.Status GetType(out Defines.BinningMode mode)
        {
            Defines.Status s32Ret = Status.Success;
            Int32 s32Mode = 0;
            mode = Defines.BinningMode.Disable;
            // The type is cast into BinningMode even though it comes from the type query, not the
            // mode query.
            s32Ret = this.GetType(out s32Mode);
            if (s32Ret == Status.Success)
                mode = (Defines.BinningMode)s32Mode;
            return s32Ret;
        }

        #endregion
    }
}
