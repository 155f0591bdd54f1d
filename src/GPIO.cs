namespace uEye
{
	using System;
	using System.Runtime.InteropServices;

	using uEye.Defines;
	using uEye.Types;

	///<summary>Represents an instance of a GPIO handler</summary>
	public class GPIO : IBaseSubCamera
	{
		/// <summary>Constructor</summary>
		/// <param name="camParent">Source Camera Instance</param>
		public GPIO(Camera camParent) : base(camParent) { }

		/// <summary>Constructor - Internal</summary>
		internal GPIO() { }

		/// <summary>
		/// Set GPIO state
		/// </summary>
		/// <param name="u32Gpio">0 = Gpio1, 1 = Gpio2, 2 = Gpio3, 3 = Gpio4</param>
		/// <param name="u32State">0 = Low, 1 = High</param>
		/// <returns>Returns a Result object indicating the result of this method call.</returns>
		[Obsolete]
		public Status SetState(uint u32Gpio, uint u32State)
		{
			// The index is turned into the matching IO.GPIO bit, since the typed overload reads it
			// as a bit mask.
			return this.SetState((IO.GPIO)(1u << (int)u32Gpio), (IO.State)u32State);
		}

		/// <summary>
		/// Set GPIO state
		/// </summary>
		/// <param name="gpio">GPIO to set state on. Supports binary flags</param>
		/// <param name="state">GPIO state</param>
		/// <returns>Returns a Result object indicating the result of this method call.</returns>
		public unsafe Status SetState(IO.GPIO gpio, IO.State state)
		{
			// This is a read-modify-write. The driver writes the whole pin mask at once, so the
			// current levels are read first and pins not named in gpio keep their level.
			Status status = Status.Success;
			uint GpioState = default(uint);

			//Get current state
			status = (Status)ApiWrapper.IO(this.m_CameraHandle, (uint)ApiWrapper.Command.IS_IO_CMD_GPIOS_GET_STATE, &GpioState,
												  (uint)Marshal.SizeOf(GpioState));
			if (status != Status.Success)
				return status;

			// Set the state of the selected GPIo(s)
			if ((gpio & IO.GPIO.One) == IO.GPIO.One) 
				GpioState = (state == IO.State.High) ? (GpioState | 0b0001u) : (GpioState & ~0b0001u);
			// Each flag is tested on its own, so several pins in one call all get the same state.
			// For example, current 0b0101 with Two set High gives 0b0111; with Two set Low it
			// stays 0b0101.
			if ((gpio & IO.GPIO.Two) == IO.GPIO.Two)
				GpioState = (state == IO.State.High) ? (GpioState | 0b0010u) : (GpioState & ~0b0010u);
			if ((gpio & IO.GPIO.Three) == IO.GPIO.Three)
				GpioState = (state == IO.State.High) ? (GpioState | 0b0100u) : (GpioState & ~0b0100u);
			if ((gpio & IO.GPIO.Four) == IO.GPIO.Four)
				GpioState = (state == IO.State.High) ? (GpioState | 0b1000u) : (GpioState & ~0b1000u);

			// Write back
			status = (Status)ApiWrapper.IO(this.m_CameraHandle, (uint)ApiWrapper.Command.IS_IO_CMD_GPIOS_SET_STATE, &GpioState,
												 (uint)Marshal.SizeOf(GpioState));

			// Only the status of the write is returned to the caller.
			return status;
		}

		/// <summary>
		/// Get GPIO state
		/// </summary>
		/// <param name="u32Gpio">0 = Gpio1, 1 = Gpio2, 2 = Gpio3, 3 = Gpio4</param>
		/// <param name="u32State">0 = Low, 1 = High</param>
		/// <returns>Returns a Result object indicating the result of this method call.</returns>
		[Obsolete]
		public Status GetState(uint u32Gpio, out uint u32State)
		{
			Status status = Status.Success;
			IO.State state;

			status = this.GetState((IO.GPIO)(1u << (int)u32Gpio), out state);
			u32State = (uint)state;

			return status;
		}

		/// <summary>
		/// Get GPIO state
		/// </summary>
		/// <param name="gpio">GPIO to get state for. Supports binary flags</param>
		/// <param name="state">GPIO state</param>
		/// <returns>Returns a Result object indicating the result of this method call.</returns>
		public unsafe Status GetState(IO.GPIO gpio, out IO.State state)
		{
			Status status = Status.Success;

			uint GpioState = default(uint);

			status = (Status)ApiWrapper.IO(this.m_CameraHandle, (uint)ApiWrapper.Command.IS_IO_CMD_GPIOS_GET_STATE, &GpioState, (uint)Marshal.SizeOf(GpioState));
			// With several flags, High is reported only when every selected pin is high. For
			// example, gpio 0b0011 against state 0b0001 gives Low. A zero mask always compares
			// equal and reports High.
			state = ((GpioState & (uint)gpio) == (uint)gpio ? IO.State.High : IO.State.Low);

			return status;
		}

		/// <summary>
		/// Set GPIO direction
		/// </summary>
		/// <param name="u32Gpio">0 = Gpio1, 1 = Gpio2, 2 = Gpio3, 3 = Gpio4</param>
		/// <param name="u32Direction">0 = Input, 1 = Output</param>
		/// <returns>Returns a Result object indicating the result of this method call.</returns>
		[Obsolete]
		public Status SetDirection(uint u32Gpio, uint u32Direction)
		{
			return this.SetDirection((IO.GPIO)(1u << (int)u32Gpio), (IO.Direction)u32Direction);
		}

		/// <summary>
		/// Set GPIO direction
		/// </summary>
		/// <param name="gpio">GPIO to set direction on. Supports binary flags</param>
		/// <param name="direction">Direction to set</param>
		/// <returns>Returns a Result object indicating the result of this method call.</returns>
		public unsafe Status SetDirection(IO.GPIO gpio, IO.Direction direction)
		{
			Status status = Status.Success;
			// Same read-modify-write as SetState. A set bit means output and a cleared bit means
			// input, so unselected pins keep their direction.
			uint GpioDirection = default(uint);

			//Get current state
			status = (Status)ApiWrapper.IO(this.m_CameraHandle, (uint)ApiWrapper.Command.IS_IO_CMD_GPIOS_GET_DIRECTION, &GpioDirection,
												  (uint)Marshal.SizeOf(GpioDirection));
			if (status != Status.Success)
				return status;

			// Set the direction of the selected GPIo(s)
			if ((gpio & IO.GPIO.One) == IO.GPIO.One)
				GpioDirection = (direction == IO.Direction.Out) ? (GpioDirection | 0b0001u) : (GpioDirection & ~0b0001u);
			// The bit literals 1, 2, 4 and 8 must line up with IO.GPIO One to Four and with
			// ApiWrapper.Gpio.
			if ((gpio & IO.GPIO.Two) == IO.GPIO.Two)
				GpioDirection = (direction == IO.Direction.Out) ? (GpioDirection | 0b0010u) : (GpioDirection & ~0b0010u);
			if ((gpio & IO.GPIO.Three) == IO.GPIO.Three)
				GpioDirection = (direction == IO.Direction.Out) ? (GpioDirection | 0b0100u) : (GpioDirection & ~0b0100u);
			if ((gpio & IO.GPIO.Four) == IO.GPIO.Four)
				GpioDirection = (direction == IO.Direction.Out) ? (GpioDirection | 0b1000u) : (GpioDirection & ~0b1000u);

			// Write back
			status = (Status)ApiWrapper.IO(this.m_CameraHandle, (uint)ApiWrapper.Command.IS_IO_CMD_GPIOS_SET_DIRECTION, &GpioDirection, (uint)Marshal.SizeOf(GpioDirection));

			// Only the status of the write is returned to the caller.
			return status;
		}

		/// <summary>
		/// Get GPIO direction
		/// </summary>
		/// <param name="u32Gpio">0 = Gpio1, 1 = Gpio2, 2 = Gpio3, 3 = Gpio4</param>
		/// <param name="u32Direction">0 = Input, 1 = Output</param>
		/// <returns>Returns a Result object indicating the result of this method call.</returns>
		[Obsolete]
		public Status GetDirection(uint u32Gpio, out uint u32Direction)
		{
			Status status = Status.Success;
			IO.Direction direction;
			
			status = this.GetDirection((IO.GPIO)(1u << (int)u32Gpio), out direction);
			u32Direction = (uint)direction;
			
			return status;
		}

		/// <summary>
		/// Get GPIO direction
		/// </summary>
		/// <param name="gpio">GPIO to get direction for. Supports binary flags</param>
		/// <param name="direction">Direction set</param>
		/// <returns>Returns a Result object indicating the result of this method call.</returns>
		public unsafe Status GetDirection(IO.GPIO gpio, out IO.Direction direction)
		{
			Status status = Status.Success;

			uint GpioDirection = default(uint);

			status = (Status)ApiWrapper.IO(this.m_CameraHandle, (uint)ApiWrapper.Command.IS_IO_CMD_GPIOS_GET_DIRECTION, &GpioDirection,
									(uint)Marshal.SizeOf(GpioDirection));
			// A pin is reported Out only when all selected bits are set. For example, gpio 0b0110
			// against direction 0b0100 gives In.
			direction = ((GpioDirection & (uint)gpio) == (uint)gpio ? IO.Direction.Out : IO.Direction.In);

			return status;
		}

		/// <summary>
		/// Get GPIO supported direction
		/// </summary>
		/// <param name="u32Gpio">0 = Gpio1, 1 = Gpio2, 2 = Gpio3, 3 = Gpio4</param>
		/// <param name="bSupported">if true u32Gpio is supported</param>
		/// <param name="bInput">if true gpio is input</param>
		/// <param name="bOutput">if true gpio is output</param>
		/// <returns>Returns a Result object indicating the result of this method call.</returns>
		[Obsolete]
		public Status GetSupported(uint u32Gpio, out bool bSupported, out bool bInput, out bool bOutput)
		{
			return this.GetSupported((IO.GPIO)(1u << (int)u32Gpio), out bSupported, out bInput, out bOutput);
		}

		/// <summary>
		/// Get GPIO supported direction
		/// </summary>
		/// <param name="Gpio">GPIO(s) to get supported directions for. Supports binary flags</param>
		/// <param name="bSupported">if true u32Gpio is supported</param>
		/// <param name="bInput">if true gpio is input</param>
		/// <param name="bOutput">if true gpio is output</param>
		/// <returns>Returns a Result object indicating the result of this method call.</returns>
		public unsafe Status GetSupported(IO.GPIO Gpio, out bool bSupported, out bool bInput, out bool bOutput)
		{
			int s32Ret = 0;
			uint GpioState = 0;
			uint Input = 0;
			uint Output = 0;

			// The outputs are cleared before any call, so an early return leaves the flags that
			// were not reached as false.
			bSupported = bInput = bOutput = false;

			// Get the GPIO supported
			s32Ret = ApiWrapper.IO(this.m_CameraHandle, (uint)ApiWrapper.Command.IS_IO_CMD_GPIOS_GET_SUPPORTED, &GpioState,
									(uint)Marshal.SizeOf(GpioState));
			// Queries stop at the first failure and that driver code is returned. With several
			// flags, each result is true only when every selected pin is in the mask.
			if (s32Ret == (int)Status.Success)
			{
				bSupported = ((GpioState & (uint)Gpio) == (uint)Gpio);
			}
			else { return (Status)s32Ret; }

			// Get the GPIO supported as inputs
			s32Ret = ApiWrapper.IO(this.m_CameraHandle, (uint)ApiWrapper.Command.IS_IO_CMD_GPIOS_GET_SUPPORTED_INPUTS,
									&Input, (uint)Marshal.SizeOf(Input));
			if (s32Ret == (int)Status.Success)
			{
				bInput = ((Input & (uint)Gpio) == (uint)Gpio);
			}
			else { return (Status)s32Ret; }

			// Get the GPIO supported as outputs
			s32Ret = ApiWrapper.IO(this.m_CameraHandle, (uint)ApiWrapper.Command.IS_IO_CMD_GPIOS_GET_SUPPORTED_OUTPUTS, &Output,
									(uint)Marshal.SizeOf(Output));
			if (s32Ret == (int)Status.Success)
			{
				bOutput = ((Output & (uint)Gpio) == (uint)Gpio);
			}
			else { return (Status)s32Ret; }

			// This point is reached only when all three queries succeeded, so the value is
			// Success.
			return (Status)s32Ret;
		}

		

		/// <summary>
		/// The command numbers are passed to is_IO as they stand and must match the native driver's
		/// codes.
		/// </summary>
		private class ApiWrapper
		{
			public enum Command
			{
				IS_IO_CMD_GPIOS_GET_SUPPORTED = 1, /**< Gets the supported GPIOs. */
				IS_IO_CMD_GPIOS_GET_SUPPORTED_INPUTS = 2, /**< Gets the GPIOs supported as inputs. */
				IS_IO_CMD_GPIOS_GET_SUPPORTED_OUTPUTS = 3, /**< Gets the GPIOs supported as outputs. */
				IS_IO_CMD_GPIOS_GET_DIRECTION = 4, /**< Gets the GPIO direction. 
		0 = input 1 = output */
				IS_IO_CMD_GPIOS_SET_DIRECTION = 5, /**< Sets the GPIO direction. 
		0 = input 1 = output */
				IS_IO_CMD_GPIOS_GET_STATE = 6, /**< Gets the GPIO state. */
				IS_IO_CMD_GPIOS_SET_STATE = 7, /**< Sets the GPIO state. */
				IS_IO_CMD_LED_GET_STATE = 8, /**< Gets the LED state. */
				IS_IO_CMD_LED_SET_STATE = 9, /**< Sets the LED state. */
				IS_IO_CMD_LED_TOGGLE_STATE = 10, /**< Toggles the LED state. */
				IS_IO_CMD_FLASH_GET_GLOBAL_PARAMS = 11, /**< Returns a IS_IO_FLASH_PARAMS struct with all current flash parameters (if the camera uses a global flash strobe for all its LEDs). */
				IS_IO_CMD_FLASH_APPLY_GLOBAL_PARAMS = 12, /**< Sets the IO_FLASH_PARAMS struct (if the camera uses a global flash strobe for all its LEDs). */
				IS_IO_CMD_FLASH_GET_SUPPORTED_GPIOS = 13, /**< Gets the GPIOs that can be used for flash strobe signals. */
				IS_IO_CMD_FLASH_GET_PARAMS_MIN = 14, /**< Gets the minimum values for the flash parameters applicable to IS_IO_CMD_FLASH_SET_PARAMS. */
				IS_IO_CMD_FLASH_GET_PARAMS_MAX = 15, /**< Gets the maximum values for the flash parameters applicable to IS_IO_CMD_FLASH_SET_PARAMS. */
				IS_IO_CMD_FLASH_GET_PARAMS_INC = 16, /**< Gets the increment of the flash parameters applicable to IS_IO_CMD_FLASH_SET_PARAMS. */
				IS_IO_CMD_FLASH_GET_PARAMS = 17, /**< Gets the current parameter settings for flash strobe signal generation. */
				IS_IO_CMD_FLASH_SET_PARAMS = 18, /**< Sets the parameter for flash strobe signal generation. */
				IS_IO_CMD_FLASH_GET_MODE = 19, /**< Gets the current flash mode. */
				IS_IO_CMD_FLASH_SET_MODE = 20, /**< Sets the flash mode. */
				IS_IO_CMD_PWM_GET_SUPPORTED_GPIOS = 21, /**< Gets the GPIOs that can be used for PWM. */
				IS_IO_CMD_PWM_GET_PARAMS_MIN = 22, /**< Gets the minimum values for the PWM parameters applicable to IS_IO_CMD_PWM_SET_PARAMS. */
				IS_IO_CMD_PWM_GET_PARAMS_MAX = 23, /**< Gets the maximum values for the PWM parameters applicable to IS_IO_CMD_PWM_SET_PARAMS. */
				IS_IO_CMD_PWM_GET_PARAMS_INC = 24, /**< Gets the increment of the PWM parameters applicable to IS_IO_CMD_PWM_SET_PARAMS. */
				IS_IO_CMD_PWM_GET_PARAMS = 25, /**< Gets the current PWM parameter settings. */
				IS_IO_CMD_PWM_SET_PARAMS = 26, /**< Sets the PWM parameters. */
				IS_IO_CMD_PWM_GET_MODE = 27, /**< Gets the current PWM mode. */
				IS_IO_CMD_PWM_SET_MODE = 28, /**< Sets the PWM mode. */
				IS_IO_CMD_GPIOS_GET_CONFIGURATION = 29, /**< Gets the GPIO configuration. */
				IS_IO_CMD_GPIOS_SET_CONFIGURATION = 30, /**< Sets the GPIO configuration. */
				IS_IO_CMD_FLASH_GET_GPIO_PARAMS_MIN = 31, /**< Gets the minimum values for the flash parameters applicable to IS_IO_CMD_FLASH_SET_GPIO_PARAMS. */
				IS_IO_CMD_FLASH_SET_GPIO_PARAMS = 32, /**< Sets the flash parameter for flash strobe signal generation. */
			}

			/// <summary>
			/// These bit values are the same ones used as literals in SetState and SetDirection.
			/// </summary>
			public enum Gpio
			{
				IO_GPIO_1 = 0x0001,
				IO_GPIO_2 = 0x0002,
				IO_GPIO_3 = 0x0004,
				IO_GPIO_4 = 0x0008
			}

			#region External Methods
			[DllImport("ueye_api_64.dll", EntryPoint = "is_IO", CallingConvention = CallingConvention.StdCall)]
			private unsafe static extern int IO_64(Int32 s32CamHandle, UInt32 u32Command, void* pParam,
												  UInt32 u32SizeOfParam);
			[DllImport("ueye_api.dll", EntryPoint = "is_IO", CallingConvention = CallingConvention.Cdecl)]
			private unsafe static extern int IO_32(Int32 s32CamHandle, UInt32 u32Command, void* pParam,
												  UInt32 u32SizeOfParam);
			#endregion

			public unsafe static int IO(int s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam)
			{
				// IntPtr.Size is 8 in a 64-bit process, which selects the 64-bit library. P/Invoke
				// binds a library only on the first call, so the other architecture's DLL need not
				// be present.
				if (IntPtr.Size == 8)
				{
					return IO_64(s32CamHandle, u32Command, pParam, u32SizeOfParam);
				}
				else
				{
					return IO_32(s32CamHandle, u32Command, pParam, u32SizeOfParam);
				}
			}

			#region Types
			public class Types { }
			#endregion
		}
	}
}
