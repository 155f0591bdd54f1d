using System;
using System.Runtime.InteropServices;
using uEye.Types;
using uEye.Defines;

namespace uEye.Tools
{
    /// <summary>
    /// Wraps the native AVI recorder: each public call picks the 32- or 64-bit tools library from
    /// IntPtr.Size and returns the native result cast to Status. Every call except Init returns
    /// NoSuccess until Init has succeeded once on this instance.
    /// </summary>
    public class Video
    {
        /// <summary>
        /// Set only when Init returns Success, so a failed Init leaves every later call returning
        /// NoSuccess without touching the native library.
        /// </summary>
        private bool m_bDllFound;

        public Video()
        {
        }

        /// <summary>
        /// Initialized the video class
        /// </summary>
        /// <param name="camera">Camera object to use</param>
        /// <param name="s32VideoID">Video ID handle by the function</param>
        /// <returns></returns>
        public unsafe Status Init(Camera camera, out int s32VideoID)
        {
            Status retValue = Status.Success;
            s32VideoID = 0;

            // The native recorder is bound to the camera's integer handle, not to the managed
            // Camera object.
            int handle;
            camera.GetHandle(out handle);

            int ret = 0;
            try {
                // Pins the out parameter so the native call can write the new video ID straight
                // into it; the pin lasts only for this block.
                fixed (int* ptr = &s32VideoID)
                {
                    // A 4-byte pointer means a 32-bit process, which must load the 32-bit library;
                    // loading the other one would fail or bind to the wrong image.
                    if (IntPtr.Size == 4)
                    {
                        ret = ToolsWrapper.InitAviX86(ptr, handle);
                    }
                    else
                    {
                        ret = ToolsWrapper.InitAviX64(ptr, handle);
                    }
                    // The native int is cast to Status unchecked, so codes with no named member
                    // still come through as plain numbers.
                    retValue = (Status)ret;
                    if (retValue == uEye.Defines.Status.Success)
                    {
                        m_bDllFound = true;
                    }
                }
            }
            catch (DllNotFoundException d)
            {
                retValue = Status.NoSuccess;
            }

            return retValue;
        }

        /// <summary>
        /// Shared by Exit and AddFrame, so a frame is never handed to the native side while the
        /// same instance is tearing the recorder down.
        /// </summary>
        private object ExitAviLock = new object();

        /// <summary>
        /// Deinitialized the video class
        /// </summary>
        /// <param name="videoID">VideoID returned by Init</param>
        /// <returns></returns>
        public Status Exit(int videoID)
        {
            Status retValue = Status.Success;

            // Exit is refused unless Init succeeded; the flag stays set afterwards, so later calls
            // on this instance still reach the native library.
            if (m_bDllFound)
            {
                lock (ExitAviLock)
                {
                    int ret = 0;
                    if (IntPtr.Size == 4)
                    {
                        ret = ToolsWrapper.ExitAviX86(videoID);
                    }
                    else
                    {
                        ret = ToolsWrapper.ExitAviX64(videoID);
                    }
                    retValue = (Status)ret;
                }
            }
            else
            {
                retValue = Status.NoSuccess;
            }

            return retValue;
        }


        /// <summary>
        /// Creates a new Avi file. (Name, frame rate...)
        /// </summary>
        /// <param name="s32VideoID">Video ID handle by the function</param>
        /// <param name="strFileName">File name</param>
        /// <returns></returns>
        public unsafe Status Open(int s32VideoID, string strFileName)
        {
            Status retValue = Status.Success;

            if (m_bDllFound)
            {
                int ret = 0;
                char[] charArray = null;
                // The native entry takes a zero-terminated UTF-16 string, so "\0" is appended
                // before the char array is pinned. A null strFileName becomes an empty string here
                // and is then refused by the length check.
                charArray = (strFileName + "\0").ToCharArray();
                // An empty name never reaches the native call and gives NoSuccess.
                if (strFileName.Length > 0)
                {
                    // Pinning keeps the array from moving while the native side reads the name;
                    // the pointer is not valid after this block.
                    fixed (char* pFileName = charArray)
                    {
                        if (IntPtr.Size == 4)
                        {
                            ret = ToolsWrapper.OpenAviX86(s32VideoID, pFileName);
                        }
                        else
                        {
                            ret = ToolsWrapper.OpenAviX64(s32VideoID, pFileName);
                        }
                    }
                    retValue = (Status)ret;
                }
                else
                {
                    retValue = Status.NoSuccess;
                }
            }
            else
            {
                retValue = Status.NoSuccess;
            }


            return retValue;
        }


