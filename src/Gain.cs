/*
 * Groups the camera's hardware gain controls into a tree of objects. Gain holds a GainHardware,
 * which in turn holds objects for scaled gain, gain factors, scale-to-factor conversion and gain
 * boost, each built from the same constructor argument. The leaf classes call a native uEye API
 * function through a private ApiWrapper, which picks the 64-bit or 32-bit library by IntPtr.Size
 * and passes a command code with one value. GainFactor maps a native result of -1 to NoSuccess
 * with a zero output, while GainBoost and GainConvertScaledToFactor hand native results straight
 * to their outputs. Which channels exist is read from sensor information instead.
 */
namespace uEye
{
    using System;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using uEye;
    using uEye.Defines;
    using uEye.Interface;
    using uEye.Types;
    
    public class Gain : IBaseSubCamera
    {
        /// <summary>
        /// Created in each constructor from the same argument as this object; the public setter
        /// lets callers swap it.
        /// </summary>
        private GainHardware m_Hardware;
        /// <summary>
        /// Passes camParent both to the base and to the hardware helper, so the two share one
        /// camera.
        /// </summary>
        public Gain(Camera camParent) : base(camParent)
        {
            m_Hardware = new GainHardware(camParent);
        }

        /// <summary>
        /// Parameterless form that builds the hardware helper without a camera as well.
        /// </summary>
        internal Gain() : base()
        {
            m_Hardware = new GainHardware();
        }

        public GainHardware Hardware
        {
            get { return m_Hardware; }
            set { m_Hardware = value; }
        }
    }
    
    public class GainHardware : IBaseSubCamera
    {
        private GainHardwareScaled m_Scaled;
        private GainFactor m_Factor;
        /// <summary>
        /// The four helpers are created together in each constructor from the same argument, and
        /// each is exposed through a property with a setter.
        /// </summary>
        private GainConvertScaledToFactor m_ConvertScaledToFactor;
        private GainBoost m_Boost;

        public GainHardware(Camera camParent) : base(camParent)
        {
            m_Scaled = new GainHardwareScaled(camParent);
            m_Factor = new GainFactor(camParent);
            m_ConvertScaledToFactor = new GainConvertScaledToFactor(camParent);
            m_Boost = new GainBoost(camParent);
        }

        internal GainHardware() : base()
        {
            m_Scaled = new GainHardwareScaled();
            m_Factor = new GainFactor();
            m_ConvertScaledToFactor = new GainConvertScaledToFactor();
            m_Boost = new GainBoost();
        }

        public GainHardwareScaled Scaled
        {
            get { return m_Scaled; }
            set { m_Scaled = value; }
        }

        public GainFactor Factor
        {
            get { return m_Factor; }
            set { m_Factor = value; }
        }

        public GainConvertScaledToFactor ConvertScaledToFactor
        {
            get { return m_ConvertScaledToFactor; }
            set { m_ConvertScaledToFactor = value; }
        }
        
        public GainBoost Boost
        {
            get { return m_Boost; }
            set { m_Boost = value; }
        }

        /// <summary>
        /// Reports which gain channels the sensor offers by reading SensorInfo through a new
        /// Information object. All four flags start false and stay false unless that query
        /// succeeds.
        /// </summary>
        public Status GetSupported(out bool bMasterGain, out bool bRed, out bool bGreen, out bool bBlue)
        {
            Status status = Status.Success;
            bMasterGain = bRed = bGreen = bBlue = false;

            SensorInfo SensorInfo;

            // With no parent camera no query is made and NoSuccess is returned.
            if (m_CamParent != null)
            {
                Information CameraInfo = new Information(m_CamParent);
                status = CameraInfo.GetSensorInfo(out SensorInfo);
                if (status == Status.Success)
                {
                    bMasterGain = SensorInfo.MasterGain;
                    bRed        = SensorInfo.RedGain;
                    bGreen      = SensorInfo.GreenGain;
                    bBlue       = SensorInfo.BlueGain;
                }
            }
            else
            {
                status = Status.NoSuccess;
            }
            return status;
        }
    } // end class
    
