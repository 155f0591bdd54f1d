/*
 * Wraps the native is_HotPixel call for adaptive hotpixel correction on one camera, identified by
 * the inherited m_CameraHandle. Each public method keeps a single Int32 in a local or a parameter.
 * It passes that value's address, its size of 4 bytes and a command code to Func. Func picks the
 * 64-bit or 32-bit library and turns the native return code into a Status. Getters assign their
 * out values after the call whether or not it succeeded, so callers must check the returned Status
 * before trusting them. GetSensitivityRange makes two calls in a fixed order and stops after the
 * first failure.
 */
using System;
using System.Runtime.InteropServices;
using uEye.Defines;

namespace uEye
{
    /// <summary>
    /// Defines a class for representing a camera's Hotpixel Adaptive Correction sub-system.
    /// </summary>
    public class HotpixelAdaptiveCorrection : IBaseSubCamera
    {
        /// <summary>
        /// Creates a new HotpixelAdaptiveCorrection object with a reference to its parent.
        /// Do not create an instance of this class manually; always create a uEye.Camera instance first.
        /// </summary>
        /// <param name="camParent">Sets the object's Parent property to the specified value.</param>
        public HotpixelAdaptiveCorrection(Camera camParent) : base(camParent) { }

        /// <summary>
        /// Lets code in this assembly create the object without passing a Camera to the base
        /// constructor.
        /// </summary>
        internal HotpixelAdaptiveCorrection() { }

        /// <summary>
        /// Reads the current on/off state into an Int32 and maps it to a bool. Only the native
        /// value 1 gives true; 0 or any other value gives false.
        /// </summary>
        public unsafe Status GetEnabled(out bool enabled)
        {
            Int32 curEnabled = 0;
            Command command = Command.IS_HOTPIXEL_ADAPTIVE_CORRECTION_GET_ENABLE;
            // Marshal.SizeOf of an Int32 is 4, which tells the native side how many bytes it may
            // write at the address.
            UInt32 sizeOfParam = (uint)Marshal.SizeOf(curEnabled);

            // curEnabled is a stack local, so its address can be taken without a fixed block.
            Status retVal = Func(m_CameraHandle, (UInt32)command, &curEnabled, sizeOfParam);

            // If the call fails and leaves the local untouched, its initial 0 yields false rather
            // than an error value.
            enabled = (curEnabled == (Int32)CorrectionState.IS_HOTPIXEL_ADAPTIVE_CORRECTION_ENABLE);

            return retVal;

        }

        /// <summary>
        /// Same pattern as GetEnabled, but the command asks for the default state instead of the
        /// current one.
        /// </summary>
        public unsafe Status GetEnabledDefault(out bool enabled)
        {
            Int32 curEnabled = 0;
            Command command = Command.IS_HOTPIXEL_ADAPTIVE_CORRECTION_GET_ENABLE_DEFAULT;
            UInt32 sizeOfParam = (uint)Marshal.SizeOf(curEnabled);

            Status retVal = Func(m_CameraHandle, (UInt32)command, &curEnabled, sizeOfParam);

            enabled = (curEnabled == (Int32)CorrectionState.IS_HOTPIXEL_ADAPTIVE_CORRECTION_ENABLE);

            return retVal;

        }

        /// <summary>
        /// Translates the bool into the native 0/1 value, so true sends 1 and false sends 0.
        /// </summary>
        public unsafe Status SetEnabled(bool enabled)
        {
            Int32 curEnabled = 0;
            if (enabled)
                curEnabled = (Int32)CorrectionState.IS_HOTPIXEL_ADAPTIVE_CORRECTION_ENABLE;
            else
                curEnabled = (Int32)CorrectionState.IS_HOTPIXEL_ADAPTIVE_CORRECTION_DISABLE;

            Command command = Command.IS_HOTPIXEL_ADAPTIVE_CORRECTION_SET_ENABLE;
            UInt32 sizeOfParam = (uint)Marshal.SizeOf(curEnabled);

            // The native side reads the value from this address; no out value is produced.
            Status retVal = Func(m_CameraHandle, (UInt32)command, &curEnabled, sizeOfParam);

            return retVal;
        }

