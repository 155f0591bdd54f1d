/*
 * Value-type records that carry an Ethernet camera's state: DeviceInformation bundles a heartbeat
 * record from the device, a control record, the network adapter's settings and a driver firmware
 * range. Addresses are held as System.Net.IPAddress and MacAddr values, which the structs store
 * and return without parsing or validation. No type has a constructor or method, so a default
 * instance holds zeros, false, and null strings and addresses. Members nest several levels deep
 * and every level is returned by value, so an edit must be copied out and written back level by
 * level.
 */
using System.Net;

namespace uEye.Types.ETH
{
    /// <summary>
    /// Top of the nesting; its four members are independent copies, and nothing here ties the
    /// device's addresses to the adapter's.
    /// </summary>
    public struct DeviceInformation
    {
        #region Constructors & Destructors

        #endregion

        #region Fields

        DeviceHeartbeat m_infoDeviceHeartbeat;
        DeviceInfoControl m_infoDeviceControl;
        AdapterInformation m_InfoAdapter;
        DriverInformation m_InfoDriver;

        #endregion

        #region Properties

        public DeviceHeartbeat DeviceHeartbeat
        {
            get => m_infoDeviceHeartbeat;
            set => m_infoDeviceHeartbeat = value;
        }

        public DeviceInfoControl DeviceInfoControl
        {
            get => m_infoDeviceControl;
            set => m_infoDeviceControl = value;
        }

        public AdapterInformation AdapterInformation
        {
            get => m_InfoAdapter;
            set => m_InfoAdapter = value;
        }

        public DriverInformation DriverInformation
        {
            get => m_InfoDriver;
            set => m_InfoDriver = value;
        }

        #endregion

        #region Methods

        #endregion
    }

    /// <summary>
    /// Two firmware bounds with no ordering kept: Min may be set above Max and is stored as given,
    /// and nothing here compares DeviceHeartbeat.VersionStarterFirmware against them.
    /// </summary>
    public struct DriverInformation
    {
        #region Constructors & Destructors

        #endregion

        #region Fields

        uint m_u32MinVerStarterFirmware;
        uint m_u32MaxVerStarterFirmware;

        #endregion

        #region Properties

        public uint MinVerStarterFirmware
        {
            get => m_u32MinVerStarterFirmware;
            set => m_u32MinVerStarterFirmware = value;
        }

        public uint MaxVerStarterFirmware
        {
            get => m_u32MaxVerStarterFirmware;
            set => m_u32MaxVerStarterFirmware = value;
        }

        #endregion

        #region Methods

        #endregion
    }

    /// <summary>
    /// Mixes value fields with reference ones (string, IPAddress), so copying a DeviceHeartbeat
    /// copies the references and both copies point at the same IPAddress objects.
    /// </summary>
    public struct DeviceHeartbeat
    {
        #region Constructors & Destructors

        #endregion

        #region Fields

        string m_strSerialNumber;

        /// <summary>
        /// The only public field in these types, read and written directly rather than through a
        /// property; in a default instance it holds the CameraType value zero.
        /// </summary>
        public Defines.CameraType deviceType;

        int m_s32CameraID;
        int m_s32SensorID;
        int m_s32SizeImgMem_MB;
        uint m_u32VerStarterFirmware;
        uint m_u32VerRuntimeFirmware;
        Defines.EthDeviceStatus m_DeviceStatus;
        uint m_u32Temperature;
        uint m_u32LinkSpeed_Mb;
        MacAddr m_MacDevice;
        MacAddr m_MacPairedHost;
        uint m_u32ComportOffset;
        IpConfiguration m_IpcfgPersistentIpCfg;
        IpConfiguration m_IpcfgCurrentIpCfg;
        IPAddress m_IpPairedHostIp;
        /// <summary>
        /// Held separately from AdapterInformation.AutoConfigIPSetup, which has its own begin and
        /// end; updating one pair leaves the other unchanged.
        /// </summary>
        IPAddress m_IpAutoCfgIpRangeBegin;
        IPAddress m_IpAutoCfgIpRangeEnd;
        /// <summary>
        /// Held as a string, so it is null in a default instance; no length is kept or checked
        /// here.
        /// </summary>
        string m_strAbyUserSpace;

