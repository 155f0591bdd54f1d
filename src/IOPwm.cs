/*
 * Controls the PWM output of a camera through the native is_IO call, using the handle inherited
 * from IBaseSubCamera. It covers the mode, the frequency and duty cycle, their allowed ranges, and
 * the pins that support PWM. Values travel either as a single uint or as an IO_PWM_PARAMS block
 * that holds both frequency and duty cycle. Each range method runs the min, max and increment
 * queries in that order and takes one field of the result from each. The Range overloads wrap
 * those results, and every method returns the native code cast to Status, with zero as success.
 */
using System;
using System.Runtime.InteropServices;
using uEye.Defines;
using uEye.Defines.IO;
using uEye.Types;

namespace uEye
{
    public class IOPwm : IBaseSubCamera
    {
        public IOPwm(Camera camParent)
            : base(camParent)
        {
        }

        internal IOPwm()
        {
        }

        public unsafe Status SetMode(PwmMode mode)
        {
            uint command = (uint)ApiWrapper.Command.SetMode;
            // The mode is sent as its numeric value in a uint.
            uint val = (uint) mode;
            uint u32SizeOfParam = (uint) Marshal.SizeOf(val);
            return (Status) ApiWrapper.IO(m_CameraHandle, command, (void*) &val, u32SizeOfParam);
        }

        public unsafe Status GetMode(out PwmMode mode)
        {
            // mode keeps default(PwmMode) unless the call succeeds.
            mode = default(PwmMode);
            uint command = (uint)ApiWrapper.Command.GetMode;
            uint val = 0;
            uint u32SizeOfParam = (uint) Marshal.SizeOf(val);
            int status = ApiWrapper.IO(m_CameraHandle, command, (void*) &val, u32SizeOfParam);
            if (status == 0)
                mode = (PwmMode) val;
            return (Status) status;
        }

        public unsafe Status SetParams(double f64Frequency, double f64DutyCycle)
        {
            // Frequency and duty cycle are sent together in one call. To change only one, read the
            // other with GetParams and send both.
            ApiWrapper.Types.IO_PWM_PARAMS val = new ApiWrapper.Types.IO_PWM_PARAMS
            {
                f64Frequency_Hz = f64Frequency,
                f64DutyCycle = f64DutyCycle
            };
            return (Status) ApiWrapper.IO(m_CameraHandle, (uint)ApiWrapper.Command.SetParams, (void*) &val, (uint) Marshal.SizeOf<ApiWrapper.Types.IO_PWM_PARAMS>(val));
        }

        public unsafe Status GetParams(out double f64Frequency, out double f64DutyCycle)
        {
            ApiWrapper.Types.IO_PWM_PARAMS val = new ApiWrapper.Types.IO_PWM_PARAMS();
            // Both outputs are zeroed first and overwritten only on success.
            f64Frequency = f64DutyCycle = 0.0;
            int status = ApiWrapper.IO(m_CameraHandle, (uint)ApiWrapper.Command.GetParams, (void*) &val, (uint) Marshal.SizeOf<ApiWrapper.Types.IO_PWM_PARAMS>(val));
            if (status == 0)
            {
                f64Frequency = val.f64Frequency_Hz;
                f64DutyCycle = val.f64DutyCycle;
            }
            return (Status) status;
        }

