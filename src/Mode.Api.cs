using System;

namespace uEye
{
    partial class Mode : IBaseSubCamera
    {
        /// <summary>
        /// Set Display Mode
        /// </summary>
        /// <param name="s32Mode">Display mode</param>
        /// <returns></returns>
        public Defines.Status Set(Int32 s32Mode)
        {
            int iRet = 0;

            // The driver result is cast straight to Status, so any code the enum lacks still comes
            // back as a numeric Status value.
            iRet = ApiWrapper.SetDisplayMode(m_CameraHandle, s32Mode);
            return (Defines.Status)iRet;
        }


        /// <summary>
        /// Set Display Mode
        /// </summary>
        /// <param name="mode">Display mode</param>
        /// <returns></returns>
        public Defines.Status Set(Defines.DisplayMode mode)
        {
            return Set(System.Convert.ToInt32(mode));
        }


        /// <summary>
        /// Get Display Mode
        /// </summary>
        /// <param name="s32Mode">Display mode</param>
        /// <returns></returns>
        public Defines.Status Get(out Int32 s32Mode)
        {
            int iRet = 0;

            // The driver returns the mode rather than a status here, so the status below stays
            // Success even when the call failed, and a failure code would land in s32Mode.
            s32Mode = ApiWrapper.SetDisplayMode(m_CameraHandle, (Int32)ApiWrapper.Command.IS_GET_DISPLAY_MODE);
            // Always Success, because iRet is never assigned after being set to zero.
            return (Defines.Status)iRet;
        }


        /// <summary>
        /// Get Display Mode
        /// </summary>
        /// <param name="mode">Display mode</param>
        /// <returns></returns>
        public Defines.Status Get(out Defines.DisplayMode mode)
        {
            Defines.Status ret = Defines.Status.Success;
            Int32 m = 0;

            // The out parameter must be assigned on every path, so it starts at zero in case the
            // read fails.
            mode = (Defines.DisplayMode)0;
            ret = Get(out m);
            if (ret == Defines.Status.Success)
            {
                // Enum.ToObject accepts values that are not defined members, so an unknown mode
                // passes through as a raw number.
                mode = (Defines.DisplayMode)Enum.ToObject(typeof(Defines.DisplayMode), m);
            }

            return ret;
        }
    }
}
