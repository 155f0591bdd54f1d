/*
 * Selects and reads the autofocus zone AOI preset through the same focus command call that
 * FocusZone uses. The preset is passed as a uint by address, together with its byte size. Get and
 * GetDefault return the call's Status, and they set the preset to the value read, or to 0 when the
 * call fails.
 */
namespace uEye
{
    using System.Runtime.InteropServices;
    using uEye;
    using uEye.Defines;
    using uEye.Interface;
    using uEye.Types;
    
    public class FocusZonePreset : IBaseSubCamera
    {
        #region Constructors

        public FocusZonePreset(Camera camParent) : base(camParent)
        {
        }

        internal FocusZonePreset() : base()
        {
        }

        #endregion

        #region Methods
        public unsafe Status Set(Defines.FocusZonePreset preset)
        {
            // The enum is cast to uint so the native side receives a fixed 4-byte value that
            // matches uiSize.
            uint uiPresetNum = (uint)preset;

            uint uiCommand = (uint)Interface.Focus.Command.FOC_CMD_SET_AUTOFOCUS_ZONE_AOI_PRESET;
            uint uiSize = (uint)Marshal.SizeOf(uiPresetNum);

            return (Status)Interface.Focus.Func(m_CameraHandle, uiCommand, &uiPresetNum, uiSize);
        }

        public unsafe Status Get(out Defines.FocusZonePreset preset)
        {
            Status nRet = Status.Success;

            uint uiPresetNum = 0;

            uint uiCommand = (uint)Interface.Focus.Command.FOC_CMD_GET_AUTOFOCUS_ZONE_AOI_PRESET;
            uint uiSize = (uint)Marshal.SizeOf(uiPresetNum);
            nRet = (Status)Interface.Focus.Func(m_CameraHandle, uiCommand, &uiPresetNum, uiSize);

            // Casting back to the enum accepts any number the camera returns, even one that has no
            // named member.
            preset = (nRet == Status.Success) ? (Defines.FocusZonePreset)uiPresetNum : 0;

            return nRet;
        }

        public unsafe Status GetDefault(out Defines.FocusZonePreset preset)
        {
            Status nRet = Status.Success;

            uint uiPresetNum = 0;

            uint uiCommand = (uint)Interface.Focus.Command.FOC_CMD_GET_AUTOFOCUS_ZONE_AOI_PRESET_DEFAULT;
            uint uiSize = (uint)Marshal.SizeOf(uiPresetNum);
            nRet = (Status)Interface.Focus.Func(m_CameraHandle, uiCommand, &uiPresetNum, uiSize);
          
            // Differs from Get only in the command code; on failure the preset is likewise set to
            // 0.
            preset  = (nRet == Status.Success) ? (Defines.FocusZonePreset)uiPresetNum : 0;

            return nRet;
        }
        
        #endregion
    } // end class
} // end namespace
