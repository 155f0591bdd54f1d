/*
 * Controls long exposure: turning it on or off, reading whether it is on, reading its time range
 * and checking the camera's capability. Every method goes through Interface.Exposure.Func with the
 * base class's camera handle, passing a command code, a pointer to a value and that value's byte
 * size. The enable flag travels to and from native code as a 32-bit int, with 1 meaning enabled.
 * The Enabled and Supported properties wrap the methods and drop their status codes.
 */
using System;
using System.Runtime.InteropServices;

namespace uEye
{
    /// <summary>
    /// Long Exposure.
    /// </summary>
    public class TimingExposureLong : IBaseSubCamera
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TimingExposureLong"/> class.
        /// </summary>
        /// <param name="camParent">The cam parent.</param>
        public TimingExposureLong(Camera camParent)
            : base(camParent)
        {
        }

        internal TimingExposureLong()
            : base()
        {
        }

        /// <summary>
        /// Gets the enable.
        /// </summary>
        /// <param name="bEnable">The b enable.</param>
        public unsafe Defines.Status GetEnable(out bool bEnable)
        {
            int retInt = 0;
            bEnable = false;
            // The native side reports the state as an int, and only a successful call returning
            // exactly 1 gives true. Any other value, such as 2, or a failed call reads as
            // disabled.
            int bIsEnable = 0;

            uint command = (uint)Interface.Exposure.Command.IS_EXPOSURE_CMD_GET_LONG_EXPOSURE_ENABLE;
            // Marshal.SizeOf of an int is 4, which is the byte count passed for the flag.
            uint size = (uint)Marshal.SizeOf(bIsEnable);
            retInt = Interface.Exposure.Func(m_CameraHandle, command, &bIsEnable, size);

            if (retInt == (int)Defines.Status.Success && bIsEnable == 1)
                bEnable = true;

            return (Defines.Status)retInt;
        }

        /// <summary>
        /// Gets the range.
        /// </summary>
        /// <param name="f64Min">The f64 min.</param>
        /// <param name="f64Max">The f64 max.</param>
        /// <param name="f64Inc">The f64 inc.</param>
        public unsafe Defines.Status GetRange(out double f64Min, out double f64Max, out double f64Inc)
        {
            int retInt = 0;
            // Outputs start at 0, and the three queries run min, max, increment, stopping at the
            // first failure, so any later outputs stay 0.
            f64Min = f64Max = f64Inc = 0;

            // fixed pins each out parameter for its own native call, and the pointer is valid only
            // inside its block.
            fixed (double* l_van = &f64Min)
            {
                uint command = (uint)Interface.Exposure.Command.IS_EXPOSURE_CMD_GET_LONG_EXPOSURE_RANGE_MIN;
                uint size = (uint)Marshal.SizeOf(f64Min);
                retInt = Interface.Exposure.Func(m_CameraHandle, command, l_van, size);
                if (retInt != (int)Defines.Status.Success)
                {
                    return (Defines.Status)retInt;
                }
            }

            fixed (double* l_van = &f64Max)
            {
                uint command = (uint)Interface.Exposure.Command.IS_EXPOSURE_CMD_GET_LONG_EXPOSURE_RANGE_MAX;
                uint size = (uint)Marshal.SizeOf(f64Max);
                retInt = Interface.Exposure.Func(m_CameraHandle, command, l_van, size);
                if (retInt != (int)Defines.Status.Success)
                {
                    return (Defines.Status)retInt;
                }
            }

            fixed (double* l_van = &f64Inc)
            {
                uint command = (uint)Interface.Exposure.Command.IS_EXPOSURE_CMD_GET_LONG_EXPOSURE_RANGE_INC;
                uint size = (uint)Marshal.SizeOf(f64Inc);
                retInt = Interface.Exposure.Func(m_CameraHandle, command, l_van, size);
                if (retInt != (int)Defines.Status.Success)
                {
                    return (Defines.Status)retInt;
                }
            }

            return (Defines.Status)retInt;
        }

        /// <summary>
        /// Gets the range.
        /// </summary>
        /// <param name="range">The range.</param>
        public Defines.Status GetRange(out Types.Range<double> range)
        {
            double min, max;
            double increment = 0;

            // Range is always a new object; on failure its fields keep their defaults.
            range = new Types.Range<double>();

            Defines.Status ret = GetRange(out min, out max, out increment);

            if (ret == Defines.Status.Success)
            {
                range.Maximum = max;
                range.Minimum = min;
                range.Increment = increment;
            }

            return ret;
        }

        /// <summary>
        /// Sets the enable.
        /// </summary>
        /// <param name="bEnable">The b enable.</param>
        public unsafe Defines.Status SetEnable(bool bEnable)
        {
            // true is sent as 1 and false as 0, matching the exact value 1 that GetEnable treats
            // as enabled.
            int nEnable = 0;

            if (bEnable)
                nEnable = 1;

            uint command = (uint)Interface.Exposure.Command.IS_EXPOSURE_CMD_SET_LONG_EXPOSURE_ENABLE;
            uint size = (uint)Marshal.SizeOf(nEnable);

            return (Defines.Status)Interface.Exposure.Func(m_CameraHandle, command, &nEnable, size);
        }

        /// <summary>
        /// Gets the supported.
        /// </summary>
        /// <param name="bSupported">The b supported.</param>
        public unsafe Defines.Status GetSupported(out bool bSupported)
        {
            // The mask starts at 0 and is tested without checking ret, so a call that writes
            // nothing gives false. Any nonzero bit under IS_EXPOSURE_CAP_LONG_EXPOSURE counts as
            // supported.
            uint nSupportedCaps = 0;
            bSupported = false;

            uint command = (uint)Interface.Exposure.Command.IS_EXPOSURE_CMD_GET_CAPS;
            uint size = (uint)Marshal.SizeOf(nSupportedCaps);
            int ret = Interface.Exposure.Func(m_CameraHandle, command, &nSupportedCaps, size);

            if (System.Convert.ToBoolean(nSupportedCaps & (uint)Interface.Exposure.Caps.IS_EXPOSURE_CAP_LONG_EXPOSURE))
                bSupported = true;

            return (Defines.Status)ret;
        }

        /// <summary>
        /// Gets a value indicating whether its supported.
        /// </summary>
        /// <value><c>true</c> if supported; otherwise, <c>false</c>.</value>
        public bool Supported
        {
            get
            {
                bool bSupported;
                this.GetSupported(out bSupported);
                return bSupported;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="TimingExposureLong"/> is enabled.
        /// </summary>
        /// <value><c>true</c> if enabled; otherwise, <c>false</c>.</value>
        public bool Enabled
        {
            get
            {
                // The getter drops the status, so a failed read shows as false; the setter
                // likewise drops SetEnable's status, so a rejected change raises no error.
                bool isEnabled;
                this.GetEnable(out isEnabled);
                return isEnabled;
            }
            set
            {
                this.SetEnable(value);
            }
        }
    }
}
