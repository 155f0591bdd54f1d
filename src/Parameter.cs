using System;
using System.Runtime.InteropServices;
using System.Text;
using uEye.Defines;
using uEye.Interface;

namespace uEye
{
    /// <summary>
    /// Provides the methods to save and load parameter sets
    /// </summary>
    public class Parameter : IBaseSubCamera
    {
        public Parameter(Camera parent)
            : base(parent)
        {
        }

        internal Parameter()
        { }

        /// <summary>
        ///  Load the current parameter set from a file. After the file is opened with this function a settings_name.ini file has to be exist in the folder.
        /// </summary>
        /// <param name="strFilename">Name of the file to load the parameters from. If the file is stored in the application path, it is sufficient to specify the filename without a path.</param>
        /// <returns>Status Code</returns>
        public Status Load(string strFilename)
        {
            int s32Ret = 0;
            uint u32Mode = (uint)ApiWrapper.Command.IS_PARAMETERSET_CMD_LOAD_FILE;
            byte[] buffer = new byte[255];
            // The string is encoded with a trailing NUL so the native side gets a terminated C
            // string. The 255-byte array allocated above is replaced and never used.
            buffer = Global.PreferredEncoding.GetBytes(strFilename + "\0");

            // An empty name makes the call with a null pointer instead of a file name. A null name
            // throws before this point, on the concatenation above.
            if (strFilename.Length > 0)
            {
                unsafe
                {
                    fixed (byte* pBuffer = &buffer[0])
                    {
                        s32Ret = ApiWrapper.ParameterSet(m_CameraHandle,
                            u32Mode, pBuffer, 0);
                    }
                }
            }
            else
            {
                unsafe
                {
                    s32Ret = ApiWrapper.ParameterSet(m_CameraHandle,
                        u32Mode, null, 0);
                }
            }
            return (Status)s32Ret;
        }

        /// <summary>
        ///  Save the current parameter set to a file. 
        /// </summary>
        /// <param name="strFilename">Name of the file to save the parameters to. If the file is stored in the application path, it is sufficient to specify the filename without a path.</param>
        /// <returns>Status Code</returns>
        public Status Save(string strFilename)
        {
            int s32Ret = 0;
            uint u32Mode = (uint)ApiWrapper.Command.IS_PARAMETERSET_CMD_SAVE_FILE;
            
            char[] buffer = new char[255];
            // The file name is passed as UTF-16 chars with a terminating NUL, unlike Load, which
            // passes encoded bytes.
            buffer = (strFilename + "\0").ToCharArray();

            // An empty name means a null pointer is passed. Indexing buffer[0] of an empty array
            // would throw, so that case cannot reach the fixed statement.
            if (strFilename.Length > 0)
            {
                unsafe
                {
                    fixed (char* pBuffer = &buffer[0])
                    {
                        s32Ret = ApiWrapper.ParameterSet(m_CameraHandle,
                            u32Mode, pBuffer, 0);
                    }
                }
            }
            else
            {
                unsafe
                {
                    s32Ret = ApiWrapper.ParameterSet(m_CameraHandle,
                        u32Mode, null, 0);
                }
            }
            return (Status)s32Ret;
        }
        
        /// <summary>
        /// Load the current parameter set from EEPROM. The parameter set last saved to EEPROM will be loaded.
        /// </summary>
        /// <returns>Status Code</returns>
        public Status Load()
        {
            uint u32Mode = (uint)ApiWrapper.Command.IS_PARAMETERSET_CMD_LOAD_EEPROM;

            unsafe
            {
                return (Status)ApiWrapper.ParameterSet(m_CameraHandle,
                    u32Mode, null, 0);
            }
        }

        /// <summary>
        /// Save the current parameter set to EEPROM, so that it is loaded when the camera is started the next time.
        /// </summary>
        /// <returns>Status Code</returns>
        public Status Save()
        {
            uint u32Mode = (uint)ApiWrapper.Command.IS_PARAMETERSET_CMD_SAVE_EEPROM;

            unsafe
            {
                return (Status)ApiWrapper.ParameterSet(m_CameraHandle,
                    u32Mode, null, 0);
            }
        }

        /// <summary>
        /// Load to working memory the current parameter set saved in the camera. The active parameter set will be deleted
        /// </summary>
        /// <returns>Status Code</returns>
        public Status Clear()
        {
            uint u32Mode = (uint)ApiWrapper.Command.IS_PARAMETERSET_CMD_ERASE_HW_PARAMETERSET;

            unsafe
            {
                return (Status)ApiWrapper.ParameterSet(m_CameraHandle,
                    u32Mode, null, 0);
            }
        }

        /// <summary>
        /// Query, if the loadable parameter set is available
        /// </summary>
        /// <param name="supported">Output if this feature is supported</param>
        /// <returns>Status Code</returns>
        public Status GetSupported(out bool supported)
        {
            Status suc = Status.Success;

            uint u32Mode = (uint)ApiWrapper.Command.IS_PARAMETERSET_CMD_GET_HW_PARAMETERSET_AVAILABLE;

            uint u32Param = 0;
            // The size of the output value is sent with the command so the driver knows how many
            // bytes it may write.
            uint paramsize = (uint)Marshal.SizeOf(u32Param);

            unsafe
            {
                suc = (Status)ApiWrapper.ParameterSet(m_CameraHandle,
                    u32Mode, &u32Param, paramsize);
            }

            // Reported as supported only when the call succeeded and the driver wrote exactly 1. A
            // failed call always yields false.
            supported = (suc == Status.Success) && (u32Param == 1);

            return suc;
        }

