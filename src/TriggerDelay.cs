/*
 * Sets and reads the trigger delay of the parent camera through one native function that takes a
 * single integer, bound from the 64-bit or 32-bit library by pointer size. The same function is
 * both setter and getter. A plain value sets the delay, while the Command constants from
 * 0x00008000 upward ask for the current delay, minimum, maximum or granularity, which come back as
 * the return value. GetRange makes three such queries, and the Range overload repackages them.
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
    // Delay
    /* -------------------------------------------------------------------- */
    public class TriggerDelay : IBaseSubCamera
    {
        private class ApiWrapper
        {
            #region .NET wrapper for unmanaged C API
            [DllImport("ueye_api_64", EntryPoint = "is_SetTriggerDelay", CallingConvention = CallingConvention.Cdecl)]
            private static extern int TriggerDelay_64(int s32Cam, int s32Delay);

            [DllImport("ueye_api", EntryPoint = "is_SetTriggerDelay", CallingConvention = CallingConvention.Cdecl)]
            private static extern int TriggerDelay_32(int s32Cam, int s32Delay);

		    public static int TriggerDelay( int s32Cam, int s32Delay )
		    {
			    int s32Return = 0;

                // The library is chosen by process bitness; 8-byte pointers mean a 64-bit process.
                if ( IntPtr.Size == 8 )
			    {
				    s32Return = TriggerDelay_64( s32Cam, s32Delay );
			    }
			    else
			    {
				    s32Return = TriggerDelay_32( s32Cam, s32Delay );
			    }

			    return s32Return;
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
                /// Query codes passed in place of a delay value; the native return value then
                /// carries the requested number instead of a status.
                /// </summary>
                IS_GET_TRIGGER_DELAY            = 0x00008000,  
                IS_GET_MIN_TRIGGER_DELAY        = 0x00008001,  
                IS_GET_MAX_TRIGGER_DELAY        = 0x00008002,  
                IS_GET_TRIGGER_DELAY_GRANULARITY= 0x00008003 
            };		

            #endregion
        };

        public TriggerDelay( Camera camParent ) : base( camParent )
		{
        }

        internal TriggerDelay()
        {
        }

        public Status Set( int s32Value )
        {
            // The native result is treated as a status here, because a plain delay value is a set
            // request.
            return (Status)ApiWrapper.TriggerDelay( m_CameraHandle, s32Value );
        }

        public Status Get( out int s32Value )
        {
            int s32Return               = 0;
            // The return value is the delay itself; the status returned comes from s32Return,
            // which stays 0.
            s32Value                    = ApiWrapper.TriggerDelay( m_CameraHandle, (int)ApiWrapper.Command.IS_GET_TRIGGER_DELAY );

            return (Status)s32Return;
        }

        public Status GetRange(	out int s32Min, out int s32Max, out int s32Inc )
        {
            int s32Return               = 0;
            // Three separate queries, each returning the value itself, so no per-call status is
            // checked; the method returns the status built from 0.
            s32Min                      = ApiWrapper.TriggerDelay( m_CameraHandle, (int)ApiWrapper.Command.IS_GET_MIN_TRIGGER_DELAY );
            s32Max                      = ApiWrapper.TriggerDelay( m_CameraHandle, (int)ApiWrapper.Command.IS_GET_MAX_TRIGGER_DELAY );
            s32Inc                      = ApiWrapper.TriggerDelay( m_CameraHandle, (int)ApiWrapper.Command.IS_GET_TRIGGER_DELAY_GRANULARITY );

            return (Status)s32Return;
        }

        public Status GetRange( out Range<int> range )
        {
            int s32Min;
            int s32Max;
            int s32Inc = 0;

            range = new Range<int>();

            // Values are copied into range only when the status equals Success; otherwise range
            // keeps its default-constructed contents.
            Status status = GetRange(out s32Min, out s32Max, out s32Inc);

            if( status == Status.Success )
            {
                range.Minimum = s32Min;
                range.Maximum = s32Max;
                range.Increment = s32Inc;
            }

            return status;
        }
    }
}
