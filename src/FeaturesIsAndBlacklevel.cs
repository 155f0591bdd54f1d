using System;
using System.Runtime.InteropServices;
using uEye.Types;
using uEye.Defines;

namespace uEye
{
	/// <summary>
	/// This class controls all settings regarding the subtraction of a camera specific black level.
	/// Depending on your camera type the blacklevelcorrection (BLC) is done by subtracting a camera specific offset/voltage.
	/// Some camera types offer this offset for adjusting the black level.
	/// The provided settings are not supported by all camera types.
	/// </summary>
	public class BlackLevel : IBaseSubCamera
	{
		private BlacklevelOffset _BlacklevelOffset;
		/// <summary>
		/// Initializer.
		/// </summary>
		/// <param name="camParent">
		/// Where the settings are applied to.
		/// </param>
		public BlackLevel(Camera camParent) : base(camParent)
		{
			// The offset helper shares the parent camera, so both act on the same handle.
			_BlacklevelOffset = new BlacklevelOffset(camParent);
		}
		/// <summary>
		/// This constructor is internally used only. It is used for
		/// deserializing from the class' XML output.
		/// </summary>
		internal BlackLevel() : base()
		{
			_BlacklevelOffset = new BlacklevelOffset();
		}
		/// <summary>
		/// Set the automatic or user defined offset subtraction.
		/// </summary>
		/// <param name="mode">
		/// Black level mode to set.
		/// </param>
		/// <returns>
		/// Status.Success
		/// Status.NoSuccess
		/// Status.InvalidCameraHandle: Handle not valid or no camera connected
		/// Status.NotSupported: The function is not supported
		/// Status.InvalidParameter
		/// </returns>
		public unsafe Status Set(BlackLevelMode mode)
		{
			// BlackLevelMode values pass through as their numeric value, so they must match the
			// driver's codes.
			int command = (int)mode;
			uint nCommand = (uint)Interface.Blacklevel.Command.IS_BLACKLEVEL_CMD_SET_MODE;
			uint nSizeOfParam = (uint)Marshal.SizeOf(command);
			// The blacklevel entry point takes a command, a buffer pointer and the buffer size in
			// bytes. Here that is one 4-byte int holding the mode's numeric value.
			return Interface.Blacklevel.Func(m_CameraHandle, nCommand, (void*)&command, nSizeOfParam);
		}
		/// <summary>
		/// Retrieves the current black level mode.
		/// </summary>
		/// <param name="mode">
		/// Receives the current black level mode.
		/// </param>
		/// <returns>
		/// Status.Success
		/// Status.NoSuccess
		/// Status.InvalidCameraHandle: Handle not valid or no camera connected
		/// Status.NotSupported: The function is not supported
		/// Status.InvalidParameter
		/// </returns>
		public unsafe Status Get(out BlackLevelMode mode)
		{
			// The caller sees Off if the driver call fails.
			mode = BlackLevelMode.Off;
			int command = 0;
			uint nCommand = (uint)Interface.Blacklevel.Command.IS_BLACKLEVEL_CMD_GET_MODE;
			uint nSizeOfParam = (uint)Marshal.SizeOf(command);

			Status retVal = Interface.Blacklevel.Func(m_CameraHandle, nCommand, (void*)&command, nSizeOfParam);
			if (retVal == Status.Success)
			{
				mode = (BlackLevelMode)command;
			}
			return retVal;
		}
		/// <summary>
		/// Retrieves the default black level mode.
		/// </summary>
		/// <param name="mode">
		/// Receives the default black level mode.
		/// </param>
		/// <returns>
		/// Status.Success
		/// Status.NoSuccess
		/// Status.InvalidCameraHandle: Handle not valid or no camera connected
		/// Status.NotSupported: The function is not supported
		/// Status.InvalidParameter
		/// </returns>
		public unsafe Status GetDefault(out BlackLevelMode mode)
		{
			Status retVal = Status.Success;
			int command = 0;
			uint nCommand = (uint)Interface.Blacklevel.Command.IS_BLACKLEVEL_CMD_GET_MODE_DEFAULT;
			uint nSizeOfParam = (uint)Marshal.SizeOf(command);
			retVal = Interface.Blacklevel.Func(m_CameraHandle, nCommand, (void*)&command, nSizeOfParam);
			// On failure the mode is cast from 0, whatever the enum member with value 0 is.
			mode = (BlackLevelMode)(retVal == Status.Success ? command : 0);
			return retVal;
		}
		/// <summary>
		/// Retrieves the information whether the black level mode BlackLevelMode.Auto is supported or not.
		/// </summary>
		/// <param name="bSupported">
		/// Receives the information whether the black level mode is supported.
		/// true: Black level mode BlackLevelMode.Auto is supported
		/// false: Black level mode BlackLevelMode.Auto is not supported
		/// </param>
		/// <returns>
		/// Status.Success
		/// Status.NoSuccess
		/// Status.InvalidCameraHandle: Handle not valid or no camera connected
		/// Status.InvalidParameter
		/// </returns>
		public unsafe Status GetSupported(out bool bSupported)
		{
			Status retVal;
			int command = 0;
			uint nCommand = (uint)Interface.Blacklevel.Command.IS_BLACKLEVEL_CMD_GET_CAPS;
			uint nSizeOfParam = (uint)Marshal.SizeOf(command);
			retVal = Interface.Blacklevel.Func(m_CameraHandle, nCommand, (void*)&command, nSizeOfParam);
			// Auto support is a single bit of the capability flags. The Offset bit is checked
			// separately by the offset classes.
			bSupported = retVal == Status.Success ? (command & (int)BlackLevelCap.Auto) == (int)BlackLevelCap.Auto : false;
			return retVal;
		}
		/// <summary>
		/// Retrieves the supported black level modes.
		/// </summary>
		/// <param name="mode">
		/// Receives the supported black level mode.
		/// </param>
		/// <returns>
		/// Status.Success
		/// Status.NoSuccess
		/// Status.InvalidCameraHandle: Handle not valid or no camera connected
		/// Status.NotSupported: The function is not supported
		/// Status.InvalidParameter
		/// </returns>
		public unsafe Status GetSupported(out BlackLevelCap mode)
		{
			Status retVal = Status.Success;
			int command = 0;
			uint nCommand = (uint)Interface.Blacklevel.Command.IS_BLACKLEVEL_CMD_GET_CAPS;
			uint nSizeOfParam = (uint)Marshal.SizeOf(command);
			retVal = Interface.Blacklevel.Func(m_CameraHandle, nCommand, (void*)&command, nSizeOfParam);
			// On failure the caller gets BlackLevelCap.Invalid rather than a partly filled value.
			mode = (retVal == Status.Success ? (BlackLevelCap)command : BlackLevelCap.Invalid);
			return retVal;
		}
		/// <summary>
		/// Set the offset value.
		/// </summary>
		/// <param name="s32Offset">
		/// Offset value to set. Range: 0..255.
		/// </param>
		/// <returns>
		/// Status.Success
		/// Status.NoSuccess
		/// Status.InvalidCameraHandle: Handle not valid or no camera connected
		/// Status.NotSupported: The function is not supported or the offset is out of the valid range.
		/// Status.InvalidParameter
		/// </returns>
		[Obsolete]
		public unsafe Status SetOffset(int s32Offset)
		{
			uint nCommand = (uint)Interface.Blacklevel.Command.IS_BLACKLEVEL_CMD_SET_OFFSET;
			uint nSizeOfParam = (uint)Marshal.SizeOf(s32Offset);

			// The address of the parameter itself is passed, which is possible because a by-value
			// int parameter lives on the stack.
			return Interface.Blacklevel.Func(m_CameraHandle, nCommand, (void*)&s32Offset, nSizeOfParam);
		}
		/// <summary>
		/// Retrieves the current offset value.
		/// </summary>
		/// <param name="s32Offset">
		/// Receives the current offset.
		/// </param>
		/// <returns>
		/// Status.Success
		/// Status.NoSuccess
		/// Status.InvalidCameraHandle: Handle not valid or no camera connected
		/// Status.NotSupported: The function is not supported
		/// Status.InvalidParameter
		/// </returns>
		[Obsolete]
		public unsafe Status GetOffset(out int s32Offset)
		{
			Status retVal;
			int command = 0;
			uint nCommand = (uint)Interface.Blacklevel.Command.IS_BLACKLEVEL_CMD_GET_OFFSET;
			uint nSizeOfParam = (uint)Marshal.SizeOf(command);
			retVal = Interface.Blacklevel.Func(m_CameraHandle, nCommand, (void*)&command, nSizeOfParam);
			// The offset is 0 when the call fails, which is also a possible valid offset. Check
			// the status.
			s32Offset = retVal == Status.Success ? command : 0;
			return retVal;
		}
		/// <summary>
		/// Retrieves the offset range.
		/// </summary>
		/// <param name="s32Min">
		/// Receives the minimum offset value.
		/// </param>
		/// <param name="s32Max">
		/// Receives the maximum offset value.
		/// </param>
		/// <param name="s32Inc">
		/// Receives the increment.
		/// </param>
		/// <returns>
		/// Status.Success
		/// Status.NoSuccess
		/// Status.InvalidCameraHandle: Handle not valid or no camera connected
		/// Status.NotSupported: The function is not supported
		/// Status.InvalidParameter
		/// </returns>
		[Obsolete]
		public unsafe Status GetOffsetRange(out int s32Min, out int s32Max, out int s32Inc)
		{
			s32Min = s32Max = s32Inc = 0;
			// The driver fills three consecutive ints in the order min, max, increment. Their
			// total size of 12 bytes is passed so the driver knows the buffer length.
			int[] param = new int[3];
			uint nCommand = (uint)Interface.Blacklevel.Command.IS_BLACKLEVEL_CMD_GET_OFFSET_RANGE;
			uint nSizeOfParam = (uint)(Marshal.SizeOf(param[0]) * param.Length);
			Status retVal;
			// The managed array must be pinned while the driver writes into it, or the garbage
			// collector could move it during the call.
			fixed (int* pParam = &param[0])
			{
				retVal = Interface.Blacklevel.Func(m_CameraHandle, nCommand, pParam, nSizeOfParam);
			}
			if (retVal == Status.Success)
			{
				// Index order matches the driver's layout: 0 is min, 1 is max, 2 is increment.
				s32Min = param[0];
				s32Max = param[1];
				s32Inc = param[2];
			}
			return retVal;
		}
		/// <summary>
		/// Retrieves the offset range.
		/// </summary>
		/// <param name="range">
		/// Receives the range information.
		/// </param>
		/// <returns>
		/// Status.Success
		/// Status.NoSuccess
		/// Status.InvalidCameraHandle: Handle not valid or no camera connected
		/// Status.NotSupported: The function is not supported
		/// Status.InvalidParameter
		/// </returns>
		[Obsolete]
		public Status GetOffsetRange(out Range<int> range)
		{
			int min, max, inc;
			min = max = inc = 0;
			range = new Range<int>();
			// On failure the range keeps the defaults of the new Range<int>.
			Status retVal = GetOffsetRange(out min, out max, out inc);
			if (retVal == Status.Success)
			{
				range.Minimum = min;
				range.Maximum = max;
				range.Increment = inc;
			}
			return retVal;
		}
		/// <summary>
		/// Retrieves the default offset.
		/// </summary>
		/// <param name="s32Offset">
		/// Receives the default offset.
		/// </param>
		/// <returns>
		/// Status.Success
		/// Status.NoSuccess
		/// Status.InvalidCameraHandle: Handle not valid or no camera connected
		/// Status.NotSupported: The function is not supported
		/// Status.InvalidParameter
		/// </returns>
		[Obsolete]
		public unsafe Status GetDefaultOffset(out int s32Offset)
		{
			Status retVal = Status.Success;
			int command = 0;
			uint nCommand = (uint)Interface.Blacklevel.Command.IS_BLACKLEVEL_CMD_GET_OFFSET_DEFAULT;
			uint nSizeOfParam = (uint)Marshal.SizeOf(command);
			retVal = Interface.Blacklevel.Func(m_CameraHandle, nCommand, (void*)&command, nSizeOfParam);
			// 0 on failure, so check the status.
			s32Offset = (retVal == Status.Success ? command : 0);
			return retVal;
		}
		/// <summary>
		/// Retrieves the information whether the offset subtraction is supported or not.
		/// </summary>
		/// <param name="bSupported">
		/// Receives the information whether the black level mode is supported.
		/// true: Black level mode offset is supported
		/// false: Black level mode offset is not supported
		/// </param>
		/// <returns>
		/// Status.Success
		/// Status.NoSuccess
		/// Status.InvalidCameraHandle: Handle not valid or no camera connected
		/// Status.NotSupported: The function is not supported
		/// Status.InvalidParameter
		/// </returns>
		[Obsolete]
		public unsafe Status GetSupportedOffset(out bool bSupported)
		{
			int command = 0;
			// Offset support comes from the same capability query as mode support, using the
			// Offset bit.
			uint nCommand = (uint)Interface.Blacklevel.Command.IS_BLACKLEVEL_CMD_GET_CAPS;
			uint nSizeOfParam = (uint)Marshal.SizeOf(command);
			Status retVal = Interface.Blacklevel.Func(m_CameraHandle, nCommand, (void*)&command, nSizeOfParam);
			// bSupported is true only when the query succeeds and the Offset bit is set. Either
			// way, the driver status is returned unchanged.
			if ((retVal == Status.Success) && ((command & (int)BlackLevelCap.Offset) == (int)BlackLevelCap.Offset))
			{
				bSupported = true;
				return retVal;
			}
			else
			{
				bSupported = false;
				return retVal;
			}
		}
		/// <summary>
		/// Method returning whether auto blacklevel correction is available.
		/// </summary>
		public bool Supported
		{
			get
			{
				bool supported;
				// Resolves to the bool overload, which checks the Auto capability, not offset
				// support. The status is discarded.
				GetSupported(out supported);
				return supported;
			}
		}
		/// <summary>
		/// Select or query the offset settings for the <b>blacklevel</b> function.
		/// </summary>
		public BlacklevelOffset Offset
		{
			// Read-only: the offset object is created in the constructors and cannot be replaced
			// from outside.
			get { return (_BlacklevelOffset); }
		}
	}
	/// <summary>
	/// Offset of <see cref="BlackLevel"/>
	/// </summary>
	public class BlacklevelOffset : IBaseSubCamera
	{
		/// <summary>
		/// Initializer.
		/// </summary>
		/// <param name="camParent">
		/// Where the settings are applied to.
		/// </param>
		public BlacklevelOffset(Camera camParent) : base(camParent) { }
		/// <summary>
		/// This constructor is internally used only. It is used for
		/// deserializing from the class' XML output.
		/// </summary>
		internal BlacklevelOffset() : base() { }
		/// <summary>
		/// Set the offset value.
		/// </summary>
		/// <param name="offset">
		/// Offset value to set. Range: Range min to Range max.
		/// </param>
		/// <returns>
		/// Status.Success
		/// Status.NoSuccess
		/// Status.InvalidCameraHandle: Handle not valid or no camera connected
		/// Status.NotSupported: The function is not supported or the offset is out of the valid range.
		/// Status.InvalidParameter
		/// </returns>
		public unsafe Status Set(int offset)
		{
			uint nCommand = (uint)Interface.Blacklevel.Command.IS_BLACKLEVEL_CMD_SET_OFFSET;
			uint nSizeOfParam = (uint)Marshal.SizeOf(offset);

			// The offset is passed as a 4-byte int through the parameter's own address. The driver
			// checks it against the range.
			return Interface.Blacklevel.Func(m_CameraHandle, nCommand, (void*)&offset, nSizeOfParam);
		}
		/// <summary>
		/// Retrieves the current offset value.
		/// </summary>
		/// <param name="offset">
		/// Receives the current offset.
		/// </param>
		/// <returns>
		/// Status.Success
		/// Status.NoSuccess
		/// Status.InvalidCameraHandle: Handle not valid or no camera connected
		/// Status.NotSupported: The function is not supported
		/// Status.InvalidParameter
		/// </returns>
		public unsafe Status Get(out int offset)
		{
			Status retVal;
			int command = 0;
			uint nCommand = (uint)Interface.Blacklevel.Command.IS_BLACKLEVEL_CMD_GET_OFFSET;
			uint nSizeOfParam = (uint)Marshal.SizeOf(command);
			retVal = Interface.Blacklevel.Func(m_CameraHandle, nCommand, (void*)&command, nSizeOfParam);
			// 0 on failure, so check the status.
			offset = retVal == Status.Success ? command : 0;
			return retVal;
		}
		/// <summary>
		/// Retrieves the offset range.
		/// </summary>
		/// <param name="min">
		/// Receives the minimum offset value.
		/// </param>
		/// <param name="max">
		/// Receives the maximum offset value.
		/// </param>
		/// <param name="inc">
		/// Receives the increment.
		/// </param>
		/// <returns>
		/// Status.Success
		/// Status.NoSuccess
		/// Status.InvalidCameraHandle: Handle not valid or no camera connected
		/// Status.NotSupported: The function is not supported
		/// Status.InvalidParameter
		/// </returns>
		public unsafe Status GetRange(out int min, out int max, out int inc)
		{
			min = max = inc = 0;
			// Three ints in the order min, max, increment, 12 bytes in all, as the driver expects.
			int[] param = new int[3];
			uint nCommand = (uint)Interface.Blacklevel.Command.IS_BLACKLEVEL_CMD_GET_OFFSET_RANGE;
			uint nSizeOfParam = (uint)(Marshal.SizeOf(param[0]) * param.Length);
			Status retVal;
			// Pinned so the driver writes to a stable address.
			fixed (int* pParam = &param[0])
			{
				retVal = Interface.Blacklevel.Func(m_CameraHandle, nCommand, pParam, nSizeOfParam);
			}
			if (retVal == Status.Success)
			{
				min = param[0];
				max = param[1];
				inc = param[2];
			}
			return retVal;
		}
		/// <summary>
		/// Retrieves the offset range.
		/// </summary>
		/// <param name="range">
		/// Receives the range information.
		/// </param>
		/// <returns>
		/// Status.Success
		/// Status.NoSuccess
		/// Status.InvalidCameraHandle: Handle not valid or no camera connected
		/// Status.NotSupported: The function is not supported
		/// Status.InvalidParameter
		/// </returns>
		public Status GetRange(out Range<int> range)
		{
			int min, max, inc;
			min = max = inc = 0;
			range = new Range<int>();
			// On failure the range keeps the defaults of a new Range<int>.
			Status retVal = GetRange(out min, out max, out inc);
			if (retVal == Status.Success)
			{
				range.Minimum = min;
				range.Maximum = max;
				range.Increment = inc;
			}
			return retVal;
		}
		/// <summary>
		/// Retrieves the default offset.
		/// </summary>
		/// <param name="offset">
		/// Receives the default offset.
		/// </param>
		/// <returns>
		/// Status.Success
		/// Status.NoSuccess
		/// Status.InvalidCameraHandle: Handle not valid or no camera connected
		/// Status.NotSupported: The function is not supported
		/// Status.InvalidParameter
		/// </returns>
		public unsafe Status GetDefault(out int offset)
		{
			Status retVal = Status.Success;
			int command = 0;
			uint nCommand = (uint)Interface.Blacklevel.Command.IS_BLACKLEVEL_CMD_GET_OFFSET_DEFAULT;
			uint nSizeOfParam = (uint)Marshal.SizeOf(command);
			retVal = Interface.Blacklevel.Func(m_CameraHandle, nCommand, (void*)&command, nSizeOfParam);
			// 0 on failure.
			offset = (retVal == Status.Success ? command : 0);
			return retVal;
		}
		/// <summary>
		/// Retrieves the information whether the offset subtraction is supported or not.
		/// </summary>
		/// <param name="supported">
		/// Receives the information whether the black level mode is supported.
		/// true: Black level mode BlackLevelMode.Offset is supported
		/// false: Black level mode BlackLevelMode.Offset is not supported
		/// </param>
		/// <returns>
		/// Status.Success
		/// Status.NoSuccess
		/// Status.InvalidCameraHandle: Handle not valid or no camera connected
		/// Status.NotSupported: The function is not supported
		/// Status.InvalidParameter
		/// </returns>
		public unsafe Status GetSupported(out bool supported)
		{
			Status retVal = Status.Success;
			int command = 0;
			uint nCommand = (uint)Interface.Blacklevel.Command.IS_BLACKLEVEL_CMD_GET_CAPS;
			uint nSizeOfParam = (uint)Marshal.SizeOf(command);
			retVal = Interface.Blacklevel.Func(m_CameraHandle, nCommand, (void*)&command, nSizeOfParam);
			// Tests only the Offset capability bit. It is false whenever the query fails.
			supported = retVal == Status.Success ? (command & (int)BlackLevelCap.Offset) == (int)BlackLevelCap.Offset : false;
			return retVal;
		}
		/// <summary>
		/// Method returning whether blacklevel offset is available.
		/// </summary>
		public bool Supported
		{
			get
			{
				bool supported;
				// The status is discarded, so a failure reads as unsupported.
				GetSupported(out supported);
				return supported;
			}
		}
	}
}
