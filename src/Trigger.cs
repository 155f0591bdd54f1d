namespace uEye
{
    /// <summary>
    /// Trigger.
    /// </summary>
    public class Trigger : IBaseSubCamera
    {
        private TriggerBurst m_BurstSize;
        private TriggerDelay m_Delay;
        private TriggerCounter m_Counter;
        private TriggerDebounce m_Debounce;
        private TriggerPrescaler _Prescaler;
        private TriggerLevelControlled _LevelControlled;

        /// <summary>
        /// Initializes a new instance of the <see cref="Trigger"/> class.
        /// </summary>
        /// <param name="camParent">The cam parent.</param>
        public Trigger(Camera camParent) : base(camParent)
        {
            // Each trigger sub-feature gets its own object bound to the same parent camera.
            m_BurstSize = new TriggerBurst(camParent);
            m_Delay = new TriggerDelay(camParent);
            m_Counter = new TriggerCounter(camParent);
            m_Debounce = new TriggerDebounce(camParent);
            _Prescaler = new TriggerPrescaler(camParent);
            _LevelControlled = new TriggerLevelControlled(camParent);
        }

        internal Trigger() : base()
        {
            m_BurstSize = new TriggerBurst();
            m_Delay = new TriggerDelay();
            m_Counter = new TriggerCounter();
            m_Debounce = new TriggerDebounce();
            _Prescaler = new TriggerPrescaler();
            _LevelControlled = new TriggerLevelControlled();
        }

        /// <summary>
        /// Gets or sets the burst.
        /// </summary>
        /// <value>The burst.</value>
        public TriggerBurst Burst
        {
            get
            {
                return m_BurstSize;
            }
            // The setter swaps the sub-object without any camera call; it does not change the
            // hardware.
            set
            {
                m_BurstSize = value;
            }
        }

        /// <summary>
        /// Gets or sets the delay.
        /// </summary>
        /// <value>The delay.</value>
        public TriggerDelay Delay
        {
            get
            {
                return m_Delay;
            }
            set
            {
                m_Delay = value;
            }
        }

        /// <summary>
        /// Gets or sets the counter.
        /// </summary>
        /// <value>The counter.</value>
        public TriggerCounter Counter
        {
            get
            {
                return m_Counter;
            }
            set
            {
                m_Counter = value;
            }
        }

        /// <summary>
        /// Gets or sets the debounce.
        /// </summary>
        /// <value>The debounce.</value>
        public TriggerDebounce Debounce
        {
            get
            {
                return m_Debounce;
            }
            set
            {
                m_Debounce = value;
            }
        }

        /// <summary>
        /// Gets or sets the prescaler.
        /// </summary>
        /// <value>The prescaler.</value>
        public TriggerPrescaler Prescaler
        {
            get
            {
                return _Prescaler;
            }
            set
            {
                _Prescaler = value;
            }
        }

        /// <summary>
        /// Gets or sets the Level controlled.
        /// </summary>
        /// <value>The Level controlled.</value>
        public TriggerLevelControlled LevelControlled
        {
            get
            {
                return _LevelControlled;
            }
            set
            {
                _LevelControlled = value;
            }
        }

        /// <summary>
        /// Sets the specified Trigger mode.
        /// </summary>
        /// <param name="mode">The mode.</param>
        public Defines.Status Set(Defines.TriggerMode mode)
        {
            return (Defines.Status)Interface.Trigger.SetExternalTrigger(m_CameraHandle, (int)mode);
        }

        /// <summary>
        /// Gets the specified Trigger mode.
        /// </summary>
        /// <param name="mode">The mode.</param>
        public Defines.Status Get(out Defines.TriggerMode mode)
        {
            int ret = 0;
            // The native function returns the mode itself, not a status, so the status here is
            // always Success even if the driver reported an error.
            mode = (Defines.TriggerMode)Interface.Trigger.SetExternalTrigger(m_CameraHandle, (int)Interface.Trigger.Command.IS_GET_EXTERNALTRIGGER);

            return (Defines.Status)ret;
        }

        /// <summary>
        /// Gets the status.
        /// </summary>
        /// <param name="s32Value">The s32 value.</param>
        public Defines.Status GetStatus(out int s32Value)
        {
            int ret = 0;
            // As with Get, the native return is the trigger status value, and the returned status
            // is always Success.
            s32Value = Interface.Trigger.SetExternalTrigger(m_CameraHandle, (int)Interface.Trigger.Command.IS_GET_TRIGGER_STATUS);

            return (Defines.Status)ret;
        }


        /// <summary>
        /// Gets the supported Trigger modes.
        /// </summary>
        /// <param name="mode">The mode.</param>
        public Defines.Status GetSupported(out Defines.TriggerMode mode)
        {
            int ret = 0;

            // The returned int is read as a set of supported trigger mode flags.
            ret = Interface.Trigger.SetExternalTrigger(m_CameraHandle, (int)( Interface.Trigger.Command.IS_GET_SUPPORTED_TRIGGER_MODE));
            mode = (Defines.TriggerMode)(ret);

            return uEye.Defines.Status.Success;
        }

        /// <summary>
        /// Forces the Trigger.
        /// </summary>
        public Defines.Status Force()
        {
            return (Defines.Status)Interface.Trigger.ForceTrigger(m_CameraHandle);
        }
    }
}