        /// <summary>
        /// Inserts several video frames into the avi file.
        /// </summary>
        /// <param name="s32VideoID">VideoID returned by Init</param>
        /// <returns></returns>
        public Status Start(int s32VideoID)
        {
            Status retValue = Status.Success;
            if (m_bDllFound)
            {
                int ret = 0;
                if (IntPtr.Size == 4)
                {
                    ret = ToolsWrapper.StartAviX86(s32VideoID);
                }
                else
                {
                    ret = ToolsWrapper.StartAviX64(s32VideoID);
                }
                retValue = (Status)ret;
            }
            else
            {
                retValue = Status.NoSuccess;
            }

            return retValue;
        }


        /// <summary>
        /// Stops the transference of video frames from the capture memory into the avi file.
        /// </summary>
        /// <param name="s32VideoID">VideoID returned by Init</param>
        /// <returns></returns>
        public Status Stop(int s32VideoID)
        {
            Status retValue = Status.Success;
            if (m_bDllFound)
            {
                int ret = 0;
                if (IntPtr.Size == 4)
                {
                    ret = ToolsWrapper.StopAviX86(s32VideoID);
                }
                else
                {
                    ret = ToolsWrapper.StopAviX64(s32VideoID);
                }
                retValue = (Status)ret;
            }
            else
            {
                retValue = Status.NoSuccess;
            }

            return retValue;
        }


        /// <summary>
        /// Inserts a single video frame manually into the avi file.
        /// </summary>
        /// <param name="s32VideoID">VideoID returned by Init</param>
        /// <param name="intPtr">Memory pointer pointing to the image data</param>
        /// <returns></returns>
        public unsafe Status AddFrame(int s32VideoID, IntPtr intPtr)
        {
            Status retValue = Defines.Status.Success;
            // The lock keeps a frame from being handed over while Exit runs on another thread for
            // this instance.
            if (m_bDllFound)
            {
                lock (ExitAviLock)
                {
                    int ret = 0;
                    if (IntPtr.Size == 4)
                    {
                        ret = ToolsWrapper.AddFrameX86(s32VideoID, (byte*)intPtr.ToPointer());
                    }
                    else
                    {
                        ret = ToolsWrapper.AddFrameX64(s32VideoID, (byte*)intPtr.ToPointer());
                    }
                    retValue = (Status)ret;
                }
            }
            else
            {
                retValue = Status.NoSuccess;
            }

            return retValue;
        }


        /// <summary>
        /// Closes the avi file.
        /// </summary>
        /// <param name="s32VideoID">VideoID returned by Init</param>
        /// <returns></returns>
        public Status Close(int s32VideoID)
        {
            Status retValue = Status.Success;
            if (m_bDllFound)
            {
                int ret = 0;
                if (IntPtr.Size == 4)
                {
                    ret = ToolsWrapper.CloseAviX86(s32VideoID);
                }
                else
                {
                    ret = ToolsWrapper.CloseAviX64(s32VideoID);
                }
                retValue = (Status)ret;
            }
            else
            {
                retValue = Status.NoSuccess;
            }
            return retValue;
        }


        /// <summary>
        /// Sets the avi compression quality
        /// </summary>
        /// <param name="s32VideoID">VideoID returned by Init</param>
        /// <param name="s32Quality">Quality of the compression (0...100)</param>
        /// <returns></returns>	
        public Status SetQuality(int s32VideoID, int s32Quality)
        {
            Status retValue = Status.Success;
            if (m_bDllFound)
            {
                int ret = 0;
                if (IntPtr.Size == 4)
                {
                    ret = ToolsWrapper.SetImageQualityX86(s32VideoID, s32Quality);
                }
                else
                {
                    ret = ToolsWrapper.SetImageQualityX64(s32VideoID, s32Quality);
                }
                retValue = (Status)ret;
            }
            else
            {
                retValue = Status.NoSuccess;
            }

            return retValue;
        }


        /// <summary>
        /// Sets the image size of the AVI
        /// </summary>
        /// <param name="s32VideoID">VideoID returned by Init</param>
        /// <param name="colorMode">Camera color mode (see defines ie. IS_CM_RGB8_PACKED)</param>
        /// <param name="s32Width">Width of the image</param>
        /// <param name="s32Height">Height of the image</param>
        /// <returns></returns>
        public Status SetImageSize(int s32VideoID, ColorMode colorMode, int s32Width, int s32Height)
        {
            // Delegates with position 0,0 and line offset 0. For example, 640x480 becomes
            // SetImageSize(id, mode, 640, 480, 0, 0, 0).
            return SetImageSize(s32VideoID, colorMode, s32Width, s32Height, 0, 0, 0);
        }


