/*
 * Controls FPN correction through the device-feature call. DeviceFeatureFpnCorrection sets and
 * reads the correction mode and its default, and reports whether the feature is supported and
 * whether it is calibrated. DeviceFeatureFpnCorrectionDataLoading sets and reads the data-loading
 * mode and its default. The outer class builds one data-loading wrapper in each constructor from
 * the same camera parent and hands it out through DataLoading. The mode getters preset their
 * output to Off and overwrite it only on Success, so callers should check the returned status
 * before trusting Off.
 */
using System;
namespace uEye
{
	public class DeviceFeatureFpnCorrection : IBaseSubCamera
	{
        /// <summary>
        /// Both constructors create this, so it is non-null unless a caller assigns null through
        /// DataLoading.
        /// </summary>
        private DeviceFeatureFpnCorrectionDataLoading m_FpnCorrectionDataLoading;
        public DeviceFeatureFpnCorrection(Camera camParent) : base(camParent)
		{
            // It is given the same parent so that both wrappers address the same camera.
            m_FpnCorrectionDataLoading = new DeviceFeatureFpnCorrectionDataLoading(camParent);
        }

        internal DeviceFeatureFpnCorrection()
        {
            m_FpnCorrectionDataLoading = new DeviceFeatureFpnCorrectionDataLoading();
        }

        public bool Supported
        {
            get
            {
                // The status is discarded, so any failure reads as false.
                GetSupported(out bool supported);
                return supported;
            }
        } 

        public DeviceFeatureFpnCorrectionDataLoading DataLoading
        {
            get { return m_FpnCorrectionDataLoading; }
            set { m_FpnCorrectionDataLoading = value; }
        }


        public Defines.Status Set(Defines.FPNCorrectionMode mode)
		{
			var status = Defines.Status.Success;
			// The enum is converted to a 32-bit word because the native call reads it by
			// reference, together with its size.
			uint uMode = (uint)mode;

			var sizeSet = (uint)System.Runtime.InteropServices.Marshal.SizeOf(uMode);
			status = (Defines.Status)Interface.DeviceFeature.Func(m_CameraHandle, (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_SET_FPN_CORRECTION_MODE, ref uMode, sizeSet);

			return status;
		}
		
		public Defines.Status Get(out Defines.FPNCorrectionMode mode)
		{
			mode = Defines.FPNCorrectionMode.Off;
			uint uMode = 0;

			int status = Interface.DeviceFeature.Func(m_CameraHandle, (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_FPN_CORRECTION_MODE, ref uMode, (uint)System.Runtime.InteropServices.Marshal.SizeOf(uMode));
			
			// Only a Success status replaces the Off preset with the device's value.
			if (status == (int)Defines.Status.Success)
			{
				mode = (Defines.FPNCorrectionMode)uMode;
			}
			return (Defines.Status)status;
		}
		
		public Defines.Status GetDefault(out Defines.FPNCorrectionMode mode)
		{
			mode = Defines.FPNCorrectionMode.Off;
			uint uMode = 0;

			// This follows the same pattern as Get but asks for the default mode instead of the
			// current one.
			int status = Interface.DeviceFeature.Func(m_CameraHandle, (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_FPN_CORRECTION_MODE_DEFAULT, ref uMode, (uint)System.Runtime.InteropServices.Marshal.SizeOf(uMode));
			
			if (status == (int)Defines.Status.Success)
			{
				mode = (Defines.FPNCorrectionMode)uMode;
			}
			return (Defines.Status)status;
		}
        
		public Defines.Status GetSupported(out bool supported)
		{
			var status = Defines.Status.Success;
			supported = false;
			uint uFeatureCaps = 0;

			var sizeSet = (uint)System.Runtime.InteropServices.Marshal.SizeOf(uFeatureCaps);
			status = (Defines.Status)Interface.DeviceFeature.Func(m_CameraHandle, (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_SUPPORTED_FEATURES, ref uFeatureCaps, sizeSet);
			// The AND keeps only the FPN correction flag; supported needs both a successful call
			// and that flag.
			supported = (status == Defines.Status.Success) && ((uFeatureCaps & (uint)Interface.DeviceFeature.Caps.IS_DEVICE_FEATURE_CAP_FPN_CORRECTION) == (uint)Interface.DeviceFeature.Caps.IS_DEVICE_FEATURE_CAP_FPN_CORRECTION);

			return status;
		}

		public Defines.Status GetCalibrated(out bool calibrated)
		{
			var status = Defines.Status.Success;
            uint uFeatureCaps = 0;

            uint sizeGet = (uint)System.Runtime.InteropServices.Marshal.SizeOf(uFeatureCaps);
            status = (Defines.Status)Interface.DeviceFeature.Func(m_CameraHandle, (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_FPN_CORRECTION_IS_CALIBRATED, ref uFeatureCaps, sizeGet);
			// The calibration answer is read by testing the returned word against the same FPN
			// correction flag that GetSupported uses; a failed call gives false.
			calibrated = (status == Defines.Status.Success) && ((uFeatureCaps & (uint)Interface.DeviceFeature.Caps.IS_DEVICE_FEATURE_CAP_FPN_CORRECTION) == (uint)Interface.DeviceFeature.Caps.IS_DEVICE_FEATURE_CAP_FPN_CORRECTION);

			return status;
		}
    }

    /// <summary>
    /// Wraps the FPN correction data-loading setting; this class has no support query of its own.
    /// </summary>
    public class DeviceFeatureFpnCorrectionDataLoading : IBaseSubCamera
    {
        public DeviceFeatureFpnCorrectionDataLoading(Camera camParent) : base(camParent)
        {
        }

        internal DeviceFeatureFpnCorrectionDataLoading() 
        {
        }

        public Defines.Status Set(Defines.FPNCorrectionDataLoadingMode mode)
        {
            var status = Defines.Status.Success;
            uint uMode = (uint)mode;

            var sizeSet = (uint)System.Runtime.InteropServices.Marshal.SizeOf(uMode);
            status = (Defines.Status)Interface.DeviceFeature.Func(m_CameraHandle, (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_SET_FPN_CORRECTION_DATA_LOADING, ref uMode, sizeSet);

            return status;
        }

        public Defines.Status Get(out Defines.FPNCorrectionDataLoadingMode mode)
        {
            mode = Defines.FPNCorrectionDataLoadingMode.Off;
            uint uMode = 0;

            int status = Interface.DeviceFeature.Func(m_CameraHandle, (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_FPN_CORRECTION_DATA_LOADING, ref uMode, (uint)System.Runtime.InteropServices.Marshal.SizeOf(uMode));

            // As in the outer Get, Off stands unless the call returns Success.
            if (status == (int)Defines.Status.Success)
            {
                mode = (Defines.FPNCorrectionDataLoadingMode)uMode;
            }
            return (Defines.Status)status;
        }

        public Defines.Status GetDefault(out Defines.FPNCorrectionDataLoadingMode mode)
        {
            mode = Defines.FPNCorrectionDataLoadingMode.Off;
            uint uMode = 0;

            // This is the default counterpart of Get, and the output stays Off on failure.
            int status = Interface.DeviceFeature.Func(m_CameraHandle, (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_FPN_CORRECTION_DATA_LOADING_DEFAULT, ref uMode, (uint)System.Runtime.InteropServices.Marshal.SizeOf(uMode));

            if (status == (int)Defines.Status.Success)
            {
                mode = (Defines.FPNCorrectionDataLoadingMode)uMode;
            }
            return (Defines.Status)status;
        }
    }
}