        public unsafe Status GetFrequencyRange(
          out double f64Min,
          out double f64Max,
          out double f64Inc)
        {
            int status = 0;
            // One block is reused for all three queries, and only f64Frequency_Hz is taken from
            // each result.
            ApiWrapper.Types.IO_PWM_PARAMS val = new ApiWrapper.Types.IO_PWM_PARAMS();
            f64Min = f64Max = f64Inc = 0.0;
            status = ApiWrapper.IO(m_CameraHandle, (uint)ApiWrapper.Command.GetParamsMin, (void*) &val, (uint) Marshal.SizeOf<ApiWrapper.Types.IO_PWM_PARAMS>(val));
            // On the first failure the method returns, leaving the values not yet read at 0.
            // Example: if the max query fails, f64Min is set while f64Max and f64Inc stay 0.
            if (status == 0)
            {
                f64Min = val.f64Frequency_Hz;
            }
            else
            {
                return (Status) status;
            }
            status = ApiWrapper.IO(m_CameraHandle, (uint)ApiWrapper.Command.GetParamsMax, (void*) &val, (uint) Marshal.SizeOf<ApiWrapper.Types.IO_PWM_PARAMS>(val));
            if (status == 0)
            {
                f64Max = val.f64Frequency_Hz;
            }
            else
            {
                return (Status) status;
            }
            status = ApiWrapper.IO(m_CameraHandle, (uint)ApiWrapper.Command.GetParamsInc, (void*) &val, (uint) Marshal.SizeOf<ApiWrapper.Types.IO_PWM_PARAMS>(val));
            if (status == 0)
            {
                f64Inc = val.f64Frequency_Hz;
            }
            else
            {
                return (Status) status;
            }
            return (Status) status;
        }

        public Status GetFrequencyRange(out Range<double> range)
        {
            // range is a fresh instance and is filled only when all three queries succeed. On
            // failure it therefore holds default values, never a partial set.
            range = new Range<double>();
            double f64Min;
            double f64Max;
            double f64Inc;
            Status status = GetFrequencyRange(out f64Min, out f64Max, out f64Inc);
            if (status == Status.Success)
            {
                range.Minimum = f64Min;
                range.Maximum = f64Max;
                range.Increment = f64Inc;
            }
            return status;
        }

        public unsafe Status GetDutyCycleRange(
          out double f64Min,
          out double f64Max,
          out double f64Inc)
        {
            int status = 0;
            // Uses the same three commands as GetFrequencyRange but takes f64DutyCycle from each
            // result. Fetching both ranges therefore costs six native calls.
            ApiWrapper.Types.IO_PWM_PARAMS val = new ApiWrapper.Types.IO_PWM_PARAMS();
            f64Min = f64Max = f64Inc = 0.0;
            status = ApiWrapper.IO(m_CameraHandle, (uint)ApiWrapper.Command.GetParamsMin, (void*) &val, (uint) Marshal.SizeOf<ApiWrapper.Types.IO_PWM_PARAMS>(val));
            // As in GetFrequencyRange, a failure returns at once and leaves the later outputs at
            // 0.
            if (status == 0)
            {
                f64Min = val.f64DutyCycle;
            }
            else
            {
                return (Status) status;
            }
            status = ApiWrapper.IO(m_CameraHandle, (uint)ApiWrapper.Command.GetParamsMax, (void*) &val, (uint) Marshal.SizeOf<ApiWrapper.Types.IO_PWM_PARAMS>(val));
            if (status == 0)
            {
                f64Max = val.f64DutyCycle;
            }
            else
            {
                return (Status) status;
            }
            status = ApiWrapper.IO(m_CameraHandle, (uint)ApiWrapper.Command.GetParamsInc, (void*) &val, (uint) Marshal.SizeOf<ApiWrapper.Types.IO_PWM_PARAMS>(val));
            if (status == 0)
            {
                f64Inc = val.f64DutyCycle;
            }
            else
            {
                return (Status) status;
            }
            return (Status) status;
        }

        public Status GetDutyCycleRange(out Range<double> range)
        {
            // As with frequency, range is filled only when all three queries succeed.
            range = new Range<double>();
            double f64Min;
            double f64Max;
            double f64Inc;
            Status status = GetDutyCycleRange(out f64Min, out f64Max, out f64Inc);
            if (status == Status.Success)
            {
                range.Minimum = f64Min;
                range.Maximum = f64Max;
                range.Increment = f64Inc;
            }
            return status;
        }

