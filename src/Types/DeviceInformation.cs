/*
 * Models device details as two small structs, one for heartbeat values and one for control values,
 * nested inside a DeviceInformation struct. Because all three are value types, reading
 * info.DeviceInfoHeartbeat yields a copy, so changing a nested field means reading the inner
 * struct, modifying it and assigning it back; writing info.DeviceInfoHeartbeat.Temperature
 * directly does not compile.
 */
using System;

namespace uEye.Types
{
    public struct DeviceInfoHeartbeat
    {
        public int Temperature
        {
            set
            {
                m_s32Temperature = value;
            }
            get
            {
                return m_s32Temperature;
            }
        }


        public int LinkSpeed_Mb
        {
            set
            {
                m_s32LinkSpeed_Mb = value;
            }
            get
            {
                return m_s32LinkSpeed_Mb;
            }
        }


        public int ComportOffset
        {
            set
            {
                m_s32ComportOffset = value;
            }
            get
            {
                return m_s32ComportOffset;
            }
        }

        /// <summary>
        /// System.Version is a class, so this is null on a default instance while the int fields
        /// start at 0.
        /// </summary>
        public Version RuntimeFirmwareVersion
        {
            set
            {
                m_VersionFirmwareRuntime = value;
            }
            get
            {
                return m_VersionFirmwareRuntime;
            }
        }

        private int m_s32Temperature;
        private int m_s32LinkSpeed_Mb;
        private int m_s32ComportOffset;

        private Version m_VersionFirmwareRuntime;
    }

    public struct DeviceInfoControl
    {
        public int DeviceID
        {
            set
            {
                m_s32DeviceID = value;
            }
            get
            {
                return m_s32DeviceID;
            }
        }
        private int m_s32DeviceID;
    }

    public struct DeviceInformation
    {
        /// <summary>
        /// The setter replaces the whole heartbeat struct; there is no way to update one of its
        /// fields in place through this property.
        /// </summary>
        public DeviceInfoHeartbeat DeviceInfoHeartbeat
        {
            set
            {
                m_infoDeviceHeartbeat = value;
            }

            get
            {
                return m_infoDeviceHeartbeat;
            }
        }

        /// <summary>
        /// Same copy-in, copy-out behaviour as the heartbeat property above.
        /// </summary>
        public DeviceInfoControl DeviceInfoControl
        {
            set
            {
                m_infoDeviceControl = value;
            }

            get
            {
                return m_infoDeviceControl;
            }
        }

        private DeviceInfoHeartbeat m_infoDeviceHeartbeat;
        private DeviceInfoControl m_infoDeviceControl;
    }
}
