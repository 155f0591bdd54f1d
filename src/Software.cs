using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace uEye
{
	/// <summary>
	/// Programs the software related values for the camera
	/// </summary>
	public class Software: IBaseSubCamera
	{
		#region Constructor

		/// <summary>
		/// Constructor
		/// Creates a new software instance.
		/// </summary>
		/// <param name="camParent">Camera to work with.</param>
		public Software( Camera camParent )
			: base( camParent )
		{
			// Create subsystem components
			m_Whitebalance = new WhiteBalance( camParent );
		}

		/// <summary>
		/// Parameterless constructor for use inside the assembly. The white balance subcomponent is
		/// created without a camera, so it has no parent camera attached.
		/// </summary>
		internal Software()
		{
			// Create subsystem components
			m_Whitebalance = new WhiteBalance();
		}
		#endregion

		#region Subcomponents

		/// <summary>
		/// Created once by each constructor. Never null after construction unless a caller assigns
		/// null through the public setter.
		/// </summary>
		private WhiteBalance m_Whitebalance;

		/// <summary>
		/// Gets the white balance subcomponent.
		/// </summary>
		public WhiteBalance WhiteBalance
		{
			get { return m_Whitebalance; }
			// Replaces the subcomponent outright. Nothing checks that the new instance belongs to
			// the same camera as this object.
			set { m_Whitebalance = value; }
		}
		#endregion

		#region Functions

		/// <summary>
		/// Enables or disables automatic gain control.
		/// </summary>
		/// <param name="bEnable">Enables or disables automatic gain control.</param>
		/// <returns>
		/// Success:
		/// Status.INVALID_CAMERA_HANDLE
		/// Errors:
		/// Status.INVALID_PARAMETER
		/// Status.INVALID_MODE
		/// Status.NOT_SUPPORTED
		/// Status.NO_SUCCESS
		/// </returns>
		public unsafe Defines.Status SetEnableAutoGain( bool bEnable )
		{
			int nRet = 0;
			// The native call only takes doubles, so the flag is sent as 1.0 for true and 0.0 for
			// false.
			double f64Enable = bEnable ? 1 : 0;
			// Passing null as the second value is how a single value is sent; only the first
			// pointer carries data for this command.
			nRet = ApiWrapper.SetAutoParameter( m_CameraHandle, (int)ApiWrapper.Command.IS_SET_ENABLE_AUTO_GAIN, &f64Enable, null );

			return (Defines.Status)nRet;
		}

		/// <summary>
		/// Gets the value whether automatic gain control is enabled or disabled.
		/// </summary>
		/// <param name="bEnable">Address for value whether automatic gain control is enabled or disabled.</param>
		/// <returns>
		/// Success:
		/// Status.INVALID_CAMERA_HANDLE
		/// Errors:
		/// Status.INVALID_PARAMETER
		/// Status.INVALID_MODE
		/// Status.NOT_SUPPORTED
		/// Status.NO_SUCCESS
		/// </returns>
		public unsafe Defines.Status GetEnableAutoGain( out bool bEnable )
		{
			int nRet = 0;
			double f64Enable = 0;
			// The out value is set before the call so that a failed call still leaves a defined
			// result of false.
			bEnable = false;

			// Reads go through the same native entry point as writes. The GET command makes it
			// write into f64Enable rather than read from it.
			nRet = ApiWrapper.SetAutoParameter( m_CameraHandle, (int)ApiWrapper.Command.IS_GET_ENABLE_AUTO_GAIN, &f64Enable, null );
			// The native value is only read after a successful call. Otherwise bEnable stays
			// false.
			if( nRet == (int)uEye.Defines.Status.Success )
			{
				// convert value
				if( f64Enable == 1 )
				{
					bEnable = true;
				}
			}

			return (Defines.Status)nRet;
		}

		/// <summary>
		/// Enables or disables automatic shutter control.
		/// </summary>
		/// <param name="bEnable">Enables or disables automatic shutter control.</param>
		/// <returns>
		/// Success:
		/// Status.INVALID_CAMERA_HANDLE
		/// Errors:
		/// Status.INVALID_PARAMETER
		/// Status.INVALID_MODE
		/// Status.NOT_SUPPORTED
		/// Status.NO_SUCCESS
		/// </returns>
		public unsafe Defines.Status SetEnableAutoShutter( bool bEnable )
		{
			int nRet = 0;
			// Same encoding as the other flags: 1.0 turns the feature on and 0.0 turns it off.
			double f64Enable = bEnable ? 1 : 0;

			nRet = ApiWrapper.SetAutoParameter( m_CameraHandle, (int)ApiWrapper.Command.IS_SET_ENABLE_AUTO_SHUTTER, &f64Enable, null );

			return (Defines.Status)nRet;
		}

		/// <summary>
		/// Gets the value whether automatic shutter controlss is enabled or disabled.
		/// </summary>
		/// <param name="bEnable">Address for the value whether automatic shutter control is enabled or disabled.</param>
		/// <returns>
		/// Success:
		/// Status.INVALID_CAMERA_HANDLE
		/// Errors:
		/// Status.INVALID_PARAMETER
		/// Status.INVALID_MODE
		/// Status.NOT_SUPPORTED
		/// Status.NO_SUCCESS
		/// </returns>
		public unsafe Defines.Status GetEnableAutoShutter( out bool bEnable )
		{
			int nRet = 0;
			double f64Enable = 0;
			// Defaults to false, so a caller that ignores the status still gets a defined value.
			bEnable = false;

			nRet = ApiWrapper.SetAutoParameter( m_CameraHandle, (int)ApiWrapper.Command.IS_GET_ENABLE_AUTO_SHUTTER, &f64Enable, null );
			if( nRet == (int)uEye.Defines.Status.Success )
			{
				// convert value
				if( f64Enable == 1 )
				{
					bEnable = true;
				}
			}

			return (Defines.Status)nRet;
		}

		/// <summary>
		/// Enables or disables automatic white balance control.
		/// </summary>
		/// <param name="bEnable">Enables or disables automatic white balance control.</param>
		/// <returns>
		/// Success:
		/// Status.INVALID_CAMERA_HANDLE
		/// Errors:
		/// Status.INVALID_PARAMETER
		/// Status.INVALID_MODE
		/// Status.NOT_SUPPORTED
		/// Status.NO_SUCCESS
		/// </returns>
		public unsafe Defines.Status SetEnableAutoWhiteBalance( bool bEnable )
		{
			int nRet = 0;
			// Sent as 1.0 or 0.0 because the native parameter is a double.
			double f64Enable = bEnable ? 1 : 0;

			nRet = ApiWrapper.SetAutoParameter( m_CameraHandle, (int)ApiWrapper.Command.IS_SET_ENABLE_AUTO_WHITEBALANCE, &f64Enable, null );

			return (Defines.Status)nRet;
		}

		/// <summary>
		/// Gets the value whether automatic white balance control is enabled or disabled.
		/// </summary>
		/// <param name="bEnable">Address for the value whether automatic white balance control is enabled or disabled.</param>
		/// <returns>
		/// Success:
		/// Status.INVALID_CAMERA_HANDLE
		/// Errors:
		/// Status.INVALID_PARAMETER
		/// Status.INVALID_MODE
		/// Status.NOT_SUPPORTED
		/// Status.NO_SUCCESS
		/// </returns>
		public unsafe Defines.Status GetEnableAutoWhiteBalance( out bool bEnable )
		{
			int nRet = 0;
			double f64Enable = 0;
			// Stays false unless the call succeeds and reports exactly 1.
			bEnable = false;

			nRet = ApiWrapper.SetAutoParameter( m_CameraHandle, (int)ApiWrapper.Command.IS_GET_ENABLE_AUTO_WHITEBALANCE, &f64Enable, null );
			if( nRet == (int)uEye.Defines.Status.Success )
			{
				// convert value
				if( f64Enable == 1 )
				{
					bEnable = true;
				}
			}

			return (Defines.Status)nRet;
		}

		/// <summary>
		/// Enables or disables automatic frame rate control.
		/// </summary>
		/// <param name="bEnable">Enables or disables automatic frame rate control.</param>
		/// <returns>
		/// Success:
		/// Status.INVALID_CAMERA_HANDLE
		/// Errors:
		/// Status.INVALID_PARAMETER
		/// Status.INVALID_MODE
		/// Status.NOT_SUPPORTED
		/// Status.NO_SUCCESS
		/// </returns>
		public unsafe Defines.Status SetEnableAutoFramerate( bool bEnable )
		{
			int nRet = 0;
			// Sent as 1.0 or 0.0 because the native parameter is a double.
			double f64Enable = bEnable ? 1 : 0;

			nRet = ApiWrapper.SetAutoParameter( m_CameraHandle, (int)ApiWrapper.Command.IS_SET_ENABLE_AUTO_FRAMERATE, &f64Enable, null );

			return (Defines.Status)nRet;
		}

		/// <summary>
		/// Gets the value whether automatic frame rate control is enabled or disabled.
		/// </summary>
		/// <param name="bEnable">Address for value whether automatic frame rate control is enabled or disabled.</param>
		/// <returns>
		/// Success:
		/// Status.INVALID_CAMERA_HANDLE
		/// Errors:
		/// Status.INVALID_PARAMETER
		/// Status.INVALID_MODE
		/// Status.NOT_SUPPORTED
		/// Status.NO_SUCCESS
		/// </returns>
		public unsafe Defines.Status GetEnableAutoFramerate( out bool bEnable )
		{
			int nRet = 0;
			double f64Enable = 0;
			// Stays false unless the call succeeds and reports exactly 1.
			bEnable = false;

			nRet = ApiWrapper.SetAutoParameter( m_CameraHandle, (int)ApiWrapper.Command.IS_GET_ENABLE_AUTO_FRAMERATE, &f64Enable, null );
			if( nRet == (int)uEye.Defines.Status.Success )
			{
				// convert value
				if( f64Enable == 1 )
				{
					bEnable = true;
				}
			}

			return (Defines.Status)nRet;
		}

		/// <summary>
		/// Sets the setpoint of the automatic brightness control.
		/// </summary>
		/// <param name="s32Value">Setpoint of the automatic brightness control.</param>
		/// <returns>
		/// Success:
		/// Status.INVALID_CAMERA_HANDLE
		/// Errors:
		/// Status.INVALID_PARAMETER
		/// Status.INVALID_MODE
		/// Status.NOT_SUPPORTED
		/// Status.NO_SUCCESS
		/// </returns>
		public unsafe Defines.Status SetAutoReference( int s32Value )
		{
			int nRet = 0;
			// An int fits exactly in a double, so the setpoint reaches the library unchanged. The
			// range check is left to the native side; GetAutoBrightnessReferenceRange gives 0 to
			// 255.
			double f64Value = s32Value;

			nRet = ApiWrapper.SetAutoParameter( m_CameraHandle, (int)ApiWrapper.Command.IS_SET_AUTO_REFERENCE, &f64Value, null );

			return (Defines.Status)nRet;
		}

		/// <summary>
		/// Gets the setpoint of the automatic brightness control.
		/// </summary>
		/// <param name="s32Value">Setpoint of the automatic brightness control.</param>
		/// <returns>
		/// Success:
		/// Status.INVALID_CAMERA_HANDLE
		/// Errors:
		/// Status.INVALID_PARAMETER
		/// Status.INVALID_MODE
		/// Status.NOT_SUPPORTED
		/// Status.NO_SUCCESS
		/// </returns>
		public unsafe Defines.Status GetAutoReference( out int s32Value )
		{
			int nRet = 0;
			double f64Value = 0;
			// Zero is returned when the call fails.
			s32Value = 0;

			nRet = ApiWrapper.SetAutoParameter( m_CameraHandle, (int)ApiWrapper.Command.IS_GET_AUTO_REFERENCE, &f64Value, null );
			if( nRet == (int)Defines.Status.Success )
			{
				// convert value
				s32Value = (int)f64Value;
			}

			return (Defines.Status)nRet;
		}

		/// <summary>
		/// Reads out the adjustable range of the automatic brightness control.
		/// </summary>
		/// <param name="s32Min">Minimum value</param>
		/// <param name="s32Max">Maximum value</param>
		/// <param name="s32Inc">Increment value</param>
		/// <returns>
		/// Success:
		/// Errors:
		/// </returns>
		public Defines.Status GetAutoBrightnessReferenceRange( out int s32Min, out int s32Max, out int s32Inc )
		{
			// No native call is made here. The status is always Success and the range comes from
			// built-in constants.
			int nRet = 0;

			s32Min = (int)ApiWrapper.Values.IS_MIN_AUTO_BRIGHT_REFERENCE;
			s32Max = (int)ApiWrapper.Values.IS_MAX_AUTO_BRIGHT_REFERENCE;
			// The step is fixed at 1; it is not read from the camera.
			s32Inc = 1;

			return (Defines.Status)nRet;
		}

		/// <summary>
		/// Reads out the default setting of the automatic brightness control.
		/// </summary>
		/// <param name="s32Value">Default setting for the automatic brightness control.</param>
		/// <returns>
		/// Success:
		/// Errors:
		/// </returns>
		public Defines.Status GetDefaultAutoBrightnessReference( out int s32Value )
		{
			int nRet = 0;

			// Built-in value of 128, the midpoint of the 0 to 255 reference range. It does not
			// depend on the camera.
			s32Value = (int)ApiWrapper.Values.IS_DEFAULT_AUTO_BRIGHT_REFERENCE;

			return (Defines.Status)nRet;
		}

		/// <summary>
		/// Reads out the adjustable reference level range of the automatic white balance control.
		/// </summary>
		/// <param name="s32Min">Minimum value</param>
		/// <param name="s32Max">Maximum value</param>
		/// <param name="s32Inc">Increment value</param>
		/// <returns>
		/// Success:
		/// Errors:
		/// </returns>
		public Defines.Status GetAutoWhitebalanceReferenceRange( out int s32Min, out int s32Max, out int s32Inc )
		{
			// No native call; the range is fixed at 0 to 255 with step 1, and Success is always
			// returned.
			int nRet = 0;

			s32Min = (int)ApiWrapper.Values.IS_MIN_AUTO_WB_REFERENCE;
			s32Max = (int)ApiWrapper.Values.IS_MAX_AUTO_WB_REFERENCE;
			s32Inc = 1;

			return (Defines.Status)nRet;
		}

		/// <summary>
		/// Sets the maximum gain of the automatic gain control.
		/// </summary>
		/// <param name="s32Value">Maximum gain of the automatic gain control.</param>
		/// <returns>
		/// Success:
		/// Status.INVALID_CAMERA_HANDLE
		/// Errors:
		/// Status.INVALID_PARAMETER
		/// Status.INVALID_MODE
		/// Status.NOT_SUPPORTED
		/// Status.NO_SUCCESS
		/// </returns>
		public unsafe Defines.Status SetAutoGainMax( int s32Value )
		{
			int nRet = 0;
			// Sent unchanged as a double. The library decides whether the limit is accepted.
			double f64Value = s32Value;

			nRet = ApiWrapper.SetAutoParameter( m_CameraHandle, (int)ApiWrapper.Command.IS_SET_AUTO_GAIN_MAX, &f64Value, null );

			return (Defines.Status)nRet;
		}

		/// <summary>
		/// Gets the maximum gain of the automatic gain control.
		/// </summary>
		/// <param name="s32Value">Maximum gain of the automatic gain control.</param>
		/// <returns>
		/// Success:
		/// Status.INVALID_CAMERA_HANDLE
		/// Errors:
		/// Status.INVALID_PARAMETER
		/// Status.INVALID_MODE
		/// Status.NOT_SUPPORTED
		/// Status.NO_SUCCESS
		/// </returns>
		public unsafe Defines.Status GetAutoGainMax( out int s32Value )
		{
			int nRet = 0;
			double f64Value = 0;
			// Zero on failure; on success the value is truncated toward zero.
			s32Value = 0;

			nRet = ApiWrapper.SetAutoParameter( m_CameraHandle, (int)ApiWrapper.Command.IS_GET_AUTO_GAIN_MAX, &f64Value, null );
			if( nRet == (int)uEye.Defines.Status.Success )
			{
				// convert value
				s32Value = (int)f64Value;
			}

			return (Defines.Status)nRet;
		}

		/// <summary>
		/// Sets the maximum shutter speed of the automatic shutter control.
		/// </summary>
		/// <param name="f64Value">Maximum gain of the automatic shutter control.</param>
		/// <returns>
		/// Success:
		/// Status.INVALID_CAMERA_HANDLE
		/// Errors:
		/// Status.INVALID_PARAMETER
		/// Status.INVALID_MODE
		/// Status.NOT_SUPPORTED
		/// Status.NO_SUCCESS
		/// </returns>
		public unsafe Defines.Status SetAutoShutterMax( double f64Value )
		{
			// The parameter already has the native type, so its address is passed directly with no
			// conversion.
			int nRet = 0;

			nRet = ApiWrapper.SetAutoParameter( m_CameraHandle, (int)ApiWrapper.Command.IS_SET_AUTO_SHUTTER_MAX, &f64Value, null );

			return (Defines.Status)nRet;
		}

		/// <summary>
		/// Gets the maximum shutter speed of the automatic shutter control.
		/// </summary>
		/// <param name="f64Value">Maximum gain of the automatic shutter control.</param>
		/// <returns>
		/// Success:
		/// Status.INVALID_CAMERA_HANDLE
		/// Errors:
		/// Status.INVALID_PARAMETER
		/// Status.INVALID_MODE
		/// Status.NOT_SUPPORTED
		/// Status.NO_SUCCESS
		/// </returns>
		public unsafe Defines.Status GetAutoShutterMax( out double f64Value )
		{
			int nRet = 0;

			// The out parameter is pinned so the native side can write straight into the caller's
			// variable. It is not pre-initialised here, so on failure it holds whatever the
			// library left in it.
			fixed( double* pf64Value = &f64Value )
			{
				nRet = ApiWrapper.SetAutoParameter( m_CameraHandle, (int)ApiWrapper.Command.IS_GET_AUTO_SHUTTER_MAX, pf64Value, null );
			}

			return (Defines.Status)nRet;
		}

		/// <summary>
		/// Enables or disables auto brightness once for the next image.
		/// </summary>
		/// <param name="bEnable">Enables or disables auto brightness once for the next image.</param>
		/// <returns>
		/// Success:
		/// Status.INVALID_CAMERA_HANDLE
		/// Errors:
		/// Status.INVALID_PARAMETER
		/// Status.INVALID_MODE
		/// Status.NOT_SUPPORTED
		/// Status.NO_SUCCESS
		/// </returns>
		public unsafe Defines.Status SetEnableAutoBrightnessOnce( bool bEnable )
		{
			int nRet = 0;
			// Sent as 1.0 or 0.0 because the native parameter is a double.
			double f64Enable = bEnable ? 1 : 0;

			nRet = ApiWrapper.SetAutoParameter( m_CameraHandle, (int)ApiWrapper.Command.IS_SET_AUTO_BRIGHTNESS_ONCE, &f64Enable, null );

			return (Defines.Status)nRet;
		}

		/// <summary>
		/// Gets the value whether auto brightness once is enabled or disabled.
		/// </summary>
		/// <param name="bEnable">Address for auto brightness once enabled or disabled.</param>
		/// <returns>
		/// Success:
		/// Status.INVALID_CAMERA_HANDLE
		/// Errors:
		/// Status.INVALID_PARAMETER
		/// Status.INVALID_MODE
		/// Status.NOT_SUPPORTED
		/// Status.NO_SUCCESS
		/// </returns>
		public unsafe Defines.Status GetEnableAutoBrightnessOnce( out bool bEnable )
		{
			int nRet = 0;
			double f64Enable = 0;
			// Stays false unless the call succeeds and reports exactly 1.
			bEnable = false;

			nRet = ApiWrapper.SetAutoParameter( m_CameraHandle, (int)ApiWrapper.Command.IS_GET_AUTO_BRIGHTNESS_ONCE, &f64Enable, null );
			if( nRet == (int)uEye.Defines.Status.Success )
			{
				// convert value
				if( f64Enable == 1 )
				{
					bEnable = true;
				}
			}

			return (Defines.Status)nRet;
		}

		/// <summary>
		/// Sets the speed of the automatic brightness control.
		/// </summary>
		/// <param name="s32Value">Speed of the automatic brightness control.</param>
		/// <returns>
		/// Success:
		/// Status.INVALID_CAMERA_HANDLE
		/// Errors:
		/// Status.INVALID_PARAMETER
		/// Status.INVALID_MODE
		/// Status.NOT_SUPPORTED
		/// Status.NO_SUCCESS
		/// </returns>
		public unsafe Defines.Status SetAutoSpeed( int s32Value )
		{
			int nRet = 0;
			// Built-in range is 0 to 100, default 50. The value is not checked here before being
			// sent.
			double f64Value = s32Value;

			nRet = ApiWrapper.SetAutoParameter( m_CameraHandle, (int)ApiWrapper.Command.IS_SET_AUTO_SPEED, &f64Value, null );

			return (Defines.Status)nRet;
		}

		/// <summary>
		/// Gets the speed of the automatic brightness control.
		/// </summary>
		/// <param name="s32Value">Speed of the automatic brightness control.</param>
		/// <returns>
		/// Success:
		/// Status.INVALID_CAMERA_HANDLE
		/// Errors:
		/// Status.INVALID_PARAMETER
		/// Status.INVALID_MODE
		/// Status.NOT_SUPPORTED
		/// Status.NO_SUCCESS
		/// </returns>
		public unsafe Defines.Status GetAutoSpeed( out int s32Value )
		{
			int nRet = 0;
			double f64Value = 0;
			// Zero on failure; on success the value is truncated toward zero.
			s32Value = 0;

			nRet = ApiWrapper.SetAutoParameter( m_CameraHandle, (int)ApiWrapper.Command.IS_GET_AUTO_SPEED, &f64Value, null );
			if( nRet == (int)uEye.Defines.Status.Success )
			{
				// convert value
				s32Value = (int)f64Value;
			}

			return (Defines.Status)nRet;
		}

		/// <summary>
		/// Reads out the adjustable speed range of the automatic brightness control
		/// </summary>
		/// <param name="s32Min">Minimum value</param>
		/// <param name="s32Max">Maximum value</param>
		/// <param name="s32Inc">Increment value</param>
		/// <returns>
		/// Success:
		/// Errors:
		/// </returns>
		public Defines.Status GetAutoSpeedRange( out int s32Min, out int s32Max, out int s32Inc )
		{
			// No native call; the range is fixed at 0 to 100 with step 1, and Success is always
			// returned.
			int nRet = 0;

			s32Min = (int)ApiWrapper.Values.IS_MIN_AUTO_SPEED;
			s32Max = (int)ApiWrapper.Values.IS_MAX_AUTO_SPEED;
			s32Inc = 1;

			return (Defines.Status)nRet;
		}

		/// <summary>
		/// Reads out the default setting of the automatic brightness control.
		/// </summary>
		/// <param name="s32Value">Default setting for the automatic brightness control.</param>
		/// <returns>
		/// Success:
		/// Errors:
		/// </returns>
		public Defines.Status GetDefaultAutoSpeed( out int s32Value )
		{
			int nRet = 0;

			// Built-in default of 50, which is half of the 0 to 100 speed range.
			s32Value = (int)ApiWrapper.Values.IS_DEFAULT_AUTO_SPEED;

			return (Defines.Status)nRet;
		}

		/// <summary>
		/// Sets the image skipping of the automatic brightness analysis.
		/// </summary>
		/// <param name="s32Value">Image skipping of the automatic brightness analysis.</param>
		/// <returns>
		/// Success:
		/// Status.INVALID_CAMERA_HANDLE
		/// Errors:
		/// Status.INVALID_PARAMETER
		/// Status.INVALID_MODE
		/// Status.NOT_SUPPORTED
		/// Status.NO_SUCCESS
		/// </returns>
		public unsafe Defines.Status SetAutoSkipframes( int s32Value )
		{
			int nRet = 0;
			// No local range check; the native library validates the value.
			double f64Value = s32Value;

			nRet = ApiWrapper.SetAutoParameter( m_CameraHandle, (int)ApiWrapper.Command.IS_SET_AUTO_SKIPFRAMES, &f64Value, null );

			return (Defines.Status)nRet;
		}

		/// <summary>
		/// Reads out the image skipping of the automatic brightness analysis.
		/// </summary>
		/// <param name="s32Value">Adress for image skipping of the automatic brightness analysis.</param>
		/// <returns>
		/// Success:
		/// Status.INVALID_CAMERA_HANDLE
		/// Errors:
		/// Status.INVALID_PARAMETER
		/// Status.INVALID_MODE
		/// Status.NOT_SUPPORTED
		/// Status.NO_SUCCESS
		/// </returns>
		public unsafe Defines.Status GetAutoSkipframes( out int s32Value )
		{
			int nRet = 0;
			double f64Value = 0;
			// Zero on failure; on success the value is truncated toward zero.
			s32Value = 0;

			nRet = ApiWrapper.SetAutoParameter( m_CameraHandle, (int)ApiWrapper.Command.IS_GET_AUTO_SKIPFRAMES, &f64Value, null );
			if( nRet == (int)uEye.Defines.Status.Success )
			{
				// convert value
				s32Value = (int)f64Value;
			}

			return (Defines.Status)nRet;
		}

		/// <summary>
		/// Reads out the adjustable range of the automatic brightness analysis image skipping.
		/// </summary>
		/// <param name="s32Min">Minimum value</param>
		/// <param name="s32Max">Maximum value</param>
		/// <param name="s32Inc">Increment value</param>
		/// <returns>
		/// Success:
		/// Status.INVALID_CAMERA_HANDLE
		/// Errors:
		/// Status.INVALID_PARAMETER
		/// Status.INVALID_MODE
		/// Status.NOT_SUPPORTED
		/// Status.NO_SUCCESS
		/// </returns>
		public unsafe Defines.Status GetAutoSkipframeRange( out int s32Min, out int s32Max, out int s32Inc )
		{
			int nRet = 0;
			double f64Min = 0;
			double f64Max = 0;
			// The library returns only the minimum and maximum through the two pointers. The step
			// is not reported, so it is fixed at 1 here.
			double f64Inc = 1;

			// Initialize return values
			s32Min = s32Max = s32Inc = 0;

			// Minimum and maximum come back through the first and second pointers.
			nRet = ApiWrapper.SetAutoParameter( m_CameraHandle, (int)ApiWrapper.Command.IS_GET_AUTO_SKIPFRAMES_RANGE, &f64Min, &f64Max );
			if( nRet == (int)uEye.Defines.Status.Success )
			{
				// Convert return values
				s32Min = (int)f64Min;
				s32Max = (int)f64Max;
				// This is always 1, because f64Inc is never written by the native call.
				s32Inc = (int)f64Inc;
			}

			return (Defines.Status)nRet;
		}

		/// <summary>
		/// Sets the hysteresis for the brightness analysis.
		/// </summary>
		/// <param name="s32Value">Hysteresis for the brightness analysis.</param>
		/// <returns>
		/// Success:
		/// Status.INVALID_CAMERA_HANDLE
		/// Errors:
		/// Status.INVALID_PARAMETER
		/// Status.INVALID_MODE
		/// Status.NOT_SUPPORTED
		/// Status.NO_SUCCESS
		/// </returns>
		public unsafe Defines.Status SetAutoHysteresis( int s32Value )
		{
			int nRet = 0;
			// Sent as a double; the allowed range is reported by GetAutoHysteresisRange.
			double f64Value = s32Value;

			nRet = ApiWrapper.SetAutoParameter( m_CameraHandle, (int)ApiWrapper.Command.IS_SET_AUTO_HYSTERESIS, &f64Value, null );

			return (Defines.Status)nRet;
		}

		/// <summary>
		/// Reads out the hysteresis of the brightness analysis.
		/// </summary>
		/// <param name="s32Value">Hysteresis of the brightness analysis.</param>
		/// <returns>
		/// Success:
		/// Status.INVALID_CAMERA_HANDLE
		/// Errors:
		/// Status.INVALID_PARAMETER
		/// Status.INVALID_MODE
		/// Status.NOT_SUPPORTED
		/// Status.NO_SUCCESS
		/// </returns>
		public unsafe Defines.Status GetAutoHysteresis( out int s32Value )
		{
			int nRet = 0;
			double f64Value = 0;
			// Zero on failure; on success the value is truncated toward zero.
			s32Value = 0;

			nRet = ApiWrapper.SetAutoParameter( m_CameraHandle, (int)ApiWrapper.Command.IS_GET_AUTO_HYSTERESIS, &f64Value, null );
			if( nRet == (int)uEye.Defines.Status.Success )
			{
				// convert value
				s32Value = (int)f64Value;
			}

			return (Defines.Status)nRet;
		}

		/// <summary>
		/// Reads out the adjustable range of the brightness analysis hysteresis.
		/// </summary>
		/// <param name="s32Min">Minimum value</param>
		/// <param name="s32Max">Maximum value</param>
		/// <param name="s32Inc">Increment value</param>
		/// <returns>
		/// Success:
		/// Status.INVALID_CAMERA_HANDLE
		/// Errors:
		/// Status.INVALID_PARAMETER
		/// Status.INVALID_MODE
		/// Status.NOT_SUPPORTED
		/// Status.NO_SUCCESS
		/// </returns>
		public unsafe Defines.Status GetAutoHysteresisRange( out int s32Min, out int s32Max, out int s32Inc )
		{
			int nRet = 0;
			double f64Min = 0;
			double f64Max = 0;
			// Not reported by the library; the step stays fixed at 1.
			double f64Inc = 1;

			// Initialize return values
			s32Min = s32Max = s32Inc = 0;

			nRet = ApiWrapper.SetAutoParameter( m_CameraHandle, (int)ApiWrapper.Command.IS_GET_AUTO_HYSTERESIS_RANGE, &f64Min, &f64Max );
			if( nRet == (int)uEye.Defines.Status.Success )
			{
				// convert value
				s32Min = (int)f64Min;
				s32Max = (int)f64Max;
				// This is always 1 after a successful call, because only the minimum and maximum
				// are filled in.
				s32Inc = (int)f64Inc;
			}

			return (Defines.Status)nRet;
		}

		/// <summary>
		/// Sets the white balance offsets for the red and blue channels of the automatic white balance control.
		/// </summary>
		/// <param name="s32RedOffset">White balance offset for the red channel.</param>
		/// <param name="s32BlueOffset">White balance offset for the blue channel.</param>
		/// <returns>
		/// Success:
		/// Status.INVALID_CAMERA_HANDLE
		/// Errors:
		/// Status.INVALID_PARAMETER
		/// Status.INVALID_MODE
		/// Status.NOT_SUPPORTED
		/// Status.NO_SUCCESS
		/// </returns>
		public unsafe Defines.Status SetAutoWhitebalanceOffset( int s32RedOffset, int s32BlueOffset )
		{
			int nRet = 0;
			// Red goes in the first value and blue in the second. Swapping them would swap the
			// channels. The built-in range is -50 to 50.
			double f64RedOffset = s32RedOffset;
			double f64BlueOffset = s32BlueOffset;

			nRet = ApiWrapper.SetAutoParameter( m_CameraHandle, (int)ApiWrapper.Command.IS_SET_AUTO_WB_OFFSET, &f64RedOffset, &f64BlueOffset );

			return (Defines.Status)nRet;
		}

		/// <summary>
		/// Gets the white balance offsets for the red and blue channels of the automatic white balance control.
		/// </summary>
		/// <param name="s32RedOffset">White balance offset for the red channel.</param>
		/// <param name="s32BlueOffset">White balance offset for the blue channel.</param>
		/// <returns>
		/// Success:
		/// Status.INVALID_CAMERA_HANDLE
		/// Errors:
		/// Status.INVALID_PARAMETER
		/// Status.INVALID_MODE
		/// Status.NOT_SUPPORTED
		/// Status.NO_SUCCESS
		/// </returns>
		public unsafe Defines.Status GetAutoWhitebalanceOffset( out int s32RedOffset, out int s32BlueOffset )
		{
			int nRet = 0;
			double f64RedOffset = 0;
			double f64BlueOffset = 0;
			// Both offsets are zero on failure, which matches the built-in default offset.
			s32RedOffset = s32BlueOffset = 0;

			nRet = ApiWrapper.SetAutoParameter( m_CameraHandle, (int)ApiWrapper.Command.IS_GET_AUTO_WB_OFFSET, &f64RedOffset, &f64BlueOffset );
			if( nRet == (int)uEye.Defines.Status.Success )
			{
				// convert value
				s32RedOffset = (int)f64RedOffset;
				s32BlueOffset = (int)f64BlueOffset;
			}

			return (Defines.Status)nRet;
		}

		/// <summary>
		/// Reads out the adjustable range of the automatic whitebalance offset.
		/// </summary>
		/// <param name="s32Min">Minimum value</param>
		/// <param name="s32Max">Maximum value</param>
		/// <param name="s32Inc">Increment value</param>
		/// <returns>
		/// Success:
		/// Errors:
		/// </returns>
		public Defines.Status GetAutoWhitebalanceOffsetRange( out int s32Min, out int s32Max, out int s32Inc )
		{
			// No native call; the range is fixed at -50 to 50 with step 1, and Success is always
			// returned.
			int nRet = 0;

			s32Min = (int)ApiWrapper.Values.IS_MIN_AUTO_WB_OFFSET;
			s32Max = (int)ApiWrapper.Values.IS_MAX_AUTO_WB_OFFSET;
			s32Inc = 1;

			return (Defines.Status)nRet;
		}

		/// <summary>
		/// Reads out the default setting of the automatic whitebalance offset.
		/// </summary>
		/// <param name="s32Value">Default setting for the automatic whitebalance offset.</param>
		/// <returns>
		/// Success:
		/// Errors:
		/// </returns>
		public Defines.Status GetDefaultAutoWhitebalanceOffset( out int s32Value )
		{
			int nRet = 0;

			// Built-in default of 0, the midpoint of the -50 to 50 offset range.
			s32Value = (int)ApiWrapper.Values.IS_DEFAULT_AUTO_WB_OFFSET;

			return (Defines.Status)nRet;
		}

		/// <summary>
		/// Sets the adjustable area of the automatic white balance control.
		/// </summary>
		/// <param name="s32Min">Minimum value</param>
		/// <param name="s32Max">Maximum value</param>
		/// <param name="s32Inc">Increment value</param>
		/// <returns>
		/// Success:
		/// Status.INVALID_CAMERA_HANDLE
		/// Errors:
		/// Status.INVALID_PARAMETER
		/// Status.INVALID_MODE
		/// Status.NOT_SUPPORTED
		/// Status.NO_SUCCESS
		/// </returns>
		public unsafe Defines.Status SetAutoWhitebalanceGainRange( int s32Min, int s32Max, int s32Inc )
		{
			// Only the minimum and maximum are sent. s32Inc is accepted but never used or passed
			// on.
			int nRet = 0;
			double f64Min = s32Min;
			double f64Max = s32Max;

			nRet = ApiWrapper.SetAutoParameter( m_CameraHandle, (int)ApiWrapper.Command.IS_SET_AUTO_WB_GAIN_RANGE, &f64Min, &f64Max );

			return (Defines.Status)nRet;
		}

		/// <summary>
		/// Reads out the adjustable area of the automatic whitebalance control.
		/// </summary>
		/// <param name="s32Min">Minimum value</param>
		/// <param name="s32Max">Maximum value</param>
		/// <param name="s32Inc">Increment value</param>
		/// <returns>
		/// Success:
		/// Status.INVALID_CAMERA_HANDLE
		/// Errors:
		/// Status.INVALID_PARAMETER
		/// Status.INVALID_MODE
		/// Status.NOT_SUPPORTED
		/// Status.NO_SUCCESS
		/// </returns>
		public unsafe Defines.Status GetAutoWhitebalanceGainRange( out int s32Min, out int s32Max, out int s32Inc )
		{
			int nRet = 0;
			double f64Min = 0;
			double f64Max = 0;
			double f64Inc = 1;

			// Initialize return values
			s32Min = s32Max = s32Inc = 0;

			// Minimum comes back in the first pointer and maximum in the second; no step is
			// returned.
			nRet = ApiWrapper.SetAutoParameter( m_CameraHandle, (int)ApiWrapper.Command.IS_GET_AUTO_WB_GAIN_RANGE, &f64Min, &f64Max );
			if( nRet == (int)uEye.Defines.Status.Success )
			{
				// Convert return values
				s32Min = (int)f64Min;
				s32Max = (int)f64Max;
				// This is always 1 after a successful call.
				s32Inc = (int)f64Inc;
			}

			return (Defines.Status)nRet;
		}

		/// <summary>
		/// Enables or disables auto white balance once for the next image.
		/// </summary>
		/// <param name="bEnable">Enables or disables auto white balance once for the next image.</param>
		/// <returns>
		/// Success:
		/// Status.INVALID_CAMERA_HANDLE
		/// Errors:
		/// Status.INVALID_PARAMETER
		/// Status.INVALID_MODE
		/// Status.NOT_SUPPORTED
		/// Status.NO_SUCCESS
		/// </returns>
		public unsafe Defines.Status SetEnableAutoWhitebalanceOnce( bool bEnable )
		{
			int nRet = 0;
			// Sent as 1.0 or 0.0 because the native parameter is a double.
			double f64Enable = bEnable ? 1 : 0;

			nRet = ApiWrapper.SetAutoParameter( m_CameraHandle, (int)ApiWrapper.Command.IS_SET_AUTO_WB_ONCE, &f64Enable, null );

			return (Defines.Status)nRet;
		}

		/// <summary>
		/// Gets the value whether auto white balance once is enabled or disabled.
		/// </summary>
		/// <param name="bEnable">Address for auto white balance once enabled or disabled.</param>
		/// <returns>
		/// Success:
		/// Status.INVALID_CAMERA_HANDLE
		/// Errors:
		/// Status.INVALID_PARAMETER
		/// Status.INVALID_MODE
		/// Status.NOT_SUPPORTED
		/// Status.NO_SUCCESS
		/// </returns>
		public unsafe Defines.Status GetEnableAutoWhitebalanceOnce( out bool bEnable )
		{
			int nRet = 0;
			double f64Enable = 0;
			// Stays false unless the call succeeds and reports exactly 1.
			bEnable = false;

			nRet = ApiWrapper.SetAutoParameter( m_CameraHandle, (int)ApiWrapper.Command.IS_GET_AUTO_WB_ONCE, &f64Enable, null );
			if( nRet == (int)uEye.Defines.Status.Success )
			{
				// convert value
				if( f64Enable == 1 )
				{
					bEnable = true;
				}
			}

			return (Defines.Status)nRet;
		}

		/// <summary>
		/// Sets the speed of the automatic white balance control.
		/// </summary>
		/// <param name="s32Value">Speed of the automatic whitebalance control.</param>
		/// <returns>
		/// Success:
		/// Status.INVALID_CAMERA_HANDLE
		/// Errors:
		/// Status.INVALID_PARAMETER
		/// Status.INVALID_MODE
		/// Status.NOT_SUPPORTED
		/// Status.NO_SUCCESS
		/// </returns>
		public unsafe Defines.Status SetAutoWhitebalanceSpeed( int s32Value )
		{
			int nRet = 0;
			// Built-in range is 0 to 100, default 50. The value is not checked here before being
			// sent.
			double f64Value = s32Value;

			nRet = ApiWrapper.SetAutoParameter( m_CameraHandle, (int)ApiWrapper.Command.IS_SET_AUTO_WB_SPEED, &f64Value, null );

			return (Defines.Status)nRet;
		}

		/// <summary>
		/// Gets the speed of the automatic white balance control.
		/// </summary>
		/// <param name="s32Value">Speed of the automatic whitebalance control.</param>
		/// <returns>
		/// Success:
		/// Status.INVALID_CAMERA_HANDLE
		/// Errors:
		/// Status.INVALID_PARAMETER
		/// Status.INVALID_MODE
		/// Status.NOT_SUPPORTED
		/// Status.NO_SUCCESS
		/// </returns>
		public unsafe Defines.Status GetAutoWhitebalanceSpeed( out int s32Value )
		{
			int nRet = 0;
			double f64Value = 0;
			// Zero on failure; on success the value is truncated toward zero.
			s32Value = 0;

			nRet = ApiWrapper.SetAutoParameter( m_CameraHandle, (int)ApiWrapper.Command.IS_GET_AUTO_WB_SPEED, &f64Value, null );
			if( nRet == (int)uEye.Defines.Status.Success )
			{
				// convert value
				s32Value = (int)f64Value;
			}

			return (Defines.Status)nRet;
		}

		/// <summary>
		/// Reads out the adjustable range of the automatic whitebalance speed.
		/// </summary>
		/// <param name="s32Min">Minimum value</param>
		/// <param name="s32Max">Maximum value</param>
		/// <param name="s32Inc">Increment value</param>
		/// <returns>
		/// Success:
		/// Errors:
		/// </returns>
		public Defines.Status GetAutoWhitebalanceSpeedRange( out int s32Min, out int s32Max, out int s32Inc )
		{
			// No native call; the range is fixed at 0 to 100 with step 1, and Success is always
			// returned.
			int nRet = 0;

			s32Min = (int)ApiWrapper.Values.IS_MIN_AUTO_WB_SPEED;
			s32Max = (int)ApiWrapper.Values.IS_MAX_AUTO_WB_SPEED;
			s32Inc = 1;

			return (Defines.Status)nRet;
		}

		/// <summary>
		/// Reads out the default setting of the automatic whitebalance speed.
		/// </summary>
		/// <param name="s32Value">Default setting for the automatic whitebalance speed.</param>
		/// <returns>
		/// Success:
		/// Errors:
		/// </returns>
		public Defines.Status GetDefaultAutoWhitebalanceSpeed( out int s32Value )
		{
			int nRet = 0;

			// Built-in default of 50, half of the 0 to 100 speed range.
			s32Value = (int)ApiWrapper.Values.IS_DEFAULT_AUTO_WB_SPEED;

			return (Defines.Status)nRet;
		}

		/// <summary>
		/// Sets the hysteresis for the white balance analysis.
		/// </summary>
		/// <param name="s32Value">Hysteresis for the white balance analysis.</param>
		/// <returns>
		/// Success:
		/// Status.INVALID_CAMERA_HANDLE
		/// Errors:
		/// Status.INVALID_PARAMETER
		/// Status.INVALID_MODE
		/// Status.NOT_SUPPORTED
		/// Status.NO_SUCCESS
		/// </returns>
		public unsafe Defines.Status SetAutoWhitebalanceHysteresis( int s32Value )
		{
			int nRet = 0;
			// Sent as a double; the allowed range is reported by
			// GetAutoWhitebalanceHysteresisRange.
			double f64Value = s32Value;

			nRet = ApiWrapper.SetAutoParameter( m_CameraHandle, (int)ApiWrapper.Command.IS_SET_AUTO_WB_HYSTERESIS, &f64Value, null );

			return (Defines.Status)nRet;
		}

		/// <summary>
		/// Reads out the hysteresis of the white balance analysis.
		/// </summary>
		/// <param name="s32Value">Hyteresis of the white balance analysis.</param>
		/// <returns>
		/// Success:
		/// Status.INVALID_CAMERA_HANDLE
		/// Errors:
		/// Status.INVALID_PARAMETER
		/// Status.INVALID_MODE
		/// Status.NOT_SUPPORTED
		/// Status.NO_SUCCESS
		/// </returns>
		public unsafe Defines.Status GetAutoWhitebalanceHysteresis( out int s32Value )
		{
			int nRet = 0;
			double f64Value = 0;
			// Zero on failure; on success the value is truncated toward zero.
			s32Value = 0;

			nRet = ApiWrapper.SetAutoParameter( m_CameraHandle, (int)ApiWrapper.Command.IS_GET_AUTO_WB_HYSTERESIS, &f64Value, null );
			if( nRet == (int)uEye.Defines.Status.Success )
			{
				// convert value
				s32Value = (int)f64Value;
			}

			return (Defines.Status)nRet;
		}

		/// <summary>
		/// Reads out the adjustable range of the white balance analysis hysteresis.
		/// </summary>
		/// <param name="s32Min">Minimum value</param>
		/// <param name="s32Max">Maximum value</param>
		/// <param name="s32Inc">Increment value</param>
		/// <returns>
		/// Success:
		/// Status.INVALID_CAMERA_HANDLE
		/// Errors:
		/// Status.INVALID_PARAMETER
		/// Status.INVALID_MODE
		/// Status.NOT_SUPPORTED
		/// Status.NO_SUCCESS
		/// </returns>
		public unsafe Defines.Status GetAutoWhitebalanceHysteresisRange( out int s32Min, out int s32Max, out int s32Inc )
		{
			int nRet = 0;
			double f64Min = 0;
			double f64Max = 0;
			// Not reported by the library; the step stays fixed at 1.
			double f64Inc = 1;

			// Initialize return values
			s32Min = s32Max = s32Inc = 0;

			nRet = ApiWrapper.SetAutoParameter( m_CameraHandle, (int)ApiWrapper.Command.IS_GET_AUTO_WB_HYSTERESIS_RANGE, &f64Min, &f64Max );
			if( nRet == (int)uEye.Defines.Status.Success )
			{
				// Convert return values
				s32Min = (int)f64Min;
				s32Max = (int)f64Max;
				// This is always 1 after a successful call.
				s32Inc = (int)f64Inc;
			}

			return (Defines.Status)nRet;
		}

		/// <summary>
		/// Sets the image skipping of the automatic white balance analysis (only mono cameras).
		/// </summary>
		/// <param name="f64Value">Skipping of the automatic white balance analysis.</param>
		/// <returns>
		/// Success:
		/// Status.INVALID_CAMERA_HANDLE
		/// Errors:
		/// Status.INVALID_PARAMETER
		/// Status.INVALID_MODE
		/// Status.NOT_SUPPORTED
		/// Status.NO_SUCCESS
		/// </returns>
		public unsafe Defines.Status SetAutoWhitebalanceSkipframes( double f64Value )
		{
			int nRet = 0;

			// Unlike the brightness skip-frame setter, this one takes a double and sends it
			// without conversion or rounding.
			nRet = ApiWrapper.SetAutoParameter( m_CameraHandle, (int)ApiWrapper.Command.IS_SET_AUTO_WB_SKIPFRAMES, &f64Value, null );

			return (Defines.Status)nRet;
		}

		/// <summary>
		/// Reads out the image skipping of the automatic white balance analysis.
		/// </summary>
		/// <param name="f64Value">Skipping of the automatic white balance analysis.</param>
		/// <returns>
		/// Success:
		/// Status.INVALID_CAMERA_HANDLE
		/// Errors:
		/// Status.INVALID_PARAMETER
		/// Status.INVALID_MODE
		/// Status.NOT_SUPPORTED
		/// Status.NO_SUCCESS
		/// </returns>
		public unsafe Defines.Status GetAutoWhitebalanceSkipframes( out double f64Value )
		{
			int nRet = 0;

			// The caller's variable is pinned and written in place. On failure it holds whatever
			// the library left in it.
			fixed( double* pf64Value = &f64Value )
			{
				nRet = ApiWrapper.SetAutoParameter( m_CameraHandle, (int)ApiWrapper.Command.IS_GET_AUTO_WB_SKIPFRAMES, pf64Value, null );
			}

			return (Defines.Status)nRet;
		}

		/// <summary>
		/// Reads out the adjustable range of the white balance analysis image skipping (only mono cameras).
		/// </summary>
		/// <param name="f64Min">Adress for the minimum value.</param>
		/// <param name="f64Max">Adress for the maximum value.</param>
		/// <param name="f64Inc">Adress for the increment value.</param>
		/// <returns>
		/// Success:
		/// Status.INVALID_CAMERA_HANDLE
		/// Errors:
		/// Status.INVALID_PARAMETER
		/// Status.INVALID_MODE
		/// Status.NOT_SUPPORTED
		/// Status.NO_SUCCESS
		/// </returns>
		public unsafe Defines.Status GetAutoWhitebalanceSkipframeRange( out double f64Min, out double f64Max, out double f64Inc )
		{
			int nRet = 0;
			// All three are zeroed first. The native call fills only the minimum and maximum, so
			// f64Inc is set to the fixed step of 1 after success.
			f64Min = f64Max = f64Inc = 0;

			// Both out parameters are pinned so the two native pointers stay valid for the whole
			// call.
			fixed( double* pf64Min = &f64Min )
			{
				fixed( double* pf64Max = &f64Max )
				{
					nRet = ApiWrapper.SetAutoParameter( m_CameraHandle, (int)ApiWrapper.Command.IS_GET_AUTO_WB_SKIPFRAMES_RANGE, pf64Min, pf64Max );
				}
			}

			if( nRet == (int)uEye.Defines.Status.Success )
			{
				f64Inc = 1;
			}

			return (Defines.Status)nRet;
		}

		/// <summary>
		/// Reads out the adjustable range of the white balance analysis image skipping (only mono cameras).
		/// </summary>
		/// <param name="range">Range object with minimum/maximum/increment</param>
		/// <returns>
		/// Success:
		/// Errors:
		/// </returns>
		public Defines.Status GetAutoWhitebalanceSkipframeRange( out Types.Range<double> range )
		{
			Defines.Status ret = Defines.Status.Success;
			// Only inc is initialised here; min and max are assigned by the out call below.
			double min, max, inc = 0;

			// A fresh Range is always returned, so callers never receive null. On failure its
			// fields keep their default values.
			range = new uEye.Types.Range<double>();

			ret = GetAutoWhitebalanceSkipframeRange( out min, out max, out inc );

			if( ret == Defines.Status.Success )
			{
				range.Minimum = min;
				range.Maximum = max;
				// This is 1 after a successful read, because the overload above uses a fixed
				// step.
				range.Increment = inc;
			}
			return ret;
		}
		#endregion

		#region API Calling
		/// <summary>
		/// Internal class to interface uEye.Software functions to the ueye_api.
		/// </summary>
		private class ApiWrapper
		{
			#region Types
			/// <summary>
			/// Internal class for extending API functionality and mapping native DLL functions.
			/// </summary>
			public class Types
			{}
			#endregion

			#region Constants
			/// <summary>
			/// Internal enumeration containing constants overtaken from ueye_api.dll
			/// </summary>
			public enum Command : int
			{
				/// <summary>
				/// The SET and GET codes come in pairs. Each GET is its SET code plus one, and the
				/// library treats them as the same parameter.
				/// </summary>
				IS_SET_ENABLE_AUTO_GAIN         =      0x8800,
				IS_GET_ENABLE_AUTO_GAIN         =      0x8801,
				IS_SET_ENABLE_AUTO_SHUTTER      =      0x8802,
				IS_GET_ENABLE_AUTO_SHUTTER      =      0x8803,
				IS_SET_ENABLE_AUTO_WHITEBALANCE =      0x8804,
				IS_GET_ENABLE_AUTO_WHITEBALANCE =      0x8805,
				IS_SET_ENABLE_AUTO_FRAMERATE    =      0x8806,
				IS_GET_ENABLE_AUTO_FRAMERATE    =      0x8807,
				IS_SET_ENABLE_AUTO_SENSOR_GAIN  		   = 0x8808,
				IS_GET_ENABLE_AUTO_SENSOR_GAIN  		   = 0x8809,
				/// <summary>
				/// The sensor auto-enable codes after 0x8809 jump to 0x8810. These are hex values
				/// from the native interface and must stay exactly as listed; they are not meant to
				/// run in sequence.
				/// </summary>
				IS_SET_ENABLE_AUTO_SENSOR_SHUTTER		   = 0x8810,
				IS_GET_ENABLE_AUTO_SENSOR_SHUTTER		   = 0x8811,
				IS_SET_ENABLE_AUTO_SENSOR_GAIN_SHUTTER	= 0x8812,
				IS_GET_ENABLE_AUTO_SENSOR_GAIN_SHUTTER	= 0x8813,
				IS_SET_ENABLE_AUTO_SENSOR_FRAMERATE		   = 0x8814,
				IS_GET_ENABLE_AUTO_SENSOR_FRAMERATE		   = 0x8815,
				IS_SET_ENABLE_AUTO_SENSOR_WHITEBALANCE	   = 0x8816,
				IS_GET_ENABLE_AUTO_SENSOR_WHITEBALANCE	   = 0x8817,

				/// <summary>
				/// These codes are passed to is_SetAutoParameter as the parameter selector and must
				/// match the native interface exactly.
				/// </summary>
				IS_SET_AUTO_REFERENCE           =      0x8000,
				IS_GET_AUTO_REFERENCE           =      0x8001,
				IS_SET_AUTO_GAIN_MAX            =      0x8002,
				IS_GET_AUTO_GAIN_MAX            =      0x8003,
				IS_SET_AUTO_SHUTTER_MAX         =      0x8004,
				IS_GET_AUTO_SHUTTER_MAX         =      0x8005,
				IS_SET_AUTO_SPEED               =      0x8006,
				IS_GET_AUTO_SPEED               =      0x8007,
				IS_SET_AUTO_WB_OFFSET           =      0x8008,
				IS_GET_AUTO_WB_OFFSET           =      0x8009,
				IS_SET_AUTO_WB_GAIN_RANGE       =      0x800A,
				IS_GET_AUTO_WB_GAIN_RANGE       =      0x800B,
				IS_SET_AUTO_WB_SPEED            =      0x800C,
				IS_GET_AUTO_WB_SPEED            =      0x800D,
				IS_SET_AUTO_WB_ONCE             =      0x800E,
				IS_GET_AUTO_WB_ONCE             =      0x800F,
				IS_SET_AUTO_BRIGHTNESS_ONCE     =      0x8010,
				IS_GET_AUTO_BRIGHTNESS_ONCE     =      0x8011,
				IS_SET_AUTO_HYSTERESIS          =      0x8012,
				IS_GET_AUTO_HYSTERESIS          =      0x8013,
				/// <summary>
				/// Range commands have no SET counterpart. The library returns the minimum and
				/// maximum through the two value pointers.
				/// </summary>
				IS_GET_AUTO_HYSTERESIS_RANGE    =      0x8014,
				IS_SET_AUTO_WB_HYSTERESIS       =      0x8015,
				IS_GET_AUTO_WB_HYSTERESIS       =      0x8016,
				IS_GET_AUTO_WB_HYSTERESIS_RANGE =      0x8017,
				IS_SET_AUTO_SKIPFRAMES          =      0x8018,
				IS_GET_AUTO_SKIPFRAMES          =      0x8019,
				IS_GET_AUTO_SKIPFRAMES_RANGE    =      0x801A,
				IS_SET_AUTO_WB_SKIPFRAMES       =      0x801B,
				IS_GET_AUTO_WB_SKIPFRAMES       =      0x801C,
				IS_GET_AUTO_WB_SKIPFRAMES_RANGE =      0x801D,

				IS_SET_SENS_AUTO_SHUTTER_PHOTOM         =   0x801E,
				IS_SET_SENS_AUTO_GAIN_PHOTOM            =   0x801F,

				IS_GET_SENS_AUTO_SHUTTER_PHOTOM         =   0x8020,
				IS_GET_SENS_AUTO_GAIN_PHOTOM            =   0x8021,
				IS_GET_SENS_AUTO_SHUTTER_PHOTOM_DEF     =   0x8022,
				IS_GET_SENS_AUTO_GAIN_PHOTOM_DEF        =   0x8023,

				IS_SET_SENS_AUTO_CONTRAST_CORRECTION        =  0x8024,
				IS_GET_SENS_AUTO_CONTRAST_CORRECTION        =  0x8025,
				IS_GET_SENS_AUTO_CONTRAST_CORRECTION_RANGE  =  0x8026,
				IS_GET_SENS_AUTO_CONTRAST_CORRECTION_INC    =  0x8027,
				IS_GET_SENS_AUTO_CONTRAST_CORRECTION_DEF    =  0x8028,

				/// <summary>
				/// The next code jumps from 0x8029 to 0x8030. It is a fixed native value, not a
				/// typo to correct.
				/// </summary>
				IS_SET_SENS_AUTO_CONTRAST_FDT_AOI_ENABLE    =  0x8029,
				IS_GET_SENS_AUTO_CONTRAST_FDT_AOI_ENABLE    =  0x8030,

				IS_SET_SENS_AUTO_BACKLIGHT_COMP             =   0x8031,
				IS_GET_SENS_AUTO_BACKLIGHT_COMP             =   0x8032,
				IS_GET_SENS_AUTO_BACKLIGHT_COMP_RANGE       =   0x8033,
				IS_GET_SENS_AUTO_BACKLIGHT_COMP_INC         =   0x8034,
				IS_GET_SENS_AUTO_BACKLIGHT_COMP_DEF         =   0x8035,
	
				IS_SET_ANTI_FLICKER_MODE				=      0x8036,
				IS_GET_ANTI_FLICKER_MODE				=      0x8037,
				IS_GET_ANTI_FLICKER_MODE_DEF			=      0x8038,
			}

			/// <summary>
			/// Internal enumeration containing constants overtaken from ueye_api.dll
			/// </summary>
			public enum Values : int
			{
				/// <summary>
				/// These bounds and defaults are returned directly by the range and default
				/// getters; the camera is never asked for them. Changing them changes what callers
				/// see, but not what the camera accepts.
				/// </summary>
				IS_MIN_AUTO_BRIGHT_REFERENCE    = 0,
				IS_MAX_AUTO_BRIGHT_REFERENCE    = 255,
				IS_DEFAULT_AUTO_BRIGHT_REFERENCE = 128,

				IS_MIN_AUTO_SPEED               = 0,
				IS_MAX_AUTO_SPEED               = 100,
				IS_DEFAULT_AUTO_SPEED           = 50,

				/// <summary>
				/// The offset range is centred on zero: -50 to 50, with a default of 0.
				/// </summary>
				IS_DEFAULT_AUTO_WB_OFFSET       = 0,
				IS_MIN_AUTO_WB_OFFSET           = -50,
				IS_MAX_AUTO_WB_OFFSET           = 50,
				IS_DEFAULT_AUTO_WB_SPEED        = 50,

				IS_MIN_AUTO_WB_SPEED            = 0,
				IS_MAX_AUTO_WB_SPEED            = 100,
				IS_MIN_AUTO_WB_REFERENCE        = 0,
				IS_MAX_AUTO_WB_REFERENCE        = 255,
			}
			#endregion

			#region API Calling

			/// <summary>
			/// Internal function to interface uEye.Software.SetAutoParameter to the ueye_api.is_SetAutoParameter.
			/// </summary>
			/// <param name="s32CamHandle">Camera handle.</param>
			/// <param name="s32Param">Selects the parameter to be set or to be read out.</param>
			/// <param name="f64Value1">Pointer to the first value.</param>
			/// <param name="f64Value2">Pointer to the second value.</param>
			/// <returns>
			/// Status code of the API call.
			/// </returns>
			[DllImport( "ueye_api_64.dll", EntryPoint = "is_SetAutoParameter" )]
			private static unsafe extern int SetAutoParameter_64( Int32 s32CamHandle, Int32 s32Param, double* f64Value1, double* f64Value2 );

			/// <summary>
			/// Internal function to interface uEye.Software.SetAutoParameter to the ueye_api.is_SetAutoParameter.
			/// </summary>
			/// <param name="s32CamHandle">Camera handle.</param>
			/// <param name="s32Param">Selects the parameter to be set or to be read out.</param>
			/// <param name="f64Value1">Pointer to the first value.</param>
			/// <param name="f64Value2">Pointer to the second value.</param>
			/// <returns>
			/// Status code of the API call.
			/// </returns>
			[DllImport( "ueye_api.dll", EntryPoint = "is_SetAutoParameter", CallingConvention = CallingConvention.Cdecl )]
			private static unsafe extern int SetAutoParameter_32( Int32 s32CamHandle, Int32 s32Param, double* f64Value1, double* f64Value2 );

			/// <summary>
			/// Depending on the Windows® version, this function calls the 32 bit or 64 bit version of is_SetAutoParameter().
			/// </summary>
			/// <param name="s32CamHandle">
			/// Camera handle.
			/// </param>
			/// <param name="s32Param">
			/// Selects the parameter to be set or to be read out.
			/// </param>
			/// <param name="f64Value1">
			/// Depending on the s32Param parameter it is the:
			/// Minimum value (IS_GET_MIN)
			/// Maximum value (IS_GET_MAX)
			/// Increment value (IS_GET_INC) in case of a range
			/// Or one of both values for a double pair.
			/// </param>
			/// <param name="f64Value2">
			/// Depending on the s32Param parameter it is the:
			/// Minimum value (IS_GET_MIN)
			/// Maximum value (IS_GET_MAX)
			/// Increment value (IS_GET_INC) in case of a range
			/// Or one of both values for a double pair.
			/// </param>
			/// <returns>
			/// Status code of the API call.
			/// </returns>
			public static unsafe int SetAutoParameter( int s32CamHandle, int s32Param, ref double f64Value1, ref double f64Value2 )
			{
				int nRet = 0;

				// The ref values are pinned for the whole native call so the garbage collector
				// cannot move them while the library reads or writes through the pointers.
				fixed( double* pf64Value1 = &f64Value1 )
				{
					fixed( double* pf64Value2 = &f64Value2 )
					{
						// An 8-byte pointer means a 64-bit process, which has to load the 64-bit
						// native library. Loading the other build would fail.
						if( IntPtr.Size == 8 )
						{
							nRet = SetAutoParameter_64( s32CamHandle, s32Param, pf64Value1, pf64Value2 );
						}
						else
						{
							nRet = SetAutoParameter_32( s32CamHandle, s32Param, pf64Value1, pf64Value2 );
						}
					}
				}
				return nRet;
			}

			/// <summary>
			/// Depending on the Windows® version, this function calls the 32 bit or 64 bit version of is_SetAutoParameter().
			/// </summary>
			/// <param name="s32CamHandle">
			/// Camera handle.
			/// </param>
			/// <param name="s32Param">
			/// Selects the parameter to be set or to be read out.
			/// </param>
			/// <param name="f64Value1">
			/// Depending on the s32Param parameter it is the:
			/// Minimum value (IS_GET_MIN)
			/// Maximum value (IS_GET_MAX)
			/// Increment value (IS_GET_INC) in case of a range
			/// Or one of both values for a double pair.
			/// </param>
			/// <param name="f64Value2">
			/// Depending on the s32Param parameter it is the:
			/// Minimum value (IS_GET_MIN)
			/// Maximum value (IS_GET_MAX)
			/// Increment value (IS_GET_INC) in case of a range
			/// Or one of both values for a double pair.
			/// </param>
			/// <returns>
			/// Status code of the API call.
			/// </returns>
			public static unsafe int SetAutoParameter( int s32CamHandle, int s32Param, double* f64Value1, double* f64Value2 )
			{
				int nRet = 0;

				// Callers are responsible for making every non-null pointer point at a pinned or
				// stack double for the duration of the call.
				if( IntPtr.Size == 8 )
				{
					nRet = SetAutoParameter_64( s32CamHandle, s32Param, f64Value1, f64Value2 );
				}
				else
				{
					nRet = SetAutoParameter_32( s32CamHandle, s32Param, f64Value1, f64Value2 );
				}

				return nRet;
			}
			#endregion
		}
		#endregion

	}
}
