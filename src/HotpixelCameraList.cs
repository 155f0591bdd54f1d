using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace uEye
{
    /// <summary>
    /// Defines a class for representing a camera Hotpixel list for sensor cameras
    /// </summary>
    public class HotpixelCameraList : IBaseSubCamera
    {

        /// <summary>
        /// Private wrapper around the native is_HotPixel entry point. The exported symbol is the
        /// same in both the 32-bit and the 64-bit uEye library, and only the DLL name differs.
        /// </summary>
        private class ApiWrapper
        {
            [DllImport("ueye_api_64", EntryPoint = "is_HotPixel", CallingConvention = CallingConvention.Cdecl)]
            public static unsafe extern Int32 Hotpixel_64(Int32 s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam);
            [DllImport("ueye_api", EntryPoint = "is_HotPixel", CallingConvention = CallingConvention.Cdecl)]
            public static unsafe extern Int32 Hotpixel_32(Int32 s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam);

            /// <summary>
            /// Picks the import that matches the process bitness, because a 64-bit process cannot
            /// load the 32-bit library. IntPtr.Size is 8 in a 64-bit process and 4 otherwise.
            /// </summary>
            public static unsafe Int32 Func(Int32 s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam)
            {
                if (IntPtr.Size == 8)
                {
                    return Hotpixel_64(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                }
                else
                {
                    return Hotpixel_32(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                }
            }

            public class Types
            {
            }
            /// <summary>
            /// These values are passed straight to the native call as u32Command. They must stay
            /// identical to the API's numeric codes, so never renumber them.
            /// </summary>
            public enum Command
            {
                IS_HOTPIXEL_DISABLE_CORRECTION = 0,
                IS_HOTPIXEL_ENABLE_SENSOR_CORRECTION = 1,
                IS_HOTPIXEL_ENABLE_CAMERA_CORRECTION = 2,
                /// <summary>
                /// This value is kept only so the numbering stays complete. SetEnable never sends
                /// it and uses camera correction instead.
                /// </summary>
                IS_HOTPIXEL_ENABLE_SOFTWARE_USER_CORRECTION = 4, // Not supported, use IS_HOTPIXEL_ENABLE_CAMERA_CORRECTION
                IS_HOTPIXEL_DISABLE_SENSOR_CORRECTION = 8,

                IS_HOTPIXEL_GET_CORRECTION_MODE = 0x8000,
                IS_HOTPIXEL_GET_SUPPORTED_CORRECTION_MODES = 0x8001,

                IS_HOTPIXEL_GET_SOFTWARE_USER_LIST_EXISTS = 0x8100, // Returns > 0 if list exists
                IS_HOTPIXEL_GET_SOFTWARE_USER_LIST_NUMBER = 0x8101, // Number of user hotpixels
                IS_HOTPIXEL_GET_SOFTWARE_USER_LIST = 0x8102, // Get the whole list
                IS_HOTPIXEL_SET_SOFTWARE_USER_LIST = 0x8103, // Use given list. Existing list will be deleted.
                IS_HOTPIXEL_SAVE_SOFTWARE_USER_LIST = 0x8104, // Save user list to EEPROM
                IS_HOTPIXEL_LOAD_SOFTWARE_USER_LIST = 0x8105, // Load user list from EEPROM

                IS_HOTPIXEL_GET_CAMERA_FACTORY_LIST_EXISTS = 0x8106, // Returns > 0 if list exists
                IS_HOTPIXEL_GET_CAMERA_FACTORY_LIST_NUMBER = 0x8107, // Number of factory hotpixels
                IS_HOTPIXEL_GET_CAMERA_FACTORY_LIST = 0x8108, // Get the whole factory list

                IS_HOTPIXEL_GET_CAMERA_USER_LIST_EXISTS = 0x8109, // Returns > 0 if list exists
                IS_HOTPIXEL_GET_CAMERA_USER_LIST_NUMBER = 0x810A, // Number of camera hotpixels
                IS_HOTPIXEL_GET_CAMERA_USER_LIST = 0x810B, // Get the whole camera list
                IS_HOTPIXEL_SET_CAMERA_USER_LIST = 0x810C, // Set a list in the camera. List is deleted and replaced. Normaly only used for restore.
                IS_HOTPIXEL_GET_CAMERA_USER_LIST_MAX_NUMBER = 0x810D, // Retrieve the maximum number of possible entries in camera memory. 
                IS_HOTPIXEL_DELETE_CAMERA_USER_LIST = 0x810E, // Deletes the user list in the camera. 

                IS_HOTPIXEL_GET_MERGED_CAMERA_LIST_NUMBER = 0x810F, // Number of hotpixels, factory + user list
                IS_HOTPIXEL_GET_MERGED_CAMERA_LIST = 0x8110, // Number of hotpixels, factory + user list

                IS_HOTPIXEL_SAVE_SOFTWARE_USER_LIST_UNICODE = 0x8111, // Save user list to Unicode File
                IS_HOTPIXEL_LOAD_SOFTWARE_USER_LIST_UNICODE = 0x8112, // Load user list from Unicode File
            }

        }

        /// <summary>
        /// Creates a new HotpixelCameraList object with a reference to its parent.
        /// Do not create an instance of this class manually; always create a uEye.Camera instance first.
        /// </summary>
        /// <param name="camParent">Sets the object's Parent property to the specified value.</param>
        public HotpixelCameraList(Camera camParent) : base(camParent) { }
        /// <summary>
        /// Creates a new HotpixelCameraList object.
        /// </summary>
        internal HotpixelCameraList() { }

        /// <summary>
        /// True sends camera correction and false sends the general disable command. The native
        /// result code is cast directly to Status without conversion.
        /// </summary>
        public unsafe Defines.Status SetEnable(Boolean bEnable)
        {
            ApiWrapper.Command u32Command = bEnable? ApiWrapper.Command.IS_HOTPIXEL_ENABLE_CAMERA_CORRECTION : ApiWrapper.Command.IS_HOTPIXEL_DISABLE_CORRECTION;
            return (Defines.Status) ApiWrapper.Func(m_CameraHandle, (UInt32) u32Command,null, 0);
        }


        /// <summary>
        /// The existence query returns its answer as the native return code itself, not through
        /// pParam. A result equal to Success means the list exists, and this method always reports
        /// Success to the caller.
        /// </summary>
        public unsafe Defines.Status GetListExists(out Boolean bExist)
        {
            Int32 s32Return = 0;
            ApiWrapper.Command u32Command = ApiWrapper.Command.IS_HOTPIXEL_GET_CAMERA_USER_LIST_EXISTS;
            s32Return = ApiWrapper.Func(m_CameraHandle, (UInt32)u32Command, null, 0);
            bExist = (s32Return == (int)Defines.Status.Success)? true: false;
            return Defines.Status.Success; 
        }
        /// <summary>
        /// The count is written into s32Number through a pinned pointer. The size argument is the
        /// 4-byte size of an int, which matches what the native side writes.
        /// </summary>
        public unsafe Defines.Status GetListNumber(out Int32 s32Number)
        {
            s32Number = 0;
            ApiWrapper.Command u32Command = ApiWrapper.Command.IS_HOTPIXEL_GET_CAMERA_USER_LIST_NUMBER;
            fixed (Int32* pnNumberEntries = &s32Number)
            {
                return (Defines.Status) ApiWrapper.Func(m_CameraHandle, (UInt32)u32Command, pnNumberEntries, (UInt32) Marshal.SizeOf<int>(s32Number));
            }
        } 

        /// <summary>
        /// Gets the list of hotpixels from the camera eeprom
        /// </summary>
        /// <param name="s16List"> The list of hotpixels in the camera as a short representation
        /// The list order is (X,Y ) * NumberList
        /// </param>
        /// <returns></returns>
        public unsafe Defines.Status GetList(out Int16[] s16List)
        {
            Int32 s32Num = 0;
            s16List = null;

            // The count must be known first, because the buffer size depends on it. If the count
            // query fails, that status is passed on and the output stays null.
            var ret = GetListNumber(out s32Num);
            if (ret != Defines.Status.Success)
                return ret;

            // The native layout is one leading Int16 followed by X,Y pairs. For 3 hotpixels the
            // buffer holds 1 + 2*3 = 7 shorts, which is 14 bytes as passed below.
            s16List = new Int16[1 + (2 * s32Num)];
            fixed (Int16* ptrList = s16List)
            {
                ApiWrapper.Command u32Command = ApiWrapper.Command.IS_HOTPIXEL_GET_CAMERA_USER_LIST;
                Int32 s32Return = ApiWrapper.Func(m_CameraHandle, (UInt32)u32Command, ptrList, (UInt32)((1 + (2 * s32Num)) * 2));
                if (s32Return == (int)Defines.Status.Success)
                {
                    Int16[] s16Packed = s16List;
                    // This drops the leading element so the caller receives only the X,Y pairs.
                    // For example, 7 packed shorts become 6.
                    s16List = new Int16[s16Packed.Count() - 1];
                    Array.Copy(s16Packed, 1, s16List, 0, s16List.Count());
                }
                else
                {
                    // On any failure the output is null, so callers must check the status before
                    // using the array.
                    s16List = null;
                }
                return (Defines.Status)s32Return;
            }
        }

        /// <summary>
        /// Sets the list of hotpixels on the camera EEPROM
        /// </summary>
        /// <param name="List">The list of hotpixels to be written to the camera as a short representation
        /// The list order is (X,Y ) * NumberList
        /// </param>
        /// <returns></returns>
        public unsafe Defines.Status SetList(Int16[] List)
        {
            // This builds the packed form GetList expects, with the pair count in front. For
            // example, 6 input shorts give a count of 3 and a 7-element buffer. An odd-length
            // input leaves its last coordinate without a partner, because the integer division
            // truncates it out of the count.
            Int16[] s16List = new Int16[1 + List.Count()];
            s16List[0] = (Int16)(List.Count() / 2);
            Array.Copy(List, 0 , s16List, 1, List.Count());

            fixed (Int16* ptrList = s16List)
            {
                ApiWrapper.Command u32Command = ApiWrapper.Command.IS_HOTPIXEL_SET_CAMERA_USER_LIST;
                // The size is given in bytes, at two bytes per Int16, and it includes the leading
                // count element.
                Int32 s32Return = ApiWrapper.Func(m_CameraHandle, (UInt32)u32Command, ptrList, (UInt32)(s16List.Count() * 2));
                return (Defines.Status)s32Return;
            }
        }

        /// <summary>
        /// Sets the list of hotpixels on the camera EEPROM
        /// </summary>
        /// <param name="List">The list of hotpixels to be written to the camera as a point representation</param>
        /// <returns></returns>
        public Defines.Status SetList(Types.Point<Int16>[] List)
        {
            Defines.Status ret = Defines.Status.NoSuccess;
            if (List != null)
            {
                Int16[] s16List = new Int16[List.Count() * 2];
                int count = 0;
                foreach (Types.Point<Int16> pt in List)
                {
                    s16List[count] = pt.X;
                    count++;
                    s16List[count] = pt.Y;
                    count++;
                }
                ret = SetList(s16List);
            }
            return ret;
        }

        /// <summary>
        /// Gets the list of hotpixels from the camera eeprom
        /// </summary>
        /// <param name="List"> The list of hotpixels in the camera as a point representation</param>
        /// <returns></returns>
        public Defines.Status GetList(out Types.Point<Int16>[] List)
        {
            Defines.Status ret = Defines.Status.NoSuccess;
            List = null;
            Int16[] s16List;
            ret = GetList(out s16List);
            if (ret == Defines.Status.Success)
            {
                // The short-array overload already removed the leading element, so each
                // consecutive pair of values becomes one point.
                List = new Types.Point<Int16>[s16List.Count() / 2];
                for (int i = 0; i< List.Count(); i++)
                {
                    List[i] = new Types.Point<short>(s16List[i*2], s16List[(i*2)+1]);
                }
            }
            return ret;
        }

        /// <summary>
        /// Delete the user hotpixel list
        /// The cameras factory list will not be changed
        /// </summary>
        /// <returns></returns>
        public unsafe Defines.Status ClearList()
        {
            {
                ApiWrapper.Command u32Command = ApiWrapper.Command.IS_HOTPIXEL_DELETE_CAMERA_USER_LIST;
                return (Defines.Status)ApiWrapper.Func(m_CameraHandle, (UInt32)u32Command, null, 0);
            }
        }

        /// <summary>
        /// Gets the maximum list size of user list that can be saved to non-volatile storage
        /// </summary>
        /// <param name="s32Number">Number of entries in list</param>
        /// <returns></returns>
        public unsafe Defines.Status GetListMaxNumber(out Int32 s32Number)
        {
            ApiWrapper.Command u32Command = ApiWrapper.Command.IS_HOTPIXEL_GET_CAMERA_USER_LIST_MAX_NUMBER;
            // This writes the native result directly into the out parameter through a pinned
            // pointer. That is why the parameter needs no assignment beforehand.
            fixed (Int32* pnNumberEntries = &s32Number)
            {
                return (Defines.Status)ApiWrapper.Func(m_CameraHandle, (UInt32)u32Command, pnNumberEntries, (UInt32)Marshal.SizeOf<int>(s32Number));
            }
        }
    }
}
