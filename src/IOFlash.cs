/*
 * Exposes a camera's flash output settings by sending numbered commands through one native is_IO
 * entry point, each with a pointer to a small buffer and that buffer's byte size. Every public
 * method fills a local uint or IO_FLASH_PARAMS, makes one or more calls through ApiWrapper.IO
 * using the handle held by the base class, and casts the native int result to Defines.Status.
 * Getters zero their out parameters first and copy driver values only on Success. Range getters
 * chain MIN, MAX and INC queries and stop at the first failure. The obsolete uint overloads wrap
 * the same commands as the signed ones but clamp negative delays to zero.
 */
using System;
using System.Runtime.InteropServices;

namespace uEye
{
	public class IOFlash : IBaseSubCamera
	{
		/// <summary>
		/// Hands the parent camera to the base class, which supplies the m_CameraHandle that every
		/// command below is sent to.
		/// </summary>
		public IOFlash(Camera camParent)
			: base(camParent)
		{
		}

		internal IOFlash()
		{
		}

		/// <summary>
		/// Sends the mode as its raw numeric enum value in a 4-byte buffer; the native status is
		/// returned unchanged and nothing is checked on the managed side.
		/// </summary>
		public Defines.Status SetMode(Defines.IO.FlashMode mode)
		{
			uint command = (uint)ApiWrapper.Command.IS_IO_CMD_FLASH_SET_MODE;
			uint nMode = (uint)mode;

			unsafe
			{
				// nMode is a stack local, so its address stays fixed for the call without a fixed
				// statement, and Marshal.SizeOf reports 4 bytes for uint.
				return (Defines.Status)
					ApiWrapper.IO(
						m_CameraHandle,
						command,
						(void*)&nMode,
						(uint)Marshal.SizeOf<uint>(nMode)
					);
			}
		}

		public Defines.Status GetMode(out Defines.IO.FlashMode mode)
		{
			// mode is set to Off before the call so the out parameter holds a defined value even
			// when the driver reports an error.
			mode = Defines.IO.FlashMode.Off;
			uint command = (uint)ApiWrapper.Command.IS_IO_CMD_FLASH_GET_MODE;
			uint nMode = 0;

			unsafe
			{
				int ret =
					ApiWrapper.IO(
						m_CameraHandle,
						command,
						(void*)&nMode,
						(uint)Marshal.SizeOf<uint>(nMode)
					);
				if (ret == (int)Defines.Status.Success)
				{
					// The driver's number is cast to the enum without range checking, so a value
					// with no named member still comes through.
					mode = (Defines.IO.FlashMode)nMode;
				}
				return (Defines.Status)ret;
			}
		}

		/// <summary>
		/// Same command as the signed overload; in an unchecked context a delay above
		/// Int32.MaxValue wraps negative in the cast below, for example 3000000000 becomes
		/// -1294967296.
		/// </summary>
		[Obsolete("Use SetParams(Int32, UInt32) instead.")]
		public Defines.Status SetParams(uint u32Delay, uint u32Duration)
		{
			ApiWrapper.Types.IO_FLASH_PARAMS ioParams;
			uint commandP = (uint)ApiWrapper.Command.IS_IO_CMD_FLASH_SET_PARAMS;

			// The struct is zero-initialised, then both fields are set, so the driver receives
			// exactly the two values given.
			ioParams = new ApiWrapper.Types.IO_FLASH_PARAMS();
			ioParams.s32Delay = (int)u32Delay;
			ioParams.u32Duration = u32Duration;
			unsafe
			{
				return (Defines.Status)
					ApiWrapper.IO(
						m_CameraHandle,
						commandP,
						(void*)&ioParams,
						(uint)Marshal.SizeOf<ApiWrapper.Types.IO_FLASH_PARAMS>(ioParams)
					);
			}
		}

