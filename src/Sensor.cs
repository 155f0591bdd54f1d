using System;
using System.Runtime.InteropServices;

namespace uEye
{
    /// <summary>
    /// Summary description for Sensor.
    /// </summary>
    public class Sensor : IBaseSubCamera
    {
        #region Constructor / Destructor
        /// <summary>
        /// Constructor of the Sensor class.
        /// </summary>
        /// <param name="camParent">Instance of the Camera class.</param>
        public Sensor(Camera camParent)
            : base(camParent)
        { }

        internal Sensor()
        { }
        #endregion

        #region Sensor Functions

        /// <summary>
        /// Enables or disables the execution of the Auto Gain while capturing.
        /// </summary>
        /// <param name="bEnable">TRUE or FALSE depending on the "Auto Gain" state.</param>
        /// <returns></returns>
        /// Valid for UI20xx USB 3.0/USB 2.0/GigE/CSI-2/GigE PoE
        /// For UI306xRE/UI322xCP/UI324xCP/UI522xCP supported from firmware version 2.19.84
        public unsafe Defines.Status SetEnableAutoGain(bool bEnable)
        {
            Int32 nRet = 0;
            // The native call takes a pointer to a double for every parameter, even for on/off
            // switches, so true and false travel as 1.0 and 0.0.
            double fParam = bEnable ? 1 : 0;

            // The second value pointer is null because these commands use only the first value.
            nRet = ApiWrapper.SetAutoParameter(m_CameraHandle, (Int32)ApiWrapper.Command.IS_SET_ENABLE_AUTO_SENSOR_GAIN, &fParam, null);

            return (Defines.Status)nRet;
        }

        /// <summary>
        /// Gets the state of the Auto Gain function.
        /// </summary>
        /// <param name="bEnable">TRUE or FALSE depending on the "Auto Gain" state.</param>
        /// <returns></returns>
        /// Valid for UI20xx USB 3.0/USB 2.0/GigE/CSI-2/GigE PoE
        /// For UI306xRE/UI322xCP/UI324xCP/UI522xCP supported from firmware version 2.19.84
        public unsafe Defines.Status GetEnableAutoGain(out bool bEnable)
        {
            Int32 nRet = 0;
            double fParam = 0;

            // Defaults to false so that a failed call never reports the function as enabled.
            bEnable = false;

            nRet = ApiWrapper.SetAutoParameter(m_CameraHandle, (Int32)ApiWrapper.Command.IS_GET_ENABLE_AUTO_SENSOR_GAIN, &fParam, null);

            // Only exactly 1.0 counts as enabled. Any other value the driver returns, including
            // 2.0, reads as false.
            if ((nRet == (Int32)Defines.Status.Success) && (fParam == 1.0))
            {
                bEnable = true;
            }

            return (Defines.Status)nRet;
        }

        /// <summary>
        /// Enables or disables the execution of the Auto Shutter function while capturing.
        /// </summary>
        /// <param name="bEnable">TRUE or FALSE depending on the "Auto Shutter" state.</param>
        /// <returns></returns>
        /// Valid for UI20xx USB 3.0/USB 2.0/GigE/CSI-2/GigE PoE
        /// For UI306xRE/UI322xCP/UI324xCP/UI522xCP supported from firmware version 2.19.84
        public unsafe Defines.Status SetEnableAutoShutter(bool bEnable)
        {
            Int32 nRet = 0;
            double fParam = bEnable ? 1 : 0;

            // This uses the SENSOR variant of the shutter command (0x8810), not
            // IS_SET_ENABLE_AUTO_SHUTTER (0x8802).
            nRet = ApiWrapper.SetAutoParameter(m_CameraHandle, (Int32)ApiWrapper.Command.IS_SET_ENABLE_AUTO_SENSOR_SHUTTER, &fParam, null);

            return (Defines.Status)nRet;
        }

        /// <summary>
        /// Gets the state of the Auto Shutter function.
        /// </summary>
        /// <param name="bEnable">TRUE or FALSE depending on the "Auto Shutter" state.</param>
        /// <returns></returns>
        /// Valid for UI20xx USB 3.0/USB 2.0/GigE/CSI-2/GigE PoE
        /// For UI306xRE/UI322xCP/UI324xCP/UI522xCP supported from firmware version 2.19.84
        public unsafe Defines.Status GetEnableAutoShutter(out bool bEnable)
        {
            Int32 nRet = 0;
            double fParam = 0;

            bEnable = false;

            nRet = ApiWrapper.SetAutoParameter(m_CameraHandle, (Int32)ApiWrapper.Command.IS_GET_ENABLE_AUTO_SENSOR_SHUTTER, &fParam, null);

            if ((nRet == (Int32)Defines.Status.Success) && (fParam == 1.0))
            {
                bEnable = true;
            }

            return (Defines.Status)nRet;
        }

