/*
 * Wraps the camera's exposure-time settings. Each method passes a command code, a pointer to a
 * value and that value's byte size to Interface.Exposure.Func, using the base class's
 * m_CameraHandle, and casts the returned int to Defines.Status. This class handles the plain
 * exposure value, its range, its default and its capability bit. It also exposes long,
 * fine-increment and dual-exposure sub-objects built from the same parent camera. The Range
 * overload and GetDefault reuse the three-value GetRange, so a failure there reaches them too.
 */
using System;
using System.Runtime.InteropServices;

namespace uEye
{
    /// <summary>
    /// Timing Exposure.
    /// </summary>
    public class TimingExposure : IBaseSubCamera
    {
        /// <summary>
        /// Each constructor creates the three sub-objects once and nothing else assigns these
        /// fields, so Long, Fine and Dual always return the same instances.
        /// </summary>
        private TimingExposureDual _DualExposure;
        private TimingExposureLong m_LongExposure;
        private TimingExposureFine m_FineIncrement;

        /// <summary>
        /// Initializes a new instance of the <see cref="TimingExposure"/> class.
        /// </summary>
        /// <param name="camParent">The cam parent.</param>
        public TimingExposure(Camera camParent)
            : base(camParent)
        {
            m_LongExposure = new TimingExposureLong(camParent);
            m_FineIncrement = new TimingExposureFine(camParent);
            _DualExposure = new TimingExposureDual(camParent);
        }

        /// <summary>
        /// The internal parameterless variant mirrors the public constructor, creating each
        /// sub-object through its own parameterless constructor instead of passing a parent camera.
        /// </summary>
        internal TimingExposure()
            : base()
        {
            m_LongExposure = new TimingExposureLong();
            m_FineIncrement = new TimingExposureFine();
            _DualExposure = new TimingExposureDual();
        }


        /// <summary>
        /// Gets the long.
        /// </summary>
        public TimingExposureLong Long
        {
            get
            {
                return m_LongExposure;
            }
        }

        /// <summary>
        /// Gets the fine.
        /// </summary>
        public TimingExposureFine Fine
        {
            get
            {
                return m_FineIncrement;
            }
        }

        /// <summary>
        /// Gets the dual.
        /// </summary>
        public TimingExposureDual Dual
        {
            get
            {
                return _DualExposure;
            }
        }

        /// <summary>
        /// Sets the specified f64 value.
        /// </summary>
        /// <param name="f64Value">The f64 value.</param>
        public unsafe Defines.Status Set(double f64Value)
        {
            // Set passes the address of its own parameter copy; the byte count is Marshal.SizeOf
            // of a double, which is 8, so exactly one double is handed over.
            uint command = (uint)Interface.Exposure.Command.IS_EXPOSURE_CMD_SET_EXPOSURE;
            uint size = (uint)Marshal.SizeOf(f64Value);
            return (Defines.Status)Interface.Exposure.Func(m_CameraHandle, command, &f64Value, size);
        }

