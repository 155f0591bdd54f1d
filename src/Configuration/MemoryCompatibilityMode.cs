/*
 * Turns the image memory compatibility mode on or off and reads its current and default state
 * through Interface.Configuration.Func, passing one 32-bit unsigned value by address. SetEnable
 * maps true and false to the on and off selectors, and both readers decode the result the same
 * way.
 */
using System;
using System.Runtime.InteropServices;
using uEye.Defines;
using uEye.Interface;
using Status = uEye.Defines.Status;

namespace uEye.Configuration
{
    public static class MemoryCompatibilityMode
    {
        public static unsafe Status SetEnable(bool enable)
        {
            Status nRet = Status.NoSuccess;

            uint n32MemCompMode = 0;
            n32MemCompMode = (enable ? (uint)Interface.Configuration.Sel.IS_CONFIG_IMAGE_MEMORY_COMPATIBILITY_MODE_ON : (uint)Interface.Configuration.Sel.IS_CONFIG_IMAGE_MEMORY_COMPATIBILITY_MODE_OFF);

            nRet = Interface.Configuration.Func((uint)Interface.Configuration.Command.IS_CONFIG_CMD_SET_IMAGE_MEMORY_COMPATIBILIY_MODE, (void*)&n32MemCompMode, (uint)Marshal.SizeOf(n32MemCompMode));

            return nRet;
        }

        public static unsafe Status GetEnable(out bool enable)
        {
            Status nRet = Status.NoSuccess;
            uint n32MemCompMode = 0;

            enable = false;

            nRet = Interface.Configuration.Func((uint)Interface.Configuration.Command.IS_CONFIG_CMD_GET_IMAGE_MEMORY_COMPATIBILIY_MODE, (void*)&n32MemCompMode, (uint)Marshal.SizeOf(n32MemCompMode));

            // Reports on only when the call succeeded and the value equals the on selector; a
            // failure or any other value leaves enable false.
            if ((nRet == Status.Success) && (n32MemCompMode == (uint)Interface.Configuration.Sel.IS_CONFIG_IMAGE_MEMORY_COMPATIBILITY_MODE_ON))
            {
                enable = true;
            }

            return nRet;
        }

        public static unsafe Status GetDefault(out bool enable)
        {
            Status nRet = Status.NoSuccess;
            uint n32MemCompMode = 0;

            enable = false;

            // Same decoding as GetEnable, but the command asks for the default state rather than
            // the one in force.
            nRet = Interface.Configuration.Func((uint)Interface.Configuration.Command.IS_CONFIG_CMD_GET_IMAGE_MEMORY_COMPATIBILIY_MODE_DEFAULT, (void*)&n32MemCompMode, (uint)Marshal.SizeOf(n32MemCompMode));

            if ((nRet == Status.Success) && (n32MemCompMode == (uint)Interface.Configuration.Sel.IS_CONFIG_IMAGE_MEMORY_COMPATIBILITY_MODE_ON))
            {
                enable = true;
            }

            return nRet;
        }
    }
}