        /// <summary>
        /// Enables or disables the execution of the Auto White Balance function while capturing.
        /// </summary>
        /// <param name="bEnable">TRUE or FALSE depending on the "Auto White Balance" state.</param>
        /// <returns></returns>
        /// Valid for UI20xx USB 3.0/USB 2.0/GigE/CSI-2/GigE PoE
        /// For UI306xRE/UI322xCP/UI324xCP/UI522xCP supported from firmware version 2.19.84
        public unsafe Defines.Status SetEnableAutoWhiteBalance (bool bEnable)
        {
            Int32 nRet = 0;
            double fParam = bEnable ? 1 : 0;

            // This uses the SENSOR variant (0x8816), not IS_SET_ENABLE_AUTO_WHITEBALANCE.
            nRet = ApiWrapper.SetAutoParameter(m_CameraHandle, (Int32)ApiWrapper.Command.IS_SET_ENABLE_AUTO_SENSOR_WHITEBALANCE, &fParam, null);

            return (Defines.Status)nRet;
        }

        /// <summary>
        /// Gets the state of the Auto White Balance function.
        /// </summary>
        /// <param name="bEnable">TRUE or FALSE depending on the "Auto White Balance" state.</param>
        /// <returns></returns>
        /// Valid for UI20xx USB 3.0/USB 2.0/GigE/CSI-2/GigE PoE
        /// For UI306xRE/UI322xCP/UI324xCP/UI522xCP supported from firmware version 2.19.84
        public unsafe Defines.Status GetEnableAutoWhiteBalance (out bool bEnable)
        {
            Int32 nRet = 0;
            double fParam = 0;

            bEnable = false;

            nRet = ApiWrapper.SetAutoParameter(m_CameraHandle, (Int32)ApiWrapper.Command.IS_GET_ENABLE_AUTO_SENSOR_WHITEBALANCE, &fParam, null);

            if ((nRet == (Int32)Defines.Status.Success) && (fParam == 1.0))
            {
                bEnable = true;
            }

            return (Defines.Status)nRet;
        }

        /// <summary>
        /// Enables or disables the Auto Frame Rate function.
        /// </summary>
        /// <param name="bEnable">TRUE or FALSE depending on the "Auto Frame Rate" state.</param>
        /// <returns></returns>
        /// Valid for UI20xx USB 3.0/USB 2.0/GigE/CSI-2/GigE PoE
        /// For UI306xRE/UI322xCP/UI324xCP/UI522xCP supported from firmware version 2.19.84, except for U522x with UI522xCP and UI306xRE
        public unsafe Defines.Status SetEnableAutoFramerate(bool bEnable)
        {
            Int32 nRet = 0;
            double fParam = bEnable ? 1 : 0;

            // This uses the SENSOR variant (0x8814), not IS_SET_ENABLE_AUTO_FRAMERATE.
            nRet = ApiWrapper.SetAutoParameter(m_CameraHandle, (Int32)ApiWrapper.Command.IS_SET_ENABLE_AUTO_SENSOR_FRAMERATE, &fParam, null);

            return (Defines.Status)nRet;
        }

        /// <summary>
        /// Gets the state of the Auto Frame Rate function.
        /// </summary>
        /// <param name="bEnable">TRUE or FALSE depending on the "Auto Frame Rate" state.</param>
        /// <returns></returns>
        /// Valid for UI20xx USB 3.0/USB 2.0/GigE/CSI-2/GigE PoE
        /// For UI306xRE/UI322xCP/UI324xCP/UI522xCP supported from firmware version 2.19.84, except for U522x with UI522xCP and UI306xRE
        public unsafe Defines.Status GetEnableAutoFramerate(out bool bEnable)
        {
            Int32 nRet = 0;
            double fParam = 0;

            bEnable = false;

            nRet = ApiWrapper.SetAutoParameter(m_CameraHandle, (Int32)ApiWrapper.Command.IS_GET_ENABLE_AUTO_SENSOR_FRAMERATE, &fParam, null);

            if ((nRet == (Int32)Defines.Status.Success) && (fParam == 1.0))
            {
                bEnable = true;
            }

            return (Defines.Status)nRet;
        }

