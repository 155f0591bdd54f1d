/*
 * Wraps the native is_IO call for the general-purpose I/O pins of a camera, using the camera
 * handle inherited from IBaseSubCamera. The obsolete state and direction calls work on a 32-bit
 * mask with one bit per pin. Their setters read that mask, change only the named pins and write
 * the whole mask back. The configuration calls pass an IO_GPIO_CONFIGURATION block instead: the
 * caller names the pins in it, and the native side either applies it or fills it in. Every public
 * method returns the native return code cast to Status, and zero counts as success.
 */
using System;
using System.Runtime.InteropServices;
using uEye.Defines;
using uEye.Defines.IO;
using uEye.Types;

namespace uEye
{
    public class IOGpio : IBaseSubCamera
    {
        public IOGpio(Camera camParent)
            : base(camParent)
        {
        }

        /// <summary>
        /// Unlike the public constructor, this one passes no Camera to the base class.
        /// </summary>
        internal IOGpio()
        {
        }

        [Obsolete]
        public unsafe Status SetState(GPIO gpio, State state)
        {
            // Read-modify-write: the current state of all pins is fetched first so that pins not
            // named in gpio keep their level. A failed read returns its status and writes nothing.
            uint val = 0;
            int status = ApiWrapper.IO(m_CameraHandle, (uint)ApiWrapper.Command.GetState, (void*) &val, (uint) Marshal.SizeOf(val));
            if (status != 0)
                return (Status) status;
            // Each pin maps to a fixed bit: One to 1, Two to 2, Three to 4 and Four to 8. Each
            // clear mask is that bit inverted, so 4294967294U is ~1U. Example: gpio = Two,
            // State.Low and a current val of 7 give 7 & ~2 = 5, so pins One and Three stay high.
            // Several pins can be named at once, and each one is handled by its own test.
            if ((gpio & GPIO.One) == GPIO.One)
                val = state == State.High ? val | 1U : val & 4294967294U;
            if ((gpio & GPIO.Two) == GPIO.Two)
                val = state == State.High ? val | 2U : val & 4294967293U;
            if ((gpio & GPIO.Three) == GPIO.Three)
                val = state == State.High ? val | 4U : val & 4294967291U;
            if ((gpio & GPIO.Four) == GPIO.Four)
                val = state == State.High ? val | 8U : val & 4294967287U;
            // The full mask is written back, not just the changed bits, so every pin takes the
            // level held in val.
            return (Status) ApiWrapper.IO(m_CameraHandle, (uint)ApiWrapper.Command.SetState, (void*) &val, (uint) Marshal.SizeOf(val));
        }

        [Obsolete]
        public unsafe Status GetState(GPIO gpio, out State state)
        {
            uint val = 0;
            int status = ApiWrapper.IO(m_CameraHandle, (uint)ApiWrapper.Command.GetState, (void*) &val, (uint) Marshal.SizeOf(val));
            // state is derived from val whatever status is, so it reflects the pins only when
            // Success is returned. If gpio names several pins, High means all of them are high.
            // Example: gpio = One|Two (mask 3) and val = 1 give 1 & 3 = 1, which is not 3, so the
            // result is Low. Here the GPIO value itself is used as the mask, unlike the fixed bits
            // that SetState tests.
            state = (val & (uint) gpio) == (uint) gpio ? State.High : State.Low;
            return (Status) status;
        }

