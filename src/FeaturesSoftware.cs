using System;
using System.Runtime.InteropServices;
using uEye.Types;
using uEye.Defines;

namespace uEye
{
    /// <summary>
	/// This class implements the autofeature <b> software speed </b> the camera.
	/// </summary>
    public class AutoFeaturesSoftwareSpeed : IBaseSubCamera
    {
		/// <summary>
		/// Initializes the class
		/// </summary>
		/// <param name="parent">The settings are applied for this
		/// camera object.</param>
        public AutoFeaturesSoftwareSpeed(Camera parent) : base(parent) { }
		/// <summary>
		/// This constructor is internally used only. It is used for
		/// deserializing from the class' XML output.
		/// </summary>
		internal AutoFeaturesSoftwareSpeed() : base() { }

		/// <summary>
		/// Sets the speed. Range from 0 to 100%
		/// </summary>
		/// <param name="speed">The value to set, in percent</param>
		/// <returns>
		/// + Status.Success
		/// + Status.NoSuccess
		/// </returns>
		public unsafe Status Set(uint speed)
		{
			// The driver's auto-parameter call exchanges doubles, so the uint percentage is
			// widened to double. Every uint fits in a double exactly.
			double value = 0;

			value = speed;
			// For set commands the second parameter pointer is null, because only one value is
			// passed.
			return Interface.SetAutoParameter.Func(m_CameraHandle, (int)Interface.SetAutoParameter.Command.IS_SET_AUTO_SPEED, &value, null);
		}

		/// <summary>
		/// Retrieves the current setting for speed.
		/// </summary>
		/// <param name="speed">Receives the current speed value.</param>
		/// <returns>
		/// + Status.Success
		/// + Status.NoSuccess
		/// </returns>
		public unsafe Status Get(out uint speed)
		{
			double value = 0;
			Status statRet = Status.NoSuccess;
			// speed stays 0 whenever the driver call fails.
			speed = 0;

			// The get command goes through the same SetAutoParameter entry point as the set
			// command. The command code alone decides the direction, and the driver writes into
			// value.
			statRet = Interface.SetAutoParameter.Func(m_CameraHandle, (int)Interface.SetAutoParameter.Command.IS_GET_AUTO_SPEED, &value, null);
			if (statRet == Status.Success)
			{
				// Casting the double to uint truncates toward zero, so 49.9 becomes 49. A negative
				// or NaN result has no defined uint value under C#'s unchecked conversion.
				speed = (uint)value;
			}
			return statRet;
		}
		/// <summary>
		/// Returns the range of possible settings.
		/// Note: You should first get the information about the autofeatures
		/// with the AutoFeatures.GetInfo() function before using this function!
		/// </summary>
		/// <param name="min">Receives the lower limit.</param>
		/// <param name="max">Receives the upper limit.</param>
		/// <param name="inc">Receives the increment within the given limits.
		/// Increment of 1 means that any value in range min to max is valid.
		/// </param>
		/// <returns>
		/// + Status.Success
		/// </returns>
		public Status GetRange(out uint min, out uint max, out uint inc)
		{
			min = (uint)Interface.SetAutoParameter.Values.IS_MIN_AUTO_SPEED; max = (uint)Interface.SetAutoParameter.Values.IS_MAX_AUTO_SPEED; inc = 1;
			return Status.Success;
		}

		/// <summary>
		/// Returns the range of possible settings as structure.
		/// See also method: GetRange(out min, out max, out inc)
		/// </summary>
		/// <param name="range">reference to desired range</param>
		/// <returns>
		/// + Status.Success
		/// </returns>
		public Status GetRange(out Range<uint> range)
		{
			range = new Range<uint>();
			range.Minimum = (uint)Interface.SetAutoParameter.Values.IS_MIN_AUTO_SPEED;
			range.Maximum = (uint)Interface.SetAutoParameter.Values.IS_MAX_AUTO_SPEED;
			range.Increment = 1;
			return Status.Success;
		}

		/// <summary>
		/// Returns the parameters default value
		/// </summary>
		/// <param name="speed">
		/// Receives the default value
		/// </param>
		/// <returns>
		/// + Status.Success
		/// </returns>
		public Status GetDefault(out int speed)
		{
			speed = (int)Interface.SetAutoParameter.Values.IS_DEFAULT_AUTO_SPEED;
			return Status.Success;
		}

    }

	/// <summary>
	/// This class implements the autofeature
	/// <b>software whitebalance</b> of the camera.
	/// </summary>
	public class AutoFeaturesSoftwareWhitebalance : IBaseSubCamera
	{

		private AutoFeaturesSoftwareWhitebalanceFrameSkip _Frameskip;
		private AutoFeaturesSoftwareWhitebalanceGain _Gain;
		private AutoFeaturesSoftwareWhitebalanceSpeed _Speed;
		private AutoFeaturesSoftwareWhitebalanceOffset _Offset;
		private AutoFeaturesSoftwareWhitebalanceHysteresis _Hysteresis;
		/// <summary>
		/// Initializes the class
		/// </summary>
		/// <param name="parent">The settings are applied for this
		/// camera object.</param>
		public AutoFeaturesSoftwareWhitebalance(Camera parent) : base(parent)
		{
			// All five sub-features share the same parent camera and so act on the same camera
			// handle. Replacing one through its setter can point it at another object.
			_Frameskip = new AutoFeaturesSoftwareWhitebalanceFrameSkip(parent);
			_Gain = new AutoFeaturesSoftwareWhitebalanceGain(parent);
			_Speed = new AutoFeaturesSoftwareWhitebalanceSpeed(parent);
			_Offset = new AutoFeaturesSoftwareWhitebalanceOffset(parent);
			_Hysteresis = new AutoFeaturesSoftwareWhitebalanceHysteresis(parent);
		}
		/// <summary>
		/// This constructor is internally used only. It is used for
		/// deserializing from the class' XML output.
		/// </summary>
		internal AutoFeaturesSoftwareWhitebalance() : base()
		{
			// The parameterless constructors here are used for XML deserialization. The
			// sub-objects are created without a camera, and the deserializer fills them in.
			_Frameskip = new AutoFeaturesSoftwareWhitebalanceFrameSkip();
			_Gain = new AutoFeaturesSoftwareWhitebalanceGain();
			_Speed = new AutoFeaturesSoftwareWhitebalanceSpeed();
			_Offset = new AutoFeaturesSoftwareWhitebalanceOffset();
			_Hysteresis = new AutoFeaturesSoftwareWhitebalanceHysteresis();
		}