		public Defines.Status SetParams(int s32Delay, uint u32Duration)
		{
			ApiWrapper.Types.IO_FLASH_PARAMS ioParams;
			uint commandP = (uint)ApiWrapper.Command.IS_IO_CMD_FLASH_SET_PARAMS;

			ioParams = new ApiWrapper.Types.IO_FLASH_PARAMS();
			ioParams.s32Delay = s32Delay;
			ioParams.u32Duration = u32Duration;
			unsafe
			{
				return (Defines.Status)
					ApiWrapper.IO(
						m_CameraHandle,
						commandP,
						(void*)&ioParams,
						(uint)Marshal.SizeOf<ApiWrapper.Types.IO_FLASH_PARAMS>(ioParams)
					);
			}
		}

		[Obsolete("Use GetParams(out Int32, out UInt32) instead.")]
		public Defines.Status GetParams(out uint u32Delay, out uint u32Duration)
		{
			ApiWrapper.Types.IO_FLASH_PARAMS ioParams;
			uint commandP = (uint)ApiWrapper.Command.IS_IO_CMD_FLASH_GET_PARAMS;

			ioParams = new ApiWrapper.Types.IO_FLASH_PARAMS();
			u32Delay = 0;
			u32Duration = 0;
			unsafe
			{
				int status = ApiWrapper.IO(
					m_CameraHandle,
					commandP,
					(void*)&ioParams,
					(uint)Marshal.SizeOf<ApiWrapper.Types.IO_FLASH_PARAMS>(ioParams)
				);
				if (status == (int)Defines.Status.Success)
				{
					if (ioParams.s32Delay < 0)
					{
						u32Delay = 0;
					}
					else
					{
						u32Delay = (uint)ioParams.s32Delay;
					}
					u32Duration = ioParams.u32Duration;
				}
				return (Defines.Status)status;
			}
		}

		/// <summary>
		/// Unlike the uint overload, a negative delay from the driver is returned unchanged.
		/// </summary>
		public Defines.Status GetParams(out int s32Delay, out uint u32Duration)
		{
			ApiWrapper.Types.IO_FLASH_PARAMS ioParams;
			uint commandP = (uint)ApiWrapper.Command.IS_IO_CMD_FLASH_GET_PARAMS;

			ioParams = new ApiWrapper.Types.IO_FLASH_PARAMS();
			s32Delay = 0;
			u32Duration = 0;
			unsafe
			{
				int status = ApiWrapper.IO(
					m_CameraHandle,
					commandP,
					(void*)&ioParams,
					(uint)Marshal.SizeOf<ApiWrapper.Types.IO_FLASH_PARAMS>(ioParams)
				);
				if (status == (int)Defines.Status.Success)
				{
					s32Delay = ioParams.s32Delay;
					u32Duration = ioParams.u32Duration;
				}
				return (Defines.Status)status;
			}
		}

		/// <summary>
		/// Uses the GPIO variant of the set-params command; the delay is converted the same way as
		/// in the obsolete SetParams.
		/// </summary>
		[Obsolete("Use SetGPIOParams(Int32, UInt32) instead.")]
		public Defines.Status SetGPIOParams(uint u32Delay, uint u32Duration)
		{
			ApiWrapper.Types.IO_FLASH_PARAMS ioParams;
			uint commandP = (uint)ApiWrapper.Command.IS_IO_CMD_FLASH_SET_GPIO_PARAMS;

			ioParams = new ApiWrapper.Types.IO_FLASH_PARAMS();
			ioParams.s32Delay = (int)u32Delay;
			ioParams.u32Duration = u32Duration;
			unsafe
			{
				return (Defines.Status)
					ApiWrapper.IO(
						m_CameraHandle,
						commandP,
						(void*)&ioParams,
						(uint)Marshal.SizeOf<ApiWrapper.Types.IO_FLASH_PARAMS>(ioParams)
					);
			}
		}

