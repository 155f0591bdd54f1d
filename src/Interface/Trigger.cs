/*
 * Wraps four native trigger entry points, each with 64- and 32-bit imports chosen by IntPtr.Size.
 * ForceTrigger, SetExternalTrigger and TriggerCounter return the raw int result. Func, the
 * is_Trigger command interface, converts its result to Status through
 * InterfaceHelper.ConvertToStatusCode. Command mixes two separate code sets in one enum.
 */
using System;
using System.Runtime.InteropServices;
using uEye.Defines;

namespace uEye.Interface {
    internal class Trigger {
        public class Types { }
        /// <summary>
        /// Values are unique only within each group: IS_GET_EXTERNALTRIGGER and
        /// IS_GET_TRIGGER_COUNTER both equal 0x8000, and the burst and prescaler codes restart at
        /// 1. Calling Enum.ToString on 0x8000 may therefore give either name.
        /// </summary>
        public enum Command {
            // Legacy
            IS_GET_EXTERNALTRIGGER = 0x00008000,
            IS_GET_TRIGGER_STATUS = 0x00008001,
            IS_GET_TRIGGER_MASK = 0x00008002,
            IS_GET_TRIGGER_INPUTS = 0x00008003,
            IS_GET_SUPPORTED_TRIGGER_MODE = 0x00008004,
            // u32Command values of uEyeTrigger(...).:
            IS_TRIGGER_CMD_GET_BURST_SIZE_SUPPORTED = 0x00000001,
            /// <summary>
            /// Each feature gets SUPPORTED, RANGE, GET and SET codes in that order: burst size uses
            /// 1 to 4, frame prescaler 5 to 8, and line prescaler 9 to 12.
            /// </summary>
            IS_TRIGGER_CMD_GET_BURST_SIZE_RANGE = 0x00000002,
            IS_TRIGGER_CMD_GET_BURST_SIZE = 0x00000003,
            IS_TRIGGER_CMD_SET_BURST_SIZE = 0x00000004,
            IS_TRIGGER_CMD_GET_FRAME_PRESCALER_SUPPORTED = 0x00000005,
            IS_TRIGGER_CMD_GET_FRAME_PRESCALER_RANGE = 0x00000006,
            IS_TRIGGER_CMD_GET_FRAME_PRESCALER = 0x00000007,
            IS_TRIGGER_CMD_SET_FRAME_PRESCALER = 0x00000008,
            IS_TRIGGER_CMD_GET_LINE_PRESCALER_SUPPORTED = 0x00000009,
            IS_TRIGGER_CMD_GET_LINE_PRESCALER_RANGE = 0x0000000A,
            IS_TRIGGER_CMD_GET_LINE_PRESCALER = 0x0000000B,
            IS_TRIGGER_CMD_SET_LINE_PRESCALER = 0x0000000C,
            IS_GET_TRIGGER_COUNTER = 0x00008000
        }


        #region "API methods"

        [DllImport(Global.IdentAPI_X64, EntryPoint = "is_ForceTrigger", CallingConvention = Global.CallingConvention)]
        private static extern int ForceTrigger_64(Int32 s32Cam);
        [DllImport(Global.IdentAPI_X86, EntryPoint = "is_ForceTrigger", CallingConvention = Global.CallingConvention)]
        private static extern int ForceTrigger_32(Int32 s32Cam);
        [DllImport(Global.IdentAPI_X64, EntryPoint = "is_SetExternalTrigger", CallingConvention = Global.CallingConvention)]
        private static extern int SetExternalTrigger_64(Int32 s32Cam, Int32 s32Mode);
        [DllImport(Global.IdentAPI_X86, EntryPoint = "is_SetExternalTrigger", CallingConvention = Global.CallingConvention)]
        private static extern int SetExternalTrigger_32(Int32 s32Cam, Int32 s32Mode);
        [DllImport(Global.IdentAPI_X64, EntryPoint = "is_Trigger", CallingConvention = Global.CallingConvention)]
        private unsafe static extern int Trigger_64(Int32 s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam);
        [DllImport(Global.IdentAPI_X86, EntryPoint = "is_Trigger", CallingConvention = Global.CallingConvention)]

        private unsafe static extern int Trigger_32(Int32 s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam);
        [DllImport(Global.IdentAPI_X64, EntryPoint = "is_SetTriggerCounter", CallingConvention = Global.CallingConvention)]
        private static extern int TriggerCounter_64(Int32 s32Cam, Int32 s32Mode);
        [DllImport(Global.IdentAPI_X86, EntryPoint = "is_SetTriggerCounter", CallingConvention = Global.CallingConvention)]
        private static extern int TriggerCounter_32(Int32 s32Cam, Int32 s32Mode);
        #endregion

        #region ''' x64-x86 function wrapper '''

        /// <summary>
        /// Returns the native result as a plain int with no Status conversion, so callers can
        /// compare it with Global.Success (0) or Global.NoSuccess (-1).
        /// </summary>
        public static int ForceTrigger(int s32Cam) {
            int statusRet = 0;
            if (System.IntPtr.Size == 8)
                statusRet = ForceTrigger_64(s32Cam);
            else
                statusRet = ForceTrigger_32(s32Cam);

            return statusRet;
        }

        /// <summary>
        /// s32Mode passes to the native call unchecked, and the native side decides whether it is
        /// valid.
        /// </summary>
        public static int SetExternalTrigger(int s32Cam, int s32Mode) {
            int statusRet = 0;
            if (IntPtr.Size == 8)
                statusRet = SetExternalTrigger_64(s32Cam, s32Mode);
            else
                statusRet = SetExternalTrigger_32(s32Cam, s32Mode);
            return statusRet;
        }

        #endregion

        #region ''' Common function wrapper '''

        /// <summary>
        /// pParam is not pinned here, so it must reference u32SizeOfParam bytes that stay fixed for
        /// the call and match the layout the command expects.
        /// </summary>
        public unsafe static Status Func(int s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam) {
            int statusRet = 0;
            if (System.IntPtr.Size == 8)
                statusRet = Trigger_64(s32CamHandle, u32Command, pParam, u32SizeOfParam);
            else
                statusRet = Trigger_32(s32CamHandle, u32Command, pParam, u32SizeOfParam);
            return InterfaceHelper.ConvertToStatusCode(statusRet);
        }
        /// <summary>
        /// Binds the native is_SetTriggerCounter entry point; s32Mode passes through and the raw
        /// int comes back unconverted.
        /// </summary>
        public static int TriggerCounter(int s32Cam, int s32Mode) {
            int statusRet = 0;
            if (System.IntPtr.Size == 8)
                statusRet = TriggerCounter_64(s32Cam, s32Mode);
            else
                statusRet = TriggerCounter_32(s32Cam, s32Mode);
            return statusRet;
        }

        #endregion
    }
}