		/// <summary>
		/// Select or query the FrameSkip parameters of the <b>software whitebalance</b>
		/// </summary>
		public AutoFeaturesSoftwareWhitebalanceFrameSkip FrameSkip
		{
			get { return _Frameskip; }
			set { _Frameskip = value; }
		}

		/// <summary>
		/// Select or query the Gain parameters of the <b>software whitebalance</b>
		/// </summary>
		public AutoFeaturesSoftwareWhitebalanceGain Gain
		{
			get { return _Gain; }
			set { _Gain = value; }
		}

		/// <summary>
		/// Select or query the <I>Speed</I> parameters of the
		/// <b>software whitebalance</b>function.
		/// </summary>
		public AutoFeaturesSoftwareWhitebalanceSpeed Speed
		{
			get { return _Speed; }
			set { _Speed = value; }
		}

		/// <summary>
		/// Select or query the <I>Offset</I> parameters of the
		/// <b>software whitebalance</b>function.
		/// </summary>
		public AutoFeaturesSoftwareWhitebalanceOffset Offset
		{
			get { return _Offset; }
			set { _Offset = value; }
		}

		/// <summary>
		/// Select or query the <I>Hysteresis</I> parameters of the
		/// <b>software whitebalance</b>function.
		/// </summary>
		public AutoFeaturesSoftwareWhitebalanceHysteresis Hysteresis
		{
			get { return _Hysteresis; }
			set { _Hysteresis = value; }
		}

		/// <summary>
		/// Property indicating whether <b>software whitebalance</b> is activated or not.
		/// </summary>
		public bool Enabled
		{
			get
			{
				// The status from GetEnable is discarded. On failure this property reads false,
				// which looks the same as "disabled".
				bool enabled;
				GetEnable(out enabled);
				return enabled;
			}
			set
			{
				// The status from SetEnable is discarded, so a failed set raises no error through
				// this property.
				SetEnable(value);
			}
		}

		/// <summary>
		/// Activates/deactivates the <b>software whitebalance</b>.
		/// </summary>
		/// <param name="activateMode">
		/// SET=on: Activates the autofunction <b>software whitebalance</b><br/>
		/// DISABLE = off: Deactivates the autofunction <b>software whitebalance</b><br/>
		/// </param>
		/// <returns>
		/// + Status.Success
		/// + Status.NoSuccess
		/// + Status.Invalid Camera Handle: Handle not valid or no
		/// camera connected
		/// + Status.Invalid Parameter
		/// </returns>
		public unsafe Status SetEnable(ActivateMode activateMode)
		{
			uint uiCommand;
			uint uiParams;
			void* Vparams;

			// The enum value goes to the driver as its numeric value, so ActivateMode members must
			// match the driver's codes.
			uiCommand = (uint)activateMode;
			// Marshal.SizeOf on a uint gives 4. The size is computed from the variable, so it
			// keeps matching the buffer if the type changes.
			uiParams = (uint)Marshal.SizeOf(uiCommand);
			// uiCommand is a local on the stack, so its address stays fixed for the whole call
			// without pinning.
			Vparams = &uiCommand;

			// The driver reads a 32-bit unsigned value through Vparams, and uiParams tells it that
			// size (4 bytes). Changing uiCommand to another type changes both the buffer and the
			// size the driver sees.
			return Interface.AutoParameter.Func(m_CameraHandle, (uint)Interface.AutoParameter.Command.IS_AWB_CMD_SET_ENABLE, Vparams, uiParams);
		}

		/// <summary>
		/// Activates/deactivates the <b>Software Whitebalance</b>.
		/// </summary>
		/// <param name="bEnable">
		/// true: Activates the autofunction <b>software whitebalance</b><br/>
		/// false: Deactivates the autofunction <b>software whitebalance</b>
		/// </param>
		/// <returns>
		/// + Status.Success
		/// + Status.NoSuccess
		/// + Status.Invalid Camera Handle: Handle not valid or no
		/// camera connected
		/// + Status.Invalid Parameter
		/// </returns>
		public unsafe Status SetEnable(bool bEnable)
		{
			uint uiCommand;
			uint uiParams;
			void* Vparams;

			// The driver expects 1 for on and 0 for off. Any other encoding of the bool would
			// reach the driver unchanged.
			uiCommand = (bEnable == true ? (uint)1 : (uint)0);
			uiParams = (uint)Marshal.SizeOf(uiCommand);
			Vparams = &uiCommand;

			return Interface.AutoParameter.Func(m_CameraHandle, (uint)Interface.AutoParameter.Command.IS_AWB_CMD_SET_ENABLE, Vparams, uiParams);
		}

		/// <summary>
		/// Retrieves the current setting of, whether the software whitebalance is
		/// active or not.
		/// </summary>
		/// <param name="bEnable">Receives the current setting of the software whitebalance:<br/>
		/// true: Software whitebalance is active<br/>
		/// false: Software whitebalance is inactive</param>
		/// <returns>
		/// + Status.Success
		/// + Status.NoSuccess
		/// + Status.Invalid Camera Handle: Handle not valid or no
		/// camera connected
		/// + Status.Invalid Parameter
		/// </returns>
		public unsafe Status GetEnable(out bool bEnable)
		{
			uint uiCommand = 0;
			uint uiParams;
			void* Vparams;
			Status statRet;

			// bEnable is set to false first, so a failed driver call reports the feature as
			// inactive rather than leaving the value undefined.
			bEnable = false;
			Vparams = &uiCommand;
			uiParams = (uint)Marshal.SizeOf(uiCommand);

			statRet = Interface.AutoParameter.Func(m_CameraHandle, (uint)Interface.AutoParameter.Command.IS_AWB_CMD_GET_ENABLE, Vparams, uiParams);
			if (statRet == Status.Success)
			{
				// Any nonzero value the driver writes counts as active, not just 1.
				bEnable = uiCommand == 0 ? false : true;
			}
			return statRet;
		}