        /// <summary>
        /// Sets the auto contrast correction value.
        /// </summary>
        /// <param name="f64Value">Pointer to the contrast correction value</param>
        /// <returns></returns>
        public unsafe Defines.Status SetAutoContrastCorrection (double f64Value)
        {
            Int32 nRet = 0;

            // f64Value is a by-value copy on the stack, so its address can be passed without
            // pinning. Any value the driver writes back is lost.
            nRet = ApiWrapper.SetAutoParameter(m_CameraHandle, (Int32)ApiWrapper.Command.IS_SET_SENS_AUTO_CONTRAST_CORRECTION, &f64Value, null);

            return (Defines.Status)nRet;
        }

        /// <summary>
        /// Gets the auto contrast correction value.
        /// </summary>
        /// <param name="f64Value">Pointer to the contrast correction value</param>
        /// <returns></returns>
        public unsafe Defines.Status GetAutoContrastCorrection (out double f64Value)
        {
            Int32 nRet = 0;

            // The out double is pinned before its address goes native. f64Value is not cleared in
            // managed code, so its value after a failure comes only from the driver.
            fixed (double* pParameter = &f64Value)
            {
                nRet = ApiWrapper.SetAutoParameter(m_CameraHandle, (Int32)ApiWrapper.Command.IS_GET_SENS_AUTO_CONTRAST_CORRECTION, pParameter, null);
            }

            return (Defines.Status)nRet;
        }

        /// <summary>
        /// Returns the initial value for the auto contrast correction. This value should be adopted in the Set method.
        /// </summary>
        /// <param name="f64Value">Returns the initial value for the auto contrast correction</param>
        /// <returns></returns>
        public unsafe Defines.Status GetDefaultAutoContrastCorrection (out double f64Value)
        {
            Int32 nRet = 0;

            fixed (double* pParameter = &f64Value)
            {
                // The default value is read through the same pinned out pattern. Passing it to
                // SetAutoContrastCorrection is left to the caller.
                nRet = ApiWrapper.SetAutoParameter(m_CameraHandle, (Int32)ApiWrapper.Command.IS_GET_SENS_AUTO_CONTRAST_CORRECTION_DEF, pParameter, null);
            }

            return (Defines.Status)nRet;
        }

        /// <summary>
        /// Enables/disables the FDT AOI for the AutoContrast function.
        /// If the AOI mode is activated, only the image section that has been placed around the position marked by FDT is included in the image evaluation and control.
        /// </summary>
        /// <param name="bEnable">TRUE or FALSE depending on the "FDT AOI" state.</param>
        /// <returns></returns>
        public unsafe Defines.Status SetEnableAutoContrastFDTAOI (bool bEnable)
        {
            Int32 nRet = 0;
            double fParam = bEnable ? 1 : 0;

            nRet = ApiWrapper.SetAutoParameter(m_CameraHandle, (Int32)ApiWrapper.Command.IS_SET_SENS_AUTO_CONTRAST_FDT_AOI_ENABLE, &fParam, null);

            return (Defines.Status)nRet;
        }

        /// <summary>
        /// Returns TRUE if the FDT AOI mode is enabled.
        /// </summary>
        /// <param name="bEnable"></param>
        /// <returns></returns>
        public unsafe Defines.Status GetEnableAutoContrastFDTAOI (out bool bEnable)
        {
            Int32 nRet = 0;
            double fParam = 0;

            bEnable = false;

            nRet = ApiWrapper.SetAutoParameter(m_CameraHandle, (Int32)ApiWrapper.Command.IS_GET_SENS_AUTO_CONTRAST_FDT_AOI_ENABLE, &fParam, null);

            if ((nRet == (Int32)Defines.Status.Success) && (fParam == 1.0))
            {
                bEnable = true;
            }

            return (Defines.Status)nRet;
        }


        /// <summary>
        /// Enables the blacklight compensation (automatically calculated bright-up).
        /// 0: Off (no blacklight compensation)
        /// 1: On (automatic blacklight compensation)
        /// </summary>
        /// <param name="bEnable"></param>
        /// <returns></returns>
        public unsafe Defines.Status SetEnableAutoBlacklightCompensation (bool bEnable)
        {
            Int32 nRet = 0;
            double fParam = bEnable ? 1 : 0;

            // The method name says Blacklight, but the command sent is
            // IS_SET_SENS_AUTO_BACKLIGHT_COMP. The name is kept as it stands for existing callers.
            nRet = ApiWrapper.SetAutoParameter(m_CameraHandle, (Int32)ApiWrapper.Command.IS_SET_SENS_AUTO_BACKLIGHT_COMP, &fParam, null);

            return (Defines.Status)nRet;
        }

