/*
 * Reads and sets the dual-exposure ratio through Interface.Exposure.Func, using the base class's
 * camera handle. Each call passes a command code, a pointer to a uint or range struct, and its
 * byte size. The value getters copy the native result to the out parameter only on success and
 * leave 0 otherwise. The capability check needs both a successful call and the dual-exposure bit.
 */
using System;
using System.Runtime.InteropServices;

namespace uEye
{
    public class TimingExposureDual : IBaseSubCamera
    {
        public TimingExposureDual(Camera camParent)
            : base(camParent)
        {
        }

        internal TimingExposureDual()
            : base()
        {
        }


        public unsafe Defines.Status Set(uint value)
        {
            return (Defines.Status)Interface.Exposure.Func(m_CameraHandle, (uint)Interface.Exposure.Command.IS_EXPOSURE_CMD_SET_DUAL_EXPOSURE_RATIO, &value, (uint)Marshal.SizeOf(value));
        }


        public unsafe Defines.Status Get(out uint value)
        {
            // A separate local receives the native value, so the out parameter changes from 0 only
            // after a Success status.
            uint u32Value = 0;
            value = 0;

            int ret = Interface.Exposure.Func(m_CameraHandle, (uint)Interface.Exposure.Command.IS_EXPOSURE_CMD_GET_DUAL_EXPOSURE_RATIO, &u32Value, (uint)Marshal.SizeOf(u32Value));
            if (ret == (int)Defines.Status.Success)
            {
                value = u32Value;
            }

            return (Defines.Status)ret;
        }


        public unsafe Defines.Status GetDefault(out uint value)
        {
            uint u32Value = 0;
            value = 0;

            int ret = Interface.Exposure.Func(m_CameraHandle, (uint)Interface.Exposure.Command.IS_EXPOSURE_CMD_GET_DUAL_EXPOSURE_RATIO_DEFAULT, &u32Value, (uint)Marshal.SizeOf(u32Value));
            if (ret == (int)Defines.Status.Success)
            {
                value = u32Value;
            }

            return (Defines.Status)ret;
        }


        public unsafe Defines.Status GetRange(out Types.Range<uint> range)
        {
            range = null;

            // The native range comes back in signed 32-bit fields of IS_RANGE_S32, and each field
            // is cast to uint. The range is filled whatever the status, so after a failure it
            // holds the struct's initial zeros unless the native side wrote them.
            Interface.Types.IS_RANGE_S32 rangeCmd = new Interface.Types.IS_RANGE_S32();

            int ret = Interface.Exposure.Func(m_CameraHandle, (uint)Interface.Exposure.Command.IS_EXPOSURE_CMD_GET_DUAL_EXPOSURE_RATIO_RANGE, &rangeCmd, (uint)Marshal.SizeOf(rangeCmd));

            range = new Types.Range<uint>();
            range.Minimum = (uint)rangeCmd.s32Min;
            range.Maximum = (uint)rangeCmd.s32Max;
            range.Increment = (uint)rangeCmd.s32Inc;

            return (Defines.Status)ret;
        }

        #region " Independent "

        public unsafe Defines.Status GetSupported(out bool supported)
        {
            Defines.Status ret = Defines.Status.Success;
            supported = false;
            uint u32SupportedCaps = 0;
            ret = (Defines.Status)Interface.Exposure.Func(m_CameraHandle, (uint)Interface.Exposure.Command.IS_EXPOSURE_CMD_GET_CAPS, &u32SupportedCaps, (uint)Marshal.SizeOf(u32SupportedCaps));
            // The equality test requires every bit of IS_EXPOSURE_CAP_DUAL_EXPOSURE to be set, and
            // a failed status forces false even if the mask was written.
            supported = (ret == Defines.Status.Success) && ((u32SupportedCaps & (uint)Interface.Exposure.Caps.IS_EXPOSURE_CAP_DUAL_EXPOSURE) == (uint)Interface.Exposure.Caps.IS_EXPOSURE_CAP_DUAL_EXPOSURE);

            return ret;
        }

        public bool Supported
        {
            get
            {
                // The property drops the status, so a failed query shows only as false.
                bool bSupported;
                GetSupported(out bSupported);
                return bSupported;
            }
        }

        #endregion
    }
}
