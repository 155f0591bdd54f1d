/*
 * Wraps the native is_AOI entry point for one camera. Each public method fills a small struct made
 * only of Int32 fields, or a single int. It passes the struct's address, its Marshal.SizeOf length
 * and a command ID, then casts the returned int to Status. Setters cover the image AOI, a fast
 * position move and the auto-brightness and white-balance regions. Getters read those back, plus
 * size and position ranges, the absolute-position flags and the original AOI. Out values are
 * zeroed first and filled only on Success. Overloads taking System.Drawing types delegate to the
 * Int32 versions.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace uEye
{
    using Defines;
    using Types;

    /// <summary>
    /// Manage the Aoi.
    /// </summary>
    public class SizeAOI : IBaseSubCamera
    {
        /// <summary>
        /// Helper for multi-rectangle AOIs, created in both constructors and replaceable through
        /// the Multi property.
        /// </summary>
        SizeAOIMulti m_Multi;
        /// <summary>
        /// Helper for AOI sequences, created in both constructors and replaceable through the
        /// Sequences property.
        /// </summary>
        SizeAOISequence m_Sequences;

        /// <summary>
        /// Both helpers are built from the same parent camera as this object.
        /// </summary>
        public SizeAOI(Camera camParent)
            : base(camParent)
        {
            m_Multi = new SizeAOIMulti(camParent);
            m_Sequences = new SizeAOISequence(camParent);
        }
        /// <summary>
        /// Parameterless counterpart that builds the helpers with their own parameterless
        /// constructors instead of from a camera.
        /// </summary>
        internal SizeAOI()
        {
            m_Multi = new SizeAOIMulti();
            m_Sequences = new SizeAOISequence();
        }

        /// <summary>
        /// Multi Rectangle instance.
        /// </summary>
        public SizeAOIMulti Multi 
        { 
            get
            {
                return m_Multi;
            }
            // Replaces the helper without any check, so assigning null makes the getter return
            // null.
            set
            {
                m_Multi = value;
            }
        }


        /// <summary>
        /// Sequence Rectangle instance.
        /// </summary>
        public SizeAOISequence Sequences
        {
            get
            {
                return m_Sequences;
            }
            set
            {
                m_Sequences = value;
            }
        }


        // is_AOI() command IDs
        private class ApiWrapper
        {
            #region API/Enum/Struct
            /// <summary>
            /// Two bindings to the same is_AOI export, one in the 64-bit native library and one in
            /// the 32-bit one. Callers go through Func, which picks one.
            /// </summary>
            [DllImport("ueye_api_64", EntryPoint = "is_AOI", CallingConvention = CallingConvention.Cdecl)]
            public static extern unsafe int Func_64(int s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam);
            [DllImport("ueye_api", EntryPoint = "is_AOI", CallingConvention = CallingConvention.Cdecl)]
            public static extern unsafe int Func_32(int s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam);

            /// <summary>
            /// Call correct API to fit the OS version and application.
            /// </summary>
            /// <param name="u32Command">Command.</param>
            /// <param name="pParam">Pointer to sizeof(data).</param>
            /// <param name="u32SizeOfParam">SizeOf.</param>
            /// <returns>Status code.</returns>
            public static unsafe int Func(int s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam)
            {
                // IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one. The unused import is
                // never called, so its library is never resolved.
                if (IntPtr.Size == 8)
                    return Func_64(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                else
                    return Func_32(s32CamHandle, u32Command, pParam, u32SizeOfParam);
            }
            /// <summary>
            /// Mixes command IDs with flag and index values that travel with some commands, so
            /// names share numbers. For example, 0x0001 is the set-AOI command, the X/Y multi mode
            /// and sequence index 2. Compare values only within one context.
            /// </summary>
            public enum Command
            {
                IS_AOI_IMAGE_SET_AOI = 0x0001,
                IS_AOI_IMAGE_GET_AOI = 0x0002,
                IS_AOI_IMAGE_SET_POS = 0x0003,
                IS_AOI_IMAGE_GET_POS = 0x0004,
                IS_AOI_IMAGE_SET_SIZE = 0x0005,
                IS_AOI_IMAGE_GET_SIZE = 0x0006,
                IS_AOI_IMAGE_GET_POS_MIN = 0x0007,
                IS_AOI_IMAGE_GET_SIZE_MIN = 0x0008,
                IS_AOI_IMAGE_GET_POS_MAX = 0x0009,
                IS_AOI_IMAGE_GET_SIZE_MAX = 0x0010,
                IS_AOI_IMAGE_GET_POS_INC = 0x0011,
                IS_AOI_IMAGE_GET_SIZE_INC = 0x0012,
                IS_AOI_IMAGE_GET_POS_X_ABS = 0x0013,
                IS_AOI_IMAGE_GET_POS_Y_ABS = 0x0014,
                IS_AOI_IMAGE_GET_ORIGINAL_AOI = 0x0015,
                /// <summary>
                /// Not sent as a command. GetAbsX and GetAbsY compare the flag word the camera
                /// returns against this value.
                /// </summary>
                IS_AOI_IMAGE_POS_ABSOLUTE = 0x10000000,
                IS_AOI_IMAGE_SET_POS_FAST = 0x0020,
                IS_AOI_IMAGE_SET_POS_FAST_SUPPORTED = 0x0021,

                IS_AOI_AUTO_BRIGHTNESS_SET_AOI = 0x0030,
                IS_AOI_AUTO_BRIGHTNESS_GET_AOI = 0x0031,

                IS_AOI_AUTO_WHITEBALANCE_SET_AOI = 0x0032,
                IS_AOI_AUTO_WHITEBALANCE_GET_AOI = 0x0033,

                IS_AOI_MULTI_GET_SUPPORTED_MODES = 0x0100,
                IS_AOI_MULTI_SET_AOI = 0x0200,
                IS_AOI_MULTI_GET_AOI = 0x0400,
                IS_AOI_MULTI_DISABLE_AOI = 0x0800,
                IS_AOI_MULTI_MODE_X_Y_AXES = 0x0001,
                IS_AOI_MULTI_MODE_Y_AXES = 0x0002,

                IS_AOI_SEQUENCE_GET_SUPPORTED = 0x0050,
                IS_AOI_SEQUENCE_SET_PARAMS = 0x0051,
                IS_AOI_SEQUENCE_GET_PARAMS = 0x0052,
                IS_AOI_SEQUENCE_SET_ENABLE = 0x0053,
                IS_AOI_SEQUENCE_GET_ENABLE = 0x0054,

                IS_AOI_SEQUENCE_INDEX_AOI_1 = 0x0000,
                IS_AOI_SEQUENCE_INDEX_AOI_2 = 0x0001,
                IS_AOI_SEQUENCE_INDEX_AOI_3 = 0x0002,
                IS_AOI_SEQUENCE_INDEX_AOI_4 = 0x0004
            };
            // Types
			 
            public class Types
            {
                public struct IS_POINT_2D
                {
                    [MarshalAs(UnmanagedType.I4)]
                    public Int32 s32X;
                    [MarshalAs(UnmanagedType.I4)]
                    public Int32 s32Y;
                }

                public struct IS_RECT
                {
                    [MarshalAs(UnmanagedType.I4)]
                    public Int32 s32X;
                    [MarshalAs(UnmanagedType.I4)]
                    public Int32 s32Y;
                    [MarshalAs(UnmanagedType.I4)]
                    public Int32 s32Width;
                    [MarshalAs(UnmanagedType.I4)]
                    public Int32 s32Height;
                }

                public struct IS_SIZE_2D
                {
                    [MarshalAs(UnmanagedType.I4)]
                    public Int32 s32Width;
                    [MarshalAs(UnmanagedType.I4)]
                    public Int32 s32Height;
                }
            }
            

            
            // is_AOI() command IDs
            #endregion
        };


        /// <summary>
        /// Sets the AOI Size.
        /// </summary>
        /// <remarks>Cameramanual: page 67.</remarks>
        /// <param name="s32PosX">Size of the aoi.</param>
        /// <param name="s32PosY"></param>
        /// <param name="s32Width"></param>
        /// <param name="s32Height"></param>
        /// <returns>Status code.</returns>
        public unsafe Status Set(Int32 s32PosX, Int32 s32PosY, Int32 s32Width, Int32 s32Height)
        {
            // No range or alignment check is made here. Any rejection of the values comes back
            // only as the returned status.
            var command = ApiWrapper.Command.IS_AOI_IMAGE_SET_AOI;
            var rect = new ApiWrapper.Types.IS_RECT();

            rect.s32X = s32PosX;
            rect.s32Y = s32PosY;
            rect.s32Width = s32Width;
            rect.s32Height = s32Height;

            // 4 fields × 4 bytes = 16. The native side receives this length together with the
            // pointer.
            var size = Marshal.SizeOf(rect);
            var u32SizeOfParam = (uint)size;

            // &rect is the address of a stack local, so it needs no fixed statement and stays
            // valid for the whole synchronous call.
            return (Status)ApiWrapper.Func(m_CameraHandle, (uint)command, (void*)&rect, u32SizeOfParam);
        }
        public Status Set(Rectangle Rectangle)
        {
            Status retVal = Status.Success;

            // Rectangle.IsEmpty is true only when X, Y, Width and Height are all zero. That case
            // returns InvalidParameter without a native call. A rectangle such as (5, 5, 0, 0) is
            // not empty and is passed on.
            if (Rectangle.IsEmpty == false)
            {
                retVal = Set(Rectangle.X, Rectangle.Y, Rectangle.Width, Rectangle.Height);
            }
            else
            { retVal = Status.InvalidParameter; }

            return retVal;
        }


        /// <summary>
        /// Sets the AOI Position. Doesn't interrupt the live image.
        /// </summary>
        /// <remarks>Cameramanual: page 70.</remarks>
        /// <param name="s32PosX">Position of the aoi.</param>
        /// <param name="s32PosY"></param>
        /// <returns>Status code.</returns>
        public unsafe Status SetPosFast(Int32 s32PosX, Int32 s32PosY)
        {
            // Sends only the new origin in an IS_POINT_2D under the fast-position command.
            // GetPosFastSupported reports whether the camera accepts it.
            var command = ApiWrapper.Command.IS_AOI_IMAGE_SET_POS_FAST;
            var pos = new ApiWrapper.Types.IS_POINT_2D();

            pos.s32X = s32PosX;
            pos.s32Y = s32PosY;

            // Two Int32 fields give 8 bytes.
            var size = Marshal.SizeOf(pos);
            var u32SizeOfParam = (uint)size;

            return (Status)ApiWrapper.Func(m_CameraHandle, (uint)command, (void*)&pos, u32SizeOfParam);
        }
        public Status SetPosFast(Point Point)
        {
            Status retVal = Status.Success;

            // Point.IsEmpty is true for (0, 0). That point is not sent and the method still
            // returns Success, unlike Set(Rectangle), so moving to the origin requires the Int32
            // overload.
            if (Point.IsEmpty == false)
            {
                retVal = SetPosFast(Point.X, Point.Y);
            }
            else
            { retVal = Status.Success; }

            return retVal;
        }


        /// <summary>
        /// Sets the Auto-Brightness AOI area.
        /// </summary>
        /// <remarks>Cameramanual: page 85.</remarks>
        /// <param name="s32PosX">Position of the aoi.</param>
        /// <param name="s32PosY"></param>
        /// <param name="s32Width"></param>
        /// <param name="s32Height"></param>
        /// <returns>Status code.</returns>
        public unsafe Status SetAutoBrightness(Int32 s32PosX, Int32 s32PosY, Int32 s32Width, Int32 s32Height)
        {
            // Same IS_RECT marshalling as Set, but under the auto-brightness set command ID.
            var command = ApiWrapper.Command.IS_AOI_AUTO_BRIGHTNESS_SET_AOI;
            var rect = new ApiWrapper.Types.IS_RECT();

            rect.s32X = s32PosX;
            rect.s32Y = s32PosY;
            rect.s32Width = s32Width;
            rect.s32Height = s32Height;

            var size = Marshal.SizeOf(rect);
            var u32SizeOfParam = (uint)size;

            return (Status)ApiWrapper.Func(m_CameraHandle, (uint)command, (void*)&rect, u32SizeOfParam);
        }
        public Status SetAutoBrightness(Rectangle Rectangle)
        {
            Status retVal = Status.Success;

            // An all-zero rectangle returns InvalidParameter without a native call.
            if (Rectangle.IsEmpty == false)
            {
                retVal = SetAutoBrightness(Rectangle.X, Rectangle.Y, Rectangle.Width, Rectangle.Height);
            }
            else
            { retVal = Status.InvalidParameter; }

            return retVal;
        }


        /// <summary>
        /// Sets the region of interest used for the white balance entirely.
        /// </summary>
        /// <remarks>Cameramanual: page 86.</remarks>
        /// <param name="s32PosX">Position of the aoi.</param>
        /// <param name="s32PosY"></param>
        /// <param name="s32Width"></param>
        /// <param name="s32Height"></param>
        /// <returns>Status code.</returns>
        public unsafe Status SetWhiteBalance(Int32 s32PosX, Int32 s32PosY, Int32 s32Width, Int32 s32Height)
        {
            // Same IS_RECT marshalling as Set, but under the white-balance set command ID.
            var command = ApiWrapper.Command.IS_AOI_AUTO_WHITEBALANCE_SET_AOI;
            var rect = new ApiWrapper.Types.IS_RECT();

            rect.s32X = s32PosX;
            rect.s32Y = s32PosY;
            rect.s32Width = s32Width;
            rect.s32Height = s32Height;

            var size = Marshal.SizeOf(rect);
            var u32SizeOfParam = (uint)size;

            return (Status)ApiWrapper.Func(m_CameraHandle, (uint)command, (void*)&rect, u32SizeOfParam);
        }
        public Status SetWhiteBalance(Rectangle Rectangle)
        {
            Status retVal = Status.Success;

            // An all-zero rectangle is not sent and is reported as Success, whereas
            // SetAutoBrightness reports InvalidParameter for the same input.
            if (Rectangle.IsEmpty == false)
            {
                retVal = SetWhiteBalance(Rectangle.X, Rectangle.Y, Rectangle.Width, Rectangle.Height);
            }
            else
            { retVal = Status.Success; }

            return retVal;
        }


        /// <summary>
        /// Gets the Size range.
        /// </summary>
        /// <remarks>Cameramanual: page 67.</remarks>
        /// <param name="s32MinWidth">(out) Min width.</param>
        /// <param name="s32MinHeight">(out) Min height.</param>
        /// <param name="s32MaxWidth">(out) Max width.</param>
        /// <param name="s32MaxHeight">(out) Max height.</param>
        /// <param name="s32IncWidth">(out) Inc width.</param>
        /// <param name="s32IncHeight">(out) Inc height.</param>
        /// <returns>Status code.</returns>
        public unsafe Status GetSizeRange(out Int32 s32MinWidth, out Int32 s32MinHeight, out Int32 s32MaxWidth, out Int32 s32MaxHeight, out Int32 s32IncWidth, out Int32 s32IncHeight)
        {
            ApiWrapper.Command u32Command;

            var size = new ApiWrapper.Types.IS_SIZE_2D();
            int tmpret = 0;
            // All six outs start at 0, so any query that fails leaves its width/height pair at 0.
            s32MinWidth = s32MinHeight = s32MaxWidth = s32MaxHeight = s32IncWidth = s32IncHeight = 0;
            // One 8-byte IS_SIZE_2D is reused for all three queries, and each successful call
            // overwrites both of its fields.
            var u32SizeOfParam = (uint)Marshal.SizeOf(size);

            u32Command = ApiWrapper.Command.IS_AOI_IMAGE_GET_SIZE_MIN;
            // The status of the minimum query is not kept. A failure here only leaves the minimum
            // pair at 0.
            if (ApiWrapper.Func(m_CameraHandle, (uint)u32Command, &size, u32SizeOfParam) == (int)Status.Success)
            {
                s32MinWidth = size.s32Width;
                s32MinHeight = size.s32Height;
            }

            u32Command = ApiWrapper.Command.IS_AOI_IMAGE_GET_SIZE_MAX;
            if (ApiWrapper.Func(m_CameraHandle, (uint)u32Command, &size, u32SizeOfParam) == (int)Status.Success)
            {
                s32MaxWidth = size.s32Width;
                s32MaxHeight = size.s32Height;
            }

            u32Command = ApiWrapper.Command.IS_AOI_IMAGE_GET_SIZE_INC;
            // Only this third status is returned. Success therefore means the increment query
            // worked, while the minimum or maximum pair may still be 0.
            tmpret = ApiWrapper.Func(m_CameraHandle, (uint)u32Command, &size, u32SizeOfParam);
            if (tmpret == (int)Status.Success)
            {
                s32IncWidth = size.s32Width;
                s32IncHeight = size.s32Height;
            }

            return (Status)tmpret;
        }
        /// <summary>
        /// On Success the six values are unpacked into two ranges. Otherwise both ranges stay as
        /// freshly constructed and none of the values the Int32 overload may have filled are
        /// copied.
        /// </summary>
        public Status GetSizeRange(out Types.Range<int> rangeWidth, out Types.Range<int> rangeHeight)
        {
            rangeHeight = new Types.Range<int>();
            rangeWidth = new Types.Range<int>();

            int minWidth;
            int minHeight;
            int maxWidth;
            int maxHeight;
            int incWidth;
            int incHeight;

            var retVal = GetSizeRange(out minWidth, out minHeight, out maxWidth, out maxHeight, out incWidth, out incHeight);
            if (retVal == Status.Success)
            {
                rangeWidth.Minimum = minWidth;
                rangeWidth.Maximum = maxWidth;
                rangeWidth.Increment = incWidth;

                rangeHeight.Minimum = minHeight;
                rangeHeight.Maximum = maxHeight;
                rangeHeight.Increment = incHeight;
            }

            return retVal;
        }


        /// <summary>
        /// Gets the Aoi Size.
        /// </summary>
        /// <remarks>Cameramanual: page 67.</remarks>
        /// <param name="s32PosX">Size of the aoi.</param>
        /// <param name="s32PosY"></param>
        /// <param name="s32Width"></param>
        /// <param name="s32Height"></param>
        /// <returns>Status code.</returns>
        public unsafe Status Get(out Int32 s32PosX, out Int32 s32PosY, out Int32 s32Width, out Int32 s32Height)
        {
            // Reads the current image AOI into an IS_RECT.
            var command = ApiWrapper.Command.IS_AOI_IMAGE_GET_AOI;
            var rect = new ApiWrapper.Types.IS_RECT();

            // Outs are defined up front so they are 0 when the native call fails.
            s32PosX = s32PosY = s32Width = s32Height = 0;

            var size = Marshal.SizeOf(rect);
            var u32SizeOfParam = (uint)size;

            var ret = ApiWrapper.Func(m_CameraHandle, (uint)command, (void*)&rect, u32SizeOfParam);
            if (ret == (int)Status.Success)
            {
                s32PosX = rect.s32X;
                s32PosY = rect.s32Y;
                s32Width = rect.s32Width;
                s32Height = rect.s32Height;
            }

            return (Status)ret;
        }
        /// <summary>
        /// On failure rect stays the all-zero Rectangle created here.
        /// </summary>
        public Status Get(out Rectangle rect)
        {
            rect = new Rectangle();

            int s32PosX;
            int s32PosY;
            int s32Width;
            int s32Height;

            var retVal = Get(out s32PosX, out s32PosY, out s32Width, out s32Height);

            if (retVal == Status.Success)
            {
                rect.X = s32PosX;
                rect.Y = s32PosY;
                rect.Width = s32Width;
                rect.Height = s32Height;
            }

            return retVal;
        }


        /// <summary>
        /// Gets the Aoi Position Range.
        /// </summary>
        /// <remarks>Cameramanual: page 69.</remarks>
        /// <param name="s32MinPosX">(out) Min width.</param>
        /// <param name="s32MinPosY">(out) Min height.</param>
        /// <param name="s32MaxPosX">(out) Max width.</param>
        /// <param name="s32MaxPosY">(out) Max height.</param>
        /// <param name="s32IncPosX">(out) Inc width.</param>
        /// <param name="s32IncPosY">(out) Inc height.</param>
        /// <returns>Status code.</returns>
        public unsafe Status GetPosRange(out Int32 s32MinPosX, out Int32 s32MinPosY, out Int32 s32MaxPosX, out Int32 s32MaxPosY, out Int32 s32IncPosX, out Int32 s32IncPosY)
        {
            Int32 tmpret = 0;
            ApiWrapper.Command u32Command;

            var pos = new ApiWrapper.Types.IS_POINT_2D();
            s32MinPosX = s32MinPosY = s32MaxPosX = s32MaxPosY = s32IncPosX = s32IncPosY = 0;

            // Marshal.SizeOf of IS_POINT_2D is 8, converted to the unsigned length parameter.
            var u32SizeOfParam = System.Convert.ToUInt32(Marshal.SizeOf(pos));

            // Queries run in order: minimum, maximum, increment, all through one reused
            // IS_POINT_2D. The first failure zeroes all six outs and returns that status at once,
            // so later queries are skipped and no partial range is returned.
            u32Command = ApiWrapper.Command.IS_AOI_IMAGE_GET_POS_MIN;
            tmpret = ApiWrapper.Func(m_CameraHandle, (uint)u32Command, &pos, u32SizeOfParam);
            if (tmpret != (int)Status.Success)
            {
                s32MinPosX = s32MinPosY = s32MaxPosX = s32MaxPosY = s32IncPosX = s32IncPosY = 0;
                return (Status)tmpret;
            }
            s32MinPosX = pos.s32X;
            s32MinPosY = pos.s32Y;

            u32Command = ApiWrapper.Command.IS_AOI_IMAGE_GET_POS_MAX;
            tmpret = ApiWrapper.Func(m_CameraHandle, (uint)u32Command, &pos, u32SizeOfParam);
            if (tmpret != (int)Status.Success)
            {
                s32MinPosX = s32MinPosY = s32MaxPosX = s32MaxPosY = s32IncPosX = s32IncPosY = 0;
                return (Status)tmpret;
            }
            s32MaxPosX = pos.s32X;
            s32MaxPosY = pos.s32Y;

            u32Command = ApiWrapper.Command.IS_AOI_IMAGE_GET_POS_INC;
            tmpret = ApiWrapper.Func(m_CameraHandle, (uint)u32Command, &pos, u32SizeOfParam);
            if (tmpret != (int)Status.Success)
            {
                s32MinPosX = s32MinPosY = s32MaxPosX = s32MaxPosY = s32IncPosX = s32IncPosY = 0;
                return (Status)tmpret;
            }
            s32IncPosX = pos.s32X;
            s32IncPosY = pos.s32Y;

            // Reaching this line means all three queries succeeded, so the value is Success.
            return (Status)tmpret;
        }
        /// <summary>
        /// On Success the six position values are unpacked into X and Y ranges. Otherwise both
        /// ranges stay as freshly constructed.
        /// </summary>
        public Status GetPosRange(out Types.Range<int> rangePosX, out Types.Range<int> rangePosY)
        {
            rangePosX = new Types.Range<int>();
            rangePosY = new Types.Range<int>();

            int minPosX;
            int minPosY;
            int maxPosX;
            int maxPosY;
            int incPosX;
            int incPosY;

            var retVal = GetPosRange(out minPosX, out minPosY, out maxPosX, out maxPosY, out incPosX, out incPosY);
            if (retVal == Status.Success)
            {
                rangePosX.Minimum = minPosX;
                rangePosX.Maximum = maxPosX;
                rangePosX.Increment = incPosX;

                rangePosY.Minimum = minPosY;
                rangePosY.Maximum = maxPosY;
                rangePosY.Increment = incPosY;
            }

            return retVal;
        }


        /// <summary>
        /// Perform a query to learn, whetherthe function SizeAOI.SetPosFast() is supported by the camera.
        /// </summary>
        /// <remarks>Cameramanual: page 69.</remarks>
        /// <param name="bSupported">(out) Result.</param>
        /// <returns>Status code.</returns>
        unsafe public Status GetPosFastSupported(out Boolean bSupported)
        {
            int s32Supported = 0;
            bSupported = false;

            var u32Command = ApiWrapper.Command.IS_AOI_IMAGE_SET_POS_FAST_SUPPORTED;

            var size = Marshal.SizeOf(s32Supported);
            var u32SizeOfParam = (uint)size;

            // The camera writes a 4-byte int at &s32Supported.
            var ret = ApiWrapper.Func(m_CameraHandle, (uint)u32Command, &s32Supported, u32SizeOfParam);
            if (ret == (int)Status.Success)
            {
                // Only a returned value of exactly 1 maps to true. For example, 2 gives (0) == 0,
                // which is false.
                bSupported = (s32Supported == 1 ? 1 : 0) == 0 ? false : true;
            }

            return (Status)ret;
        }
        /// <summary>
        /// The status is discarded. If the query fails, bSupported keeps its initial false, so
        /// false covers both "unsupported" and "query failed".
        /// </summary>
        public bool PosFastSupported
        {
            get
            {
                bool supported;
                GetPosFastSupported(out supported);
                return supported;
            }
        }


        /// <summary>
        /// Gets the Aoi Position X Absolut.
        /// </summary>
        /// <remarks>Cameramanual: page 69.</remarks>
        /// <param name="bAbsPosX">(out) Result.</param>
        /// <returns>Status code.</returns>
        unsafe public Status GetAbsX(out Boolean bAbsPosX)
        {
            uint posFlags = 0;
            bAbsPosX = false;

            var u32Command = ApiWrapper.Command.IS_AOI_IMAGE_GET_POS_X_ABS;

            var size = Marshal.SizeOf(posFlags);
            var u32SizeOfParam = (uint)size;

            // The camera writes a 4-byte flag word at &posFlags.
            var ret = ApiWrapper.Func(m_CameraHandle, (uint)u32Command, &posFlags, u32SizeOfParam);
            if (ret == (int)Status.Success)
            {
                // True only when the word equals IS_AOI_IMAGE_POS_ABSOLUTE exactly. The enum cast
                // exists only for the comparison, so a word with that bit plus any other bit set
                // yields false.
                if ((ApiWrapper.Command)posFlags == ApiWrapper.Command.IS_AOI_IMAGE_POS_ABSOLUTE)
                { bAbsPosX = true; }
            }

            return (Status)ret;
        }


        /// <summary>
        /// Gets the Aoi Position Y Absolut.
        /// </summary>
        /// <remarks>Cameramanual: page 69.</remarks>
        /// <param name="bAbsPosY">(out) Result.</param>
        /// <returns>Status code.</returns>
        unsafe public Status GetAbsY(out Boolean bAbsPosY)
        {
            uint posFlags = 0;
            bAbsPosY = false;

            var u32Command = ApiWrapper.Command.IS_AOI_IMAGE_GET_POS_Y_ABS;

            var size = Marshal.SizeOf(posFlags);
            var u32SizeOfParam = (uint)size;

            var ret = ApiWrapper.Func(m_CameraHandle, (uint)u32Command, &posFlags, u32SizeOfParam);
            if (ret == (int)Status.Success)
            {
                // Same exact-equality test as GetAbsX, applied to the Y flag word.
                if ((ApiWrapper.Command)posFlags == ApiWrapper.Command.IS_AOI_IMAGE_POS_ABSOLUTE)
                { bAbsPosY = true; }
            }

            return (Status)ret;
        }


        /// <summary>
        /// Gets the Original Aoi Size.
        /// </summary>
        /// <remarks>Cameramanual: page 69.</remarks>
        /// <param name="s32PosX">Size of the aoi.</param>
        /// <param name="s32PosY"></param>
        /// <param name="s32Width"></param>
        /// <param name="s32Height"></param>
        /// <returns>Status code.</returns>
        unsafe public Status GetOriginal(out Int32 s32PosX, out Int32 s32PosY, out Int32 s32Width, out Int32 s32Height)
        {
            // Same marshalling and zero-on-failure behaviour as Get, but under the original-AOI
            // command.
            var command = ApiWrapper.Command.IS_AOI_IMAGE_GET_ORIGINAL_AOI;
            var rect = new ApiWrapper.Types.IS_RECT();

            s32PosX = s32PosY = s32Width = s32Height = 0;

            var size = Marshal.SizeOf(rect);
            var u32SizeOfParam = (uint)size;

            var ret = ApiWrapper.Func(m_CameraHandle, (uint)command, (void*)&rect, u32SizeOfParam);
            if (ret == (int)Status.Success)
            {
                s32PosX = rect.s32X;
                s32PosY = rect.s32Y;
                s32Width = rect.s32Width;
                s32Height = rect.s32Height;
            }

            return (Status)ret;
        }
        /// <summary>
        /// On failure rect stays the all-zero Rectangle created here.
        /// </summary>
        public Status GetOriginal(out Rectangle rect)
        {
            rect = new Rectangle();

            int s32PosX;
            int s32PosY;
            int s32Width;
            int s32Height;

            var retVal = GetOriginal(out s32PosX, out s32PosY, out s32Width, out s32Height);

            if (retVal == Status.Success)
            {
                rect.X = s32PosX;
                rect.Y = s32PosY;
                rect.Width = s32Width;
                rect.Height = s32Height;
            }

            return retVal;
        }


        /// <summary>
        /// Gets the the Auto-Brightness AOI area.
        /// </summary>
        /// <remarks>Cameramanual: page 86.</remarks>
        /// <param name="s32PosX">AOI.</param>
        /// <param name="s32PosY"></param>
        /// <param name="s32Width"></param>
        /// <param name="s32Height"></param>
        /// <returns>Status code.</returns>
        unsafe public Status GetAutoBrightness(out Int32 s32PosX, out Int32 s32PosY, out Int32 s32Width, out Int32 s32Height)
        {
            // Same marshalling as Get, but reads the rectangle stored under the auto-brightness
            // command.
            var command = ApiWrapper.Command.IS_AOI_AUTO_BRIGHTNESS_GET_AOI;
            var rect = new ApiWrapper.Types.IS_RECT();

            s32PosX = s32PosY = s32Width = s32Height = 0;

            var size = Marshal.SizeOf(rect);
            var u32SizeOfParam = (uint)size;

            var ret = ApiWrapper.Func(m_CameraHandle, (uint)command, (void*)&rect, u32SizeOfParam);
            if (ret == (int)Status.Success)
            {
                s32PosX = rect.s32X;
                s32PosY = rect.s32Y;
                s32Width = rect.s32Width;
                s32Height = rect.s32Height;
            }

            return (Status)ret;
        }
        /// <summary>
        /// On failure rect stays the all-zero Rectangle created here.
        /// </summary>
        public Status GetAutoBrightness(out Rectangle rect)
        {
            rect = new Rectangle();

            int s32PosX;
            int s32PosY;
            int s32Width;
            int s32Height;

            var retVal = GetAutoBrightness(out s32PosX, out s32PosY, out s32Width, out s32Height);

            if (retVal == Status.Success)
            {
                rect.X = s32PosX;
                rect.Y = s32PosY;
                rect.Width = s32Width;
                rect.Height = s32Height;
            }

            return retVal;
        }

        /// <summary>
        /// Gets the region of interest used for the white balance entirely.
        /// </summary>
        /// <remarks>Cameramanual: page 86.</remarks>
        /// <param name="s32PosX">AOI.</param>
        /// <param name="s32PosY"></param>
        /// <param name="s32Width"></param>
        /// <param name="s32Height"></param>
        /// <returns>Status code.</returns>
        unsafe public Status GetWhiteBalance(out Int32 s32PosX, out Int32 s32PosY, out Int32 s32Width, out Int32 s32Height)
        {
            // Same marshalling as Get, but reads the rectangle stored under the white-balance
            // command.
            var command = ApiWrapper.Command.IS_AOI_AUTO_WHITEBALANCE_GET_AOI;
            var rect = new ApiWrapper.Types.IS_RECT();

            s32PosX = s32PosY = s32Width = s32Height = 0;

            var size = Marshal.SizeOf(rect);
            var u32SizeOfParam = (uint)size;

            var ret = ApiWrapper.Func(m_CameraHandle, (uint)command, (void*)&rect, u32SizeOfParam);
            if (ret == (int)Status.Success)
            {
                s32PosX = rect.s32X;
                s32PosY = rect.s32Y;
                s32Width = rect.s32Width;
                s32Height = rect.s32Height;
            }

            return (Status)ret;
        }
        /// <summary>
        /// On failure rect stays the all-zero Rectangle created here.
        /// </summary>
        public Status GetWhiteBalance(out Rectangle rect)
        {
            rect = new Rectangle();

            int s32PosX;
            int s32PosY;
            int s32Width;
            int s32Height;

            var retVal = GetWhiteBalance(out s32PosX, out s32PosY, out s32Width, out s32Height);

            if (retVal == Status.Success)
            {
                rect.X = s32PosX;
                rect.Y = s32PosY;
                rect.Width = s32Width;
                rect.Height = s32Height;
            }

            return retVal;
        }
    }
}