		/// <summary>
		/// Retrieves the actual setting of, whether the software whitebalance is active or not.
		/// </summary>
		/// <param name="activateMode">
		/// Receives the current setting of the functions:<br>
		/// SET = on: software whitebalance is active<br>
		/// DISABLE = off: software whitebalance is inactive
		/// </param>
		/// <returns>
		/// + Status.Success
		/// + Status.NoSuccess
		/// + Status.Invalid Camera Handle: Handle not valid or no
		/// camera connected
		/// + Status.Invalid Parameter
		/// </returns>
		public unsafe Status GetEnable(out ActivateMode activateMode)
		{
			uint uiCommand = 0;
			uint uiParams;
			void* Vparams;
			Status statRet;

			// If the call fails, the caller sees Disable.
			activateMode = ActivateMode.Disable;
			Vparams = &uiCommand;
			uiParams = (uint)Marshal.SizeOf(uiCommand);

			statRet = Interface.AutoParameter.Func(m_CameraHandle, (uint)Interface.AutoParameter.Command.IS_AWB_CMD_GET_ENABLE, Vparams, uiParams);
			if (statRet == Status.Success)
			{
				// The raw driver value is cast without a range check. A value that no ActivateMode
				// member names still comes through as that number.
				activateMode = (ActivateMode)uiCommand;
			}
			return statRet;
		}

		/// <summary>
		/// Sets the <b>software whitebalance</b> type.
		/// </summary>
		/// <param name="type">
		/// Type
		/// </param>
		/// <returns>
		/// + Status.Success
		/// + Status.NoSuccess
		/// + Status.Invalid Camera Handle: Handle not valid or no
		/// camera connected
		/// + Status.NOT SUPPORTED: The function is not supported.
		/// + Status.Invalid Parameter
		/// </returns>
		public unsafe Status SetType(Defines.Whitebalance.Type type)
		{
			int iCommand;
			uint uiParams;
			void* Vparams;
			iCommand = (int)type;
			// The type goes to the driver as a 4-byte signed int, matching the int buffer.
			uiParams = (uint)Marshal.SizeOf(iCommand);
			Vparams = &iCommand;

			return Interface.AutoParameter.Func(m_CameraHandle, (uint)Interface.AutoParameter.Command.IS_AWB_CMD_SET_TYPE, Vparams, uiParams);
		}

		/// <summary>
		/// Retrieves the <b>software whitebalance</b> type.
		/// </summary>
		/// <param name="type">
		/// Receives the current type
		/// </param>
		/// <returns>
		/// + Status.Success
		/// + Status.NoSuccess
		/// + Status.Invalid Camera Handle: Handle not valid or no
		/// camera connected
		/// + Status.NOT SUPPORTED: The function is not supported.
		/// + Status.Invalid Parameter
		/// </returns>
		public unsafe Status GetType(out Defines.Whitebalance.Type type)
		{
			int iRetCommand = 0;
			void* Vparams;
			uint uiParams;
			Status statRet;

			Vparams = &iRetCommand;
			uiParams = (uint)Marshal.SizeOf(iRetCommand);

			statRet = Interface.AutoParameter.Func(m_CameraHandle, (uint)Interface.AutoParameter.Command.IS_AWB_CMD_GET_TYPE, Vparams, uiParams);
			// type is assigned even when the call fails. In that case it holds whatever is in the
			// buffer, which is 0 unless the driver wrote to it.
			type = (Defines.Whitebalance.Type)iRetCommand;
			return statRet;
		}

		/// <summary>
		/// Retrieves the supported <b>software whitebalance</b> types.
		/// </summary>
		/// <param name="supported">
		/// Receives the supported types..
		/// </param>
		/// <returns>
		/// + Status.Success
		/// + Status.NoSuccess
		/// + Status.Invalid Camera Handle: Handle not valid or no
		/// camera connected
		/// + Status.NOT SUPPORTED: The function is not supported.
		/// + Status.Invalid Parameter
		/// </returns>
		public unsafe Status GetSupportedType(out Defines.Whitebalance.Type supported)
		{
			int iRetCommand = 0;
			void* Vparams;
			uint uiParams;
			Status statRet;

			Vparams = &iRetCommand;
			uiParams = (uint)Marshal.SizeOf(iRetCommand);

			statRet = Interface.AutoParameter.Func(m_CameraHandle, (uint)Interface.AutoParameter.Command.IS_AWB_CMD_GET_SUPPORTED_TYPES, Vparams, uiParams);
			// As in GetType, the value is assigned whatever the status. Callers must check the
			// return value before trusting it.
			supported = (Defines.Whitebalance.Type)iRetCommand;
			return statRet;
		}

		/// <summary>
		/// Sets the <b>software whitebalance</b> color model.
		/// </summary>
		/// <param name="colorMode">
		/// Color model to set.
		/// </param>
		/// <returns>
		/// + Status.Success
		/// + Status.NoSuccess
		/// + Status.Invalid Camera Handle: Handle not valid or no
		/// camera connected
		/// + Status.NOT SUPPORTED: The function is not supported.
		/// + Status.Invalid Parameter
		/// </returns>
		public unsafe Status SetColorModel(ColorTemperatureRgbMode colorMode)
		{
			int iCommand;
			uint uiParams;
			void* Vparams;
			iCommand = (int)colorMode;
			// The color mode goes to the driver as a 4-byte signed int. The enum's numeric values
			// must match the driver's codes.
			uiParams = (uint)Marshal.SizeOf(iCommand);
			Vparams = &iCommand;

			return Interface.AutoParameter.Func(m_CameraHandle, (uint)Interface.AutoParameter.Command.IS_AWB_CMD_SET_RGB_COLOR_MODEL, Vparams, uiParams);

		}

