using System;
using System.Text;
using uEye.Streaming;
using uEye.Streaming.Defines;
using uEye.Types;
using System.Runtime.InteropServices;


namespace uEye.Streaming
{
    /// <summary>
    /// Wrapper over the single native is_Stream entry: every operation is a command code plus a
    /// pointer to a struct and that struct's size in bytes.
    /// </summary>
    public class Stream
    {
        /// <summary>
        /// Set after the INIT command returns without a missing-library exception, whatever status
        /// it returns. All other calls give NO_SUCCESS until then.
        /// </summary>
        private bool m_dllLoaded = false;

        public Stream()
        {
        }

        public Status Init()
        {
            // With no port given, the default is 8554.
            return Init(8554);
        }

        public Status Init(ushort port)
        {
            Status nRet = Status.SUCCESS;
            unsafe
            {
                try
                {
                    // The port is widened to a 4-byte uint because the INIT command is passed its
                    // address and size; Marshal.SizeOf(p) is 4.
                    uint p = port;
                    nRet = (Status)ApiWrapper.Stream(ApiWrapper.Command.IS_STREAM_INIT, &p, Marshal.SizeOf(p));
                    // Set even if the native INIT returns a failure status; it only records that
                    // the library could be loaded.
                    m_dllLoaded = true;
                }
                catch (DllNotFoundException e)
                {
                    nRet = Status.NO_SUCCESS;
                }
            }
            return nRet;
        }

        public Status Exit()
        {
            if (m_dllLoaded)
            {
                Status nRet = Status.SUCCESS;
                unsafe
                {
                    nRet = (Status)ApiWrapper.Stream(ApiWrapper.Command.IS_STREAM_EXIT, ((void*)IntPtr.Zero), 0);
                }
                return nRet;
            }
            else
            {
                return Status.NO_SUCCESS;
            }
        }

        public unsafe Status AddSession(ref SessionInfo info)
        {
            if (m_dllLoaded)
            {
                Status nRet = Status.SUCCESS;
                // cbSizeOfStruct must hold the managed struct size so the native side can check
                // the layout. The three text fields are fixed 20-byte buffers.
                ApiWrapper.Types.IS_SESSION_INFO sessionInfo = new ApiWrapper.Types.IS_SESSION_INFO();
                sessionInfo.cbSizeOfStruct = sizeof(ApiWrapper.Types.IS_SESSION_INFO);
                // Copies at most 20 bytes of ASCII. A name of 20 or more characters fills the
                // buffer with no terminating zero, so the native side sees it as 19 characters
                // plus zero only when the name is 19 characters or shorter. A null string throws.
                Marshal.Copy(Encoding.ASCII.GetBytes(info.strName), 0, (IntPtr)sessionInfo.strName, Math.Min(20, info.strName.Length));
                Marshal.Copy(Encoding.ASCII.GetBytes(info.strInfo), 0, (IntPtr)sessionInfo.strInfo, Math.Min(20, info.strInfo.Length));
                Marshal.Copy(Encoding.ASCII.GetBytes(info.strDescription), 0, (IntPtr)sessionInfo.strDescription, Math.Min(20, info.strDescription.Length));
                int ret = ApiWrapper.Stream(ApiWrapper.Command.IS_STREAM_ADD_SESSION, &sessionInfo, Marshal.SizeOf(sessionInfo));
                if (ret == (int)Status.SUCCESS)
                {
                    // The session ID and URL are read back only on success; on failure info keeps
                    // what the caller passed in.
                    info.idSession = (IntPtr)sessionInfo.idSession;
                    info.strURL = Marshal.PtrToStringAnsi((IntPtr)sessionInfo.strURL);
                }
                return (Status)ret;
            }
            else
            {
                return Status.NO_SUCCESS;
            }
        }

        public unsafe Status RemoveSession(IntPtr sessionID)
        {
            if (m_dllLoaded)
            {
                // The IntPtr value itself is sent as the parameter pointer, with its size (4 or 8)
                // as the length.
                return (Status)ApiWrapper.Stream(ApiWrapper.Command.IS_STREAM_REMOVE_SESSION, (void*)sessionID, Marshal.SizeOf(sessionID));
            }
            else
            {
                return Status.NO_SUCCESS;
            }
        }

