using System;
using System.Runtime.InteropServices;

namespace uEye
{
    /// <summary>
    /// Summary description for SizeSensorScaler.
    /// </summary>
    public class SizeSensorScaler : IBaseSubCamera
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SizeSensorScaler"/> class.
        /// </summary>
        /// <param name="camParent">The cam parent.</param>
        public SizeSensorScaler(Camera camParent)
            : base(camParent)
        {
        }

        /// <summary>
        /// Prevents a default instance of the <see cref="SizeSensorScaler"/> class from being created.
        /// </summary>
        internal SizeSensorScaler()
        {
        }

        #region Methods

        /// <summary>
        /// Get sensor scaler information.
        /// </summary>
        /// <param name="Info">[OUT] The info.</param>
        /// <returns></returns>
        public unsafe Defines.Status GetInfo(out Types.SensorScalerInformation Info)
        {
            Int32 nRet = 0;
            // Info is created before the call so callers get a non-null object even when the
            // driver fails.
            Info = new Types.SensorScalerInformation();

            ApiWrapper.Types.SENSORSCALERINFO sensorScalerInfo = new ApiWrapper.Types.SENSORSCALERINFO();
            // The managed size of the struct is passed so the driver can check that the layout
            // matches its own.
            Int32 nSize = Marshal.SizeOf(sensorScalerInfo);
            // The struct is a local, so its address can be taken without pinning.
            nRet = ApiWrapper.GetSensorScalerInfo(m_CameraHandle, &sensorScalerInfo, nSize);

            if (nRet == (Int32)Defines.Status.Success)
            {
                Info.CurrentMode = (Defines.SensorScalerMode)sensorScalerInfo.s32CurMode;
                Info.NumberOfSteps = sensorScalerInfo.s32NumberOfSteps;
                Info.FactorCurrent = sensorScalerInfo.f64CurFactor;
                Info.FactorRange.Minimum = sensorScalerInfo.f64MinFactor;
                Info.FactorRange.Maximum = sensorScalerInfo.f64MaxFactor;
                Info.FactorRange.Increment = sensorScalerInfo.f64IncFactor;

                // Extract the supported scaler modes
                foreach (Defines.SensorScalerMode mode in Enum.GetValues(typeof(Defines.SensorScalerMode)))
                {
                    // A combined enum value is listed only if all of its bits are supported.
                    if ((sensorScalerInfo.s32SupportedMode & (int)mode) == (int)mode)
                    {
                        Info.SupportedModes.Add(mode);
                    }
                }
            }

            return (Defines.Status)nRet;
        }

        /// <summary>
        /// Set Factor.
        /// </summary>
        /// <param name="mode">The mode.</param>
        /// <param name="factor">The factor.</param>
        /// <returns></returns>
        public Defines.Status Set(Defines.SensorScalerMode mode, double factor)
        {
            // The mode is passed as an unsigned integer, so enum values must match the driver's
            // mode codes.
            return (Defines.Status)ApiWrapper.SetSensorScaler(m_CameraHandle, (uint)mode, factor);
        }

        /// <summary>
        /// Get current factor.
        /// </summary>
        /// <param name="mode">[OUT] The mode.</param>
        /// <param name="factor">[OUT] The factor.</param>
        /// <returns></returns>
        public Defines.Status Get(out Defines.SensorScalerMode mode, out double factor)
        {
            // Defaults are set first so the out values are defined when GetInfo fails.
            mode = Defines.SensorScalerMode.None;
            factor = 0;

            Types.SensorScalerInformation SensorScalerInfo;
            Defines.Status nRet = GetInfo(out SensorScalerInfo);
            if (nRet == Defines.Status.Success)
            {
                mode = SensorScalerInfo.CurrentMode;
                factor = SensorScalerInfo.FactorCurrent;
            }

            return nRet;
        }

        /// <summary>
        /// Get the selected sensor scaler mode.
        /// </summary>
        /// <param name="mode">[OUT] The sensor scaling mode.</param>
        /// <returns></returns>
        public Defines.Status GetMode(out Defines.SensorScalerMode mode)
        {
            mode = Defines.SensorScalerMode.None;
            Types.SensorScalerInformation SensorScalerInfo;
            Defines.Status nRet = GetInfo(out SensorScalerInfo);
            if (nRet == Defines.Status.Success)
            {
                mode = SensorScalerInfo.CurrentMode;
            }

            return nRet;
        }

        /// <summary>
        /// Get Number of sensor steps.
        /// </summary>
        /// <param name="s32NumOfSteps">[OUT] The s32 num of steps.</param>
        /// <returns></returns>
        public Defines.Status GetNumOfSteps(out Int32 s32NumOfSteps)
        {
            Types.SensorScalerInformation SensorScalerInfo;
            Defines.Status nRet = GetInfo(out SensorScalerInfo);
            // Copied even on failure; the value then comes from the default-constructed info
            // object.
            s32NumOfSteps = SensorScalerInfo.NumberOfSteps;

            return nRet;
        }

        /// <summary>
        /// Get current factor - old method.
        /// </summary>
        /// <param name="f64Factor">[OUT] The f64 factor.</param>
        /// <returns></returns>
        public Defines.Status GetFactor(out double f64Factor)
        {
            Types.SensorScalerInformation SensorScalerInfo;
            Defines.Status nRet = GetInfo(out SensorScalerInfo);
            // Copied regardless of the status; check nRet before using the factor.
            f64Factor = SensorScalerInfo.FactorCurrent;

            return nRet;
        }

