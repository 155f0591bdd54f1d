/*
 * Describes a sensor: its ID, name, color mode, maximum size, which gain channels it offers,
 * whether it has a global shutter, its pixel size and the Bayer pixel at the upper left. The
 * struct stores each value through a plain accessor; copies are independent except for MaxSize, a
 * Size<int> class reference shared between copies.
 */
namespace uEye.Types
{
    public struct SensorInfo
    {
        /// <summary>
        /// Typed as the Sensor enum; an enum field accepts any underlying value, including ones
        /// with no named member.
        /// </summary>
        public uEye.Defines.Sensor SensorID
        {
            set
            {
                m_s32SensorId = value;
            }
            get
            {
                return m_s32SensorId;
            }
        }

        public string SensorName
        {
            set
            {
                m_strSensorName = value;
            }
            get
            {
                return m_strSensorName;
            }
        }

        public uEye.Defines.SensorColorMode SensorColorMode
        {
            set
            {
                m_SensorColorMode = value;
            }
            get
            {
                return m_SensorColorMode;
            }
        }

        /// <summary>
        /// Null on a default instance, since Size&lt;int&gt; is a class.
        /// </summary>
        public Size<int> MaxSize
        {
            set
            {
                m_maxSize = value;
            }
            get
            {
                return m_maxSize;
            }
        }


        /// <summary>
        /// Each gain flag is independent; red, green and blue gain may be reported without master
        /// gain, or the reverse.
        /// </summary>
        public bool MasterGain
        {
            set
            {
                m_bMasterGain = value;
            }
            get
            {
                return m_bMasterGain;
            }
        }

        public bool RedGain
        {
            set
            {
                m_bRGain = value;
            }
            get
            {
                return m_bRGain;
            }
        }


        public bool GreenGain
        {
            set
            {
                m_bGGain = value;
            }
            get
            {
                return m_bGGain;
            }
        }


        public bool BlueGain
        {
            set
            {
                m_bBGain = value;
            }
            get
            {
                return m_bBGain;
            }
        }

        public bool GlobalShutter
        {
            set
            {
                m_bGlobShutter = value;
            }
            get
            {
                return m_bGlobShutter;
            }
        }

        /// <summary>
        /// Stored as a raw int with no unit conversion.
        /// </summary>
        public int PixelSize
        {
            set
            {
                m_s32PixelSize = value;
            }
            get
            {
                return m_s32PixelSize;
            }
        }

        /// <summary>
        /// The enum value is stored without checking it against SensorColorMode.
        /// </summary>
        public uEye.Defines.BayerPixel UpperLeftBayerPixel
        {
            set
            {
                m_BayerPixel = value;
            }
            get
            {
                return m_BayerPixel;
            }
        }

        private uEye.Defines.Sensor m_s32SensorId;
        private string m_strSensorName;
        private uEye.Defines.SensorColorMode m_SensorColorMode;
        private Size<int> m_maxSize;
        private bool m_bMasterGain;
        private bool m_bRGain;
        private bool m_bGGain;
        private bool m_bBGain;
        private bool m_bGlobShutter;
        private int m_s32PixelSize;
        private uEye.Defines.BayerPixel m_BayerPixel;
    }
}
