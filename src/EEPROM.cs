using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;

namespace uEye
{
    /// <summary>
    /// The 64 Kbit (8 KByte) EEPROM included in the sensor head can be utilized by an application in any way. The uEye API does not need the memory. 
    /// </summary>
    [Obsolete("Class is deprecated, use PersistentMemory instead.", false)]
    public class EEPROM : IBaseSubCamera
    {
        /// <summary>
        /// Constructor.
        /// For internal use only, please do not instantiate this class.
        /// </summary>
        /// <param name="camParent"></param>
        public EEPROM(Camera camParent)
            : base(camParent)
        {
        }

        /// <summary>
        /// Constructor.
        /// For internal use only, please do not instantiate this class.
        /// </summary>
        internal EEPROM()
        {
        }

        /// <summary>
        /// Writes binary data to the camera's EEPROM.
        /// Address range: 0-63.
        /// </summary>
        /// <param name="s32Addr">Start address to which the data should be written.</param>
        /// <param name="data"></param>
        /// <returns></returns>
        public Defines.Status Write(Int32 s32Addr, byte[] data)
        {
            Int32 functionCallStatus = 0;

            // The whole array is written starting at s32Addr. The native call alone decides
            // whether the range fits.
            functionCallStatus = ApiWrapper.WriteEEPROM(m_CameraHandle, s32Addr, data);

            return (Defines.Status)functionCallStatus;
        }

        /// <summary>
        /// Writes binary data to the camera's EEPROM.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public Defines.Status Write(byte[] data)
        {
            // Writing always starts at address 0.
            return Write(0, data);
        }

        /// <summary>
        /// Reads binary data from the camera's EEPROM.
        /// Address range: 0-63.
        /// </summary>
        /// <param name="s32Addr"></param>
        /// <param name="data"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        public Defines.Status Read(Int32 s32Addr, out byte[] data, Int32 len)
        {
            Int32 functionCallStatus = 0;

            // A fresh array of len bytes is allocated on every call. A negative len throws before
            // the native read.
            data = new byte[len];

            // Status is the native return value cast directly to Defines.Status. No check is made
            // here.
            functionCallStatus = ApiWrapper.ReadEEPROM(m_CameraHandle, s32Addr, ref data);

            return (Defines.Status)functionCallStatus;
        }

        /// <summary>
        /// Reads binary data from the camera's EEPROM.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        public Defines.Status Read(out byte[] data, Int32 len)
        {
            // Reading always starts at address 0.
            return Read(0, out data, len);
        }

        /// <summary>
        /// Writes a string to the camera's EEPROM.
        /// Address range: 0-63.
        /// </summary>
        /// <param name="s32Adr"></param>
        /// <param name="strData"></param>
        /// <returns></returns>
        public Defines.Status Write(Int32 s32Adr, string strData)
        {
            Int32 functionCallStatus = 0;

            // The string is encoded in the system default code page and followed by two zero
            // bytes. Read(out string) relies on these zeros to find the end of the text.
            functionCallStatus = ApiWrapper.WriteEEPROM(m_CameraHandle, s32Adr, strData);

            return (Defines.Status)functionCallStatus;
        }

        /// <summary>
        /// Writes a string to the camera's EEPROM. Address range: 0-63.
        /// </summary>
        /// <param name="strData"></param>
        /// <returns></returns>
        public Defines.Status Write(string strData)
        {
            // Writing always starts at address 0.
            return Write(0, strData);
        }

        /// <summary>
        /// Reads a string from the camera's EEPROM.
        /// Address range: 0-63.
        /// </summary>
        /// <param name="s32Adr"></param>
        /// <param name="strData"></param>
        /// <returns></returns>
        public Defines.Status Read(Int32 s32Adr, out string strData)
        {
            Int32 functionCallStatus = 0;

            // On a failed native read, strData comes back empty rather than null.
            functionCallStatus = ApiWrapper.ReadEEPROM(m_CameraHandle, s32Adr, out strData);

            return (Defines.Status)functionCallStatus;
        }

        /// <summary>
        /// Reads a string from the camera's EEPROM.
        /// Address range: 0-63.
        /// </summary>
        /// <param name="strData"></param>
        /// <returns></returns>
        public Defines.Status Read(out string strData)
        {
            // Reading starts at address 0, so it covers the full 64-address range.
            return Read(0, out strData);
        }

        /// <summary>
        /// This class is for accessing the unmanaged methods.
        /// </summary>
        private class ApiWrapper
        {
            #region API Functions Interface

            /// <summary>
            /// The 64-bit library is picked at run time by the pointer size. Only one of the two
            /// libraries has to be present for the current process.
            /// </summary>
            [DllImport("ueye_api_64.dll", EntryPoint = "is_WriteEEPROM")]
            public static unsafe extern Int32 WriteEEPROM_64(Int32 s32CamHandle, Int32 s32Addr, byte* pData, Int32 s32Count);

            /// <summary>
            /// This method writes to the EEPROM.
            /// Writing to the top of the memory area overwrites the setting memory.
            /// Writing to the set-up area may thus result in destroying settings.
            /// </summary>
            /// <param name="s32CamHandle">Camera handle.</param>
            /// <param name="s32Addr">Address</param>
            /// <param name="pData">Pointer to the data buffer.</param>
            /// <param name="s32Count"></param>
            /// <returns></returns>
            [DllImport("ueye_api.dll", EntryPoint = "is_WriteEEPROM", CallingConvention = CallingConvention.Cdecl)]
            public static unsafe extern Int32 WriteEEPROM_32(Int32 s32CamHandle, Int32 s32Addr, byte* pData, Int32 s32Count);


