/*
 * Groups a camera's GPIO, LED, flash and PWM sub-objects under one object; both constructors
 * create all four together, and the public one hands each the same parent camera.
 */
namespace uEye
{
    public class IO : IBaseSubCamera
    {
        #region Construction

        private IOGpio m_GPIO;
        private IOLed m_LED;
        private IOFlash m_Flash;
        private IOPwm m_PWM;

        /// <summary>
        /// Without a parent, each sub-object comes from its own parameterless constructor, matching
        /// the parameterless base call.
        /// </summary>
        internal IO()
            : base()
        {
            this.m_GPIO = new IOGpio();
            this.m_LED  = new IOLed();
            this.m_Flash = new IOFlash();
            this.m_PWM = new IOPwm();
        }

        public IO(Camera camParent)
            : base(camParent)
        {
            this.m_GPIO = new IOGpio(camParent);
            this.m_LED = new IOLed(camParent);
            this.m_Flash = new IOFlash(camParent);
            this.m_PWM = new IOPwm(camParent);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Setters swap a sub-object outright, and nothing here checks that the new one has this
        /// object's parent.
        /// </summary>
        public IOGpio Gpio
        {
            get { return m_GPIO; }
            set { m_GPIO = value; }
        }
        public IOLed Led
        {
            get { return m_LED; }
            set { m_LED = value; }
        }
        public IOFlash Flash
        {
            get { return m_Flash; }
            set { m_Flash = value; }
        }
        public IOPwm Pwm
        {
            get { return m_PWM; }
            set { m_PWM = value; }
        }
        #endregion
    }
}