    /// <summary>
    /// Switches gain boost and reads it through one native entry point, whose second argument
    /// selects the action: the on code, the off code, or one of two query codes.
    /// </summary>
    public class GainBoost : IBaseSubCamera
    {
        #region Constructors

        public GainBoost(Camera camParent) : base(camParent)
        {
        }

        internal GainBoost() : base()
        {
        }

        #endregion

        #region Methods

        public Status SetEnable(bool bEnable)
        {
            // The Boolean picks one of the two set codes, and the native result is cast straight
            // to Status.
            int Mode = bEnable ? (int)ApiWrapper.Command.SET_GAINBOOST_ON : (int)ApiWrapper.Command.SET_GAINBOOST_OFF;

            return (Status)ApiWrapper.GainBoost(m_CameraHandle, Mode);
        }

        public Status GetEnable(out bool bEnable)
        {
            int ret = 0;

            bEnable = false;

            // The state query's result is compared with the on code, so any other value, including
            // an error code, reads as disabled.
            if (ApiWrapper.GainBoost(m_CameraHandle, (int)ApiWrapper.Command.GET_GAINBOOST) == (int)ApiWrapper.Command.SET_GAINBOOST_ON)
            {
                bEnable = true;
            }

            return (Status)ret;
        }

        /// <summary>
        /// Both accessors discard the Status, so a failed read or write is not visible through this
        /// property.
        /// </summary>
        public bool Enabled
        {
            get {
                GetEnable(out bool enable);
                return enable;
            }
            set {
                SetEnable(value);
            }
        }

        public Status GetSupported(out bool bSupported)
        {
            int ret = 0;
            int sSupported = 0;

            sSupported = ApiWrapper.GainBoost(m_CameraHandle, (int)ApiWrapper.Command.GET_SUPPORTED_GAINBOOST);
            // Convert.ToBoolean treats any nonzero native result as supported.
            bSupported = System.Convert.ToBoolean(sSupported);

            return (Status)ret;
        }
        
        public bool Supported
        {
            get
            {
                GetSupported(out bool supported);
                return supported;
            }
        }
        #endregion

        #region Api Wrapper
        // class to invoke 32bit- and 64bit-dlls depending on the current os's architecture
        private class ApiWrapper
        {
            #region Internals

            [DllImport("ueye_api_64", CharSet = CharSet.Ansi, EntryPoint = "is_SetGainBoost", CallingConvention = CallingConvention.Cdecl)]
            extern static int GainBoost_64(System.Int32 s32Cam, System.Int32 s32Value);

            [DllImport("ueye_api", CharSet = CharSet.Ansi, EntryPoint = "is_SetGainBoost", CallingConvention = CallingConvention.Cdecl)]
            extern static int GainBoost_32(System.Int32 s32Cam, System.Int32 s32Value);

            #endregion
            #region External

            /// <summary>
            /// IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one, so each call goes to the
            /// library matching the process bitness. Both imports name the is_SetGainBoost entry
            /// with the Cdecl convention.
            /// </summary>
            public static int GainBoost(int s32Cam, int s32Value)
            {
                int ret = 0;
                if (IntPtr.Size == 8)
                {
                    // 64 bit
                    ret = GainBoost_64(s32Cam, s32Value);
                }
                else
                {
                    // 32 bit
                    ret = GainBoost_32(s32Cam, s32Value);
                }
                return ret;
            }
            #endregion
            

            #region Constants & Enums & Types
            /// <summary>
            /// The values are passed unchanged as the mode argument. The two query codes are
            /// distinct from the on and off codes, so one function can both set and report.
            /// </summary>
            public enum Command
            {
                GET_GAINBOOST = 0x8008,
                SET_GAINBOOST_ON = 1,
                SET_GAINBOOST_OFF = 0,
                GET_SUPPORTED_GAINBOOST = 2,

            }
            public class Types
            {
            }
           
            #endregion
        }
        #endregion
    } // end class
    
    /// <summary>
    /// Converts a scaled gain value for one channel into a factor by sending it with an inquire
    /// command. Each method stores the native result in s32Factor exactly as returned.
    /// </summary>
    public class GainConvertScaledToFactor : IBaseSubCamera
    {
        #region Constructors