        #endregion

        #region Properties

        public string SerialNumber
        {
            get => m_strSerialNumber;
            set => m_strSerialNumber = value;
        }

        public int CameraID
        {
            get => m_s32CameraID;
            set => m_s32CameraID = value;
        }

        public int SensorID
        {
            get => m_s32SensorID;
            set => m_s32SensorID = value;
        }

        public int SizeImgMemMB
        {
            get => m_s32SizeImgMem_MB;
            set => m_s32SizeImgMem_MB = value;
        }

        public uint VersionStarterFirmware
        {
            get => m_u32VerStarterFirmware;
            set => m_u32VerStarterFirmware = value;
        }

        public uint VersionRuntimeFirmware
        {
            get => m_u32VerRuntimeFirmware;
            set => m_u32VerRuntimeFirmware = value;
        }

        public Defines.EthDeviceStatus Status
        {
            get => m_DeviceStatus;
            set => m_DeviceStatus = value;
        }

        public uint Temperature
        {
            get => m_u32Temperature;
            set => m_u32Temperature = value;
        }

        public uint LinkSpeedMB
        {
            get => m_u32LinkSpeed_Mb;
            set => m_u32LinkSpeed_Mb = value;
        }

        public MacAddr MacDevice
        {
            get => m_MacDevice;
            set => m_MacDevice = value;
        }

        public MacAddr MacPairedHost
        {
            get => m_MacPairedHost;
            set => m_MacPairedHost = value;
        }

        public uint ComportOffset
        {
            get => m_u32ComportOffset;
            set => m_u32ComportOffset = value;
        }

        /// <summary>
        /// Persistent and current configurations are two separate IpConfiguration copies; writing
        /// one does not change the other.
        /// </summary>
        public IpConfiguration PersistentIpConfiguration
        {
            get => m_IpcfgPersistentIpCfg;
            set => m_IpcfgPersistentIpCfg = value;
        }

        public IpConfiguration CurrentIpConfiguration
        {
            get => m_IpcfgCurrentIpCfg;
            set => m_IpcfgCurrentIpCfg = value;
        }

        public IPAddress IpPairedHost
        {
            get => m_IpPairedHostIp;
            set => m_IpPairedHostIp = value;
        }

        public IPAddress IpRangeBegin
        {
            get => m_IpAutoCfgIpRangeBegin;
            set => m_IpAutoCfgIpRangeBegin = value;
        }

        public IPAddress IpRangeEnd
        {
            get => m_IpAutoCfgIpRangeEnd;
            set => m_IpAutoCfgIpRangeEnd = value;
        }

        public string UserSpaceEEPROM
        {
            get => m_strAbyUserSpace;
            set => m_strAbyUserSpace = value;
        }

        #endregion

        #region Methods

        #endregion
    }

    /// <summary>
    /// Pairs a device ID with a control status; both default to zero.
    /// </summary>
    public struct DeviceInfoControl
    {
        #region Constructors & Destructors

        #endregion

        #region Fields

        int m_s32DeviceID;
        Defines.EthControlStatus m_ControlStatus;

        #endregion

        #region Properties

        public int DeviceID
        {
            get => m_s32DeviceID;
            set => m_s32DeviceID = value;
        }

        public Defines.EthControlStatus ControlStatus
        {
            get => m_ControlStatus;
            set => m_ControlStatus = value;
        }

        #endregion

        #region Methods

        #endregion
    }

    public struct AdapterInformation
    {
        #region Constructors & Destructors

        #endregion

        #region Fields

