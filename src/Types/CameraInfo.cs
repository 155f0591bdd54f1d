/*
 * Carries identifying details of one camera as a value type whose properties only read and write
 * private fields. Being a struct, it is copied on assignment and when returned from a property, so
 * changes to a copy do not reach the original. A default instance has null strings,
 * DateTime.MinValue as its date and a board type of 0.
 */
using System;

namespace uEye.Types
{
    public struct CameraInfo
    {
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

        public string ID
        {
            set
            {
                m_strId = value;
            }
            get
            {
                return m_strId;
            }
        }

        public string Version
        {
            set
            {
                m_strVersion = value;
            }
            get
            {
                return m_strVersion;
            }
        }

        public DateTime Date
        {
            set
            {
                m_date = value;
            }
            get
            {
                return m_date;
            }
        }

        /// <summary>
        /// CameraID is a plain int, separate from the string ID above; setting one does not change
        /// the other.
        /// </summary>
        public int CameraID
        {
            set
            {
                m_s32CameraId = value;
            }
            get
            {
                return m_s32CameraId;
            }
        }

        public uEye.Defines.BoardType BoardType
        {
            set
            {
                m_boardType = value;
            }
            get
            {
                return m_boardType;
            }
        }

        private string m_strSerNo;
        private string m_strId;
        private string m_strVersion;
        private DateTime m_date;
        private int m_s32CameraId;
        private uEye.Defines.BoardType m_boardType;
    }
}
