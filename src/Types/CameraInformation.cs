/*
 * Describes one entry of a camera listing as a mutable struct of IDs, a serial number, a model
 * string, an in-use flag and a status value. Every property is a direct field accessor with no
 * checks, and as a value type each copy is independent, so editing a copy obtained from a property
 * or a List indexer does not change the stored element.
 */
namespace uEye.Types
{
    public struct CameraInformation
    {
        public int CameraID
        {
            set
            {
                m_s32CameraID = value;
            }
            get
            {
                return m_s32CameraID;
            }
        }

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

        public int SensorID
        {
            set
            {
                m_s32SensorID = value;
            }
            get
            {
                return m_s32SensorID;
            }
        }

        /// <summary>
        /// Backed by a bool field, so the value is only true or false whatever the field is called.
        /// </summary>
        public bool InUse
        {
            set
            {
                m_s64InUse = value;
            }
            get
            {
                return m_s64InUse;
            }
        }

        public string SerialNumber
        {
            set
            {
                m_strSerNo = value;
            }
            get
            {
                return m_strSerNo;
            }
        }

        public string Model
        {
            set
            {
                m_strModel = value;
            }
            get
            {
                return m_strModel;
            }
        }

        /// <summary>
        /// A 64-bit signed value passed through unchanged; a default instance reports 0 here, as it
        /// does for the three ID properties.
        /// </summary>
        public long Status
        {
            set
            {
                m_s64Status = value;
            }
            get
            {
                return m_s64Status;
            }
        }

        private int m_s32CameraID;
        private int m_s32DeviceID;
        private int m_s32SensorID;
        private bool m_s64InUse;
        private string m_strSerNo;
        private string m_strModel;
        private long m_s64Status;
    }
}
