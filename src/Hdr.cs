/*
 * Turns HDR on or off and reports whether the camera supports HDR kneepoints, through the native
 * is_EnableHdr and is_GetHdrMode calls. It also exposes an HdrKneepoints child created with the
 * same parent camera. The nested ApiWrapper picks the 64-bit or 32-bit native library by pointer
 * size.
 */
using System;

namespace uEye
{
    public class Hdr : IBaseSubCamera
    {
        #region Fields ( 1 )

        private HdrKneepoints m_Kneepoints;

        #endregion Fields

        #region Constructors ( 2 )

        public Hdr( Camera camParent )
            : base( camParent )
        {
            // The kneepoints child shares the parent camera with this object.
            m_Kneepoints = new HdrKneepoints( camParent );
        }

        internal Hdr()
        {
            m_Kneepoints = new HdrKneepoints();
        }

        #endregion Constructors

        #region Properties ( 1 )

        public HdrKneepoints Kneepoints
        {
            get { return m_Kneepoints; }
            set { m_Kneepoints = value; }
        }

        #endregion Properties

        #region Methods ( 2 )

        /// <summary>
        /// true sends 0x0001 and false sends 0x0000; the native result is returned as the Status.
        /// </summary>
        public Defines.Status SetEnable( bool bEnable )
        {
            return (Defines.Status)ApiWrapper.EnableHDR( m_CameraHandle, bEnable ? (int)ApiWrapper.Command.IS_ENABLE_HDR : (int)ApiWrapper.Command.IS_DISABLE_HDR );
        }

        /// <summary>
        /// Support requires both a Success status and bit 0x0001 set in the reported mode. Mode
        /// 0x0001 gives true and mode 0x0000 gives false. A failed call gives false whatever the
        /// mode holds.
        /// </summary>
        public Defines.Status GetSupported( out bool bSupported )
        {
            int mode;
            bSupported = false;

            int ret = ApiWrapper.GetHDRMode( m_CameraHandle, out mode );

            if( ( ret == (int)Defines.Status.Success ) && ( mode & (int)ApiWrapper.Caps.IS_HDR_KNEEPOINTS ) != 0 )
            {
                bSupported = true;
            }

            return (Defines.Status)ret;
        }

        #endregion Methods

        #region Properties ( 2 )

        /// <summary>
        /// Calls GetSupported on every access and ignores its Status, so a failed query reads as
        /// false.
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
        /// Write-only: setting calls SetEnable and discards its Status, and there is no getter for
        /// the current HDR state.
        /// </summary>
        public bool Enabled
        {
            set
            {
                SetEnable( value );
            }
        }
        #endregion Properties

        #region apiwrapper

        private class ApiWrapper
        {
            #region types

            internal enum Command
            {
                IS_DISABLE_HDR = 0x0000,  // -> All HDR modes are disabled.
                IS_ENABLE_HDR = 0x0001,  // -> Activates the current HDR mode.
            }

            /// <summary>
            /// Values of the mode written by is_GetHdrMode; GetSupported tests the kneepoints bit
            /// with a bitwise AND.
            /// </summary>
            internal enum Caps
            { //  GetHDRMode() return values
                IS_HDR_NOT_SUPPORTED = 0x0000,  //  -> this camera does not support HDR
                IS_HDR_KNEEPOINTS = 0x0001,  //  -> HDR is available
            }

            #endregion

            #region methods

            #region unmanaged

            [System.Runtime.InteropServices.DllImport( "ueye_api_64", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "is_EnableHdr" )]
            static extern Int32 EnableHDR_64(
                Int32 s32Cam,
                Int32 s32Enable );

            [System.Runtime.InteropServices.DllImport( "ueye_api", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "is_EnableHdr" )]
            static extern Int32 EnableHDR_32(
                Int32 s32Cam,
                Int32 s32Enable );

            [System.Runtime.InteropServices.DllImport( "ueye_api_64", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "is_GetHdrMode" )]
            unsafe static extern Int32 GetHDRMode_64(
                Int32 s32Cam,
                Int32* ps32Mode );

            [System.Runtime.InteropServices.DllImport( "ueye_api", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "is_GetHdrMode" )]
            unsafe static extern Int32 GetHDRMode_32(
                Int32 s32Cam,
                Int32* ps32Mode );

            #endregion

            /// <summary>
            /// Passes the handle and enable flag to the library that matches the process bitness
            /// and returns its raw result.
            /// </summary>
            public static Int32 EnableHDR(
                Int32 s32Cam,
                Int32 s32Enable )
            {
                Int32 ret = (int)Defines.Status.NoSuccess;

                if( IntPtr.Size == 8 )
                {
                    ret = EnableHDR_64(
                        s32Cam,
                        s32Enable );
                }
                else
                {
                    ret = EnableHDR_32(
                        s32Cam,
                        s32Enable );
                }

                return ret;
            }

            /// <summary>
            /// The out parameter is pinned with fixed because an out argument may refer to movable
            /// managed memory. The native call writes the mode through that pointer.
            /// </summary>
            public static unsafe Int32 GetHDRMode(
                Int32 s32Cam,
                out Int32 s32Mode )
            {
                Int32 ret = (int)Defines.Status.NoSuccess;

                fixed( Int32* p_s32Mode = &s32Mode )
                {
                    // IntPtr.Size 8 means a 64-bit process and selects the ueye_api_64 export.
                    if( IntPtr.Size == 8 )
                    {
                        ret = GetHDRMode_64(
                            s32Cam,
                            p_s32Mode );
                    }
                    else
                    {
                        ret = GetHDRMode_32(
                            s32Cam,
                            p_s32Mode );
                    }
                }

                return ret;
            }

            #endregion

            #region internal classes

            internal class Types
            {
                public Types()
                {
                }
            }

            #endregion
        }

        #endregion


    }
}
