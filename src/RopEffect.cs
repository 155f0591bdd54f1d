using System;
using System.Runtime.InteropServices;
using uEye.Defines;
using uEye.Types;

namespace uEye
{
    /// <summary>
    /// Holds RopEffect(camera electrical effect after image processing on FPGA) related method
    /// </summary> 
    public class RopEffect : IBaseSubCamera
    {
        public RopEffect(Camera camParent)
            : base(camParent)
        { }

        internal RopEffect()
        { }

        /// <summary>
        /// This method sets the Rop effect
        /// </summary>
        /// <param name="mode">The mode to be set</param>
        /// <param name="bEnable">True to enable the effect, false to disable it</param>
        /// <returns>Status Code</returns>
        public Status Set(RopEffectMode mode, bool bEnable)
        {
            // The enable flag is passed as 1 or 0, and the reserved argument is always 0.
            return (Status)ApiWrapper.RopEffect(m_CameraHandle, (int)mode, bEnable == true ? 1 : 0, 0);
        }

        /// <summary>
        /// This method gets the Rop effect
        /// </summary>
        /// <param name="mode">Holds the information about the current Rop effect</param>
        /// <returns>Returns a status code</returns>
        public Status Get(out RopEffectMode mode)
        {
            int s32Ret = 0;

            // With the query value, the call returns the current effect bits instead of a status
            // code.
            mode = (RopEffectMode)ApiWrapper.RopEffect(m_CameraHandle, (int)(ApiWrapper.Command.IS_GET_ROP_EFFECT), 0, 0);

            // Always returns 0, cast to Status, because no separate status is available from the
            // query.
            return (Status)s32Ret;
        }

        /// <summary>
        /// This wrapper class calls the unsafe API functions
        /// </summary>
        private class ApiWrapper
        {
            #region Types

            /// <summary>
            /// Holds specified constants
            /// </summary>
            public class Types
            {
            }

            #endregion

            /// <summary>
            /// Rop Effect related constants
            /// <para/> Use it by Set(RopEffectMode mode, bool bEnable)
            /// </summary>
            public enum Command : int
            {
                /// <summary>
                /// Get current Sensor ROP settingss
                /// <para/> Use Get(out RopEffectMode mode) to get the current sensor ROP setting. Here is no mode for SetEffect call
                /// </summary>
                IS_GET_ROP_EFFECT = 0x8000,
                IS_GET_SUPPORTED_ROP_EFFECT 		= 0x8001,
            }

            /// <summary>
            /// This method calls the uEye API function is_SetRopEffect(...)
            /// </summary>
            /// <param name="s32Cam"> uEye handle</param>
            /// <param name="s32Effect">Rop mode</param>
            /// <param name="s32Param">true or false</param>
            /// <param name="s32Reserved">Reserved</param>
            /// <returns> </returns>
            public static int RopEffect(int s32Cam, int s32Effect, int s32Param, int s32Reserved)
            {
                int s32Ret = 0;

                if (IntPtr.Size == 8)
                {
                    s32Ret = RopEffect_64(s32Cam, s32Effect, s32Param, s32Reserved);
                }
                else
                {
                    s32Ret = RopEffect_32(s32Cam, s32Effect, s32Param, s32Reserved);
                }

                return s32Ret;
            }


            #region API declaration

            [DllImport("ueye_api_64", EntryPoint = "is_SetRopEffect", CallingConvention = CallingConvention.Cdecl)]
            static extern int RopEffect_64(int s32Cam, int s32Effect, int s32Param, int s32Reserved);

            [DllImport("ueye_api", EntryPoint = "is_SetRopEffect", CallingConvention = CallingConvention.Cdecl)]
            static extern int RopEffect_32(int s32Cam, int s32Effect, int s32Param, int s32Reserved);

            #endregion
        }
    }
}