		public Defines.Status SetGPIOParams(int s32Delay, uint u32Duration)
		{
			ApiWrapper.Types.IO_FLASH_PARAMS ioParams;
			uint commandP = (uint)ApiWrapper.Command.IS_IO_CMD_FLASH_SET_GPIO_PARAMS;

			ioParams = new ApiWrapper.Types.IO_FLASH_PARAMS();
			ioParams.s32Delay = s32Delay;
			ioParams.u32Duration = u32Duration;
			unsafe
			{
				return (Defines.Status)
					ApiWrapper.IO(
						m_CameraHandle,
						commandP,
						(void*)&ioParams,
						(uint)Marshal.SizeOf<ApiWrapper.Types.IO_FLASH_PARAMS>(ioParams)
					);
			}
		}

		/// <summary>
		/// Queries the GPIO-specific minimum, clamping a negative minimum delay to 0 just as the
		/// obsolete GetParams does.
		/// </summary>
		[Obsolete("Use GetGPIOParamsMin(out Int32, out UInt32) instead.")]
		public Defines.Status GetGPIOParamsMin(out uint u32Delay, out uint u32Duration)
		{
			ApiWrapper.Types.IO_FLASH_PARAMS ioParams;
			uint commandP = (uint)ApiWrapper.Command.IS_IO_CMD_FLASH_GET_GPIO_PARAMS_MIN;

			ioParams = new ApiWrapper.Types.IO_FLASH_PARAMS();
			u32Delay = 0;
			u32Duration = 0;
			unsafe
			{
				int status = ApiWrapper.IO(
					m_CameraHandle,
					commandP,
					(void*)&ioParams,
					(uint)Marshal.SizeOf<ApiWrapper.Types.IO_FLASH_PARAMS>(ioParams)
				);
				if (status == (int)Defines.Status.Success)
				{
					if (ioParams.s32Delay < 0)
					{
						u32Delay = 0;
					}
					else
					{
						u32Delay = (uint)ioParams.s32Delay;
					}
					u32Duration = ioParams.u32Duration;
				}
				return (Defines.Status)status;
			}
		}

		/// <summary>
		/// Returns the GPIO minimum delay and duration as the driver reports them, including
		/// negative delays.
		/// </summary>
		public Defines.Status GetGPIOParamsMin(out int s32Delay, out uint u32Duration)
		{
			ApiWrapper.Types.IO_FLASH_PARAMS ioParams;
			uint commandP =  (uint)ApiWrapper.Command.IS_IO_CMD_FLASH_GET_GPIO_PARAMS_MIN;

			ioParams = new ApiWrapper.Types.IO_FLASH_PARAMS();
			s32Delay = 0;
			u32Duration = 0;
			unsafe
			{
				int status = ApiWrapper.IO(
					m_CameraHandle,
					commandP,
					(void*)&ioParams,
					(uint)Marshal.SizeOf<ApiWrapper.Types.IO_FLASH_PARAMS>(ioParams)
				);
				if (status == (int)Defines.Status.Success)
				{
					s32Delay = ioParams.s32Delay;
					u32Duration = ioParams.u32Duration;
				}
				return (Defines.Status)status;
			}
		}

