/*
 * Wraps the device-feature call for a camera's external interface. It reads the configured
 * interface type, checks whether sending external interface data is supported, and reads the set
 * of supported interface types. Each of the three methods fills a local buffer through
 * Interface.DeviceFeature.Func, using the handle inherited from IBaseSubCamera and the buffer's
 * marshalled size. Each returns the call's status cast to Defines.Status.
 */
using System;
namespace uEye
{
    public class DeviceFeatureExternalInterface : IBaseSubCamera
    {
        public DeviceFeatureExternalInterface(Camera camParent) : base(camParent)
        {
        }

        internal DeviceFeatureExternalInterface()
        {
        }

        public bool Supported
        {
            get
            {
                // The status is discarded, and a failed query leaves supported at false, so
                // Supported cannot tell a failure from an absent feature.
                GetSupported(out bool supported);
                return supported;
            }
        }

        public Defines.Status Get(out Defines.ExternalInterfaceType interfaceType)
        {
            var status = Defines.Status.Success;
            var configuration = new Interface.DeviceFeature.Types.IS_EXTERNAL_INTERFACE_CONFIGURATION();

            var sizeSet = (uint)System.Runtime.InteropServices.Marshal.SizeOf(configuration);
            status = (Defines.Status)Interface.DeviceFeature.Func(m_CameraHandle, (uint)(Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_EXTERNAL_INTERFACE), ref configuration, sizeSet);

            // Only wInterfaceType is read from the filled structure; on any status other than
            // Success the output is None, whatever the buffer holds.
            interfaceType = (Defines.ExternalInterfaceType)(status == Defines.Status.Success ? configuration.wInterfaceType : (int)Defines.ExternalInterfaceType.None);

            return status;
        }

        public Defines.Status GetSupported(out bool supported)
        {
            var status = Defines.Status.Success;
            supported = false;
            uint uFeatureCaps = 0;

            var sizeSet = (uint)System.Runtime.InteropServices.Marshal.SizeOf(uFeatureCaps);
            status = (Defines.Status)Interface.DeviceFeature.Func(m_CameraHandle, (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_SUPPORTED_FEATURES, ref uFeatureCaps, sizeSet);
            // This is true only when the call succeeded and the SEND_EXTERNAL_INTERFACE_DATA flag
            // is set in the returned word; other flags are ignored.
            supported = (status == Defines.Status.Success) && ((uFeatureCaps & (uint)Interface.DeviceFeature.Caps.IS_DEVICE_FEATURE_CAP_SEND_EXTERNAL_INTERFACE_DATA) == (uint)Interface.DeviceFeature.Caps.IS_DEVICE_FEATURE_CAP_SEND_EXTERNAL_INTERFACE_DATA);

            return status;
        }

        public Defines.Status GetSupported(out Defines.ExternalInterfaceType supported)
        {
            var status = Defines.Status.Success;
            supported = Defines.ExternalInterfaceType.None;
            uint uFeatureCaps = 0;

            var sizeSet = (uint)System.Runtime.InteropServices.Marshal.SizeOf<uint>(uFeatureCaps);
            status = (Defines.Status)Interface.DeviceFeature.Func(m_CameraHandle, (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_SUPPORTED_EXTERNAL_INTERFACES, ref uFeatureCaps, sizeSet);

            // The returned word is cast without masking, so every bit the device reports passes
            // into the enum; on failure the output is None.
            supported = (Defines.ExternalInterfaceType)((status == Defines.Status.Success) ? uFeatureCaps : (uint)Defines.ExternalInterfaceType.None);

            return status;
        }
    }
}