        /// <summary>
        /// Get allowed factor range - old method.
        /// </summary>
        /// <param name="f64FactorMin">[OUT] The f64 factor min.</param>
        /// <param name="f64FactorMax">[OUT] The f64 factor max.</param>
        /// <param name="f64FactorInc">[OUT] The f64 factor inc.</param>
        /// <returns></returns>
        public Defines.Status GetRange(out double f64FactorMin, out double f64FactorMax, out double f64FactorInc)
        {
            Types.SensorScalerInformation SensorScalerInfo;
            Defines.Status nRet = GetInfo(out SensorScalerInfo);
            // On failure these are the default values of the info object, not driver values.
            f64FactorMin = SensorScalerInfo.FactorRange.Minimum;
            f64FactorMax = SensorScalerInfo.FactorRange.Maximum;
            f64FactorInc = SensorScalerInfo.FactorRange.Increment;

            return nRet;
        }

        /// <summary>
        /// Gets the allowed scaler factor range.
        /// </summary>
        /// <param name="range">[OUT] The range.</param>
        /// <returns></returns>
        public Defines.Status GetRange(out Types.Range<double> range)
        {
            // Only increment is initialised; minimum and maximum are assigned by the out call.
            double minimum, maximum, increment = 0;

            range = new Types.Range<double>();
            Defines.Status nRet = GetRange(out minimum, out maximum, out increment);

            if (nRet == Defines.Status.Success)
            {
                range.Minimum = minimum;
                range.Maximum = maximum;
                range.Increment = increment;
            }

            return nRet;
        }

        #endregion

        #region ApiWrapper
        private class ApiWrapper
        {
            #region Structs & Enums
            #endregion

            #region Fields
            #endregion

            #region Methods

            /// <summary>
            /// Enquires sensor scaler info, ver. 5.10.
            /// </summary>
            /// <param name="s32CamHandle">The s32 cam handle.</param>
            /// <param name="paramInfo">The param info.</param>
            /// <param name="s32Size">The s32 size.</param>
            /// <returns></returns>
            public static unsafe Int32 GetSensorScalerInfo(Int32 s32CamHandle, void* paramInfo, Int32 s32Size)
            {
                int nRet = 0;

                if (IntPtr.Size == 8)
                {
                    nRet = GetSensorScalerInfo_64(s32CamHandle, paramInfo, s32Size);
                }
                else
                {
                    nRet = GetSensorScalerInfo_32(s32CamHandle, paramInfo, s32Size);
                }

                return nRet;
            }

            /// <summary>
            /// Sets the sensor scaler.
            /// </summary>
            /// <param name="s32CamHandle">The s32 cam handle.</param>
            /// <param name="u32Mode">The u32 mode.</param>
            /// <param name="f64Factor">The f64 factor.</param>
            /// <returns></returns>
            public static Int32 SetSensorScaler(Int32 s32CamHandle, UInt32 u32Mode, double f64Factor)
            {
                int nRet = 0;

                if (IntPtr.Size == 8)
                {
                    nRet = SetSensorScaler_64(s32CamHandle, u32Mode, f64Factor);
                }
                else
                {
                    nRet = SetSensorScaler_32(s32CamHandle, u32Mode, f64Factor);
                }

                return nRet;
            }

            [DllImport("ueye_api_64", EntryPoint = "is_GetSensorScalerInfo", CallingConvention = CallingConvention.Cdecl)]
            private static extern unsafe Int32 GetSensorScalerInfo_64(Int32 s32CamHandle, void* paramInfo, Int32 s32Size);
            [DllImport("ueye_api", EntryPoint = "is_GetSensorScalerInfo", CallingConvention = CallingConvention.Cdecl)]
            private static extern unsafe Int32 GetSensorScalerInfo_32(Int32 s32CamHandle, void* paramInfo, Int32 s32Size);
            [DllImport("ueye_api_64", EntryPoint = "is_SetSensorScaler", CallingConvention = CallingConvention.Cdecl)]
            private static extern Int32 SetSensorScaler_64(Int32 s32CamHandle, UInt32 u32Mode, double f64Factor);
            [DllImport("ueye_api", EntryPoint = "is_SetSensorScaler", CallingConvention = CallingConvention.Cdecl)]
            private static extern Int32 SetSensorScaler_32(Int32 s32CamHandle, UInt32 u32Mode, double f64Factor);
            #endregion

            #region Nested Types

            /// <summary>
            /// Native types as of ver.5.10
            /// </summary>
            public class Types
            {
                /// <summary>
                /// Native sensor scaler information.
                /// </summary>
                public unsafe struct SENSORSCALERINFO
                {
                    public Int32 s32CurMode;
                    public Int32 s32NumberOfSteps;
                    public double f64IncFactor;
                    public double f64MinFactor;
                    public double f64MaxFactor;
                    public double f64CurFactor;
                    public Int32 s32SupportedMode;
                    /// <summary>
                    /// The reserved bytes pad the struct to the driver's full size; removing them
                    /// would make the size check in GetInfo fail.
                    /// </summary>
                    private fixed byte reserved[84];
                }
            }
            #endregion
        }
        #endregion
    }
}
