using System;
using System.Runtime.InteropServices;
using uEye.Defines;
using uEye.Types;

namespace uEye
{
    /// <summary>
    /// Reads and resets the driver's trigger counter through a call that takes a mode number and
    /// returns its result directly.
    /// </summary>
    public class Counter : IBaseSubCamera
    {
        public Counter(Camera camParent)
            : base(camParent)
        { }

        internal Counter()
            : base()
        { }

        private class ApiWrapper
        {
            // ----------------------------
            // 64Bit
            // ----------------------------
            [DllImport("ueye_api_64.dll", EntryPoint = "is_SetTriggerCounter")]
            static extern Int32 TriggerCounter_64(Int32 s32Cam, Int32 s32Mode);

            // ----------------------------
            // 32Bit
            // ----------------------------
            [DllImport("ueye_api.dll", EntryPoint = "is_SetTriggerCounter", CallingConvention = CallingConvention.Cdecl)]
            static extern Int32 TriggerCounter_32(Int32 s32Cam, Int32 s32Mode);

            public static Int32 TriggerCounter(Int32 s32Cam, Int32 s32Mode)
            {
                Int32 s32Ret = 0;

                // The process bitness decides which vendor DLL is loaded, and only the matching
                // one can load.
                if (IntPtr.Size == 8)
                {
                    s32Ret = TriggerCounter_64(s32Cam, s32Mode);
                }
                else
                {
                    s32Ret = TriggerCounter_32(s32Cam, s32Mode);
                }

                return s32Ret;
            } // TriggerCounter()

            public class Types
            {
                public Types()
                {
                }
            }

            public enum Command : int
            {
                IS_GET_EXTERNALTRIGGER = 0x8000,
                IS_GET_TRIGGER_STATUS = 0x8001,
                IS_GET_TRIGGER_MASK = 0x8002,
                IS_GET_TRIGGER_INPUTS = 0x8003,
                IS_GET_SUPPORTED_TRIGGER_MODE = 0x8004,

                // backward compatible
                IS_GET_TRIGGER_COUNTER = 0x8000
            }
        }

        /// <summary>
        /// Resets the counter specified in GetExternalTrigger() and GetExternalTriggerStatus() to 0.
        /// </summary>        
        public Status Reset()
        {
            Int32 s32Return = 0;

            // The reset mode is the literal 1, and the driver's return value is passed through as
            // the Status.
            Int32 mode = 1;  // reset

            s32Return = ApiWrapper.TriggerCounter(m_CameraHandle, mode);

            return (Status)s32Return;
        }
        /// <summary>
        /// Returns the number of occurred trigger events since the last call to this function or last reset by 
        /// SetExternalTriggerCounter(). How many trigger events are counted depends on SetTriggerStatus().
        /// </summary>
        /// <param name="s32Value">Number of counted trigger events</param>
        public Status Get(out Int32 s32Value)
        {
            Int32 s32Return = 0;

            // The driver's return value is used as the count itself. s32Return is never assigned
            // from the call, so this method always returns the status for 0.
            s32Value = ApiWrapper.TriggerCounter(m_CameraHandle, (Int32)(ApiWrapper.Command.IS_GET_TRIGGER_COUNTER));

            return (Status)s32Return;
        }
    }
}
