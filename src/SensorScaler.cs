/*
 * Reads and sets the sensor scaler through two native functions, is_GetSensorScalerInfo and
 * is_SetSensorScaler, and ApiWrapper routes each one to the 64- or 32-bit library by process
 * bitness. GetInfo fills the native SENSORSCALERINFO struct and copies it into the public
 * SensorScalerInformation only when the call returns zero. GetMode, GetNumOfSteps, GetFactor and
 * the GetRange overloads each call GetInfo afresh and pick fields out of its result, so every
 * getter costs one native round trip. Set passes the mode and factor straight through.
 */
using System;
using System.Runtime.InteropServices;

namespace uEye
{
    /// <summary>
    /// Class for handling the sensor scaler, available in some uEye camera models.
    /// </summary>
    public class SensorScaler : IBaseSubCamera
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SensorScaler"/> class.
        /// </summary>
        public SensorScaler(Camera camParent)
            : base(camParent)
        { }

        internal SensorScaler()
        { }

        private class ApiWrapper
        {
            public class Types
            {

                /// <summary>
                /// Field order and types follow the native struct: Int32 and double fields in
                /// declared sequence, so reordering or retyping any of them shifts every later
                /// field.
                /// </summary>
                public struct SENSORSCALERINFO
                {
                    public Int32 s32CurMode;
                    public Int32 s32NumberOfSteps;
                    public double f64IncFactor;
                    public double f64MinFactor;
                    public double f64MaxFactor;
                    public double f64CurFactor;
                    public Int32 s32SupportedMode;
                    
                    /// <summary>
                    /// Size = 84 makes the reserved field take 84 bytes;
                    /// Marshal.SizeOf(sensorScalerInfo) counts them, so the size passed to the
                    /// native call covers the whole block.
                    /// </summary>
                    [StructLayout(LayoutKind.Sequential, Size = 84)]
                    [System.Runtime.CompilerServices.UnsafeValueType]
                    public struct w
                    {
                        public Byte FixedElementField;
                    }

                    private w reserved;
                }
            }

            [DllImport("ueye_api_64.dll", EntryPoint = "is_GetSensorScalerInfo")]
            private static extern unsafe Int32 GetSensorScalerInfo_64(Int32 s32CamHandle, void* paramInfo, Int32 s32Size);
            [DllImport("ueye_api.dll", EntryPoint = "is_GetSensorScalerInfo", CallingConvention = CallingConvention.Cdecl)]
            private static extern unsafe Int32 GetSensorScalerInfo_32(Int32 s32CamHandle, void* paramInfo, Int32 s32Size);

            [DllImport("ueye_api_64.dll", EntryPoint = "is_SetSensorScaler")]
            private static extern Int32 SetSensorScaler_64(Int32 s32CamHandle, uint u32Mode, double f64Factor);
            [DllImport("ueye_api.dll", EntryPoint = "is_SetSensorScaler", CallingConvention = CallingConvention.Cdecl)]
            private static extern Int32 SetSensorScaler_32(Int32 s32CamHandle, uint u32Mode, double f64Factor);

            /// <summary>
            /// Uses the same bitness switch as SetSensorScaler: an 8-byte IntPtr means a 64-bit
            /// process and selects the 64-bit DLL.
            /// </summary>
            public static unsafe Int32 GetSensorScalerInfo(Int32 s32CamHandle, void* paramInfo, Int32 s32Size)
            {
                Int32 lRet = 0;
                if (IntPtr.Size == 8)
                    lRet = GetSensorScalerInfo_64(s32CamHandle, paramInfo, s32Size);
                else
                    lRet = GetSensorScalerInfo_32(s32CamHandle, paramInfo, s32Size); ;

                return lRet;
            }

            public static Int32 SetSensorScaler(Int32 s32CamHandle, uint u32Mode, double f64Factor)
            {
                Int32 lRet = 0;
                if (IntPtr.Size == 8)
                    lRet = SetSensorScaler_64(s32CamHandle, u32Mode, f64Factor);
                else
                    lRet = SetSensorScaler_32(s32CamHandle, u32Mode, f64Factor);

                return lRet;
            }
        }