        /// <summary>
        /// Sets the image size of the AVI
        /// </summary>
        /// <param name="s32VideoID">VideoID returned by Init</param>
        /// <param name="colorMode">Camera color mode (see defines ie. IS_CM_RGB8_PACKED)</param>
        /// <param name="s32Width">Width of the image</param>
        /// <param name="s32Height">Height of the image</param>
        /// <param name="s32PosX">Position x of the image</param>
        /// <param name="s32PosY">Position y of the image</param>
        /// <returns></returns>
        public Status SetImageSize(int s32VideoID, ColorMode colorMode, int s32Width, int s32Height, int s32PosX, int s32PosY)
        {
            return SetImageSize(s32VideoID, colorMode, s32Width, s32Height, s32PosX, s32PosY, 0);
        }


        /// <summary>
        /// Sets the image size of the AVI
        /// </summary>
        /// <param name="s32VideoID">VideoID returned by Init</param>
        /// <param name="colorMode">Camera color mode (see defines ie. IS_CM_RGB8_PACKED)</param>
        /// <param name="s32Width">Width of the image</param>
        /// <param name="s32Height">Height of the image</param>
        /// <param name="s32PosX">Position x of the image</param>
        /// <param name="s32PosY">Position y of the image</param>
        /// <param name="s32LineOffset">Line offset in bytes</param>
        /// <returns></returns>
        public Status SetImageSize(int s32VideoID, ColorMode colorMode, int s32Width, int s32Height, int s32PosX, int s32PosY, int s32LineOffset)
        {
            Status retValue = Status.Success;
            if (m_bDllFound)
            {
                int ret = 0;
                if (IntPtr.Size == 4)
                {
                    // The ColorMode enum is sent as its underlying int value, so its numbers must
                    // match the native colour mode codes.
                    ret = ToolsWrapper.SetImageSizeX86(s32VideoID, (int)colorMode, s32Width, s32Height, s32PosX, s32PosY, s32LineOffset);
                }
                else
                {
                    ret = ToolsWrapper.SetImageSizeX64(s32VideoID, (int)colorMode, s32Width, s32Height, s32PosX, s32PosY, s32LineOffset);
                }
                retValue = (Status)ret;
            }
            else
            {
                retValue = Status.NoSuccess;
            }
            return retValue;
        }


        /// <summary>
        /// Sets the frame rate for the AVI
        /// </summary>
        /// <param name="s32VideoID">VideoID returned by Init</param>
        /// <param name="f64FrameRate">Frame rate in frames per second</param>
        /// <returns></returns>
        public Status SetFramerate(int s32VideoID, double f64FrameRate)
        {
            Status retValue = Status.Success;
            if (m_bDllFound)
            {
                int ret = 0;
                if (IntPtr.Size == 4)
                {
                    ret = ToolsWrapper.SetFramerateX86(s32VideoID, f64FrameRate);
                }
                else
                {
                    ret = ToolsWrapper.SetFramerateX64(s32VideoID, f64FrameRate);
                }
                retValue = (Status)ret;
            }
            else
            {
                retValue = Status.NoSuccess;
            }

            return retValue;
        }


        /// <summary>
        /// Resets the video counter including compressed and lost frames (can also be done after Stop)
        /// </summary>
        /// <param name="s32VideoID">VideoID returned by Init</param>
        /// <returns></returns>
        public Status ResetCounter(int s32VideoID)
        {
            Status retValue = Status.Success;
            if (m_bDllFound)
            {
                int ret = 0;
                if (IntPtr.Size == 4)
                {
                    ret = ToolsWrapper.ResetCounter_32(s32VideoID);
                }
                else
                {
                    ret = ToolsWrapper.ResetCounter_64(s32VideoID);
                }
                retValue = (Status)ret;
            }
            else
            {
                retValue = Status.NoSuccess;
            }

            return retValue;
        }


        /// <summary>
        /// Gets the count of the frames included in the AVI file. (can also be called after Stop)
        /// </summary>
        /// <param name="s32VideoID">VideoID returned by Init</param>
        /// <param name="u32Count">Frame count</param>
        /// <returns></returns>
        public unsafe Status GetFrameCount(int s32VideoID, out UInt32 u32Count)
        {
            Status retValue = Status.Success;
            // Out parameters must be assigned before any return, so the count starts at 0; it
            // stays 0 when Init has not succeeded.
            u32Count = 0;
            if (m_bDllFound)
            {
                fixed (UInt32* pCount = &u32Count)
                {
                    int ret = 0;
                    if (IntPtr.Size == 4)
                    {
                        ret = ToolsWrapper.GetCompressedFrames_32(s32VideoID, pCount);
                    }
                    else
                    {
                        ret = ToolsWrapper.GetCompressedFrames_64(s32VideoID, pCount);
                    }
                    retValue = (Status)ret;
                }
            }
            else
            {
                retValue = Status.NoSuccess;
            }

            return retValue;
        }


