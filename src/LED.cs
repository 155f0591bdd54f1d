using System;
using System.Runtime.InteropServices;
using uEye.Defines;

namespace uEye
{
    /// <summary>
    /// Drives the camera LEDs through the driver's I/O call. Each command passes one 4-byte value
    /// by pointer.
    /// </summary>
    public class LED : IBaseSubCamera
    {
        public LED(Camera camParent)
            : base(camParent)
        { }

        internal LED()
            : base()
        { }

        private class ApiWrapper
        {
            [DllImport("ueye_api_64.dll", EntryPoint = "is_IO")]
            static extern unsafe Int32 IO_64(Int32 s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam);

            [DllImport("ueye_api.dll", EntryPoint = "is_IO", CallingConvention = CallingConvention.Cdecl)]
            static extern unsafe Int32 IO_32(Int32 s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam);

            public unsafe static Int32 IO(Int32 s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam)
            {
                // The process bitness selects the import, and only the DLL matching the process
                // can load.
                if (IntPtr.Size == 8)
                {
                    return IO_64(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                }
                else
                {
                    return IO_32(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                }
            }

            public class Types
            {
                public Types()
                {
                }
            }

            /// <summary>
            /// The command numbers are passed straight to the driver's I/O call. Only the LED
            /// commands (8 to 10) are used in this class.
            /// </summary>
            public enum Command : int
            {
                IS_IO_CMD_GPIOS_GET_SUPPORTED = 1,
                IS_IO_CMD_GPIOS_GET_SUPPORTED_INPUTS = 2,
                IS_IO_CMD_GPIOS_GET_SUPPORTED_OUTPUTS = 3,
                IS_IO_CMD_GPIOS_GET_DIRECTION = 4,
                IS_IO_CMD_GPIOS_SET_DIRECTION = 5,
                IS_IO_CMD_GPIOS_GET_STATE = 6,
                IS_IO_CMD_GPIOS_SET_STATE = 7,
                IS_IO_CMD_LED_GET_STATE = 8,
                IS_IO_CMD_LED_SET_STATE = 9,
                IS_IO_CMD_LED_TOGGLE_STATE = 10,
                IS_IO_CMD_FLASH_GET_GLOBAL_PARAMS = 11,
                IS_IO_CMD_FLASH_APPLY_GLOBAL_PARAMS = 12,
                IS_IO_CMD_FLASH_GET_SUPPORTED_GPIOS = 13,
                IS_IO_CMD_FLASH_GET_PARAMS_MIN = 14,
                IS_IO_CMD_FLASH_GET_PARAMS_MAX = 15,
                IS_IO_CMD_FLASH_GET_PARAMS_INC = 16,
                IS_IO_CMD_FLASH_GET_PARAMS = 17,
                IS_IO_CMD_FLASH_SET_PARAMS = 18,
                IS_IO_CMD_FLASH_GET_MODE = 19,
                IS_IO_CMD_FLASH_SET_MODE = 20,
                IS_IO_CMD_PWM_GET_SUPPORTED_GPIOS = 21,
                IS_IO_CMD_PWM_GET_PARAMS_MIN = 22,
                IS_IO_CMD_PWM_GET_PARAMS_MAX = 23,
                IS_IO_CMD_PWM_GET_PARAMS_INC = 24,
                IS_IO_CMD_PWM_GET_PARAMS = 25,
                IS_IO_CMD_PWM_SET_PARAMS = 26,
                IS_IO_CMD_PWM_GET_MODE = 27,
                IS_IO_CMD_PWM_SET_MODE = 28,
                IS_IO_CMD_GPIOS_GET_CONFIGURATION = 29,
                IS_IO_CMD_GPIOS_SET_CONFIGURATION = 30,
                IS_IO_CMD_FLASH_GET_GPIO_PARAMS_MIN = 31,
                IS_IO_CMD_FLASH_SET_GPIO_PARAMS = 32
            }
        }

        /// <summary>
        /// Sets the indicator LEDs of the GigE cameras.
        /// </summary>
        /// <param name="u32Value">State of the LEDs. Possible values for the state: IS_LED_OFF, IS_LED_ON, IS_LED_TOGGLE</param>
        public unsafe Status SetState(UInt32 u32Value)
        {
            Int32 s32Return = 0;

            // u32Value is a stack parameter, so its address can be passed without a fixed block.
            s32Return = ApiWrapper.IO(m_CameraHandle, (UInt32)ApiWrapper.Command.IS_IO_CMD_LED_SET_STATE, &u32Value, (UInt32)Marshal.SizeOf(u32Value));
            return (Status)s32Return;
        }

        /// <summary>
        /// Gets the indicator LEDs of the GigE cameras.
        /// </summary>
        /// <param name="u32Value">State of the LEDs. Possible values for the state: IS_LED_OFF, IS_LED_ON, IS_LED_TOGGLE</param>
        public unsafe Status GetState(out UInt32 u32Value)
        {
            Int32 s32Return = 0;

            // The out parameter is pinned for the duration of the driver's write.
            fixed (UInt32* pu32Value = &u32Value)
            {
                s32Return = ApiWrapper.IO(m_CameraHandle, (UInt32)ApiWrapper.Command.IS_IO_CMD_LED_GET_STATE, pu32Value, (UInt32)Marshal.SizeOf(u32Value));
            }

            return (Status)s32Return;
        }

        /// <summary>
        /// Toggles the indicator LEDs of the GigE cameras.
        /// <remarks>Use this method to toggle toggles indicator LEDs of the GigE cameras</remarks>
        /// </summary>        
        public unsafe Status ToggleState()
        {
            Int32 s32Return = 0;
            // u32Value is a local on the stack, so taking its address is allowed without pinning.
            // The toggle command still sends this 4-byte value.
            UInt32 u32Value = 3; // IS_LED_TOGGLE
            UInt32* pVal = &u32Value;            

            s32Return = ApiWrapper.IO(m_CameraHandle, (UInt32)ApiWrapper.Command.IS_IO_CMD_LED_TOGGLE_STATE, pVal, (UInt32)Marshal.SizeOf(u32Value));
            return (Status)s32Return;
        }
    }
}
