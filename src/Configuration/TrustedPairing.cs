/*
 * Turns trusted pairing on or off and reads its current and default state through
 * Interface.Configuration.Func, passing one 32-bit unsigned value by address. The Enabled property
 * wraps GetEnable and SetEnable and drops their Status.
 */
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
                // Returns false both when pairing is off and when the query fails.
                bool enable; GetEnable(out enable); return enable;
            }
            set
            {
                SetEnable(value);
            }
        }

        public static unsafe Status SetEnable(bool bEnable)
        {
            uint trustedPairingCommand = (uint)Interface.Configuration.Command.IS_CONFIG_CMD_TRUSTED_PAIRING_SET;
            // true sends the on selector and false sends the off selector.
            uint n32TrustedPairing = bEnable ? (uint)Interface.Configuration.Sel.IS_CONFIG_TRUSTED_PAIRING_ON : (uint)Interface.Configuration.Sel.IS_CONFIG_TRUSTED_PAIRING_OFF;
            return Interface.Configuration.Func(trustedPairingCommand, (void*)&n32TrustedPairing, (uint)Marshal.SizeOf(n32TrustedPairing));
        }

        public static unsafe Status GetEnable(out bool enable)
        {
            Status nRet = Status.NoSuccess;
            uint readTrustedPairingCommand = (uint)Interface.Configuration.Command.IS_CONFIG_CMD_TRUSTED_PAIRING_GET;
            uint n32TrustedPairing = 0U;
            nRet = Interface.Configuration.Func(readTrustedPairingCommand, (void*)&n32TrustedPairing, (uint)Marshal.SizeOf(n32TrustedPairing));
            // Enabled only on success with a value equal to the on selector; any other value, or a
            // failure, gives false.
            enable = (nRet == Status.Success) && (n32TrustedPairing == (uint)Interface.Configuration.Sel.IS_CONFIG_TRUSTED_PAIRING_ON);
            return nRet;
        }

        public static unsafe Status GetDefault(out bool enable)
        {
            Status nRet = Status.NoSuccess;
            // Same decoding as GetEnable, but asks for the default setting instead of the current
            // one.
            uint readTrustedPairingCommand = (uint)Interface.Configuration.Command.IS_CONFIG_CMD_TRUSTED_PAIRING_GET_DEFAULT;
            uint n32TrustedPairing = 0U;
            nRet = Interface.Configuration.Func(readTrustedPairingCommand, (void*)&n32TrustedPairing, (uint)Marshal.SizeOf(n32TrustedPairing));
            enable = (nRet == Status.Success) && (n32TrustedPairing == (uint)Interface.Configuration.Sel.IS_CONFIG_TRUSTED_PAIRING_ON);
            return nRet;
        }
    }
}