        /// <summary>
        /// The result is a pin mask using the same bits as GPIO.
        /// </summary>
        public unsafe Status GetSupported(out GPIO supported)
        {
            // supported stays default(GPIO) unless the call succeeds; on success the native mask
            // is cast directly.
            supported = default(GPIO);
            uint command = (uint)ApiWrapper.Command.GetSupportedGpios;
            uint val = 0;
            uint u32SizeOfParam = (uint) Marshal.SizeOf(val);
            int status = ApiWrapper.IO(m_CameraHandle, command, (void*) &val, u32SizeOfParam);
            if (status == 0)
                supported = (GPIO) val;
            return (Status) status;
        }

        private class ApiWrapper
        {
            [DllImport("ueye_api_64", EntryPoint = "is_IO", CallingConvention = CallingConvention.Cdecl)]
            private static extern unsafe int IO_64(
              int s32CamHandle,
              uint u32Command,
              void* pParam,
              uint u32SizeOfParam);

            [DllImport("ueye_api", EntryPoint = "is_IO", CallingConvention = CallingConvention.Cdecl)]
            private static extern unsafe int IO_32(
              int s32CamHandle,
              uint u32Command,
              void* pParam,
              uint u32SizeOfParam);

            public static unsafe int IO(
              int s32CamHandle,
              uint u32Command,
              void* pParam,
              uint u32SizeOfParam)
            {
                // IntPtr.Size picks the 64-bit or 32-bit library at run time.
                return IntPtr.Size == 8 ? IO_64(s32CamHandle, u32Command, pParam, u32SizeOfParam) : IO_32(s32CamHandle, u32Command, pParam, u32SizeOfParam);
            }

            /// <summary>
            /// Codes 21 to 28 carry no suffix here, and these are the names this class uses. The
            /// codes are sent unchanged as u32Command.
            /// </summary>
            public enum Command
            {
                GetSupported = 1,
                GetSupportedInput = 2,
                GetSupportedOutput = 3,
                GetDirection = 4,
                SetDirection = 5,
                GetState = 6,
                SetState = 7,
                GetState_Led = 8,
                SetState_Led = 9,
                ToggleState_Led = 10, // 0x0000000A
                GetGlobalParams_Flash = 11, // 0x0000000B
                ApplyGlobalParams_Flash = 12, // 0x0000000C
                GetSupportedGpios_Flash = 13, // 0x0000000D
                GetParamsMin_Flash = 14, // 0x0000000E
                GetParamsMax_Flash = 15, // 0x0000000F
                GetParamsInc_Flash = 16, // 0x00000010
                GetParams_Flash = 17, // 0x00000011
                SetParams_Flash = 18, // 0x00000012
                GetMode_Flash = 19, // 0x00000013
                SetMode_Flash = 20, // 0x00000014
                GetSupportedGpios = 21, // 0x00000015
                GetParamsMin = 22, // 0x00000016
                GetParamsMax = 23, // 0x00000017
                GetParamsInc = 24, // 0x00000018
                GetParams = 25, // 0x00000019
                SetParams = 26, // 0x0000001A
                GetMode = 27, // 0x0000001B
                SetMode = 28, // 0x0000001C
                GetConfiguration = 29, // 0x0000001D
                SetConfiguration = 30, // 0x0000001E
                GetGpioParamsMin_Flash = 31, // 0x0000001F
                SetGpioParams_Flash = 32, // 0x00000020
            }

            /// <summary>
            /// One bit per pin: 1, 2, 4 and 8.
            /// </summary>
            public enum Gpio
            {
                One = 1,
                Two = 2,
                Three = 4,
                Four = 8,
            }

            public class Types
            {
                /// <summary>
                /// Sequential layout keeps frequency first and duty cycle second, 16 bytes in all.
                /// Each min, max or increment query returns both fields at once.
                /// </summary>
                [StructLayout(LayoutKind.Sequential)]
                public struct IO_PWM_PARAMS
                {
                    public double f64Frequency_Hz;
                    public double f64DutyCycle;
                }
            }
        }
    }
}
