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
            // The driver takes 1 for on and 0 for off.
            n32MemCompMode = (enable ? (uint)1 : 0);

            // Command 19 sets the mode, 20 reads the current value and 21 reads the default.
            nRet = (Status)Interface.Configuration.Func(19, (void*)&n32MemCompMode, (uint)Marshal.SizeOf(n32MemCompMode));

            return nRet;
        }

        public static unsafe Status GetEnable(out bool enable)
        {
            Status nRet = Status.NoSuccess;
            uint n32MemCompMode = 0;

            enable = false;

            nRet = (Status)Interface.Configuration.Func(20, (void*)&n32MemCompMode, (uint)Marshal.SizeOf(n32MemCompMode));

            // Only an exact 1 counts as enabled, and only when the call succeeds.
            if ((nRet == Status.Success) && (n32MemCompMode == 1))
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

            nRet = (Status)Interface.Configuration.Func(21, (void*)&n32MemCompMode, (uint)Marshal.SizeOf(n32MemCompMode));

            if ((nRet == Status.Success) && (n32MemCompMode == 1))
            {
                enable = true;
            }

            return nRet;
        }
    }
}