		/// <summary>
		/// Retrieves the current <b>software whitebalance</b> color model.
		/// </summary>
		/// <param name="colorMode">
		/// Receives the current color model.
		/// </param>
		/// <returns>
		/// + Status.Success
		/// + Status.NoSuccess
		/// + Status.Invalid Camera Handle: Handle not valid or no
		/// camera connected
		/// + Status.NOT SUPPORTED: The function is not supported.
		/// + Status.Invalid Parameter
		/// </returns>
		public unsafe Status GetColorModel(out ColorTemperatureRgbMode colorMode)
		{
			int iRetCommand = 0;
			uint uiParams;
			void* Vparams;
			Status statRet;

			Vparams = &iRetCommand;
			uiParams = (uint)Marshal.SizeOf(iRetCommand);

			statRet = Interface.AutoParameter.Func(m_CameraHandle, (uint)Interface.AutoParameter.Command.IS_AWB_CMD_GET_RGB_COLOR_MODEL, Vparams, uiParams);
			// The color model is cast from the buffer whether or not the driver succeeded. It is 0
			// unless the driver wrote to it.
			colorMode = (ColorTemperatureRgbMode)iRetCommand;
			return statRet;
		}

		/// <summary>
		/// Retrieves the supported <b>software whitebalance</b> color models.
		/// </summary>
		/// <param name="colorModeSupported">
		/// Receives the supported color models.
		/// </param>
		/// <returns>
		/// + Status.Success
		/// + Status.NoSuccess
		/// + Status.Invalid Camera Handle: Handle not valid or no
		/// camera connected
		/// + Status.NOT SUPPORTED: The function is not supported
		/// + Status.Invalid Parameter
		/// </returns>
		public unsafe Status GetSupportedColorModel(out ColorTemperatureRgbMode colorModeSupported)
		{
			int iRetCommand = 0;
			uint uiParams;
			void* Vparams;
			Status statRet;

			Vparams = &iRetCommand;
			uiParams = (uint)Marshal.SizeOf(iRetCommand);

			statRet = Interface.AutoParameter.Func(m_CameraHandle, (uint)Interface.AutoParameter.Command.IS_AWB_CMD_GET_SUPPORTED_RGB_COLOR_MODELS, Vparams, uiParams);
			// The supported-model value is cast even on failure, so check the status first. It may
			// hold several flags combined.
			colorModeSupported = (ColorTemperatureRgbMode)iRetCommand;
			return statRet;
		}

		/// <summary>
		/// Returns the range of possible settings.
		/// Note: You should first get the information about the autofeatures
		/// with the AutoFeatures.GetInfo() function before using this function!
		/// </summary>
		/// <param name="min">Receives the lower limit.</param>
		/// <param name="max">Receives the upper limit.</param>
		/// <param name="inc">Receives the increment within the given limits.
		/// Increment of 1 means that any value in range min to max is valid.
		/// </param>
		/// <returns>
		/// + Status.Success
		/// </returns>
		public Status GetReferenceRange(out int min, out int max, out int inc)
		{
			min = (int)Interface.SetAutoParameter.Values.IS_MIN_AUTO_WB_REFERENCE;
			max = (int)Interface.SetAutoParameter.Values.IS_MAX_AUTO_WB_REFERENCE;
			inc = 1;
			return Status.Success;
		}

		/// <summary>
		/// Method returning whether the <b>software whitebalance</b> is supported.
		/// </summary>
		/// <param name="supported">
		/// Receives information about whether the function is supported or not.<br/>
		/// false: Software whitebalance not supported<br/>
		/// true: Software whitebalance supported</param>
		/// <returns>
		/// + Status.Success
		/// + Status.NoSuccess
		/// + Status.InvalidParameter
		/// </returns>
		public Status GetSupported(out bool supported)
		{
			Types.AutoFeature.Information autoSupp;
			Status iRet;

			supported = false;

			// This relies on m_CamParent being set. Instances built with the parameterless
			// constructor used for XML deserialization have no parent camera through this path.
			iRet = m_CamParent.AutoFeatures.GetInfo(out autoSupp);
			if (iRet == Status.Success)
			{
				// Whitebalance support is read as one bit of the AutoAbility flags from
				// AutoFeatures.GetInfo. Other bits in the mask do not affect the result.
				supported = (autoSupp.AutoAbility & AutoAbilityMode.Whitebalance) == AutoAbilityMode.Whitebalance;
			}

			return iRet;
		}

		/// <summary>
		/// Method returning whether the software whitebalance is supported.
		/// </summary>
		public bool Supported
		{
			get
			{
				bool supported;
				// The status is discarded, so a failed GetInfo makes the property read false.
				GetSupported(out supported);
				return supported;
			}
		}
	}

	/// <summary>
	/// This class implements the autofeature <b> software whitebalance frame skip </b> of the camera.
	/// </summary>
	public class AutoFeaturesSoftwareWhitebalanceFrameSkip : IBaseSubCamera
    {
		/// <summary>
		/// Initializes the class
		/// </summary>
		/// <param name="parent">The settings are applied for this
		/// camera object.</param>
        public AutoFeaturesSoftwareWhitebalanceFrameSkip(Camera parent) : base(parent) { }
		/// <summary>
		/// This constructor is internally used only. It is used for
		/// deserializing from the class' XML output.
		/// </summary>
		internal AutoFeaturesSoftwareWhitebalanceFrameSkip() : base() { }

		/// <summary>
		/// Sets the frame skip.
		/// </summary>
		/// <param name="frameSkip">
		/// The value to set, Range 0..
		/// </param>
		/// <returns>
		/// + Status.Success
		/// + Status.NoSuccess
		/// </returns>
		public unsafe Status Set(uint frameSkip)
		{
			// The frame skip count is passed to the driver as a double, like every
			// SetAutoParameter value.
			double value = 0;

			value = frameSkip;
			return Interface.SetAutoParameter.Func(m_CameraHandle, (int)Interface.SetAutoParameter.Command.IS_SET_AUTO_WB_SKIPFRAMES, &value, null);
		}