        public unsafe Status AddStream(ref VideoStreamInfo info)
        {
            if (m_dllLoaded)
            {
                Status nRet = Status.SUCCESS;
                ApiWrapper.Types.IS_STREAM_INFO streamInfo = new ApiWrapper.Types.IS_STREAM_INFO();
                streamInfo.cbSizeOfStruct = sizeof(ApiWrapper.Types.IS_STREAM_INFO);
                streamInfo.idSession = (void*)info.idSession;
                // The stream type is video here, and pStreamData must point at a video
                // configuration to match.
                streamInfo.streamType = (uint)Defines.Types.Video;
                ApiWrapper.Types.IS_STREAM_VIDEO_CONFIGURATION videoStreamConfig = new ApiWrapper.Types.IS_STREAM_VIDEO_CONFIGURATION();
                videoStreamConfig.cbSizeOfStruct = sizeof(ApiWrapper.Types.IS_STREAM_VIDEO_CONFIGURATION);
                videoStreamConfig.srcWidth = info.videoConfiguration.srcWidth;
                videoStreamConfig.srcHeight = info.videoConfiguration.srcHeight;
                videoStreamConfig.dstWidth = info.videoConfiguration.dstWidth;
                videoStreamConfig.dstHeight = info.videoConfiguration.dstHeight;
                videoStreamConfig.srcPixelformat = (uint)info.videoConfiguration.srcPixelformat;
                videoStreamConfig.dstPixelformat = (uint)info.videoConfiguration.dstPixelformat;
                videoStreamConfig.srcCodec = (uint)info.videoConfiguration.srcCodec;
                videoStreamConfig.dstCodec = (uint)info.videoConfiguration.dstCodec;
                videoStreamConfig.framerate = info.videoConfiguration.framerate;
                videoStreamConfig.bitrate = info.videoConfiguration.bitrate;
                // Points at a stack local, so the pointer is valid only during this call.
                streamInfo.pStreamData = &videoStreamConfig;

                int ret = ApiWrapper.Stream(ApiWrapper.Command.IS_STREAM_ADD_STREAM, &streamInfo, Marshal.SizeOf(streamInfo));
                if (ret == (int)Status.SUCCESS)
                {
                    info.idStream = (System.IntPtr)streamInfo.idStream;
                }
                return (Status)ret;
            }
            else
            {
                return Status.NO_SUCCESS;
            }
        }

        public unsafe Status SubmitData(PayloadData data)
        {
            if (m_dllLoaded)
            {
                Status nRet = Status.SUCCESS;
                ApiWrapper.Types.IS_STREAM_PAYLOAD_DATA payloadData = new ApiWrapper.Types.IS_STREAM_PAYLOAD_DATA();
                payloadData.cbSizeOfStruct = sizeof(ApiWrapper.Types.IS_STREAM_PAYLOAD_DATA);
                payloadData.idSession = (void*)data.idSession;
                payloadData.idStream = (void*)data.idStream;
                payloadData.pData = (void*)data.pData;
                payloadData.cbSizeOfData = data.cbSizeOfData;
                return (Status)ApiWrapper.Stream(ApiWrapper.Command.IS_STREAM_SUBMIT_DATA, &payloadData, Marshal.SizeOf(payloadData));
            }
            else
            {
                return Status.NO_SUCCESS;
            }
        }

        public unsafe Status GetSessionInfo(IntPtr sessionID, out SessionInfo info)
        {
            if (m_dllLoaded)
            {
                ApiWrapper.Types.IS_SESSION_INFO sessionInfo = new ApiWrapper.Types.IS_SESSION_INFO();
                sessionInfo.cbSizeOfStruct = sizeof(ApiWrapper.Types.IS_SESSION_INFO);
                sessionInfo.idSession = (void*)sessionID;
                int ret = ApiWrapper.Stream(ApiWrapper.Command.IS_STREAM_GET_SESSION_INFO, &sessionInfo, Marshal.SizeOf(sessionInfo));

                // info is filled even when the call fails, from whatever the struct holds; check
                // the returned status first.
                info = new SessionInfo();
                info.idSession = (IntPtr)sessionInfo.idSession;
                // Each text ends at its terminating zero, as AddSession reads the URL.
                info.strName = Marshal.PtrToStringAnsi((IntPtr)sessionInfo.strName);
                info.strInfo = Marshal.PtrToStringAnsi((IntPtr)sessionInfo.strInfo);
                info.strDescription = Marshal.PtrToStringAnsi((IntPtr)sessionInfo.strDescription);
                info.strURL = Marshal.PtrToStringAnsi((IntPtr)sessionInfo.strURL);
                return (Status)ret;
            }
            else
            {
                info = new SessionInfo();
                return Status.NO_SUCCESS;
            }
        }

