/*
 * Wraps a native trigger counter function and offers reset and read on the parent camera's handle.
 * The function is loaded from the 64-bit or 32-bit library depending on pointer size. It takes a
 * mode integer and returns an integer, which Reset treats as a status and Get treats as the
 * counter value itself.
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
    // Counter
    /* -------------------------------------------------------------------- */
    public class TriggerCounter : IBaseSubCamera
    {
        /// <summary>
        /// Holds two DllImport bindings to the same entry point in differently named libraries;
        /// callers use only TriggerCounter, which picks one of them at run time.
        /// </summary>
        private class ApiWrapper
        {
            #region .NET wrapper for unmanaged C API
            [DllImport("ueye_api_64", EntryPoint = "is_SetTriggerCounter", CallingConvention = CallingConvention.Cdecl)]
            private static extern int TriggerCounter_64(int s32Cam, int s32Mode);

            [DllImport("ueye_api", EntryPoint = "is_SetTriggerCounter", CallingConvention = CallingConvention.Cdecl)]
            private static extern int TriggerCounter_32(int s32Cam, int s32Mode);

		    public static int TriggerCounter( int s32Cam, int s32Mode )
		    {
			    int s32Return = 0;

                // IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one, so this picks the
                // library that matches the process.
                if ( IntPtr.Size == 8 )
			    {
				    s32Return = TriggerCounter_64( s32Cam, s32Mode );
			    }
			    else
			    {
				    s32Return = TriggerCounter_32( s32Cam, s32Mode );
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
				/// IS_GET_EXTERNALTRIGGER and IS_GET_TRIGGER_COUNTER both have the value
				/// 0x00008000, so the native side receives the same number for either.
				/// </summary>
				IS_GET_EXTERNALTRIGGER			 = 0x00008000,
				IS_GET_TRIGGER_STATUS            = 0x00008001,  
				IS_GET_TRIGGER_MASK              = 0x00008002,  
				IS_GET_TRIGGER_INPUTS            = 0x00008003,  
				IS_GET_SUPPORTED_TRIGGER_MODE	 = 0x00008004,
				IS_GET_TRIGGER_COUNTER           = 0x00008000  
            };		

            #endregion
        };

        public TriggerCounter( Camera camParent ) : base( camParent )
		{
        }

        internal TriggerCounter()
        {
        }

        public Status Reset()
        {
            // Reset passes the literal 1 as the mode and returns the native result cast to Status.
            int s32Mode         = 1;

            return (Status)ApiWrapper.TriggerCounter( m_CameraHandle, s32Mode );
        }

        public Status Get( out int s32Value )
        {
            int s32Return				= 0;
            // Here the native return value is the counter itself and goes straight into s32Value;
            // the status returned comes from s32Return, which stays 0 whatever the call returns.
            s32Value                    = ApiWrapper.TriggerCounter( m_CameraHandle, (int)ApiWrapper.Command.IS_GET_TRIGGER_COUNTER );

            return (Status)s32Return;
        }

    }

}
