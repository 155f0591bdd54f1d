using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace uEye
{
	/// <summary>
	/// Programs the pixel clock of the camera
	/// </summary>
	public class PixelClock:IBaseSubCamera
	{
		#region Constructor

		/// <summary>
		/// Constructor
		/// Creates a new pixelclock instance.
		/// </summary>
		/// <param name="camParent">Camera to work with.</param>
		public PixelClock( Camera camParent )
			: base( camParent )
		{}

		/// <summary>
		/// Parameterless constructor for use inside the assembly. No parent camera is attached.
		/// </summary>
		internal PixelClock()
		{}
		#endregion

		#region Functions

		/// <summary>
		/// Sets the pixel clock.
		/// </summary>
		/// <param name="s32Value">The pixel clock.</param>
		/// <returns>
		/// Success:
		/// Status.INVALID_CAMERA_HANDLE
		/// Errors:
		/// Status.INVALID_PARAMETER
		/// Status.INVALID_MODE
		/// Status.NOT_SUPPORTED
		/// Status.NO_SUCCESS
		/// </returns>
		public unsafe Defines.Status Set( Int32 s32Value )
		{
			int nRet = 0;
			// The command is cast to unsigned because the native entry point takes a UInt32.
			UInt32 nCommand = (UInt32)ApiWrapper.Command.IS_PIXELCLOCK_CMD_SET;
			// The size is 4 bytes, the size of Int32, so the library knows how much to read from
			// the pointer.
			UInt32 nSize = (UInt32)Marshal.SizeOf( s32Value );

			// s32Value is a parameter on the stack, so taking its address needs no pinning.
			nRet = ApiWrapper.PixelClock( m_CameraHandle, nCommand, (void*)&s32Value, nSize );

			return (Defines.Status)nRet;
		}

		/// <summary>
		/// Gets the current pixel clock.
		/// </summary>
		/// <param name="s32Value">The pixel clock.</param>
		/// <returns>
		/// Success:
		/// Status.INVALID_CAMERA_HANDLE
		/// Errors:
		/// Status.INVALID_PARAMETER
		/// Status.INVALID_MODE
		/// Status.NOT_SUPPORTED
		/// Status.NO_SUCCESS
		/// </returns>
		public unsafe Defines.Status Get( out Int32 s32Value )
		{
			int nRet = 0;

			// The out parameter is pinned and written in place. It is not pre-set, so on failure
			// it holds whatever the library left there.
			fixed( Int32* pnValue = &s32Value )
			{
				UInt32 nCommand = (UInt32)ApiWrapper.Command.IS_PIXELCLOCK_CMD_GET;
				UInt32 nSize = (UInt32)Marshal.SizeOf( s32Value );
				nRet = ApiWrapper.PixelClock( m_CameraHandle, nCommand, (void*)pnValue, nSize );
			}

			return (Defines.Status)nRet;
		}

		/// <summary>
		/// Gets the smallest, largest and increment value for pixel clock.
		/// </summary>
		/// <param name="s32Min">Address for minimum value.</param>
		/// <param name="s32Max">Address for maximum value.</param>
		/// <param name="s32Inc">Address for increment value.</param>
		/// <returns>
		/// Success:
		/// Status.INVALID_CAMERA_HANDLE
		/// Errors:
		/// Status.INVALID_PARAMETER
		/// Status.INVALID_MODE
		/// Status.NOT_SUPPORTED
		/// Status.NO_SUCCESS
		/// </returns>
		public unsafe Defines.Status GetRange( out Int32 s32Min, out Int32 s32Max, out Int32 s32Inc )
		{
			int nRet = 0;
			// Three 32-bit slots in the order minimum, maximum, increment. They start at zero, so
			// a failed call gives zeros.
			UInt32[] aRange = new UInt32[3] { 0, 0, 0 };

			fixed( UInt32* pnRange = &aRange[0] )
			{
				UInt32 nCommand = (UInt32)ApiWrapper.Command.IS_PIXELCLOCK_CMD_GET_RANGE;
				// 12 bytes, for three 4-byte unsigned values. The size must match the array
				// length, or the library may write past its end.
				UInt32 nSize = 12;// 3x 32bit
				nRet = ApiWrapper.PixelClock( m_CameraHandle, nCommand, (void*)pnRange, nSize );
			}

			// The array is copied on every path, including failure, so the outputs are zeros or
			// whatever the library wrote. The casts from UInt32 to Int32 keep the bit pattern, so
			// values of 2^31 or more come out negative.
			s32Min = (Int32)aRange[0];
			s32Max = (Int32)aRange[1];
			s32Inc = (Int32)aRange[2];

			return (Defines.Status)nRet;
		}

		/// <summary>
		/// Gets the smallest, largest and increment value for pixel clock.
		/// </summary>
		/// <param name="range">Range object with minimum/maximum/increment</param>
		/// <returns>
		/// Success:
		/// Errors:
		/// </returns>
		public Defines.Status GetRange( out Types.Range<int> range )
		{
			Defines.Status ret = Defines.Status.Success;
			int min, max, inc = 0;

			// A fresh Range is always returned, so callers never receive null. Its fields are only
			// set on success.
			range = new uEye.Types.Range<int>();

			ret = GetRange( out min, out max, out inc );

			if( ret == Defines.Status.Success )
			{
				range.Minimum = min;
				range.Maximum = max;
				range.Increment = inc;
			}
			return ret;
		}

		/// <summary>
		/// Gets the default pixel clock.
		/// </summary>
		/// <param name="s32Value">The pixel clock.</param>
		/// <returns>
		/// Success:
		/// Status.INVALID_CAMERA_HANDLE
		/// Errors:
		/// Status.INVALID_PARAMETER
		/// Status.INVALID_MODE
		/// Status.NOT_SUPPORTED
		/// Status.NO_SUCCESS
		/// </returns>
		public unsafe Defines.Status GetDefault( out Int32 s32Value )
		{
			int nRet = 0;

			// Pinned like the pointer in Get. The size passed is 4 bytes, from Int32.
			fixed( Int32* pnValue = &s32Value )
			{
				UInt32 nCommand = (UInt32)ApiWrapper.Command.IS_PIXELCLOCK_CMD_GET_DEFAULT;
				UInt32 nSize = (UInt32)Marshal.SizeOf( s32Value );
				nRet = ApiWrapper.PixelClock( m_CameraHandle, nCommand, (void*)pnValue, nSize );
			}

			return (Defines.Status)nRet;
		}
		#endregion

		#region API Calling
		/// <summary>
		/// Internal class to interface uEye.PixelClock functions to the ueye_api.
		/// </summary>
		public class ApiWrapper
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
				/// These command numbers must match is_PixelClock exactly. GET_NUMBER and GET_LIST
				/// have no wrapper method in this class.
				/// </summary>
				IS_PIXELCLOCK_CMD_GET_NUMBER        = 1,
				IS_PIXELCLOCK_CMD_GET_LIST          = 2,
				IS_PIXELCLOCK_CMD_GET_RANGE         = 3,
				IS_PIXELCLOCK_CMD_GET_DEFAULT       = 4,
				IS_PIXELCLOCK_CMD_GET               = 5,
				IS_PIXELCLOCK_CMD_SET               = 6,
			}
			#endregion

			#region API Calling

			/// <summary>
			/// Internal function to interface uEye.PixelClock.Pixelclock to the ueye_api.is_PixelClock.
			/// </summary>
			/// <param name="s32CamHandle">Camera handle.</param>
			/// <param name="u32Command">Command</param>
			/// <param name="pParam">Pointer to a value if dependent to the command, nullpointer if not needed</param>
			/// <param name="u32SizeOfParam">Size of value</param>
			/// <returns>
			/// Status code of the API call.
			/// </returns>
			[DllImport( "ueye_api_64.dll", EntryPoint = "is_PixelClock" )]
			public static extern unsafe int Pixelclock_64(
				Int32 s32CamHandle,
				UInt32 u32Command,
				void* pParam,
				UInt32 u32SizeOfParam );

			/// <summary>
			/// Internal function to interface uEye.PixelClock.Pixelclock to the ueye_api.is_PixelClock.
			/// </summary>
			/// <param name="s32CamHandle">Camera handle.</param>
			/// <param name="u32Command">Command</param>
			/// <param name="pParam">Pointer to a value if dependent to the command, nullpointer if not needed</param>
			/// <param name="u32SizeOfParam">Size of value</param>
			/// <returns>
			/// Status code of the API call.
			/// </returns>
			[DllImport( "ueye_api.dll", EntryPoint = "is_PixelClock", CallingConvention = CallingConvention.Cdecl )]
			public static extern unsafe int Pixelclock_32(
				Int32 s32CamHandle,
				UInt32 u32Command,
				void* pParam,
				UInt32 u32SizeOfParam );

			/// <summary>
			/// Depending on the Windows® version, this function calls the 32 bit or 64 bit version of uEye.PixelClock.Pixelclock().
			/// </summary>
			/// <param name="s32CamHandle">
			/// Camera handle.
			/// </param>
			/// <param name="u32Command">
			/// Command, use IS_PIXELCLOCK_CMD_GET_NUMBER, IS_PIXELCLOCK_CMD_GET_LIST, IS_PIXELCLOCK_CMD_GET_RANGE
			/// </param>
			/// <param name="pParam">
			/// Pointer to a value.
			/// </param>
			/// <param name="u32SizeOfParam">
			/// Size of value.
			/// </param>
			/// <returns>
			/// Status code of the API call.
			/// </returns>
			public static unsafe int PixelClock(
				int s32CamHandle,
				uint u32Command,
				void* pParam,
				uint u32SizeOfParam )
			{
				// An 8-byte pointer means a 64-bit process, which selects the 64-bit native
				// library. The pointer and size are passed through unchecked.
				if( IntPtr.Size == 8 )
				{
					return Pixelclock_64( s32CamHandle, u32Command, pParam, u32SizeOfParam );
				}
				else
				{
					return Pixelclock_32( s32CamHandle, u32Command, pParam, u32SizeOfParam );
				}
			}
			#endregion
		}
		#endregion
	}
}
