/*
 * Switches a camera image effect through the device-feature call. It checks support via the
 * feature capability word, sets the effect, and reads the current and default effect. Each call
 * passes a 32-bit word and its marshalled size, and the getters report Disable unless the call
 * succeeds.
 */
using System;
namespace uEye
{
	public class DeviceFeatureImageEffect : IBaseSubCamera
	{
		public DeviceFeatureImageEffect(Camera camParent) : base(camParent)
		{
		}

		internal DeviceFeatureImageEffect()
		{
		}
		
		public Defines.Status GetSupported(out bool supported)
		{
			var status = Defines.Status.Success;
			uint uFeatureCaps = 0;

			var sizeSet = (uint)System.Runtime.InteropServices.Marshal.SizeOf(uFeatureCaps);
			status = (Defines.Status)Interface.DeviceFeature.Func(m_CameraHandle, (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_SUPPORTED_FEATURES, ref uFeatureCaps, sizeSet);
			// Supported requires a successful call and the IMAGE_EFFECT flag; a failed call gives
			// false.
			supported = (status == Defines.Status.Success) && ((uFeatureCaps & (uint)Interface.DeviceFeature.Caps.IS_DEVICE_FEATURE_CAP_IMAGE_EFFECT) == (uint)Interface.DeviceFeature.Caps.IS_DEVICE_FEATURE_CAP_IMAGE_EFFECT);

			return status;
		}


		public Defines.Status Set(Defines.ImageEffectMode effect)
		{
			var status = Defines.Status.Success;
			// The enum is carried as a uint because the native side reads a 32-bit word by
			// reference.
			uint uEffect = (uint)effect;

			uint command = (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_SET_IMAGE_EFFECT;
			var sizeSet = (uint)System.Runtime.InteropServices.Marshal.SizeOf(uEffect);

			status = (Defines.Status)Interface.DeviceFeature.Func(m_CameraHandle, command, ref uEffect, sizeSet);


			return status;
		}


		public Defines.Status Get(out Defines.ImageEffectMode effect)
		{
			effect = Defines.ImageEffectMode.Disable;
			uint uEffect = 0;

			uint command = (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_IMAGE_EFFECT;
			uint sizeGet = (uint)System.Runtime.InteropServices.Marshal.SizeOf(uEffect);

			int status = Interface.DeviceFeature.Func(m_CameraHandle, command, ref uEffect, sizeGet);

			// Only on Success does the device's value replace the Disable preset.
			if(status == (int)Defines.Status.Success)
			{
				effect = (Defines.ImageEffectMode)uEffect;
			}
			return (Defines.Status)status;
		}

		public Defines.Status GetDefault(out Defines.ImageEffectMode effect)
		{
			effect = Defines.ImageEffectMode.Disable;
			uint uEffect = 0;

			uint command = (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_IMAGE_EFFECT_DEFAULT;
			uint sizeGet = (uint)System.Runtime.InteropServices.Marshal.SizeOf(uEffect);

			// This uses the default-effect command and is otherwise identical to Get.
			int status = Interface.DeviceFeature.Func(m_CameraHandle, command, ref uEffect, sizeGet);

			if (status == (int)Defines.Status.Success)
			{
				effect = (Defines.ImageEffectMode)uEffect;
			}
			return (Defines.Status)status;
		}

		public bool Supported
		{
			get
			{
				// The status is discarded, so a failed query reads the same as an unsupported
				// feature.
				GetSupported(out bool supported);
				return supported;
			}
		}
	}
}
