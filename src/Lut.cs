using System;
using System.Runtime.InteropServices;

namespace uEye
{
    /// <summary>
    /// Camera sub-object for the lookup table. Every call goes through one native entry point that
    /// takes a command number, a pointer to a buffer and the buffer size in bytes; the returned int
    /// is cast to Defines.Status.
    /// </summary>
    public class Lut : IBaseSubCamera
    {
        private LutPreset m_Preset;
        private LutRaw _Raw;

        /// <summary>
        /// Both child objects are built with the same parent so they address the same camera
        /// handle.
        /// </summary>
        public Lut(Camera camParent) : base(camParent) {
            m_Preset = new LutPreset(camParent);
            _Raw = new LutRaw(camParent);
        }
        internal Lut() {
            m_Preset = new LutPreset();
            _Raw = new LutRaw();
        }

        public LutPreset Preset { get => m_Preset; set => m_Preset = value; }
        public LutRaw Raw { get => _Raw; set => _Raw = value; }

        /// <summary>
        /// Both accessors drop the status. A failed read returns false, and a failed write cannot
        /// be told apart from a successful one.
        /// </summary>
        public bool Enabled { 
            get { 
                bool value;
                GetEnable(out value);
                return value;
            } 
            set { 
                SetEnable(value);
            } 
        }

        public Defines.Status SetEnable(bool bEnable) {
            unsafe {
                uint _nCommand = (uint)Interface.Lut.Command.IS_LUT_CMD_SET_ENABLED;
                // A bool is sent as a 4-byte uint, 1 for true and 0 for false, since the size
                // passed is that of the uint.
                uint _Data = System.Convert.ToUInt32(bEnable);
                uint _nSizeofData = (uint)Marshal.SizeOf(_Data);
                return (Defines.Status)Interface.Lut.Func(m_CameraHandle, _nCommand, &_Data, _nSizeofData);
            }
        }

        public Defines.Status GetEnable(out bool bEnable) {
            Defines.Status status = Defines.Status.Success;
            Types.LutState _State;
            status = GetStateInfo(out _State);
            // Enable, mode and state are not read separately. All three come from one state query,
            // so each getter costs a full GetStateInfo call.
            bEnable = (status == Defines.Status.Success) ? _State.Enabled : default;
            return status;
        }

        public Defines.Status SetMode(Defines.LutMode mode) {
            unsafe {
                uint _nCommand = (uint)Interface.Lut.Command.IS_LUT_CMD_SET_MODE;
                uint _nData = (uint)mode;
                uint _nSize = (uint)Marshal.SizeOf(_nData);
                return (Defines.Status)Interface.Lut.Func(m_CameraHandle, _nCommand, &_nData, _nSize);
            }
        }

        public Defines.Status GetMode(out Defines.LutMode mode) {
            Defines.Status status = Defines.Status.Success;
            Types.LutState _state;
            status = GetStateInfo(out _state);
            mode = (status == Defines.Status.Success) ? _state.Mode : default;
            return status;
        }

        /// <summary>
        /// Gets the current status of the LUT
        /// </summary>
        /// <param name="state">The current state of the LUT</param>
        /// <returns>Success if the method succeded. Otherwise, a corresponding error code</returns>
        public Defines.Status GetState(out Defines.LutState state) {
            Defines.Status status = Defines.Status.Success;
            Types.LutState _state;
            status = GetStateInfo(out _state);
            state = (status == Defines.Status.Success) ? _state.State : default;
            return status;
        }

        /// <summary>
        /// Gets information about the supported LUT implementations
        /// </summary>
        /// <param name="supportInfo">Supported feature details</param>
        /// <returns>Success if the method succeded. Otherwise, a corresponding error code</returns>
        public Defines.Status GetSupportedInfo(out Types.LutSupportInfo supportInfo) {
            supportInfo = null;
            unsafe {
                // The command fills the support structure; the size tells the native side how many
                // bytes it may write.
                uint _nCommand = (uint)Interface.Lut.Command.IS_LUT_CMD_GET_SUPPORT_INFO;
                Interface.Lut.Types.IS_LUT_SUPPORT_INFO _SupportInfo = new Interface.Lut.Types.IS_LUT_SUPPORT_INFO();
                uint _nSizeOfSupportInfo = (uint)Marshal.SizeOf(_SupportInfo);
                int _iResult = Interface.Lut.Func(m_CameraHandle, _nCommand, &_SupportInfo, _nSizeOfSupportInfo);
                if ((Defines.Status)_iResult == Defines.Status.Success) {
                    supportInfo = new Types.LutSupportInfo();
                    // Flags compare against 1, so any other nonzero value counts as unsupported.
                    supportInfo.LutSoftware = _SupportInfo.bSupportLUTSoftware == 1;
                    supportInfo.LutHardware = _SupportInfo.bSupportLUTHardware == 1;
                    supportInfo.BitsSoftware = _SupportInfo.nBitsSoftware;
                    supportInfo.BitsHardware = _SupportInfo.nBitsHardware;
                    supportInfo.ChannelsSoftware = _SupportInfo.nChannelsSoftware;
                    supportInfo.ChannelsHardware = _SupportInfo.nChannelsHardware;
                }
                return (Defines.Status)_iResult;
            }
        }

