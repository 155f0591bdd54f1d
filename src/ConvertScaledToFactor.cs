namespace uEye
{
    using System;
    using System.Runtime.InteropServices;
    using uEye.Defines;
    using uEye.Types;

    /// <summary>
    /// Provides functions for converting scaled values into gain factors
    /// </summary>
    public class ConvertScaledToFactor : IBaseSubCamera
    {

        /// <summary>
        /// Constructor for the <see cref="ConvertScaledToFactor"/>class
        /// </summary>
        /// <param name="camParent">Parent camera</param>
        public ConvertScaledToFactor(Camera camParent): base(camParent)
        {

        }

        // Just used to create a dummy-instance
        internal ConvertScaledToFactor()
        {}

        /// <summary>
        /// Convert Master value in scaled gainfactor
        /// </summary>
        /// <param name="s32Master"></param>
        /// <param name="s32Factor"></param>
        /// <returns></returns>
        public Status Master(Int32 s32Master, out Int32 s32Factor)
        {
            Int32 s32Ret = 0;

            // Master
            s32Factor = ApiWrapper.HardwareGainFactor(m_CameraHandle, (Int32)ApiWrapper.Command.IS_INQUIRE_MASTER_GAIN_FACTOR, s32Master);

            return (Status) s32Ret;
        }

        /// <summary>
        /// Convert red value in scaled gainfactor
        /// </summary>
        /// <param name="s32Red"></param>
        /// <param name="s32Factor"></param>
        /// <returns></returns>
        public Status Red(Int32 s32Red, out Int32 s32Factor)
        {
            Int32 s32Ret = 0;

            // Red
            s32Factor = ApiWrapper.HardwareGainFactor(m_CameraHandle, (Int32)ApiWrapper.Command.IS_INQUIRE_RED_GAIN_FACTOR, s32Red);

            return (Status) s32Ret;
        }

        /// <summary>
        /// Convert green value in scaled gainfactor
        /// </summary>
        /// <param name="s32Green"></param>
        /// <param name="s32Factor"></param>
        /// <returns></returns>
        public Status Green(Int32 s32Green, out Int32 s32Factor)
        {
            Int32 s32Ret = 0;

            // Green
            s32Factor = ApiWrapper.HardwareGainFactor(m_CameraHandle, (Int32)ApiWrapper.Command.IS_INQUIRE_GREEN_GAIN_FACTOR, s32Green);

            return (Status) s32Ret;
        }

        /// <summary>
        /// Convert blue value in scaled gainfactor
        /// </summary>
        /// <param name="s32Blue"></param>
        /// <param name="s32Factor"></param>
        /// <returns></returns>
        public Status Blue(Int32 s32Blue, out Int32 s32Factor)
        {
            Int32 s32Ret = 0;

            // Blue
            s32Factor = ApiWrapper.HardwareGainFactor(m_CameraHandle, (Int32)ApiWrapper.Command.IS_INQUIRE_BLUE_GAIN_FACTOR, s32Blue);

            return (Status)s32Ret;
        }

        /// <summary>
        /// Wrapper for the low level api functions
        /// </summary>
        private class ApiWrapper
        {
            /// <summary>
            /// HW Gainfactor enumeration
            /// </summary>
            public enum Command : int
            {
                // Current    
                IS_GET_MASTER_GAIN_FACTOR           = 0x00008000,
                /// <summary>
                /// Commands are 0x8000 plus an offset: get is 0 to 3, set is 4 to 7, default is 8
                /// to 11 and inquire is 12 to 15. Each group runs master, red, green, blue.
                /// </summary>
                IS_GET_RED_GAIN_FACTOR              = 0x00008001, 
                IS_GET_GREEN_GAIN_FACTOR            = 0x00008002,   
                IS_GET_BLUE_GAIN_FACTOR             = 0x00008003,   
                IS_SET_MASTER_GAIN_FACTOR           = 0x00008004,  
                IS_SET_RED_GAIN_FACTOR              = 0x00008005,   
                IS_SET_GREEN_GAIN_FACTOR            = 0x00008006,   
                IS_SET_BLUE_GAIN_FACTOR             = 0x00008007,   
                IS_GET_DEFAULT_MASTER_GAIN_FACTOR   = 0x00008008,    
                IS_GET_DEFAULT_RED_GAIN_FACTOR      = 0x00008009,    
                IS_GET_DEFAULT_GREEN_GAIN_FACTOR    = 0x0000800a,    
                IS_GET_DEFAULT_BLUE_GAIN_FACTOR     = 0x0000800b,    
                IS_INQUIRE_MASTER_GAIN_FACTOR       = 0x0000800c,    
                IS_INQUIRE_RED_GAIN_FACTOR          = 0x0000800d,    
                IS_INQUIRE_GREEN_GAIN_FACTOR        = 0x0000800e,    
                IS_INQUIRE_BLUE_GAIN_FACTOR         = 0x0000800f,
            }

            // HWGainfactor (64 & 32bit version)
            [DllImport("ueye_api_64.dll", EntryPoint = "is_SetHWGainFactor")]
            private static extern Int32 HardwareGainFactor_64(Int32 s32Cam, Int32 s32Mode, Int32 s32Factor);

            [DllImport("ueye_api.dll", EntryPoint = "is_SetHWGainFactor", CallingConvention = CallingConvention.Cdecl)]
            private static extern Int32 HardwareGainFactor_32(Int32 s32Cam, Int32 s32Mode, Int32 s32Factor);

            /// <summary>
            /// Wrapper function for 64bit and 32bit version
            /// </summary>
            /// <param name="s32Cam"></param>
            /// <param name="s32Mode"></param>
            /// <param name="s32Factor"></param>
            /// <returns></returns>
            public static Int32 HardwareGainFactor(Int32 s32Cam, Int32 s32Mode, Int32 s32Factor)
            {
                Int32 returnValue = 0;

                // 64-bit processes call ueye_api_64.dll and others call ueye_api.dll, through the
                // same is_SetHWGainFactor entry point.
                if (IntPtr.Size == 8)
                {
                    returnValue = HardwareGainFactor_64(s32Cam, s32Mode, s32Factor);
                }
                else
                {
                    returnValue = HardwareGainFactor_32(s32Cam, s32Mode, s32Factor);
                }

                return returnValue;
            }

            public class Types
            {

            }

        }
    }
}
