using System;
using System.Runtime.InteropServices;
using uEye.Defines;
using uEye.Types;

namespace uEye
{
    /// <summary>
    /// Holds pixel format related methods
    /// </summary> 
    public class PixelFormat : IBaseSubCamera
    {
        public PixelFormat(Camera camParent)
            : base(camParent)
        { }

        internal PixelFormat()
        { }

        /// <summary>
        /// This method sets the pixel format
        /// </summary>
        /// <param name="mode">The mode to be set</param>
        /// <returns>Status Code</returns>
        public Status Set(ColorMode mode)
        {
            return (Status)ApiWrapper.SetColorMode(m_CameraHandle, (int)mode);
        }

        /// <summary>
        /// This method gets the pixel format
        /// </summary>
        /// <param name="mode">Holds the information about the current pixel format</param>
        /// <returns>Returns a status code</returns>
        public Status Get(out ColorMode mode)
        {
            int s32Ret = 0;

            // Passing this query value makes the setter function return the current mode instead
            // of setting one, so the return value is the mode itself, not a status.
            mode = (ColorMode)ApiWrapper.SetColorMode(m_CameraHandle, (int)(ApiWrapper.Command.IS_GET_COLOR_MODE));

            // Always returns 0, cast to Status, because there is no separate status code to pass
            // on.
            return (Status)s32Ret;
        }
        
        #region GetBytesPerPixel

        /// <summary>
        /// This method gets the bytes per pixel from the pixel format
        /// </summary>
        /// <returns>Bytes per pixel or 0 on an error</returns>
        [Obsolete("Use overload with return Status code")]
        public int GetBytesPerPixel()
        {
            int bpp;
            GetBytesPerPixel(out bpp);
            return bpp;
        }

        [Obsolete("Use overload with return Status code")]
        public int GetBitsPerPixel()
        {
            int bpp;
            GetBitsPerPixel(out bpp);
            return bpp; 
        }

        /// <summary>
        /// This method gets the bytes per pixel from the pixel format
        /// </summary>
        /// <returns>Bytes per pixel or 0 on an error</returns>
        /// <param name="bpp">Bytes per pixel</param>
        public Status GetBytesPerPixel(out int bpp)
        {
            GetBitsPerPixel(out bpp);
            // Rounds up to whole bytes. For example, 10 bits gives (10 + 7) / 8 = 2, 15 bits gives
            // 2, and 24 bits gives 3.
            bpp = (bpp + 7) / 8;

            // A mode missing from the table gives 0 bits and so 0 bytes, which is the only case
            // reported as a failure.
            if (bpp == 0)
                return Status.NoSuccess;
            else
                return Status.Success;
        }

        /// <summary>
        /// This method gets the bits per pixel from the pixel format
        /// </summary>
        /// <param name="bpp">Output for the bits per pixel</param>
        /// <returns>Status code</returns>
        public Status GetBitsPerPixel(out int bpp)
        {
            Status suc = Status.Success;
            ColorMode m;
            Get(out m);

            bpp = 0;
            // Bit 0x4000 is cleared before matching, so modes that differ only in that bit get the
            // same size.
            switch (m & (ColorMode)(~0x4000))
            {
                case ColorMode.Mono8:
                case ColorMode.SensorRaw8:
                    bpp = 8;
                    break;
                case ColorMode.SensorRaw10:
                case ColorMode.Mono10:
                    bpp = 10;
                    break;
                case ColorMode.SensorRaw12:
                case ColorMode.Mono12:
                    bpp = 12;
                    break;
                case ColorMode.SensorRaw16:
                case ColorMode.Mono16:
                    bpp = 16;
                    break;
                case ColorMode.RGBA8Packed:
                case ColorMode.BGRA8Packed:
                case ColorMode.BGRY8Packed:
                case ColorMode.BGR10Packed:
                case ColorMode.RGB10Packed:
                case ColorMode.RGBY8Packed:
                    bpp = 32;
                    break;
                case ColorMode.RGB8Packed:
                case ColorMode.BGR8Packed:
                case ColorMode.RGB8Planar:
                    bpp = 24;
                    break;
                case ColorMode.BGR5Packed:
                    bpp = 15;
                    break;
                case ColorMode.BGR565Packed:
                    bpp = 16;
                    break;
                case ColorMode.BGR10Unpacked:
                case ColorMode.BGR12Unpacked:
                case ColorMode.RGB10Unpacked:
                case ColorMode.RGB12Unpacked:
                    bpp = 48;
                    break;
                case ColorMode.RGBA12Unpacked:
                case ColorMode.BGRA12Unpacked:
                    bpp = 64;
                    break;
                case ColorMode.UYVYPacked:
                case ColorMode.UYVYMonoPacked:
                case ColorMode.UYVYBayerPacked:
                case ColorMode.CBYCRYPacked:
                    bpp = 16;
                    break;
            }

            // Always Success, even when the mode is not listed and bpp stays 0.
            return suc;
        }
        #endregion

        /// <summary>
        /// This wrapper class calls the unsafe API functions
        /// </summary>
        private class ApiWrapper
        {
            #region Types

            /// <summary>
            /// Holds specified constants
            /// </summary>
            public class Types
            {
            }

            #endregion

            /// <summary>
            /// Color mode related constants
            /// </summary>
            public enum Command : int
            {
                /// <summary>
                /// Get current color mode
                /// </summary>
                IS_GET_COLOR_MODE = 0x8000,
            }

            /// <summary>
            /// This method calls the uEye API function is_SetColorMode(...)
            /// </summary>
            /// <param name="s32Cam"> </param>
            /// <param name="s32ColorMode"> </param>
            /// <returns> </returns>
            public static int SetColorMode(int s32Cam, int s32ColorMode)
            {
                int s32Ret = 0;

                if (IntPtr.Size == 8)
                {
                    s32Ret = SetColorMode_64(s32Cam, s32ColorMode);
                }
                else
                {
                    s32Ret = SetColorMode_32(s32Cam, s32ColorMode);
                }

                return s32Ret;
            }


            #region API declaration

            [DllImport("ueye_api_64", EntryPoint = "is_SetColorMode", CallingConvention = CallingConvention.Cdecl)]
            static extern int SetColorMode_64(int s32Cam, int s32ColorMode);

            [DllImport("ueye_api", EntryPoint = "is_SetColorMode", CallingConvention = CallingConvention.Cdecl)]
            static extern int SetColorMode_32(int s32Cam, int s32ColorMode);

            #endregion
        }
    }
}
