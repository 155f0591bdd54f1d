/*
 * Controls trigger debounce on the parent camera through one native command-style entry point,
 * bound from the 64-bit or 32-bit library by pointer size. Each method picks a code from the
 * nested Command enum, passes a pointer to a uint with its size, and casts the native int result
 * to Status. Modes are converted between TriggerDebounceMode and uint, and the mode getters return
 * 0 on failure. The delay range is read with three separate queries (minimum, maximum and
 * increment) instead of one struct, and the Range overload repackages them.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

using uEye.Defines;
using uEye.Types;
using uEye.Interface;

namespace uEye
{
    /* -------------------------------------------------------------------- */
    // Debounce
    /* -------------------------------------------------------------------- */
    public class TriggerDebounce : IBaseSubCamera
    {
        /// <summary>
        /// Private bindings and constants for the debounce function; only TriggerDebounce is called
        /// from outside this nested class.
        /// </summary>
        private class ApiWrapper
        {
            #region .NET wrapper for unmanaged C API
            [DllImport("ueye_api_64", EntryPoint = "is_TriggerDebounce", CallingConvention = CallingConvention.Cdecl)]
            private static extern unsafe int TriggerDebounce_64(int s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam);

            [DllImport("ueye_api", EntryPoint = "is_TriggerDebounce", CallingConvention = CallingConvention.Cdecl)]
            private static extern unsafe int TriggerDebounce_32(int s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam);

		    public static unsafe int TriggerDebounce(int s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam)
            {
                // A 64-bit process has 8-byte pointers and loads ueye_api_64; otherwise the plain
                // ueye_api library is used.
                if ( IntPtr.Size == 8 )
                {
                    return TriggerDebounce_64( s32CamHandle, u32Command, pParam, u32SizeOfParam );
                }
                return TriggerDebounce_32( s32CamHandle, u32Command, pParam, u32SizeOfParam );
            }
			#endregion
			#region Definitions

            // typedefs
            public class Types
            {                 
            }                

            // commands    
            public enum Command                       
            {                                             
                /// <summary>
                /// Codes sent as the second native argument: the two setters use 0 and 1, and the
                /// getters use 2 to 9.
                /// </summary>
                TRIGGER_DEBOUNCE_CMD_SET_MODE			     = 0,
                TRIGGER_DEBOUNCE_CMD_SET_DELAY_TIME 	     = 1,
                TRIGGER_DEBOUNCE_CMD_GET_SUPPORTED_MODES   = 2,
                TRIGGER_DEBOUNCE_CMD_GET_MODE			     = 3,
                TRIGGER_DEBOUNCE_CMD_GET_DELAY_TIME	     = 4,
                TRIGGER_DEBOUNCE_CMD_GET_DELAY_TIME_MIN    = 5,
                TRIGGER_DEBOUNCE_CMD_GET_DELAY_TIME_MAX    = 6,
                TRIGGER_DEBOUNCE_CMD_GET_DELAY_TIME_INC    = 7,
                TRIGGER_DEBOUNCE_CMD_GET_MODE_DEFAULT	     = 8,
                TRIGGER_DEBOUNCE_CMD_GET_DELAY_TIME_DEFAULT= 9,
            };                                            
            
            // mode
            public enum Mode
            {
                /// <summary>
                /// Each nonzero mode is a distinct power of two, so an OR of several keeps every
                /// bit separate; for example 1 | 2 gives 3.
                /// </summary>
                TRIGGER_DEBOUNCE_MODE_NONE			    = 0,
                TRIGGER_DEBOUNCE_MODE_FALLING_EDGE     = 1,
                TRIGGER_DEBOUNCE_MODE_RISING_EDGE	    = 2,
                TRIGGER_DEBOUNCE_MODE_BOTH_EDGES	    = 4,
                TRIGGER_DEBOUNCE_MODE_AUTOMATIC	    = 8,
            };                                          

            #endregion
        };

        public TriggerDebounce( Camera camParent ) : base( camParent )
		{

        }

        internal TriggerDebounce()
        {
        }

        public unsafe Status Set( TriggerDebounceMode mode )
        {
            // The enum is widened to a stack uint so the native side reads 4 bytes from an address
            // that needs no pinning.
            uint u32Mode            = (uint)mode;
            uint u32Command         = (uint)ApiWrapper.Command.TRIGGER_DEBOUNCE_CMD_SET_MODE;
            uint u32SizeOfMode      = (uint)Marshal.SizeOf( u32Mode );

            return (Status)ApiWrapper.TriggerDebounce(	m_CameraHandle, u32Command, 
													    (void *)&u32Mode, u32SizeOfMode );
        }

        public unsafe Status Get( out TriggerDebounceMode mode )
        {
            uint  u32Mode       = 0;
            uint  u32Command    = (uint)ApiWrapper.Command.TRIGGER_DEBOUNCE_CMD_GET_MODE;
            uint  u32SizeOfMode = (uint)Marshal.SizeOf( u32Mode );
            // mode must be assigned before any return; 0 is what the caller sees when the query
            // fails.
            mode                = 0;


            int s32Return = ApiWrapper.TriggerDebounce(	m_CameraHandle, 
												        u32Command, 
													    (void *)&u32Mode, u32SizeOfMode );

            // The mode is copied out only on success; otherwise mode stays 0 even if u32Mode was
            // written.
            if (s32Return == (int)Status.Success)
            {
                mode = (TriggerDebounceMode)u32Mode;
            }

            return (Status)s32Return;
        }

        public unsafe Status SetDelayTime( uint u32Value )
        {
            uint u32Command         = (uint)ApiWrapper.Command.TRIGGER_DEBOUNCE_CMD_SET_DELAY_TIME;
            // The size is that of the delay value, 4 bytes for a uint, even though the variable
            // name mentions a mode.
            uint u32SizeOfMode      = (uint)Marshal.SizeOf( u32Value );

            return (Status)ApiWrapper.TriggerDebounce(	m_CameraHandle, 
												        u32Command, 
													    (void *)&u32Value, u32SizeOfMode );
        }

        public unsafe Status GetDelayTime( out uint u32Value )
        {
            int s32Return;
            // An out parameter may refer to storage inside a heap object, so it is pinned with
            // fixed while the native call writes through the pointer.
            fixed (uint* dummyPointer_u32Value = &u32Value)
            {
                uint  u32Command    = (uint)ApiWrapper.Command.TRIGGER_DEBOUNCE_CMD_GET_DELAY_TIME;
                uint  u32SizeOfMode = (uint)Marshal.SizeOf( u32Value );

                s32Return = ApiWrapper.TriggerDebounce(	m_CameraHandle, 
												        u32Command, 
													    (void *)dummyPointer_u32Value, u32SizeOfMode );
            }

            return (Status)s32Return;
        }

        public unsafe Status GetDelayTimeRange(	out uint u32Min, 
                                                out uint u32Max, 
                                                out uint u32Inc )
        {
            // All three out parameters are pinned in nested fixed blocks, so each of the three
            // native calls writes straight into the caller's variables.
            fixed (uint *pdummyMin = &u32Min) 
            {
                fixed (uint *pdummyMax = &u32Max) 
                {
                    fixed (uint *pdummyInc = &u32Inc) 
                    {
                        // The statuses of the minimum and maximum queries are not kept; the method
                        // returns only the status of the increment query.
                        ApiWrapper.TriggerDebounce( m_CameraHandle, 
													(int)ApiWrapper.Command.TRIGGER_DEBOUNCE_CMD_GET_DELAY_TIME_MIN, 
													(void *)pdummyMin, 
													(uint)Marshal.SizeOf( u32Min ) );
                        
                        ApiWrapper.TriggerDebounce(	m_CameraHandle, 
													(int)ApiWrapper.Command.TRIGGER_DEBOUNCE_CMD_GET_DELAY_TIME_MAX, 
													(void *)pdummyMax, 
													(uint)Marshal.SizeOf( u32Max ) );

                        return (Status)ApiWrapper.TriggerDebounce(	m_CameraHandle, 
																	(int)ApiWrapper.Command.TRIGGER_DEBOUNCE_CMD_GET_DELAY_TIME_INC, 
																	(void *)pdummyInc, 
																	(uint)Marshal.SizeOf( u32Inc ) );
                    }
                }
            }
        }

        public  Status GetDelayTimeRange( out Range<uint> range )
        {
            uint u32Min;
            uint u32Max;
            uint u32Inc = 0;

            range = new Range<uint>();

            // The copy below therefore happens whenever the increment query succeeded, whatever
            // the two earlier queries returned.
            Status status = GetDelayTimeRange( out u32Min, out u32Max, out u32Inc);

            if( status == Status.Success )
            {
                range.Minimum = u32Min;
                range.Maximum = u32Max;
                range.Increment = u32Inc;
            }

            return status;
        }
	
        public unsafe Status GetDelayTimeDefault(out uint u32Value )
        {
            int s32Return;

            // Pinned the same way as in GetDelayTime; only the command differs, asking for the
            // default delay.
            fixed (uint* dummyPointer_u32Value = &u32Value)
            {
                uint  u32Command    = (uint)ApiWrapper.Command.TRIGGER_DEBOUNCE_CMD_GET_DELAY_TIME_DEFAULT;
                uint  u32SizeOfMode = (uint)Marshal.SizeOf( u32Value );

                s32Return = ApiWrapper.TriggerDebounce(	m_CameraHandle, 
												        u32Command, 
													    (void *)dummyPointer_u32Value, u32SizeOfMode );
            }

            return (Status)s32Return;
        }
		
        public unsafe Status GetSupported(out TriggerDebounceMode mode )
        {
            // Set to 0 first so a failed query gives an empty mode.
            mode                    = 0;
            uint u32Value           = 0;
            uint u32Command         = (uint)ApiWrapper.Command.TRIGGER_DEBOUNCE_CMD_GET_SUPPORTED_MODES;
            uint u32SizeOfValue     = (uint)Marshal.SizeOf( u32Value );

            int s32Return = ApiWrapper.TriggerDebounce(	m_CameraHandle, 
													    u32Command, 
                                                        (void *)&u32Value, u32SizeOfValue );

            if (s32Return == (int)Status.Success)
            {
                // The raw uint is cast straight to TriggerDebounceMode, so every bit the camera
                // reports passes through unchanged.
                mode = (TriggerDebounceMode)u32Value;
            }

            return (Status)s32Return;
        }

        public unsafe Status GetDefault( out TriggerDebounceMode mode )
        {
            mode                    = 0;
            uint u32DefaultMode     = 0;
            uint u32Command         = (uint)ApiWrapper.Command.TRIGGER_DEBOUNCE_CMD_GET_MODE_DEFAULT;
            uint u32SizeOfValue     = (uint)Marshal.SizeOf( u32DefaultMode );

            // Default-mode query; same pattern as Get, with only the command code changed.
            int s32Return = ApiWrapper.TriggerDebounce(	m_CameraHandle, 
													    u32Command, 
													    (void *)&u32DefaultMode, u32SizeOfValue );

            if (s32Return == (int)Status.Success)
            {
                mode = (TriggerDebounceMode)u32DefaultMode;
            }

            return (Status)s32Return;
        }
    }
}
