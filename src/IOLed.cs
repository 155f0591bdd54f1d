/*
 * Reads, sets and toggles a camera LED through the native is_IO call, using the handle inherited
 * from IBaseSubCamera. The public LedState is passed as an integer code. The exception is Two: it
 * is translated to a native code on the way in, and two native codes are folded back into Two on
 * the way out. Each method returns the native result cast to Status.
 */
using System;
using System.Runtime.InteropServices;
using uEye.Defines;
using uEye.Defines.IO;

namespace uEye
{
    public class IOLed : IBaseSubCamera
    {
        public IOLed(Camera camParent)
            : base(camParent)
        {
        }

        internal IOLed()
        {
        }

        /// <summary>
        /// LedState.Two is first sent as IO_LED_STATE_2 (1). If the camera answers NOT_SUPPORTED,
        /// it is sent again as IO_LED_ENABLE (2), and that second call's status is returned. Any
        /// other state is sent as its own numeric value in a single call.
        /// </summary>
        public unsafe Status Set(LedState state)
        {
            Status status = Status.Success;
            // 4 bytes, the size of the uint parameter, matching what Get computes with
            // Marshal.SizeOf.
            uint sizeOfParam = 4;
            uint val;
            if (state == LedState.Two)
            {
                val = (uint) ApiWrapper.Types.LedState.IO_LED_STATE_2;
                status = (Status) ApiWrapper.IO(m_CameraHandle, (uint)ApiWrapper.Command.SetState_Led, (void*) &val, sizeOfParam);
                if (status == Status.NOT_SUPPORTED)
                {
                    val = (uint) ApiWrapper.Types.LedState.IO_LED_ENABLE;
                    status = (Status) ApiWrapper.IO(m_CameraHandle, (uint)ApiWrapper.Command.SetState_Led, (void*) &val, sizeOfParam);
                }
            }
            else
            {
                val = (uint) state;
                status = (Status) ApiWrapper.IO(m_CameraHandle, (uint)ApiWrapper.Command.SetState_Led, (void*) &val, sizeOfParam);
            }
            return status;
        }

        public unsafe Status Get(out LedState state)
        {
            // state stays One if the call fails.
            state = LedState.One;
            uint command = (uint)ApiWrapper.Command.GetState_Led;
            uint val = 0;
            uint sizeOfParam = (uint) Marshal.SizeOf(val);
            int status = ApiWrapper.IO(m_CameraHandle, command, (void*) &val, sizeOfParam);
            if (status == 0)
            {
                ApiWrapper.Types.LedState ledState = (ApiWrapper.Types.LedState) val;
                // Native codes 1 and 2 both mean Two, matching the two codes Set may write for it.
                // On bools, | evaluates both sides but gives the same result as ||. Example: val =
                // 2 is IO_LED_ENABLE, so state becomes Two.
                if (ledState == ApiWrapper.Types.LedState.IO_LED_STATE_2 | ledState == ApiWrapper.Types.LedState.IO_LED_ENABLE)
                {
                    state = LedState.Two;
                    return (Status) status;
                }
                // Any other code is cast straight to the public enum, so 0 becomes (LedState)0.
                state = (LedState) ledState;
            }
            return (Status) status;
        }

        public unsafe Status Toggle()
        {
            // The command takes no parameter, hence null and size 0.
            uint command = (uint)ApiWrapper.Command.ToggleState_Led;
            return (Status) ApiWrapper.IO(m_CameraHandle, command, (void*) null, 0U);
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
            /// Same command table as the other I/O wrappers. Only codes 8, 9 and 10 are used here.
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

            public class Types
            {
                /// <summary>
                /// Native LED codes, sent and received as a uint.
                /// </summary>
                public enum LedState
                {
                    IO_LED_STATE_1 = 0,
                    IO_LED_STATE_2 = 1,
                    IO_LED_ENABLE = 2,
                    IO_LED_DISABLE = 3,
                    IO_LED_BLINK_ENABLE = 4,
                    IO_LED_BLINK_DISABLE = 5,
                    IO_LED_BLINK_5_TIMES = 6,
                }
            }
        }
    }
}
