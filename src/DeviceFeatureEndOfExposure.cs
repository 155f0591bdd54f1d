  /*
   * Reports whether the camera supports the end-of-exposure feature. It reads the
   * supported-features mask through Interface.DeviceFeature.Func and tests one bit; Supported
   * returns that answer and drops the status.
   */
  using uEye.Defines;
  using System.Runtime.InteropServices;

  namespace uEye
  {
    public class DeviceFeatureEndOfExposure : IBaseSubCamera
    {
        public DeviceFeatureEndOfExposure(Camera camParent)
            : base(camParent) { }

        /// <summary>
        ///  Empty Constructor for an API misuse
        /// </summary>
        internal DeviceFeatureEndOfExposure()
        { }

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

            // Both conditions are needed: a failed call yields false whatever supportedInfo holds,
            // and success alone is not enough without the end-of-exposure bit.
            supported = ((int)retVal == (int)Status.Success) && ((supportedInfo & (uint)Interface.DeviceFeature.Caps.IS_DEVICE_FEATURE_CAP_END_OF_EXPOSURE) == (uint)Interface.DeviceFeature.Caps.IS_DEVICE_FEATURE_CAP_END_OF_EXPOSURE);

            return retVal;
        }

        public bool Supported
        {
            get
            {
                bool supported;
                GetSupported(out supported);
                return supported;
            }
        }
    }
}
