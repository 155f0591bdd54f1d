/*
 * Device status bits on a uint base, so RuntimeFirmwareError can take 0x80000000. The bits fall
 * into groups: IP testing at 2 to 8, inapplicable IP at 16 to 64, pairing at 256 to 1024, and
 * firmware stages from 65536 up. A status word can hold several at once, e.g. Paired |
 * Force100MBPS = 5120.
 */
using System;

namespace uEye.Defines
{
    [Flags]
    public enum EthDeviceStatus : uint
    {
        ReadyToOperate = 1,
        TestingIpCurrent = 2,
        TestingIpPersistent = 4,
        TestingIpRange = 8,
        InapplicableIpCurrent = 16, // 0x00000010
        InapplicableIpPersistent = 32, // 0x00000020
        InapplicableIpRange = 64, // 0x00000040
        Unpaired = 256, // 0x00000100
        PairingInProgress = 512, // 0x00000200
        Paired = 1024, // 0x00000400
        Force100MBPS = 4096, // 0x00001000
        NoComport = 8192, // 0x00002000
        ReceivingFirmwareStarter = 65536, // 0x00010000
        ReceivingFirmwareRuntime = 131072, // 0x00020000
        InapplicableFirmwareRuntime = 262144, // 0x00040000
        InapplicableFirmwareStarter = 524288, // 0x00080000
        RebootingFirmwareRuntime = 1048576, // 0x00100000
        RebootingFirmwareStarter = 2097152, // 0x00200000
        RebootingFirmwareFailsafe = 4194304, // 0x00400000
        RuntimeFirmwareError = 2147483648, // 0x80000000
    }
}