        [Obsolete]
        public unsafe Status SetDirection(GPIO gpio, Direction direction)
        {
            // Same read-modify-write as SetState, on the direction mask: a set bit means output, a
            // clear bit means input. A failed read returns its status and writes nothing.
            uint val = 0;
            int status = ApiWrapper.IO(m_CameraHandle, (uint)ApiWrapper.Command.GetDirection, (void*) &val, (uint) Marshal.SizeOf(val));
            if (status != 0)
                return (Status) status;
            // Example: gpio = One|Four, Direction.In and val = 9 (both pins outputs) clear bits 1
            // and 8. The result is 0, so both pins become inputs.
            if ((gpio & GPIO.One) == GPIO.One)
                val = direction == Direction.Out ? val | 1U : val & 4294967294U;
            if ((gpio & GPIO.Two) == GPIO.Two)
                val = direction == Direction.Out ? val | 2U : val & 4294967293U;
            if ((gpio & GPIO.Three) == GPIO.Three)
                val = direction == Direction.Out ? val | 4U : val & 4294967291U;
            if ((gpio & GPIO.Four) == GPIO.Four)
                val = direction == Direction.Out ? val | 8U : val & 4294967287U;
            return (Status) ApiWrapper.IO(m_CameraHandle, (uint)ApiWrapper.Command.SetDirection, (void*) &val, (uint) Marshal.SizeOf(val));
        }

        [Obsolete]
        public unsafe Status GetDirection(GPIO gpio, out Direction direction)
        {
            uint val = 0;
            int status = ApiWrapper.IO(m_CameraHandle, (uint)ApiWrapper.Command.GetDirection, (void*) &val, (uint) Marshal.SizeOf(val));
            // As in GetState, direction is set whatever status is. Out means every pin named in
            // gpio has its bit set, because a set bit is read as output.
            direction = (val & (uint) gpio) == (uint) gpio ? Direction.Out : Direction.In;
            return (Status) status;
        }

        public unsafe Status SetConfiguration(GPIO gpio, GPIOConfiguration configuration, State state)
        {
            // u32State is 1 for any state other than Low. The reserved words stay zero because the
            // struct is freshly created.
            ApiWrapper.Types.IO_GPIO_CONFIGURATION val = new ApiWrapper.Types.IO_GPIO_CONFIGURATION
            {
                u32Gpio = (uint) gpio,
                u32Configuration = (uint) configuration,
                u32State = state == State.Low ? 0U : 1U
            };
            return (Status) ApiWrapper.IO(m_CameraHandle, (uint)ApiWrapper.Command.SetConfiguration, (void*) &val, (uint) Marshal.SizeOf<ApiWrapper.Types.IO_GPIO_CONFIGURATION>(val));
        }

        public unsafe Status SetConfiguration(GPIO gpio, GPIOConfiguration configuration)
        {
            // u32State is left at its default of 0, the same value the three-argument overload
            // sends for State.Low.
            ApiWrapper.Types.IO_GPIO_CONFIGURATION val = new ApiWrapper.Types.IO_GPIO_CONFIGURATION
            {
                u32Gpio = (uint) gpio,
                u32Configuration = (uint) configuration
            };
            return (Status) ApiWrapper.IO(m_CameraHandle, (uint)ApiWrapper.Command.SetConfiguration, (void*) &val, (uint) Marshal.SizeOf<ApiWrapper.Types.IO_GPIO_CONFIGURATION>(val));
        }

        public unsafe Status GetConfiguration(GPIO gpio, out GPIOConfiguration supportedConfiguration, out GPIOConfiguration configuration, out State state)
        {
            // Only u32Gpio is filled in. The native call writes the capabilities, configuration
            // and state into the same block, which is passed by address.
            ApiWrapper.Types.IO_GPIO_CONFIGURATION val = new ApiWrapper.Types.IO_GPIO_CONFIGURATION
            {
                u32Gpio = (uint) gpio
            };
            int status = ApiWrapper.IO(m_CameraHandle, (uint)ApiWrapper.Command.GetConfiguration, (void*) &val, (uint) Marshal.SizeOf<ApiWrapper.Types.IO_GPIO_CONFIGURATION>(val));
            // All three outputs are read from val whatever status is, so callers check the
            // returned Status before using them.
            supportedConfiguration = (GPIOConfiguration) val.u32Caps;
            configuration = (GPIOConfiguration) val.u32Configuration;
            // Any non-zero u32State is read as High.
            state = (int) val.u32State == 0 ? State.Low : State.High;
            return (Status) status;
        }