        public GainConvertScaledToFactor(Camera camParent) : base(camParent)
        {
        }

        internal GainConvertScaledToFactor() : base()
        {
        }

        #endregion

        #region Methods


        /// <summary>
        /// For example, Master(50, out f) sends INQUIRE_MASTER_GAIN_FACTOR with 50 and puts
        /// whatever the native function returns into f.
        /// </summary>
        public Status Master(int s32Master, out int s32Factor)
        {
            int ret = 0;
            s32Factor = ApiWrapper.HardwareGainFactor(m_CameraHandle, (int)ApiWrapper.Command.INQUIRE_MASTER_GAIN_FACTOR, s32Master);
            return (Status)ret;
        }
        public Status Red(int s32Red, out int s32Factor)
        {

            int ret = 0;

            s32Factor = ApiWrapper.HardwareGainFactor(m_CameraHandle, (int)ApiWrapper.Command.INQUIRE_RED_GAIN_FACTOR, s32Red);

            return (Status)ret;
        }
        public Status Green(int s32Green, out int s32Factor)
        {

            int ret = 0;

            s32Factor = ApiWrapper.HardwareGainFactor(m_CameraHandle, (int)ApiWrapper.Command.INQUIRE_GREEN_GAIN_FACTOR, s32Green);

            return (Status)ret;
        }
        public Status Blue(int s32Blue, out int s32Factor)
        {

            int ret = 0;

            s32Factor = ApiWrapper.HardwareGainFactor(m_CameraHandle, (int)ApiWrapper.Command.INQUIRE_BLUE_GAIN_FACTOR, s32Blue);

            return (Status)ret;
        }
        #endregion
        #region Api Wrapper
        // class to invoke 32bit- and 64bit-dlls depending on the current os's architecture
        private class ApiWrapper
        {
            #region Internals

            [DllImport("ueye_api_64", CharSet = CharSet.Ansi, EntryPoint = "is_SetHWGainFactor", CallingConvention = CallingConvention.Cdecl)]
            extern static int HardwareGainFactor_64(System.Int32 s32Cam, System.Int32 s32Mode, System.Int32 s32Factor);

            [DllImport("ueye_api", CharSet = CharSet.Ansi, EntryPoint = "is_SetHWGainFactor", CallingConvention = CallingConvention.Cdecl)]
            extern static int HardwareGainFactor_32(System.Int32 s32Cam, System.Int32 s32Mode, System.Int32 s32Factor);

            #endregion

            /// <summary>
            /// Same bitness dispatch as in GainBoost, here for is_SetHWGainFactor with a mode and a
            /// value.
            /// </summary>
            public static int HardwareGainFactor(int s32Cam, int s32Mode, int s32Factor)
            {
                int ret = 0;
                if (IntPtr.Size == 8)
                {
                    // 64 bit
                    ret = HardwareGainFactor_64(s32Cam, s32Mode, s32Factor);
                }
                else
                {
                    // 32 bit
                    ret = HardwareGainFactor_32(s32Cam, s32Mode, s32Factor);
                }
                return ret;
            }
            #region Constants & Enums & Types
            /// <summary>
            /// The codes form four groups in master, red, green, blue order: get, set, default and
            /// inquire. This class uses only the inquire group.
            /// </summary>
            public enum Command
            {
                GET_MASTER_GAIN_FACTOR = 0x8000,
                GET_RED_GAIN_FACTOR = 0x8001,
                GET_GREEN_GAIN_FACTOR = 0x8002,
                GET_BLUE_GAIN_FACTOR = 0x8003,
                SET_MASTER_GAIN_FACTOR = 0x8004,
                SET_RED_GAIN_FACTOR = 0x8005,
                SET_GREEN_GAIN_FACTOR = 0x8006,
                SET_BLUE_GAIN_FACTOR = 0x8007,
                GET_DEFAULT_MASTER_GAIN_FACTOR = 0x8008,
                GET_DEFAULT_RED_GAIN_FACTOR = 0x8009,
                GET_DEFAULT_GREEN_GAIN_FACTOR = 0x800A,
                GET_DEFAULT_BLUE_GAIN_FACTOR = 0x800B,
                INQUIRE_MASTER_GAIN_FACTOR = 0x800C,
                INQUIRE_RED_GAIN_FACTOR = 0x800D,
                INQUIRE_GREEN_GAIN_FACTOR = 0x800E,
                INQUIRE_BLUE_GAIN_FACTOR = 0x800F,

            }
            public class Types
            {
            }
            #endregion
        }
        #endregion

    } // end class
    
