using System;

namespace uEye
{
    partial class Delay : IBaseSubCamera
    {
        /// <summary>
        /// Set trigger delay
        /// </summary>
        /// <param name="s32Value">Trigger delay</param>
        /// <returns></returns>
        public Defines.Status Set(Int32 s32Value)
        {
            int iRet = 0;

            // For a set call the driver result is a status code.
            iRet = ApiWrapper.TriggerDelay(m_CameraHandle, s32Value);
            return (uEye.Defines.Status)iRet;
        }


        /// <summary>
        /// Get trigger delay
        /// </summary>
        /// <param name="s32Value">Trigger delay</param>
        /// <returns></returns>
        public Defines.Status Get(out Int32 s32Value)
        {
            int iRet = 0;

            // The driver returns the delay itself, so an error code would come back as the value
            // and the status stays Success.
            s32Value = ApiWrapper.TriggerDelay(m_CameraHandle, (Int32)ApiWrapper.Command.IS_GET_TRIGGER_DELAY);
            return (uEye.Defines.Status)iRet;
        }


        /// <summary>
        /// Gets the delay range.
        /// </summary>
        /// <param name="s32Min">Minimum delay.</param>
        /// <param name="s32Max">Maximum delay.</param>
        /// <param name="s32Inc">Increment delay.</param>
        /// <returns></returns>
        public Defines.Status GetRange(out Int32 s32Min, out Int32 s32Max, out Int32 s32Inc)
        {
            int iRet = 0;

            // Three separate calls each return one value directly; the status is always Success,
            // because none of them is checked.
            s32Min = ApiWrapper.TriggerDelay(m_CameraHandle, (Int32)ApiWrapper.Command.IS_GET_MIN_TRIGGER_DELAY);
            s32Max = ApiWrapper.TriggerDelay(m_CameraHandle, (Int32)ApiWrapper.Command.IS_GET_MAX_TRIGGER_DELAY);
            s32Inc = ApiWrapper.TriggerDelay(m_CameraHandle, (Int32)ApiWrapper.Command.IS_GET_TRIGGER_DELAY_GRANULARITY);
            return (uEye.Defines.Status)iRet;
        }


        /// <summary>
        /// Gets the delay range.
        /// </summary>
        /// <param name="range">Delay range.</param>
        /// <returns></returns>
        public Defines.Status GetRange(out Types.Range<Int32> range)
        {
            Defines.Status ret = Defines.Status.Success;
            Int32 s32Min, s32Max;
            Int32 s32Inc = 0;

            range = new Types.Range<Int32>();
            ret = GetRange(out s32Min, out s32Max, out s32Inc);

            if (ret == Defines.Status.Success)
            {
                range.Minimum = s32Min;
                range.Maximum = s32Max;
                // Only filled on Success, which the overload above always returns.
                range.Increment = s32Inc;
            }
            return ret;
        }
    }
}
