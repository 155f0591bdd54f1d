using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using uEye.Defines;
using uEye.Interface;

namespace uEye.Configuration
{
    /// <summary>
    /// Controls the driver's boot boost feature and its list of camera IDs. Every call goes to one
    /// native entry point with handle 0, a command code, and an optional parameter buffer.
    /// </summary>
    static public class BootBoost
    {
        #region Commands

        private const UInt32 CommandEnable = 0x00010001;
        private const UInt32 CommandDisable = 0x00010011;
        private const UInt32 CommandEnableWithTimeout = 0x00010101;
        private const UInt32 CommandDisableWithTimeout = 0x00010111;
        private const UInt32 CommandWait = 0x00010100;
        private const UInt32 CommandGetEnabled = 0x20010021;
        private const UInt32 CommandAddId = 0x10100001;
        private const UInt32 CommandRemoveId = 0x10100011;
        private const UInt32 CommandSetIdList = 0x10100005;
        private const UInt32 CommandGetIdListSize = 0x20100022;
        private const UInt32 CommandGetIdList = 0x30100021;
        private const UInt32 CommandClearIdList = 0x00100015;

        #endregion

        #region Global

        /// <summary>
        /// Switching the initialization Boost (Enable / Disable)
        /// </summary>
        /// <param name="bEnable"></param>
        /// <returns></returns>
        unsafe static public Status SetEnable(bool bEnable)
        {
            UInt32 command;
            Status ret = Status.Success;

            if(bEnable)
            {
                command = CommandEnable;
            }
            else
            {
                command = CommandDisable;
            }

            // Enable and disable take no parameter, so a null pointer and size 0 are passed.
            ret = uEye.Interface.BootBoost.Func(0, command, null, 0);
            return ret;
        }

        /// <summary>
        /// Switching the initialization Boost (Enable / Disable)
        /// </summary>
        /// <param name="enable"></param>
        /// <param name="timeout">Function returns after a period of time in milliseconds.</param>
        /// <returns></returns>
        unsafe static public Status SetEnable(bool enable, uint timeout)
        {
            var command = (enable) ? CommandEnableWithTimeout : CommandDisableWithTimeout;
            // The timeout is passed by address as a 4-byte value.
            uint size = (uint)Marshal.SizeOf(timeout);

            var retVal = uEye.Interface.BootBoost.Func(0, command, &timeout, size);

            return retVal;
        }

        /// <summary>
        /// Waits for all cameras reinitialized by boost functionality.
        /// </summary>
        /// <returns></returns>
        unsafe static public Status Wait()
        {
            // Without a timeout the wait command is sent with no parameter.
            Status retStatus = uEye.Interface.BootBoost.Func(0, CommandWait, null, 0);
            return retStatus;
        }

        /// <summary>
        /// Waits for all cameras reinitialized by boost functionality.
        /// </summary>
        /// <param name="timeout">Function returns after a period of time in seconds.</param>
        /// <returns></returns>
        unsafe static public Status Wait(uint timeout)
        {
            uint size = (uint)Marshal.SizeOf(timeout);
            return uEye.Interface.BootBoost.Func(0, CommandWait, &timeout, size);
        }

        /// <summary>
        /// Returns the current setting of the boot boost function.
        /// </summary>
        /// <param name="enable"></param>
        /// <returns></returns>
        unsafe static public Status GetEnable(out bool enable)
        {
            Status retVal = Status.Success;
            int tmp = 0;

            // tmp receives the driver's setting. The setting counts as enabled only if the call
            // succeeded and tmp is nonzero.
            retVal = uEye.Interface.BootBoost.Func(0, CommandGetEnabled, &tmp, (uint)Marshal.SizeOf(tmp));

            // enable is false on any failure, so false alone does not show whether the call
            // failed.
            enable = ((int)retVal == (int)Status.Success && tmp != 0) ? true : false;

            return retVal;
        }

        /// <summary>
        /// Switches the boot boost function.
        /// </summary>
        static public bool Enabled
        {
            // The getter and setter drop the status code. A failed read appears as false, and a
            // failed write is silent.
            get
            {
                bool enable;
                GetEnable(out enable);
                return enable;
            }
            set
            {
                SetEnable(value);
            }
        }

        #endregion

        #region Individual camera management list

        /// <summary>
        /// Add a camera ID to the camera management list.
        /// </summary>
        /// <param name="u32Id"></param>
        /// <returns></returns>
        unsafe static public Status AddId(uint u32Id)
        {
            // Camera IDs travel as one byte. Convert.ToByte throws OverflowException for IDs above
            // 255.
            byte s8id = System.Convert.ToByte(u32Id);

            return uEye.Interface.BootBoost.Func(0, CommandAddId, &s8id, (uint)Marshal.SizeOf(s8id));
        }

