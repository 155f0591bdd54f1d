namespace uEye
{
    using System;
    using System.Runtime.InteropServices;
    using uEye.Defines;
    using uEye.Types;

    /// <summary>
    /// Feature class for software gamma
    /// </summary>
    public class SoftwareGamma: IBaseSubCamera
    {

        /// <summary>
        /// Constructor for the <see cref="SoftwareGamma"/>class
        /// </summary>
        /// <param name="camParent">Parent camera</param>
        public SoftwareGamma(Camera camParent): base(camParent)
        {

        }

        // Just used to create a dummy-instance
        internal SoftwareGamma()
        {}

        /// <summary>
        /// Sets the software gamma for the camera
        /// </summary>
        /// <remarks>
        /// Value that is passed, must be in the allowed range. Intel gamma has no effect on this value.
        /// Setting a gammasoftware value, resets the Intel gamma value as well back to 100(1.0)
        /// The gamma formula ist: Y = 255*pow(X/255,(100/gamma))
        /// </remarks>
        /// <param name="s32Value">New gamma to be set</param>
        /// <returns></returns>
        public Status Set(Int32 s32Value)
        {
            Int32 s32Ret = 0;

            // gamma value, off / on
            s32Ret = ApiWrapper.Gamma(m_CameraHandle, s32Value);

            return (Status) s32Ret;
        }

        /// <summary>
        /// Gets the software gamma
        /// </summary>
        /// <param name="s32Value">Returns the current set software gamma</param>
        /// <returns></returns>
        public Status Get(out Int32 s32Value)
        {
            Int32 s32Ret = 0;

            // Get gamma
            s32Value = ApiWrapper.Gamma(m_CameraHandle, (Int32) ApiWrapper.Command.IS_GET_GAMMA);

            return (Status) s32Ret;
        }

        /// <summary>
        /// Get range of software gamma
        /// </summary>
        /// <param name="s32Min">minimum values of software gamma</param>
        /// <param name="s32Max">maximum values of software gamma</param>
        /// <param name="s32Inc">increment steps of software gamma</param>
        /// <returns></returns>
        public Status GetRange(out Int32 s32Min, out Int32 s32Max, out Int32 s32Inc)
        {
            Int32 s32Ret = 0;

            // The range is fixed locally and the camera is not queried. For example, gamma 200
            // gives an exponent of 100/200 = 0.5, so input 64 maps to about 255*sqrt(0.25) =
            // 127.5.
            s32Min = (Int32) ApiWrapper.Values.IS_MIN_GAMMA;
            s32Max = (Int32) ApiWrapper.Values.IS_MAX_GAMMA;
            s32Inc = 1;
            
            return (Status) s32Ret;
        }

        /// <summary>
        /// Get range of software gamma
        /// </summary>
        /// <param name="range">minimum, maximum and increment steps of software gamma</param>
        /// <returns>returns always success</returns>
        public Status GetRange(out Range<Int32> range)
        {
            Status statusRet = Status.Success;

            range = new Types.Range<int>();
            Int32 min, max, inc;
            // This overload builds on the scalar one, so both report the same fixed range.
            statusRet = GetRange(out min, out max, out inc );
            
            if ( statusRet == Status.Success )
            {
                range.Minimum = min;
                range.Maximum = max;
                range.Increment = inc;
            }

            return statusRet;
        }


        /// <summary>
        /// Get default software gamma
        /// </summary>
        /// <param name="s32Value"></param>
        /// <returns></returns>
        public Status GetDefault( out Int32 s32Value )
        {
            Int32 s32Ret = 0;

            // 100 corresponds to a gamma of 1.0, which maps each input to itself under the formula
            // in the remarks.
            s32Value = 100;

            return (Status)s32Ret;
        }

        /// <summary>
        /// Wrapper for the low level api functions
        /// </summary>
        private class ApiWrapper
        {
            /// <summary>
            /// Gamma command enumeration
            /// </summary>
            public enum Command : int
            {
                // get gamma values
                IS_GET_GAMMA = 0x8000,
                // get gamma mode
                IS_GET_GAMMA_MODE = 0x8000,

                // gamma off
                IS_SET_GAMMA_OFF = 0,
                // gamma on
                IS_SET_GAMMA_ON = 1,
            }

            /// <summary>
            /// Gamma values
            /// </summary>
            public enum Values : int
            {
                // default gamm amin
                IS_MIN_GAMMA = 1,
                // default gamm max
                IS_MAX_GAMMA = 1000,
                // default gamma
                IS_DEFAULT_GAMMA = -1,
            }

            // Gamma (64 & 32bit version)
            [DllImport("ueye_api_64.dll", EntryPoint = "is_SetGamma")]
            private static extern Int32 Gamma_64(Int32 s32Cam, Int32 s32Value);

            [DllImport("ueye_api.dll", EntryPoint = "is_SetGamma", CallingConvention = CallingConvention.Cdecl)]
            private static extern Int32 Gamma_32(Int32 s32Cam, Int32 s32Value);

            /// <summary>
            /// Wrapper function for 64bit and 32bit version
            /// </summary>
            /// <param name="s32Cam"></param>
            /// <param name="s32Value"></param>
            /// <returns></returns>
            public static Int32 Gamma(Int32 s32Cam, Int32 s32Value)
            {
                Int32 returnValue = 0;

                if (IntPtr.Size == 8)
                {
                    returnValue = Gamma_64(s32Cam, s32Value);
                }
                else
                {
                    returnValue = Gamma_32(s32Cam, s32Value);
                }

                return returnValue;
            }

            public class Types
            {

            }

        }



    }
}
