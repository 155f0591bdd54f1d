/*
 * Sets and reads the level-controlled trigger input mode of the parent camera through the generic
 * device-feature command function, passing a pointer to a uint and its size for each command. Set
 * and Get exchange the current mode, and GetDefault reads the default mode the same way.
 * GetSupported tests one capability bit in the device's supported-features mask. The getters
 * report mode 0 or false when the native call fails, and the Supported property wraps GetSupported
 * and discards its status.
 */
using System;
using System.Runtime.InteropServices;

using uEye.Defines;
using uEye.Types;
using uEye.Interface;

namespace uEye
{
    /* -------------------------------------------------------------------- */
    // Level controlled trigger
    /* -------------------------------------------------------------------- */
    public class TriggerLevelControlled : IBaseSubCamera
    {
        public TriggerLevelControlled( Camera camParent ) : base( camParent )
		{
        }

        internal TriggerLevelControlled()
        {
        }

        public unsafe Status Set( TriggerLevelControlledInputMode mode )
        {
            // The enum is widened to a stack uint so its address can be taken without fixed.
            uint nMode              = (uint)mode;
            uint nCommand           = (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_SET_LEVEL_CONTROLLED_TRIGGER_INPUT_MODE;
            uint sizeOfInputMode    = (uint)Marshal.SizeOf( nMode );

            return (Status)Interface.DeviceFeature.Func(	m_CameraHandle, 
											    nCommand, 
											    (void *)&nMode, sizeOfInputMode );
        }

        public unsafe Status Get( out TriggerLevelControlledInputMode mode )
        {
            Status status     = Status.Success;
            uint  input_mode    = 0;

            uint nCommand           = (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_LEVEL_CONTROLLED_TRIGGER_INPUT_MODE;
            uint sizeOfInputMode    = (uint)Marshal.SizeOf( input_mode );

            status = (Status)Interface.DeviceFeature.Func(m_CameraHandle, nCommand, (void *)&input_mode, sizeOfInputMode);

            // On failure the mode is forced to 0 instead of exposing whatever input_mode holds.
            mode = (TriggerLevelControlledInputMode)((status == Status.Success) ? input_mode : 0);

            return status;
        }

        public unsafe Status GetDefault(out TriggerLevelControlledInputMode mode )
        {
            Status status     = Status.Success;
            uint  input_mode    = 0;

            // Same exchange as Get, with the command for the default mode.
            uint nCommand           = (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_LEVEL_CONTROLLED_TRIGGER_INPUT_MODE_DEFAULT;
            uint sizeOfInputMode    = (uint)Marshal.SizeOf( input_mode );

            status = (Status)Interface.DeviceFeature.Func( m_CameraHandle, nCommand, (void *)&input_mode, sizeOfInputMode );

            mode = (TriggerLevelControlledInputMode)((status == Status.Success) ? input_mode : 0);

            return status;
        }

        public unsafe Status GetSupported( out bool supported )
        {
            Status status     = Status.Success;
            uint u32Value       = 0;

            // This command returns a bitmask of every supported device feature, not only this one.
            uint command        = (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_SUPPORTED_FEATURES;
            uint u32SizeOfValue = (uint)Marshal.SizeOf( u32Value );

            status = (Status)Interface.DeviceFeature.Func(	m_CameraHandle, 
											        command, 
											        (void*)&u32Value, u32SizeOfValue );

            // Masking and comparing with the same constant checks that all bits of the capability
            // are set; for example, if the capability were 0x4, a mask of 0x6 would give true and
            // 0x2 would give false.
            supported = (status == Status.Success) && ((u32Value & (uint)Interface.DeviceFeature.Caps.IS_DEVICE_FEATURE_CAP_LEVEL_CONTROLLED_TRIGGER) == (uint)Interface.DeviceFeature.Caps.IS_DEVICE_FEATURE_CAP_LEVEL_CONTROLLED_TRIGGER);

            return status;
        }

        /// <summary>
        /// Supported property
        /// </summary>
        public bool Supported
        {
            get
            {
                bool supported;
                // The status is dropped, so any failure reads as unsupported.
                GetSupported(out supported);
                return supported;
            }
        }

    }

}
