using System;
using System.Runtime.InteropServices;
using System.Text;

namespace uEye
{
    /// <summary>
    /// Summary description for SizeImageFormat.
    /// </summary>
    public class SizeImageFormat : IBaseSubCamera
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SizeImageFormat"/> class.
        /// </summary>
        /// <param name="camParent">The cam parent.</param>
        public SizeImageFormat(Camera camParent)
            : base(camParent)
        {
        }

        /// <summary>
        /// Prevents a default instance of the <see cref="SizeImageFormat"/> class from being created.
        /// </summary>
        internal SizeImageFormat()
        {
        }

        #region Methods

        /// <summary>
        /// Selects an image format by changing AOI, subsampling or binning.
        /// The image format ID has to be contained in the list of available image formats
        /// that can be acquired by using GetList().
        /// Furthermore, the image is set to the full sensor size.
        /// </summary>
        /// <param name="s32Format">The format id.</param>
        /// <returns></returns>
        public unsafe Defines.Status Set(Int32 s32Format)
        {
            uint uiCommand = (uint)ApiWrapper.Command.IMGFRMT_CMD_SET_FORMAT;
            // The driver is told the parameter size so it can check it against the command; for a
            // format ID this is 4 bytes.
            uint SizeOfParam = (uint)Marshal.SizeOf(s32Format);

            // The argument lives on the stack, so its address can be passed without pinning.
            return (Defines.Status)(ApiWrapper.ImageFormat(m_CameraHandle, uiCommand, &s32Format, SizeOfParam));
        }

        /// <summary>
        /// Retrieve a list of available image formats.
        /// </summary>
        /// <param name="FormatInfoList">[OUT] The format info list.</param>
        /// <returns></returns>
        public unsafe Defines.Status GetList(out Types.ImageFormatInfo[] FormatInfoList)
        {
            Defines.Status nRet = Defines.Status.Success;
            FormatInfoList = null;
            UInt32 nNumFormats = 0;
            // The list size must be known first, because the caller allocates the whole buffer the
            // driver fills.
            nRet = GetNumOfEntries(out nNumFormats);
            if (nRet == Defines.Status.Success)
            {
                if (nNumFormats > 0)
                {
                    // The header holds six 32-bit fields; the first two are set below as entry
                    // size and entry count.
                    const int nHeaderSize = sizeof(Int32) * 6; // without RFU
                    // Each entry is read below as 7 four-byte fields, a 64-byte name, one double
                    // and 88 reserved bytes: 28 + 64 + 8 + 88 = 188, leaving the stride read here
                    // short of 192 by 4 bytes.
                    const int nFormatInfoStructSize = 192;
                    uint nCommand = (uint)ApiWrapper.Command.IMGFRMT_CMD_GET_LIST;
                    // For example, 3 formats need 24 + 3 * 192 = 600 bytes.
                    uint nSizeOfParam = System.Convert.ToUInt32(nHeaderSize + System.Convert.ToInt32(nNumFormats * nFormatInfoStructSize));

                    // prepare required buffer (parameter) size
                    byte[] cmdBuf = new byte[nSizeOfParam];

                    // insert size of an entry and number of entries
                    Buffer.BlockCopy(BitConverter.GetBytes(nFormatInfoStructSize), 0, cmdBuf, 0, sizeof(Int32));
                    // nNumFormats is a UInt32, so GetBytes yields exactly the 4 bytes copied here.
                    Buffer.BlockCopy(BitConverter.GetBytes(nNumFormats), 0, cmdBuf, 4, sizeof(Int32));

                    // call API to get the list
                    fixed (byte* pCmd = &cmdBuf[0])
                    {
                        // The buffer is pinned only for the duration of the call, so the driver
                        // must not keep the pointer.
                        nRet = (Defines.Status)ApiWrapper.ImageFormat(m_CameraHandle, nCommand, pCmd, nSizeOfParam);
                    }

                    if (nRet == Defines.Status.Success)
                    {
                        FormatInfoList = new Types.ImageFormatInfo[nNumFormats];
                        // Entries start right after the header.
                        int pos = nHeaderSize;

                        for (int i = 0; i < nNumFormats; i++)
                        {
                            // import data into structure while copying (pointing behind format name)
                            FormatInfoList[i].FormatID = BitConverter.ToInt32(cmdBuf, pos);
                            pos += sizeof(Int32);

                            Int32 nWidth = BitConverter.ToInt32(cmdBuf, pos);
                            pos += sizeof(Int32);

                            Int32 nHeight = BitConverter.ToInt32(cmdBuf, pos);
                            pos += sizeof(Int32);

                            FormatInfoList[i].Size = new Types.Size<Int32>(nWidth, nHeight);

                            Int32 nLeft = BitConverter.ToInt32(cmdBuf, pos);
                            pos += sizeof(Int32);

                            Int32 nTop = BitConverter.ToInt32(cmdBuf, pos);
                            pos += sizeof(Int32);

                            FormatInfoList[i].Position = new Types.Point<Int32>(nLeft, nTop);

                            FormatInfoList[i].CaptureMode = (Defines.CaptureMode)BitConverter.ToUInt32(cmdBuf, pos);
                            pos += sizeof(UInt32);

                            FormatInfoList[i].BinningMode = (Defines.BinningMode)BitConverter.ToUInt32(cmdBuf, pos);
                            pos += sizeof(UInt32);

                            FormatInfoList[i].SubsamplingMode = (Defines.SubsamplingMode)BitConverter.ToUInt32(cmdBuf, pos);
                            pos += sizeof(UInt32);

                            // The name occupies a fixed 64-byte field; trailing nulls are removed
                            // so the string ends at the text.
                            FormatInfoList[i].FormatName = Interface.Helper.TrimNullTerminator(Encoding.ASCII.GetString(cmdBuf, pos, 64));
                            pos += 64; // name string has always constant size

                            // The field starts 92 bytes into the entry, so BitConverter reads it
                            // unaligned from the byte array.
                            FormatInfoList[i].SensorScalerFactor = BitConverter.ToDouble(cmdBuf, pos);
                            pos += sizeof(double);

                            pos += 88; // skip RFU
                        }
                    }
                }
            }

            return nRet;
        }

