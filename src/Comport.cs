/*
 * Reads the COM port number tied to a camera through the native is_GetComportNumber call.
 * GetNumber passes the camera handle held by the base class to the nested ApiWrapper. ApiWrapper
 * picks the 64-bit or 32-bit native library from the process pointer size and copies the result
 * into the caller's out argument.
 */
using System;
using System.Runtime.InteropServices;
using uEye.Defines;

namespace uEye
{
    public class Comport : IBaseSubCamera
    {
        #region constructors

        public Comport( Camera camParent )
            : base( camParent )
        {

        }

        internal Comport()
        {

        }

        #endregion

        #region methods

        /// <summary>
        /// Returns the native call's result cast to Status. u32ComNumber receives whatever the
        /// native call wrote into the wrapper's local.
        /// </summary>
        public Status GetNumber( out UInt32 u32ComNumber )
        {
            return (Status)ApiWrapper.GetComport( m_CameraHandle, out u32ComNumber );
        }

        #endregion

        #region apiwrapper

        private class ApiWrapper
        {
            #region types

            #endregion

            #region methods

            #region unmanaged

            /// <summary>
            /// DLL Imports 64 bit Versions
            /// </summary>
            [DllImport( "ueye_api_64", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "is_GetComportNumber" )]
            private unsafe static extern Int32 GetComport_64(
                int s32Cam,
                uint* s32Num );

            /// <summary>
            /// DLL Imports 32 bit Versions
            /// </summary>
            [DllImport( "ueye_api", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "is_GetComportNumber" )]
            private unsafe static extern Int32 GetComport_32(
                int s32Cam,
                uint* s32Num );

            #endregion

            /// <summary>
            /// Passes the address of a stack local rather than the out parameter, so no fixed block
            /// is needed; the local is then copied to s32Num.
            /// </summary>
            public static unsafe Int32 GetComport(
                int s32Cam,
                out UInt32 s32Num )
            {
                Int32 ret = (int)Status.NoSuccess;
                UInt32 num;

                // IntPtr.Size is 8 only in a 64-bit process, which must load ueye_api_64; any
                // other size uses ueye_api.
                if( IntPtr.Size == 8 )
                {
                    ret = GetComport_64(
                        s32Cam,
                        &num );
                }
                else
                {
                    ret = GetComport_32(
                        s32Cam,
                        &num );
                }

                s32Num = num;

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
