/*
 * Wraps the native is_Blacklevel entry point for one camera. Func checks IntPtr.Size, calls the
 * 64-bit or 32-bit import, and passes the camera handle, a Command code, and a caller-owned
 * parameter buffer with its byte size. It then maps the raw int result to a Status through
 * InterfaceHelper.ConvertToStatusCode. Caps and Modes hold the values that go into or come out of
 * that buffer.
 */
using System;
using System.Runtime.InteropServices;

using uEye.Defines;

namespace uEye.Interface
{
    internal class Blacklevel
    {
        #region External library

        /// <summary>
        /// Both imports bind the same entry point from differently named libraries. Only the one
        /// matching the process bitness is ever called.
        /// </summary>
        [DllImport("ueye_api_64", EntryPoint = "is_Blacklevel", CallingConvention = CallingConvention.Cdecl)]
        static extern unsafe int Blacklevel_64(int s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam);

        [DllImport("ueye_api", EntryPoint = "is_Blacklevel", CallingConvention = CallingConvention.Cdecl)]
        static extern unsafe int Blacklevel_32(int s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam);

        #endregion External library

        #region Internal library

        public static unsafe Status Func(int s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam)
        {
            int e = 0;

            // IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one.
            if (IntPtr.Size == 8)
            {
                e = Blacklevel_64(s32CamHandle, u32Command, pParam, u32SizeOfParam);
            }
            else
            {
                e = Blacklevel_32(s32CamHandle, u32Command, pParam, u32SizeOfParam);
            }

            // The native int is not cast straight to Status but goes through ConvertToStatusCode.
            return InterfaceHelper.ConvertToStatusCode(e);
        }

        #endregion Internal library
        #region Internal Types

        public class Types
        {
        }

        /// <summary>
        /// Each Caps value uses its own bit, so both together read as 3.
        /// </summary>
        public enum Caps
        {
            /// <summary>
            /// Set to automatic blacklevel mode
            /// </summary>
            IS_BLACKLEVEL_CAP_SET_AUTO_BLACKLEVEL = 0x0001,
            /// <summary>
            /// Set blacklevel offset
            /// </summary>
            IS_BLACKLEVEL_CAP_SET_OFFSET = 0x0002,
        }

        public enum Command
        {
            IS_BLACKLEVEL_CMD_GET_CAPS  = 1,
            IS_BLACKLEVEL_CMD_GET_MODE_DEFAULT = 2,
            IS_BLACKLEVEL_CMD_GET_MODE  = 3,
            IS_BLACKLEVEL_CMD_SET_MODE  = 4,
            IS_BLACKLEVEL_CMD_GET_OFFSET_DEFAULT = 5,
            IS_BLACKLEVEL_CMD_GET_OFFSET_RANGE  = 6,
            IS_BLACKLEVEL_CMD_GET_OFFSET  = 7,
            IS_BLACKLEVEL_CMD_SET_OFFSET  = 8
        }

        public enum Modes
        {
            IS_AUTO_BLACKLEVEL_OFF  = 0,
            IS_AUTO_BLACKLEVEL_ON = 1
        }

        #endregion Internal Types
    }
}