        private class ApiWrapper
        {
            /// <summary>
            /// Both imports bind the same library and entry point. The 32/64-bit choice in Stream
            /// relies on the process loading the matching build of ueye_stream.
            /// </summary>
            [DllImport("ueye_stream", CallingConvention = CallingConvention.Cdecl, EntryPoint = "is_Stream")]
            extern unsafe static int Stream_64(int u32Command, void* pParam, int u32SizeOfParam);
            [DllImport("ueye_stream", CallingConvention = CallingConvention.Cdecl, EntryPoint = "is_Stream")]
            extern unsafe static int Stream_32(int u32Command, void* pParam, int u32SizeOfParam);

            public static unsafe int Stream(Command u32Command, void* pParam, int u32SizeOfParam)
            {
                int ret = 0;
                if (IntPtr.Size == 8)
                {
                    ret = Stream_64((int)u32Command, pParam, u32SizeOfParam);
                }
                else
                {
                    ret = Stream_32((int)u32Command, pParam, u32SizeOfParam);
                }
                return ret;
            }

            public enum Command : int
            {
                IS_STREAM_INIT                  = 0,  //!< Initializes the streaming library.
                IS_STREAM_EXIT                  = 1,  //!< Deinitializes the streaming library.
                IS_STREAM_ADD_SESSION           = 2,  //!< Adds a new streaming session.
                IS_STREAM_REMOVE_SESSION        = 3,  //!< Removes a streaming session.
                IS_STREAM_ADD_STREAM            = 4,  //!< Adds a new data stream to a session.
                IS_STREAM_SUBMIT_DATA           = 5,  //!< Submits data for streaming.
                IS_STREAM_GET_SESSION_INFO      = 6,  //!< Gets information about a session.
            }

            public class Types
            {
                /// <summary>
                /// The field order and sizes must match the native struct, since it is passed by
                /// pointer with its own size in bytes.
                /// </summary>
                public struct IS_SESSION_INFO
                {
                    public int cbSizeOfStruct; //!< Size of the structure in bytes. Must be initialized by the caller.
                    public unsafe void* idSession; //!< The session ID.
                    public unsafe fixed byte strName[20]; //!< Session name. Will be filled automatically. Up to 19 ASCII characters with terminating zero.
                    public unsafe fixed byte strInfo[20]; //!< Session info. Optional set by the caller. Maximum of 19 ASCII characters plus terminating zero.
                    public unsafe fixed byte strDescription[20]; //!< Session description. Optional set by the caller. Maximum of 19 ASCII characters plus terminating zero.
                    public unsafe fixed byte strURL[255]; //!< URL to use for receiving the stream. Will be filled by the driver after AddSession().
                }

                public struct IS_STREAM_INFO
                {
                    public int cbSizeOfStruct; //!< Size of the structure in bytes. Must be initialized by the caller.
                    public unsafe void* idSession; //!< The session ID where the stream will be added.
                    public unsafe void* idStream; //!< The stream ID. Will be filled automatically.
                    public uint streamType; //!< The type of data for the stream. See enum payloadType.
                    public unsafe void* pStreamData; //!< The initial data for the stream.
                }

                public struct IS_STREAM_PAYLOAD_DATA
                {
                    public int cbSizeOfStruct; //!< Size of the structure in bytes. Must be initialized by the caller.
                    public unsafe void* idSession; //!< The session ID.
                    public unsafe void* idStream; //!< The stream ID to use.
                    public unsafe void* pData; //!< Pointer to the data to submit.
                    public int cbSizeOfData; //!< Size of the data in bytes.
                }

                public struct IS_STREAM_VIDEO_CONFIGURATION
                {
                    public int cbSizeOfStruct; //!< Size of the structure in bytes. Must be initialized by the caller.
                    public int srcWidth; //!< The source video width.
                    public int srcHeight; //!< The source video height.
                    public int dstWidth; //!< The destination video width for the stream. Set to 0 to use the source width.
                    public int dstHeight; //!< The destination video height for the stream. Set to 0 to use the source height.
                    public uint srcPixelformat; //!< The source pixel format.
                    public uint dstPixelformat; //!< The destination pixel format for the stream. Set to 0 (autoSelect) to use the source pixel format.
                    public uint srcCodec; //!< The source video codec.
                    public uint dstCodec; //!< The destination video codec for the stream. Set to 0 (autoSelect) to use the source codec.
                    public int framerate; //!< The virtual framerate for the video stream. Must be >= 1.
                    public uint bitrate; //!< The bitrate to use for encoding. Bitrate >= 0.
                }
            }
        }

    }
}