        /// <summary>
        /// Get the number of supported parameter sets
        /// </summary>
        /// <param name="num">Output of the number</param>
        /// <returns>Status Code</returns>
        public Status GetNumSupported(out uint num)
        {
            Status suc = Status.Success;

            uint u32Mode = (uint)ApiWrapper.Command.IS_PARAMETERSET_CMD_GET_NUMBER_SUPPORTED;

            uint u32Param = 0;
            uint paramsize = (uint)Marshal.SizeOf(u32Param);

            unsafe
            {
                suc = (Status)ApiWrapper.ParameterSet(m_CameraHandle,
                    u32Mode, &u32Param, paramsize);
            }

            // If the call fails, the count is forced to 0 rather than left as whatever the driver
            // may have written.
            num =((suc == Status.Success)) ? u32Param : 0;

            return suc;
        }

        public Status ResetToDefault()
        {
            return (Status)ApiWrapper.ResetToDefault(m_CameraHandle);
        }

        /// <summary>
        /// Returns if this feature is supported
        /// </summary>
        public bool Supported
        {
            // Any failure status from GetSupported is dropped here, and reads as false.
            get
            {
                bool sup;
                GetSupported(out sup);
                return sup;
            }
        }


        /// <summary>
        /// This wrapper class calls the unsafe API functions from the uEye DLL
        /// </summary>
        private class ApiWrapper
        {
            #region Unsafe Function Calls

            [DllImport("ueye_api_64", EntryPoint = "is_ParameterSet", CallingConvention = CallingConvention.Cdecl)]
            static extern unsafe int ParameterSet_64(int s32CamHandle, uint u32Command,
                void* pParam, uint u32SizeOfParam);

            [DllImport("ueye_api", EntryPoint = "is_ParameterSet", CallingConvention = CallingConvention.Cdecl)]
            static extern unsafe int ParameterSet_32(int s32CamHandle, uint u32Command,
                void* pParam, uint u32SizeOfParam);

            [DllImport("ueye_api_64", EntryPoint = "is_ResetToDefault", CallingConvention = CallingConvention.Cdecl)]
            static extern int ResetToDefault_64(int s32CamHandle);

            [DllImport("ueye_api", EntryPoint = "is_ResetToDefault", CallingConvention = CallingConvention.Cdecl)]
            static extern int ResetToDefault_32(int s32CamHandle);

            #endregion

            public static unsafe int ParameterSet(int s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam)
            {
                // A pointer size of 8 selects the 64-bit native library, and any other size
                // selects the 32-bit one.
                if (IntPtr.Size == 8)
                {
                    return ParameterSet_64(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                }
                else
                {
                    return ParameterSet_32(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                }
            }

            public static int ResetToDefault(int s32CamHandle)
            {
                if (IntPtr.Size == 8)
                {
                    return ResetToDefault_64(s32CamHandle);
                }
                else
                {
                    return ResetToDefault_32(s32CamHandle);
                }
            }

            /// <summary>
            /// Holds specified constants
            /// </summary>
            public class Types
            {
            }

            /// <summary>
            /// Parameter module related constants
            /// </summary>
            public enum Command : int
            {
                /// <summary>
                /// Loads the parameter set from camera EEPROM. An active, loaded parameter set is deleted. Finally, the parameter set stored in the camera EEPROM is loaded and then applied to the hardware.
                /// </summary>
                IS_PARAMETERSET_CMD_LOAD_EEPROM = 1,


                /// <summary>
                /// Opens the specified parameter set file. To use this option you have to specify the name of the parameter set file as second parameter. Finally, the parameter set stored in the camera file is loaded and then applied to the hardware.
                /// </summary>
                IS_PARAMETERSET_CMD_LOAD_FILE = 2,


                /// <summary>
                /// Saves the corrent parameter set to the camera EEPROM from the camera working memory.
                /// </summary>
                IS_PARAMETERSET_CMD_SAVE_EEPROM = 3,


                /// <summary>
                /// Saves the current parameter set to a file. To use this option you have to specify the name for the parameter set file as second parameter. 
                /// </summary>
                IS_PARAMETERSET_CMD_SAVE_FILE = 4,


                /// <summary>
                /// Sets the number of the available parameter sets in pcParam.
                /// </summary>
                IS_PARAMETERSET_CMD_GET_NUMBER_SUPPORTED = 5,


                /// <summary>
                /// Indicates whether an alternative parameter set is available in the EEPROM. The call sets pcParam to TRUE if a parameter set is available.
                /// </summary>
                IS_PARAMETERSET_CMD_GET_HW_PARAMETERSET_AVAILABLE = 6,


                /// <summary>
                /// Erases the parameter set in the EEPROM. Sometimes also known as Factory Reset. 
                /// </summary>
                IS_PARAMETERSET_CMD_ERASE_HW_PARAMETERSET = 7,

            }

        }
    }
}
