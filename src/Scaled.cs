using System;
using System.Runtime.InteropServices;

namespace uEye
{
    /// <summary>
    /// Represents a class that allows setting and reading the hardware gain of the master, red, green and blue channels.
    /// </summary>
    public class Scaled : IBaseSubCamera
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Scaled"/> class.
        /// </summary>
        public Scaled(Camera camParent)
            : base(camParent)
        { }

        internal Scaled()
        { }

        private class ApiWrapper
        {

            public class Types
            {
            }

            /// <summary>
            /// The GET codes are passed in the master slot of is_SetHardwareGain. The native call
            /// then returns the requested value instead of setting one.
            /// </summary>
            public enum Command
            {
                IS_GET_MASTER_GAIN = 0x8000,
                IS_GET_RED_GAIN = 0x8001,
                IS_GET_GREEN_GAIN = 0x8002,
                IS_GET_BLUE_GAIN = 0x8003,
                IS_GET_DEFAULT_MASTER = 0x8004,
                IS_GET_DEFAULT_RED = 0x8005,
                IS_GET_DEFAULT_GREEN = 0x8006,
                IS_GET_DEFAULT_BLUE = 0x8007,
                IS_GET_GAINBOOST = 0x8008,
                IS_SET_GAINBOOST_ON = 1,
                IS_SET_GAINBOOST_OFF = 0,
                IS_GET_SUPPORTED_GAINBOOST = 2 
            }

            [DllImport("ueye_api_64.dll", EntryPoint = "is_SetHardwareGain")]
            private static extern Int32 HardwareGain_64(Int32 s32Cam, Int32 s32Master, Int32 s32Red, Int32 s32Green, Int32 s32Blue);
            [DllImport("ueye_api.dll", EntryPoint = "is_SetHardwareGain", CallingConvention = CallingConvention.Cdecl)]
            private static extern Int32 HardwareGain_32(Int32 s32Cam, Int32 s32Master, Int32 s32Red, Int32 s32Green, Int32 s32Blue);

            /// <summary>
            /// Dispatches to the library matching the process bitness.
            /// </summary>
            public static Int32 HardwareGain(Int32 s32Cam, Int32 s32Master, Int32 s32Red, Int32 s32Green, Int32 s32Blue)
            {
                Int32 lRet = 0;
                if (IntPtr.Size == 8)
                    lRet = HardwareGain_64(s32Cam, s32Master, s32Red, s32Green, s32Blue);
                else
                    lRet = HardwareGain_32(s32Cam, s32Master, s32Red, s32Green, s32Blue); ;

                return lRet;
            }
        }

        /// <summary>
        /// Sets the master adjustment to be shifted.
        /// </summary>
        /// <param name="s32Value">A value between 50-200(%).</param>
        /// <returns></returns>
        public Defines.Status SetMaster(int s32Value)
        {
            Int32 s = 0;

            // Only the master slot carries a value. The red, green and blue slots are passed as
            // -1.
            s = ApiWrapper.HardwareGain(m_CameraHandle, s32Value, -1, -1, -1);

            return (Defines.Status)s;
        }

        /// <summary>
        /// Sets the red adjustment to be shifted.
        /// </summary>
        /// <param name="s32Value">A value between 50-200(%).</param>
        /// <returns></returns>
        public Defines.Status SetRed(int s32Value)
        {
            Int32 s = 0;

            // Only the red slot carries a value. The other slots are passed as -1.
            s = ApiWrapper.HardwareGain(m_CameraHandle, -1, s32Value, -1, -1);

            return (Defines.Status)s;
        }

        /// <summary>
        /// Sets the green adjustment to be shifted.
        /// </summary>
        /// <param name="s32Value">A value between 50-200(%).</param>
        /// <returns></returns>
        public Defines.Status SetGreen(int s32Value)
        {
            Int32 s = 0;

            // Only the green slot carries a value. The other slots are passed as -1.
            s = ApiWrapper.HardwareGain(m_CameraHandle, -1, -1, s32Value, -1);

            return (Defines.Status)s;
        }

        /// <summary>
        /// Sets the blue adjustment to be shifted.
        /// </summary>
        /// <param name="s32Value">A value between 50-200(%).</param>
        /// <returns></returns>
        public Defines.Status SetBlue(int s32Value)
        {
            Int32 s = 0;

            // Only the blue slot carries a value. The other slots are passed as -1.
            s = ApiWrapper.HardwareGain(m_CameraHandle, -1, -1, -1, s32Value);

            return (Defines.Status)s;
        }