        /// <summary>
        /// Gets the state of auto blacklight compensation.
        /// </summary>
        /// <param name="bEnable"></param>
        /// <returns></returns>
        public unsafe Defines.Status GetEnableAutoBlacklightCompensation (out bool bEnable)
        {
            Int32 nRet = 0;
            double fParam = 0;

            bEnable = false;

            nRet = ApiWrapper.SetAutoParameter(m_CameraHandle, (Int32)ApiWrapper.Command.IS_GET_SENS_AUTO_BACKLIGHT_COMP, &fParam, null);

            if ((nRet == (Int32)Defines.Status.Success) && (fParam == 1.0))
            {
                bEnable = true;
            }

            return (Defines.Status)nRet;
        }

        /// <summary>
        /// Default photom is "high contrast" for outdoor scenarios. But with stronger backlights
        /// the temporal contrast noise (histogram flickering) can dominate to be suppressed by setting
        /// IS_AUTO_SHUTTER_PHOTOM_LONG_TERM.
        /// </summary>
        /// <param name="s32Mode"></param>
        /// <returns></returns>
        public unsafe Defines.Status SetAutoShutterPhotom (Int32 s32Mode)
        {
            Int32 nRet = 0;
            // The mode is an integer widened to a double for transport. Every Int32 fits in a
            // double exactly, so the value arrives unchanged.
            double fParam = s32Mode;

            nRet = ApiWrapper.SetAutoParameter(m_CameraHandle, (Int32)ApiWrapper.Command.IS_SET_SENS_AUTO_SHUTTER_PHOTOM, &fParam, null);

            return (Defines.Status)nRet;
        }

        public Defines.Status SetAutoShutterPhotom(Defines.Whitebalance.ShutterPhotomMode mode)
        {
            // The enum is cast to Int32 with no range check, so undefined enum values are sent as
            // they are.
            return this.SetAutoShutterPhotom((Int32)mode);
        }

        /// <summary>
        /// Make sure to be not in direct (blinding) sunlight while using the default parameter set!
        /// Default photom is "high contrast" for outdoor scenarios. But with stronger backlights
        /// the temporal contrast noise (histogram flickering) can dominate to be suppressed by setting
        /// IS_AUTO_SHUTTER_PHOTOM_LONG_TERM.
        /// </summary>
        /// <param name="mode"></param>
        /// <returns></returns>
        public unsafe Defines.Status GetAutoShutterPhotom(out Int32 s32Mode)
        {
            Int32 nRet = 0;
            double fParam = 0;

            // s32Mode is 0 if the call fails.
            s32Mode = 0;

            nRet = ApiWrapper.SetAutoParameter(m_CameraHandle, (Int32)ApiWrapper.Command.IS_GET_SENS_AUTO_SHUTTER_PHOTOM, &fParam, null);

            if (nRet == (Int32)Defines.Status.Success)
            {
                // Converting the double back to Int32 truncates toward zero, so for example 2.7
                // becomes 2. An out-of-range double gives an unspecified Int32.
                s32Mode = (Int32)fParam;
            }

            return (Defines.Status)nRet;
        }

        /// <summary>
        /// Make sure to be not in direct (blinding) sunlight while using the default parameter set!
        /// Default photom is "high contrast" for outdoor scenarios. But with stronger backlights
        /// the temporal contrast noise (histogram flickering) can dominate to be suppressed by setting
        /// IS_AUTO_SHUTTER_PHOTOM_LONG_TERM.
        /// </summary>
        /// <param name="mode"></param>
        /// <returns></returns>
        public Defines.Status GetAutoShutterPhotom(out Defines.Whitebalance.ShutterPhotomMode mode)
        {
            Defines.Status nRet = Defines.Status.Success;

            Int32 nMode = 0;
            // ShutterPhotomMode.None is the fallback on failure. The status must be checked to
            // tell it apart from a real None.
            mode = Defines.Whitebalance.ShutterPhotomMode.None;

            nRet = GetAutoShutterPhotom(out nMode);
            if (nRet == Defines.Status.Success)
            {
                mode = (Defines.Whitebalance.ShutterPhotomMode)nMode;
            }

            return nRet;
        }

        /// <summary>
        /// Returns the value of teh defaul settings.
        /// </summary>
        /// <param name="pAllowedModes"></param>
        /// <returns></returns>
        public unsafe Defines.Status GetDefaultAutoShutterPhotom(out Int32 s32Mode)
        {
            Int32 nRet = 0;
            double fParam = 0;

            s32Mode = 0;

            nRet = ApiWrapper.SetAutoParameter(m_CameraHandle, (Int32)ApiWrapper.Command.IS_GET_SENS_AUTO_SHUTTER_PHOTOM_DEF, &fParam, null);

            if (nRet == (Int32)Defines.Status.Success)
            {
                s32Mode = (Int32)fParam;
            }

            return (Defines.Status)nRet;
        }