    /// <summary>
    /// Reads, sets, defaults and converts gain factors for each channel through is_SetHWGainFactor.
    /// Every call passes a command and a value; a native result of -1 gives NoSuccess with a zero
    /// output, and any other result gives Success with that value as the output.
    /// </summary>
    public class GainFactor : IBaseSubCamera
    {
        #region Constructors

        public GainFactor(Camera camParent) : base(camParent)
        {
        }

        internal GainFactor() : base()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// The one-argument setters delegate to the two-argument overloads and drop the value
        /// handed back.
        /// </summary>
        public Status SetMaster(int s32Factor)
        {
            int s32FactorNew = 0;

            return this.SetMaster(s32Factor, out s32FactorNew);
        }

        public Status SetRed(int s32Factor)
        {
            int s32FactorNew = 0;

            return this.SetRed(s32Factor, out s32FactorNew);
        }

        public Status SetGreen(int s32Factor)
        {
            int s32FactorNew = 0;

            return this.SetGreen(s32Factor, out s32FactorNew);
        }

        public Status SetBlue(int s32Factor)
        {
            int s32FactorNew = 0;

            return this.SetBlue(s32Factor, out s32FactorNew);
        }

        public Status SetMaster(int s32Factor, out int s32FactorNew)
        {
            Status Status = Status.Success;

            // The native return value is handed back as s32FactorNew. Only -1 is treated as an
            // error, so any other value, even another negative one, counts as success.
            s32FactorNew = ApiWrapper.HardwareGainFactor(m_CameraHandle, (int)ApiWrapper.Command.SET_MASTER_GAIN_FACTOR, s32Factor);

            if (s32FactorNew == -1)
            {
                Status = Status.NoSuccess;
                s32FactorNew = 0;
            }

            return Status;
        }
        public Status SetRed(int s32Factor, out int s32FactorNew)
        {
            Status Status = Status.Success;


            // Same pattern as SetMaster with the red set code, and likewise for green and blue
            // below.
            s32FactorNew = ApiWrapper.HardwareGainFactor(m_CameraHandle, (int)ApiWrapper.Command.SET_RED_GAIN_FACTOR, s32Factor);

            if (s32FactorNew == -1)
            {
                Status = Status.NoSuccess;
                s32FactorNew = 0;
            }

            return Status;
        }
        public Status SetGreen(int s32Factor, out int s32FactorNew)
        {
            Status Status = Status.Success;


            s32FactorNew = ApiWrapper.HardwareGainFactor(m_CameraHandle, (int)ApiWrapper.Command.SET_GREEN_GAIN_FACTOR, s32Factor);

            if (s32FactorNew == -1)
            {
                Status = Status.NoSuccess;
                s32FactorNew = 0;
            }

            return Status;
        }
        public Status SetBlue(int s32Factor, out int s32FactorNew)
        {
            Status Status = Status.Success;


            s32FactorNew = ApiWrapper.HardwareGainFactor(m_CameraHandle, (int)ApiWrapper.Command.SET_BLUE_GAIN_FACTOR, s32Factor);

            if (s32FactorNew == -1)
            {
                Status = Status.NoSuccess;
                s32FactorNew = 0;
            }

            return Status;
        }