        /// <summary>
        /// Gets the master adjustment to be shifted.
        /// </summary>
        /// <param name="s32Value">A value between 50-200(%).</param>
        /// <returns></returns>
        public Defines.Status GetMaster(out int s32Value)
        {
            Int32 s = 0;

            // In this query form the native return value is the gain itself, so it goes into
            // s32Value rather than into the status.
            s32Value = ApiWrapper.HardwareGain(m_CameraHandle, (int)ApiWrapper.Command.IS_GET_MASTER_GAIN, -1, -1, -1);

            return (Defines.Status)s;
        }

        /// <summary>
        /// Gets the red adjustment to be shifted.
        /// </summary>
        /// <param name="s32Value">A value between 50-200(%).</param>
        /// <returns></returns>
        public Defines.Status GetRed(out int s32Value)
        {
            Int32 s = 0;

            s32Value = ApiWrapper.HardwareGain(m_CameraHandle, (int)ApiWrapper.Command.IS_GET_RED_GAIN, -1, -1, -1);

            return (Defines.Status)s;
        }

        /// <summary>
        /// Gets the green adjustment to be shifted.
        /// </summary>
        /// <param name="s32Value">A value between 50-200(%).</param>
        /// <returns></returns>
        public Defines.Status GetGreen(out int s32Value)
        {
            Int32 s = 0;

            s32Value = ApiWrapper.HardwareGain(m_CameraHandle, (int)ApiWrapper.Command.IS_GET_GREEN_GAIN, -1, -1, -1);

            return (Defines.Status)s;
        }

        /// <summary>
        /// Gets the blue adjustment to be shifted.
        /// </summary>
        /// <param name="s32Value">A value between 50-200(%).</param>
        /// <returns></returns>
        public Defines.Status GetBlue(out int s32Value)
        {
            Int32 s = 0;

            s32Value = ApiWrapper.HardwareGain(m_CameraHandle, (int)ApiWrapper.Command.IS_GET_BLUE_GAIN, -1, -1, -1);

            return (Defines.Status)s;
        }

        /// <summary>
        /// Gets the default master adjustment to be shifted.
        /// </summary>
        /// <param name="s32Value">A value between 50-200(%).</param>
        /// <returns></returns>
        public Defines.Status GetDefaultMaster(out int s32Value)
        {
            Int32 s = 0;

            // The default is read the same way, using the DEFAULT_MASTER code 0x8004 in the master
            // slot.
            s32Value = ApiWrapper.HardwareGain(m_CameraHandle, (int)ApiWrapper.Command.IS_GET_DEFAULT_MASTER, -1, -1, -1);

            return (Defines.Status)s;
        }

        /// <summary>
        /// Gets the default red adjustment to be shifted.
        /// </summary>
        /// <param name="s32Value">A value between 50-200(%).</param>
        /// <returns></returns>
        public Defines.Status GetDefaultRed(out int s32Value)
        {
            Int32 s = 0;

            s32Value = ApiWrapper.HardwareGain(m_CameraHandle, (int)ApiWrapper.Command.IS_GET_DEFAULT_RED, -1, -1, -1);

            return (Defines.Status)s;
        }

        /// <summary>
        /// Gets the default green adjustment to be shifted.
        /// </summary>
        /// <param name="s32Value">A value between 50-200(%).</param>
        /// <returns></returns>
        public Defines.Status GetDefaultGreen(out int s32Value)
        {
            Int32 s = 0;

            s32Value = ApiWrapper.HardwareGain(m_CameraHandle, (int)ApiWrapper.Command.IS_GET_DEFAULT_GREEN, -1, -1, -1);

            return (Defines.Status)s;
        }

        /// <summary>
        /// Gets the default blue adjustment to be shifted.
        /// </summary>
        /// <param name="s32Value">A value between 50-200(%).</param>
        /// <returns></returns>
        public Defines.Status GetDefaultBlue(out int s32Value)
        {
            Int32 s = 0;

            s32Value = ApiWrapper.HardwareGain(m_CameraHandle, (int)ApiWrapper.Command.IS_GET_DEFAULT_BLUE, -1, -1, -1);

            return (Defines.Status)s;
        }
    }
}
