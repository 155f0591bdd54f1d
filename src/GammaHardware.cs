/*
 * Switches the camera's hardware gamma correction on or off and queries its state and support
 * through the native is_SetHardwareGamma call. That call acts as setter or getter depending on the
 * mode argument. The Enabled and Supported properties wrap the Get/Set methods and drop their
 * Status.
 */
using System;
using uEye.Defines;

namespace uEye
{
    public class GammaHardware : IBaseSubCamera
    {
        #region constructors

        public GammaHardware( Camera camParent )
            : base( camParent )
        {

        }

        internal GammaHardware()
        {

        }

        #endregion

        #region methods

        /// <summary>
        /// Maps true to mode 1 and false to mode 0, and returns the native result as the Status.
        /// </summary>
        public Status SetEnable( bool bEnable )
        {
            int s32Mode = 0;

            s32Mode = bEnable ? (int)ApiWrapper.Command.IS_SET_HW_GAMMA_ON : (int)ApiWrapper.Command.IS_SET_HW_GAMMA_OFF;

            return (Status)ApiWrapper.HardwareGamma( m_CameraHandle, s32Mode );
        }

        /// <summary>
        /// Sends query code 0x8000 and reads the native return value as the current mode. Only a
        /// return of exactly 1 yields true; any other value, including an error code, yields false.
        /// The Status is Success whatever the call returns.
        /// </summary>
        public Status GetEnable( out bool bEnable )
        {
            bEnable = false;
            int e = 0;
            e = ApiWrapper.HardwareGamma( m_CameraHandle, (int)ApiWrapper.Command.IS_GET_HW_GAMMA );

            if( e == (int)ApiWrapper.Command.IS_SET_HW_GAMMA_ON )
            {
                bEnable = true;
            }

            return Status.Success;
        }

        /// <summary>
        /// Sends query code 0x8001 and reports support only when the call returns 1; the Status is
        /// always Success.
        /// </summary>
        public Status GetSupported( out bool bSupported )
        {
            int ret = (int)Status.Success;
            int e = 0;
            e = ApiWrapper.HardwareGamma( m_CameraHandle, (int)ApiWrapper.Command.IS_GET_HW_SUPPORTED_GAMMA );
            bSupported = ( e == (int)ApiWrapper.Command.IS_SET_HW_GAMMA_ON ) ? true : false;

            return (Status)ret;
        }

        #endregion

        #region
        /// <summary>
        /// Calls into the native library on every access and discards the Status from GetSupported.
        /// </summary>
        public bool Supported
        {
            get
            {
                bool supported;
                GetSupported( out supported );
                return supported;
            }
        }

        /// <summary>
        /// The getter issues the 0x8000 query each time. The setter calls SetEnable and ignores its
        /// Status, so a failed switch is not visible here.
        /// </summary>
        public bool Enabled
        {
            get
            {
                bool enabled;
                GetEnable( out enabled );
                return enabled;
            }
            set
            {
                SetEnable( value );
            }
        }
        #endregion

        #region apiwrapper

        private class ApiWrapper
        {
            #region types

            /// <summary>
            /// Commands
            /// </summary>
            internal enum Command
            {
                IS_GET_HW_GAMMA                     = 0x8000, //  Get the hardware gamma setting.
                IS_GET_HW_SUPPORTED_GAMMA           = 0x8001, //  Query hardware gamma support.

                IS_SET_HW_GAMMA_OFF                 = 0,        // Switch hardware gamma correction off
                IS_SET_HW_GAMMA_ON                  = 1,        //  Switch hardware gamma correction on
            }

            #endregion

            #region methods

            #region unmanaged

            [System.Runtime.InteropServices.DllImport( "ueye_api_64", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "is_SetHardwareGamma" )]
            static extern Int32 HardwareGamma_64(
                Int32 s32Cam,
                Int32 s32Mode );

            [System.Runtime.InteropServices.DllImport( "ueye_api", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "is_SetHardwareGamma" )]
            static extern Int32 HardwareGamma_32(
                Int32 s32Cam,
                Int32 s32Mode );

            #endregion

            /// <summary>
            /// Chooses the 64-bit or 32-bit native library by IntPtr.Size and passes the handle and
            /// mode through unchanged.
            /// </summary>
            public static Int32 HardwareGamma( 
                Int32 s32Cam,
                Int32 s32Mode )
            {
                Int32 ret = (int)Status.NoSuccess;

                if( System.IntPtr.Size == 8 )
                {
                    ret = HardwareGamma_64( 
                        s32Cam,
                        s32Mode );
                }
                else
                {
                    ret = HardwareGamma_32( 
                        s32Cam,
                        s32Mode );
                }

                return ret;
            }

            #endregion

            #region internal classes

            internal class Types
            {
            }

            #endregion
        }

        #endregion
    }
}
