using System;
using uEye.Interface;

namespace uEye
{
    /// <summary>
    /// The uEye cameras with auto focus features support three different algorithms that control the auto focus:
    ///  - an image sharpness algorithm, you may find a detailed description under FocusSharpnessAlgorithm
    ///  - a peak search algorithm, further information under FocusPeakSearchAlgorithm
    ///  - a time dependent search for a peak, further information under is_Focus()
    /// </summary>
    public class Focus : IBaseSubCamera
    {
        #region SubCommands

        /// <summary>
        /// Defines the Aoi.
        /// </summary>
        private FocusAoi m_Aoi;

        /// <summary>
        /// Gets or sets the Aoi.
        /// </summary>
        public FocusAoi Aoi
        {
            get 
            {
                return m_Aoi;
            }
            set 
            {
                m_Aoi = value;
            }
        }

        /// <summary>
        /// Defines the Auto.
        /// </summary>
        private FocusAuto m_Auto;

        /// <summary>
        /// Gets or sets the Auto.
        /// </summary>
        public FocusAuto Auto
        {
            get 
            {
                return m_Auto;
            }
            set 
            {
                m_Auto = value;
            }
        }

        /// <summary>
        /// Defines the Callback.
        /// </summary>
        private FocusCallback m_Callback;

        /// <summary>
        /// Gets or sets the Callback.
        /// </summary>
        public FocusCallback Callback
        {
            get 
            {
                return m_Callback;
            }
            set 
            {
                m_Callback = value;
            }
        }

        /// <summary>
        /// Defines the Hysteresis.
        /// </summary>
        private FocusHysteresis m_Hysteresis;

        /// <summary>
        /// Gets or sets the Hysteresis.
        /// </summary>
        public FocusHysteresis Hysteresis
        {
            get 
            {
                return m_Hysteresis;
            }
            set 
            {
                m_Hysteresis = value;
            }
        }

        /// <summary>
        /// Defines the LensResponseTime.
        /// </summary>
        private FocusLensResponseTime m_LensResponseTime;

        /// <summary>
        /// Gets or sets the LensResponseTime.
        /// </summary>
        public FocusLensResponseTime LensResponseTime
        {
            get 
            {
                return m_LensResponseTime;
            }
            set 
            {
                m_LensResponseTime = value;
            }
        }

        /// <summary>
        /// Defines the Limit.
        /// </summary>
        private FocusLimit m_Limit;

        /// <summary>
        /// Gets or sets the Limit.
        /// </summary>
        public FocusLimit Limit
        {
            get 
            {
                return m_Limit;
            }
            set 
            {
                m_Limit = value;
            }
        }

        /// <summary>
        /// Defines the Manual.
        /// </summary>
        private FocusManual m_Manual;

        /// <summary>
        /// Gets or sets the Manual.
        /// </summary>
        public FocusManual Manual
        {
            get 
            {
                return m_Manual;
            }
            set 
            {
                m_Manual = value;
            }
        }

        /// <summary>
        /// Defines the PeakSearchAlgorithm.
        /// </summary>
        private FocusPeakSearchAlgorithm m_PeakSearchAlgorithm;

        /// <summary>
        /// Gets or sets the PeakSearchAlgorithm.
        /// </summary>
        public FocusPeakSearchAlgorithm PeakSearchAlgorithm
        {
            get 
            {
                return m_PeakSearchAlgorithm;
            }
            set 
            {
                m_PeakSearchAlgorithm = value;
            }
        }

        /// <summary>
        /// Defines the SharpnessAlgorithm.
        /// </summary>
        private FocusSharpnessAlgorithm m_SharpnessAlgorithm;

        /// <summary>
        /// Gets or sets the SharpnessAlgorithm.
        /// </summary>
        public FocusSharpnessAlgorithm SharpnessAlgorithm
        {
            get 
            {
                return m_SharpnessAlgorithm;
            }
            set 
            {
                m_SharpnessAlgorithm = value;
            }
        }

        /// <summary>
        /// Defines the Zone.
        /// </summary>
        private FocusZone m_Zone;

        /// <summary>
        /// Gets or sets the Zone.
        /// </summary>
        public FocusZone Zone
        {
            get 
            {
                return m_Zone;
            }
            set 
            {
                m_Zone = value;
            }
        }

        #endregion SubCommands

        /// <summary>
        /// Initializes a new instance of the <see cref="Focus"/> class.
        /// </summary>
        /// <param name="camParent">Parent camera.</param>
        public Focus(Camera camParent) : base(camParent)
        {
            // Create the aoi member.
            m_Aoi = new FocusAoi(camParent);

            // Each sub-object is built with the same parent camera, so all share one camera
            // handle.
            m_Auto = new FocusAuto(camParent);

            // Create the callback member.
            m_Callback = new FocusCallback(camParent);

            // Create the hysteresis member.
            m_Hysteresis = new FocusHysteresis(camParent);

            // Create the lens response time member.
            m_LensResponseTime = new FocusLensResponseTime(camParent);

            // Create the limit member.
            m_Limit = new FocusLimit(camParent);

            // Create the manual member.
            m_Manual = new FocusManual(camParent);

            // Create the peak search algorithm member.
            m_PeakSearchAlgorithm = new FocusPeakSearchAlgorithm(camParent);

            // Create the sharpness algorithm member.
            m_SharpnessAlgorithm = new FocusSharpnessAlgorithm(camParent);

            // Create the zone detection member.
            m_Zone = new FocusZone(camParent);
        }

        /// <summary>
        /// Avoid accessing the empty constructor from inside the classes.
        /// </summary>
        internal Focus()
        {
            // Create the aoi member.
            m_Aoi = new FocusAoi();

            // This constructor leaves the sub-objects without a parent camera.
            m_Auto = new FocusAuto();

            // Create the callback member.
            m_Callback = new FocusCallback();

            // Create the hysteresis member.
            m_Hysteresis = new FocusHysteresis();

            // Create the lens response time member.
            m_LensResponseTime = new FocusLensResponseTime();

            // Create the limit member.
            m_Limit = new FocusLimit();

            // Create the manual member.
            m_Manual = new FocusManual();

            // Create the peak search algorithm member.
            m_PeakSearchAlgorithm = new FocusPeakSearchAlgorithm();

            // Create the sharpness algorithm member.
            m_SharpnessAlgorithm = new FocusSharpnessAlgorithm();

            // Create the zone detection member.
            m_Zone = new FocusZone();
        }

        /// <summary>
        /// Starts the time dependent search for a peak.
        /// </summary>
        /// <returns>The execution status code.</returns>
        public unsafe Defines.Status Trigger()
        {
            UInt32 Command = (UInt32)Interface.Focus.Command.FOC_CMD_SET_ENABLE_AUTOFOCUS_ONCE;
            return (Defines.Status)Interface.Focus.Func(m_CameraHandle, Command, null, 0);
        }

        /// <summary>
        /// Stops the time dependent search for a peak.
        /// </summary>
        /// <returns>The execution status code.</returns>
        public unsafe Defines.Status StopTrigger()
        {
            // Like Trigger, a bare command with a null pointer and size 0.
            UInt32 Command = (UInt32)Interface.Focus.Command.FOC_CMD_SET_DISABLE_AUTOFOCUS;
            return (Defines.Status)Interface.Focus.Func(m_CameraHandle, Command, null, 0);
        }
    }
}