        public Status GetMaster(out int s32Factor)
        {
            Status Status = Status.Success;


            // Get commands carry no input, so 0 is passed as the value argument and the native
            // result is taken as the factor.
            s32Factor = ApiWrapper.HardwareGainFactor(m_CameraHandle, (int)ApiWrapper.Command.GET_MASTER_GAIN_FACTOR, 0);

            if (s32Factor == -1)
            {
                Status = Status.NoSuccess;
                s32Factor = 0;
            }

            return Status;
        }
        public Status GetRed(out int s32Factor)
        {
            Status Status = Status.Success;


            s32Factor = ApiWrapper.HardwareGainFactor(m_CameraHandle, (int)ApiWrapper.Command.GET_RED_GAIN_FACTOR, 0);

            if (s32Factor == -1)
            {
                Status = Status.NoSuccess;
                s32Factor = 0;
            }

            return Status;
        }
        public Status GetGreen(out int s32Factor)
        {
            Status Status = Status.Success;


            s32Factor = ApiWrapper.HardwareGainFactor(m_CameraHandle, (int)ApiWrapper.Command.GET_GREEN_GAIN_FACTOR, 0);

            if (s32Factor == -1)
            {
                Status = Status.NoSuccess;
                s32Factor = 0;
            }

            return Status;
        }
        public Status GetBlue(out int s32Factor)
        {
            Status Status = Status.Success;


            s32Factor = ApiWrapper.HardwareGainFactor(m_CameraHandle, (int)ApiWrapper.Command.GET_BLUE_GAIN_FACTOR, 0);

            if (s32Factor == -1)
            {
                Status = Status.NoSuccess;
                s32Factor = 0;
            }

            return Status;
        }

        public Status GetDefaultMaster(out int s32Factor)
        {
            Status Status = Status.Success;


            // Default queries also pass 0 and apply the same -1 check as the plain reads.
            s32Factor = ApiWrapper.HardwareGainFactor(m_CameraHandle, (int)ApiWrapper.Command.GET_DEFAULT_MASTER_GAIN_FACTOR, 0);

            if (s32Factor == -1)
            {
                Status = Status.NoSuccess;
                s32Factor = 0;
            }

            return Status;
        }
        public Status GetDefaultRed(out int s32Factor)
        {
            Status Status = Status.Success;


            s32Factor = ApiWrapper.HardwareGainFactor(m_CameraHandle, (int)ApiWrapper.Command.GET_DEFAULT_RED_GAIN_FACTOR, 0);

            if (s32Factor == -1)
            {
                Status = Status.NoSuccess;
                s32Factor = 0;
            }

            return Status;
        }
        public Status GetDefaultGreen(out int s32Factor)
        {
            Status Status = Status.Success;


            s32Factor = ApiWrapper.HardwareGainFactor(m_CameraHandle, (int)ApiWrapper.Command.GET_DEFAULT_GREEN_GAIN_FACTOR, 0);

            if (s32Factor == -1)
            {
                Status = Status.NoSuccess;
                s32Factor = 0;
            }

            return Status;
        }
        public Status GetDefaultBlue(out int s32Factor)
        {
            Status Status = Status.Success;


            s32Factor = ApiWrapper.HardwareGainFactor(m_CameraHandle, (int)ApiWrapper.Command.GET_DEFAULT_BLUE_GAIN_FACTOR, 0);

            if (s32Factor == -1)
            {
                Status = Status.NoSuccess;
                s32Factor = 0;
            }

            return Status;
        }