        /// <summary>
        /// Gets the count of the lost frames by the AVI recording. (can also be called after Stop)
        /// </summary>
        /// <param name="s32VideoID">VideoID returned by Init</param>
        /// <param name="u32Count">Frame count</param>
        /// <returns></returns>
        public unsafe Status GetLostCount(int s32VideoID, out UInt32 u32Count)
        {
            Status retValue = Status.Success;
            u32Count = 0;

            if (m_bDllFound)
            {
                fixed (UInt32* pCount = &u32Count)
                {
                    int ret = 0;
                    if (IntPtr.Size == 4)
                    {
                        ret = ToolsWrapper.GetLostFrames_32(s32VideoID, pCount);
                    }
                    else
                    {
                        ret = ToolsWrapper.GetLostFrames_64(s32VideoID, pCount);
                    }
                    retValue = (Status)ret;
                }
            }
            else
            {
                retValue = Status.NoSuccess;
            }

            return retValue;
        }

        /// <summary>
        /// Gets the size of the AVI file in MB. (can also be called after Stop)
        /// </summary>
        /// <param name="s32VideoID">VideoID returned by Init</param>
        /// <param name="f64Size">AVI file size in MB</param>
        /// <returns></returns>
        public unsafe Status GetSize(int s32VideoID, out Single f64Size)
        {
            Status retValue = Defines.Status.Success;
            f64Size = 0;
            if (m_bDllFound)
            {
                fixed (Single* pSize = &f64Size)
                {
                    int ret = 0;
                    if (IntPtr.Size == 4)
                    {
                        ret = ToolsWrapper.GetAviSize_32(s32VideoID, pSize);
                    }
                    else
                    {
                        ret = ToolsWrapper.GetAviSize_64(s32VideoID, pSize);
                    }
                    retValue = (Status)ret;
                }
            }
            else
            {
                retValue = Status.NoSuccess;
            }

            return retValue;
        }

        /// <summary>
        /// Private class to access dlls
        /// </summary>
        private class ToolsWrapper
        {
            [DllImport("uEye_tools_64", EntryPoint = "isavi_InitAVI", CallingConvention = CallingConvention.Cdecl)]
            public static unsafe extern Int32 InitAviX64(Int32* s32ID, Int32 hCam);

            [DllImport("uEye_tools_64", EntryPoint = "isavi_ExitAVI", CallingConvention = CallingConvention.Cdecl)]
            public static extern Int32 ExitAviX64(Int32 s32ID);

            [DllImport("uEye_tools_64", EntryPoint = "isavi_StartAVI", CallingConvention = CallingConvention.Cdecl)]
            public static extern Int32 StartAviX64(Int32 s32ID);

            [DllImport("uEye_tools_64", EntryPoint = "isavi_StopAVI", CallingConvention = CallingConvention.Cdecl)]
            public static extern Int32 StopAviX64(Int32 s32ID);

            [DllImport("uEye_tools_64", EntryPoint = "isavi_OpenAVIW", CallingConvention = CallingConvention.Cdecl)]
            public static unsafe extern Int32 OpenAviX64(Int32 s32ID, Char* pFileName);

            [DllImport("uEye_tools_64", EntryPoint = "isavi_SetFrameRate", CallingConvention = CallingConvention.Cdecl)]
            public static extern Int32 SetFramerateX64(Int32 s32ID, double f64Framerate);

            [DllImport("uEye_tools_64", EntryPoint = "isavi_SetImageQuality", CallingConvention = CallingConvention.Cdecl)]
            public static extern Int32 SetImageQualityX64(Int32 s32ID, Int32 s32Quality);

            [DllImport("uEye_tools_64", EntryPoint = "isavi_CloseAVI", CallingConvention = CallingConvention.Cdecl)]
            public static extern Int32 CloseAviX64(Int32 s32ID);

            [DllImport("uEye_tools_64", EntryPoint = "isavi_AddFrame", CallingConvention = CallingConvention.Cdecl)]
            public static unsafe extern Int32 AddFrameX64(Int32 s32ID, Byte* pMemory);