        /// <summary>
        /// Returns the value of teh defaul settings.
        /// </summary>
        /// <param name="mode"></param>
        /// <returns></returns>
        public Defines.Status GetDefaultAutoShutterPhotom(out Defines.Whitebalance.ShutterPhotomMode mode)
        {
            Defines.Status nRet = Defines.Status.Success;
            Int32 nMode = 0;
            mode = Defines.Whitebalance.ShutterPhotomMode.None;

            nRet = GetDefaultAutoShutterPhotom(out nMode);
            if (nRet == Defines.Status.Success)
            {
                mode = (Defines.Whitebalance.ShutterPhotomMode)nMode;
            }

            return nRet;
        }

        /// <summary>
        /// Default photom is "high contrast" for outdoor scenarios. But with stronger backlights
        /// the temporal contrast noise (histogram flickering) can dominate to be suppressed by setting
        /// IS_AUTO_SHUTTER_PHOTOM_LONG_TERM.
        /// </summary>
        /// <param name="s32Mode"></param>
        /// <returns></returns>
        public unsafe Defines.Status SetAutoGainPhotom(Int32 s32Mode)
        {
            Int32 nRet = 0;
            double fParam = s32Mode;

            // This shares the flow of SetAutoShutterPhotom but uses the gain command (0x801F).
            nRet = ApiWrapper.SetAutoParameter(m_CameraHandle, (Int32)ApiWrapper.Command.IS_SET_SENS_AUTO_GAIN_PHOTOM, &fParam, null);

            return (Defines.Status)nRet;
        }

        /// <summary>
        /// Make sure to be not in direct (blinding) sunlight while using the default parameter set!
        /// Default photom is "high contrast" for outdoor scenarios. But with stronger backlights
        /// the temporal contrast noise (histogram flickering) can dominate to be suppressed by setting
        /// IS_AUTO_SHUTTER_PHOTOM_LONG_TERM.
        /// </summary>
        /// <param name="mode"></param>
        /// <returns></returns>
        public Defines.Status SetAutoGainPhotom(Defines.Whitebalance.GainPhotomMode mode)
        {
            return this.SetAutoGainPhotom((Int32)mode);
        }

        /// <summary>
        /// Default photom is "high contrast" for outdoor scenarios. But with stronger backlights
        /// the temporal contrast noise (histogram flickering) can dominate to be suppressed by setting
        /// IS_AUTO_SHUTTER_PHOTOM_LONG_TERM.
        /// </summary>
        /// <param name="s32Mode"></param>
        /// <returns></returns>
        public unsafe Defines.Status GetAutoGainPhotom(out Int32 s32Mode)
        {
            Int32 nRet = 0;
            double fParam = 0;

            s32Mode = 0;

            nRet = ApiWrapper.SetAutoParameter(m_CameraHandle, (Int32)ApiWrapper.Command.IS_GET_SENS_AUTO_GAIN_PHOTOM, &fParam, null);

            if (nRet == (Int32)Defines.Status.Success)
            {
                s32Mode = (Int32)fParam;
            }

            return (Defines.Status)nRet;
        }

        /// <summary>
        /// Make sure to be not in direct (blinding) sunlight while using the default parameter set!
        /// Default photom is "high contrast" for outdoor scenarios. But with stronger backlights
        /// the temporal contrast noise (histogram flickering) can dominate to be suppressed by setting
        /// IS_AUTO_SHUTTER_PHOTOM_LONG_TERM.
        /// </summary>
        /// <param name="mode"></param>
        /// <returns></returns>
        public Defines.Status GetAutoGainPhotom(out Defines.Whitebalance.GainPhotomMode mode)
        {
            Defines.Status nRet = Defines.Status.Success;
            Int32 nMode = 0;

            // GainPhotomMode.None is the fallback on failure.
            mode = Defines.Whitebalance.GainPhotomMode.None;

            nRet = GetAutoGainPhotom(out nMode);
            if (nRet == Defines.Status.Success)
            {
                mode = (Defines.Whitebalance.GainPhotomMode)nMode;
            }

            return nRet;
        }


        /// <summary>
        /// Returns the values of the default settings.
        /// </summary>
        /// <param name="pAllowedModes"></param>
        /// <returns></returns>
        public unsafe Defines.Status GetDefaultAutoGainPhotom (out Int32 s32Mode)
        {
            Int32 nRet = 0;
            double fParam = 0;

            s32Mode = 0;

            nRet = ApiWrapper.SetAutoParameter(m_CameraHandle, (Int32)ApiWrapper.Command.IS_GET_SENS_AUTO_GAIN_PHOTOM_DEF, &fParam, null);

            if (nRet == (Int32)Defines.Status.Success)
            {
                s32Mode = (Int32)fParam;
            }

            return (Defines.Status)nRet;
        }

