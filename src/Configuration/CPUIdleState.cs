using System;
using System.Runtime.InteropServices;
using uEye.Defines;
using Status = uEye.Defines.Status;

namespace uEye.Configuration
{
    /// <summary>
    /// This class provides the methods to check whether the processor supports fast inactive states,
    /// to query their activation status and to disable or enable them.
    /// 
    /// The methods listed here serve to disable or enable inactive states of the processor during
    /// switch-on or switch-off. You can disable the inactive states to ensure that none of the functions
    /// of the ??uEye API are interrupted by the operating system. You can also enable the inactive states,
    /// which allows you to save energy when the camera is in an inactive state. The processor can be
    /// activated, however, at any time if the operating system transmits data packets.
    /// </summary>
    public static class CPUIdleState
    {
        /// <summary>
        /// Gets a value indicating whether the processor supports fast inactive states.
        /// </summary>
        public static bool Supported
        {
            // The status from GetSupported is dropped, so a failed driver call reads as false
            // here, because the out value stays false when the capability bit is clear.
            get { GetSupported(out bool bState); return bState;  }
        }

        /// <summary>
        /// Gets the current activation state of the inactive states.
        /// </summary>
        public static IdleState Enabled
        {
            // The status is dropped; on failure the out value stays IdleState.None, so callers
            // cannot tell a failure from all idle states being enabled or absent.
            get { GetEnable(out IdleState eState); return eState; }
        }

        /// <summary>
        /// Kept for callers that want separate AC and DC flags; the overload that returns IdleState
        /// reads the same command and keeps the raw bits.
        /// </summary>
        [Obsolete]
        public static unsafe Status GetEnable(out bool bStateAC, out bool bStateDC)
        {
            // The driver writes a 32-bit word here, so the size passed must stay that of a
            // four-byte integer.
            int nCps = 0;
            // Both flags start false, so a failed call reports neither power source as set.
            bStateDC = false;
            bStateAC = false;

            Status nRet = (Status)ApiWrapper.Configuration((uint)ApiWrapper.Command.IS_CONFIG_CPU_IDLE_STATES_CMD_GET_ENABLE,
                (void*)&nCps, (uint)Marshal.SizeOf(nCps));

            if (nRet == Status.Success)
            {
                // Bit 1 holds the AC state and bit 2 the DC state; a value of 3 sets both flags.
                if ((nCps & (int)ApiWrapper.Sel.IS_CONFIG_CPU_IDLE_STATES_BIT_AC_VALUE) == (int)ApiWrapper.Sel.IS_CONFIG_CPU_IDLE_STATES_BIT_AC_VALUE)
                {
                    bStateAC = true;
                }
                if ((nCps & (int)ApiWrapper.Sel.IS_CONFIG_CPU_IDLE_STATES_BIT_DC_VALUE) == (int)ApiWrapper.Sel.IS_CONFIG_CPU_IDLE_STATES_BIT_DC_VALUE)
                {
                    bStateDC = true;
                }
            }

            return nRet;
        }

        /// <summary>
        /// Casts the raw bit word straight to IdleState, so IdleState must keep the same bit values
        /// as the driver's AC and DC bits.
        /// </summary>
        public static unsafe Status GetEnable(out IdleState state)
        {
            state = IdleState.None;
            uint n32Cpuidlestate = 0;

            Status nRet = (Status)ApiWrapper.Configuration((uint)ApiWrapper.Command.IS_CONFIG_CPU_IDLE_STATES_CMD_GET_ENABLE,
                (void*)&n32Cpuidlestate, (uint)Marshal.SizeOf(n32Cpuidlestate));

            if (nRet == Status.Success)
            {
                // The cast is done only on success; otherwise the caller gets IdleState.None.
                state = (IdleState)n32Cpuidlestate;
            }

            return nRet;
        }

        /// <summary>
        /// The value is passed to the driver unchanged, so the IdleState bits must match the
        /// driver's AC and DC bits.
        /// </summary>
        public static unsafe Status SetDisableOnOpen(IdleState state)
        {
            uint n32Cpuidlestate = (uint)state;

            Status nRet = (Status)ApiWrapper.Configuration((uint)ApiWrapper.Command.IS_CONFIG_CPU_IDLE_STATES_CMD_SET_DISABLE_ON_OPEN,
                (void*)&n32Cpuidlestate, (uint)Marshal.SizeOf(n32Cpuidlestate));

            return nRet;
        }

        public static unsafe Status GetDisableOnOpen(out IdleState state)
        {
            state = IdleState.None;
            uint n32Cpuidlestate = 0;

            Status nRet = (Status)ApiWrapper.Configuration(
                (uint)ApiWrapper.Command.IS_CONFIG_CPU_IDLE_STATES_CMD_GET_DISABLE_ON_OPEN,
                (void*)&n32Cpuidlestate, (uint)Marshal.SizeOf(n32Cpuidlestate));

            if (nRet == Status.Success)
            {
                state = (IdleState)n32Cpuidlestate;
            }

            return nRet;
        }



        public static unsafe Status GetSupported(out bool supported)
        {
            uint n32Caps = 0;
            // The capability word is shared by several features; bit 1 marks idle-state support.
            Status nRet = (Status)ApiWrapper.Configuration((uint)ApiWrapper.Command.IS_CONFIG_CMD_GET_CAPABILITIES,
                (void*)&n32Caps, (uint)Marshal.SizeOf(n32Caps));

            // The bit is tested even when the call failed, because the word stays 0 on failure and
            // then reports unsupported.
            if ((n32Caps & (uint)ApiWrapper.Caps.IS_CONFIG_CPU_IDLE_STATES_CAP_SUPPORTED) == (uint)ApiWrapper.Caps.IS_CONFIG_CPU_IDLE_STATES_CAP_SUPPORTED)
            {
                supported = true;
                return nRet;
            }
            else
            {
                supported = false;
                return nRet;
            }
        }

        /// <summary>
        /// Each class keeps its own copy of these driver constants; the values must match those in
        /// the other configuration classes and in the native API.
        /// </summary>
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

            public static unsafe int Configuration(uint u32Command, void* pParam, uint u32SizeOfParam)
            {
                // An 8-byte pointer means a 64-bit process, which must load the 64-bit driver
                // library; both imports bind the same entry point.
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
