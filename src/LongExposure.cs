using System;
using System.Runtime.InteropServices;
using uEye.Defines;
using uEye.Types;

namespace uEye
{
    public partial class LongExposure : IBaseSubCamera
    {
        public LongExposure(Camera camParent)
            : base(camParent)
        { }

        internal LongExposure()
            : base()
        { }


        /// <summary>
        /// Obtains the status of Sony XGA CMOS sensor's Around-A-Second mode.
        /// The mode is used for auto-exposure.
        /// </summary>
        /// <param name="bEnable">Status of the mode</param>
        public unsafe Status GetEnable(out Boolean bEnable)
        {
            Int32 s32Return = 0;
            Int32 s32EnableCurrent = 0;

            bEnable = false;

            // The GET command is used here to read the current state. The driver writes the
            // present setting into s32EnableCurrent.
            UInt32 nCommand = (UInt32)Interface.Types.Command.IS_EXPOSURE_CMD_GET_LONG_EXPOSURE_ENABLE;
            UInt32 nSizeOfParam = (UInt32)Marshal.SizeOf(s32EnableCurrent);

            s32Return = uEye.Interface.Exposure.Func(m_CameraHandle, nCommand, &s32EnableCurrent, nSizeOfParam);

            // Only the value 1 means enabled. A failed call leaves bEnable false.
            if ((s32Return == 0) && (s32EnableCurrent == 1))
            {
                bEnable = true;
            }

            return (Status)s32Return;
        }

        /// <summary>
        /// Retrieves the supported range and incremental steps for Around-A-Second mode.
        /// </summary>
        /// <param name="range">Minimum, maximum and increment values of the Around-A-Second mode. They are in seconds and can be
        /// used with SetExposureTime() directly.</param>
        public Status GetRange(out Range<double> range)
        {
            Status s = Status.Success;
            double min;
            double max;
            double inc = 0;

            range = new Range<double>();


            // This calls an overload of GetRange taking doubles, which is not in this file because
            // the class is partial.
            s = GetRange(out min, out max, out inc);

            if (s == Status.Success)
            {
                range.Maximum = max;
                range.Minimum = min;
                range.Increment = inc;
            }

            return s;
        }

        /// <summary>
        /// Enables / Disables the Around-A-Second mode of supported cameras.
        /// Use GetSupported() to check if the camera supports Around-A-Second mode.
        /// </summary>
        /// <para>If the exposure time is set to more than one second, the cameras switches automatically to the Around-A-Second mode.
        /// Depending on the sensitivity of the camera and the illumination, the exposure time of the camera can be increase with the Around-A-Second mode to a maximum of 128 seconds.
        /// For this, the frame rate is set to a quotient of 1/128 of the exposure time.
        /// If several successive frames are read out, the frame rate will remain constant in this mode at a quotient of 1/128 of the exposure time set up to the maximum of 128 seconds.
        ///
        /// Example 1: Only possible in the Around-A-Second mode: Exposure time less than 128 seconds and a constant exposure time of 2 seconds with a constant frame rate
        /// of 0.48 frames/second.
        ///
        /// Example 2: Not possible in the Around-A-Second mode: At a frame rate of 0.5 frames/second, exposure time to be increased in the normal mode continuously to 2 seconds.</para>
        /// <param name="bEnable">Status of the mode</param>
        public unsafe Status SetEnable(Boolean bEnable)
        {
            Int32 s32Return = 0;
            Int32 s32Enable = 0;
            // The driver expects an Int32 flag, 1 or 0, in a 4-byte buffer.
            s32Enable = (bEnable == true) ? 1 : 0;

            UInt32 nCommand = (UInt32)Interface.Types.Command.IS_EXPOSURE_CMD_SET_LONG_EXPOSURE_ENABLE;
            UInt32 nSizeOfParam = (UInt32)Marshal.SizeOf(s32Enable);

            s32Return = uEye.Interface.Exposure.Func(m_CameraHandle, nCommand, &s32Enable, nSizeOfParam);

            return (Status)s32Return;
        }

        /// <summary>
        /// Obtains the support status of Sony XGA CMOS sensor's Around-A-Second mode.
        /// The mode is used for auto-exposure.
        /// </summary>
        /// <param name="bSupported">Support status of the mode</param>
        public unsafe Status GetSupported(out Boolean bSupported)
        {
            Int32 s32Return = 0;
            UInt32 u32Caps = 0;
            bSupported = false;

            UInt32 nCommand = (UInt32)Interface.Types.Command.IS_EXPOSURE_CMD_GET_EXPOSURE_CAPS;
            UInt32 nSizeOfParam = (UInt32)Marshal.SizeOf(u32Caps);

            s32Return = uEye.Interface.Exposure.Func(m_CameraHandle, nCommand, &u32Caps, nSizeOfParam);

            // The capability is a single bit in the caps mask. This test ignores s32Return, so a
            // failed call is seen through the initial value 0 of u32Caps.
            if (Convert.ToBoolean(u32Caps & (UInt32)Interface.Types.Caps.IS_EXPOSURE_CAP_LONG_EXPOSURE))
            {
                bSupported = true;
            }

            return (Status)s32Return;
        }

        /// <summary>
        /// Returns the support status of the feature.
        /// </summary>
        public Boolean Supported
        {
            // The status code is discarded here. Any failure reads as false.
            get
            {
                Boolean supp;
                GetSupported(out supp);

                return supp;
            }
        }

        /// <summary>
        /// Enables or disables the feature, or returns it's current state.
        /// </summary>
        public Boolean Enabled
        {
            // The status is discarded. A failed query reports the feature as disabled.
            get
            {
                Boolean enable;
                GetEnable(out enable);
                return enable;
            }

            set
            {
                // A failed driver call is not visible to the caller here.
                SetEnable(value);
            }
        }
    }
} // uEyeDotNet
