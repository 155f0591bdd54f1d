/*
 * Reads and writes a camera's sharpness through the native is_Sharpness function, which takes a
 * camera handle, a command number, a parameter pointer and the parameter's size in bytes. Each
 * method that calls the library picks one command from ApiWrapper.Command, points it at a 4-byte
 * int and casts the return code to Status. The Range<int> overload and the Supported property are
 * built on the other methods. Every native call goes through ApiWrapper.Func, which picks the 32-
 * or 64-bit library at run time.
 */
using System;
using System.Runtime.InteropServices;

using uEye.Defines;
using uEye.Types;
using uEye.Interface;

namespace uEye
{
    public class Sharpness : IBaseSubCamera
    {
        /// <summary>
        /// m_CameraHandle, sent with every call below, is inherited from IBaseSubCamera; nothing in
        /// this class sets it.
        /// </summary>
        public Sharpness(Camera camParent) : base(camParent)
        {

        }

        internal Sharpness()
        {
        }

        /// <summary>
        /// Passes the address of the by-value parameter, which lives on the stack and so needs no
        /// pinning. Nothing here checks value against GetRange; the library's return code decides
        /// the outcome.
        /// </summary>
        public Status Set(int value)
        {
            Status retVal = 0;
            uint command = (uint)ApiWrapper.Command.SHARPNESS_CMD_SET_VALUE;
            uint size = (uint)Marshal.SizeOf(value);

            unsafe
            {
                retVal = (Status)ApiWrapper.Func(m_CameraHandle, command, &value, size);
            }
            return retVal;
        }

        public Status Get(out int value)
        {
            Status retVal = 0;

            unsafe
            {
                fixed (int* pParam = &value)
                {
                    uint command = (uint)ApiWrapper.Command.SHARPNESS_CMD_GET_VALUE;
                    uint size = (uint)Marshal.SizeOf(value);
                    retVal = (Status)ApiWrapper.Func(m_CameraHandle, command, pParam, size);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Runs three queries in order: minimum, maximum, then increment, with all three outputs
        /// pinned throughout. The first failing status is returned at once. For example, if the
        /// maximum query fails, the library has filled min but not max or inc. On full success the
        /// increment query's status is returned.
        /// </summary>
        public Status GetRange(out int min, out int max, out int inc)
        {
            Status retVal = 0;

            uint command = 0;
            uint size = 0;
            unsafe
            {
                fixed (int* pMin = &min)
                {
                    fixed (int* pMax = &max)
                    {
                        fixed (int* pInc = &inc)
                        {
                            command = (uint)ApiWrapper.Command.SHARPNESS_CMD_GET_MIN_VALUE;
                            size = (uint)Marshal.SizeOf(min);
                            retVal = (Status)ApiWrapper.Func(m_CameraHandle, command, pMin, size);
                            if (retVal != Status.SUCCESS)
                            {
                                return retVal;
                            }

                            command = (uint)ApiWrapper.Command.SHARPNESS_CMD_GET_MAX_VALUE;
                            size = (uint)Marshal.SizeOf(max);
                            retVal = (Status)ApiWrapper.Func(m_CameraHandle, command, pMax, size);
                            if (retVal != Status.SUCCESS)
                            {
                                return retVal;
                            }

                            command = (uint)ApiWrapper.Command.SHARPNESS_CMD_GET_INCREMENT;
                            size = (uint)Marshal.SizeOf(inc);
                            retVal = (Status)ApiWrapper.Func(m_CameraHandle, command, pInc, size);
                            if (retVal != Status.SUCCESS)
                            {
                                return retVal;
                            }
                        }
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// The range is created empty first so the out parameter is set even on failure; its fields
        /// are copied only when all three queries succeed.
        /// </summary>
        public Status GetRange(out Range<int> range)
        {
            range = new Range<int>();

            int minimum, maximum, increment;

            Status retVal = GetRange(out minimum, out maximum, out increment);
            if (retVal == Status.SUCCESS)
            {
                range.Minimum = minimum;
                range.Maximum = maximum;
                range.Increment = increment;
            }

            return retVal;
        }

        public Status GetDefault(out int value)
        {
            Status retVal = 0;

            unsafe
            {
                fixed (int* pParam = &value)
                {
                    uint command = (uint)ApiWrapper.Command.SHARPNESS_CMD_GET_DEFAULT_VALUE;
                    uint size = (uint)Marshal.SizeOf(value);
                    retVal = (Status)ApiWrapper.Func(m_CameraHandle, command, pParam, size);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Reports support only when the call succeeds and the capability word equals exactly 1,
        /// the value of SHARPNESS_CAP_SHARPNESS_SUPPORTED; any other number gives false. bSupported
        /// is cleared first, so every failure path leaves it false.
        /// </summary>
        public Status GetSupported(out bool bSupported)
        {
            int support = 0;
            bSupported = false;
            uint command = (uint)ApiWrapper.Command.SHARPNESS_CMD_GET_CAPABILITIES;
            uint size = (uint)Marshal.SizeOf(support);
            Status retVal = 0;

            unsafe
            {
                retVal = (Status)ApiWrapper.Func(m_CameraHandle, command, &support, size);
            }

            if ((retVal == Status.SUCCESS) && (support == 1))
            {
                bSupported = true;
            }
            return retVal;
        }

        /// <summary>
        /// Drops the status of GetSupported: a failed query reads as false, so callers cannot tell
        /// a failed call from missing support.
        /// </summary>
        public bool Supported
        {
            get
            {
                bool bSupported;
                GetSupported(out bSupported);

                return bSupported;
            }
        }

        private class ApiWrapper
        {
            public class Types
            {

            }

            public enum Command
            {
                SHARPNESS_CMD_GET_CAPABILITIES = 0,
                SHARPNESS_CMD_GET_VALUE = 1,
                SHARPNESS_CMD_GET_MIN_VALUE = 2,
                SHARPNESS_CMD_GET_MAX_VALUE = 3,
                SHARPNESS_CMD_GET_INCREMENT = 4,
                SHARPNESS_CMD_GET_DEFAULT_VALUE = 5,
                SHARPNESS_CMD_SET_VALUE = 6,
            }

            public enum Caps
            {
                SHARPNESS_CAP_INVALID = 0,
                SHARPNESS_CAP_SHARPNESS_SUPPORTED = 0x0001,
            }

            [DllImport("ueye_api_64", CallingConvention = CallingConvention.Cdecl, EntryPoint = "is_Sharpness")]
            public static unsafe extern Int32 Sharpness_64(Int32 s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam);

            [DllImport("ueye_api", CallingConvention = CallingConvention.Cdecl, EntryPoint = "is_Sharpness")]
            public static unsafe extern Int32 Sharpness_32(Int32 s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam);
  
            /// <summary>
            /// A pointer size of 8 means a 64-bit process and ueye_api_64; anything else means
            /// ueye_api. P/Invoke binds an import on its first call, so only the library matching
            /// the running process needs to be loadable.
            /// </summary>
            public static unsafe Int32 Func(Int32 s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam)
            {
                if (IntPtr.Size == 8)
                {
                    return Sharpness_64(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                }
                else
                {
                    return Sharpness_32(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                }
            }
        }
    }
}