        [Obsolete]
        public unsafe Status GetSupported(GPIO Gpio, out bool bSupported, out bool bInput, out bool bOutput)
        {
            int status = 0;
            uint supportedMask = 0;
            uint inputMask = 0;
            uint outputMask = 0;
            bSupported = bInput = bOutput = false;
            // Three queries run in turn: supported pins, input-capable pins, then output-capable
            // pins. On the first failure the method returns at once, leaving that flag and the
            // later ones false while earlier flags keep their values. Each flag is true only if
            // every pin in Gpio appears in the returned mask.
            status = ApiWrapper.IO(m_CameraHandle, (uint)ApiWrapper.Command.GetSupported, (void*) &supportedMask, (uint) Marshal.SizeOf(supportedMask));
            if (status == 0)
                bSupported = ((int) supportedMask & (int) Gpio) == (int) Gpio;
            else
                return (Status) status;
            status = ApiWrapper.IO(m_CameraHandle, (uint)ApiWrapper.Command.GetSupportedInput, (void*) &inputMask, (uint) Marshal.SizeOf(inputMask));
            if (status == 0)
                bInput = ((int) inputMask & (int) Gpio) == (int) Gpio;
            else
                return (Status) status;
            status = ApiWrapper.IO(m_CameraHandle, (uint)ApiWrapper.Command.GetSupportedOutput, (void*) &outputMask, (uint) Marshal.SizeOf(outputMask));
            if (status == 0)
                bOutput = ((int) outputMask & (int) Gpio) == (int) Gpio;
            else
                return (Status) status;
            return (Status) status;
        }

        private class ApiWrapper
        {
            /// <summary>
            /// Both imports bind the same is_IO entry point, one in the 64-bit library and one in
            /// the 32-bit library.
            /// </summary>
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
                // IntPtr.Size is 8 in a 64-bit process, so the matching library is chosen at run
                // time. P/Invoke resolves a library on its first call, so the other library is not
                // loaded by this path.
                return IntPtr.Size == 8 ? IO_64(s32CamHandle, u32Command, pParam, u32SizeOfParam) : IO_32(s32CamHandle, u32Command, pParam, u32SizeOfParam);
            }

            /// <summary>
            /// Codes are sent unchanged as u32Command, so the numbers, not the names, select the
            /// native operation. This class uses codes 1 to 7, 29 and 30.
            /// </summary>
            public enum Command
            {
                [Obsolete] GetSupported = 1,
                [Obsolete] GetSupportedInput = 2,
                [Obsolete] GetSupportedOutput = 3,
                [Obsolete] GetDirection = 4,
                [Obsolete] SetDirection = 5,
                [Obsolete] GetState = 6,
                [Obsolete] SetState = 7,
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
                GetSupportedGpios_Pwm = 21, // 0x00000015
                GetParamsMin_Pwm = 22, // 0x00000016
                GetParamsMax_Pwm = 23, // 0x00000017
                GetParamsInc_Pwm = 24, // 0x00000018
                GetParams_Pwm = 25, // 0x00000019
                SetParams_Pwm = 26, // 0x0000001A
                GetMode_Pwm = 27, // 0x0000001B
                SetMode_Pwm = 28, // 0x0000001C
                GetConfiguration = 29, // 0x0000001D
                SetConfiguration = 30, // 0x0000001E
                GetGpioParamsMin_Flash = 31, // 0x0000001F
                SetGpioParams_Flash = 32, // 0x00000020
            }

            /// <summary>
            /// The same bit values that SetState and SetDirection apply by hand for each pin.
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
                /// Sequential layout holds four uints followed by twelve reserved uints inline in
                /// the fixed buffer, 64 bytes in all. Marshal.SizeOf reports that size, and it is
                /// passed as the parameter size.
                /// </summary>
                [StructLayout(LayoutKind.Sequential)]
                public unsafe struct IO_GPIO_CONFIGURATION
                {
                    public uint u32Gpio;
                    public uint u32Caps;
                    public uint u32Configuration;
                    public uint u32State;
                    public fixed uint u32Reserved[12];
                }
            }
        }
    }
}
