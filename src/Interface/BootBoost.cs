/*
 * Calls the native is_BootBoost function through Func. Func picks the 64-bit or 32-bit import by
 * process pointer size and converts the returned int to a Status with
 * InterfaceHelper.ConvertToStatusCode. Callers supply a camera handle, one of the Command codes, a
 * parameter pointer and its byte size. Types is empty, so no parameter structures are declared
 * here.
 */
using System;
using System.Runtime.InteropServices;
using uEye.Defines;

namespace uEye.Interface
{
    internal class BootBoost
    {
        #region External library

        [DllImport("ueye_api_64", EntryPoint = "is_BootBoost", CallingConvention = CallingConvention.Cdecl)]
        static extern unsafe int BootBoost_64(int s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam);

        [DllImport("ueye_api", EntryPoint = "is_BootBoost", CallingConvention = CallingConvention.Cdecl)]
        static extern unsafe int BootBoost_32(int s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam);

        #endregion External library

        #region Internal library

        public static unsafe Status Func(int s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam)
        {
            // Both branches overwrite e, so its starting value of 0 is never returned.
            int e = 0;

            if (IntPtr.Size == 8)
            {
                e = BootBoost_64(s32CamHandle, u32Command, pParam, u32SizeOfParam);
            }
            else
            {
                e = BootBoost_32(s32CamHandle, u32Command, pParam, u32SizeOfParam);
            }

            return InterfaceHelper.ConvertToStatusCode(e);
        }

        #endregion Internal library


        #region Internal Types

        public class Types
        {
        }

        /// <summary>
        /// These codes go to the native call unchanged as u32Command. They are not sequential, so
        /// any added entry must use the exact native value rather than continue a numbering.
        /// </summary>
        public enum Command
        {
            IS_BOOTBOOST_CMD_ENABLE = 0x00010001,
            IS_BOOTBOOST_CMD_DISABLE = 0x00010011,
            IS_BOOTBOOST_CMD_GET_ENABLED = 0x20010021,
            IS_BOOTBOOST_CMD_ADD_ID = 0x10100001,
            IS_BOOTBOOST_CMD_SET_IDLIST = 0x10100005,
            IS_BOOTBOOST_CMD_REMOVE_ID = 0x10100011,
            IS_BOOTBOOST_CMD_CLEAR_IDLIST = 0x00100015,
            IS_BOOTBOOST_CMD_GET_IDLIST = 0x30100021,
            IS_BOOTBOOST_CMD_GET_IDLIST_SIZE = 0x20100022,
            IS_BOOTBOOST_CMD_ENABLE_AND_WAIT = 0x00010101,
            IS_BOOTBOOST_CMD_DISABLE_AND_WAIT = 0x00010111,
            IS_BOOTBOOST_CMD_WAIT = 0x00010100
        }

        #endregion Internal Types
    }
}
