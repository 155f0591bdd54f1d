namespace uEye
{
	using System;
	using System.Runtime.InteropServices;

	using uEye.Defines;
	using uEye.Types;
	using uEye.Interface;

	///<summary>Represents an instance of an exposure handler</summary>
	public partial class Exposure : IBaseSubCamera
	{
		private LongExposure m_LongExposure;
		private FineIncrement m_FineIncrement;

		/// <summary>Constructor</summary>
		/// <param name="camParent">Source Camera Instance</param>
		public Exposure(Camera camParent) : base(camParent) {
			// Both sub-handlers are bound to the same parent camera as this handler.
			this.m_LongExposure = new LongExposure(camParent);
			this.m_FineIncrement = new FineIncrement(camParent);
		}

		/// <summary>Constructor - Internal</summary>
		internal Exposure() {
			this.m_LongExposure = new LongExposure();
			this.m_FineIncrement = new FineIncrement();
		}

		/// <summary>
		/// Long exposure on or off
		/// </summary>
		public LongExposure Long
		{
			get { return this.m_LongExposure; }
		}

		/// <summary>
		/// Fine increment
		/// </summary>
		public FineIncrement FineIncrement
		{
			get { return this.m_FineIncrement; }
		}

		/// <summary>
		/// Set exposure time
		/// </summary>
		/// <param name="f64Value">Exposure time</param>
		/// <returns>Returns a Result object indicating the result of this method call.</returns>
		public unsafe Status Set(Double f64Value)
		{
			int s32Ret = 0;
			// f64Value is a by-value parameter, so its address can be taken without pinning.
			UInt32 Command = (UInt32)Interface.Exposure.Command.IS_EXPOSURE_CMD_SET_EXPOSURE;
			UInt32 Size = (UInt32)Marshal.SizeOf(f64Value);
			s32Ret = Interface.Exposure.Func(this.m_CameraHandle, Command, &f64Value, Size);
			return (Status)s32Ret;
		}

		/// <summary>
		/// Get exposure time
		/// </summary>
		/// <param name="f64Value">The exposure time in milliseconds</param>
		/// <returns>Returns a Result object indicating the result of this method call.</returns>
		public unsafe Status Get(out Double f64Value)
		{
			int s32Ret = 0;
			f64Value = 0.0;
			UInt32 Command = (UInt32)Interface.Exposure.Command.IS_EXPOSURE_CMD_GET_EXPOSURE;
			UInt32 Size = (UInt32)Marshal.SizeOf(f64Value);
			// The out parameter may live in a heap object, so it must be pinned while the driver
			// writes through the pointer.
			fixed (Double* pf64Value = &f64Value)
			{
				s32Ret = Interface.Exposure.Func(this.m_CameraHandle, Command, pf64Value, Size);
			}
			return (Status)s32Ret;
		}

		/// <summary>
		/// Range of accepted values
		/// </summary>
		/// <param name="range">Minimum, maximum and incremental step of the exposure time</param>
		/// <returns>Returns a Result object indicating the result of this method call.</returns>
		public Status GetRange(out Range<double> range)
		{
			Status Status = Status.Success;

			double min, max, inc = 0;
			range = new Range<double>();

			// On failure, range stays a default Range and the outputs are not copied in.
			Status = GetRange(out min, out max, out inc);
			if (Status == Status.Success)
			{
				range.Maximum = max;
				range.Minimum = min;
				range.Increment = inc;
			}

			return Status;
		}

		/// <summary>
		/// The default exposure time that optimizes the frame rate
		/// </summary>
		/// <param name="f64Value">Default exposure time</param>
		/// <returns>Returns a Result object indicating the result of this method call.</returns>
		public unsafe Status GetDefault(out Double f64Value)
		{
			Status Status = Status.Success;
			fixed (Double* pf64Value = &f64Value) 
			{
				UInt32 Command = (UInt32)Interface.Exposure.Command.IS_EXPOSURE_CMD_GET_EXPOSURE_DEFAULT;
				UInt32 Size = (UInt32)Marshal.SizeOf(f64Value);
				Status = (Status)Interface.Exposure.Func(this.m_CameraHandle, Command, pf64Value, Size);

				// Use max if return is zero as we're ok with max
				if (Status == Status.Success)
				{
					Range<double> minMaxRange;
					Status = GetRange(out minMaxRange);
					if (Status == Status.Success)
						if (f64Value == 0.0) f64Value = minMaxRange.Maximum;
				}
			}
			return Status;

		}

		/// <summary>
		/// Is exposure time supported on this device
		/// </summary>
		/// <param name="bSupported">if true exposure time is supported</param>
		/// <returns>Returns a Result object indicating the result of this method call.</returns>
		public unsafe Status GetSupported(out bool bSupported)
		{
			int s32Ret = 0;
			UInt32 Supported = 0;
			UInt32* pu32Supported = &Supported;
			bSupported = false;
			UInt32 Command = (UInt32)Interface.Exposure.Command.IS_EXPOSURE_CMD_GET_CAPS;
			UInt32 Size = (UInt32)Marshal.SizeOf(Supported);
			s32Ret = Interface.Exposure.Func(this.m_CameraHandle, Command, pu32Supported, Size);
			// Only the exposure capability bit of the returned flags decides support.
			if (Convert.ToBoolean(Supported & (UInt32)Interface.Exposure.Caps.IS_EXPOSURE_CAP_EXPOSURE))
			{
				bSupported = true;
			}
			return (Status)s32Ret;
		}

		/// <summary>
		/// If exposure time is settable, this value will be true
		/// </summary>
		public bool Supported
		{
			get
			{
				bool bSupported;
				// The status is discarded. A failed query yields false, because GetSupported
				// clears the flag first.
				GetSupported(out bSupported);
				return bSupported;
			}
		}
	}
}
