/*
 * Wraps a native camera library's image-file, histogram and format-conversion calls for one
 * camera, and reads single pixel values straight from image memory. Load and Save fill an
 * IMAGE_FILE_PARAMS block, pin the null-terminated file name while the native call runs, and
 * return the native result cast to Status. Image memories are addressed by integer IDs that the
 * parent camera's memory manager resolves to pointers. The Load overload that allocates memory
 * registers its new pointer there, so later lookups by that ID can find it. The Save overloads
 * without a format first derive it from the file extension.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

using uEye.Defines;

namespace uEye
{
    /// <summary>Image routines</summary>
    public partial class Image : IBaseSubCamera
    {
        /// <summary>Measure class </summary>
        private ImageMeasure m_Measure;

        /// <summary>Constructor</summary>
        /// <param name="camParent"></param>
        public Image(Camera camParent)
            : base(camParent)
        {
            // Gives the measure helper the same parent camera as this object.
            m_Measure = new ImageMeasure(camParent);
        }

        /// <summary>Constructor</summary>
        internal Image()
        {
            // Used where no camera is given; the measure helper is then also created without a
            // parent camera.
            m_Measure = new ImageMeasure();
        }

        /// <summary>Access to the inner class 'Measure' </summary>
        public ImageMeasure Measure
        {
            get { return m_Measure; }
            // Replacing the helper does not affect the camera handle that this object's own calls
            // use.
            set { m_Measure = value; }
        }

        /// <summary>Loads an image file into the active image memory</summary>
        /// <param name="strFilename">File name, empty to open a file dialog</param>
        public unsafe Status Load(string strFilename)
        {
            Int32 ret = 0;
            uint u32Command = (uint)ApiWrapper.Command.IS_IMAGE_FILE_CMD_LOAD;

            ApiWrapper.Types.IMAGE_FILE_PARAMS param = new ApiWrapper.Types.IMAGE_FILE_PARAMS();
            // The marshaled size of the block is passed with every call so the native side gets
            // its byte length.
            uint u32SizeOfParam = (uint)Marshal.SizeOf(param);

            // Appending "\0" gives the native side a terminated string, and keeping it in a local
            // array lets it be pinned below. A null name gets past this concatenation but throws
            // at the Length check.
            char[] chFileName = (strFilename + "\0").ToCharArray();

            param.u32FileType = 0;
            param.u32Quality = 0;
            param.pFileName = null;
            // With ppImageMem null no new memory is requested, so the file goes into the active
            // image memory.
            param.ppImageMem = null;

            if (strFilename.Length > 0)
            {
                // fixed pins the character array so the garbage collector cannot move it while the
                // native call holds pFileName. The pointer is valid only inside this block, which
                // is why the call sits in it.
                fixed (char* pFileName = &chFileName[0])
                {
                    param.pFileName = pFileName;
                    ret = ApiWrapper.ImageFile(m_CameraHandle, u32Command, &param, u32SizeOfParam);
                }
            }
            else
            {
                // With an empty name, pFileName stays null for the native call.
                ret = ApiWrapper.ImageFile(m_CameraHandle, u32Command, &param, u32SizeOfParam);
            }

            // Native return codes are cast to Status unchanged.
            return (Status)ret;
        }

        /// <summary>Loads an image file into a newly allocated image memory</summary>
        /// <param name="strFilename">File name, empty to open a file dialog</param>
        /// <param name="s32MemID">ID of the allocated image memory</param>
        public unsafe Status Load(string strFilename, out Int32 s32MemID)
        {
            Int32 ret = 0;
            uint u32Command = (uint)ApiWrapper.Command.IS_IMAGE_FILE_CMD_LOAD;

            ApiWrapper.Types.IMAGE_FILE_PARAMS param = new ApiWrapper.Types.IMAGE_FILE_PARAMS();
            uint u32SizeOfParam = (uint)Marshal.SizeOf(param);

            char[] chFileName = (strFilename + "\0").ToCharArray();

            param.u32FileType = 0;
            param.u32Quality = 0;
            param.pFileName = null;

            byte* pImageMem = null;
            // The native side writes the address of the memory it allocates into this local
            // through the double pointer.
            param.ppImageMem = &pImageMem;

            uint u32ImageID = 0;
            // The ID of the new memory is written here the same way.
            param.pImageID = &u32ImageID;

            if (strFilename.Length > 0)
            {
                fixed (char* pFileName = &chFileName[0])
                {
                    param.pFileName = pFileName;
                    ret = ApiWrapper.ImageFile(m_CameraHandle, u32Command, &param, u32SizeOfParam);
                }
            }
            else
            {
                ret = ApiWrapper.ImageFile(m_CameraHandle, u32Command, &param, u32SizeOfParam);
            }

            // s32MemID is 0 whenever the call fails.
            s32MemID = 0;
            if (ret == (Int32)Status.Success)
            {
                s32MemID = (Int32)u32ImageID;
                // Registering the pointer under the returned ID lets later lookups by this ID
                // through the memory manager resolve it.
                m_CamParent.m_MemoryManager.AddMemory(s32MemID, new IntPtr(pImageMem));
            }

            return (Status)ret;
        }

        /// <summary>Saves the active image memory, the format is taken from the file extension</summary>
        /// <param name="strFilename">File name</param>
        public Status Save(string strFilename)
        {
            uEye.Defines.ImageFormat format;
            // An unknown or missing extension returns InvalidParameter without any native call.
            // For example, "a.TIFF" gives Tiff and "a.gif" fails. Quality 0 is passed on.
            if (StringToImageFormat(strFilename, out format))
            {
                return Save(strFilename, format, 0);
            }

            return Status.InvalidParameter;
        }

        /// <summary>Saves the active image memory</summary>
        /// <param name="strFilename">File name</param>
        /// <param name="format">Image format</param>
        public Status Save(string strFilename, uEye.Defines.ImageFormat format)
        {
            // Quality defaults to 0.
            return Save(strFilename, format, 0);
        }

        /// <summary>Saves the active image memory</summary>
        /// <param name="strFilename">File name</param>
        /// <param name="format">Image format</param>
        /// <param name="s32Quality">Image quality</param>
        public unsafe Status Save(string strFilename, uEye.Defines.ImageFormat format, Int32 s32Quality)
        {
            Int32 ret = 0;
            uint u32Command = (uint)ApiWrapper.Command.IS_IMAGE_FILE_CMD_SAVE;

            ApiWrapper.Types.IMAGE_FILE_PARAMS param = new ApiWrapper.Types.IMAGE_FILE_PARAMS();
            uint u32SizeOfParam = (uint)Marshal.SizeOf(param);

            char[] chFileName = (strFilename + "\0").ToCharArray();

            param.u32FileType = (uint)format;
            // Format and quality are passed as unsigned, so a quality of -1 arrives as 4294967295.
            param.u32Quality = (uint)s32Quality;
            // ppImageMem and pImageID stay null here, so the active image memory is saved.
            param.pFileName = null;

            if (strFilename.Length > 0)
            {
                fixed (char* pFileName = &chFileName[0])
                {
                    param.pFileName = pFileName;
                    ret = ApiWrapper.ImageFile(m_CameraHandle, u32Command, &param, u32SizeOfParam);
                }
            }
            else
            {
                ret = ApiWrapper.ImageFile(m_CameraHandle, u32Command, &param, u32SizeOfParam);
            }

            return (Status)ret;
        }

        /// <summary>Saves an image memory, the format is taken from the file extension</summary>
        /// <param name="strFilename">File name</param>
        /// <param name="s32MemID">ID of the image memory</param>
        public Status Save(string strFilename, Int32 s32MemID)
        {
            uEye.Defines.ImageFormat format;
            if (StringToImageFormat(strFilename, out format))
            {
                return Save(strFilename, s32MemID, format, 0);
            }

            return Status.InvalidParameter;
        }

        /// <summary>Saves an image memory</summary>
        /// <param name="strFilename">File name</param>
        /// <param name="s32MemID">ID of the image memory</param>
        /// <param name="format">Image format</param>
        public Status Save(string strFilename, Int32 s32MemID, uEye.Defines.ImageFormat format)
        {
            return Save(strFilename, s32MemID, format, 0);
        }

        /// <summary>Saves an image memory</summary>
        /// <param name="strFilename">File name</param>
        /// <param name="s32MemID">ID of the image memory</param>
        /// <param name="format">Image format</param>
        /// <param name="s32Quality">Image quality</param>
        public unsafe Status Save(string strFilename, Int32 s32MemID, uEye.Defines.ImageFormat format, Int32 s32Quality)
        {
            Status status = Status.Success;
            Int32 ret = 0;
            uint u32Command = (uint)ApiWrapper.Command.IS_IMAGE_FILE_CMD_SAVE;

            ApiWrapper.Types.IMAGE_FILE_PARAMS param = new ApiWrapper.Types.IMAGE_FILE_PARAMS();
            uint u32SizeOfParam = (uint)Marshal.SizeOf(param);

            char[] chFileName = (strFilename + "\0").ToCharArray();

            param.u32FileType = (uint)format;
            param.u32Quality = (uint)s32Quality;
            param.pFileName = null;

            IntPtr pMem;
            // An unknown ID returns the memory manager's status before anything is written.
            status = m_CamParent.m_MemoryManager.MemIDToPtr(s32MemID, out pMem);
            if (status != Status.Success)
            {
                return status;
            }

            // The resolved address is copied into a local so that ppImageMem can point to it.
            byte* pImageMem = (byte*)pMem.ToPointer();
            param.ppImageMem = &pImageMem;
            // The ID is passed by the address of this method's own parameter, reinterpreted as
            // unsigned.
            param.pImageID = (uint*)&s32MemID;

            if (strFilename.Length > 0)
            {
                fixed (char* pFileName = &chFileName[0])
                {
                    param.pFileName = pFileName;
                    ret = ApiWrapper.ImageFile(m_CameraHandle, u32Command, &param, u32SizeOfParam);
                }
            }
            else
            {
                ret = ApiWrapper.ImageFile(m_CameraHandle, u32Command, &param, u32SizeOfParam);
            }

            return (Status)ret;
        }

        /// <summary>Determines the image format from the file extension</summary>
        /// <param name="strFileName">File name</param>
        /// <param name="Format">Determined image format</param>
        internal bool StringToImageFormat(string strFileName, out uEye.Defines.ImageFormat Format)
        {
            bool bResult = true;
            // GetExtension keeps the leading dot, so "shot.JPG" gives ".JPG". It returns null
            // rather than throwing for a null name, which is why it can run before the check
            // below.
            string strExtension = Path.GetExtension(strFileName);

            // Format is Bmp whenever false is returned.
            Format = uEye.Defines.ImageFormat.Bmp;

            // A null or empty name counts as success with Jpeg.
            if (string.IsNullOrEmpty(strFileName))
            {
                Format = uEye.Defines.ImageFormat.Jpeg;
                return true;
            }

            if (string.IsNullOrEmpty(strExtension))
            {
                return false;
            }

            // Comparing in lower case makes the match ignore case.
            switch (strExtension.ToLower())
            {
                case ".bmp":
                    Format = uEye.Defines.ImageFormat.Bmp;
                    break;

                case ".jpg":
                case ".jpeg":
                    Format = uEye.Defines.ImageFormat.Jpeg;
                    break;

                case ".png":
                    Format = uEye.Defines.ImageFormat.Png;
                    break;

                case ".tif":
                case ".tiff":
                    Format = uEye.Defines.ImageFormat.Tiff;
                    break;

                default:
                    return false;
            }

            return bResult;
        }

        /// <summary>Calculates the histogram of an image memory</summary>
        /// <param name="s32MemID">ID of the image memory</param>
        /// <param name="colorMode">Color mode of the image memory</param>
        /// <param name="u32HistoMem">Histogram values</param>
        public Status GetHistogram(Int32 s32MemID, uEye.Defines.ColorMode colorMode, out uint[] u32HistoMem)
        {
            // The array is sized here because the native call writes into it without receiving a
            // length. The listed mono and raw modes get 256 entries, and every other mode gets 768
            // (three times 256).
            switch (colorMode)
            {
                case uEye.Defines.ColorMode.Mono8:
                case uEye.Defines.ColorMode.Mono10:
                case uEye.Defines.ColorMode.Mono12:
                case uEye.Defines.ColorMode.Mono16:
                case uEye.Defines.ColorMode.SensorRaw8:
                case uEye.Defines.ColorMode.SensorRaw10:
                case uEye.Defines.ColorMode.SensorRaw12:
                case uEye.Defines.ColorMode.SensorRaw16:
                    u32HistoMem = new uint[256];
                    break;

                default:
                    u32HistoMem = new uint[768];
                    break;
            }

            // Bit 0x4000 is cleared from the color mode before the native call, so a mode that
            // differs only in that bit is passed as its base value.
            return (Status)ApiWrapper.GetImageHistogram(m_CameraHandle, s32MemID, (Int32)colorMode & ~0x4000, u32HistoMem);
        }

        /// <summary>Returns the value of a pixel of a monochrome image</summary>
        /// <param name="s32MemID">ID of the image memory</param>
        /// <param name="colorMode">Color mode of the image memory</param>
        /// <param name="s32X">X position, starting at 1</param>
        /// <param name="s32Y">Y position, starting at 1</param>
        /// <param name="s32Mono">Pixel value</param>
        public Status GetValues(Int32 s32MemID, uEye.Defines.ColorMode colorMode, Int32 s32X, Int32 s32Y, out Int32 s32Mono)
        {
            Int32 s32Green, s32Blue;
            // Green and blue are discarded; for mono modes the value arrives in the red output.
            return GetValues(s32MemID, colorMode, s32X, s32Y, out s32Mono, out s32Green, out s32Blue);
        }

        /// <summary>Returns the values of a pixel</summary>
        /// <param name="s32MemID">ID of the image memory</param>
        /// <param name="colorMode">Color mode of the image memory</param>
        /// <param name="s32X">X position, starting at 1</param>
        /// <param name="s32Y">Y position, starting at 1</param>
        /// <param name="s32Red">Red value, or the value of a monochrome pixel</param>
        /// <param name="s32Green">Green value</param>
        /// <param name="s32Blue">Blue value</param>
        public unsafe Status GetValues(Int32 s32MemID, uEye.Defines.ColorMode colorMode, Int32 s32X, Int32 s32Y, out Int32 s32Red, out Int32 s32Green, out Int32 s32Blue)
        {
            Status ret = Status.Success;
            // All outputs are 0 on every early return.
            s32Green = s32Red = s32Blue = 0;

            IntPtr pMem;
            // Resolves the ID through the camera's Memory object; an unknown ID returns that
            // status.
            ret = m_CamParent.Memory.ToIntPtr(s32MemID, out pMem);
            if (ret != Status.Success)
            {
                return ret;
            }

            uEye.Types.Size<Int32> size;
            ret = m_CamParent.Memory.GetSize(s32MemID, out size);

            Int32 s32Pitch = 0;
            ret = m_CamParent.Memory.GetPitch(s32MemID, out s32Pitch);

            Int32 s32BitsPerPixel = 0;
            ret = m_CamParent.Memory.GetBitsPerPixel(s32MemID, out s32BitsPerPixel);
            if (ret != Status.Success)
            {
                return ret;
            }

            // Coordinates are 1-based: x must lie in 1..Width and y in 1..Height, otherwise
            // InvalidParameter is returned. With Width 640, x 640 passes, while x 0 or x 641
            // fails.
            if (s32X <= 0 || s32X > size.Width || s32Y <= 0 || s32Y > size.Height)
            {
                return Status.InvalidParameter;
            }

            Int32 s32RedIndex = 0;
            Int32 s32GreenIndex = 1;
            Int32 s32BlueIndex = 2;

            // Byte offset of the pixel: pitch is bytes per line, and bits per pixel are rounded up
            // to whole bytes. For example, with pitch 1920, 24 bpp, x 3 and y 2, the offset is
            // 1920*1 + 2*3 = 1926. 12 bpp rounds up to 2 bytes.
            Int32 s32Offset = s32Pitch * (s32Y - 1) + (s32X - 1) * ((s32BitsPerPixel + 7) / 8);
            byte* pImage = (byte*)pMem.ToPointer();
            Int32* ps32Pixel = null;
            ushort* pu16Pixel = null;

            // Bit 0x4000 is cleared before matching, as in GetHistogram.
            switch ((uEye.Defines.ColorMode)((Int32)colorMode & ~0x4000))
            {
                case uEye.Defines.ColorMode.Mono8:
                case uEye.Defines.ColorMode.SensorRaw8:
                    s32Red = pImage[s32Offset];
                    break;

                case uEye.Defines.ColorMode.Mono10:
                case uEye.Defines.ColorMode.Mono12:
                case uEye.Defines.ColorMode.Mono16:
                case uEye.Defines.ColorMode.SensorRaw10:
                case uEye.Defines.ColorMode.SensorRaw12:
                case uEye.Defines.ColorMode.SensorRaw16:
                    // Mono and raw pixels of 10 to 16 bits are read as one 16-bit word at the
                    // offset, in the machine's byte order.
                    pu16Pixel = (ushort*)&pImage[s32Offset];
                    s32Red = *pu16Pixel;
                    break;

                case uEye.Defines.ColorMode.BGRA8Packed:
                case uEye.Defines.ColorMode.BGR8Packed:
                case uEye.Defines.ColorMode.BGRY8Packed:
                    // For BGR modes blue is byte 0, green byte 1 and red byte 2. The RGB cases
                    // below keep the default indices 0, 1, 2.
                    s32RedIndex = 2;
                    s32BlueIndex = 0;
                    s32Red = pImage[s32Offset + s32RedIndex];
                    s32Green = pImage[s32Offset + s32GreenIndex];
                    s32Blue = pImage[s32Offset + s32BlueIndex];
                    break;

                case uEye.Defines.ColorMode.RGBA8Packed:
                case uEye.Defines.ColorMode.RGB8Packed:
                case uEye.Defines.ColorMode.RGBY8Packed:
                    s32Red = pImage[s32Offset + s32RedIndex];
                    s32Green = pImage[s32Offset + s32GreenIndex];
                    s32Blue = pImage[s32Offset + s32BlueIndex];
                    break;

                case uEye.Defines.ColorMode.RGB10Packed:
                    // One 32-bit word holds three 10-bit fields: red in bits 0-9, green in bits
                    // 10-19, blue in bits 20-29. The word 0x000FFC00 gives red 0, green 1023, blue
                    // 0.
                    ps32Pixel = (Int32*)&pImage[s32Offset];
                    s32Red = *ps32Pixel & 0x3FF;
                    s32Green = (*ps32Pixel >> 10) & 0x3FF;
                    s32Blue = (*ps32Pixel >> 20) & 0x3FF;
                    break;

                case uEye.Defines.ColorMode.BGR10Packed:
                    ps32Pixel = (Int32*)&pImage[s32Offset];
                    // Same packing, but blue is in the low field and red in bits 20-29.
                    s32Blue = *ps32Pixel & 0x3FF;
                    s32Green = (*ps32Pixel >> 10) & 0x3FF;
                    s32Red = (*ps32Pixel >> 20) & 0x3FF;
                    break;

                case uEye.Defines.ColorMode.BGR5Packed:
                    // Two bytes with 5 bits per channel. Blue is the low 5 bits of byte 0, green
                    // joins the top 3 bits of byte 0 with the low 2 bits of byte 1, and red is
                    // bits 2-6 of byte 1. Bytes 0xE0, 0x03 give blue 0, green 31, red 0.
                    s32Blue = pImage[s32Offset] & 0x1F;
                    s32Green = (pImage[s32Offset] >> 5) + ((pImage[s32Offset + 1] & 0x03) << 3);
                    s32Red = (pImage[s32Offset + 1] >> 2) & 0x1F;
                    break;

                case uEye.Defines.ColorMode.BGR565Packed:
                    // Here green takes 6 bits, 3 from each byte, and red takes the top 5 bits of
                    // byte 1. Bytes 0xFF, 0xFF give blue 31, green 63, red 31.
                    s32Blue = pImage[s32Offset] & 0x1F;
                    s32Green = (pImage[s32Offset] >> 5) + ((pImage[s32Offset + 1] & 0x07) << 3);
                    s32Red = (pImage[s32Offset + 1] >> 3) & 0x1F;
                    break;

                case uEye.Defines.ColorMode.BGR12Unpacked:
                case uEye.Defines.ColorMode.BGRA12Unpacked:
                case uEye.Defines.ColorMode.BGR10Unpacked:
                    // Three 16-bit words per pixel in blue, green, red order. The index variables
                    // still hold 0, 1, 2 here, so blue comes from word 0 and red from word 2.
                    pu16Pixel = (ushort*)&pImage[s32Offset];
                    s32Blue = pu16Pixel[s32RedIndex];
                    s32Green = pu16Pixel[s32GreenIndex];
                    s32Red = pu16Pixel[s32BlueIndex];
                    break;

                case uEye.Defines.ColorMode.RGB12Unpacked:
                case uEye.Defines.ColorMode.RGBA12Unpacked:
                case uEye.Defines.ColorMode.RGB10Unpacked:
                    // Three 16-bit words per pixel in red, green, blue order.
                    pu16Pixel = (ushort*)&pImage[s32Offset];
                    s32Red = pu16Pixel[s32RedIndex];
                    s32Green = pu16Pixel[s32GreenIndex];
                    s32Blue = pu16Pixel[s32BlueIndex];
                    break;

                default:
                    // Any other mode leaves the outputs at 0 and returns NoSuccess.
                    ret = Status.NoSuccess;
                    break;
            }

            return ret;
        }

        /// <summary>Converts an image memory into another image memory</summary>
        /// <param name="ConversionParam">Conversion parameters</param>
        public unsafe Status Convert(uEye.Types.ConversionParameter ConversionParam)
        {
            // Stays NoSuccess, with no native call, when there is no parent camera.
            Status ret = Status.NoSuccess;

            if (m_CamParent != null)
            {
                uEye.Interface.Convert.Types.BUFFER_CONVERSION_PARAMS param = new uEye.Interface.Convert.Types.BUFFER_CONVERSION_PARAMS();

                uint u32Command = (uint)uEye.Interface.Convert.Command.IS_CONVERT_CMD_APPLY_PARAMS_AND_CONVERT_BUFFER;
                uint u32SizeOfParam = (uint)Marshal.SizeOf(param);

                // Both IDs are resolved into pointers written straight into the parameter block,
                // destination first. A failing lookup returns its status before the native call.
                ret = m_CamParent.m_MemoryManager.MemIDToPtr(ConversionParam.DstMemID, out param.pDestBuffer);
                if (ret != Status.Success)
                {
                    return ret;
                }

                ret = m_CamParent.m_MemoryManager.MemIDToPtr(ConversionParam.SrcMemID, out param.pSourceBuffer);
                if (ret != Status.Success)
                {
                    return ret;
                }

                // Destination settings are copied field by field, with enums cast to their integer
                // values.
                param.s32DestColorCorrectionMode = (Int32)ConversionParam.DstColorCorrectionMode;
                param.s32DestEdgeEnhancement = ConversionParam.DstEdgeEnhancement;
                param.s32DestGamma = ConversionParam.DstGamma;
                param.s32DestPixelConverter = (Int32)ConversionParam.DstPixelConverter;
                param.s32DestPixelFormat = (Int32)ConversionParam.DstPixelFormat;
                param.s32DestSaturationU = ConversionParam.DstSaturationU;
                param.s32DestSaturationV = ConversionParam.DstSaturationV;

                // A single native command applies these settings and converts the source buffer
                // into the destination buffer.
                ret = (Status)uEye.Interface.Convert.Func(m_CameraHandle, u32Command, &param, u32SizeOfParam);
            }

            return ret;
        }
    }
}