            [DllImport("uEye_tools_64", EntryPoint = "isavi_SetImageSize", CallingConvention = CallingConvention.Cdecl)]
            public static extern Int32 SetImageSizeX64(Int32 s32ID, Int32 s32ColorMode, Int32 s32Width, Int32 s32Height, Int32 s32PosX, Int32 s32PosY, Int32 s32LineOffset);

            [DllImport("uEye_tools_64", EntryPoint = "isavi_GetAVISize", CallingConvention = CallingConvention.Cdecl)]
            public static unsafe extern Int32 GetAviSize_64(Int32 s32ID, Single* fSize);

            [DllImport("uEye_tools_64", EntryPoint = "isavi_GetnCompressedFrames", CallingConvention = CallingConvention.Cdecl)]
            public static unsafe extern Int32 GetCompressedFrames_64(Int32 s32ID, UInt32* u32Frames);

            [DllImport("uEye_tools_64", EntryPoint = "isavi_GetnLostFrames", CallingConvention = CallingConvention.Cdecl)]
            public static unsafe extern Int32 GetLostFrames_64(Int32 s32ID, UInt32* u32Frames);

            [DllImport("uEye_tools_64", EntryPoint = "isavi_ResetFrameCounters", CallingConvention = CallingConvention.Cdecl)]
            public static extern Int32 ResetCounter_64(Int32 s32ID);


            [DllImport("uEye_tools", EntryPoint = "isavi_InitAVI", CallingConvention = CallingConvention.Cdecl)]
            public static unsafe extern Int32 InitAviX86(Int32* s32ID, Int32 hCam);

            [DllImport("uEye_tools", EntryPoint = "isavi_ExitAVI", CallingConvention = CallingConvention.Cdecl)]
            public static extern Int32 ExitAviX86(Int32 s32ID);

            [DllImport("uEye_tools", EntryPoint = "isavi_StartAVI", CallingConvention = CallingConvention.Cdecl)]
            public static extern Int32 StartAviX86(Int32 s32ID);

            [DllImport("uEye_tools", EntryPoint = "isavi_StopAVI", CallingConvention = CallingConvention.Cdecl)]
            public static extern Int32 StopAviX86(Int32 s32ID);

            [DllImport("uEye_tools", EntryPoint = "isavi_OpenAVIW", CallingConvention = CallingConvention.Cdecl)]
            public static unsafe extern Int32 OpenAviX86(Int32 s32ID, Char* pFileName);

            [DllImport("uEye_tools", EntryPoint = "isavi_SetFrameRate", CallingConvention = CallingConvention.Cdecl)]
            public static extern Int32 SetFramerateX86(Int32 s32ID, double f64Framerate);

            [DllImport("uEye_tools", EntryPoint = "isavi_SetImageQuality", CallingConvention = CallingConvention.Cdecl)]
            public static extern Int32 SetImageQualityX86(Int32 s32ID, Int32 s32Quality);

            [DllImport("uEye_tools", EntryPoint = "isavi_CloseAVI", CallingConvention = CallingConvention.Cdecl)]
            public static extern Int32 CloseAviX86(Int32 s32ID);

            [DllImport("uEye_tools", EntryPoint = "isavi_AddFrame", CallingConvention = CallingConvention.Cdecl)]
            public static unsafe extern Int32 AddFrameX86(Int32 s32ID, Byte* pMemory);

            [DllImport("uEye_tools", EntryPoint = "isavi_SetImageSize", CallingConvention = CallingConvention.Cdecl)]
            public static extern Int32 SetImageSizeX86(Int32 s32ID, Int32 s32ColorMode, Int32 s32Width, Int32 s32Height, Int32 s32PosX, Int32 s32PosY, Int32 s32LineOffset);

            [DllImport("uEye_tools", EntryPoint = "isavi_GetAVISize", CallingConvention = CallingConvention.Cdecl)]
            public static unsafe extern Int32 GetAviSize_32(Int32 s32ID, Single* fSize);

            [DllImport("uEye_tools", EntryPoint = "isavi_GetnCompressedFrames", CallingConvention = CallingConvention.Cdecl)]
            public static unsafe extern Int32 GetCompressedFrames_32(Int32 s32ID, UInt32* u32Frames);

            [DllImport("uEye_tools", EntryPoint = "isavi_GetnLostFrames", CallingConvention = CallingConvention.Cdecl)]
            public static unsafe extern Int32 GetLostFrames_32(Int32 s32ID, UInt32* u32Frames);

            [DllImport("uEye_tools", EntryPoint = "isavi_ResetFrameCounters", CallingConvention = CallingConvention.Cdecl)]
            public static extern Int32 ResetCounter_32(Int32 s32ID);

  
        }
    }
}