		[Obsolete("Use GetDelayRange(out Int32, out Int32, out Int32) instead.")]
		public Defines.Status GetDelayRange(out uint u32Min, out uint u32Max, out uint u32Inc)
		{
			int ret = 0;

			ApiWrapper.Types.IO_FLASH_PARAMS ioParams;
			uint commandP;

			// All three outputs start at 0, so after an early return the outputs not yet reached
			// stay 0.
			u32Inc = u32Min = u32Max = 0;

			commandP = (uint)ApiWrapper.Command.IS_IO_CMD_FLASH_GET_PARAMS_MIN;

			ioParams = new ApiWrapper.Types.IO_FLASH_PARAMS();
			unsafe
			{
				ret = ApiWrapper.IO(
					m_CameraHandle,
					commandP,
					(void*)&ioParams,
					(uint)Marshal.SizeOf<ApiWrapper.Types.IO_FLASH_PARAMS>(ioParams)
				);
			}
			if (ret == (int)Defines.Status.Success)
			{
				// A negative minimum is clamped to 0 for the unsigned result; for example, a
				// minimum of -100 and a maximum of 500 give 0 and 500.
				if (ioParams.s32Delay < 0)
				{
					u32Min = 0;
				}
				else
				{
					u32Min = (uint)ioParams.s32Delay;
				}
			}
			else
			{
				return (Defines.Status)ret;
			}

			commandP = (uint)ApiWrapper.Command.IS_IO_CMD_FLASH_GET_PARAMS_MAX;

			unsafe
			{
				ret = ApiWrapper.IO(
					m_CameraHandle,
					commandP,
					(void*)&ioParams,
					(uint)Marshal.SizeOf<ApiWrapper.Types.IO_FLASH_PARAMS>(ioParams)
				);
			}
			if (ret == (int)Defines.Status.Success)
			{
				if (ioParams.s32Delay < 0)
				{
					u32Max = 0;
				}
				else
				{
					u32Max = (uint)ioParams.s32Delay;
				}
			}
			else
			{
				return (Defines.Status)ret;
			}

			commandP = (uint)ApiWrapper.Command.IS_IO_CMD_FLASH_GET_PARAMS_INC;

			unsafe
			{
				ret = ApiWrapper.IO(
					m_CameraHandle,
					commandP,
					(void*)&ioParams,
					(uint)Marshal.SizeOf<ApiWrapper.Types.IO_FLASH_PARAMS>(ioParams)
				);
			}
			if (ret == (int)Defines.Status.Success)
			{
				// The increment is cast directly, without the negative check applied to minimum
				// and maximum.
				u32Inc = (uint)ioParams.s32Delay;
			}
			else
			{
				return (Defines.Status)ret;
			}
			return (Defines.Status)ret;
		}

		/// <summary>
		/// Runs MIN, MAX and INC in that order and returns at the first failure; values already
		/// read stay in their out parameters, so a failing MAX query leaves s32Min filled while
		/// s32Max and s32Inc remain 0.
		/// </summary>
		public Defines.Status GetDelayRange(out int s32Min, out int s32Max, out int s32Inc)
		{
			ApiWrapper.Types.IO_FLASH_PARAMS ioParams;
			uint commandP;
			int status = 0;

			ioParams = new ApiWrapper.Types.IO_FLASH_PARAMS();
			s32Min = 0;
			s32Max = 0;
			s32Inc = 0;

			commandP = (uint)ApiWrapper.Command.IS_IO_CMD_FLASH_GET_PARAMS_MIN;
			unsafe
			{
				status = ApiWrapper.IO(
					m_CameraHandle,
					commandP,
					(void*)&ioParams,
					(uint)Marshal.SizeOf<ApiWrapper.Types.IO_FLASH_PARAMS>(ioParams)
				);
				if (status != (int)Defines.Status.Success)
				{
					return (Defines.Status)status;
				}
			}
			// Read after the unsafe block; the buffer is still valid because it is a local of this
			// method.
			s32Min = ioParams.s32Delay;

			commandP = (uint)ApiWrapper.Command.IS_IO_CMD_FLASH_GET_PARAMS_MAX;
			unsafe
			{
				status = ApiWrapper.IO(
					m_CameraHandle,
					commandP,
					(void*)&ioParams,
					(uint)Marshal.SizeOf<ApiWrapper.Types.IO_FLASH_PARAMS>(ioParams)
				);
				if (status != (int)Defines.Status.Success)
				{
					return (Defines.Status)status;
				}
			}
			s32Max = ioParams.s32Delay;

			commandP = (uint)ApiWrapper.Command.IS_IO_CMD_FLASH_GET_PARAMS_INC;
			unsafe
			{
				status = ApiWrapper.IO(
					m_CameraHandle,
					commandP,
					(void*)&ioParams,
					(uint)Marshal.SizeOf<ApiWrapper.Types.IO_FLASH_PARAMS>(ioParams)
				);
				if (status != (int)Defines.Status.Success)
				{
					return (Defines.Status)status;
				}
			}
			s32Inc = ioParams.s32Delay;

			// Reached only when all three calls succeeded, so this is the Success status.
			return (Defines.Status)status;
		}