        /// <summary>
        /// Gets the number of available image formats (for list creation).
        /// </summary>
        /// <param name="u32Number">[OUT] The u32 number.</param>
        /// <returns></returns>
        private unsafe Defines.Status GetNumOfEntries(out UInt32 u32Number)
        {
            u32Number = 0;

            uint uiCommand = (uint)ApiWrapper.Command.IMGFRMT_CMD_GET_NUM_ENTRIES;
            uint SizeOfParam = (uint)Marshal.SizeOf(u32Number);

            // call API to get the number of entries
            int nRet;
            // u32Number is an out parameter and may live on the heap, so it is pinned before its
            // address goes to the driver.
            fixed (uint* pNumFrmt = &u32Number)
            {
                nRet = ApiWrapper.ImageFormat(m_CameraHandle, uiCommand, pNumFrmt, SizeOfParam);
            }

            // the returned value is 0 if no error occured
            return (Defines.Status)nRet;
        }

        /// <summary>
        /// Return the information if the camera model is capable to support an arbitrary
        /// AOI size
        /// </summary>
        /// <param name="bSupported">[OUT] true if arbitrary AOI is supported, else false.</param>
        /// <returns></returns>
        public unsafe Defines.Status GetArbitraryAOISupported(out bool bSupported)
        {
            UInt32 u32Supported = 0;
            uint u32Size = 4;
            uint u32Command = (uint)ApiWrapper.Command.IMGFRMT_CMD_GET_ARBITRARY_AOI_SUPPORTED;

            // Calling the unmanaged code with the given variable (wiould be set by the API call)
            bSupported = false;
            int nRet = ApiWrapper.ImageFormat(m_CameraHandle, u32Command, &u32Supported, u32Size);

            // No error and value of "1" the arbitray aoi is supported...
            if ((nRet == 0) && (u32Supported == 1))
            {
                bSupported = true;
            }

            return (Defines.Status)nRet;
        }
        #endregion

        #region ApiWrapper
        private class ApiWrapper
        {
            public enum Command
            {
                IMGFRMT_CMD_GET_NUM_ENTRIES = 1,
                IMGFRMT_CMD_GET_LIST = 2,
                IMGFRMT_CMD_SET_FORMAT = 3,
                IMGFRMT_CMD_GET_ARBITRARY_AOI_SUPPORTED = 4,
                IMGFRMT_CMD_GET_FORMAT_INFO = 5
            }

            public class Types
            {
                #region Enums
                #endregion
            }

            [DllImport("ueye_api_64", EntryPoint = "is_ImageFormat", CallingConvention = CallingConvention.Cdecl)]
            private static extern unsafe Int32 ImageFormat_64(Int32 s32CamHandle, uint u32Command,
                void* pParam, uint u32SizeOfParam);
            [DllImport("ueye_api", EntryPoint = "is_ImageFormat", CallingConvention = CallingConvention.Cdecl)]
            private static extern unsafe Int32 ImageFormat_32(Int32 s32CamHandle, uint u32Command,
                void* pParam, uint u32SizeOfParam);

            /// <summary>
            /// All image format commands share one entry point; the command number decides how
            /// pParam is interpreted.
            /// </summary>
            public static unsafe Int32 ImageFormat(Int32 s32CamHandle, uint u32Command,
                void* pParam, uint u32SizeOfParam)
            {
                if (IntPtr.Size == 8)
                {
                    return ImageFormat_64(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                }
                else
                {
                    return ImageFormat_32(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                }
            }
        }
        #endregion
    }
}
