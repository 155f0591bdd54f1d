using System;
using System.Runtime.InteropServices;
using uEye.Defines;
using uEye.Interface;
using Status = uEye.Defines.Status;

namespace uEye.Configuration
{
    public static class Ipo
    {
        public static bool Enabled
        {
            get
            {
                // A failed read gives false, because the status returned by GetEnable is dropped.
                bool bState; GetEnable(out bState); return bState;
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

        public static unsafe Status SetEnable(bool enable)
        {
            Status nRet = Status.NoSuccess;

            uint n32Ipo = 0;
            // The driver takes 1 for on and 0 for off.
            n32Ipo = (enable ? 1U : 0U);

            // Configuration command 14 sets the feature and 13 reads it back.
            nRet = (Status)Interface.Configuration.Func(14, (void*)&n32Ipo, (uint)Marshal.SizeOf(n32Ipo));

            return nRet;
        }

        public static unsafe Status GetEnable(out bool enable)
        {
            Status nRet = Status.NoSuccess;
            uint n32Ipo = 0;

            enable = false;

            nRet = (Status)Interface.Configuration.Func(13, (void*)&n32Ipo, (uint)Marshal.SizeOf(n32Ipo));

            // Only an exact 1 counts as enabled; any other value reads as false.
            if ((nRet == Status.Success) && (n32Ipo == 1U))
            {
                enable = true;
            }

            return nRet;
        }

        public static unsafe Status GetSupported(out bool supported)
        {
            Status nRet = Status.NoSuccess;
            uint n32Caps = 0;

            nRet = (Status)Interface.Configuration.Func(1,
                (void*)&n32Caps, (uint)Marshal.SizeOf(n32Caps));

            // Capability bit 8 marks support; unlike the other classes, a failed call also forces
            // false here.
            if ((nRet == Status.Success) && ((n32Caps & 8U) == 8U))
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
    }
}