		[Obsolete("Use GetDelayRange(out Types.Range<Int32>) instead.")]
		public Defines.Status GetDelayRange(out Types.Range<uint> range)
		{
			range = new Types.Range<uint>();
			uint minimum, maximum, increment;
			Defines.Status status = GetDelayRange(out minimum, out maximum, out increment);
			if (status == Defines.Status.Success)
			{
				range.Minimum = minimum;
				range.Maximum = maximum;
				range.Increment = increment;
			}
			return status;
		}

		/// <summary>
		/// Same pattern as the uint Range overload, backed by the signed GetDelayRange.
		/// </summary>
		public Defines.Status GetDelayRange(out Types.Range<int> range)
		{
			range = new Types.Range<int>();
			int minimum, maximum, increment;
			Defines.Status status = GetDelayRange(out minimum, out maximum, out increment);
			if (status == Defines.Status.Success)
			{
				range.Minimum = minimum;
				range.Maximum = maximum;
				range.Increment = increment;
			}
			return status;
		}

		/// <summary>
		/// Uses the same MIN, MAX and INC commands as GetDelayRange but reads u32Duration, so each
		/// native query carries both the delay and the duration limits. On the first failure, the
		/// outputs not yet reached stay 0.
		/// </summary>
		public Defines.Status GetDurationRange(out uint u32Min, out uint u32Max, out uint u32Inc)
		{
			int ret = 0;

			ApiWrapper.Types.IO_FLASH_PARAMS ioParams;
			uint commandP;

			u32Inc = u32Min = u32Max = 0;

			commandP = (uint)ApiWrapper.Command.IS_IO_CMD_FLASH_GET_PARAMS_MIN;

			ioParams = new ApiWrapper.Types.IO_FLASH_PARAMS();
			unsafe
			{
				ret = ApiWrapper.IO(
					m_CameraHandle,
					commandP,
					(void*)&ioParams,
					(uint)Marshal.SizeOf<ApiWrapper.Types.IO_FLASH_PARAMS>(ioParams)
				);
			}
			if (ret == (int)Defines.Status.Success)
			{
				u32Min = ioParams.u32Duration;
			}
			else
			{
				return (Defines.Status)ret;
			}

			commandP = (uint)ApiWrapper.Command.IS_IO_CMD_FLASH_GET_PARAMS_MAX;

			unsafe
			{
				ret = ApiWrapper.IO(
					m_CameraHandle,
					commandP,
					(void*)&ioParams,
					(uint)Marshal.SizeOf<ApiWrapper.Types.IO_FLASH_PARAMS>(ioParams)
				);
			}
			if (ret == (int)Defines.Status.Success)
			{
				u32Max = ioParams.u32Duration;
			}
			else
			{
				return (Defines.Status)ret;
			}

			commandP = (uint)ApiWrapper.Command.IS_IO_CMD_FLASH_GET_PARAMS_INC;

			unsafe
			{
				ret = ApiWrapper.IO(
					m_CameraHandle,
					commandP,
					(void*)&ioParams,
					(uint)Marshal.SizeOf<ApiWrapper.Types.IO_FLASH_PARAMS>(ioParams)
				);
			}
			if (ret == (int)Defines.Status.Success)
			{
				u32Inc = ioParams.u32Duration;
			}
			else
			{
				return (Defines.Status)ret;
			}
			return (Defines.Status)ret;
		}