		/// <summary>
		/// Retrieves the current setting for the frame skip.
		/// </summary>
		/// <param name="frameSkip">Receives the current frameSkip value.</param>
		/// <returns>
		/// + Status.Success
		/// + Status.NoSuccess
		/// </returns>
		public unsafe Status Get(out uint frameSkip)
		{
			double value = 0;
			Status statRet = Status.NoSuccess;

			frameSkip = 0;

			// The get and set commands both go through the same entry point. Only the command code
			// differs.
			statRet = Interface.SetAutoParameter.Func(m_CameraHandle, (int)Interface.SetAutoParameter.Command.IS_GET_AUTO_WB_SKIPFRAMES, &value, null);
			if (statRet == Status.Success)
			{
				// Truncates toward zero. The result stays 0 on failure.
				frameSkip = (uint)value;
			}
			return statRet;
		}
		/// <summary>
		/// Returns the range of possible settings.
		/// Note: You should first get the information about the autofeatures
		/// with the AutoFeatures.GetInfo() function before using this function!
		/// </summary>
		/// <param name="min">Receives the lower limit.</param>
		/// <param name="max">Receives the upper limit.</param>
		/// <param name="inc">Receives the increment within the given limits.
		/// Increment of 1 means that any value in range min to max is valid.
		/// </param>
		/// <returns>
		/// + Status.Success
		/// + Status.NoSuccess
		/// + Status.InvalidParameter
		/// </returns>
		public unsafe Status GetRange(out uint min, out uint max, out uint inc)
		{
			double MinValue = 0;
			double MaxValue = 0;

			// All three outputs are 0 on failure, which callers can tell from a valid range only
			// by checking the status.
			min = max = inc = 0;
			Status statRet = Status.NoSuccess;

			// The driver writes the minimum into MinValue and the maximum into MaxValue.
			statRet = Interface.SetAutoParameter.Func(m_CameraHandle, (int)Interface.SetAutoParameter.Command.IS_GET_AUTO_WB_SKIPFRAMES_RANGE, &MinValue, &MaxValue);
			if (statRet == Status.Success)
			{
				min = (uint)MinValue;
				max = (uint)MaxValue;
				// The increment is not reported by the driver, so it is fixed at 1 here.
				inc = 1;
			}
			return statRet;
		}

		/// <summary>
		/// Returns the range of possible settings as structure.
		/// </summary>
		/// <param name="range">reference to desired range</param>
		/// <returns>
		/// + Status.Success
		/// + Status.NoSuccess
		/// + Status.InvalidParameter
		/// </returns>
		public Status GetRange(out Range<uint> range)
		{
			range = new Range<uint>();
			uint min, max, inc;

			// Delegates to the driver-backed overload. On failure the range keeps the defaults of
			// a new Range<uint>.
			Status statRet = GetRange(out min, out max, out inc);
			if (statRet == Status.Success)
			{
				range.Minimum = min;
				range.Maximum = max;
				range.Increment = inc;
			}
			return statRet;
		}
	}

	/// <summary>
	/// This class implements the autofeature <b> software whitebalance red gain</b>
   /// and <b> software whitebalance blue gain</b> of the camera.
	/// </summary>
	public class AutoFeaturesSoftwareWhitebalanceGain : IBaseSubCamera
	{
		/// <summary>
		/// Initializes the class
		/// </summary>
		/// <param name="parent">The settings are applied for this
		/// camera object.</param>
		public AutoFeaturesSoftwareWhitebalanceGain(Camera parent) : base(parent) { }
		/// <summary>
		/// This constructor is internally used only. It is used for
		/// deserializing from the class' XML output.
		/// </summary>
		internal AutoFeaturesSoftwareWhitebalanceGain() : base() { }

		/// <summary>
		/// Sets the <b>software whitbalance reference gain range (min / max)</b>.
		/// </summary>
		/// <param name="min">
		/// Minimum reference gain value.
		/// </param>
		/// <param name="max">
		/// Maximum reference gain value.
		/// </param>
		/// <returns>
		/// + Status.Success
		/// + Status.NoSuccess
		/// + Status.InvalidCameraHandle: Handle not valid or no
		/// camera connected
		/// + Status.InvalidParameter
		/// </returns>
		public unsafe Status SetRange(int min, int max)
		{
			// int to double is exact, so min and max reach the driver unchanged. No check is made
			// here that min is at most max; that is left to the driver.
			double MinValue = min;
			double MaxValue = max;

			return Interface.SetAutoParameter.Func(m_CameraHandle, (int)Interface.SetAutoParameter.Command.IS_SET_AUTO_WB_GAIN_RANGE, &MinValue, &MaxValue);
		}

		/// <summary>
		/// Sets the range of possible
		/// <b>software whitebalance reference gain range (min / max)</b>.
		/// </summary>
		/// <param name="range">Upper and lower limit.</param>
		/// <returns>
		/// + Status.Success
		/// + Status.NoSuccess
		/// + Status.InvalidCameraHandle: Handle not valid or no
		/// camera connected
		/// + Status.InvalidParameter
		/// </returns>
		public Status SetRange(Range<int> range)
		{
			// Only Minimum and Maximum are used, and Increment is ignored.
			return SetRange(range.Minimum, range.Maximum);
		}

		/// <summary>
		/// Returns the range of possible
		/// <b>software whitebalance reference gain range (min / max)</b>.
		/// </summary>
		/// <param name="min">Receives the lower limit.</param>
		/// <param name="max">Receives the upper limit.</param>
		/// <param name="inc">Receives the increment within the given limits.
		/// Increment of 1 means that any value in range min to max is valid.
		/// </param>
		/// <returns>
		/// + Status.Success
		/// + Status.NoSuccess
		/// + Status.InvalidParameter
		/// </returns>
		public unsafe Status GetRange(out int min, out int max, out int inc)
		{
			double MinValue = 0;
			double MaxValue = 0;
			// The driver does not write IncValue. It stays 1, so inc is always 1 on success.
			double IncValue = 1;

			min = max = inc = 0;
			Status statRet = Status.NoSuccess;

			// This queries the default reference range rather than the range set with SetRange.
			statRet = Interface.SetAutoParameter.Func(m_CameraHandle, (int)Interface.SetAutoParameter.Command.IS_GET_AUTO_WB_GAIN_RANGE, &MinValue, &MaxValue);
			if (statRet == Status.Success)
			{
				// Truncating casts turn a fractional limit such as 127.6 into 127.
				min = (int)MinValue;
				max = (int)MaxValue;
				inc = (int)IncValue;
			}
			return statRet;
		}

