/*
 * Sets and reads per-channel hardware gain (master, red, green, blue) through the single native
 * entry point is_SetHardwareGain. Each setter puts its value in one channel slot and -1 in the
 * other three. Each getter instead passes a query code from ApiWrapper.Command in the master slot
 * and treats the native return value as the gain itself. The nested ApiWrapper chooses the 64-bit
 * or 32-bit native library by pointer size.
 */
using System;
using uEye.Defines;

namespace uEye
{
    public class GainHardwareScaled : IBaseSubCamera
    {
        #region constructors

        public GainHardwareScaled( Camera camParent )
            : base( camParent )
        {

        }

        internal GainHardwareScaled()
        {

        }

        #endregion

        #region methods

        /// <summary>
        /// Only the master slot carries s32Value; red, green and blue get -1. The native return
        /// value becomes the Status.
        /// </summary>
        public Status SetMaster( int s32Value )
        {
            return (Status)ApiWrapper.HardwareGain( m_CameraHandle, s32Value, -1, -1, -1 );
        }

        /// <summary>
        /// Same call shape as SetMaster, with the value moved to the second (red) slot.
        /// </summary>
        public Status SetRed( int s32Value )
        {
            return (Status)ApiWrapper.HardwareGain( m_CameraHandle, -1, s32Value, -1, -1 );
        }

        public Status SetGreen( int s32Value )
        {
            return (Status)ApiWrapper.HardwareGain( m_CameraHandle, -1, -1, s32Value, -1 );
        }

        /// <summary>
        /// Blue uses the fourth slot; master, red and green receive -1.
        /// </summary>
        public Status SetBlue( int s32Value )
        {
            return (Status)ApiWrapper.HardwareGain( m_CameraHandle, -1, -1, -1, s32Value );
        }

        /// <summary>
        /// The native return value is the gain and goes straight into s32Value. The Status returned
        /// is the constant 0 and does not reflect the call. Query code 0x8000 goes in the master
        /// slot and the other slots get -1.
        /// </summary>
        public Status GetMaster( out int s32Value )
        {
            int ret = 0;

            s32Value = ApiWrapper.HardwareGain( m_CameraHandle, (int)ApiWrapper.Command.IS_GET_MASTER_GAIN, -1, -1, -1 );

            return (Status)ret;
        }

        public Status GetRed( out int s32Value )
        {
            int ret = 0;

            s32Value = ApiWrapper.HardwareGain( m_CameraHandle, (int)ApiWrapper.Command.IS_GET_RED_GAIN, -1, -1, -1 );

            return (Status)ret;
        }

        public Status GetGreen( out int s32Value )
        {
            int ret = 0;

            s32Value = ApiWrapper.HardwareGain( m_CameraHandle, (int)ApiWrapper.Command.IS_GET_GREEN_GAIN, -1, -1, -1 );

            return (Status)ret;
        }

        public Status GetBlue( out int s32Value )
        {
            int ret = 0;

            s32Value = ApiWrapper.HardwareGain( m_CameraHandle, (int)ApiWrapper.Command.IS_GET_BLUE_GAIN, -1, -1, -1 );

            return (Status)ret;
        }

        /// <summary>
        /// Uses the default-query codes 0x8004 to 0x8007 instead of the current-value codes 0x8000
        /// to 0x8003. Like the other getters, it reports the native return value as the gain and
        /// returns status 0.
        /// </summary>
        public Status GetDefaultMaster( out int s32Value )
        {
            int ret = 0;

            s32Value = ApiWrapper.HardwareGain( m_CameraHandle, (int)ApiWrapper.Command.IS_GET_DEFAULT_MASTER, -1, -1, -1 );

            return (Status)ret;
        }

        public Status GetDefaultRed( out int s32Value )
        {
            int ret = 0;

            s32Value = ApiWrapper.HardwareGain( m_CameraHandle, (int)ApiWrapper.Command.IS_GET_DEFAULT_RED, -1, -1, -1 );

            return (Status)ret;
        }

        public Status GetDefaultGreen( out int s32Value )
        {
            int ret = 0;

            s32Value = ApiWrapper.HardwareGain( m_CameraHandle, (int)ApiWrapper.Command.IS_GET_DEFAULT_GREEN, -1, -1, -1 );

            return (Status)ret;
        }

        public Status GetDefaultBlue( out int s32Value )
        {
            int ret = 0;

            s32Value = ApiWrapper.HardwareGain( m_CameraHandle, (int)ApiWrapper.Command.IS_GET_DEFAULT_BLUE, -1, -1, -1 );

            return (Status)ret;
        }

        #endregion

        #region apiwrapper

        private class ApiWrapper
        {
            #region types

            /// <summary>
            /// Getters pass these codes in the master slot of is_SetHardwareGain. Codes 0x8000 to
            /// 0x8007 map in order to master, red, green, blue and then their defaults.
            /// </summary>
            internal enum Command
            {
                IS_GET_MASTER_GAIN                                  = 0x8000,
                IS_GET_RED_GAIN                                     = 0x8001,
                IS_GET_GREEN_GAIN                                   = 0x8002,
                IS_GET_BLUE_GAIN                                    = 0x8003,
                IS_GET_DEFAULT_MASTER                               = 0x8004,
                IS_GET_DEFAULT_RED                                  = 0x8005,
                IS_GET_DEFAULT_GREEN                                = 0x8006,
                IS_GET_DEFAULT_BLUE                                 = 0x8007,
                IS_GET_GAINBOOST                                    = 0x8008,
                IS_SET_GAINBOOST_ON                                 = 0x0001,
                IS_SET_GAINBOOST_OFF                                = 0x0000,
                IS_GET_SUPPORTED_GAINBOOST                          = 0x0002,
            }

            #endregion

            #region methods

            #region unmanaged

            [System.Runtime.InteropServices.DllImport( "ueye_api_64", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "is_SetHardwareGain" )]
            static extern Int32 HardwareGain_64(
                Int32 s32Cam,
                Int32 s32Master,
                Int32 s32Red,
                Int32 s32Green,
                Int32 s32Blue );

            [System.Runtime.InteropServices.DllImport( "ueye_api", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "is_SetHardwareGain" )]
            static extern Int32 HardwareGain_32(
                Int32 s32Cam,
                Int32 s32Master,
                Int32 s32Red,
                Int32 s32Green,
                Int32 s32Blue );

            #endregion

            /// <summary>
            /// Forwards all five arguments unchanged to the native function in the library that
            /// matches the process bitness. It returns the raw Int32, which callers read either as
            /// a status or as a gain value.
            /// </summary>
            public static Int32 HardwareGain(
                Int32 s32Cam,
                Int32 s32Master,
                Int32 s32Red,
                Int32 s32Green,
                Int32 s32Blue )
            {
                // Starts as NoSuccess so that any path that leaves it unassigned reports a failure.
                Int32 ret = (int)Status.NoSuccess;

                // Pointer size 8 means a 64-bit process, which needs the ueye_api_64 export; any
                // other size falls to the 32-bit ueye_api library.
                if( System.IntPtr.Size == 8 )
                {
                    ret = HardwareGain_64(
                        s32Cam,
                        s32Master,
                        s32Red,
                        s32Green,
                        s32Blue );
                }
                else
                {
                    ret = HardwareGain_32(
                        s32Cam,
                        s32Master,
                        s32Red,
                        s32Green,
                        s32Blue );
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
