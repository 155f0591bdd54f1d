/*
 * Controls the camera's log mode through the device-feature call. It sets and reads the mode and
 * its default, and checks support via the capability word. Two nested wrappers, LogManualGain and
 * LogManualValue, each handle one manual setting with set, get, default and range queries built
 * the same way. The outer class creates one of each from the same camera parent in each
 * constructor and exposes them through replaceable properties, so all three act on one camera
 * handle.
 */
using System;
using System.Runtime.InteropServices;

namespace uEye
{
	public class DeviceFeatureLog : IBaseSubCamera
	{
		/// <summary>
		/// Both constructors create this, so it is non-null unless a caller replaces it with null
		/// through ManualGain.
		/// </summary>
		private LogManualGain _ManualGain;
		/// <summary>
		/// The same lifetime rule as _ManualGain applies, through ManualValue.
		/// </summary>
		private LogManualValue _ManualValue;

		public DeviceFeatureLog(Camera camParent)
		  : base(camParent)
		{
			_ManualGain = new LogManualGain(camParent);
			_ManualValue = new LogManualValue(camParent);
		}

		internal DeviceFeatureLog()
		{
			_ManualGain = new LogManualGain();
			_ManualValue = new LogManualValue();
		}
		
        // Encapsulated API functions
        public Defines.Status Set(Defines.LogMode mode)
		{
			var status = Defines.Status.Success;
			// The enum is sent as a 32-bit word by reference.
			uint uMode = (uint)mode;

			var sizeSet = (uint)Marshal.SizeOf(uMode);
			status = (Defines.Status)Interface.DeviceFeature.Func(m_CameraHandle, (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_SET_LOG_MODE, ref uMode, sizeSet);

			return status;
		}


		public Defines.Status Get(out Defines.LogMode mode)
		{
			var status = Defines.Status.Success;
			uint uMode = 0;

			var sizeGet = (uint)Marshal.SizeOf(uMode);
			status = (Defines.Status)Interface.DeviceFeature.Func(m_CameraHandle, (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_LOG_MODE, ref uMode, sizeGet);
			
			// On failure the output is the enum value 0, not the Factory preset that GetDefault
			// uses, so the two getters report failure differently.
			mode = (Defines.LogMode)((status == Defines.Status.Success) ? (int)uMode : 0);

			return status;
		}
		

		public Defines.Status GetDefault(out Defines.LogMode mode)
		{
			// Factory stands unless the call returns Success.
			mode = Defines.LogMode.Factory;
			uint uMode = 0;

			int status = Interface.DeviceFeature.Func(m_CameraHandle, (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_LOG_MODE_DEFAULT, ref uMode, (uint)Marshal.SizeOf(uMode));
			if (status == (int)Defines.Status.Success)
			{
				mode = (Defines.LogMode)uMode;
			}
			return (Defines.Status)status;
		}
		

		public Defines.Status GetSupported(out bool supported)
		{
			var status = Defines.Status.Success;
			supported = false;
			uint uFeatureCaps = 0;

			var sizeSet = (uint)Marshal.SizeOf(uFeatureCaps);
			status = (Defines.Status)Interface.DeviceFeature.Func(m_CameraHandle, (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_SUPPORTED_FEATURES, ref uFeatureCaps, sizeSet);
			// Supported needs a successful call and the LOG_MODE flag in the returned word.
			supported = (status == Defines.Status.Success) && ((uFeatureCaps & (uint)Interface.DeviceFeature.Caps.IS_DEVICE_FEATURE_CAP_LOG_MODE) == (uint)Interface.DeviceFeature.Caps.IS_DEVICE_FEATURE_CAP_LOG_MODE);

			return status;
		}

		public LogManualGain ManualGain
		{
			get
			{
				return _ManualGain;
			}
			set
			{
				_ManualGain = value;
			}
		}

		public LogManualValue ManualValue
		{
			get
			{
				return _ManualValue;
			}
			set
			{
				_ManualValue = value;
			}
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

		/// <summary>
		/// Wraps the manual gain of log mode; LogManualValue below follows the same pattern with
		/// its own commands.
		/// </summary>
		public class LogManualGain : IBaseSubCamera
		{
			public LogManualGain(Camera camParent) : base(camParent)
			{
			}

			internal LogManualGain()
			{
			}
				
			// Encapsulated API functions
            public Defines.Status Set(uint gain)
			{
				var status = Defines.Status.Success;
				// This method does no range check; GetRange reports the device's allowed bounds.
				uint uGain = gain;
				uint command = (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_SET_LOG_MODE_MANUAL_GAIN;	
				var sizeSet = (uint)Marshal.SizeOf(uGain);
				status = (Defines.Status)Interface.DeviceFeature.Func(m_CameraHandle, command, ref uGain, sizeSet);
				return status;
			}

			public Defines.Status Get(out uint gain)
			{
				uint uGain = 0;
				gain = 0;
				uint command = (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_LOG_MODE_MANUAL_GAIN;
				uint sizeGet = (uint)Marshal.SizeOf(uGain);
				int status = Interface.DeviceFeature.Func(m_CameraHandle, command, ref uGain, sizeGet);
				// gain stays 0 unless the call succeeds.
				if(status == (int)Defines.Status.Success)
				{
					gain = uGain;
				}
				return (Defines.Status)status;
			}

			public Defines.Status GetDefault(out uint gain)
			{
				uint uGain = 0;
				gain = 0;
				uint command = (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_LOG_MODE_MANUAL_GAIN_DEFAULT;
				uint sizeGet = (uint)Marshal.SizeOf(uGain);
				// This is the default counterpart of Get, with the same zero-on-failure output.
				int status = Interface.DeviceFeature.Func(m_CameraHandle, command, ref uGain, sizeGet);
				if(status == (int)Defines.Status.Success)
				{
					gain = uGain;
				}
				return (Defines.Status)status;
			}

			public Defines.Status GetRange(out Types.Range<uint> range)
			{
				range = null;
				var rangeValue = new Interface.Types.IS_RANGE_S32();
				uint command = (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_LOG_MODE_MANUAL_GAIN_RANGE;
				uint sizeGet = (uint)Marshal.SizeOf(rangeValue);
				int status = Interface.DeviceFeature.Func(m_CameraHandle, command, ref rangeValue, sizeGet);
				// The range is filled from the structure even when the call fails, so a non-null
				// range is no sign of success.
				range = new Types.Range<uint>();
				// The signed minimum, maximum and increment are each cast to uint.
				range.Minimum = (uint)rangeValue.s32Min;
				range.Maximum = (uint)rangeValue.s32Max;
				range.Increment = (uint)rangeValue.s32Inc;

				return (Defines.Status)status;
			}
			public Defines.Status GetRange(out uint min, out uint max, out uint inc)
			{
				uint val = 0;
				// The outputs start at 0 and keep that value when the range query fails.
				inc = min = max = val;

				Defines.Status resultGet = GetRange(out Types.Range<uint> range);
				if (resultGet == Defines.Status.Success)
				{
					min = range.Minimum;
					max = range.Maximum;
					inc = range.Increment;
				}

				return resultGet;
			}
		}

		/// <summary>
		/// Wraps the manual value of log mode, mirroring LogManualGain command for command.
		/// </summary>
		public class LogManualValue : IBaseSubCamera
		{
			public LogManualValue(Camera camParent) : base(camParent)
			{
			}

			internal LogManualValue()
			{
			}

			public Defines.Status Set(uint value)
			{
				var status = Defines.Status.Success;
				uint uValue = value;
				uint command = (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_SET_LOG_MODE_MANUAL_VALUE;		
				// The size of the 32-bit word tells the native call how many bytes it may read.
				uint sizeSet = (uint)Marshal.SizeOf(uValue);
				status = (Defines.Status)Interface.DeviceFeature.Func(m_CameraHandle, command, ref uValue, sizeSet);
				return status;
			}

			public Defines.Status Get(out uint value)
			{
				uint uValue = 0;
				value = 0;
				uint command = (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_LOG_MODE_MANUAL_VALUE;
				uint sizeGet = (uint)Marshal.SizeOf(uValue);
				int status = Interface.DeviceFeature.Func(m_CameraHandle, command, ref uValue, sizeGet);
				// value stays 0 unless the call succeeds.
				if(status == (int)Defines.Status.Success)
				{
					value = uValue;
				}
				return (Defines.Status)status;
			}

			public Defines.Status GetDefault(out uint value)
			{
				uint uValue = 0;
				value = 0;
				uint command = (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_LOG_MODE_MANUAL_VALUE_DEFAULT;
				uint sizeGet = (uint)Marshal.SizeOf(uValue);
				// This uses the default-value command, and the output stays 0 on failure.
				int status = Interface.DeviceFeature.Func(m_CameraHandle, command, ref uValue, sizeGet);
				if(status == (int)Defines.Status.Success)
				{
					value = uValue;
				}
				return (Defines.Status)status;
			}

			public Defines.Status GetRange(out Types.Range<uint> range)
			{
				range = null;
				var rangeValue = new Interface.Types.IS_RANGE_S32();
				uint command = (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_LOG_MODE_MANUAL_VALUE_RANGE;
				uint sizeGet = (uint)Marshal.SizeOf(rangeValue);
				int status = Interface.DeviceFeature.Func(m_CameraHandle, command, ref rangeValue, sizeGet);
				// The range is built regardless of status, as in LogManualGain.GetRange, so check
				// the returned status first.
				range = new Types.Range<uint>();
				range.Minimum = (uint)rangeValue.s32Min;
				range.Maximum = (uint)rangeValue.s32Max;
				range.Increment = (uint)rangeValue.s32Inc;

				return (Defines.Status)status;
			}
			public Defines.Status GetRange(out uint min, out uint max, out uint inc)
			{
				uint val = 0;
				inc = min = max = val;

				// This delegates to the object form and copies its fields only on Success.
				Defines.Status resultGet = GetRange(out Types.Range<uint> range);
				if (resultGet == Defines.Status.Success)
				{
					min = range.Minimum;
					max = range.Maximum;
					inc = range.Increment;
				}

				return resultGet;
			}
		}
	}
}