		/// <summary>
		/// Returns the range of possible
		/// <b>software whitebalance reference gain range (min / max)</b>
		/// as structure.
		/// </summary>
		/// <param name="range">reference to desired range</param>
		/// <returns>
		/// + Status.Success
		/// + Status.NoSuccess
		/// + Status.InvalidParameter
		/// </returns>
		public Status GetRange(out Range<int> range)
		{
			int min, max, inc;
			min = max = inc = 0;
			range = new Range<int>();
			// On failure the range keeps the defaults of the new Range<int>.
			Status statRet = GetRange(out min, out max, out inc);
			if (statRet == Status.Success)
			{
				range.Minimum = min;
				range.Maximum = max;
				range.Increment = inc;
			}
			return statRet;
		}
	}

	/// <summary>
	/// This class implements the autofeature <b>software hysteresis</b> of the camera.
	/// </summary>
	public class AutoFeaturesSoftwareWhitebalanceHysteresis : IBaseSubCamera
	{
		/// <summary>
		/// Initializes the class
		/// </summary>
		/// <param name="parent">The settings are applied for this
		/// camera object.</param>
		public AutoFeaturesSoftwareWhitebalanceHysteresis(Camera parent) : base(parent) { }
		/// <summary>
		/// This constructor is internally used only. It is used for
		/// deserializing from the class' XML output.
		/// </summary>
		internal AutoFeaturesSoftwareWhitebalanceHysteresis() : base() { }

		/// <summary>
		/// Sets the <b>software whitebalance hysteresis</b>.
		/// Range from 0 to ....
		/// </summary>
		/// <param name="hysteresis">Value to set, in percent, Range 0..</param>
		/// <returns>
		/// + Status.Success
		/// + Status.NoSuccess
		/// + Status.InvalidCameraHandle: Handle not valid or no
		/// camera connected
		/// + Status.InvalidParameter
		/// </returns>
		public unsafe Status Set(uint hysteresis)
		{
			double value = 0;

			// Hysteresis is passed to the driver as a double. Any uint value converts exactly.
			value = hysteresis;
			return Interface.SetAutoParameter.Func(m_CameraHandle, (int)Interface.SetAutoParameter.Command.IS_SET_AUTO_WB_HYSTERESIS, &value, null);
		}

		/// <summary>
		/// Retrieves the current setting for <b>software whitebalance hysteresis</b>.
		/// </summary>
		/// <param name="hysteresis">Receives the current setting.</param>
		/// <returns>
		/// + Status.Success
		/// + Status.NoSuccess
		/// + Status.InvalidCameraHandle: Handle not valid or no
		/// camera connected
		/// + Status.InvalidParameter
		/// </returns>
		public unsafe Status Get(out uint hysteresis)
		{
			double value = 0;
			Status statRet = Status.NoSuccess;

			hysteresis = 0;

			// Reads through the shared auto-parameter entry point with the get command.
			statRet = Interface.SetAutoParameter.Func(m_CameraHandle, (int)Interface.SetAutoParameter.Command.IS_GET_AUTO_WB_HYSTERESIS, &value, null);
			if (statRet == Status.Success)
			{
				// Truncation toward zero. The result stays 0 on failure.
				hysteresis = (uint)value;
			}
			return statRet;
		}
		/// <summary>
		/// Returns the range of possible settings.
		/// Note: You should first get the information about the autofeatures
		/// with the AutoFeatures.GetInfo() function before using this function!
		/// </summary>
		/// <param name="min">Receives the lower limit.</param>
		/// <param name="max">Receives the upper limit.</param>
		/// <param name="inc">Receives the increment within the given limits.
		/// Increment of 1 means that any value in range min to max is valid.
		/// </param>
		/// <returns>
		/// + Status.Success
		/// + Status.NoSuccess
		/// + Status.InvalidParameter
		/// </returns>
		public unsafe Status GetRange(out uint min, out uint max, out uint inc)
		{
			double MinValue = 0;
			double MaxValue = 0;

			min = max = inc = 0;
			Status statRet = Status.NoSuccess;

			// The range comes from the driver. Only min and max are written, and the step is fixed
			// to 1.
			statRet = Interface.SetAutoParameter.Func(m_CameraHandle, (int)Interface.SetAutoParameter.Command.IS_GET_AUTO_WB_HYSTERESIS_RANGE, &MinValue, &MaxValue);
			if (statRet == Status.Success)
			{
				min = (uint)MinValue;
				max = (uint)MaxValue;
				inc = 1;
			}
			return statRet;
		}

		/// <summary>
		/// Returns the range of possible settings as structure.
		/// </summary>
		/// <param name="range">reference to desired range</param>
		/// <returns>
		/// + Status.Success
		/// + Status.NoSuccess
		/// + Status.InvalidParameter
		/// </returns>
		public Status GetRange(out Range<uint> range)
		{
			range = new Range<uint>();
			uint min, max, inc;

			// On failure the range keeps the defaults of a new Range<uint>.
			Status statRet = GetRange(out min, out max, out inc);
			if (statRet == Status.Success)
			{
				range.Minimum = min;
				range.Maximum = max;
				range.Increment = inc;
			}
			return statRet;
		}
	}