		/// <summary>
		/// Wraps the three-out duration overload; the Range fields are set only when all three
		/// queries succeed.
		/// </summary>
		public Defines.Status GetDurationRange(out Types.Range<uint> range)
		{
			range = new Types.Range<uint>();
			uint minimum, maximum, increment;
			Defines.Status status = GetDurationRange(out minimum, out maximum, out increment);
			if (status == Defines.Status.Success)
			{
				range.Minimum = minimum;
				range.Maximum = maximum;
				range.Increment = increment;
			}
			return status;
		}

		/// <summary>
		/// The driver writes the supported-GPIO value into a 4-byte buffer, which is cast to
		/// Defines.IO.GPIO unchanged on Success; on failure the default value is returned.
		/// </summary>
		public Defines.Status GetSupported(out Defines.IO.GPIO supported)
		{
			supported = default(Defines.IO.GPIO);
			uint command = (uint)ApiWrapper.Command.IS_IO_CMD_FLASH_GET_SUPPORTED_GPIOS;
			uint nSupported = 0;

			unsafe
			{
				int ret =
					ApiWrapper.IO(
						m_CameraHandle,
						command,
						(void*)&nSupported,
						(uint)Marshal.SizeOf<uint>(nSupported)
					);
				if (ret == (int)Defines.Status.Success)
				{
					supported = (Defines.IO.GPIO)nSupported;
				}
				return (Defines.Status)ret;
			}
		}

		[Obsolete("Use GetGlobalParams(out Int32, out UInt32) instead.")]
		public Defines.Status GetGlobalParams(out uint u32GlobalDelay, out uint u32GlobalDuration)
		{
			ApiWrapper.Types.IO_FLASH_PARAMS ioParams;
			uint commandP = (uint)ApiWrapper.Command.IS_IO_CMD_FLASH_GET_GLOBAL_PARAMS;

			ioParams = new ApiWrapper.Types.IO_FLASH_PARAMS();
			u32GlobalDelay = 0;
			u32GlobalDuration = 0;
			unsafe
			{
				int status = ApiWrapper.IO(
					m_CameraHandle,
					commandP,
					(void*)&ioParams,
					(uint)Marshal.SizeOf<ApiWrapper.Types.IO_FLASH_PARAMS>(ioParams)
				);
				if (status == (int)Defines.Status.Success)
				{
					if (ioParams.s32Delay < 0)
					{
						u32GlobalDelay = 0;
					}
					else
					{
						u32GlobalDelay = (uint)ioParams.s32Delay;
					}
					u32GlobalDuration = ioParams.u32Duration;
				}
				return (Defines.Status)status;
			}
		}

		/// <summary>
		/// Returns the global values exactly as reported, with negative delays kept.
		/// </summary>
		public Defines.Status GetGlobalParams(out int s32GlobalDelay, out uint u32GlobalDuration)
		{
			ApiWrapper.Types.IO_FLASH_PARAMS ioParams;
			uint commandP = (uint)ApiWrapper.Command.IS_IO_CMD_FLASH_GET_GLOBAL_PARAMS;

			ioParams = new ApiWrapper.Types.IO_FLASH_PARAMS();
			s32GlobalDelay = 0;
			u32GlobalDuration = 0;
			unsafe
			{
				int status = ApiWrapper.IO(
					m_CameraHandle,
					commandP,
					(void*)&ioParams,
					(uint)Marshal.SizeOf<ApiWrapper.Types.IO_FLASH_PARAMS>(ioParams)
				);
				if (status == (int)Defines.Status.Success)
				{
					s32GlobalDelay = ioParams.s32Delay;
					u32GlobalDuration = ioParams.u32Duration;
				}
				return (Defines.Status)status;
			}
		}

