using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;
using uEye.Defines;

namespace uEye
{
    /// <summary>White balance adjustments.</summary>
    public class WhiteBalance:IBaseSubCamera
    {
        #region Internal Api-Wrapper for x32 and x64
        /// <summary>
        /// This class is just for internal use to define the imports, types and settings for the class
        /// </summary>
        private class ApiWrapper
        {
            #region Api-Imports for 64Bit
            /// <summary />
            [DllImport("ueye_api_64.dll", EntryPoint = "is_AutoParameter", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
            unsafe public static extern int AutoParameter_64(int s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam);
            #endregion

            #region Api-Imports for 32Bit
            /// <summary />
            [DllImport("ueye_api.dll", EntryPoint = "is_AutoParameter", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            unsafe public static extern int AutoParameter_32(int s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam);
            #endregion

            #region Platformdependent Api-Redirection
            /// <summary />
            unsafe public static int AutoParameter(int s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam)
            {
                // Chooses ueye_api_64.dll in a 64-bit process and ueye_api.dll otherwise, so the
                // native image matches the process bitness.
                if (IntPtr.Size == 8)
                    return AutoParameter_64(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                else
                    return AutoParameter_32(s32CamHandle, u32Command, pParam, u32SizeOfParam);
            }
            #endregion

            #region Internal Imports -> Just placeholders!
            /// <summary>
            /// Placeholder for API types.
            /// </summary>
            public class Types
            {
            }

            /// <summary />
            public enum Caps
            {
                /// <summary />
                IS_AUTOPARAMETER_DISABLE = 0,
                /// <summary />
                IS_AUTOPARAMETER_ENABLE = 1,
                /// <summary />
                IS_AUTOPARAMETER_ENABLE_RUNONCE = 2,
            }

            /// <summary />
            public enum Command
            {
                /// <summary> Returns the supported white balance types. pcSTypeSupported: Pointer to the parameter that should receive the supported parameters. SizeOfParam: Size of the variable of the supported parameter (sizeof(int)). Return values IS_SUCCESS. Returns the supported white balance types. IS_BAD_PARAMETER. pcSTypeSuppoted pointer NULL. IS_NOT_SUPPORTED. Function not supported by current XS model. </summary>
                IS_AWB_CMD_GET_SUPPORTED_TYPES							= 1,
                /// <summary> Returns the white balance type. pcSType Pointer to the parameter that should receive the type of the white balance. SizeOfParam Size of the variable of the parameter (sizeof(int)). Return values IS_SUCCESS. Returns the white balance type. IS_BAD_PARAMETER. pcSType pointer NULL. IS_NOT_SUPPORTED. Function not supported by current XS model. </summary>
                IS_AWB_CMD_GET_TYPE		  , 
                /// <summary> Sets the white balance type. pcSType On call the variable of the parameter should contain the wished type of the white balance (IS_AWB_MANUAL, IS_AWB_SENSOR, IS_AWB_AUTO_RGB or IS_AWB_AUTO_WHITE). Return values IS_SUCCESS. The white balance type was set. IS_BAD_PARAMETER. pcSType pointer NULL. IS_INVALID_MODE. Operation not allowed during "live" mode. IS_NOT_SUPPORTED. Function not supported by current XS model. </summary>
                IS_AWB_CMD_SET_TYPE		  , 
                /// <summary> Returns the current activation state of the white balance. pcEnable Pointer to the variable for enable (sizeof(int)). SizeOfParam Size of the variable of the parameter (sizeof(int)). Return values IS_SUCCESS. Returns the current activation state of the white balance. IS_BAD_PARAMETER. pcEnable pointer NULL. IS_NOT_SUPPORTED. Function not supported by current XS model. </summary>
                IS_AWB_CMD_GET_ENABLE	  , 
                /// <summary> Enables the white balance. pcEnable On call the variable should contain the command (TRUE=start; FALSE=stop; ONCE = start once). SizeOfParam Size of the variable of the parameter (sizeof(int)). Return values IS_SUCCESS. The white balance was enabled/disabled. IS_BAD_PARAMETER. pcEnable pointer NULL. IS_NOT_SUPPORTED. Function not supported by current XS model. </summary>  
                IS_AWB_CMD_SET_ENABLE,
                /// <summary> Returns the supported rgb color models, if any. pcSColorModelSupported Pointer to the variable that receives the supported rgb color models. SizeOfParam Size of the variable of the parameter (sizeof(int)).  Return values IS_SUCCESS. Returns the supported rgb color model. IS_BAD_PARAMETER. pcSColorModelSupported pointer NULL. IS_NOT_SUPPORTED. Function not supported by current XS model; OR the sensor is monochrome. </summary>
                IS_AWB_CMD_GET_SUPPORTED_RGB_COLOR_MODELS ,
                /// <summary> Returns an RGB color model. pcSColorModel Pointer to the variable that receives the RGB color model. SizeOfParam Size of the variable of the parameter (sizeof(int)).  Return values IS_SUCCESS. Returns the rgb color model. IS_BAD_PARAMETER. pcSColorModel pointer NULL. IS_NOT_SUPPORTED. Function not supported by current XS model; OR the sensor is monochrome. IS_WRONG_AUTO_MODE. The sensor is not configured to rgb auto state (see IS_AWB_CMD_SET_TYPE).</summary>
                IS_AWB_CMD_GET_RGB_COLOR_MODEL,
                /// <summary> Set an RGB color model. pcSColorModel Pointer to the variable that should be set. SizeOfParam Size of the variable of the parameter (sizeof(int)).  Return values IS_SUCCESS. White balance color model has been set. IS_BAD_PARAMETER. pcSColorModel pointer NULL. IS_NOT_SUPPORTED. Function not supported by current XS model; OR the sensor is monochrome. IS_WRONG_AUTO_MODE. The sensor is not configured to rgb auto state (see IS_AWB_CMD_SET_TYPE).</summary>
                IS_AWB_CMD_SET_RGB_COLOR_MODEL,
            }
            #endregion
        }
        #endregion

        #region Dummy Constructor ------------------------------------------------------------------
        /// <summary>
        /// Internal parameterless constructor; the base camera handle is not set from a Camera
        /// here.
        /// </summary>
        internal WhiteBalance() { }
        /// <param name="parent">The parent camera.</param>
        /// <summary>Default constructor.</summary>
        public WhiteBalance(Camera parent) : base(parent) { }
        #endregion

        #region Properties -------------------------------------------------------------------------
        /// <summary>
        /// Returns the current activation state of the white balance.
        /// True: The white balance is active. False: The white balance is inactive. 
        /// <br/><br/>
        /// <b>EN</b>: -
        /// <b>DIS</b>: - 
        /// <b>GET</b>: - 
        /// </summary>
        public bool Enabled
        {
            // The Success check is skipped, so on error this returns false, the default set in
            // GetEnable.
            get { bool res; this.GetEnable(out res); return res; }
            // Binds to the bool overload, so the property can only write 0 or 1, never a run-once
            // request.
            set { this.SetEnable(value); }
        }
        #endregion

        #region SetEnable --------------------------------------------------------------------------
        /// <summary>Enables or disables the white balance.</summary>
        /// <param name="activateMode">Mode that should be applied.</param>
        /// <returns>See the <see cref="Defines.Status">uEye.Defines.Status</see> class for a list of possible return values.</returns>
        public unsafe uEye.Defines.Status SetEnable(uEye.Defines.ActivateMode activateMode)
        {
            uEye.Defines.Status res = uEye.Defines.Status.Success;
            // The enum value is sent as a raw 32-bit unsigned number. The driver command takes
            // start, stop or run once, so the ActivateMode values must match the driver codes.
            uint u32DataToWrite = (uint)activateMode;

            UInt32 u32Command = (UInt32)ApiWrapper.Command.IS_AWB_CMD_SET_ENABLE;
            // The size is 4 bytes, which matches the sizeof(int) the command expects.
            UInt32 u32SizeOfParam = (UInt32)Marshal.SizeOf(u32DataToWrite);

            // The driver reads the value through a pointer to this stack local. No pinning is
            // needed because locals do not move.
            res = (uEye.Defines.Status)ApiWrapper.AutoParameter(m_CameraHandle, u32Command, &u32DataToWrite, u32SizeOfParam);
            return res;
        }

        /// <summary>Enables or disables the white balance.</summary>
        /// <param name="bEnable">True: Sets the white balance to activated. False: Sets the white balance to deactivated.</param>
        /// <returns>See the <see cref="Defines.Status">uEye.Defines.Status</see> class for a list of possible return values.</returns>
        public unsafe uEye.Defines.Status SetEnable(bool bEnable)
        {
            uEye.Defines.Status res = uEye.Defines.Status.Success;
            // The bool is written as 1 or 0, the start and stop values of IS_AWB_CMD_SET_ENABLE.
            uint u32DataToWrite = (uint)(bEnable ? 1 : 0);
            UInt32 u32Command = (UInt32)ApiWrapper.Command.IS_AWB_CMD_SET_ENABLE;
            UInt32 u32SizeOfParam = (UInt32)Marshal.SizeOf(u32DataToWrite);
            res = (uEye.Defines.Status)ApiWrapper.AutoParameter(m_CameraHandle, u32Command, &u32DataToWrite, u32SizeOfParam);
            return res;
        }
        #endregion

        #region GetEnable --------------------------------------------------------------------------
        /// <summary>Returns the current activation status of the white balance.</summary>
        /// <param name="bEnable">True if the white balance is activated. Otherwise false.</param>
        /// <returns>See the <see cref="Defines.Status">uEye.Defines.Status</see> class for a list of possible return values.</returns>
        public unsafe uEye.Defines.Status GetEnable(out bool bEnable)
        {
            uEye.Defines.Status res = uEye.Defines.Status.Success;
            // Defaults to false so a failed query reports "inactive".
            bEnable = false;
            uint u32DataToRead = 0;
            UInt32 u32Command = (UInt32)ApiWrapper.Command.IS_AWB_CMD_GET_ENABLE;
            UInt32 u32SizeOfParam = (UInt32)Marshal.SizeOf(u32DataToRead);
            res = (uEye.Defines.Status)ApiWrapper.AutoParameter(m_CameraHandle, u32Command, &u32DataToRead, u32SizeOfParam);
            if (res == uEye.Defines.Status.Success)
                bEnable = (u32DataToRead == 0) ? false : true;
            return res;
        }
        /// <summary>Returns the current activation status of the white balance.</summary>
        /// <param name="activateMode">The current mode the white balance.</param>
        /// <returns>See the <see cref="Defines.Status">uEye.Defines.Status</see> class for a list of possible return values.</returns>
        public unsafe uEye.Defines.Status GetEnable(out uEye.Defines.ActivateMode activateMode)
        {
            uEye.Defines.Status res = uEye.Defines.Status.Success;
            // Disable is the fallback reported when the driver call fails.
            activateMode = uEye.Defines.ActivateMode.Disable;
            uint u32DataToRead = 0;
            UInt32 u32Command = (UInt32)ApiWrapper.Command.IS_AWB_CMD_GET_ENABLE;
            UInt32 u32SizeOfParam = (UInt32)Marshal.SizeOf(u32DataToRead);
            res = (uEye.Defines.Status)ApiWrapper.AutoParameter(m_CameraHandle, u32Command, &u32DataToRead, u32SizeOfParam);
            if (res == uEye.Defines.Status.Success)
            {
                // The raw driver value is cast without checking, so an undefined number becomes an
                // unnamed ActivateMode value.
                activateMode = (uEye.Defines.ActivateMode)u32DataToRead;
            }
            return res;
        }
        #endregion

        #region SetType ----------------------------------------------------------------------------
        /// <summary>Sets the mode for the white balance.</summary>
        /// <returns>See the <see cref="Defines.Status">uEye.Defines.Status</see> class for a list of possible return values.</returns>
        public unsafe uEye.Defines.Status SetType(Defines.Whitebalance.Type type)
        {
            uEye.Defines.Status res = uEye.Defines.Status.Success;

            // This is declared int despite the name, and it is 4 bytes either way. The size passed
            // below follows from this type.
            int u32DataToWrite = (int)type;

            UInt32 u32Command = (UInt32)ApiWrapper.Command.IS_AWB_CMD_SET_TYPE;
            // The size is 4 bytes. Per the command's description, the driver can return
            // IS_INVALID_MODE while live capture is running.
            UInt32 u32SizeOfParam = (UInt32)Marshal.SizeOf(u32DataToWrite);

            res = (uEye.Defines.Status)ApiWrapper.AutoParameter(m_CameraHandle, u32Command, &u32DataToWrite, u32SizeOfParam);
            return res;
        }
        #endregion

        #region GetType ----------------------------------------------------------------------------
        /// <summary>Returns the current mode of the white balance settings.</summary>
        /// <param name="type">Reference for receiving the mode of the white balance.</param>
        /// <returns>See the <see cref="Defines.Status">uEye.Defines.Status</see> class for a list of possible return values.</returns>
        public unsafe uEye.Defines.Status GetType(out Defines.Whitebalance.Type type)
        {
            uEye.Defines.Status res = uEye.Defines.Status.Success;
            // The driver fills this with the current type.
            int u32DataToRead = 0;
            UInt32 u32Command = (UInt32)ApiWrapper.Command.IS_AWB_CMD_GET_TYPE;
            UInt32 u32SizeOfParam = (UInt32)Marshal.SizeOf(u32DataToRead);

            res = (uEye.Defines.Status)ApiWrapper.AutoParameter(m_CameraHandle, u32Command, &u32DataToRead, u32SizeOfParam);

            // Assigned whether or not the call succeeded; on failure the type comes out as
            // (Type)0, from the zero initial value, unless the driver wrote something.
            type = (Defines.Whitebalance.Type)u32DataToRead;
            return res;
        }
        #endregion

        #region GetSupportedType -------------------------------------------------------------------
        /// <summary>Returns the supported white balance type as a combined bit mask.</summary>
        /// <param name="supported">Reference for receiving information about the supported white balance types.</param>
        /// <returns>See the <see cref="Defines.Status">uEye.Defines.Status</see> class for a list of possible return values.</returns>
        public unsafe uEye.Defines.Status GetSupportedType(out Defines.Whitebalance.Type supported)
        {
            uEye.Defines.Status res = uEye.Defines.Status.Success;
            // Receives a bit mask of supported types, which may have several flags combined.
            int u32DataToRead = 0;
            UInt32 u32Command = (UInt32)ApiWrapper.Command.IS_AWB_CMD_GET_SUPPORTED_TYPES;
            UInt32 u32SizeOfParam = (UInt32)Marshal.SizeOf(u32DataToRead);
            res = (uEye.Defines.Status)ApiWrapper.AutoParameter(m_CameraHandle, u32Command, &u32DataToRead, u32SizeOfParam);
            // The mask is cast to Type unchecked. On failure it stays 0 unless the driver wrote to
            // it.
            supported = (Defines.Whitebalance.Type)u32DataToRead;
            return res;
        }
        #endregion

        #region SetColorModel ----------------------------------------------------------------------
        /// <summary>Sets the color model for the white balance.</summary>
        /// <param name="colorMode">Modus that should be applied.</param>
        /// <returns>See <see cref="Defines.Status">uEye.Defines.Status</see> for a list of possible return values.</returns>
        public unsafe uEye.Defines.Status SetColorModel(Defines.ColorModelMode colorMode)
        {
            uEye.Defines.Status res = uEye.Defines.Status.Success;

            // The color model value is passed as a 4-byte int. Per the command's description, the
            // driver can answer IS_WRONG_AUTO_MODE unless the type is set to RGB auto first.
            int u32DataToWrite = (int)colorMode;

            UInt32 u32Command = (UInt32)ApiWrapper.Command.IS_AWB_CMD_SET_RGB_COLOR_MODEL;
            UInt32 u32SizeOfParam = (UInt32)Marshal.SizeOf(u32DataToWrite);

            // Monochrome sensors return IS_NOT_SUPPORTED for this command.
            res = (uEye.Defines.Status)ApiWrapper.AutoParameter(m_CameraHandle, u32Command, &u32DataToWrite, u32SizeOfParam);
            return res;
        }
        #endregion

        #region GetColorModel ----------------------------------------------------------------------
        /// <summary>Returns the current color model of the white balance.</summary>
        /// <param name="colorMode">Reference for receiving the color model of the white balance.</param>
        /// <returns>See <see cref="Defines.Status">uEye.Defines.Status</see> for a list of possible return values.</returns>
        public unsafe uEye.Defines.Status GetColorModel(out Defines.ColorModelMode colorMode)
        {
            uEye.Defines.Status res = uEye.Defines.Status.Success;
            // Starts at 0, which is what callers get back if the driver does not write.
            int u32DataToRead = 0;

            UInt32 u32Command = (UInt32)ApiWrapper.Command.IS_AWB_CMD_GET_RGB_COLOR_MODEL;
            UInt32 u32SizeOfParam = (UInt32)Marshal.SizeOf(u32DataToRead);

            res = (uEye.Defines.Status)ApiWrapper.AutoParameter(m_CameraHandle, u32Command, &u32DataToRead, u32SizeOfParam);

            // Assigned regardless of the status, so callers must check the result before trusting
            // colorMode.
            colorMode = (Defines.ColorModelMode)u32DataToRead;
            return res;
        }
        #endregion

        #region GetSupportedColorModel -------------------------------------------------------------
        /// <summary>Returns the supported white balance color models as a combined bit mask.</summary>
        /// <param name="colorModeSupported">Reference for receiving information about the supported white balance color models.</param>
        /// <returns>See <see cref="Defines.Status">uEye.Defines.Status</see> for a list of possible return values.</returns>
        public unsafe uEye.Defines.Status GetSupportedColorModel(out Defines.ColorModelMode colorModeSupported)
        {
            uEye.Defines.Status res = uEye.Defines.Status.Success;
            // Receives a combined bit mask of RGB color models.
            int u32DataToRead = 0;
            UInt32 u32Command = (UInt32)ApiWrapper.Command.IS_AWB_CMD_GET_SUPPORTED_RGB_COLOR_MODELS;
            UInt32 u32SizeOfParam = (UInt32)Marshal.SizeOf(u32DataToRead);
            res = (uEye.Defines.Status)ApiWrapper.AutoParameter(m_CameraHandle, u32Command, &u32DataToRead, u32SizeOfParam);
            // Not gated on Success, so a failed query such as on a monochrome sensor still assigns
            // the zero-initialised or driver-left value.
            colorModeSupported = (Defines.ColorModelMode)u32DataToRead;
            return res;
        }
        #endregion
    }
}
