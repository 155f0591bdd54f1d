/*
 * Exposes the native is_Configuration function, which takes only a command, a parameter pointer
 * and its size, with no camera handle. Func chooses the 64-bit or 32-bit import by IntPtr.Size and
 * turns the raw result into a Status through InterfaceHelper.ConvertToStatusCode. Command selects
 * the operation and Sel holds the setting values read from or written to the buffer. Caps lists
 * single-bit capability values, and LedState lists IO device LED states.
 */
using System;
using System.Runtime.InteropServices;
using uEye.Defines;

namespace uEye.Interface
{
    internal class Configuration
    {
        #region External library

        [DllImport("ueye_api_64", EntryPoint = "is_Configuration", CallingConvention = CallingConvention.Cdecl)]
        static extern unsafe int Func_64(uint u32Command, void* pParam, uint u32SizeOfParam);

        [DllImport("ueye_api", EntryPoint = "is_Configuration", CallingConvention = CallingConvention.Cdecl)]
        static extern unsafe int Func_32(uint u32Command, void* pParam, uint u32SizeOfParam);

        #endregion External library

        #region Internal library

        public static unsafe Status Func(uint u32Command, void* pParam, uint u32SizeOfParam)
        {
            int e = 0;

            // A 64-bit process has IntPtr.Size 8 and loads ueye_api_64; any other size takes the
            // 32-bit import.
            if (IntPtr.Size == 8)
            {
                e = Func_64(u32Command, pParam, u32SizeOfParam);
            }
            else
            {
                e = Func_32(u32Command, pParam, u32SizeOfParam);
            }

            return InterfaceHelper.ConvertToStatusCode(e);
        }

        #endregion Internal library
        #region Internal Types

        public class Types
        {
            /// <summary>
            /// LedState runs from 0 to 6 as separate states rather than bits, so each value names
            /// exactly one state.
            /// </summary>
            public enum LedState
            {
                IO_LED_STATE_1 = 0, // LED state 1 (reddish / solid light)
                IO_LED_STATE_2 = 1, // LED state 2 (green / blinking light)
                IO_LED_ENABLE  = 2, // Enable IO Device LED functionality
                IO_LED_DISABLE = 3, // Disable IO Device LED functionality
                IO_LED_BLINK_ENABLE     = 4, // Enable IO Device LED blinking
                IO_LED_BLINK_DISABLE    = 5, // Disable IO Device LED blinking
                IO_LED_BLINK_5_TIMES    = 6, // IO Device LED blinks 5 times (every 500ms)
            }
        }

        /// <summary>
        /// 0x000000001 has an extra digit but still equals 1. Each member is a distinct bit, so 0x5
        /// would mean CPU idle states plus initial parameter set.
        /// </summary>
        public enum Caps
        {
            IS_CONFIG_CPU_IDLE_STATES_CAP_SUPPORTED = 0x000000001,
            IS_CONFIG_OPEN_MP_CAP_SUPPORTED = 0x00000002,
            IS_CONFIG_INITIAL_PARAMETERSET_CAP_SUPPORTED = 0x000000004,
            IS_CONFIG_IPO_SUPPORTED = 0x00000008,
            IS_CONFIG_TRUSTED_PAIRING_CAP_SUPPORTED = 0x00000010
        }

        /// <summary>
        /// The numbering skips 3, 11 and 12, so the codes are not a dense range and each must match
        /// the native value.
        /// </summary>
        public enum Command
        {
            IS_CONFIG_CMD_GET_CAPABILITIES = 1,
            IS_CONFIG_CPU_IDLE_STATES_CMD_GET_ENABLE = 2,
            IS_CONFIG_CPU_IDLE_STATES_CMD_SET_DISABLE_ON_OPEN = 4,
            IS_CONFIG_CPU_IDLE_STATES_CMD_GET_DISABLE_ON_OPEN = 5,
            IS_CONFIG_OPEN_MP_CMD_GET_ENABLE = 6,
            IS_CONFIG_OPEN_MP_CMD_SET_ENABLE = 7,
            IS_CONFIG_OPEN_MP_CMD_GET_ENABLE_DEFAULT = 8,
            IS_CONFIG_INITIAL_PARAMETERSET_CMD_SET = 9,
            IS_CONFIG_INITIAL_PARAMETERSET_CMD_GET = 10,
            IS_CONFIG_IPO_CMD_GET_ALLOWED = 13,
            IS_CONFIG_IPO_CMD_SET_ALLOWED = 14,
            IS_CONFIG_CMD_TRUSTED_PAIRING_SET = 15,
            IS_CONFIG_CMD_TRUSTED_PAIRING_GET = 16,
            IS_CONFIG_CMD_TRUSTED_PAIRING_GET_DEFAULT = 17,
            IS_CONFIG_CMD_RESERVED_1 = 18,
            IS_CONFIG_CMD_SET_IMAGE_MEMORY_COMPATIBILIY_MODE = 19,
            IS_CONFIG_CMD_GET_IMAGE_MEMORY_COMPATIBILIY_MODE = 20,
            IS_CONFIG_CMD_GET_IMAGE_MEMORY_COMPATIBILIY_MODE_DEFAULT = 21,
            IS_CONFIG_CMD_UPDATE_TCPIP_SETUP = 22
        }

        /// <summary>
        /// Sel mixes selectors for several commands, so many names share 0 and 1. Turning a number
        /// back into a Sel name, for example with ToString, cannot tell which group it belongs to,
        /// so compare against the name meant for the command in use.
        /// </summary>
        public enum Sel
        {
            /// <summary>
            /// The AC and DC values are 1 and 2, so both can be held in one value as 3.
            /// </summary>
            IS_CONFIG_CPU_IDLE_STATES_BIT_AC_VALUE = 1,
            IS_CONFIG_CPU_IDLE_STATES_BIT_DC_VALUE = 2,
            IS_CONFIG_IPO_NOT_ALLOWED = 0,
            IS_CONFIG_IPO_ALLOWED = 1,
            IS_CONFIG_OPEN_MP_DISABLE = 0,
            IS_CONFIG_OPEN_MP_ENABLE = 1,
            IS_CONFIG_INITIAL_PARAMETERSET_NONE = 0,
            IS_CONFIG_INITIAL_PARAMETERSET_1 = 1,
            IS_CONFIG_INITIAL_PARAMETERSET_2 = 2,
            IS_CONFIG_TRUSTED_PAIRING_OFF = 0,
            IS_CONFIG_TRUSTED_PAIRING_ON = 1,
            IS_CONFIG_IMAGE_MEMORY_COMPATIBILITY_MODE_OFF = 0,
            IS_CONFIG_IMAGE_MEMORY_COMPATIBILITY_MODE_ON = 1
        }

        #endregion Internal Types
    }
}
