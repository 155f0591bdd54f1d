/*
 * Reads camera, sensor, image, status, error and bandwidth information for one camera, and
 * switches error reporting and capture statistics. The private ApiWrapper holds the native struct
 * layouts and pairs of imports for the same native entry point, one from the 64-bit library and
 * one from the 32-bit library. Each public wrapper picks the pair member by IntPtr.Size. The
 * public methods pass m_CameraHandle and the address of a stack struct to a wrapper, copy the
 * fields into managed Types objects, and cast the native return code to Defines.Status. Device
 * info and bandwidth methods need m_CamParent and report NoSuccess without it; bandwidth combines
 * pixel format, color conversion, camera info and timing queries.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Runtime.InteropServices;

namespace uEye
{
    public class Information : IBaseSubCamera
    {
        internal Information()
            : base()
        { }

        public Information(Camera camParent)
            : base(camParent)
        { }

        /// <summary>
        /// Each native function is imported twice with the same entry point, and the public method
        /// of the same name calls the 64-bit import when IntPtr.Size is 8 and the 32-bit import
        /// otherwise. Where a wrapper first sets ret to NoSuccess, both branches overwrite it, so
        /// callers always get the native return code.
        /// </summary>
        private class ApiWrapper
        {
            public class Types
            {
                /// <summary>
                /// Passed by pointer with no size argument, so field order and fixed buffer lengths
                /// make up the memory the native call writes. The sbyte buffers hold character data
                /// that GetCameraInfo turns into strings.
                /// </summary>
                public struct CAMINFO
                {
                    public unsafe fixed sbyte strSerNo[12];
                    public unsafe fixed sbyte strId[20];
                    public unsafe fixed sbyte strVersion[10];
                    public unsafe fixed sbyte strDate[12];
                    public Byte bySelect;
                    public Byte byType;
                    public unsafe fixed byte reserved[8];
                }

                /// <summary>
                /// Filled by GetImageInfo, which passes Marshal.SizeOf of this struct as the buffer
                /// size. The reserved buffers keep the later fields at their offsets, and
                /// s32Reserved3 is still read and exposed as NumberOfResents.
                /// </summary>
                public struct IMAGEINFO
                {
                    public int s32Flags;                                // image status flags
                    public unsafe fixed byte Reserved1[4];
                    public UInt64 u64TimestampDevice;             // timestamp device at the begin of transfer from HOST to PC memory (actual time line)

                    public UInt16 u16Year;                            // time and data of transfer to PC (old time line)
                    public UInt16 u16Month;
                    public UInt16 u16Day;
                    public UInt16 u16Hour;
                    public UInt16 u16Minute;
                    public UInt16 u16Second;
                    public UInt16 u16Milliseconds;

                    public unsafe fixed byte Reserved[10];
                    public int s32IoStatus;
                    public Int16 s16AOIIndex;
                    public Int16 s16AOICycle;

                    public UInt64 u64FrameNumber;               // internal frame counter (1...n continuous)
                    public Int32 s32ImageBuffers;                 // buffers with valid image, ref. = [0]
                    public int s32ImageBuffersInUse;              // memory in use / ref. = [0]
                    public int s32Reserved3;
                    public int s32ImageHeight;                    // content image height / ref. = [0]
                    public int s32ImageWidth;                     // content image width / ref. = [0] 
                    public int s32HostProcessTime;                // host processing time

                    public Byte s8SequencerIndex;
                }

                /// <summary>
                /// The Int32 feature fields are flags that GetSensorInfo turns into bools by
                /// comparing with 1; strSensorName becomes the sensor name string.
                /// </summary>
                public struct SENSORINFO
                {
                    public UInt16 s32SensorId;                          // sensor ID
                    public unsafe fixed sbyte strSensorName[32];        // string of sensor type

                    public Byte byColorMode;                      // color mode of sensor
                    public Int32 s32MaxWidth;                           // Max width of sensor
                    public Int32 s32MaxHeight;                          // Max height of sensor

                    public Int32 bMasterGain;                           // sensor features: master gain
                    public Int32 bRGain;                                // sensor features: separated R, G, B gains 
                    public Int32 bGGain;
                    public Int32 bBGain;
                    public Int32 bGlobShutter;                          // sensor features: global shutter
                    public UInt16 u16PixelSize;                         // sensor's pixel size
                    public Byte u8UpperLeftBayerPixel;                   // upper left bayer pixel

                    public unsafe fixed byte reserved[13];
                }

                public enum UEYE_CAPTURE_STATUS : int
                {
                    IS_CAP_STATUS_API_NO_DEST_MEM = 0xa2,
                    IS_CAP_STATUS_API_CONVERSION_FAILED = 0xa3,
                    IS_CAP_STATUS_API_IMAGE_LOCKED = 0xa5,
                    IS_CAP_STATUS_DRV_OUT_OF_BUFFERS = 0xb2,
                    IS_CAP_STATUS_DRV_DEVICE_NOT_READY = 0xb4,
                    IS_CAP_STATUS_USB_TRANSFER_FAILED = 0xc7,
                    IS_CAP_STATUS_DEV_TIMEOUT = 0xd6,
                    IS_CAP_STATUS_DEV_MISSED_IMAGES = 0xe5,
                    IS_CAP_STATUS_DEV_FRAME_CAPTURE_FAILED = 0xd9,
                    IS_CAP_STATUS_ETH_BUFFER_OVERRUN = 0xe4,
                    IS_CAP_STATUS_ETH_MISSED_IMAGES = 0xe5,
                }

                /// <summary>
                /// Fixed layout of 4 bytes of total count, 60 reserved bytes and 256 Int32 detail
                /// counters, 1088 bytes in all.
                /// </summary>
                public struct UEYE_CAPTURE_STATUS_INFO
                {
                    /// <summary>
                    /// [out] total number of all capture errors since last start of the driver (reset by setting "is_CaptureStatus()" function)
                    /// </summary>
                    public Int32 dwCapStatusCnt_Total;

                    public unsafe fixed byte reserved[60];

                    public unsafe fixed Int32 adwCapStatusCnt_Detail[256];
                }
            }

            /// <summary>
            /// Values overlap because each belongs to a different native call: 0x8000 is both the
            /// error-report mode query and the camera-status query, and 1 is both "enable error
            /// report" and "reset capture status". What a value means depends on which wrapper
            /// receives it.
            /// </summary>
            public enum Command
            {
                IS_GET_ERR_REP_MODE = 0x8000,
                IS_ENABLE_ERR_REP = 1,
                IS_DISABLE_ERR_REP = 0,

                IS_CAPTURE_STATUS_INFO_CMD_RESET = 1,
                IS_CAPTURE_STATUS_INFO_CMD_GET = 2,

                IS_GET_STATUS = 0x8000,
            }

            [DllImport("ueye_api_64", EntryPoint = "is_GetCameraInfo", CallingConvention = CallingConvention.Cdecl)]
            private static extern unsafe int GetCameraInfo_64(Int32 s32Cam, void* data);

            [DllImport("ueye_api", EntryPoint = "is_GetCameraInfo", CallingConvention = CallingConvention.Cdecl)]
            private static extern unsafe int GetCameraInfo_32(Int32 s32Cam, void* data);

            public static unsafe int GetCameraInfo(Int32 s32Cam, void* data)
            {
                Int32 ret = Defines.Status.NoSuccess.Int();

                if (IntPtr.Size == 8)
                {
                    ret = GetCameraInfo_64(s32Cam, data);
                }
                else
                {
                    ret = GetCameraInfo_32(s32Cam, data);
                }

                return ret;
            }

            [DllImport("ueye_api_64", EntryPoint = "is_GetSensorInfo", CallingConvention = CallingConvention.Cdecl)]
            private static extern unsafe int GetSensorInfo_64(Int32 s32Cam, void* data);

            [DllImport("ueye_api", EntryPoint = "is_GetSensorInfo", CallingConvention = CallingConvention.Cdecl)]
            private static extern unsafe int GetSensorInfo_32(Int32 s32Cam, void* data);

            public static unsafe int GetSensorInfo(Int32 s32Cam, void* data)
            {
                Int32 ret = Defines.Status.NoSuccess.Int();

                if (IntPtr.Size == 8)
                {
                    ret = GetSensorInfo_64(s32Cam, data);
                }
                else
                {
                    ret = GetSensorInfo_32(s32Cam, data);
                }

                return ret;
            }

            [DllImport("ueye_api_64", EntryPoint = "is_SetErrorReport", CallingConvention = CallingConvention.Cdecl)]
            private static extern Int32 ErrorReport_64(Int32 s32Cam, Int32 s32Value);

            [DllImport("ueye_api", EntryPoint = "is_SetErrorReport", CallingConvention = CallingConvention.Cdecl)]
            private static extern Int32 ErrorReport_32(Int32 s32Cam, Int32 s32Value);

            public static Int32 ErrorReport(Int32 s32Cam, Int32 s32Value)
            {
                Int32 ret = Defines.Status.NoSuccess.Int();

                if (IntPtr.Size == 8)
                {
                    ret = ErrorReport_64(s32Cam, s32Value);
                }
                else
                {
                    ret = ErrorReport_32(s32Cam, s32Value);
                }

                return ret;
            }


            [DllImport("ueye_api_64", EntryPoint = "is_DeviceInfo", CallingConvention = CallingConvention.Cdecl)]
            private static unsafe extern Int32 GetDeviceInfo_64(Int32 s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam);

            [DllImport("ueye_api", EntryPoint = "is_DeviceInfo", CallingConvention = CallingConvention.Cdecl)]
            private static unsafe extern Int32 GetDeviceInfo_32(Int32 s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam);

            /// <summary>
            /// Same 64/32-bit dispatch, returning the native code directly; the caller supplies the
            /// command, the buffer and its size in bytes.
            /// </summary>
            public static unsafe int GetDeviceInfo(Int32 s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam)
            {
                if (IntPtr.Size == 8)
                {
                    return GetDeviceInfo_64(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                }

                return GetDeviceInfo_32(s32CamHandle, u32Command, pParam, u32SizeOfParam);
            }
            
            [DllImport("ueye_api_64", EntryPoint = "is_CaptureStatus", CallingConvention = CallingConvention.Cdecl)]
            private static unsafe extern Int32 CaptureStatus_64(Int32 s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam);

            [DllImport("ueye_api", EntryPoint = "is_CaptureStatus", CallingConvention = CallingConvention.Cdecl)]
            private static unsafe extern Int32 CaptureStatus_32(Int32 s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam);

            /// <summary>
            /// ResetCaptureStatus calls this with a null buffer and size 0, since the reset command
            /// returns no data.
            /// </summary>
            public static unsafe Int32 CaptureStatus(Int32 s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam)
            {
                if (IntPtr.Size == 8)
                {
                    return CaptureStatus_64(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                }

                return CaptureStatus_32(s32CamHandle, u32Command, pParam, u32SizeOfParam);
            }

            [DllImport("ueye_api_64", EntryPoint = "is_CameraStatus", CallingConvention = CallingConvention.Cdecl)]
            private static extern Int32 CameraStatus_64(Int32 s32Cam, Int32 s32Info, Int32 s32Value);

            [DllImport("ueye_api", EntryPoint = "is_CameraStatus", CallingConvention = CallingConvention.Cdecl)]
            private static extern Int32 CameraStatus_32(Int32 s32Cam, Int32 s32Info, Int32 s32Value);

            /// <summary>
            /// One native function serves both directions: SetCameraStatus passes the new value,
            /// while GetCameraStatus passes IS_GET_STATUS and reads the current value from the
            /// return.
            /// </summary>
            public static Int32 CameraStatus(Int32 s32Cam, Int32 s32Info, Int32 s32Value)
            {
                Int32 ret = Defines.Status.NoSuccess.Int();

                if (IntPtr.Size == 8)
                {
                    ret = CameraStatus_64(s32Cam, s32Info, s32Value);
                }
                else
                {
                    ret = CameraStatus_32(s32Cam, s32Info, s32Value);
                }

                return ret;
            }

            [DllImport("ueye_api_64", EntryPoint = "is_GetUsedBandwidth", CallingConvention = CallingConvention.Cdecl)]
            private static extern Int32 GetUsedBandwidth_64(Int32 s32Cam);

            [DllImport("ueye_api", EntryPoint = "is_GetUsedBandwidth", CallingConvention = CallingConvention.Cdecl)]
            private static extern Int32 GetUsedBandwidth_32(Int32 s32Cam);

            /// <summary>
            /// The native return value is the measurement itself rather than a status code, and
            /// GetUsedBandwidth passes it through unchanged.
            /// </summary>
            public static Int32 GetUsedBandwidth(Int32 s32Cam)
            {
                Int32 ret = Defines.Status.NoSuccess.Int();

                if (IntPtr.Size == 8)
                {
                    ret = GetUsedBandwidth_64(s32Cam);
                }
                else
                {
                    ret = GetUsedBandwidth_32(s32Cam);
                }

                return ret;
            }

            [DllImport("ueye_api_64", EntryPoint = "is_GetBusSpeed", CallingConvention = CallingConvention.Cdecl)]
            private static extern Int32 GetBusSpeed_64(Int32 s32Cam);

            [DllImport("ueye_api", EntryPoint = "is_GetBusSpeed", CallingConvention = CallingConvention.Cdecl)]
            private static extern Int32 GetBusSpeed_32(Int32 s32Cam);

            /// <summary>
            /// As with GetUsedBandwidth, the native return value is the bus speed itself, which
            /// GetBusSpeed hands back as s32Value.
            /// </summary>
            public static Int32 GetBusSpeed(Int32 s32Cam)
            {
                Int32 ret = Defines.Status.NoSuccess.Int();

                if (IntPtr.Size == 8)
                {
                    ret = GetBusSpeed_64(s32Cam);
                }
                else
                {
                    ret = GetBusSpeed_32(s32Cam);
                }

                return ret;
            }

            [DllImport("ueye_api_64", EntryPoint = "is_GetError", CallingConvention = CallingConvention.Cdecl)]
            private static extern unsafe Int32 GetError_64(Int32 s32Cam, Int32* s32ErrCode, SByte** ppErr);

            [DllImport("ueye_api", EntryPoint = "is_GetError", CallingConvention = CallingConvention.Cdecl)]
            private static extern unsafe Int32 GetError_32(Int32 s32Cam, Int32* s32ErrCode, SByte** ppErr);

            /// <summary>
            /// The native call writes the error code and a pointer to the message text into the two
            /// locals through their addresses. The text is then copied into a managed string, read
            /// up to its null terminator, so the caller holds no native pointer.
            /// </summary>
            public static unsafe Int32 GetError(Int32 s32Cam, out Int32 s32ErrCode, out String strError)
            {
                Int32 ret = Defines.Status.NoSuccess.Int();

                Int32 errCode = 0;
                SByte* errMsg = null;

                if (IntPtr.Size == 8)
                {
                    ret = GetError_64(s32Cam, &errCode, &errMsg);
                }
                else
                {
                    ret = GetError_32(s32Cam, &errCode, &errMsg);
                }

                s32ErrCode = errCode;
                strError = new string(errMsg);                

                return ret;
            }

            [DllImport("ueye_api_64", EntryPoint = "is_GetImageInfo", CallingConvention = CallingConvention.Cdecl)]
            private static unsafe extern Int32 GetImageInfo_64(Int32 s32Cam, Int32 s32MemID, void* data, Int32 s32Size);

            [DllImport("ueye_api", EntryPoint = "is_GetImageInfo", CallingConvention = CallingConvention.Cdecl)]
            private static unsafe extern Int32 GetImageInfo_32(Int32 s32Cam, Int32 s32MemID, void* data, Int32 s32Size);

            /// <summary>
            /// Passes the caller's size along with the buffer so the native side knows how many
            /// bytes it may fill.
            /// </summary>
            public static unsafe Int32 GetImageInfo(Int32 s32Cam, Int32 s32MemID, void* data, Int32 s32Size)
            {
                Int32 ret = Defines.Status.NoSuccess.Int();

                if (IntPtr.Size == 8)
                {
                    ret = GetImageInfo_64(s32Cam, s32MemID, data, s32Size);
                }
                else
                {
                    ret = GetImageInfo_32(s32Cam, s32MemID, data, s32Size);
                }

                return ret;
            }
        }

        /// <summary>
        /// Two steps: ask the parent's Device for its device ID, then look that ID up through
        /// Info.Camera. A failed ID lookup returns its status and leaves deviceInfo as the freshly
        /// created empty object; with no parent camera the result is NoSuccess.
        /// </summary>
        public Defines.Status GetDeviceInfo(out Types.DeviceInformation deviceInfo)
        {
            Defines.Status ret = Defines.Status.Success;

            deviceInfo = new Types.DeviceInformation();

            if (m_CamParent != null)
            {
                Int32 devId = 0;

                ret = m_CamParent.Device.GetDeviceID(out devId);
                if (ret == Defines.Status.Success)
                {
                    ret = Info.Camera.GetDeviceInfo(devId, out deviceInfo);
                }
            }
            else
            {
                ret = Defines.Status.NoSuccess;
            }

            return ret;
        }

        /// <summary>
        /// Same two-step lookup as the other overload, but the ID resolves to the Ethernet-specific
        /// device information type.
        /// </summary>
        public Defines.Status GetDeviceInfo(out Types.ETH.DeviceInformation ethDeviceInfo)
        {
            Defines.Status ret = Defines.Status.Success;

            ethDeviceInfo = new Types.ETH.DeviceInformation();

            if (m_CamParent != null)
            {
                Int32 devId = 0;

                ret = m_CamParent.Device.GetDeviceID(out devId);
                if (ret == Defines.Status.Success)
                {
                    ret = Info.Camera.GetDeviceInfo(devId, out ethDeviceInfo);
                }
            }
            else
            {
                ret = Defines.Status.NoSuccess;
            }

            return ret;
        }

        /// <summary>
        /// The native struct lives on the stack, so its address can be passed without pinning. On a
        /// non-success code, sensorInfo stays a default object and the raw native code is returned
        /// cast to Defines.Status.
        /// </summary>
        public unsafe Defines.Status GetSensorInfo(out Types.SensorInfo sensorInfo)
        {
            sensorInfo = new Types.SensorInfo();

            ApiWrapper.Types.SENSORINFO sInfo = new ApiWrapper.Types.SENSORINFO();

            Int32 ret = ApiWrapper.GetSensorInfo(m_CameraHandle, &sInfo);
            if (ret == Defines.Status.Success.Int())
            {
                // Each flag counts as true only when it equals exactly 1, so 0 or any other value
                // gives false.
                sensorInfo.BlueGain = sInfo.bBGain == 1 ? true : false;
                sensorInfo.GreenGain = sInfo.bGGain == 1 ? true : false;
                sensorInfo.GlobalShutter = sInfo.bGlobShutter == 1 ? true : false;
                sensorInfo.MasterGain = sInfo.bMasterGain == 1 ? true : false;
                sensorInfo.RedGain = sInfo.bRGain == 1 ? true : false;

                // These enum casts copy the native numbers without checking that they name defined
                // members.
                sensorInfo.SensorColorMode = (Defines.SensorColorMode)sInfo.byColorMode;

                sensorInfo.MaxSize = new Types.Size<int>(sInfo.s32MaxWidth, sInfo.s32MaxHeight);
                sensorInfo.PixelSize = sInfo.u16PixelSize;
                sensorInfo.SensorID = (Defines.Sensor)sInfo.s32SensorId;
                sensorInfo.SensorName = new String(sInfo.strSensorName);
                sensorInfo.UpperLeftBayerPixel = (Defines.BayerPixel)sInfo.u8UpperLeftBayerPixel;
            }

            return (Defines.Status)ret;
        }

        /// <summary>
        /// The native call fills a stack CAMINFO; on success its board type, ID byte and character
        /// buffers are copied into cameraInfo, and on failure cameraInfo stays default.
        /// </summary>
        public unsafe Defines.Status GetCameraInfo(out Types.CameraInfo cameraInfo)
        {
            Defines.Status ret = Defines.Status.Success;

            cameraInfo = new Types.CameraInfo();

            ApiWrapper.Types.CAMINFO cInfo = new ApiWrapper.Types.CAMINFO();
            
            ret = (Defines.Status)ApiWrapper.GetCameraInfo(m_CameraHandle, &cInfo);
            if (ret == Defines.Status.Success)
            {
                cameraInfo.BoardType = (Defines.BoardType)cInfo.byType;

                cameraInfo.CameraID = cInfo.bySelect;
                cameraInfo.ID = new string(cInfo.strId);
                cameraInfo.SerialNumber = new string(cInfo.strSerNo);
                cameraInfo.Version = new string(cInfo.strVersion);

                // The date text splits on '.', with part 0 used as day, part 1 as month and part 2
                // as year. The year part goes through Interface.Helper.TrimNullTerminator first,
                // because it is the last part of a fixed 12-byte buffer. Convert.ToInt32 throws on
                // non-numeric text, and DateTime throws on out-of-range parts.
                string[] dateInfo = new String(cInfo.strDate).Split('.');
                if (dateInfo.Count() == 3)
                {
                    dateInfo[2] = Interface.Helper.TrimNullTerminator(dateInfo[2]);

                    cameraInfo.Date = new DateTime(System.Convert.ToInt32(dateInfo[2]), System.Convert.ToInt32(dateInfo[1]), System.Convert.ToInt32(dateInfo[0]));
                }
                else
                {
                    // Any date without exactly three parts becomes default(DateTime) instead of an
                    // exception.
                    cameraInfo.Date = new DateTime();
                }
            }

            return ret;
        }

        /// <summary>
        /// Same pattern as the other queries, for the image buffer named by s32MemId, with the
        /// struct size passed so the native side fills no more than IMAGEINFO holds.
        /// </summary>
        public unsafe Defines.Status GetImageInfo(Int32 s32MemId, out Types.ImageInfo imageInfo)
        {
            Defines.Status ret = Defines.Status.Success;

            imageInfo = new Types.ImageInfo();

            ApiWrapper.Types.IMAGEINFO imgInfo = new ApiWrapper.Types.IMAGEINFO();

            Int32 s32Size = Marshal.SizeOf(imgInfo);

            ret = (Defines.Status)ApiWrapper.GetImageInfo(m_CameraHandle, s32MemId, &imgInfo, s32Size);
            if (ret == Defines.Status.Success)
            {
                imageInfo.AOICycle = imgInfo.s16AOICycle;
                imageInfo.AOIIndex = imgInfo.s16AOIIndex;
                imageInfo.ImageBuffersCount = imgInfo.s32ImageBuffers;
                imageInfo.ImageBuffersInUse = imgInfo.s32ImageBuffersInUse;
                imageInfo.ImageSize = new Types.Size<int>(imgInfo.s32ImageWidth, imgInfo.s32ImageHeight);
                imageInfo.FrameNumber = imgInfo.u64FrameNumber;
                imageInfo.TimestampTick = imgInfo.u64TimestampDevice;
                imageInfo.HostProcessTime = imgInfo.s32HostProcessTime;
                imageInfo.IoStatus = imgInfo.s32IoStatus;
                imageInfo.SequencerIndex = imgInfo.s8SequencerIndex;
                // Built from the separate year to millisecond fields; the DateTime constructor
                // throws ArgumentOutOfRangeException if any of them is out of range, for example a
                // month of 0.
                imageInfo.TimestampSystem = new DateTime(imgInfo.u16Year, imgInfo.u16Month, imgInfo.u16Day, imgInfo.u16Hour, imgInfo.u16Minute, imgInfo.u16Second, imgInfo.u16Milliseconds);
                // The reserved native field is reinterpreted as unsigned, so a negative value
                // comes out as a large UInt32.
                imageInfo.NumberOfResents = (UInt32)imgInfo.s32Reserved3;
            }

            return ret;
        }

        /// <summary>
        /// Status kind and value go to the native call unchanged, and its return code becomes the
        /// result.
        /// </summary>
        public Defines.Status SetCameraStatus(Defines.CameraStatus cameraStatus, Int32 s32Status)
        {
            return (Defines.Status)ApiWrapper.CameraStatus(m_CameraHandle, (Int32)cameraStatus, s32Status);
        }

        /// <summary>
        /// The native return is the queried value itself, so it goes into s32Status and the method
        /// reports Success whatever came back.
        /// </summary>
        public Defines.Status GetCameraStatus(Defines.CameraStatus cameraStatus, out Int32 s32Status)
        {
            s32Status = ApiWrapper.CameraStatus(m_CameraHandle, (Int32)cameraStatus, ApiWrapper.Command.IS_GET_STATUS.Int());

            return Defines.Status.Success;
        }

        /// <summary>
        /// Resets the native capture-status counters; no buffer is involved.
        /// </summary>
        public unsafe Defines.Status ResetCaptureStatus()
        {
            return (Defines.Status)ApiWrapper.CaptureStatus(m_CameraHandle, (UInt32)ApiWrapper.Command.IS_CAPTURE_STATUS_INFO_CMD_RESET, null, 0);
        }

        /// <summary>
        /// true maps to IS_ENABLE_ERR_REP (1) and false to IS_DISABLE_ERR_REP (0).
        /// </summary>
        public Defines.Status SetEnableErrorReport(bool bEnable)
        {
            Int32 s32Value = bEnable ? ApiWrapper.Command.IS_ENABLE_ERR_REP.Int() : ApiWrapper.Command.IS_DISABLE_ERR_REP.Int();

            return (Defines.Status)ApiWrapper.ErrorReport(m_CameraHandle, s32Value);
        }

        /// <summary>
        /// The mode query returns the current mode as its value; only exactly IS_ENABLE_ERR_REP
        /// counts as enabled. Success is returned unconditionally.
        /// </summary>
        public Defines.Status GetEnableErrorReport(out bool bEnable)
        {
            Int32 status = Defines.Status.Success.Int();

            Int32 s32Value = 0;
            s32Value = ApiWrapper.ErrorReport(m_CameraHandle, ApiWrapper.Command.IS_GET_ERR_REP_MODE.Int());
            bEnable = s32Value == ApiWrapper.Command.IS_ENABLE_ERR_REP.Int() ? true : false;

            return (Defines.Status)status;
        }

        public Defines.Status GetLastError(out Int32 s32Error, out String strText)
        {
            return (Defines.Status)ApiWrapper.GetError(m_CameraHandle, out s32Error, out strText);
        }

        /// <summary>
        /// Same as the Int32 overload, but the native error code is cast to Defines.Status for
        /// callers that compare against known statuses.
        /// </summary>
        public Defines.Status GetLastError(out Defines.Status status, out String strText)
        {
            Int32 error = 0;
            Int32 ret = ApiWrapper.GetError(m_CameraHandle, out error, out strText);

            status = (Defines.Status)error;

            return (Defines.Status)ret;
        }

        /// <summary>
        /// Whatever the native call returns lands in s32Value, and the method always reports
        /// Success.
        /// </summary>
        public Defines.Status GetBusSpeed(out Int32 s32Value)
        {
            Int32 ret = Defines.Status.Success.Int();

            s32Value = ApiWrapper.GetBusSpeed(m_CameraHandle);

            return (Defines.Status)ret;
        }

        /// <summary>
        /// As with GetBusSpeed, the raw native return becomes s32Value and the result is always
        /// Success.
        /// </summary>
        public Defines.Status GetUsedBandwidth(out Int32 s32Value)
        {
            Int32 ret = Defines.Status.Success.Int();
                        
            s32Value = ApiWrapper.GetUsedBandwidth(m_CameraHandle);

            return (Defines.Status)ret;
        }

        /// <summary>
        /// Estimates bandwidth as pixel clock × overhead factor × bytes per pixel, so it needs a
        /// parent camera (NoSuccess otherwise). If the pixel format query fails, its status is
        /// returned with f64Value still 0. Example: a pixel clock of 40 on a USB board with 1 byte
        /// per pixel gives 40 × 1.16 × 1 = 46.4.
        /// </summary>
        public Defines.Status GetPeakBandwidth(out Double f64Value)
        {
            Defines.Status ret = Defines.Status.Success;

            f64Value = 0D;
            Int32 bpp = 0;

            if (m_CamParent != null)
            {
                ColorConverter hColorConv = new ColorConverter(m_CamParent);
                PixelFormat hPixelFormat = new PixelFormat(m_CamParent);

                Defines.ColorMode cm;

                ret = hPixelFormat.Get(out cm);
                if (ret == Defines.Status.Success)
                {
                    Defines.ColorConvertMode convertMode;
                    ret = hColorConv.Get(cm, out convertMode);
                    if (ret != Defines.Status.Success)
                    {
                        return ret;
                    }

                    Types.CameraInfo camInfo;
                    ret = GetCameraInfo(out camInfo);
                    if (ret != Defines.Status.Success)
                    {
                        return ret;
                    }

                    // Without hardware 3x3 conversion, data counts as 1 byte per pixel, except
                    // Mono12 on a board type exactly equal to Usb, which counts 2. With hardware
                    // conversion, the byte count comes from the pixel format, and the status of
                    // that call is not checked.
                    if (convertMode != Defines.ColorConvertMode.Hardware3X3)
                    {
                        if (cm == Defines.ColorMode.Mono12 && camInfo.BoardType == Defines.BoardType.Usb)
                        {
                            bpp = 2;
                        }
                        else
                        {
                            bpp = 1;
                        }
                    }
                    else
                    {
                        hPixelFormat.GetBytesPerPixel(out bpp);
                    }

                    // Packed CbYCrY doubles the byte count after the rule above, so 1 becomes 2.
                    if (cm == Defines.ColorMode.CBYCRYPacked)
                    {
                        bpp = 2 * bpp;
                    }

                    Timing hTiming = new Timing(m_CamParent);

                    Int32 pclock;
                    ret = hTiming.PixelClock.Get(out pclock);
                    if (ret != Defines.Status.Success)
                    {
                        return ret;
                    }

                    // Factor choice is a bit test for Usb, so any board type with the Usb bit set
                    // gets 1.16 and all others get 1.035. The Mono12 rule above uses exact
                    // equality instead.
                    if ((camInfo.BoardType & Defines.BoardType.Usb) == Defines.BoardType.Usb)
                    {
                        f64Value = pclock * 1.16 * bpp;
                    }
                    else
                    {
                        f64Value = pclock * 1.035 * bpp;
                    }
                }
            }
            else
            {
                ret = Defines.Status.NoSuccess;
            }

            return ret;
        }

        /// <summary>
        /// Estimates average bandwidth from AOI area × frame rate × overhead factor × bytes per
        /// pixel, divided by 1024 × 1024. Each sub-query returns its failing status at once,
        /// leaving f64Value 0. Example: a 640×480 AOI at 10 fps, non-USB, 1 byte per pixel: 307200
        /// × 10 × 1.035 = 3179520, divided by 1048576 gives about 3.03.
        /// </summary>
        public Defines.Status GetAvgBandwidth(out Double f64Value)
        {
            Defines.Status ret = Defines.Status.Success;

            f64Value = 0D;

            if (m_CamParent != null)
            {
                Size hSize = new Size(m_CamParent);

                Rectangle aoi;
                ret = hSize.AOI.Get(out aoi);
                if (ret != Defines.Status.Success)
                {
                    return ret;
                }

                Double fps;

                Timing hTiming = new Timing(m_CamParent);

                ret = hTiming.Framerate.Get(out fps);
                if (ret != Defines.Status.Success)
                {
                    return ret;
                }

                Types.Range<Double> range;
                ret = hTiming.Framerate.GetFrameRateRange(out range);
                if (ret != Defines.Status.Success)
                {
                    return ret;
                }

                // A frame rate outside the reported range is treated as 0, which makes the whole
                // result 0.
                if ((fps < range.Minimum) || (fps > range.Maximum))
                {
                    fps = 0;
                }

                Types.CameraInfo camInfo;
                ret = GetCameraInfo(out camInfo);
                if (ret != Defines.Status.Success)
                {
                    return ret;
                }

                ColorConverter hColorConv = new ColorConverter(m_CamParent);
                PixelFormat hPixelFormat = new PixelFormat(m_CamParent);

                Defines.ColorMode colorMode;

                ret = hPixelFormat.Get(out colorMode);
                if (ret != Defines.Status.Success)
                {
                    return ret;
                }

                Defines.ColorConvertMode mCC;
                ret = hColorConv.Get(colorMode, out mCC);
                if (ret != Defines.Status.Success)
                {
                    return ret;
                }

                Int32 bpp = 0;

                // Same bytes-per-pixel rule as in GetPeakBandwidth, including the unchecked
                // GetBytesPerPixel status in the hardware-conversion case.
                if (mCC != Defines.ColorConvertMode.Hardware3X3)
                {
                    if (colorMode == Defines.ColorMode.Mono12 && camInfo.BoardType == Defines.BoardType.Usb)
                    {
                        bpp = 2;
                    }
                    else
                    {
                        bpp = 1;
                    }
                }
                else
                {
                    hPixelFormat.GetBytesPerPixel(out bpp);
                }

                if ((camInfo.BoardType & Defines.BoardType.Usb) == Defines.BoardType.Usb)
                {
                    f64Value = aoi.Width * aoi.Height * fps * 1.16 * bpp;
                }
                else
                {
                    f64Value = aoi.Width * aoi.Height * fps * 1.035 * bpp;
                }

                // Doubling here, after the factor is applied, gives the same result as
                // GetPeakBandwidth doubling the byte count, since the product only gains a factor
                // of 2.
                if (colorMode == Defines.ColorMode.CBYCRYPacked)
                {
                    f64Value = f64Value * 2;
                }

                // [MB/s]
                f64Value = f64Value / (1024 * 1024);
            }
            else
            {
                ret = Defines.Status.NoSuccess;
            }

            return ret;
        }
    }
}