        /// <summary>
        /// Reads the current mode as a raw Int32.
        /// </summary>
        public unsafe Status GetMode(out HotpixelAdaptiveCorrectionMode mode)
        {
            Int32 curMode = 0;
            Command command = Command.IS_HOTPIXEL_ADAPTIVE_CORRECTION_GET_MODE;
            UInt32 sizeOfParam = (uint)Marshal.SizeOf(curMode);

            Status retVal = Func(m_CameraHandle, (UInt32)command, &curMode, sizeOfParam);

            // The cast does not check that the number is a defined HotpixelAdaptiveCorrectionMode
            // member, so an unknown native value passes through as a bare numeric enum.
            mode = (HotpixelAdaptiveCorrectionMode)curMode;

            return retVal;
        }

        /// <summary>
        /// Same as GetMode, but reads the default mode.
        /// </summary>
        public unsafe Status GetModeDefault(out HotpixelAdaptiveCorrectionMode mode)
        {
            Int32 curMode = 0;
            Command command = Command.IS_HOTPIXEL_ADAPTIVE_CORRECTION_GET_MODE_DEFAULT;
            UInt32 sizeOfParam = (uint)Marshal.SizeOf(curMode);

            Status retVal = Func(m_CameraHandle, (UInt32)command, &curMode, sizeOfParam);

            mode = (HotpixelAdaptiveCorrectionMode)curMode;

            return retVal;

        }
        /// <summary>
        /// Sends the enum's underlying integer unchanged; this code does not validate the value
        /// before the native call.
        /// </summary>
        public unsafe Status SetMode(HotpixelAdaptiveCorrectionMode mode)
        {
            Int32 curMode = (Int32)mode;
            Command command = Command.IS_HOTPIXEL_ADAPTIVE_CORRECTION_SET_MODE;
            UInt32 sizeOfParam = (uint)Marshal.SizeOf(curMode);

            Status retVal = Func(m_CameraHandle, (UInt32)command, &curMode, sizeOfParam);

            return retVal;
        }

        /// <summary>
        /// Copies the native sensitivity into the out parameter. If the call fails, the value may
        /// still be the initial 0.
        /// </summary>
        public unsafe Status GetSensitivity(out Int32 sensitivity)
        {
            Int32 curSensitivity = 0;
            Command command = Command.IS_HOTPIXEL_ADAPTIVE_CORRECTION_GET_SENSITIVITY;
            UInt32 sizeOfParam = (uint)Marshal.SizeOf(curSensitivity);

            Status retVal = Func(m_CameraHandle, (UInt32)command, &curSensitivity, sizeOfParam);

            sensitivity = curSensitivity;

            return retVal;

        }

        /// <summary>
        /// Needs two native calls, first for the minimum and then for the maximum, because each
        /// bound has its own command.
        /// </summary>
        public unsafe Status GetSensitivityRange(out Int32 sensitivityMin, out Int32 sensitivityMax)
        {
            Int32 sensMin = 0;
            Command command = Command.IS_HOTPIXEL_ADAPTIVE_CORRECTION_GET_SENSITIVITY_MIN;
            UInt32 sizeOfCmd = (uint)Marshal.SizeOf(sensMin);

            Status retVal = Func(m_CameraHandle, (UInt32)command, &sensMin, sizeOfCmd);
            // If the minimum query fails, both outs become 0 and the maximum is never queried. For
            // example, a failed MIN call returns that failure with (0, 0).
            if (retVal != Status.Success)
            {
                sensitivityMin = 0;
                sensitivityMax = 0;
                return retVal;
            }

            Int32 sensMax = 0;
            command = Command.IS_HOTPIXEL_ADAPTIVE_CORRECTION_GET_SENSITIVITY_MAX;
            sizeOfCmd = (uint)Marshal.SizeOf(sensMax);

            // If only this second call fails, sensitivityMin still holds the value that was read,
            // and the returned Status is this call's failure.
            retVal = Func(m_CameraHandle, (UInt32)command, &sensMax, sizeOfCmd);

            sensitivityMin = sensMin;
            sensitivityMax = sensMax;

            return retVal;

        }

