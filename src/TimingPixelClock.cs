/*
 * Manages the pixel clock through one native function, is_PixelClock, which takes a command code,
 * a pointer to a parameter buffer and its byte size. The private ApiWrapper routes each call to
 * ueye_api_64 or ueye_api according to IntPtr.Size. Set, Get and GetDefault move one int, and
 * GetRange reads three values in one call. GetList first calls GetNumber to size its buffer, so
 * the list call depends on the count call. A separate ExtendedRange sub-object, built from the
 * same parent, toggles the extended clock range.
 */
using System;
using System.Runtime.InteropServices;

namespace uEye
{
    /// <summary>
    /// TimingPixelClock.
    /// </summary>
    public class TimingPixelClock : IBaseSubCamera
    {
        /// <summary>
        /// This field is created once per constructor and only returned by ExtendedRange, so
        /// callers always get the same instance.
        /// </summary>
        private TimingPixelClockExtendedRange _TimingPixelClockExtendedRange;

        /// <summary>
        /// Initializes a new instance of the <see cref="TimingPixelClock"/> class.
        /// </summary>
        /// <param name="camParent">The cam parent.</param>
        public TimingPixelClock(Camera camParent)
            : base(camParent)
        {
            _TimingPixelClockExtendedRange = new TimingPixelClockExtendedRange(camParent);
        }

        internal TimingPixelClock()
            : base()
        {
            _TimingPixelClockExtendedRange = new TimingPixelClockExtendedRange();
        }

        public TimingPixelClockExtendedRange ExtendedRange
        {
            get
            {
                return _TimingPixelClockExtendedRange;
            }
        }
        
        /// <summary>
        /// Sets the specified s32 value.
        /// </summary>
        /// <param name="s32Value">The s32 value.</param>
        public unsafe Defines.Status Set(int s32Value)
        {
            uint command = (uint)( ApiWrapper.Command.IS_PIXELCLOCK_CMD_SET);
            uint size = (uint)Marshal.SizeOf(s32Value);
            // Passes the address of the parameter copy with a size of 4, the byte size of an int.
            return (Defines.Status)ApiWrapper.PixelClock(m_CameraHandle, command, &s32Value, size);
        }

        /// <summary>
        /// Gets the specified s32 value.
        /// </summary>
        /// <param name="s32Value">The s32 value.</param>
        public unsafe Defines.Status Get(out int s32Value)
        {
            int ret;

            // No managed assignment comes before the call; the out value comes solely from what
            // the native call writes through the pinned pointer.
            fixed (int* l_pvoid = &s32Value)
            {
                uint command = (uint)( ApiWrapper.Command.IS_PIXELCLOCK_CMD_GET);
                uint size = (uint)Marshal.SizeOf(s32Value);

                ret = ApiWrapper.PixelClock(m_CameraHandle, command, l_pvoid, size);
            }

            return (Defines.Status)ret;
        }

        /// <summary>
        /// Gets the range.
        /// </summary>
        /// <param name="s32Min">The s32 min.</param>
        /// <param name="s32Max">The s32 max.</param>
        /// <param name="s32Inc">The s32 inc.</param>
        public unsafe Defines.Status GetRange(out int s32Min, out int s32Max, out int s32Inc)
        {
            // The range arrives in one 12-byte call as three consecutive unsigned 32-bit values:
            // minimum, maximum and increment. They are cast to int afterwards.
            uint[] l_van_Array_uint = new uint[3];
            int retInt;

            fixed (uint* l_pvoid = &l_van_Array_uint[0])
            {
                uint command = (uint)( ApiWrapper.Command.IS_PIXELCLOCK_CMD_GET_RANGE);
                uint size = (uint)(sizeof(UInt32) * 3);
                retInt = ApiWrapper.PixelClock(m_CameraHandle, command, l_pvoid, size);
            }

            // Outputs are copied from the array whatever the status, so a failed call yields the
            // array's initial zeros unless the native side wrote into it.
            s32Min = (int)l_van_Array_uint[0];
            s32Max = (int)l_van_Array_uint[1];
            s32Inc = (int)l_van_Array_uint[2];

            return (Defines.Status)retInt;
        }

