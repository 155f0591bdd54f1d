/*
 * Turns a device-feature flag on or off and reads it back through the DeviceFeature native
 * interface, not the Lut interface; per the command names, the flag allows raw data together with
 * a LUT. The Enabled property wraps GetEnable and SetEnable and drops their status codes.
 */
using System;
using System.Runtime.InteropServices;

namespace uEye
{
    public class LutRaw : IBaseSubCamera
    {

        public LutRaw(Camera camParent) : base(camParent) { }
        internal LutRaw() { }

        public bool Enabled
        {
            get
            {
                bool value;
                // The status is ignored, so a failed read shows up as false, the same as a
                // disabled flag.
                GetEnable(out value);
                return value;
            }
            set
            {
                // Callers who need the outcome of the write call SetEnable directly.
                SetEnable(value);
            }
        }

        public Defines.Status SetEnable(bool enable)
        {
            unsafe {
                // The SET command writes and the GET command reads the device flag; both pass a
                // 4-byte uint.
                uint _nCommand = (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_SET_ALLOW_RAW_WITH_LUT;
                uint _nData = 0;
                // Convert.ToUInt32 turns true into 1 and false into 0.
                _nData = System.Convert.ToUInt32(enable);
                uint _nSizeofData = System.Convert.ToUInt32(Marshal.SizeOf(_nData));
                return (Defines.Status)Interface.DeviceFeature.Func(this.m_CameraHandle, _nCommand, &_nData, _nSizeofData);
            }
        }

        public Defines.Status GetEnable(out bool enable)
        {
            Defines.Status status = Defines.Status.Success;
            unsafe
            {
                uint _nCommand = (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_ALLOW_RAW_WITH_LUT;
                uint _nData = 0;
                status = (Defines.Status)Interface.DeviceFeature.Func(this.m_CameraHandle, _nCommand, &_nData, (uint)Marshal.SizeOf(_nData));
                // Only an exact 1 counts as enabled; any other value, or a failed call, gives
                // false.
                enable = ((status == Defines.Status.Success) && _nData == 1) ? true : false;
            }
            return status;
        }
    }
}
