using System;
using System.Runtime.InteropServices;
using uEye.Defines;

namespace uEye.Interface {
    /// <summary>
    /// Container for the structures passed to and from the native driver; their field order and
    /// sizes must match the native layout, since sequential layout is the default for these
    /// structs.
    /// </summary>
    internal class Types {
        [StructLayout(LayoutKind.Explicit)]
        public struct ETH_ADDR_IPV4 {
            [FieldOffset(0)]
            public byte by1;

            [FieldOffset(1)]
            public byte by2;

            [FieldOffset(2)]
            public byte by3;

            [FieldOffset(3)]
            public byte by4;

            /// <summary>
            /// Despite its name this field is 32 bits wide and covers all four bytes at offset 0.
            /// </summary>
            [FieldOffset(0)]
            public UInt32 u16Addr;
        }

        public struct ETH_ADDR_MAC {
            /// <summary>
            /// ByValTStr marshals a fixed inline buffer of 6 characters, so the native side sees a
            /// fixed-size block rather than a pointer; longer strings are cut at marshalling.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
            public string abyOctet;
        }

        public struct ETH_AUTOCFG_IP_SETUP {
            public ETH_ADDR_IPV4 IpAutoCfgIpRangeBegin;
            public ETH_ADDR_IPV4 IpAutoCfgIpRangeEnd;
        }

        public struct ETH_ETHERNET_CONFIGURATION {
            public ETH_IP_CONFIGURATION Ipcfg;
            public ETH_ADDR_MAC Mac;
        }

        public struct ETH_IP_CONFIGURATION {
            public ETH_ADDR_IPV4 IpAddress;
            public ETH_ADDR_IPV4 IpSubnetmask;
        }

        public struct IS_POINT_2D {
            public Int32 s32X;
            public Int32 s32Y;
        }

        public struct IS_RANGE_F64 {
            public double f64Min;
            public double f64Max;
            public double f64Inc;
        }

        public struct IS_RANGE_S32 {
            public Int32 s32Min;
            public Int32 s32Max;
            public Int32 s32Inc;
        }

        public struct IS_RECT {
            public Int32 s32X;
            public Int32 s32Y;
            public Int32 s32Width;
            public Int32 s32Height;
        }

        public struct IS_SIZE_2D {
            public Int32 s32Width;
            public Int32 s32Height;
        }

        public struct RANGE_OF_VALUES_U32 {
            public uint u32Minimum;
            public uint u32Maximum;
            public uint u32Increment;
            public uint u32Default;
            public uint u32Infinite;
        }
        /// <summary>
        /// Nested structures are laid out inline in declaration order; reordering any member here
        /// or in the nested types shifts every later offset the driver reads.
        /// </summary>
        public struct ETH_DEVICE_INFO {
            public ETH_DEVICE_INFO_HEARTBEAT InfoDevHeartbeat; // Device key
            public ETH_DEVICE_INFO_CONTROL InfoDevControl; // Device control information; transient data
            public ETH_ADAPTER_INFO InfoAdapter; // Infos about the adapter to which the device is bound
            public ETH_DRIVER_INFO InfoDriver; // Infos about the eth driver
        }
        public struct ETH_ADAPTER_INFO {
            public uint u32AdapterID; // Adapter ID which shouldbe used for it
            public ETH_ETHERNET_CONFIGURATION Ethcfg; // Configuration of the adapter used by host
            /// <summary>
            /// A managed bool marshals as a 4-byte value by default, so the native counterpart must
            /// use a 4-byte boolean for the later offsets to line up.
            /// </summary>
            public bool bIsEnabledDHCP; // Adapter has enabled DHCP flag
            public ETH_AUTOCFG_IP_SETUP AutoCfgIp; // IP configuration reserved for devices without IP (IP, subnet)
            public bool bIsValidAutoCfgIpRange; // Auto cfg IP setup is valid
            public uint u32CntDevicesKnown; // Number of devices known on this adapter
            public uint u32CntDevicesPaired; // Number of devices paired on this adapter
            public ushort u16PacketFilter; // Tells which packet types driver sends to the stack
        }
        public struct ETH_DEVICE_INFO_CONTROL {
            public Int32 s32DeviceID; // Device ID in list of known devices, set in GetDeviceList function
            public uint u32ControlStatus; // Control status of the device (free, in control, ...)
        }
        public struct ETH_DEVICE_INFO_HEARTBEAT {
            /// <summary>
            /// Without a MarshalAs attribute this string marshals as a pointer, not an inline
            /// buffer, which changes the struct size relative to an inline array.
            /// </summary>
            public string strAbySerialNumber; // Module's/device's serial no
            public byte byDeviceType; // iDeviceType: The device type (end nibble) & device family (front nibble as enumerated in the driver development kit)
            public byte byCameraID; // Camera ID for device key
            public ushort u16SensorID; // Sensor ID freezed at power-up
            public ushort u16SizeImgMem_MB; // Memory size in MByte (according to sensor data with padding-data)
            public uint u32VerStarterFirmware; // Firmware version of the starter firmware (the one you can update)
            public uint u32VerRuntimeFirmware; // Firmware version of the startable firmware (the one in flash memory)
            public uint u32Status; // Several status information bits, a combination of ETH_DF_STATUS_xxx constants (see device feature defines)
            public ushort u16Temperature; // Temperature relevant for the user in degree Celsius
            public ushort u16LinkSpeed_Mb; // Ethernet speed in Mb/s as enumerated in ETH_DF_LINK_SPEED_xxx (see device feature defines)
            public ETH_ADDR_MAC MacDevice; // MAC Ethernet address
            public ushort u16ComportOffset; // Com port offset for several devices (USB connectors) in a system (normally 0)
            public ETH_IP_CONFIGURATION IpcfgPersistentIpCfg; // Configured persistent IP adress and subnet mask
            public ETH_IP_CONFIGURATION IpcfgCurrentIpCfg; // Current active IP address, subnet mask, gateway
            public ETH_ADDR_MAC MacPairedHost; // Paired/hosting MAC address
            public ETH_ADDR_IPV4 IpPairedHostIp; // IP of hosting PC key
            public ETH_ADDR_IPV4 IpAutoCfgIpRangeBegin; // Configured auto cfg IP range
            public ETH_ADDR_IPV4 IpAutoCfgIpRangeEnd;
            public string strAbyUserSpace; // Userspace reserved for future use
        }
        public struct ETH_DRIVER_INFO {
            public uint u32MinVerStarterFirmware; // Version of first starter firmware, this driver is capable to work with
            public uint u32MaxVerStarterFirmware; // Version of last starter firmware
        }

        #region h_files helper types

        /// <summary>
        /// Declared unsafe because of the fixed buffer; seven 2-byte fields plus 10 reserved bytes
        /// give 24 bytes.
        /// </summary>
        public unsafe struct UEYETIME {
            public ushort u16Year;
            public ushort u16Month;
            public ushort u16Day;
            public ushort u16Hour;
            public ushort u16Minute;
            public ushort u16Second;
            public ushort u16Milliseconds;

            /// <summary>
            /// Reserved padding keeps the structure at the size the driver expects; leave it in
            /// place even though nothing reads it.
            /// </summary>
            public fixed byte Reserved[10];
        }
        #endregion

    }
}
