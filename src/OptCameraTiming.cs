/*
 * Runs the camera's optimal-timing calculation once and returns the maximum pixel clock and frame
 * rate it reports, along with the native status cast to uEye.Defines.Status. OptimalCameraTiming
 * always sends mode IS_BEST_PCLK_RUN_ONCE with the caller's timeout. ApiWrapper picks the 64-bit
 * or 32-bit native entry point by process bitness and hands the results back through out
 * parameters.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace uEye
{
	/// <summary>
	/// Calculation of the optimal timing of the camera.
	/// </summary>
	public class OptCameraTiming : 
        uEye.IBaseSubCamera
	{
		/// <summary>
		/// Only forwards the parent camera to the base class; no state of its own.
		/// </summary>
		public OptCameraTiming ( Camera camParent )
            : base( camParent )
		{
		}

        internal OptCameraTiming ( )
            : base ( )
        {
        }

		/// <summary>
		/// The timeout is passed through unchanged. Both outputs are assigned even when the status
		/// is not Success, so check the status before using them.
		/// </summary>
		public uEye.Defines.Status OptimalCameraTiming ( Int32 s32Timeout, out Int32 s32MaxPclk, out Double f64MaxFramerate )
		{
			Int32	s32Ret				= 0;
			// The mode is fixed to 0 (IS_BEST_PCLK_RUN_ONCE), the only member of this class's
			// Command enum.
			Int32	s32Mode				= (Int32)ApiWrapper.Command.IS_BEST_PCLK_RUN_ONCE;

			s32Ret = ApiWrapper.SetOptimalCameraTiming (
				m_CameraHandle,			// s32CamHandle
				s32Mode,				// s32Mode
				s32Timeout,				// s32Timeout
				out s32MaxPclk,			// s32MaxPixelClock
				out f64MaxFramerate );	// f64Framerate
				
			return ( (uEye.Defines.Status)( s32Ret ) );
		}
        /// <summary>
        /// interop for DLL functions
        /// </summary>
        private class ApiWrapper
        {
            /// <summary>
            /// modes of the timing calculation
            /// </summary>
            #region Command

            public enum Command : int
            {
                IS_BEST_PCLK_RUN_ONCE		= 0
            }

            #endregion Command

            /// <summary>
            /// special structs required by unmanaged DLL
            /// </summary>
            #region Types

            public class Types
            {
            }

            #endregion Types

            /// <summary>
            /// interop calls
            /// </summary>
            #region Interop

            [DllImport ("ueye_api_64.dll", EntryPoint = "is_SetOptimalCameraTiming")]
            private static extern unsafe int SetOptimalCameraTiming_64 (
				Int32 s32CamHandle,
				Int32 s32Mode,
				Int32 s32Timeout,
				Int32* s32MaxPixelClock,
				Double* f64Framerate );

			[DllImport ("ueye_api.dll", EntryPoint = "is_SetOptimalCameraTiming", CallingConvention = CallingConvention.Cdecl)]
			private static extern unsafe int SetOptimalCameraTiming_32 (
				Int32 s32CamHandle,
				Int32 s32Mode,
				Int32 s32Timeout,
				Int32* s32MaxPixelClock,
				Double* f64Framerate );

            #endregion Interop

            /// <summary>
            /// wrapper calls, just redirect to corresponding interop call
            /// </summary>
            #region Wrapper

            /// <summary>
            /// is_SetOptimalCameraTiming
            /// </summary>
            public static unsafe int SetOptimalCameraTiming (
				Int32 s32CamHandle,
				Int32 s32Mode,
				Int32 s32Timeout,
				out Int32 s32MaxPixelClock,
				out Double f64Framerate )
            {
                int ret = 0;
				// The results land in locals because C# will not take the address of an out
				// parameter without pinning, while a local's address can be taken directly. They
				// start at 0 and 0.0.
				int l_s32MaxPixelClock = 0;
				double l_f64Framerate = 0.0;

                // Chooses the 64-bit import when IntPtr.Size is 8, otherwise the Cdecl 32-bit one.
                if ( IntPtr.Size == 8 )
                {
                    ret = SetOptimalCameraTiming_64 (
						s32CamHandle,
						s32Mode,
						s32Timeout,
						&l_s32MaxPixelClock,
						&l_f64Framerate );
                }
                else
                {
                    ret = SetOptimalCameraTiming_32 (
						s32CamHandle,
						s32Mode,
						s32Timeout,
						&l_s32MaxPixelClock,
						&l_f64Framerate );
                }

				// Copied back whatever status the call returned, so after a failure the caller
				// sees the initial zeros unless the native side wrote over them.
				s32MaxPixelClock = l_s32MaxPixelClock;
				f64Framerate = l_f64Framerate;

                return ( ret );
            }

            #endregion Wrapper
        }
	}
}