   /// <summary>
   /// This class implements the autofeature <b> software whitebalance red offset</b>
   /// and <b> software whitebalance blue offset</b> of the camera.
   /// </summary>
   public class AutoFeaturesSoftwareWhitebalanceOffset : IBaseSubCamera
    {
      /// <summary>
      /// Initializes the class
      /// </summary>
      /// <param name="parent">The settings are applied for this
      /// camera object.</param>
		public AutoFeaturesSoftwareWhitebalanceOffset(Camera parent) : base(parent) { }
      /// <summary>
      /// This constructor is internally used only. It is used for
      /// deserializing from the class' XML output.
      /// </summary>
		internal AutoFeaturesSoftwareWhitebalanceOffset() : base() { }

      /// <summary>
      /// Sets the red and blue offset for <b>software whitebalance </b>.
      /// </summary>
      /// <param name="redOffset">
      /// Red offset to set(range: -50..50)
      /// </param>
      /// <param name="blueOffset">
      /// Blue offset to set(range: -50..50)
      /// </param>
      /// <returns>
      /// + Status.Success
      /// + Status.NoSuccess
      /// </returns>
      public unsafe Status Set(int redOffset, int blueOffset)
		{
			// Red and blue travel as two separate doubles in the two pointer parameters, red
			// first. Swapping the arguments swaps the channels.
			double RedValue = redOffset;
         double BlueValue = blueOffset;
			// No range check is made here. The driver decides what to do with values outside -50
			// to 50.
			return Interface.SetAutoParameter.Func(m_CameraHandle, (int)Interface.SetAutoParameter.Command.IS_SET_AUTO_WB_OFFSET, &RedValue, &BlueValue);
      }

      /// <summary>
      /// Retrieves the current red and blue offset <b>software whitebalance </b>.
      /// </summary>
      /// <param name="redOffset">Receives the current red offset value.(Range: -50..50)</param>
      /// <param name="blueOffset">Receives the current blue offset value.(Range: -50..50)</param>
      /// <returns>
      /// + Status.Success
      /// + Status.NoSuccess
      /// </returns>
      public unsafe Status Get(out int redOffset, out int blueOffset)
		{
			double RedValue = 0;
			double BlueValue = 0;
         Status statRet = Status.NoSuccess;

			redOffset = blueOffset = 0;

			// The driver writes red into the first buffer and blue into the second, matching the
			// order used by Set.
			statRet = Interface.SetAutoParameter.Func(m_CameraHandle, (int)Interface.SetAutoParameter.Command.IS_GET_AUTO_WB_OFFSET, &RedValue, &BlueValue);
         if (statRet == Status.Success)
         {
            // Truncating casts. Both outputs stay 0 if the call fails.
            redOffset = (int)RedValue;
            blueOffset = (int)BlueValue;
         }
         return statRet;
      }

      /// <summary>
      /// Retrieves the range of possible settings of <b>software whitebalance</b> offset.
      /// Note: You should first get the information about the autofeatures
      /// with the AutoFeatures.GetInfo() function before using this function!
      /// </summary>
      /// <param name="min">Receives the lower limit.</param>
      /// <param name="max">Receives the upper limit.</param>
      /// <param name="inc">Receives the increment within the given limits.
      /// Increment of 1 means that any value in range min to max is valid.
      /// </param>
      /// <returns>
      /// + Status.Success
      /// </returns>
      public Status GetRange(out int min, out int max, out int inc)
		{
			// This fixed -50 to 50 range with step 1 is not read from the driver. The per-channel
			// overload asks the driver instead.
			min = (int)Interface.SetAutoParameter.Values.IS_MIN_AUTO_WB_OFFSET; max = (int)Interface.SetAutoParameter.Values.IS_MAX_AUTO_WB_OFFSET; inc = 1;
			return Status.Success;
		}

		/// <summary>
		/// Returns the range of possible
		/// <b>software whitebalance offset range (min / max)</b> as structure.
		/// </summary>
		/// <param name="range">reference to desired range</param>
		/// <returns>
		/// + Status.Success
		/// </returns>
		public Status GetRange(out Range<int> range)
		{
			int min, max, inc;
			min = max = inc = 0;
			range = new Range<int>();
			// On failure the range would keep the defaults of a new Range<int>, though the fixed
			// overload always succeeds.
			Status statRet = GetRange(out min, out max, out inc);
			if (statRet == Status.Success)
			{
				range.Minimum = min;
				range.Maximum = max;
				range.Increment = inc;
			}
			return statRet;
		}

      /// <summary>
      /// Retrieves the default for <b>software whitebalance</b> offset values.
      /// </summary>
      /// <param name="offset">Receives the default value.</param>
      /// <returns>
      /// + Status.Success
      /// </returns>
      public Status GetDefault(out int offset)
		{
			// The single-value default is fixed at 0. The two-channel overload asks the driver
			// instead.
			offset = (int)Interface.SetAutoParameter.Values.IS_DEFAULT_AUTO_WB_OFFSET;
			return Status.Success;
		}
      /// <summary>
      /// Retrieves the default for <b>software whitebalance offsets</b>.
      /// </summary>
      /// <param name="offsetRed">Receives the default offset for red channel.</param>
      /// <param name="offsetBlue">Receives the default offset for blue channel.</param>
      /// <returns>
      /// + Status.Success
      /// + Status.NoSuccess
      /// </returns>
      public unsafe Status GetDefault(out int offsetRed, out int offsetBlue)
      {
			double RedOffsetValue = 0;
			double BlueOffsetValue = 0;
         Status statRet = Status.NoSuccess;

			offsetRed = offsetBlue = 0;
			// The driver supplies the per-channel defaults, red in the first buffer and blue in
			// the second.
			statRet = Interface.SetAutoParameter.Func(m_CameraHandle, (int)Interface.SetAutoParameter.Command.IS_GET_AUTO_WB_OFFSET_DEF, &RedOffsetValue, &BlueOffsetValue);
         if (statRet == Status.Success)
         {
            // Only assigned on success. Otherwise both stay 0.
            offsetRed = (int)RedOffsetValue;
            offsetBlue = (int)BlueOffsetValue;
         }
         return statRet;
      }