            [DllImport("ueye_api_64.dll", EntryPoint = "is_ReadEEPROM")]
            public static unsafe extern Int32 ReadEEPROM_64(Int32 s32CamHandle, Int32 s32Addr, byte* pData, Int32 s32Count);

            /// <summary>
            /// This method reads data from the EEPROM.
            /// </summary>
            /// <param name="s32CamHandle">Camera handle.</param>
            /// <param name="s32Addr">Start address</param>
            /// <param name="pData">Pointer to the buffer for the data.</param>
            /// <param name="s32Count"></param>
            /// <returns></returns>
            [DllImport("ueye_api.dll", EntryPoint = "is_ReadEEPROM", CallingConvention = CallingConvention.Cdecl)]
            public static unsafe extern Int32 ReadEEPROM_32(Int32 s32CamHandle, Int32 s32Addr, byte* pData, Int32 s32Count);

            #endregion


            public static unsafe Int32 WriteEEPROM(Int32 s32CamHandle, Int32 s32Addr, string strData)
            {
                // The buffer holds the encoded text plus two trailing zero bytes. "ABC" in a
                // single-byte code page gives 5 bytes. The native count is this full length, so
                // two bytes past the text are always written.
                byte[] strDataB = new byte[Enumerable.Count(Encoding.Default.GetBytes(strData)) + 2];

                // Only the encoded text is copied. The last two slots stay free for the
                // terminator.
                Buffer.BlockCopy(Encoding.Default.GetBytes(strData), 0, strDataB, 0, strDataB.Length - 2);

                strDataB[(strDataB.Length - 1)] = 0;
                strDataB[(strDataB.Length - 2)] = 0;

                // Pinning keeps the array fixed in memory while the native code holds the pointer.
                // Taking element 0 throws on an empty array.
                fixed (byte* p = &strDataB[0])
                {
                    // An 8-byte IntPtr means a 64-bit process, so the 64-bit library is called. A
                    // 4-byte IntPtr picks the 32-bit library. Both exports use the same entry
                    // point name.
                    if (4 < IntPtr.Size)
                    {
                        return WriteEEPROM_64(s32CamHandle, s32Addr, p, strDataB.Length);
                    }
                    else
                    {
                        return WriteEEPROM_32(s32CamHandle, s32Addr, p, strDataB.Length);
                    }
                }
            }

            public static unsafe Int32 WriteEEPROM(Int32 s32CamHandle, Int32 s32Addr, byte[] data)
            {
                // An empty array throws here before any native call, and a null array fails the
                // same way.
                fixed (byte* PData = &data[0])
                {
                    if (4 < IntPtr.Size)
                    {
                        return WriteEEPROM_64(s32CamHandle, s32Addr, PData, data.Length);
                    }
                    else
                    {
                        return WriteEEPROM_32(s32CamHandle, s32Addr, PData, data.Length);
                    }
                }
            }

            public static unsafe Int32 ReadEEPROM(Int32 s32CamHandle, Int32 s32Addr, ref byte[] data)
            {
                Int32 functionCallStatus = 0;
                // The read length is the length of the array passed in. Read(s32Addr, out data,
                // len) sets this through the array it allocates.
                Int32 s32Count = Enumerable.Count(data);

                // Element 0 is pinned, so len 0 throws here instead of doing an empty read.
                fixed (byte* pData = &data[0])
                {
                    if (4 < IntPtr.Size)
                    {
                        functionCallStatus = ReadEEPROM_64(s32CamHandle, s32Addr, pData, s32Count);
                    }
                    else
                    {
                        functionCallStatus = ReadEEPROM_32(s32CamHandle, s32Addr, pData, s32Count);
                    }
                }

                return functionCallStatus;
            }

            /// <summary>
            /// Reads from s32Addr up to address 63 in one call and keeps the text before the first
            /// zero byte. The string is empty when the call fails, and -1 is returned without a
            /// native call when s32Addr is 64 or above.
            /// </summary>
            public static unsafe Int32 ReadEEPROM(Int32 s32CamHandle, Int32 s32Addr, out string strData)
            {
                strData = "";

                // The buffer runs from the start address to the end of the 64-address range. For
                // example, s32Addr 60 gives a length of 4, and s32Addr 0 gives 64.
                Int32 len = (64 - s32Addr);
                if (len < 1)
                    return -1;

                byte[] bytBuffer = new byte[len];
                Int32 FunctionCallStatus = 0;

                fixed (byte* bytBufferPtr = &bytBuffer[0])
                {
                    if (4 < IntPtr.Size)
                    {
                        FunctionCallStatus = ReadEEPROM_64(s32CamHandle, s32Addr, bytBufferPtr, len);
                    }
                    else
                    {
                        FunctionCallStatus = ReadEEPROM_32(s32CamHandle, s32Addr, bytBufferPtr, len);
                    }
                }

                // The buffer is decoded only on success, so a failed read leaves strData empty.
                if (FunctionCallStatus == 0)
                {
                    strData = Encoding.Default.GetString(bytBuffer);

                    // The text stops at the first zero byte. If there is no zero byte, the whole
                    // buffer is kept, including anything after the stored text.
                    int n = strData.IndexOf('\0');
                    if (n >= 0)
                    {
                        strData = strData.Substring(0, n);
                    }
                }

                return FunctionCallStatus;
            }

            public class Types
            {
            }
        }
    }
}