        /// <summary>
        /// Same pattern as GetSensitivity, but reads the default sensitivity.
        /// </summary>
        public unsafe Status GetSensitivityDefault(out Int32 sensitivity)
        {
            Int32 curSensitivity = 0;
            Command command = Command.IS_HOTPIXEL_ADAPTIVE_CORRECTION_GET_SENSITIVITY_DEFAULT;
            UInt32 sizeOfParam = (uint)Marshal.SizeOf(curSensitivity);

            Status retVal = Func(m_CameraHandle, (UInt32)command, &curSensitivity, sizeOfParam);

            sensitivity = curSensitivity;

            return retVal;

        }

        /// <summary>
        /// Range is not checked here; callers can get the bounds from GetSensitivityRange first.
        /// </summary>
        public unsafe Status SetSensitivity(Int32 sensitivity)
        {
            Command command = Command.IS_HOTPIXEL_ADAPTIVE_CORRECTION_SET_SENSITIVITY;
            UInt32 sizeOfParam = (uint)Marshal.SizeOf(sensitivity);

            // Takes the address of the by-value parameter, which is a local copy, so the caller's
            // variable is never touched.
            Status retVal = Func(m_CameraHandle, (UInt32)command, &sensitivity, sizeOfParam);

            return retVal;

        }

        /// <summary>
        /// Returns the native count of detected hotpixels. numDetected is set even when the call
        /// fails.
        /// </summary>
        public unsafe Status GetNumberDetected(out Int32 numDetected)
        {
            Int32 curNumDetected = 0;
            Command command = Command.IS_HOTPIXEL_ADAPTIVE_CORRECTION_GET_NUMBER_DETECTED;
            UInt32 sizeOfParam = (uint)Marshal.SizeOf(curNumDetected);

            Status retVal = Func(m_CameraHandle, (UInt32)command, &curNumDetected, sizeOfParam);

            numDetected = curNumDetected;

            return retVal;

        }

        /// <summary>
        /// Same as GetNumberDetected, but the command reads the cluster count.
        /// </summary>
        public unsafe Status GetNumberDetectedCluster(out Int32 numDetected)
        {
            Int32 curNumDetected = 0;
            Command command = Command.IS_HOTPIXEL_ADAPTIVE_CORRECTION_GET_NUMBER_DETECTED_CLUSTER;
            UInt32 sizeOfParam = (uint)Marshal.SizeOf(curNumDetected);

            Status retVal = Func(m_CameraHandle, (UInt32)command, &curNumDetected, sizeOfParam);

            numDetected = curNumDetected;

            return retVal;

        }

        /// <summary>
        /// Shared entry point for every method in this class, so library selection and status
        /// conversion live in one place.
        /// </summary>
        private static unsafe Status Func(Int32 s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam)
        {
            Int32 s32Return = 0;
            // IntPtr.Size is 8 in a 64-bit process, which selects ueye_api_64. Any other size
            // selects ueye_api. Both bind is_HotPixel with the Cdecl convention.
            if (IntPtr.Size == 8)
            {
                s32Return = Hotpixel_64(s32CamHandle, u32Command, pParam, u32SizeOfParam);
            }
            else
            {
                s32Return = Hotpixel_32(s32CamHandle, u32Command, pParam, u32SizeOfParam);
            }

            // Converts the raw Int32 return through InterfaceHelper instead of casting it straight
            // to Status.
            return Interface.InterfaceHelper.ConvertToStatusCode(s32Return);
        }