        /// <summary>
        /// Gets information about the sensor scaler.
        /// </summary>
        /// <param name="Info">Information retrieved for the sensor scaler setting of this camera.</param>
        /// <returns></returns>
        public unsafe Defines.Status GetInfo(out Types.SensorScalerInformation Info)
        {
            int s = 0;
            // Info is created before the call so that it is assigned even when the native call
            // fails; its fields then keep whatever the constructor gives them.
            Info = new Types.SensorScalerInformation();

            ApiWrapper.Types.SENSORSCALERINFO sensorScalerInfo = new ApiWrapper.Types.SENSORSCALERINFO();
            // The size comes from the marshalled native layout, reserved bytes included, not from
            // the public type.
            Int32 nSize = Marshal.SizeOf(sensorScalerInfo);

            s = ApiWrapper.GetSensorScalerInfo(m_CameraHandle, &sensorScalerInfo, nSize);

            // Zero is treated as success; on any other code nothing is copied into Info.
            if (s == 0)
            {
                Info.CurrentMode = (Defines.SensorScalerMode)sensorScalerInfo.s32CurMode;
                Info.NumberOfSteps = sensorScalerInfo.s32NumberOfSteps;
                Info.FactorCurrent = sensorScalerInfo.f64CurFactor;
                // The native minimum, maximum and increment factors become the range, while the
                // current factor is stored separately.
                Info.FactorRange.Minimum = sensorScalerInfo.f64MinFactor;
                Info.FactorRange.Maximum = sensorScalerInfo.f64MaxFactor;
                Info.FactorRange.Increment = sensorScalerInfo.f64IncFactor;
            }

            return (Defines.Status)s;
        }

        /// <summary>
        /// Sets sensor scaler.
        /// </summary>
        /// <param name="u32Mode">IS_SENSORSCALER_XY or IS_SENSORSCALER_XY_ASPECT.</param>
        /// <param name="f64Factor">Factor value between 1.0 and 2.0.</param>
        /// <returns></returns>
        public Defines.Status Set(uint u32Mode, double f64Factor)
        {
            int api_s = 0;

            // Mode and factor reach the native function unchanged, with no check here against
            // GetRange; the native return code becomes the status.
            api_s = ApiWrapper.SetSensorScaler(m_CameraHandle, u32Mode, f64Factor);

            return (Defines.Status)api_s;
        }

        /// <summary>
        /// Get the current sensor scaler mode.
        /// </summary>
        /// <param name="s32Mode"></param>
        /// <returns></returns>
        public Defines.Status GetMode(out int s32Mode)
        {
            Defines.Status s = Defines.Status.Success;
            Types.SensorScalerInformation info;

            // GetMode and the getters below do not branch on the status and read the info fields
            // either way. On failure the out value is whatever the new SensorScalerInformation
            // held, so callers must check the returned status.
            s = GetInfo(out info);

            s32Mode = (int)info.CurrentMode;

            return s;
        }

        /// <summary>
        /// Gets the number of steps for the sensor scaler.
        /// </summary>
        /// <param name="s32NumOfSteps"></param>
        /// <returns></returns>
        public Defines.Status GetNumOfSteps(out int s32NumOfSteps)
        {
            Defines.Status s = Defines.Status.Success;
            Types.SensorScalerInformation info;

            s = GetInfo(out info);
            // Each call makes one full info query, so reading several values is cheaper through a
            // single GetInfo call.
            s32NumOfSteps = info.NumberOfSteps;

            return s;
        }

        /// <summary>
        /// Gets the factor value.
        /// </summary>
        /// <param name="f64Factor"></param>
        /// <returns></returns>
        public Defines.Status GetFactor(out double f64Factor)
        {
            Defines.Status s = Defines.Status.Success;
            Types.SensorScalerInformation info;

            s = GetInfo(out info);
            f64Factor = info.FactorCurrent;

            return s;
        }

        /// <summary>
        /// Gets range of factor value.
        /// </summary>
        /// <param name="f64FactorMin"></param>
        /// <param name="f64FactorMax"></param>
        /// <param name="f64FactorInc"></param>
        /// <returns></returns>
        public Defines.Status GetRange(out double f64FactorMin, out double f64FactorMax, out double f64FactorInc)
        {
            Defines.Status s = Defines.Status.Success;
            Types.SensorScalerInformation info;
            s = GetInfo(out info);

            // All three bounds come from the single GetInfo call above, so they are consistent
            // with each other.
            f64FactorMin = info.FactorRange.Minimum;
            f64FactorMax = info.FactorRange.Maximum;
            f64FactorInc = info.FactorRange.Increment;

            return s;
        }

        /// <summary>
        /// Gets the range of the factor value.
        /// </summary>
        /// <param name="range"></param>
        /// <returns></returns>
        public Defines.Status GetRange(out Types.Range<double> range)
        {
            Defines.Status s = Defines.Status.Success;
            double min, max, inc = 0;
            range = new Types.Range<double>();

            // Unlike the three-out overload, this one leaves range at its fresh defaults when the
            // status is not Success.
            s = GetRange(out min, out max, out inc);

            if (s == Defines.Status.Success)
            {
                range.Minimum = min;
                range.Maximum = max;
                range.Increment = inc;
            }

            return s;
        }
    }
}