        /// <summary>
        /// Returns the values of the default settings.
        /// </summary>
        /// <param name="pAllowedModes"></param>
        /// <returns></returns>
        public Defines.Status GetDefaultAutoGainPhotom(out Defines.Whitebalance.GainPhotomMode mode)
        {
            Defines.Status nRet = Defines.Status.Success;
            Int32 nMode = 0;

            mode = Defines.Whitebalance.GainPhotomMode.None;

            nRet = GetDefaultAutoGainPhotom(out nMode);
            if (nRet == Defines.Status.Success)
            {
                mode = (Defines.Whitebalance.GainPhotomMode)nMode;
            }

            return nRet;
        }


        /// <summary>
        /// Provides anti-flicker functionality to prevent flicker under certain light conditions.
        /// </summary>
        /// <param name="s32Mode"></param>
        /// <returns></returns>
        public unsafe Defines.Status SetAntiFlickerMode (Int32 s32Mode)
        {
            Int32 nRet = 0;
            double fParam = s32Mode;

            nRet = ApiWrapper.SetAutoParameter(m_CameraHandle, (Int32)ApiWrapper.Command.IS_SET_ANTI_FLICKER_MODE, &fParam, null);

            return (Defines.Status)nRet;
        }

        /// <summary>
        /// Provides anti-flicker functionality to prevent flicker under certain light conditions.
        /// </summary>
        /// <param name="mode"></param>
        /// <returns></returns>
        public Defines.Status SetAntiFlickerMode (Defines.Whitebalance.AntiFlickerMode mode)
        {
            return this.SetAntiFlickerMode((Int32)mode);
        }

        /// <summary>
        /// Returns the current anti-flicker mode.
        /// </summary>
        /// <param name="s32Mode"></param>
        /// <returns></returns>
        public unsafe Defines.Status GetAntiFlickerMode (out Int32 s32Mode)
        {
            Int32 nRet = 0;
            double fParam = 0;

            s32Mode = 0;

            nRet = ApiWrapper.SetAutoParameter(m_CameraHandle, (Int32)ApiWrapper.Command.IS_GET_ANTI_FLICKER_MODE, &fParam, null);

            if (nRet == (Int32)Defines.Status.Success)
            {
                s32Mode = (Int32)fParam;
            }

            return (Defines.Status)nRet;
        }

        /// <summary>
        /// Provides anti-flicker functionality to prevent flicker under certain light conditions.
        /// </summary>
        /// <param name="mode"></param>
        /// <returns></returns>
        public Defines.Status GetAntiFlickerMode (out Defines.Whitebalance.AntiFlickerMode mode)
        {
            Defines.Status nRet = Defines.Status.Success;
            Int32 nMode = 0;

            // AntiFlickerMode.Disable is the fallback on failure, so a failed read looks like
            // "disabled" unless the status is checked.
            mode = Defines.Whitebalance.AntiFlickerMode.Disable;

            nRet = GetAntiFlickerMode(out nMode);
            if (nRet == Defines.Status.Success)
            {
                mode = (Defines.Whitebalance.AntiFlickerMode)nMode;
            }

            return nRet;
        }

        /// <summary>
        /// Returns the anti-flicker mode set in the default parameter set.
        /// </summary>
        /// <param name="s32Mode"></param>
        /// <returns></returns>
        public unsafe Defines.Status GetDefaultAntiFlickerMode (out Int32 s32Mode)
        {
            Int32 nRet = 0;
            double fParam = 0;

            s32Mode = 0;

            nRet = ApiWrapper.SetAutoParameter(m_CameraHandle, (Int32)ApiWrapper.Command.IS_GET_ANTI_FLICKER_MODE_DEF, &fParam, null);

            if (nRet == (Int32)Defines.Status.Success)
            {
                s32Mode = (Int32)fParam;
            }

            return (Defines.Status)nRet;
        }

        /// <summary>
        /// Returns the anti-flicker mode set in the default parameter set.
        /// </summary>
        /// <param name="mode"></param>
        /// <returns></returns>
        public Defines.Status GetDefaultAntiFlickerMode(out Defines.Whitebalance.AntiFlickerMode mode)
        {
            Defines.Status nRet = Defines.Status.Success;
            Int32 nMode = 0;

            mode = Defines.Whitebalance.AntiFlickerMode.Disable;

            nRet = GetDefaultAntiFlickerMode(out nMode);
            if (nRet == Defines.Status.Success)
            {
                mode = (Defines.Whitebalance.AntiFlickerMode)nMode;
            }

            return nRet;
        }


