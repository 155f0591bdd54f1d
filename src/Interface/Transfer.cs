/*
 * Forwards is_Transfer calls to the 64- or 32-bit native library chosen by IntPtr.Size, passing a
 * command code, an untyped parameter buffer and its byte size. Unlike the auto-parameter wrapper,
 * it returns the raw int result without converting it to Status. Target holds the two image
 * destination values used with the destination commands.
 */
using System;
using System.Runtime.InteropServices;
using uEye.Defines;


namespace uEye.Interface {
    internal class Transfer {
        public class Types { }
        public enum Target {
            IS_TRANSFER_DESTINATION_DEVICE_MEMORY = 1,
            IS_TRANSFER_DESTINATION_USER_MEMORY = 2
        }
        public enum Command {
            TRANSFER_CMD_SET_IMAGE_DESTINATION = 5000,
            TRANSFER_CMD_GET_IMAGE_DESTINATION = 5001,
            TRANSFER_CMD_GET_IMAGE_DESTINATION_CAPABILITIES = 5002
        }


        #region "API methods"

        [DllImport(Global.IdentAPI_X64, EntryPoint = "is_Transfer", CallingConvention = Global.CallingConvention)]
        private unsafe static extern int Transfer_64(Int32 s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam);
        [DllImport(Global.IdentAPI_X86, EntryPoint = "is_Transfer", CallingConvention = Global.CallingConvention)]
        private unsafe static extern int Transfer_32(Int32 s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam);

        #endregion

        #region ''' Common function wrapper '''

        /// <summary>
        /// pParam must point to at least u32SizeOfParam bytes laid out as the command expects, and
        /// the caller must keep it fixed for the call.
        /// </summary>
        public unsafe static int Func(int s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam) {
            if (System.IntPtr.Size == 8)
                return Transfer_64(s32CamHandle, u32Command, pParam, u32SizeOfParam);
            else
                return Transfer_32(s32CamHandle, u32Command, pParam, u32SizeOfParam);
        }
        #endregion
    }
}