        /// <summary>
        /// Removes a camera ID from the camera management list.
        /// </summary>
        /// <param name="u32Id"></param>
        /// <returns></returns>
        unsafe static public Status RemoveId(uint u32Id)
        {
            byte s8id = System.Convert.ToByte(u32Id);

            return uEye.Interface.BootBoost.Func(0, CommandRemoveId, &s8id, (uint)Marshal.SizeOf(s8id));
        }

        /// <summary>
        /// Overwrites the camera management list with the specified uEye camera IDs.
        /// </summary>
        /// <param name="IdList"></param>
        /// <returns></returns>
        static public Status SetIdList(List<int> IdList)
        {
            return SetIdList(IdList.ToArray());
        }

        /// <summary>
        /// Overwrites the camera management list with the specified uEye camera IDs.
        /// </summary>
        /// <param name="IdList"></param>
        /// <returns></returns>
        unsafe static public Status SetIdList(int[] IdList)
        {
            Status retStatus = Status.Success;

            // The buffer is a 4-byte count followed by one byte per ID. Example: 3 IDs need 4 + 3
            // = 7 bytes. Marshal.SizeOf of the int count is 4.
            UInt32 listSize = System.Convert.ToUInt32(Marshal.SizeOf(IdList.Count()) + IdList.Count());

            IntPtr idList_ptr = Marshal.AllocHGlobal((int)listSize);

            try
            {
                // The count is written in native byte order at offset 0, and the IDs start at
                // offset 4.
                Marshal.WriteInt32(idList_ptr, IdList.Count());

                for (int i = 0; i < IdList.Count(); i++)
                {
                    // Each ID is narrowed to a byte. A value outside 0 to 255 throws here, and the
                    // finally block still frees the buffer.
                    Marshal.WriteByte(idList_ptr, 4 + i, System.Convert.ToByte(IdList[i]));
                }

                retStatus = uEye.Interface.BootBoost.Func(0, CommandSetIdList, idList_ptr.ToPointer(), listSize);
            }
            finally
            {
                // The native buffer is always freed, including when conversion or the call throws.
                Marshal.FreeHGlobal(idList_ptr);
            }
            return retStatus;
        }

        /// <summary>
        /// Returns the uEye camera IDs of the management list.
        /// </summary>
        /// <param name="IdList"></param>
        /// <returns></returns>
        static public Status GetIdList(out List<int> IdList)
        {
            // IdList stays null on failure or when the list is empty. An empty list on success is
            // null, not an empty List.
            IdList = null;
            int[] tmp;

            Status retStatus = GetIdList(out tmp);

            if (retStatus == Status.Success && tmp != null)
            {
                IdList = new List<int>();
                IdList.InsertRange(0, tmp);
            }

            return retStatus;
        }

        /// <summary>
        /// Returns the uEye camera IDs of the management list.
        /// </summary>
        /// <param name="IdList"></param>
        /// <returns></returns>
        unsafe static public Status GetIdList(out int[] IdList)
        {
            Status retStatus = Status.Success;
            uint camCount = 0;
            IdList = null;


            // The size is asked for first so the buffer for the IDs can be sized exactly.
            retStatus = uEye.Interface.BootBoost.Func(0, CommandGetIdListSize, &camCount, (uint)Marshal.SizeOf(camCount));

            // An empty list skips the second call and returns Success with IdList null.
            if ((retStatus == Status.Success) && (camCount != 0))
            {
                uint idList_size = 0;
                // Same layout as SetIdList: a 4-byte count, then one byte per ID. Example: 5 IDs
                // need 9 bytes.
                idList_size = 4 + camCount;

                IntPtr idList_ptr = Marshal.AllocHGlobal((int)idList_size);

                // The capacity is written into the header before the call. The driver reports the
                // actual count in the same place.
                Marshal.WriteInt32(idList_ptr, (int)camCount);

                try
                {
                    retStatus = uEye.Interface.BootBoost.Func(0, CommandGetIdList, idList_ptr.ToPointer(), idList_size);

                    // The count is read back even if the call failed. If it is larger than the
                    // capacity written above, the reads run past the allocated buffer.
                    int retCamCount = Marshal.ReadInt32(idList_ptr, 0);

                    IdList = new int[retCamCount];

                    for (int i = 0; i < retCamCount; i++)
                    {
                        // Each byte is read as an unsigned value from 0 to 255.
                        IdList[i] = System.Convert.ToInt32(Marshal.ReadByte(idList_ptr, (4 + i)).ToString());
                    }
                }
                finally
                {
                    Marshal.FreeHGlobal(idList_ptr);
                }
            }
            return retStatus;
        }

        /// <summary>
        /// Clears the entire uEye camera management list.
        /// </summary>
        /// <returns></returns>
        unsafe static public Status ClearIdList()
        {
            // Clearing takes no parameter, so a null pointer and size 0 are passed.
            return uEye.Interface.BootBoost.Func(0, CommandClearIdList, null, 0);
        }

        #endregion
    }
}
