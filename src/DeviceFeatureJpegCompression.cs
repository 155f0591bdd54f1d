/*
 * Reads and sets the camera's JPEG compression value through the device-feature call, along with
 * its default, its allowed range and whether the feature is supported. Scalars travel as a 32-bit
 * word by reference. The range comes back as a signed IS_RANGE_S32 structure, whose minimum,
 * maximum and increment are converted to uint for Types.Range<uint>. The three-output GetRange
 * delegates to the object form and copies the fields only on Success.
 */
using System;
namespace uEye
{
	public class DeviceFeatureJpegCompression : IBaseSubCamera
	{
		public DeviceFeatureJpegCompression(Camera camParent) : base(camParent)
		{
		}

		internal DeviceFeatureJpegCompression()
		{
		}

		public Defines.Status Set(uint value)
		{
			var status = Defines.Status.Success;

			var sizeSet = (uint)System.Runtime.InteropServices.Marshal.SizeOf(value);
			// value is the method's own parameter copy, so passing it by reference does not touch
			// the caller's variable.
			status = (Defines.Status)Interface.DeviceFeature.Func(m_CameraHandle, (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_SET_JPEG_COMPRESSION, ref value, sizeSet);

			return status;
		}


		public Defines.Status Get(out uint value)
		{
			uint pu32Value = 0;
			value = 0;

			int status = Interface.DeviceFeature.Func(m_CameraHandle, (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_JPEG_COMPRESSION, ref pu32Value, (uint)System.Runtime.InteropServices.Marshal.SizeOf(pu32Value));

			// value stays 0 unless the call succeeds.
			if (status == (int)Defines.Status.Success)
			{
				value = pu32Value;
			}
			return (Defines.Status)status;
		}

		public Defines.Status GetDefault(out uint value)
		{
			uint pu32Value = 0;
			value = 0;

			int status = Interface.DeviceFeature.Func(m_CameraHandle, (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_JPEG_COMPRESSION_DEFAULT, ref pu32Value, (uint)System.Runtime.InteropServices.Marshal.SizeOf(pu32Value));

			if (status == (int)Defines.Status.Success)
			{
				value = pu32Value;
			}
			return (Defines.Status)status;
		}

		public Defines.Status GetRange(out Types.Range<uint> range)
		{
			range = null;
			var rangeValue = new Interface.Types.IS_RANGE_S32();

			int status = Interface.DeviceFeature.Func(m_CameraHandle, (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_JPEG_COMPRESSION_RANGE, ref rangeValue, (uint)System.Runtime.InteropServices.Marshal.SizeOf(rangeValue));

			// The Range object is created whether or not the call succeeded, so a non-null range
			// does not mean success; check the returned status.
			range = new Types.Range<uint>();
			// Each signed field is cast to uint.
			range.Minimum = (uint)rangeValue.s32Min;
			range.Maximum = (uint)rangeValue.s32Max;
			range.Increment = (uint)rangeValue.s32Inc;

			return (Defines.Status)status;
		}

		public Defines.Status GetRange(out uint min, out uint max, out uint inc)
		{
			uint value = 0;
			// All three outputs start at 0 and keep that value if the range query fails.
			inc = min = max = value;

			Defines.Status resultGet = GetRange(out Types.Range<uint> range);
			if (resultGet == Defines.Status.Success)
			{
				min = range.Minimum;
				max = range.Maximum;
				inc = range.Increment;
			}

			return resultGet;
		}

        public Defines.Status GetSupported(out bool supported)
		{
			var status = Defines.Status.Success;
			supported = false;
			uint uFeatureCaps = 0;

			var sizeSet = (uint)System.Runtime.InteropServices.Marshal.SizeOf(uFeatureCaps);
			status = (Defines.Status)Interface.DeviceFeature.Func(m_CameraHandle, (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_SUPPORTED_FEATURES, ref uFeatureCaps, sizeSet);
			// This requires a successful call and the JPEG_COMPRESSION flag in the returned word.
			supported = (status == Defines.Status.Success) && ((uFeatureCaps & (uint)Interface.DeviceFeature.Caps.IS_DEVICE_FEATURE_CAP_JPEG_COMPRESSION) == (uint)Interface.DeviceFeature.Caps.IS_DEVICE_FEATURE_CAP_JPEG_COMPRESSION);

			return status;
		}

		public bool Supported
		{
			get
			{
				GetSupported(out bool supported);
				return supported;
			}
		}
	}
}
