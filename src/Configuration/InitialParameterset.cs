/*
 * Switches the initial parameter set on or off and queries it through the native is_Configuration
 * call, and reads the shared capability word to tell whether the feature exists. Every public
 * method fills a 32-bit unsigned value, passes its address and size under one command code, and
 * casts the integer result to a Status. The properties wrap the Get and Set methods and throw away
 * their Status, so callers that need to detect failure must call the methods. The private
 * ApiWrapper holds the command, selector and capability codes and chooses the 32- or 64-bit native
 * library on each call.
 */
using System;
using System.Runtime.InteropServices;
using uEye.Defines;
using Status = uEye.Defines.Status;

namespace uEye.Configuration
{
    /// <summary>
    /// This class sets the initial parameterset feature and its query which enables the user to start a
    /// camera with a specific predefined configuration. That means, this configuration is automatically
    /// used instead of the default settings (e.g. 640 x 480 pixel for a uEye XS) when opening the
    /// camera by the user application (is_InitCamera).
    /// </summary>
    public static class InitialParameterset
    {
        public static bool Enabled
        {
            get
            {
                // GetEnable leaves bEnable false when the native call fails, so the getter reports
                // false both for a disabled feature and for an error.
                bool bEnable = false; GetEnable(out bEnable); return bEnable;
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
                bool supported; GetSupported(out supported); return supported;
            }
        }

        public static unsafe Status SetEnable(bool bEnable)
        {
            uint nEnable = 0;
            // Only parameter set 1 is ever written: true sends 1 and false sends 0 (none); the
            // value 2 defined in Sel is not reachable from this method.
            nEnable = (bEnable ? (uint)ApiWrapper.Sel.IS_CONFIG_INITIAL_PARAMETERSET_1 : (uint)ApiWrapper.Sel.IS_CONFIG_INITIAL_PARAMETERSET_NONE);

            return (Status)(ApiWrapper.Configuration((uint)ApiWrapper.Command.IS_CONFIG_INITIAL_PARAMETERSET_CMD_SET,
                (void*)&nEnable, (uint)Marshal.SizeOf(nEnable)));
        }

        public static unsafe Status GetEnable(out bool bEnable)
        {
            uint nEnable = 0;

            bEnable = false;

            Status nRet = (Status)ApiWrapper.Configuration((uint)ApiWrapper.Command.IS_CONFIG_INITIAL_PARAMETERSET_CMD_GET,
                (void*)&nEnable, (uint)Marshal.SizeOf(nEnable));

            if (nRet == Status.Success)
            {
                // The check is equality with set 1, not a bit test, so a stored value of 2 also
                // yields false.
                if (nEnable == (uint)ApiWrapper.Sel.IS_CONFIG_INITIAL_PARAMETERSET_1)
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

            // The flag comes from bit 4 of the capability word whatever status was returned;
            // n32Caps starts at 0, so it stays false unless the native call set that bit. For
            // example, caps 6 (bits 2 and 4) gives true here.
            if ((n32Caps & (uint)ApiWrapper.Caps.IS_CONFIG_INITIAL_PARAMETERSET_CAP_SUPPORTED) == (uint)ApiWrapper.Caps.IS_CONFIG_INITIAL_PARAMETERSET_CAP_SUPPORTED)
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
            /// Dispatches on pointer size: 8 bytes selects ueye_api_64, otherwise ueye_api, both
            /// bound to is_Configuration with the cdecl convention.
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
