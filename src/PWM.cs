namespace uEye
{
    using System;
    using System.Linq;
    using System.Runtime.InteropServices;
    using uEye.Defines;
    using uEye.Types;

    /// <summary>
    /// Provides functions for the Pulse-Width-Modulation feature
    /// </summary>
    public class PWM: IBaseSubCamera
    {

        /// <summary>
        /// Constructor for the <see cref="PWM"/>class
        /// </summary>
        /// <param name="camParent">Parent camera</param>
        public PWM(Camera camParent): base(camParent)
        {

        }

        // Just used to create a dummy-instance
        internal PWM()
        {}

        /// <summary>
        /// Sets the PWM mode for the one gpios at the same time
        /// </summary>
        /// <param name="u32Value">Bitmask, defined by UInt32</param>
        /// <returns></returns>
        public Status SetMode(UInt32 u32Value)
        {
            Int32 s32Ret = 0;
            UInt32 pwmMask = 0;

            unsafe
            {
                // Get the current gpio modes, instead of just running over the configured ones
                s32Ret = ApiWrapper.IO(m_CameraHandle, (UInt32)ApiWrapper.Command.IS_IO_CMD_PWM_GET_MODE, &pwmMask, (UInt32)Marshal.SizeOf(pwmMask));
                if (s32Ret == (Int32)Status.Success)
                {
                    // Mask the outputs
                    // Gpio 1
                    if ((u32Value & (UInt32)ApiWrapper.Gpio.IO_GPIO_1) == (UInt32)ApiWrapper.Gpio.IO_GPIO_1)
                    {
                        pwmMask |= (UInt32)ApiWrapper.Gpio.IO_GPIO_1;
                    }
                    else
                    {
                        pwmMask &= ~((UInt32)ApiWrapper.Gpio.IO_GPIO_1);
                    }
                    // Gpio 2
                    if ((u32Value & (UInt32)ApiWrapper.Gpio.IO_GPIO_2) == (UInt32)ApiWrapper.Gpio.IO_GPIO_2)
                    {
                        pwmMask |= (UInt32)ApiWrapper.Gpio.IO_GPIO_2;
                    }
                    else
                    {
                        pwmMask &= ~((UInt32)ApiWrapper.Gpio.IO_GPIO_2);
                    }
                    // Gpio 3
                    if ((u32Value & (UInt32)ApiWrapper.Gpio.IO_GPIO_3) == (UInt32)ApiWrapper.Gpio.IO_GPIO_3)
                    {
                        pwmMask |= (UInt32)ApiWrapper.Gpio.IO_GPIO_3;
                    }
                    else
                    {
                        pwmMask &= ~((UInt32)ApiWrapper.Gpio.IO_GPIO_3);
                    }
                    // Gpio 4
                    if ((u32Value & (UInt32)ApiWrapper.Gpio.IO_GPIO_4) == (UInt32)ApiWrapper.Gpio.IO_GPIO_4)
                    {
                        pwmMask |= (UInt32)ApiWrapper.Gpio.IO_GPIO_4;
                    }
                    else
                    {
                        pwmMask &= ~((UInt32)ApiWrapper.Gpio.IO_GPIO_4);
                    }
                }
                else
                {
                    // If the current mode cannot be read, nothing is written and the read error is
                    // returned.
                    return (Status)s32Ret;
                }

                // Set the Gpios
                s32Ret = ApiWrapper.IO(m_CameraHandle, (UInt32)ApiWrapper.Command.IS_IO_CMD_PWM_SET_MODE, &u32Value, (UInt32)Marshal.SizeOf(u32Value));
            }

            return (Status)s32Ret;
        }

        /// <summary>
        /// Gets the PWM modes for all gpios
        /// </summary>
        /// <param name="u32Value">Bitmask, defined by UInt32</param>
        /// <returns></returns>
        public Status GetMode(out UInt32 u32Value)
        {
            Int32 s32Ret = 0;

            unsafe
            {
                // Get PWM mode
                fixed(UInt32 * pu32Value = &u32Value)
                {
                    s32Ret = ApiWrapper.IO(m_CameraHandle, (UInt32)ApiWrapper.Command.IS_IO_CMD_PWM_GET_MODE, pu32Value, (UInt32)Marshal.SizeOf(u32Value));
                }

            }

            return (Status)s32Ret;
        }
        /// <summary>
        /// Sets the PWM paramters
        /// </summary>
        /// <param name="f64Frequency">Pwm frequency to set in Hz</param>
        /// <param name="f64DutyCycle">Pwm duty cycle to set in percent. Values from 0.0 up to 1.0</param>
        /// <returns></returns>
        public Status SetParams(double f64Frequency, double f64DutyCycle)
        {
            Int32 s32Ret = 0;
            ApiWrapper.Types.IO_PWM_PARAMS pwmParams = new ApiWrapper.Types.IO_PWM_PARAMS();

            // Duty cycle is a fraction from 0.0 to 1.0. For example, 0.25 at 1000 Hz means 0.25 ms
            // active in each 1 ms period.
            pwmParams.f64Frequency_Hz = f64Frequency;
            pwmParams.f64DutyCycle = f64DutyCycle;

            unsafe
            {
                s32Ret = ApiWrapper.IO(m_CameraHandle, (UInt32)ApiWrapper.Command.IS_IO_CMD_PWM_SET_PARAMS, &pwmParams, (UInt32)Marshal.SizeOf(pwmParams));
            }

            return (Status)s32Ret;
        }

        /// <summary>
        /// Gets the PWM paramters
        /// </summary>
        /// <param name="f64Frequency">Pwm frequency in Hz</param>
        /// <param name="f64DutyCycle">Pwm duty cycle in percent. Values from 0.0 up to 1.0</param>
        /// <returns></returns>
        public Status GetParams(out double f64Frequency, out double f64DutyCycle)
        {
            Int32 s32Ret = 0;
            ApiWrapper.Types.IO_PWM_PARAMS pwmParams = new ApiWrapper.Types.IO_PWM_PARAMS();

            // The outputs are zeroed first, so they are defined when the call fails.
            f64Frequency = f64DutyCycle = 0;

            unsafe
            {
                s32Ret = ApiWrapper.IO(m_CameraHandle, (UInt32)ApiWrapper.Command.IS_IO_CMD_PWM_GET_PARAMS, &pwmParams, (UInt32)Marshal.SizeOf(pwmParams));
                if (s32Ret == (Int32)Status.Success)
                {
                    f64Frequency = pwmParams.f64Frequency_Hz;
                    f64DutyCycle = pwmParams.f64DutyCycle;
                }
            }

            return (Status)s32Ret;
        }

        /// <summary>
        /// Gets the PWM frequency range
        /// </summary>
        /// <param name="f64Min">Minimum frequency value</param>
        /// <param name="f64Max">Masximum frequency value</param>
        /// <param name="f64Inc">Incrementation value</param>
        /// <returns></returns>
        public Status GetFrequencyRange(out double f64Min, out double f64Max, out double f64Inc)
        {
            Int32 s32Ret = 0;
            ApiWrapper.Types.IO_PWM_PARAMS pwmParams = new ApiWrapper.Types.IO_PWM_PARAMS();

            // Min
            f64Min = f64Max = f64Inc = 0;
            unsafe
            {
                // The min, max and inc commands each fill the whole parameter struct. Only the
                // frequency field is used here.
                s32Ret = ApiWrapper.IO(m_CameraHandle, (UInt32)ApiWrapper.Command.IS_IO_CMD_PWM_GET_PARAMS_MIN, &pwmParams, (UInt32)Marshal.SizeOf(pwmParams));
                if (s32Ret == (Int32)Status.Success)
                {
                    f64Min = pwmParams.f64Frequency_Hz;
                }
                else
                {
                    return (Status)s32Ret;
                }

                // MAX
                s32Ret = ApiWrapper.IO(m_CameraHandle, (UInt32)ApiWrapper.Command.IS_IO_CMD_PWM_GET_PARAMS_MAX, &pwmParams, (UInt32)Marshal.SizeOf(pwmParams));
                if (s32Ret == (Int32)Status.Success)
                {
                    f64Max = pwmParams.f64Frequency_Hz;
                }
                else
                {
                    return (Status)s32Ret;
                }

                // INC
                s32Ret = ApiWrapper.IO(m_CameraHandle, (UInt32)ApiWrapper.Command.IS_IO_CMD_PWM_GET_PARAMS_INC, &pwmParams, (UInt32)Marshal.SizeOf(pwmParams));
                if (s32Ret == (Int32)Status.Success)
                {
                    f64Inc = pwmParams.f64Frequency_Hz;
                }
                else
                {
                    return (Status)s32Ret;
                }
            }

            return (Status)s32Ret;
        }

        /// <summary>
        /// Gets the PWM dutycycle range
        /// </summary>
        /// <param name="f64Min">Minimum dutycycle value</param>
        /// <param name="f64Max">Masximum dutycycle value</param>
        /// <param name="f64Inc">Incrementation value</param>
        /// <returns></returns>
        public Status GetDutyCycleRange(out double f64Min, out double f64Max, out double f64Inc)
        {
            Int32 s32Ret = 0;
            ApiWrapper.Types.IO_PWM_PARAMS pwmParams = new ApiWrapper.Types.IO_PWM_PARAMS();

            // Min
            f64Min = f64Max = f64Inc = 0;
            unsafe
            {
                // Same three queries as the frequency range, but here only the duty cycle field is
                // taken.
                s32Ret = ApiWrapper.IO(m_CameraHandle, (UInt32)ApiWrapper.Command.IS_IO_CMD_PWM_GET_PARAMS_MIN, &pwmParams, (UInt32)Marshal.SizeOf(pwmParams));
                if (s32Ret == (Int32)Status.Success)
                {
                    f64Min = pwmParams.f64DutyCycle;
                }
                else
                {
                    return (Status)s32Ret;
                }

                // MAX
                s32Ret = ApiWrapper.IO(m_CameraHandle, (UInt32)ApiWrapper.Command.IS_IO_CMD_PWM_GET_PARAMS_MAX, &pwmParams, (UInt32)Marshal.SizeOf(pwmParams));
                if (s32Ret == (Int32)Status.Success)
                {
                    f64Max = pwmParams.f64DutyCycle;
                }
                else
                {
                    return (Status)s32Ret;
                }

                // INC
                s32Ret = ApiWrapper.IO(m_CameraHandle, (UInt32)ApiWrapper.Command.IS_IO_CMD_PWM_GET_PARAMS_INC, &pwmParams, (UInt32)Marshal.SizeOf(pwmParams));
                if (s32Ret == (Int32)Status.Success)
                {
                    f64Inc = pwmParams.f64DutyCycle;
                }
                else
                {
                    return (Status)s32Ret;
                }
            }

            return (Status)s32Ret;
        }

        /// <summary>
        /// Gets all the gpios that are supporting the Pulse-Width-Modulation feature
        /// </summary>
        /// <param name="u32Value">Return value, bitwise combined with all gpios that support the pwm feature</param>
        /// <returns></returns>
        public Status GetSupportedGPIOs(out UInt32 u32Value)
        {
            Int32 s32Ret = 0;

            unsafe 
            {
                // Get Supported gpios
                fixed(UInt32 * pu32Value = &u32Value)
                {
                    s32Ret = ApiWrapper.IO(m_CameraHandle, (UInt32)ApiWrapper.Command.IS_IO_CMD_PWM_GET_SUPPORTED_GPIOS, pu32Value, (UInt32)Marshal.SizeOf(u32Value));
                }
            }

            return (Status)s32Ret;
        }

        /// <summary>
        /// Wrapper for the low level api functions
        /// </summary>
        private class ApiWrapper
        {
            // is_IO (64 & 32bit version)
            [DllImport("ueye_api_64.dll", EntryPoint = "is_IO")]
            private static extern unsafe Int32 IO_64(Int32 s32CamHandle, uint u32Command, void * pParam, uint u32SizeOfParam);

            [DllImport("ueye_api.dll", EntryPoint = "is_IO", CallingConvention = CallingConvention.Cdecl)]
            private static extern unsafe Int32 IO_32(Int32 s32CamHandle, uint u32Command, void * pParam, uint u32SizeOfParam);

            /// <summary>
            /// Wrapper function for 64bit and 32bit version
            /// </summary>
            /// <param name="s32CamHandle"></param>
            /// <param name="u32Command"></param>
            /// <param name="pParam"></param>
            /// <param name="u32SizeOfParam"></param>
            /// <returns></returns>
            public static unsafe Int32 IO(Int32 s32CamHandle, uint u32Command, void * pParam, uint u32SizeOfParam)
            {
                // 64-bit processes load ueye_api_64.dll and 32-bit processes load ueye_api.dll.
                if (IntPtr.Size == 8)
                {
                    return IO_64(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                }
                else
                {
                    return IO_32(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                }
            }

            /// <summary>
            /// GPIO Commands
            /// </summary>
            public enum Command
            {
                // get supported gpios
                IS_IO_CMD_GPIOS_GET_SUPPORTED = 1,
                // get supported gpio input
                IS_IO_CMD_GPIOS_GET_SUPPORTED_INPUTS = 2,
                // get supported gpio output
                IS_IO_CMD_GPIOS_GET_SUPPORTED_OUTPUTS = 3,
                // get gpio direction
                IS_IO_CMD_GPIOS_GET_DIRECTION = 4,
                // set gpio direction
                IS_IO_CMD_GPIOS_SET_DIRECTION = 5,
                // get gpio state
                IS_IO_CMD_GPIOS_GET_STATE = 6,
                // set gpio state
                IS_IO_CMD_GPIOS_SET_STATE = 7,
                // get led setting
                IS_IO_CMD_LED_GET_STATE = 8,
                // set led setting
                IS_IO_CMD_LED_SET_STATE = 9,
                // toggle led setting
                IS_IO_CMD_LED_TOGGLE_STATE = 10,
                // get flash info
                IS_IO_CMD_FLASH_GET_GLOBAL_PARAMS= 11,
                // apply global flash
                IS_IO_CMD_FLASH_APPLY_GLOBAL_PARAMS = 12,
                // get supported flash gpios
                IS_IO_CMD_FLASH_GET_SUPPORTED_GPIOS = 13,
                // get minimum settings for flash
                IS_IO_CMD_FLASH_GET_PARAMS_MIN = 14,
                // get maximum settings for flash
                IS_IO_CMD_FLASH_GET_PARAMS_MAX = 15,
                // get incremental setttings for flash
                IS_IO_CMD_FLASH_GET_PARAMS_INC = 16,
                // get current flash settings
                IS_IO_CMD_FLASH_GET_PARAMS = 17,
                // set flash parameters
                IS_IO_CMD_FLASH_SET_PARAMS = 18,
                // get current flash mode
                IS_IO_CMD_FLASH_GET_MODE = 19,
                // set flash mode
                IS_IO_CMD_FLASH_SET_MODE = 20,
                // get supported gpio for pwm
                IS_IO_CMD_PWM_GET_SUPPORTED_GPIOS = 21,
                // get minimum pwm params settings
                IS_IO_CMD_PWM_GET_PARAMS_MIN = 22,
                // get maximum pwn params settings
                IS_IO_CMD_PWM_GET_PARAMS_MAX = 23,
                // get increment pwm params
                IS_IO_CMD_PWM_GET_PARAMS_INC = 24,
                // get current pwm params
                IS_IO_CMD_PWM_GET_PARAMS = 25,
                // set pwm params
                IS_IO_CMD_PWM_SET_PARAMS = 26,
                // get current pwm mode
                IS_IO_CMD_PWM_GET_MODE = 27,
                // set pwm mode
                IS_IO_CMD_PWM_SET_MODE = 28,
                // get  gpio configuration
                IS_IO_CMD_GPIOS_GET_CONFIGURATION = 29,
                // set gpio configuration
                IS_IO_CMD_GPIOS_SET_CONFIGURATION = 30,
                // get flash strobe minimum params
                IS_IO_CMD_FLASH_GET_GPIO_PARAMS_MIN = 31,
                // set flash strobe params
                IS_IO_CMD_FLASH_SET_GPIO_PARAMS = 32
            }

            /// <summary>
            /// Gpio Enumerations
            /// </summary>
            public enum Gpio
            {
                // GPIO_1
                IO_GPIO_1 = 0x0001,
                // GPIO_2
                IO_GPIO_2 = 0x0002,
                // GPIO_3
                IO_GPIO_3 = 0x0004,
                // GPIO_4
                IO_GPIO_4 = 0x0008,
            }

            /// <summary>
            /// The native side reads two consecutive doubles, so the field order must stay
            /// frequency then duty cycle, 16 bytes in total.
            /// </summary>
            public class Types
            {
                /// <summary>
                /// IO_PWM_PARAMS struct 
                /// representing range of the Pwm frequency and duty cycle
                /// </summary>
                public struct IO_PWM_PARAMS
                {
                    /// <summary>
                    /// Pulse-width-modulation frequency in Hz
                    /// </summary>
                    public double f64Frequency_Hz;
                    /// <summary>
                    /// Pulse-width-modulation duty cycle in percent (0.0–1.0)
                    /// the duty cycle is defined as ratio of the active pulse to the period of the pwm
                    /// </summary>
                    public double f64DutyCycle;
                }
            }
        }
    }
}
