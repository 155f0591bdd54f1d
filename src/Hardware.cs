/*
 * Groups four camera sub-objects (Scaled, Factor, ConvertScaledToFactor, Boost), each built from
 * the same parent camera, and reports which hardware gains the sensor supports. The public
 * constructor passes the camera to every sub-object. The internal parameterless constructor
 * creates them without one. GetSupported reads the sensor information and copies its gain flags
 * into four booleans.
 */
namespace uEye
{
    /// <summary>
    /// Summary description for Hardware.
    /// </summary>
    public class Hardware : IBaseSubCamera
    {
        #region Variables
        private Scaled m_Scaled;
        private Factor m_Factor;
        private ConvertScaledToFactor m_ConvertScaledToFactor;
        private Boost m_Boost;
        #endregion

        #region Constructor / Destructor
        /// <summary>
        /// Constructor of the Hardware class.
        /// </summary>
        /// <param name="camParent">Instance of the Camera class.</param>
        public Hardware(Camera camParent)
            : base(camParent)
        {
            // All four sub-objects receive the same parent, so they act on one camera.
            m_Scaled = new Scaled(camParent);
            m_Factor = new Factor(camParent);
            m_ConvertScaledToFactor = new ConvertScaledToFactor(camParent);
            m_Boost = new Boost(camParent);
        }

        internal  Hardware ()
        {
            // No camera is passed here; if the base leaves no parent set, GetSupported returns
            // NoSuccess.
            m_Scaled = new Scaled();
            m_Factor = new Factor();
            m_ConvertScaledToFactor = new ConvertScaledToFactor();
            m_Boost = new Boost();
        }
        #endregion

        #region Properties
        public Scaled Scaled
        {
            get
            {
                return m_Scaled;
            }
            set
            {
                // The property setters store any value, including null, without checking which
                // camera it belongs to.
                m_Scaled = value;
            }
        }

        public Factor Factor
        {
            get
            {
                return m_Factor;
            }
            set
            {
                m_Factor = value;
            }
        }

        public ConvertScaledToFactor ConvertScaledToFactor
        {
            get
            {
                return m_ConvertScaledToFactor;
            }
            set
            {
                m_ConvertScaledToFactor = value;
            }
        }

        public Boost Boost
        {
            get
            {
                return m_Boost;
            }
            set
            {
                m_Boost = value;
            }
        }
        #endregion

        #region Public Functions

        /// <summary>
        /// Gets the supported hardware gains
        /// </summary>
        /// <param name="bMasterGain">Indicates the availability of a master gain.</param>
        /// <param name="bRed">Indicates the availability of separate red gain.</param>
        /// <param name="bGreen">Indicates the availability of separate green gain.</param>
        /// <param name="bBlue">Indicates the availability of separate blue gain.</param>
        /// <returns></returns>
        public uEye.Defines.Status GetSupported (out bool bMasterGain, out bool bRed, out bool bGreen, out bool bBlue)
        {
            Defines.Status nRet = Defines.Status.Success;
            // The outputs are cleared first, so every failure path returns all four as false.
            bMasterGain = bRed = bGreen = bBlue = false;

            if (m_CamParent != null)
            {
                Types.SensorInfo SensorInfo;
                // A new Information object is created on each call and is not kept.
                Information ci = new Information(m_CamParent);

                nRet = ci.GetSensorInfo(out SensorInfo);
                // The flags are copied only when the sensor query succeeds; otherwise its status
                // is returned and the flags stay false.
                if (Defines.Status.Success == nRet)
                {
                    bMasterGain = SensorInfo.MasterGain;
                    bRed = SensorInfo.RedGain;
                    bGreen = SensorInfo.GreenGain;
                    bBlue = SensorInfo.BlueGain;
                }
            }
            else
            {
                nRet = Defines.Status.NoSuccess;
            }

            return nRet;
        }

        #endregion
    }
}