		/// <summary>
		/// Sends the apply-global command with a zero-filled IO_FLASH_PARAMS buffer and its size;
		/// the buffer is not read back.
		/// </summary>
		public Defines.Status ApplyGlobalParams()
		{
			ApiWrapper.Types.IO_FLASH_PARAMS ioParams;
			uint commandP = (uint)ApiWrapper.Command.IS_IO_CMD_FLASH_APPLY_GLOBAL_PARAMS;

			ioParams = new ApiWrapper.Types.IO_FLASH_PARAMS();
			unsafe
			{
				return (Defines.Status)
					ApiWrapper.IO(
						m_CameraHandle,
						commandP,
						(void*)&ioParams,
						(uint)Marshal.SizeOf<ApiWrapper.Types.IO_FLASH_PARAMS>(ioParams)
					);
			}
		}

		/// <summary>
		/// freerun is true only on Success with a value of exactly 1; an error, 0, or any other
		/// value such as 2 gives false.
		/// </summary>
		public Defines.Status GetAutoFreerunDefault(out bool freerun)
		{
			uint command = (uint)ApiWrapper.Command.IS_IO_CMD_FLASH_GET_AUTO_FREERUN_DEFAULT;
			uint nFreerun = 0;

			unsafe
			{
				int ret =
					ApiWrapper.IO(
						m_CameraHandle,
						command,
						(void*)&nFreerun,
						(uint)Marshal.SizeOf<uint>(nFreerun)
					);
				freerun = (ret == (int)Defines.Status.Success && nFreerun == 1);
				return (Defines.Status)ret;
			}
		}

		public Defines.Status SetAutoFreerunEnable(bool enable)
		{
			uint command = (uint)ApiWrapper.Command.IS_IO_CMD_FLASH_SET_AUTO_FREERUN;
			// Encoded as int 1 or 0; both int and uint are 4 bytes, so this matches the buffer
			// size the getters use.
			int nEnable = (enable) ? 1 : 0;

			unsafe
			{
				return (Defines.Status)
					ApiWrapper.IO(
						m_CameraHandle,
						command,
						(void*)&nEnable,
						(uint)Marshal.SizeOf<int>(nEnable)
					);
			}
		}

		/// <summary>
		/// Same decoding as GetAutoFreerunDefault: true only if the call succeeds and the driver
		/// returns exactly 1.
		/// </summary>
		public Defines.Status GetAutoFreerunEnable(out bool enable)
		{
			Defines.Status status = Defines.Status.Success;
			uint command = (uint)ApiWrapper.Command.IS_IO_CMD_FLASH_GET_AUTO_FREERUN;
			uint nEnable = 0;
			unsafe
			{
				status =
					(Defines.Status)ApiWrapper.IO(
						m_CameraHandle,
						command,
						(void*)&nEnable,
						(uint)Marshal.SizeOf<uint>(nEnable)
					);
				enable = (status == Defines.Status.Success && nEnable == 1);
				return status;
			}
		}

		/// <summary>
		/// Holds the native bindings, the buffer struct and the command numbers, shared by every
		/// method above.
		/// </summary>
		private class ApiWrapper
		{
			// Using this dual dllimport together with a common managed wrapper
			// allows the runtime to locate the correct DLL at runtime.
			[DllImport("ueye_api_64", EntryPoint = "is_IO", CallingConvention = CallingConvention.Cdecl)]
			unsafe extern static int IO_64(
				int s32CamHandle,
				uint u32Command,
				void* pParam,
				uint u32SizeOfParam
			);

			/// <summary>
			/// Same entry point and signature as IO_64 but bound to the 32-bit library name; each
			/// binding is only resolved when first called.
			/// </summary>
			[DllImport("ueye_api", EntryPoint = "is_IO", CallingConvention = CallingConvention.Cdecl)]
			unsafe extern static int IO_32(
				int s32CamHandle,
				uint u32Command,
				void* pParam,
				uint u32SizeOfParam
			);

