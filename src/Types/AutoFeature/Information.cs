/*
 * Plain value-type records that group auto-feature status: a brightness status, a per-channel and
 * an overall white balance status, and an Information struct that nests both alongside several
 * mode enums. None of the types has a constructor or any logic, so every field starts at its
 * default (zero, or the enum's zero value) until a setter writes it. Each nested member is a
 * struct returned by value, so changing a nested value means reading the outer copy, editing it
 * and assigning it back.
 */
namespace uEye.Types.AutoFeature
{
    /// <summary>
    /// Four integers with no checks; any int, including a negative one, is stored exactly as given.
    /// </summary>
    public struct BrightStatus
    {
        #region Constructors & Destructors

        #endregion

        #region Fields

        int m_s32Value;
        int m_s32Error;
        int m_s32Controller;
        int m_s32CtrlStatus;

        #endregion

        #region Properties

        public int Value
        {
            get => m_s32Value;
            set => m_s32Value = value;
        }

        public int Error
        {
            get => m_s32Error;
            set => m_s32Error = value;
        }

        public int Controller
        {
            get => m_s32Controller;
            set => m_s32Controller = value;
        }

        public int CtrlStatus
        {
            get => m_s32CtrlStatus;
            set => m_s32CtrlStatus = value;
        }

        #endregion

        #region Methods

        #endregion
    }

    /// <summary>
    /// One colour channel's status; WhitebalanceStatus keeps three independent copies of it, one
    /// per channel.
    /// </summary>
    public struct WhitebalanceChannelStatus
    {
        #region Constructors & Destructors

        #endregion

        #region Fields

        int m_s32Value;
        int m_s32Error;
        /// <summary>
        /// A default instance holds the enum value zero here, which need not match any named member
        /// of ControllerStatusMode.
        /// </summary>
        Defines.Whitebalance.ControllerStatusMode m_CtrlStatusMode;

        #endregion

        #region Properties

        public int Value
        {
            get => m_s32Value;
            set => m_s32Value = value;
        }

        public int Error
        {
            get => m_s32Error;
            set => m_s32Error = value;
        }

        public Defines.Whitebalance.ControllerStatusMode Status
        {
            get => m_CtrlStatusMode;
            set => m_CtrlStatusMode = value;
        }

        #endregion

        #region Methods

        #endregion
    }

    public struct WhitebalanceStatus
    {
        #region Constructors & Destructors

        #endregion

        #region Fields

        WhitebalanceChannelStatus m_RedChannel;
        WhitebalanceChannelStatus m_GreenChannel;
        WhitebalanceChannelStatus m_BlueChannel;
        int m_s32Controller;

        #endregion

        #region Properties

        /// <summary>
        /// The getter returns a copy, so status.RedChannel.Value = 5 does not compile because the
        /// result is not a variable; read the channel into a local, set Value, then assign
        /// RedChannel again.
        /// </summary>
        public WhitebalanceChannelStatus RedChannel
        {
            get => m_RedChannel;
            set => m_RedChannel = value;
        }

        public WhitebalanceChannelStatus GreenChannel
        {
            get => m_GreenChannel;
            set => m_GreenChannel = value;
        }

        public WhitebalanceChannelStatus BlueChannel
        {
            get => m_BlueChannel;
            set => m_BlueChannel = value;
        }

        public int Controller
        {
            get => m_s32Controller;
            set => m_s32Controller = value;
        }

        #endregion

        #region Methods

        #endregion
    }

    /// <summary>
    /// Aggregates capability modes and two status structs; copying an Information copies every
    /// nested struct, so two copies never share channel values.
    /// </summary>
    public struct Information
    {
        #region Constructors & Destructors

        #endregion

        #region Fields

        uEye.Defines.AutoAbilityMode m_AutoAbilityMode;
        uEye.Defines.Whitebalance.ShutterPhotomMode m_AShutterPhotomCapsMode;
        uEye.Defines.Whitebalance.GainPhotomMode m_AGainPhotomCapsMode;
        uEye.Defines.Whitebalance.AntiFlickerMode m_AAntiFlickerMode;
        uEye.Defines.Whitebalance.WhiteBalanceMode m_SensorWBMode;
        BrightStatus m_brightStatus;
        WhitebalanceStatus m_whitebalanceStatus;

        #endregion

        #region Properties

        public uEye.Defines.AutoAbilityMode AutoAbility
        {
            get => m_AutoAbilityMode;
            set => m_AutoAbilityMode = value;
        }

        public uEye.Defines.Whitebalance.ShutterPhotomMode AShutterPhotomMode
        {
            get => m_AShutterPhotomCapsMode;
            set => m_AShutterPhotomCapsMode = value;
        }

        public uEye.Defines.Whitebalance.GainPhotomMode AGainPhotomMode
        {
            get => m_AGainPhotomCapsMode;
            set => m_AGainPhotomCapsMode = value;
        }

        public uEye.Defines.Whitebalance.AntiFlickerMode AAntiFlickerMode
        {
            get => m_AAntiFlickerMode;
            set => m_AAntiFlickerMode = value;
        }

        public uEye.Defines.Whitebalance.WhiteBalanceMode SensorWhitebalanceMode
        {
            get => m_SensorWBMode;
            set => m_SensorWBMode = value;
        }

        /// <summary>
        /// Same copy rule as RedChannel: info.BrightStatus.Error = 1 is rejected by the compiler,
        /// so copy the whole BrightStatus, edit it and write it back.
        /// </summary>
        public BrightStatus BrightStatus
        {
            get => m_brightStatus;
            set => m_brightStatus = value;
        }

        public WhitebalanceStatus WhitebalanceStatus
        {
            get => m_whitebalanceStatus;
            set => m_whitebalanceStatus = value;
        }

        #endregion

        #region Methods

        #endregion
    }
}
