/*
 * Reads, writes and queries support for the camera's black reference mode through
 * Interface.DeviceFeature.Func, each time passing the camera handle, a command, a pointer to a
 * local unsigned value and its size. Get and GetDefault fill the out mode only on Success and
 * leave it at Off otherwise. The two GetSupported overloads ask different things: one tests a bit
 * in the camera's feature mask, and the other returns the mask of supported modes. Supported wraps
 * the first and drops its status.
 */
namespace uEye
{
    using uEye.Defines;
    using System.Runtime.InteropServices;

    public class DeviceFeatureBlackReference : IBaseSubCamera
    {
        public DeviceFeatureBlackReference(Camera camParent)
            : base(camParent) { }

        /// <summary>
        ///  Empty Constructor for an API misuse
        /// </summary>
        internal DeviceFeatureBlackReference()
        { }

        public unsafe Status Set(BlackReferenceMode mode)
        {
            // The enum is widened to a local uint so its address can be passed; no range check
            // happens here, so the driver's status decides whether the mode is accepted.
            uint blackReferenceMode = (uint)mode;

            return (Status)Interface.DeviceFeature.Func(
                m_CameraHandle,
                (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_SET_BLACK_REFERENCE_MODE,
                &blackReferenceMode,
                (uint)Marshal.SizeOf(blackReferenceMode));
        }

        public unsafe Status Get(out BlackReferenceMode mode)
        {
            mode = BlackReferenceMode.Off;
            uint blackReferenceMode = 0;

            int retVal = Interface.DeviceFeature.Func(
                            m_CameraHandle,
                            (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_BLACK_REFERENCE_MODE,
                            &blackReferenceMode,
                            (uint)Marshal.SizeOf(blackReferenceMode));

            // Only a Success status copies the native value out; any other status leaves mode at
            // Off.
            if (retVal == (int)Status.Success)
            {
                mode = (BlackReferenceMode)blackReferenceMode;
            }

            return (Status)retVal;
        }

        public unsafe Status GetDefault(out BlackReferenceMode mode)
        {
            mode = BlackReferenceMode.Off;
            uint blackReferenceMode = 0;

            int retVal = Interface.DeviceFeature.Func(
                            m_CameraHandle,
                            (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_BLACK_REFERENCE_MODE_DEFAULT,
                            &blackReferenceMode,
                            (uint)Marshal.SizeOf(blackReferenceMode));

            if (retVal == (int)Status.Success)
            {
                mode = (BlackReferenceMode)blackReferenceMode;
            }

            return (Status)retVal;
        }

        public unsafe Status GetSupported(out bool supported)
        {
            Status retVal = Status.Success;
            supported = false;
            uint supportedInfo = 0;
            retVal = (Status)Interface.DeviceFeature.Func(
                m_CameraHandle,
                (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_SUPPORTED_FEATURES,
                &supportedInfo,
                (uint)Marshal.SizeOf(supportedInfo));

            // True only when the call succeeds and the capability bit is set. For example, a mask
            // holding that bit plus others gives true, while a failed call gives false whatever
            // supportedInfo holds.
            supported = ((int)retVal == (int)Status.Success) && ((supportedInfo & (uint)Interface.DeviceFeature.Caps.IS_DEVICE_FEATURE_CAP_BLACK_REFERENCE) == (uint)Interface.DeviceFeature.Caps.IS_DEVICE_FEATURE_CAP_BLACK_REFERENCE);

            return retVal;
        }

        public unsafe Status GetSupported(out BlackReferenceMode supported)
        {
            Status retVal = Status.Success;
            uint modes = 0;
            retVal = (Status)Interface.DeviceFeature.Func(
                m_CameraHandle,
                (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_SUPPORTED_BLACK_REFERENCE_MODES,
                &modes,
                (uint)Marshal.SizeOf(modes));

            // The value is a mask of modes cast to the enum, so it may combine several flags; on
            // failure it is 0.
            supported = (BlackReferenceMode)(retVal == Status.Success ?
                            modes : 0);

            return retVal;
        }

        public bool Supported
        {
            get
            {
                bool supported;
                // The status is discarded, so a failed query and an unsupported feature both read
                // as false.
                GetSupported(out supported);
                return supported;
            }
        }

    }
}
