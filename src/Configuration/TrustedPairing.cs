using System.Runtime.InteropServices;
using uEye.Defines;
using uEye.Interface;
using Status = uEye.Defines.Status;

namespace uEye.Configuration
{
    public static class TrustedPairing
    {
        public static bool Enabled
        {
            get
            {
                // The status is dropped; a failed read returns false.
                bool enable; GetEnable(out enable); return enable;
            }
            set
            {
                SetEnable(value);
            }
        }

        public static unsafe Status SetEnable(bool bEnable)
        {
            // Configuration command 15 sets trusted pairing, 16 reads the current value and 17
            // reads the default.
            uint trustedPairingCommand = 15;
            uint n32TrustedPairing = bEnable ? 1U : 0U;
            return (Status)Interface.Configuration.Func(trustedPairingCommand, (void*)&n32TrustedPairing, (uint)Marshal.SizeOf(n32TrustedPairing));
        }

        public static unsafe Status GetEnable(out bool enable)
        {
            Status nRet = Status.NoSuccess;
            uint readTrustedPairingCommand = 16;
            uint n32TrustedPairing = 0U;
            nRet = (Status)Interface.Configuration.Func(readTrustedPairingCommand, (void*)&n32TrustedPairing, (uint)Marshal.SizeOf(n32TrustedPairing));
            // Only an exact 1 on success counts as enabled.
            enable = (nRet == Status.Success) && (n32TrustedPairing == 1U);
            return nRet;
        }

        public static unsafe Status GetDefault(out bool enable)
        {
            Status nRet = Status.NoSuccess;
            uint readTrustedPairingCommand = 17;
            uint n32TrustedPairing = 0U;
            nRet = (Status)Interface.Configuration.Func(readTrustedPairingCommand, (void*)&n32TrustedPairing, (uint)Marshal.SizeOf(n32TrustedPairing));
            // Reads the default value; the same rule applies, so only an exact 1 on success counts
            // as enabled.
            enable = (nRet == Status.Success) && (n32TrustedPairing == 1U);
            return nRet;
        }
    }
}