        public Status InquireMaster(int s32Factor, out int s32FactorConverted)
        {
            Status Status = Status.Success;


            // Inquire sends the given factor with the inquire code. For example,
            // InquireMaster(120, out c) returns the native result in c, or 0 with NoSuccess if
            // that result is -1.
            s32FactorConverted = ApiWrapper.HardwareGainFactor(m_CameraHandle, (int)ApiWrapper.Command.INQUIRE_MASTER_GAIN_FACTOR, s32Factor);

            if (s32FactorConverted == -1)
            {
                Status = Status.NoSuccess;
                s32FactorConverted = 0;
            }

            return Status;
        }
        public Status InquireRed(int s32Factor, out int s32FactorConverted)
        {
            Status Status = Status.Success;


            // Same as InquireMaster but with the red inquire code; green and blue below differ
            // likewise only in the code.
            s32FactorConverted = ApiWrapper.HardwareGainFactor(m_CameraHandle, (int)ApiWrapper.Command.INQUIRE_RED_GAIN_FACTOR, s32Factor);

            if (s32FactorConverted == -1)
            {
                Status = Status.NoSuccess;
                s32FactorConverted = 0;
            }

            return Status;
        }
        public Status InquireGreen(int s32Factor, out int s32FactorConverted)
        {
            Status Status = Status.Success;


            s32FactorConverted = ApiWrapper.HardwareGainFactor(m_CameraHandle, (int)ApiWrapper.Command.INQUIRE_GREEN_GAIN_FACTOR, s32Factor);

            if (s32FactorConverted == -1)
            {
                Status = Status.NoSuccess;
                s32FactorConverted = 0;
            }

            return Status;
        }
        public Status InquireBlue(int s32Factor, out int s32FactorConverted)
        {
            Status Status = Status.Success;


            s32FactorConverted = ApiWrapper.HardwareGainFactor(m_CameraHandle, (int)ApiWrapper.Command.INQUIRE_BLUE_GAIN_FACTOR, s32Factor);

            if (s32FactorConverted == -1)
            {
                Status = Status.NoSuccess;
                s32FactorConverted = 0;
            }

            return Status;
        }

        #endregion

        #region Api Wrapper
        // class to invoke 32bit- and 64bit-dlls depending on the current os's architecture
        private class ApiWrapper
        {
            #region Internals

            [DllImport("ueye_api_64", CharSet = CharSet.Ansi, EntryPoint = "is_SetHWGainFactor", CallingConvention = CallingConvention.Cdecl)]
            extern static int HardwareGainFactor_64(System.Int32 s32Cam, System.Int32 s32Mode, System.Int32 s32Factor);

            [DllImport("ueye_api", CharSet = CharSet.Ansi, EntryPoint = "is_SetHWGainFactor", CallingConvention = CallingConvention.Cdecl)]
            extern static int HardwareGainFactor_32(System.Int32 s32Cam, System.Int32 s32Mode, System.Int32 s32Factor);

            #endregion

            /// <summary>
            /// Each class keeps its own private copy of this dispatcher and command table. Both
            /// copies reach the same is_SetHWGainFactor entry, so their command values must stay
            /// equal to those in GainConvertScaledToFactor.
            /// </summary>
            public static int HardwareGainFactor(int s32Cam, int s32Mode, int s32Factor)
            {
                int ret = 0;
                if (IntPtr.Size == 8)
                {
                    // 64 bit
                    ret = HardwareGainFactor_64(s32Cam, s32Mode, s32Factor);
                }
                else
                {
                    // 32 bit
                    ret = HardwareGainFactor_32(s32Cam, s32Mode, s32Factor);
                }
                return ret;
            }
            #region Constants & Enums & Types
            /// <summary>
            /// The set, get, default and inquire groups all follow master, red, green, blue order,
            /// so the channel sits in the low two bits of each code.
            /// </summary>
            public enum Command
            {
                GET_MASTER_GAIN_FACTOR = 0x8000,
                GET_RED_GAIN_FACTOR = 0x8001,
                GET_GREEN_GAIN_FACTOR = 0x8002,
                GET_BLUE_GAIN_FACTOR = 0x8003,
                SET_MASTER_GAIN_FACTOR = 0x8004,
                SET_RED_GAIN_FACTOR = 0x8005,
                SET_GREEN_GAIN_FACTOR = 0x8006,
                SET_BLUE_GAIN_FACTOR = 0x8007,
                GET_DEFAULT_MASTER_GAIN_FACTOR = 0x8008,
                GET_DEFAULT_RED_GAIN_FACTOR = 0x8009,
                GET_DEFAULT_GREEN_GAIN_FACTOR = 0x800A,
                GET_DEFAULT_BLUE_GAIN_FACTOR = 0x800B,
                INQUIRE_MASTER_GAIN_FACTOR = 0x800C,
                INQUIRE_RED_GAIN_FACTOR = 0x800D,
                INQUIRE_GREEN_GAIN_FACTOR = 0x800E,
                INQUIRE_BLUE_GAIN_FACTOR = 0x800F,

            }
            public class Types
            {
            }
            #endregion
        }
        #endregion

    } // end class
} // end namespace