      /// <summary>
      /// Retrieves the range of possible settings of <b>software whitebalance</b> red/blue offset.
      /// Note: You should first get the information about the autofeatures
      /// with the AutoFeatures.GetInfo() function before using this function!
      /// </summary>
      /// <param name="rangeRed">Receives the lower and the upper limit and the increment
      /// for the red offset.</param>
      /// <param name="rangeBlue">Receives the lower and the upper limit and the increment
      /// for the blue offset.</param>
      /// <returns>
      /// + Status.Success
      /// + Status.NoSuccess
      /// </returns>
		public Status GetRange(out Range<int> rangeRed, out Range<int> rangeBlue)
		{
			Status statRetRed;
			Status statRetBlue;
			double minRedVal = 0;
			double maxRedVal = 0;
			double minBlueVal = 0;
			double maxBlueVal = 0;

			// Both out parameters are assigned before any driver call, because C# requires every
			// out parameter to be set on every path.
			rangeRed = rangeBlue = (new Range<int>());
			// The minima and the maxima come from two separate driver queries, each filling the red
			// and the blue value through ref parameters. Both queries always run, even when the
			// first one fails.
			statRetRed = Interface.SetAutoParameter.Func(m_CameraHandle, (int)Interface.SetAutoParameter.Command.IS_GET_AUTO_WB_OFFSET_MIN, ref minRedVal, ref minBlueVal);
			statRetBlue = Interface.SetAutoParameter.Func(m_CameraHandle, (int)Interface.SetAutoParameter.Command.IS_GET_AUTO_WB_OFFSET_MAX, ref maxRedVal, ref maxBlueVal);
			// Both ranges are filled only when both queries succeed. Otherwise they keep the
			// freshly constructed defaults, and the Increment field is never set from driver data
			// here.
			if ((statRetRed == Status.Success) && (statRetBlue == Status.Success))
			{
				rangeRed.Minimum = (int)minRedVal;
				rangeRed.Maximum = (int)maxRedVal;

				rangeBlue.Minimum = (int)minBlueVal;
				rangeBlue.Maximum = (int)maxBlueVal;
			}
			// Any failure of either query comes back as Status.NoSuccess, so the specific driver
			// status of the failing call is not passed on to the caller.
			if ((statRetRed != Status.Success) || (statRetBlue != Status.Success))
				return Status.NoSuccess;
			return Status.Success;
		}
   }

	/// <summary>
	/// This class implements the autofeature <b> software whitebalance speed </b> of the camera.
	/// </summary>
	public class AutoFeaturesSoftwareWhitebalanceSpeed : IBaseSubCamera
	{
		/// <summary>
		/// Initializes the class
		/// </summary>
		/// <param name="parent">The settings are applied for this
		/// camera object.</param>
		public AutoFeaturesSoftwareWhitebalanceSpeed(Camera parent) : base(parent) { }
		/// <summary>
		/// This constructor is internally used only. It is used for
		/// deserializing from the class' XML output.
		/// </summary>
		internal AutoFeaturesSoftwareWhitebalanceSpeed() : base() { }

		/// <summary>
		/// Sets the <b>software whitebalance</b> speed. Range from 0 to 100%
		/// </summary>
		/// <param name="speed">The value to set, in percent</param>
		/// <returns>
		/// + Status.Success
		/// + Status.NoSuccess
		/// </returns>
		public unsafe Status Set(uint speed)
		{
			double value = 0;

			value = speed;
			return Interface.SetAutoParameter.Func(m_CameraHandle, (int)Interface.SetAutoParameter.Command.IS_SET_AUTO_WB_SPEED, &value, null);
		}

		/// <summary>
		/// Retrieves the current setting for the <b>software whitebalance</b> speed.
		/// </summary>
		/// <param name="speed">Receives the current speed value.</param>
		/// <returns>
		/// + Status.Success
		/// + Status.NoSuccess
		/// </returns>
		public unsafe Status Get(out uint speed)
		{
			double value = 0;
			Status statRet = Status.NoSuccess;
			speed = 0;

			// The get command code differs from the set command code. Both go through the same
			// entry point.
			statRet = Interface.SetAutoParameter.Func(m_CameraHandle, (int)Interface.SetAutoParameter.Command.IS_GET_AUTO_WB_SPEED, &value, null);
			if (statRet == Status.Success)
			{
				// Truncation toward zero. The result stays 0 on failure.
				speed = (uint)value;
			}
			return statRet;
		}

		/// <summary>
		/// Returns the range of possible settings.
		/// </summary>
		/// <param name="min">Receives the lower limit.</param>
		/// <param name="max">Receives the upper limit.</param>
		/// <param name="inc">Receives the increment within the given limits.
		/// Increment of 1 means that any value in range min to max is valid.
		/// </param>
		/// <returns>
		/// + Status.Success
		/// </returns>
		public Status GetRange(out uint min, out uint max, out uint inc)
		{
			min = (uint)Interface.SetAutoParameter.Values.IS_MIN_AUTO_WB_SPEED; max = (uint)Interface.SetAutoParameter.Values.IS_MAX_AUTO_WB_SPEED; inc = 1;
			return Status.Success;
		}

		/// <summary>
		/// Returns the range of possible settings as structure.
		/// </summary>
		/// <param name="range">reference to desired range</param>
		/// <returns>
		/// + Status.Success
		/// </returns>
		public Status GetRange(out Range<uint> range)
		{
			range = new Range<uint>();
			range.Minimum = (uint)Interface.SetAutoParameter.Values.IS_MIN_AUTO_WB_SPEED;
			range.Maximum = (uint)Interface.SetAutoParameter.Values.IS_MAX_AUTO_WB_SPEED;
			range.Increment = 1;
			return Status.Success;
		}

		/// <summary>
		/// Returns the parameters default value
		/// </summary>
		/// <param name="speed">
		/// Receives the default value
		/// </param>
		/// <returns>
		/// + Status.Success
		/// </returns>
		public Status GetDefault(out int speed)
		{
			speed = (int)Interface.SetAutoParameter.Values.IS_DEFAULT_AUTO_WB_SPEED;
			return Status.Success;
		}
	}

}