        /// <summary>
        /// Native integer meanings of the on/off state, used by GetEnabled, GetEnabledDefault and
        /// SetEnabled.
        /// </summary>
        private enum CorrectionState
        {
            IS_HOTPIXEL_ADAPTIVE_CORRECTION_DISABLE = 0,
            IS_HOTPIXEL_ADAPTIVE_CORRECTION_ENABLE = 1
        }
        /// <summary>
        /// Command codes passed as u32Command to is_HotPixel. Each one selects which value the call
        /// reads or writes at pParam.
        /// </summary>
        private enum Command
        {
            IS_HOTPIXEL_ADAPTIVE_CORRECTION_GET_ENABLE = (0x00008113),   // u32 - 0/1
            IS_HOTPIXEL_ADAPTIVE_CORRECTION_GET_ENABLE_DEFAULT = (0x00008114),   // u32 - 0/1
            IS_HOTPIXEL_ADAPTIVE_CORRECTION_SET_ENABLE = (0x00008115),   // u32 - 0/1
            IS_HOTPIXEL_ADAPTIVE_CORRECTION_GET_MODE = (0x00008116),   // u32 - see HOTPIXEL_ADAPTIVE_COR_xxx
            IS_HOTPIXEL_ADAPTIVE_CORRECTION_GET_MODE_DEFAULT = (0x00008117),   // u32 - see HOTPIXEL_ADAPTIVE_COR_xxx
            IS_HOTPIXEL_ADAPTIVE_CORRECTION_SET_MODE = (0x00008118),   // u32 - see HOTPIXEL_ADAPTIVE_COR_xxx
            IS_HOTPIXEL_ADAPTIVE_CORRECTION_GET_SENSITIVITY = (0x00008119),   // s32 - get current sensitivity
            IS_HOTPIXEL_ADAPTIVE_CORRECTION_GET_SENSITIVITY_DEFAULT = (0x00008120),   // s32 - get default sensitivity
            IS_HOTPIXEL_ADAPTIVE_CORRECTION_GET_SENSITIVITY_MIN = (0x00008121),   // s32 - get minimum possible value for sensitivity
            IS_HOTPIXEL_ADAPTIVE_CORRECTION_GET_SENSITIVITY_MAX = (0x00008122),   // s32 - get maximum possible value for sensitivity
            IS_HOTPIXEL_ADAPTIVE_CORRECTION_SET_SENSITIVITY = (0x00008123),   // s32 - set sensitivity
            IS_HOTPIXEL_ADAPTIVE_CORRECTION_RESET_DETECTION = (0x00008124),   // NULL
            IS_HOTPIXEL_ADAPTIVE_CORRECTION_GET_NUMBER_DETECTED = (0x00008125),   // s32 - get number of detected hotpixels since last reset detection (s32)
            IS_HOTPIXEL_ADAPTIVE_CORRECTION_RESET_DETECTION_CLUSTER = (0x00008126),
            IS_HOTPIXEL_ADAPTIVE_CORRECTION_GET_NUMBER_DETECTED_CLUSTER = (0x00008127)
        }

        #region P/Invoke functions
        /// <summary>
        /// Hotpixel control.
        /// </summary>
        /// <param name="s32CamHandle">Camera handle.</param>
        /// <param name="u32Command">See Hotpixel Command.</param>
        /// <param name="pParam">Address to parameter.</param>
        /// <param name="u32SizeOfParam">Parameter size (in bytes).</param>
        /// <returns>Return values of uEye SDK API functions.</returns>
        [DllImport("ueye_api_64", EntryPoint = "is_HotPixel", CallingConvention = CallingConvention.Cdecl)]
        private static unsafe extern Int32 Hotpixel_64(Int32 s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam);

        /// <summary>
        /// Hotpixel control.
        /// </summary>
        /// <param name="s32CamHandle">Camera handle.</param>
        /// <param name="u32Command">See Hotpixel Command.</param>
        /// <param name="pParam">Address to parameter.</param>
        /// <param name="u32SizeOfParam">Parameter size (in bytes).</param>
        /// <returns>Return values of uEye SDK API functions.</returns>
        [DllImport("ueye_api", EntryPoint = "is_HotPixel", CallingConvention = CallingConvention.Cdecl)]
        private static unsafe extern Int32 Hotpixel_32(Int32 s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam);
        #endregion
    }
}
