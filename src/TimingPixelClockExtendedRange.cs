/*
 * Turns the camera's extended pixel-clock range on or off and reads its current mode, default mode
 * and support. It works through Interface.DeviceFeature.Func with the base class's camera handle.
 * Modes go to and from native code as 32-bit ints cast from and to Defines.ExtendedRangeMode.
 */
using System;
using System.Runtime.InteropServices;

namespace uEye
{
    public class TimingPixelClockExtendedRange : IBaseSubCamera
    {
        public TimingPixelClockExtendedRange(Camera camParent) : base(camParent)
        { }

        internal TimingPixelClockExtendedRange() : base()
        { }


        #region " Extended Range Mode "

        public unsafe Defines.Status Set(Defines.ExtendedRangeMode mode)
        {
            uint cmd = (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_SET_EXTENDED_PIXELCLOCK_RANGE_ENABLE;
            // The mode is converted to an int local, so the native side receives a 4-byte value
            // through its address.
            int value = (int)mode;
            uint sizeOfParam = (uint)Marshal.SizeOf(value);
            return (Defines.Status)Interface.DeviceFeature.Func(m_CameraHandle, cmd, &value, sizeOfParam);
        }

        public unsafe Defines.Status Get(out Defines.ExtendedRangeMode mode)
        {
            Defines.Status status = Defines.Status.Success;

            uint cmd = (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_EXTENDED_PIXELCLOCK_RANGE_ENABLE;
            int value = 0;
            uint sizeOfParam = (uint)Marshal.SizeOf(value);
            status = (Defines.Status)Interface.DeviceFeature.Func(m_CameraHandle, cmd, &value, sizeOfParam);
            // On failure the mode is forced to enum value 0 rather than whatever the buffer held.
            mode = (Defines.ExtendedRangeMode)(status == Defines.Status.Success ? value : 0);

            return status;
        }

        public unsafe Defines.Status GetDefault(out Defines.ExtendedRangeMode mode)
        {
            Defines.Status status = Defines.Status.Success;

            uint cmd = (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_EXTENDED_PIXELCLOCK_RANGE_ENABLE_DEFAULT;
            int value = 0;
            uint sizeOfParam = (uint)Marshal.SizeOf(value);
            status = (Defines.Status)Interface.DeviceFeature.Func(m_CameraHandle, cmd, &value, sizeOfParam);
            // As in Get, a failed default query yields mode 0.
            mode = (Defines.ExtendedRangeMode)(status == Defines.Status.Success ? value : 0);

            return status;
        }

        public unsafe Defines.Status GetSupported(out bool supported)
        {
            Defines.Status status = Defines.Status.Success;
            uint nSupportedCaps = 0;

            status = (Defines.Status)Interface.DeviceFeature.Func(m_CameraHandle, (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_SUPPORTED_FEATURES, &nSupportedCaps, (uint)Marshal.SizeOf(nSupportedCaps));
            // Support is reported only when the call succeeds and every bit of the extended
            // pixel-clock capability is set in the feature mask.
            supported = (status == Defines.Status.Success && (nSupportedCaps & (uint)Interface.DeviceFeature.Caps.IS_DEVICE_FEATURE_CAP_EXTENDED_PIXELCLOCK_RANGE) == (uint)Interface.DeviceFeature.Caps.IS_DEVICE_FEATURE_CAP_EXTENDED_PIXELCLOCK_RANGE);

            return status;
        }

        public bool Supported
        {
            get
            {
                // The status is dropped, so a failed query reads as false.
                bool bSupported;
                GetSupported(out bSupported);
                return bSupported;
            }
        }

        #endregion
    }
}
