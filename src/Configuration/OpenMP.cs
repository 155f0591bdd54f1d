/*
 * Turns OpenMP use on or off and reads its current state, its default state and the capability
 * bit, each through the native is_Configuration call with one 32-bit unsigned value passed by
 * address. The integer results are cast to Status. The Enabled and Supported properties wrap the
 * methods and discard that Status. The private ApiWrapper carries the command, selector and
 * capability codes and picks the 32- or 64-bit library on each call.
 */
using System;
using System.Runtime.InteropServices;
using uEye.Defines;
using Status = uEye.Defines.Status;

namespace uEye.Configuration
{
    public static class OpenMP
    {
        public static bool Enabled
        {
            get
            {
                // A failed GetEnable leaves bEnable false, so an error and a disabled state look
                // the same through this property; the setter ignores the Status of SetEnable.
                bool bEnable; GetEnable(out bEnable); return bEnable;
            }
            set
            {
                SetEnable(value);
            }
        }

        public static bool Supported
        {
            get
            {
                bool b32Supported; GetSupported(out b32Supported); return b32Supported;
            }
        }

        public static unsafe Status GetEnable(out bool bEnable)
        {
            uint nCps = 0;

            bEnable = false;

            Status nRet = (Status)ApiWrapper.Configuration((uint)ApiWrapper.Command.IS_CONFIG_OPEN_MP_CMD_GET_ENABLE,
                (void*)&nCps, (uint)Marshal.SizeOf(nCps));

            if (nRet == Status.Success)
            {
                // This is a test on bit 0 rather than an equality check: a returned 1 or 3 reads
                // as enabled, and a 0 or 2 as disabled.
                if ((nCps & (uint)ApiWrapper.Sel.IS_CONFIG_OPEN_MP_ENABLE) == (uint)ApiWrapper.Sel.IS_CONFIG_OPEN_MP_ENABLE)
                {
                    bEnable = true;
                }
            }

            return nRet;
        }

        public static unsafe Status SetEnable(bool bEnable)
        {
            uint nEnable = 0;
            // Maps true to the enable selector 1 and false to the disable selector 0.
            nEnable = (bEnable ? (uint)ApiWrapper.Sel.IS_CONFIG_OPEN_MP_ENABLE : (uint)ApiWrapper.Sel.IS_CONFIG_OPEN_MP_DISABLE);

            return (Status)ApiWrapper.Configuration((uint)ApiWrapper.Command.IS_CONFIG_OPEN_MP_CMD_SET_ENABLE,
                (void*)&nEnable, (uint)Marshal.SizeOf(nEnable));
        }

        public static unsafe Status GetEnableDefault(out bool bEnable)
        {
            uint nCps = 0;

            bEnable = false;

            // Same decoding as GetEnable, but the command asks for the default setting rather than
            // the current one.
            Status nRet = (Status)ApiWrapper.Configuration((uint)ApiWrapper.Command.IS_CONFIG_OPEN_MP_CMD_GET_ENABLE_DEFAULT,
                (void*)&nCps, (uint)Marshal.SizeOf(nCps));

            if (nRet == Status.Success)
            {
                if ((nCps & (uint)ApiWrapper.Sel.IS_CONFIG_OPEN_MP_ENABLE) == (uint)ApiWrapper.Sel.IS_CONFIG_OPEN_MP_ENABLE)
                {
                    bEnable = true;
                }
            }

            return nRet;
        }

        public static unsafe Status GetSupported(out bool b32Supported)
        {
            uint n32Caps = 0;

            Status nRet = (Status)ApiWrapper.Configuration((uint)ApiWrapper.Command.IS_CONFIG_CMD_GET_CAPABILITIES,
                (void*)&n32Caps, (uint)Marshal.SizeOf(n32Caps));

            // Bit 2 of the capability word is tested whatever status came back; because n32Caps
            // starts at 0, the result is false unless the native call set that bit. Caps 3 gives
            // true, and caps 5 gives false.
            if ((n32Caps & (uint)ApiWrapper.Caps.IS_CONFIG_OPEN_MP_CAP_SUPPORTED) == (uint)ApiWrapper.Caps.IS_CONFIG_OPEN_MP_CAP_SUPPORTED)
            {
                b32Supported = true;
                return nRet;
            }
            else
            {
                b32Supported = false;
                return nRet;
            }
        }

        private class ApiWrapper
        {
            public class Types
            {
                public Types() { }
            }

            /// <summary>
            /// Capability codes are single-bit flags (1, 2, 4), so several features can be reported
            /// in one word.
            /// </summary>
            public enum Caps
            {
                IS_CONFIG_CPU_IDLE_STATES_CAP_SUPPORTED = 1,
                IS_CONFIG_OPEN_MP_CAP_SUPPORTED = 2,
                IS_CONFIG_INITIAL_PARAMETERSET_CAP_SUPPORTED = 4,
            }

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
                IS_CONFIG_INITIAL_PARAMETERSET_CMD_GET = 10
            }

            public enum Sel
            {
                IS_CONFIG_CPU_IDLE_STATES_BIT_AC_VALUE = 1,
                IS_CONFIG_CPU_IDLE_STATES_BIT_DC_VALUE = 2,
                IS_CONFIG_OPEN_MP_DISABLE = 0,
                IS_CONFIG_OPEN_MP_ENABLE = 1,
                IS_CONFIG_INITIAL_PARAMETERSET_NONE = 0,
                IS_CONFIG_INITIAL_PARAMETERSET_1 = 1,
                IS_CONFIG_INITIAL_PARAMETERSET_2 = 2,
            }

            [DllImport("ueye_api_64", EntryPoint = "is_Configuration", CallingConvention = CallingConvention.Cdecl)]
            private static extern unsafe int Configuration_64(uint u32Command, void* pParam, uint u32SizeOfParam);

            [DllImport("ueye_api", EntryPoint = "is_Configuration", CallingConvention = CallingConvention.Cdecl)]
            private static extern unsafe int Configuration_32(uint u32Command, void* pParam, uint u32SizeOfParam);

            /// <summary>
            /// IntPtr.Size is 8 in a 64-bit process, which selects ueye_api_64; any other size uses
            /// ueye_api. Both bind is_Configuration with cdecl.
            /// </summary>
            public static unsafe int Configuration(uint u32Command, void* pParam, uint u32SizeOfParam)
            {
                if (IntPtr.Size == 8)
                {
                    return Configuration_64(u32Command, pParam, u32SizeOfParam);
                }
                else
                {
                    return Configuration_32(u32Command, pParam, u32SizeOfParam);
                }
            }
        }
    }
}