			/// <summary>
			/// Picks the binding from pointer size: IntPtr.Size is 8 in a 64-bit process and 4 in a
			/// 32-bit one, so a 32-bit process never calls IO_64.
			/// </summary>
			public static unsafe int IO(
				int s32CamHandle,
				uint u32Command,
				void* pParam,
				uint u32SizeOfParam
			)
			{
				if (IntPtr.Size == 8)
				{
					return IO_64(s32CamHandle, u32Command, pParam, u32SizeOfParam);
				}
				return IO_32(s32CamHandle, u32Command, pParam, u32SizeOfParam);
			}

			public class Types
			{
				/// <summary>
				/// Passed to native code by address with Marshal.SizeOf as its length, so the field
				/// order and types make up an 8-byte layout that the library reads and writes
				/// directly; reordering or retyping them would change what the library sees.
				/// </summary>
				public struct IO_FLASH_PARAMS
				{
					public Int32 s32Delay;
					public UInt32 u32Duration;
				};
			};

			/// <summary>
			/// These numbers are passed as u32Command and must match the values the native library
			/// expects; this class only sends the flash and auto-freerun members.
			/// </summary>
			public enum Command
			{
				IS_IO_CMD_GPIOS_GET_SUPPORTED = 1,
				IS_IO_CMD_GPIOS_GET_SUPPORTED_INPUTS = 2,
				IS_IO_CMD_GPIOS_GET_SUPPORTED_OUTPUTS = 3,
				IS_IO_CMD_GPIOS_GET_DIRECTION = 4,
				IS_IO_CMD_GPIOS_SET_DIRECTION = 5,
				IS_IO_CMD_GPIOS_GET_STATE = 6,
				IS_IO_CMD_GPIOS_SET_STATE = 7,

				IS_IO_CMD_LED_GET_STATE = 8,
				IS_IO_CMD_LED_SET_STATE = 9,
				IS_IO_CMD_LED_TOGGLE_STATE = 10,

				IS_IO_CMD_FLASH_GET_GLOBAL_PARAMS = 11,
				IS_IO_CMD_FLASH_APPLY_GLOBAL_PARAMS = 12,
				IS_IO_CMD_FLASH_GET_SUPPORTED_GPIOS = 13,
				IS_IO_CMD_FLASH_GET_PARAMS_MIN = 14,
				IS_IO_CMD_FLASH_GET_PARAMS_MAX = 15,
				IS_IO_CMD_FLASH_GET_PARAMS_INC = 16,
				IS_IO_CMD_FLASH_GET_PARAMS = 17,
				IS_IO_CMD_FLASH_SET_PARAMS = 18,
				IS_IO_CMD_FLASH_GET_MODE = 19,
				IS_IO_CMD_FLASH_SET_MODE = 20,

				IS_IO_CMD_PWM_GET_SUPPORTED_GPIOS = 21,
				IS_IO_CMD_PWM_GET_PARAMS_MIN = 22,
				IS_IO_CMD_PWM_GET_PARAMS_MAX = 23,
				IS_IO_CMD_PWM_GET_PARAMS_INC = 24,
				IS_IO_CMD_PWM_GET_PARAMS = 25,
				IS_IO_CMD_PWM_SET_PARAMS = 26,
				IS_IO_CMD_PWM_GET_MODE = 27,
				IS_IO_CMD_PWM_SET_MODE = 28,

				IS_IO_CMD_GPIOS_GET_CONFIGURATION = 29,
				IS_IO_CMD_GPIOS_SET_CONFIGURATION = 30,

				IS_IO_CMD_FLASH_GET_GPIO_PARAMS_MIN = 31,
				IS_IO_CMD_FLASH_SET_GPIO_PARAMS = 32,
				IS_IO_CMD_FLASH_GET_AUTO_FREERUN_DEFAULT = 33,
				IS_IO_CMD_FLASH_GET_AUTO_FREERUN = 34,
				IS_IO_CMD_FLASH_SET_AUTO_FREERUN = 35,
			}
		}
	}
}