        /// <summary>
        /// Gets the range.
        /// </summary>
        /// <param name="range">The range.</param>
        public Defines.Status GetRange(out Types.Range<int> range)
        {
            int min, max;
            int increment = 0;

            // A new Range is returned even on failure, with default fields.
            range = new Types.Range<int>();

            Defines.Status ret = GetRange(out min, out max, out increment);

            if (ret == Defines.Status.Success)
            {
                range.Minimum = min;
                range.Maximum = max;
                range.Increment = increment;
            }

            return ret;
        }

        /// <summary>
        /// Gets the default.
        /// </summary>
        /// <param name="s32Value">The s32 value.</param>
        public unsafe Defines.Status GetDefault(out int s32Value)
        {
            int ret;

            fixed (int* l_pvoid = &s32Value)
            {
                uint command = (uint)( ApiWrapper.Command.IS_PIXELCLOCK_CMD_GET_DEFAULT);
                uint size = (uint)Marshal.SizeOf(s32Value);
                ret = ApiWrapper.PixelClock(m_CameraHandle, command, l_pvoid, size);
            }

            return (Defines.Status)ret;
        }

        /// <summary>
        /// Gets the list.
        /// </summary>
        /// <param name="pixelclockList">The pixelclock list.</param>
        public unsafe Defines.Status GetList(out int[] pixelclockList)
        {
            Defines.Status ret = Defines.Status.Success;
            int number = 0;

            // The count must come first because it sizes both the managed array and the byte
            // count. For example, 5 clocks gives a 5-element array and a size of 20 bytes.
            ret = this.GetNumber(out number);
            pixelclockList = null;

            // If the count is 0 or its query fails, pixelclockList stays null and the GetNumber
            // status is returned; a count of just 0 therefore gives Success with a null list.
            if (ret == Defines.Status.Success && number != 0)
            {
                pixelclockList = new int[number];

                uint command = (uint)(ApiWrapper.Command.IS_PIXELCLOCK_CMD_GET_LIST);
                uint size = (uint)(number * sizeof(uint));

                // Pinning the array gives the native call a stable pointer to its first element to
                // fill.
                fixed (Int32* pfList = pixelclockList)
                {
                    ret = (Defines.Status)ApiWrapper.PixelClock(m_CameraHandle, command, pfList, size);
                }
            }

            return ret;
        }

        /// <summary>
        /// Gets the number.
        /// </summary>
        /// <param name="number">The number.</param>
        public unsafe Defines.Status GetNumber(out int number)
        {
            number = 0;

            uint command = (uint)(ApiWrapper.Command.IS_PIXELCLOCK_CMD_GET_NUMBER);
            uint size = (uint)Marshal.SizeOf(number);
            int numberTemp = 0;

            // The count goes into a local first, so number changes from 0 only on success.
            int ret = ApiWrapper.PixelClock(m_CameraHandle, command, &numberTemp, size);
            if (ret == (int)Defines.Status.Success)
            {
                number = numberTemp;
            }

            return (Defines.Status)ret;
        }

        private class ApiWrapper
        {
            [DllImport("ueye_api_64", CallingConvention = CallingConvention.Cdecl, EntryPoint = "is_PixelClock")]
            public static extern unsafe int Pixelclock_64(int s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam);

            [DllImport("ueye_api", CallingConvention = CallingConvention.Cdecl, EntryPoint = "is_PixelClock")]
            public static extern unsafe int Pixelclock_32(int s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam);

            public static unsafe int PixelClock(int s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam)
            {
                // A pointer size of 8 means a 64-bit process, so the 64-bit import is used;
                // otherwise the 32-bit one.
                if (IntPtr.Size == 8)
                {
                    return Pixelclock_64(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                }
                else
                {
                    return Pixelclock_32(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                }
            }

            public class Types
            {
            }

            /// <summary>
            /// Command codes passed as u32Command to is_PixelClock.
            /// </summary>
            public enum Command
            {
                IS_PIXELCLOCK_CMD_GET_NUMBER         = 0x0001,
                IS_PIXELCLOCK_CMD_GET_LIST           = 0x0002,
                IS_PIXELCLOCK_CMD_GET_RANGE          = 0x0003,
                IS_PIXELCLOCK_CMD_GET_DEFAULT        = 0x0004,
                IS_PIXELCLOCK_CMD_GET                = 0x0005,
                IS_PIXELCLOCK_CMD_SET                = 0x0006,
            }
        }
    }
}