        uint m_u32AdapterID;
        EthernetConfiguration m_Ethcfg;
        bool m_bIsEnabledDHCP;
        AutoConfigIPSetup m_AutoCfgIp;
        /// <summary>
        /// Stored independently of m_AutoCfgIp; nothing here derives it from the range or checks
        /// the range's begin against its end.
        /// </summary>
        bool m_bIsValidAutoCfgIpRange;
        /// <summary>
        /// Two counts set separately; no rule here keeps the paired count at or below the known
        /// count.
        /// </summary>
        uint m_u32CntDevicesKnown;
        uint m_u32CntDevicesPaired;
        Defines.PacketFilter m_u32PacketFilter;

        #endregion

        #region Properties

        public uint AdapterID
        {
            get => m_u32AdapterID;
            set => m_u32AdapterID = value;
        }

        /// <summary>
        /// To change the adapter's address held in a DeviceInformation d: var a =
        /// d.AdapterInformation; var e = a.EthernetConfiguration; var ip = e.IpConfiguration;
        /// ip.Address = newAddr; e.IpConfiguration = ip; a.EthernetConfiguration = e;
        /// d.AdapterInformation = a; skipping any write-back silently discards the edit.
        /// </summary>
        public EthernetConfiguration EthernetConfiguration
        {
            get => m_Ethcfg;
            set => m_Ethcfg = value;
        }

        public bool EnabledDHCP
        {
            get => m_bIsEnabledDHCP;
            set => m_bIsEnabledDHCP = value;
        }

        public AutoConfigIPSetup AutoConfigIPSetup
        {
            get => m_AutoCfgIp;
            set => m_AutoCfgIp = value;
        }

        public bool ValidAutoConfigIpRange
        {
            get => m_bIsValidAutoCfgIpRange;
            set => m_bIsValidAutoCfgIpRange = value;
        }

        public uint CntDevicesKnown
        {
            get => m_u32CntDevicesKnown;
            set => m_u32CntDevicesKnown = value;
        }

        public uint CntDevicesPaired
        {
            get => m_u32CntDevicesPaired;
            set => m_u32CntDevicesPaired = value;
        }

        public Defines.PacketFilter PacketFilter
        {
            get => m_u32PacketFilter;
            set => m_u32PacketFilter = value;
        }

        #endregion

        #region Methods

        #endregion
    }

    public struct EthernetConfiguration
    {
        #region Constructors & Destructors

        #endregion

        #region Fields

        IpConfiguration m_Ipcfg;
        MacAddr m_Mac;

        #endregion

        #region Properties

        public IpConfiguration IpConfiguration
        {
            get => m_Ipcfg;
            set => m_Ipcfg = value;
        }

        public MacAddr MacAddress
        {
            get => m_Mac;
            set => m_Mac = value;
        }

        #endregion

        #region Methods

        #endregion
    }

    /// <summary>
    /// Address and subnet mask pair; each is an IPAddress reference, null by default, and the mask
    /// is checked neither against the address nor for a matching address family.
    /// </summary>
    public struct IpConfiguration
    {
        #region Constructors & Destructors

        #endregion

        #region Fields

        IPAddress m_IpAddress;
        IPAddress m_IpSubnetmask;

        #endregion

        #region Properties

        public IPAddress Address
        {
            get => m_IpAddress;
            set => m_IpAddress = value;
        }

        public IPAddress Subnetmask
        {
            get => m_IpSubnetmask;
            set => m_IpSubnetmask = value;
        }

        #endregion

        #region Methods

        #endregion
    }

    /// <summary>
    /// Begin and end of a range, with no check that begin precedes end or that both share an
    /// address family.
    /// </summary>
    public struct AutoConfigIPSetup
    {
        #region Constructors & Destructors

        #endregion

        #region Fields

        IPAddress m_IpAutoCfgIpRangeBegin;
        IPAddress m_IpAutoCfgIpRangeEnd;

        #endregion

        #region Properties

        public IPAddress AddressRangeBegin
        {
            get => m_IpAutoCfgIpRangeBegin;
            set => m_IpAutoCfgIpRangeBegin = value;
        }

        public IPAddress AddressRangeEnd
        {
            get => m_IpAutoCfgIpRangeEnd;
            set => m_IpAutoCfgIpRangeEnd = value;
        }

        #endregion

        #region Methods

        #endregion
    }
}
