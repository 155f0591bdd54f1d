/*
 * Allows or forbids the IPO setting and reads it back, and reports whether the driver lists the
 * capability. All three methods go through the shared Interface.Configuration.Func call with a
 * single 32-bit unsigned value passed by address. The properties drop the Status that the methods
 * return.
 */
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
                // The getter returns false on any failure, because GetEnable sets the flag to
                // false before the call.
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
            n32Ipo = (enable ? (uint)Interface.Configuration.Sel.IS_CONFIG_IPO_ALLOWED : (uint)Interface.Configuration.Sel.IS_CONFIG_IPO_NOT_ALLOWED);

            nRet = Interface.Configuration.Func((uint)Interface.Configuration.Command.IS_CONFIG_IPO_CMD_SET_ALLOWED, (void*)&n32Ipo, (uint)Marshal.SizeOf(n32Ipo));

            return nRet;
        }

        public static unsafe Status GetEnable(out bool enable)
        {
            Status nRet = Status.NoSuccess;
            uint n32Ipo = 0;

            enable = false;

            nRet = Interface.Configuration.Func((uint)Interface.Configuration.Command.IS_CONFIG_IPO_CMD_GET_ALLOWED, (void*)&n32Ipo, (uint)Marshal.SizeOf(n32Ipo));

            // Enabled only when the call succeeded and the value equals the allowed selector
            // exactly; any other returned value reads as not allowed.
            if ((nRet == Status.Success) && (n32Ipo == (uint)Interface.Configuration.Sel.IS_CONFIG_IPO_ALLOWED))
            {
                enable = true;
            }

            return nRet;
        }

        public static unsafe Status GetSupported(out bool supported)
        {
            Status nRet = Status.NoSuccess;
            uint n32Caps = 0;

            nRet = Interface.Configuration.Func((uint)Interface.Configuration.Command.IS_CONFIG_CMD_GET_CAPABILITIES,
                (void*)&n32Caps, (uint)Marshal.SizeOf(n32Caps));

            // This check also requires a successful status, so a failed capability query always
            // yields false, even if some bits were written.
            if ((nRet == Status.Success) && ((n32Caps & (uint)Interface.Configuration.Caps.IS_CONFIG_IPO_SUPPORTED) == (uint)Interface.Configuration.Caps.IS_CONFIG_IPO_SUPPORTED))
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