        /// <summary>
        /// Gets the specified f64 value.
        /// </summary>
        /// <param name="f64Value">The f64 value.</param>
        public unsafe Defines.Status Get(out double f64Value)
        {
            // The out value is zeroed first so it holds 0 if the native call writes nothing; the
            // status is returned as is and the value is not reset on failure.
            f64Value = 0;
            uint command = (uint)Interface.Exposure.Command.IS_EXPOSURE_CMD_GET_EXPOSURE;
            uint size = (uint)Marshal.SizeOf(f64Value);
            int ret;

            // fixed pins the out parameter, which may refer to movable memory in the caller, so
            // the pointer stays valid during the native call.
            fixed (double* l_pvoid = &f64Value)
            {
                ret = Interface.Exposure.Func(m_CameraHandle, command, l_pvoid, size);
            }

            return (Defines.Status)ret;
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
            // All three outputs start at 0, and the queries run min, then max, then increment,
            // returning at the first failure. If the max query fails, for example, f64Min is
            // filled while f64Max and f64Inc stay 0.
            f64Min = f64Max = f64Inc = 0;

            fixed (double* l_van = &f64Min)
            {
                uint command = (uint)Interface.Exposure.Command.IS_EXPOSURE_CMD_GET_EXPOSURE_RANGE_MIN;
                uint size = (uint)Marshal.SizeOf(f64Min);
                retInt = Interface.Exposure.Func(m_CameraHandle, command, l_van, size);
                if (retInt != (int)Defines.Status.Success)
                {
                    return (Defines.Status)retInt;
                }
            }

            fixed (double* l_van = &f64Max)
            {
                uint command = (uint)Interface.Exposure.Command.IS_EXPOSURE_CMD_GET_EXPOSURE_RANGE_MAX;
                uint size = (uint)Marshal.SizeOf(f64Max);
                retInt = Interface.Exposure.Func(m_CameraHandle, command, l_van, size);
                if (retInt != (int)Defines.Status.Success)
                {
                    return (Defines.Status)retInt;
                }
            }

            fixed (double* l_van = &f64Inc)
            {
                uint command = (uint)Interface.Exposure.Command.IS_EXPOSURE_CMD_GET_EXPOSURE_RANGE_INC;
                uint size = (uint)Marshal.SizeOf(f64Inc);
                retInt = Interface.Exposure.Func(m_CameraHandle, command, l_van, size);
                if (retInt != (int)Defines.Status.Success)
                {
                    return (Defines.Status)retInt;
                }
            }

            // This line is reached only when all three calls succeeded, so the value returned is
            // the Success of the increment query.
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

            // range is always a new object, even on failure; in that case its fields keep their
            // defaults instead of any partial values from the three-value overload.
            range = new Types.Range<double>();

            Defines.Status ret = GetRange(out min, out max, out increment);
            if(ret == Defines.Status.Success)
            {
                range.Maximum = max;
                range.Minimum = min;
                range.Increment = increment;
            }

            return ret;
        }

        /// <summary>
        /// Gets the default.
        /// </summary>
        /// <param name="f64Value">The f64 value.</param>
        public unsafe Defines.Status GetDefault(out double f64Value)
        {
            Defines.Status ret = Defines.Status.Success;

            fixed (double* l_pvoid = &f64Value)
            {
                uint command = (uint)Interface.Exposure.Command.IS_EXPOSURE_CMD_GET_EXPOSURE_DEFAULT;
                uint size = (uint)Marshal.SizeOf(f64Value);
                ret = (Defines.Status)Interface.Exposure.Func(m_CameraHandle, command, l_pvoid, size);

                if (ret == Defines.Status.Success)
                {
                    // A default of 0 is replaced by the maximum of the range
                    Types.Range<double> range;
                    // The range is read only after a successful default query, and its status
                    // replaces ret. A failing range query therefore makes the method fail even
                    // though f64Value already holds the default read from the camera.
                    ret = GetRange(out range);
                    if (ret == Defines.Status.Success && f64Value == 0)
                    {
                        f64Value = range.Maximum;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Gets the supported.
        /// </summary>
        /// <param name="bSupported">The b supported.</param>
        public unsafe Defines.Status GetSupported(out bool bSupported)
        {
            // The capability mask starts at 0, so a call that writes nothing leaves bSupported
            // false; the flag is taken from the mask without checking ret.
            uint nSupportedCaps = 0;
            uint* pnSupportedCaps = &nSupportedCaps;
            bSupported = false;

            uint command = (uint)Interface.Exposure.Command.IS_EXPOSURE_CMD_GET_CAPS;
            uint size = (uint)Marshal.SizeOf(nSupportedCaps);
            int ret = Interface.Exposure.Func(m_CameraHandle, command, pnSupportedCaps, size);

            // Convert.ToBoolean of the masked uint is true for any nonzero result, so only the
            // exposure capability bit decides the answer.
            if (System.Convert.ToBoolean(nSupportedCaps & (uint)Interface.Exposure.Caps.IS_EXPOSURE_CAP_EXPOSURE))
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
                // The property discards the status, so a failed query reads as false without
                // raising any error.
                bool bSupported;
                this.GetSupported(out bSupported);
                return bSupported;
            }
        }
    }
}