        #endregion

        #region Helper class

        /// <summary>
        /// This class wraps is_SetAutoParameter. Every command passes up to two double pointers,
        /// and each command decides which ones are read or written.
        /// </summary>
        private class ApiWrapper
        {
            #region Win32 API

            [DllImport("ueye_api_64.dll", EntryPoint = "is_SetAutoParameter", CharSet = CharSet.Ansi)]
            private static extern unsafe
            Int32 SetAutoParameter_64(Int32 s32CamHandle, Int32 s32Param, double* f64Value1, double* f64Value2);
            [DllImport("ueye_api.dll", EntryPoint = "is_SetAutoParameter", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            private static extern unsafe
            Int32 SetAutoParameter_32(Int32 s32CamHandle, Int32 s32Param, double* f64Value1, double* f64Value2);

            /// <summary>
            /// The ref overload pins both doubles for the call. The pointer overload below relies
            /// on the caller to supply stack or pinned memory, or null.
            /// </summary>
            public static unsafe
                Int32 SetAutoParameter(Int32 s32CamHandle, Int32 s32Param, ref double f64Value1, ref double f64Value2)
            {
                Int32 nRet = 0;

                // Both fixed statements keep the referenced doubles in place until the native call
                // returns.
                fixed (double* pValue1 = &f64Value1)
                fixed (double* pValue2 = &f64Value2)
                {
                    // The DLL is chosen by process bitness, the same way as in the Sequences
                    // wrapper.
                    if (IntPtr.Size == 8)
                    {
                        nRet = SetAutoParameter_64(s32CamHandle, s32Param, pValue1, pValue2);
                    }
                    else
                    {
                        nRet = SetAutoParameter_32(s32CamHandle, s32Param, pValue1, pValue2);
                    }
                }

                return nRet;
            }

            public static unsafe
                Int32 SetAutoParameter(Int32 s32CamHandle, Int32 s32Param, double* f64Value1, double* f64Value2)
            {
                Int32 nRet = 0;

                if (IntPtr.Size == 8)
                {
                    nRet = SetAutoParameter_64(s32CamHandle, s32Param, f64Value1, f64Value2);
                }
                else
                {
                    nRet = SetAutoParameter_32(s32CamHandle, s32Param, f64Value1, f64Value2);
                }

                return nRet;
            }
            #endregion


            #region Structures

            /// <summary>
            /// This class is left empty. No structures are marshalled for these commands, because
            /// only doubles are passed.
            /// </summary>
            public class Types
            {
            }
            #endregion

            #region Enumeration

            public enum Command : int
            {
                #region From uEye_sensor.h
                
                ///************************************************************/
                ///* sensor exclusive commands

                IS_SET_ENABLE_AUTO_GAIN                 =  0x8800,
                IS_GET_ENABLE_AUTO_GAIN                 =  0x8801,
                IS_SET_ENABLE_AUTO_SHUTTER              =  0x8802,
                IS_GET_ENABLE_AUTO_SHUTTER              =  0x8803,
                IS_SET_ENABLE_AUTO_WHITEBALANCE         =  0x8804,
                IS_GET_ENABLE_AUTO_WHITEBALANCE         =  0x8805,
                IS_SET_ENABLE_AUTO_FRAMERATE            =  0x8806,
                IS_GET_ENABLE_AUTO_FRAMERATE            =  0x8807,
                IS_SET_ENABLE_AUTO_SENSOR_GAIN          =  0x8808,
                IS_GET_ENABLE_AUTO_SENSOR_GAIN          =  0x8809,
                IS_SET_ENABLE_AUTO_SENSOR_SHUTTER       =  0x8810,
                IS_GET_ENABLE_AUTO_SENSOR_SHUTTER       =  0x8811,
                IS_SET_ENABLE_AUTO_SENSOR_GAIN_SHUTTER  =  0x8812,
                IS_GET_ENABLE_AUTO_SENSOR_GAIN_SHUTTER  =  0x8813,
                IS_SET_ENABLE_AUTO_SENSOR_FRAMERATE     =  0x8814,
                IS_GET_ENABLE_AUTO_SENSOR_FRAMERATE     =  0x8815,
                IS_SET_ENABLE_AUTO_SENSOR_WHITEBALANCE  =  0x8816,
                IS_GET_ENABLE_AUTO_SENSOR_WHITEBALANCE  =  0x8817,

                /// <summary>
                /// The 0x80xx block holds parameter commands for the auto functions. Gaps and reuse
                /// in numbering come from the native header, so values must not be renumbered.
                /// </summary>
                IS_SET_AUTO_REFERENCE                   =  0x8000,
                IS_GET_AUTO_REFERENCE                   =  0x8001,
                IS_SET_AUTO_GAIN_MAX                    =  0x8002,
                IS_GET_AUTO_GAIN_MAX                    =  0x8003,
                IS_SET_AUTO_SHUTTER_MAX                 =  0x8004,
                IS_GET_AUTO_SHUTTER_MAX                 =  0x8005,
                IS_SET_AUTO_SPEED                       =  0x8006,
                IS_GET_AUTO_SPEED                       =  0x8007,
                IS_SET_AUTO_WB_OFFSET                   =  0x8008,
                IS_GET_AUTO_WB_OFFSET                   =  0x8009,
                IS_SET_AUTO_WB_GAIN_RANGE               =  0x800A,
                IS_GET_AUTO_WB_GAIN_RANGE               =  0x800B,
                IS_SET_AUTO_WB_SPEED                    =  0x800C,
                IS_GET_AUTO_WB_SPEED                    =  0x800D,
                IS_SET_AUTO_WB_ONCE                     =  0x800E,
                IS_GET_AUTO_WB_ONCE                     =  0x800F,
                IS_SET_AUTO_BRIGHTNESS_ONCE             =  0x8010, // oneshot shutter & gain
                IS_GET_AUTO_BRIGHTNESS_ONCE             =  0x8011,
                IS_SET_AUTO_HYSTERESIS                  =  0x8012,
                IS_GET_AUTO_HYSTERESIS                  =  0x8013,
                IS_GET_AUTO_HYSTERESIS_RANGE            =  0x8014,
                IS_SET_AUTO_WB_HYSTERESIS               =  0x8015,
                IS_GET_AUTO_WB_HYSTERESIS               =  0x8016,
                IS_GET_AUTO_WB_HYSTERESIS_RANGE         =  0x8017,
                IS_SET_AUTO_SKIPFRAMES                  =  0x8018,
                IS_GET_AUTO_SKIPFRAMES                  =  0x8019,
                IS_GET_AUTO_SKIPFRAMES_RANGE            =  0x801A,
                IS_SET_AUTO_WB_SKIPFRAMES               =  0x801B,
                IS_GET_AUTO_WB_SKIPFRAMES               =  0x801C,
                IS_GET_AUTO_WB_SKIPFRAMES_RANGE         =  0x801D,
                IS_SET_SENS_AUTO_SHUTTER_PHOTOM         =  0x801E,  // global sensor
                IS_SET_SENS_AUTO_GAIN_PHOTOM            =  0x801F,
                IS_GET_SENS_AUTO_SHUTTER_PHOTOM         =  0x8020,
                IS_GET_SENS_AUTO_GAIN_PHOTOM            =  0x8021,
                IS_GET_SENS_AUTO_SHUTTER_PHOTOM_DEF     =  0x8022,
                IS_GET_SENS_AUTO_GAIN_PHOTOM_DEF        =  0x8023,

                IS_SET_SENS_AUTO_CONTRAST_CORRECTION    =  0x8024,  // global sensor
                IS_GET_SENS_AUTO_CONTRAST_CORRECTION    =  0x8025,
                IS_GET_SENS_AUTO_CONTRAST_CORRECTION_RANGE =  0x8026,
                IS_GET_SENS_AUTO_CONTRAST_CORRECTION_INC =  0x8027,
                IS_GET_SENS_AUTO_CONTRAST_CORRECTION_DEF =  0x8028,

                /// <summary>
                /// The numbering jumps from 0x8029 to 0x8030, skipping 0x802A–0x802F. The values
                /// must match the native header exactly, not a contiguous sequence.
                /// </summary>
                IS_SET_SENS_AUTO_CONTRAST_FDT_AOI_ENABLE =  0x8029, 
                IS_GET_SENS_AUTO_CONTRAST_FDT_AOI_ENABLE =  0x8030,

                IS_SET_SENS_AUTO_BACKLIGHT_COMP         =  0x8031,  // global sensor
                IS_GET_SENS_AUTO_BACKLIGHT_COMP         =  0x8032,
                IS_GET_SENS_AUTO_BACKLIGHT_COMP_RANGE   =  0x8033,
                IS_GET_SENS_AUTO_BACKLIGHT_COMP_INC     =  0x8034,
                IS_GET_SENS_AUTO_BACKLIGHT_COMP_DEF     =  0x8035,

                IS_SET_ANTI_FLICKER_MODE                =  0x8036,
                IS_GET_ANTI_FLICKER_MODE                =  0x8037,
                IS_GET_ANTI_FLICKER_MODE_DEF            =  0x8038,

                #endregion
            }
            #endregion
        }
        #endregion

    }


}
