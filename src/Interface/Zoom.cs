/*
 * Forwards is_Zoom commands to the 64- or 32-bit native library chosen by IntPtr.Size, passing an
 * untyped parameter buffer and its byte size. It returns the raw int result without converting it
 * to Status. Caps holds the capability value for digital zoom, and Command lists the capability
 * query, list and value codes.
 */
using System;
using System.Runtime.InteropServices;
using uEye.Defines;

namespace uEye.Interface {
    internal class Zoom {
        public class Types { }
        public enum Caps {
            ZOOM_CAP_INVALID = 0,
            ZOOM_CAP_DIGITAL_ZOOM = 1
        }
        public enum Command {
            ZOOM_CMD_GET_CAPABILITIES = 0x00000000,
            /// <summary>
            /// NUM_LIST_ENTRIES and GET_LIST are separate codes, which lets a caller learn the
            /// entry count before sizing the list buffer.
            /// </summary>
            ZOOM_CMD_DIGITAL_GET_NUM_LIST_ENTRIES = 0x00000001,
            ZOOM_CMD_DIGITAL_GET_LIST = 0x00000002,
            ZOOM_CMD_DIGITAL_SET_VALUE = 0x00000003,
            ZOOM_CMD_DIGITAL_GET_VALUE = 0x00000004
        }

        #region ''' API methods '''

        [DllImport(Global.IdentAPI_X64, EntryPoint = "is_Zoom", CallingConvention = Global.CallingConvention)]
        private unsafe static extern int Func_64(Int32 s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam);

        [DllImport(Global.IdentAPI_X86, EntryPoint = "is_Zoom", CallingConvention = Global.CallingConvention)]
        private unsafe static extern int Func_32(Int32 s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam);
        #endregion

        #region '''     Common function wrapper    '''

        /// <summary>
        /// The command and size are forwarded unchanged, and nothing here checks that
        /// u32SizeOfParam matches the buffer pParam points to.
        /// </summary>
        public unsafe static int Func(int s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam) {
            if (System.IntPtr.Size == 8)
                return Func_64(s32CamHandle, u32Command, pParam, u32SizeOfParam);
            else
                return Func_32(s32CamHandle, u32Command, pParam, u32SizeOfParam);
        }
        #endregion

    }
}