        /// <summary>
        /// Gets information about the current LUT state.
        /// </summary>
        /// <param name="stateInfo">Information about the current LUT implementation of the uEye API.</param>
        /// <returns>Success if the method succeded. Otherwise, a corresponding error code</returns>
        public Defines.Status GetStateInfo(out Types.LutState stateInfo) {
            // Stays null unless the native call succeeds; callers must check the status before
            // using it.
            stateInfo = null;
            unsafe {
                // The command reads enable flag, mode, state and bit depth in one structure.
                uint _nCommand = (uint)Interface.Lut.Command.IS_LUT_CMD_GET_STATE;
                Interface.Lut.Types.IS_LUT_STATE _State = new Interface.Lut.Types.IS_LUT_STATE();
                uint _nSizeOfState = (uint)Marshal.SizeOf(_State);
                int _iResult = Interface.Lut.Func(m_CameraHandle, _nCommand, &_State, _nSizeOfState);
                if ((Defines.Status)_iResult == Defines.Status.Success) {
                    stateInfo = new Types.LutState();
                    stateInfo.Enabled = _State.bLUTEnabled == 1;
                    stateInfo.Mode = (Defines.LutMode)_State.nLUTModeID;
                    stateInfo.State = (Defines.LutState)_State.nLUTStateID;
                    stateInfo.Bits = _State.nLUTBits;
                }
                return (Defines.Status)_iResult;
            }
        }

        /// <summary>
        /// Loads a LUT configuration file.
        /// </summary>
        /// <param name="lutFile">path of the LUT file</param>
        /// <returns>Success or the corresponding error code</returns>
        public Defines.Status Load(string lutFile) {
            unsafe {
                uint _nCommand = (uint)Interface.Lut.Command.IS_LUT_CMD_LOAD_FILE;
                // Size is 0 for a path argument; the native side reads the string up to its
                // terminator.
                uint _nSizeOfFilePath = 0;
                int _iResult;
                // Pinning keeps the managed string from moving during the native call. A null path
                // gives a null pointer. The pointer is to UTF-16 characters.
                fixed (char* c = lutFile) {
                    _iResult = Interface.Lut.Func(m_CameraHandle, _nCommand, c, _nSizeOfFilePath);
                }
                return (Defines.Status)_iResult;
            }
        }

        /// <summary>
        /// Saves a LUT configuration file.
        /// </summary>
        /// <param name="lutFile">path of the LUT file</param>
        /// <returns>Success or the corresponding error code</returns>
        public Defines.Status Save(string lutFile) {
            unsafe {
                uint _nCommand = (uint)Interface.Lut.Command.IS_LUT_CMD_SAVE_FILE;
                // Same path convention as Load: size 0, pinned UTF-16 string.
                uint _nSizeOfFilePath = 0;
                int _iResult;
                fixed (char* c = lutFile) {
                    _iResult = Interface.Lut.Func(m_CameraHandle, _nCommand, c, _nSizeOfFilePath);
                }
                return (Defines.Status)_iResult;
            }
        }

        public Defines.Status SetPreset(Defines.LutPreset preset) {
            Defines.Status status = Defines.Status.Success;
            unsafe {
                // One structure serves both commands. IS_LUT_CMD_GET_PRESET_LUT fills it for the
                // chosen preset ID and IS_LUT_CMD_SET_USER_LUT then applies it.
                Interface.Lut.Types.IS_LUT_CONFIGURATION_PRESET_64 _Preset = new Interface.Lut.Types.IS_LUT_CONFIGURATION_PRESET_64();
                _Preset.predefinedLutID = (int)preset;
                uint _Command = (uint)Interface.Lut.Command.IS_LUT_CMD_GET_PRESET_LUT;
                uint _SizeOfPreset = (uint)Marshal.SizeOf(_Preset);
                status = (Defines.Status)Interface.Lut.Func(m_CameraHandle, _Command, &_Preset, _SizeOfPreset);
                // Applying only follows a successful fill, so a failed fill leaves the current
                // table unchanged and its error is returned.
                if (status == Defines.Status.Success) {
                    _Command = (uint)Interface.Lut.Command.IS_LUT_CMD_SET_USER_LUT;
                    status = (Defines.Status)Interface.Lut.Func(m_CameraHandle, _Command, &_Preset, _SizeOfPreset);
                }
            }
            return status;
        }


    }
}
