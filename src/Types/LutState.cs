/*
 * Two classes describe a lookup table: LutState records whether it is enabled, its mode, state and
 * bit depth, and LutSupportInfo records hardware and software support flags with their bit depths
 * and channel counts. Both are mutable property bags whose accessors only read and write fields,
 * and a new instance has every flag false and every number 0.
 */
namespace uEye.Types
{
    public class LutState
    {
        public bool Enabled { set { _bLutEnabled = value; } get { return _bLutEnabled; } }
        public uEye.Defines.LutMode Mode { set { _LutMode = value; } get { return _LutMode; } }
        /// <summary>
        /// The enum type is written fully qualified because inside this namespace the bare name
        /// LutState refers to this class.
        /// </summary>
        public uEye.Defines.LutState State { set { _LutState = value; } get { return _LutState; } }
        public int Bits { set { _s32Bits = value; } get { return _s32Bits; } }


        bool _bLutEnabled;
        uEye.Defines.LutMode _LutMode;
        uEye.Defines.LutState _LutState;
        int _s32Bits;
    }

    public class LutSupportInfo
    {
        public bool LutHardware { set { _bSupportLUTHardware = value; } get { return _bSupportLUTHardware; } }
        public bool LutSoftware { set { _bSupportLUTSoftware = value; } get { return _bSupportLUTSoftware; } }
        /// <summary>
        /// Hardware and software values are stored separately; nothing relates the bit or channel
        /// counts to the LutHardware or LutSoftware flags.
        /// </summary>
        public int BitsHardware { set { _s32BitsHardware = value; } get { return _s32BitsHardware; } }
        public int BitsSoftware { set { _s32BitsSoftware = value; } get { return _s32BitsSoftware; } }
        public int ChannelsHardware { set { _s32ChannelsHardware = value; } get { return _s32ChannelsHardware; } }
        public int ChannelsSoftware { set { _s32ChannelsSoftware = value; } get { return _s32ChannelsSoftware; } }

        bool _bSupportLUTHardware;
        bool _bSupportLUTSoftware;
        int _s32BitsHardware;
        int _s32BitsSoftware;
        int _s32ChannelsHardware;
        int _s32ChannelsSoftware;
    }
}
