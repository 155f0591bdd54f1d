/*
 * Queries the fine-increment exposure range and whether the camera reports that capability, using
 * Interface.Exposure.Func with the base class's camera handle. The three-value GetRange issues one
 * command each for minimum, maximum and increment. The Range overload and the Supported property
 * are thin layers over GetRange and GetSupported.
 */
using System;
using System.Runtime.InteropServices;

namespace uEye
{
    /// <summary>
    /// TimingExposureFine.
    /// </summary>
    public class TimingExposureFine : IBaseSubCamera
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TimingExposureFine"/> class.
        /// </summary>
        /// <param name="camParent">The cam parent.</param>
        public TimingExposureFine(Camera camParent) : base(camParent)
        {
        }

        internal TimingExposureFine() : base()
        {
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
            // Outputs start at 0, and the queries run min, max, increment, returning at the first
            // failing one. If the max query fails, f64Min keeps its value while f64Max and f64Inc
            // are still 0.
            f64Min = f64Max = f64Inc = 0;

            // Each out parameter is pinned separately with fixed for its own native call; the size
            // passed is 8, the byte size of a double.
            fixed (double* l_van = &f64Min)
            {
                uint command = (uint)Interface.Exposure.Command.IS_EXPOSURE_CMD_GET_FINE_INCREMENT_RANGE_MIN;
                uint size = (uint)Marshal.SizeOf(f64Min);
                retInt = Interface.Exposure.Func(m_CameraHandle, command, l_van, size);
                if (retInt != (int)Defines.Status.Success)
                {
                    return (Defines.Status)retInt;
                }
            }

            fixed (double* l_van = &f64Max)
            {
                uint command = (uint)Interface.Exposure.Command.IS_EXPOSURE_CMD_GET_FINE_INCREMENT_RANGE_MAX;
                uint size = (uint)Marshal.SizeOf(f64Max);
                retInt = Interface.Exposure.Func(m_CameraHandle, command, l_van, size);
                if (retInt != (int)Defines.Status.Success)
                {
                    return (Defines.Status)retInt;
                }
            }

            fixed (double* l_van = &f64Inc)
            {
                uint command = (uint)Interface.Exposure.Command.IS_EXPOSURE_CMD_GET_FINE_INCREMENT_RANGE_INC;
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

            // A new Range is returned even on failure; its fields then keep their defaults rather
            // than partial values.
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
        /// Gets the supported.
        /// </summary>
        /// <param name="bSupported">The b supported.</param>
        public unsafe Defines.Status GetSupported(out bool bSupported)
        {
            // The mask starts at 0 and is tested without checking ret, so a call that writes
            // nothing yields false. Any nonzero result of the AND with
            // IS_EXPOSURE_CAP_FINE_INCREMENT counts as supported.
            uint nSupportedCaps = 0;
            uint* pnSupportedCaps = &nSupportedCaps;
            bSupported = false;

            uint command = (uint)Interface.Exposure.Command.IS_EXPOSURE_CMD_GET_CAPS;
            uint size = (uint)Marshal.SizeOf(nSupportedCaps);
            int ret = Interface.Exposure.Func(m_CameraHandle, command, pnSupportedCaps, size);

            if (System.Convert.ToBoolean(nSupportedCaps & (uint)Interface.Exposure.Caps.IS_EXPOSURE_CAP_FINE_INCREMENT))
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
                // The status is dropped, so a failed query shows up only as false.
                bool bSupported;
                this.GetSupported(out bSupported);
                return bSupported;
            }
        }
    }
}
