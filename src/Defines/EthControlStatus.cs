/*
 * Status bits on a uint base, which lets ToBeRemoved use the top bit 0x80000000, a value too large
 * for a positive int. Each member is a single bit, so a status word is tested with bitwise AND,
 * e.g. (status & Paired) != 0.
 */
using System;

namespace uEye.Defines
{
    [Flags]
    public enum EthControlStatus : uint
    {
        Available = 1,
        Accessible1 = 2,
        Accessible2 = 4,
        PersistentIpUsed = 16, // 0x00000010
        Compatible = 32, // 0x00000020
        AdapterOnDhcp = 64, // 0x00000040
        SetupOk = 128, // 0x00000080
        UnpairingInProgress = 256, // 0x00000100
        ParingInProgress = 512, // 0x00000200
        Paired = 4096, // 0x00001000
        Opened = 16384, // 0x00004000
        FirmwareUploadStarter = 65536, // 0x00010000
        FirmwareUploadRuntime = 131072, // 0x00020000
        Rebooting = 1048576, // 0x00100000
        BootBoostEnabled = 16777216, // 0x01000000
        BootBoostActive = 33554432, // 0x02000000
        Initialized = 134217728, // 0x08000000
        ToBeDeleted = 1073741824, // 0x40000000
        ToBeRemoved = 2147483648, // 0x80000000
    }
}
