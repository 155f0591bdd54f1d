using System;
using System.Runtime.InteropServices;

namespace uEye
{
    /// <summary>
    /// Represents a class that allows "Multi AOI" configuration of the camera. Here you can configure multiple different AOI configurations, between which
    /// you can switch without delay.
    /// </summary>
    /// <remarks>
    /// Using Multi AOI requires Multi AOI support by the camera.
    /// </remarks>
    public class Multi : IBaseSubCamera
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Multi"/> class.
        /// </summary>
        public Multi(Camera camParent)
            : base(camParent)
        { }

        internal Multi()
        { }

        /// <summary>
        /// Private binding to the native is_AOI entry point. The parameter buffer is untyped, so
        /// every caller must pass a byte size that matches what the command expects.
        /// </summary>
        private class ApiWrapper
        {
            public class Types
            {
            }

            /// <summary>
            /// These values are native command codes and must match the native library. The multi
            /// AOI mode values are OR-ed onto a command rather than sent alone.
            /// </summary>
            public enum Command
            {
                IS_AOI_IMAGE_SET_AOI = 1,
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
                IS_AOI_IMAGE_POS_ABSOLUTE = 0x10000000,
                IS_AOI_IMAGE_SET_POS_FAST = 0x20,
                IS_AOI_IMAGE_SET_POS_FAST_SUPPORTED = 0x21,
                IS_AOI_AUTO_BRIGHTNESS_SET_AOI = 0x30,
                IS_AOI_AUTO_BRIGHTNESS_GET_AOI = 0x31,
                IS_AOI_AUTO_WHITEBALANCE_SET_AOI = 0x32,
                IS_AOI_AUTO_WHITEBALANCE_GET_AOI = 0x33,

                IS_AOI_MULTI_GET_SUPPORTED_MODES = 0x100,
                IS_AOI_MULTI_SET_AOI = 0x200,
                IS_AOI_MULTI_GET_AOI = 0x400,
                IS_AOI_MULTI_DISABLE_AOI = 0x800,
                /// <summary>
                /// The mode bits are combined with a multi AOI command. For example, SET_AOI 0x200
                /// | X_Y_AXES 1 sends 0x201.
                /// </summary>
                IS_AOI_MULTI_MODE_X_Y_AXES = 1,
                IS_AOI_MULTI_MODE_Y_AXES = 2,

                IS_AOI_SEQUENCE_GET_SUPPORTED = 0x50,
                IS_AOI_SEQUENCE_SET_PARAMS = 0x51,
                IS_AOI_SEQUENCE_GET_PARAMS = 0x52,
                IS_AOI_SEQUENCE_SET_ENABLE = 0x53,
                IS_AOI_SEQUENCE_GET_ENABLE = 0x54,
                IS_AOI_SEQUENCE_INDEX_AOI_1 = 0,
                IS_AOI_SEQUENCE_INDEX_AOI_2 = 1,
                IS_AOI_SEQUENCE_INDEX_AOI_3 = 2,
                IS_AOI_SEQUENCE_INDEX_AOI_4 = 4
            }

            [DllImport("ueye_api_64.dll", EntryPoint = "is_AOI")]
            public static extern unsafe int Func_64(int s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam);
            [DllImport("ueye_api.dll", EntryPoint = "is_AOI", CallingConvention = CallingConvention.Cdecl)]
            public static extern unsafe int Func_32(int s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam);

            /// <summary>
            /// IntPtr.Size is 8 only in a 64-bit process, so the 64-bit library is chosen there.
            /// Loading a library of the other bitness fails with a BadImageFormatException.
            /// </summary>
            public static unsafe int Func(int s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam)
            {
                if (IntPtr.Size == 8)
                    return Func_64(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                else
                    return Func_32(s32CamHandle, u32Command, pParam, u32SizeOfParam);
            }
        }

        /// <summary>
        /// Sets the axes for Multi AOI capturing.
        /// </summary>
        /// <param name="u32Axes">Array of numbers that determine the start positions on X or on X and Y axes.</param>
        /// <returns>A Status code.</returns>
        public unsafe Defines.Status SetAxes(uint[] u32Axes)
        {
            int s = 0;
            if (u32Axes != null && u32Axes.Length < 8)
                throw new ArgumentException("The axes array must hold eight entries.", "u32Axes");
            // Pins the array so the garbage collector cannot move it while native code reads
            // through the pointer.
            fixed (uint* p = u32Axes)
            {
                uint cmd = (uint)(ApiWrapper.Command.IS_AOI_MULTI_SET_AOI | ApiWrapper.Command.IS_AOI_MULTI_MODE_X_Y_AXES);
                // The native side is told the buffer holds eight 32-bit values: 8 * 4 = 32 bytes.
                uint size = 8 * sizeof(uint);

                s = ApiWrapper.Func(m_CameraHandle, cmd, (void*)p, size);
            }
            return (Defines.Status)s;
        }

        /// <summary>
        /// Gets the Multi AOI axes assigned for the top end of each AOI.
        /// </summary>
        /// <param name="u32Axes">Array of numbers that determine the start positions on X or on X and Y axes.</param>
        /// <returns>A Status code.</returns>
        public unsafe Defines.Status GetAxes(out uint[] u32Axes)
        {
            int s = 0;
            // Allocated with eight entries to match the 32 bytes announced to the native call.
            u32Axes = new uint[8];
            fixed (uint* p = u32Axes)
            {
                uint cmd = (uint)(ApiWrapper.Command.IS_AOI_MULTI_GET_AOI | ApiWrapper.Command.IS_AOI_MULTI_MODE_X_Y_AXES);
                uint size = 8 * sizeof(uint);

                s = ApiWrapper.Func(m_CameraHandle, cmd, (void*)p, size);
            }
            return (Defines.Status)s;
        }

        /// <summary>
        /// Gets the supported multi AOI axis modes.
        /// </summary>
        /// <param name="u32Mode"></param>
        /// <returns>A Status code.</returns>
        public unsafe Defines.Status GetSupported(out uint u32Mode)
        {
            int s = 0;
            fixed (uint* p = &u32Mode)
            {
                uint cmd = (uint)ApiWrapper.Command.IS_AOI_MULTI_GET_SUPPORTED_MODES;
                // Marshal.SizeOf of a uint is 4 bytes.
                uint size = (uint)Marshal.SizeOf(u32Mode);

                s = ApiWrapper.Func(m_CameraHandle, cmd, (void*)p, size);
            }
            return (Defines.Status)s;
        }

        /// <summary>
        /// Gets the supported multi AOI axis modes.
        /// </summary>
        /// <param name="mode"></param>
        /// <returns>A Status code.</returns>
        public Defines.Status GetSupported(out Defines.AOIMultiMode mode)
        {
            Defines.Status s = Defines.Status.Success;
            uint val = 0;
            // mode stays 0 unless the query succeeds.
            mode = 0;

            s = GetSupported(out val);

            if (s == Defines.Status.Success)
            {
                mode = (Defines.AOIMultiMode)val;
            }

            return s;
        }

        /// <summary>
        /// Disables the Multi AOI feature.
        /// </summary>
        /// <returns>A Status code.</returns>
        public unsafe Defines.Status Disable()
        {
            int s = 0;
            uint cmd = (uint)(ApiWrapper.Command.IS_AOI_MULTI_DISABLE_AOI | ApiWrapper.Command.IS_AOI_MULTI_MODE_X_Y_AXES);
            // Disabling takes no parameter block, so the pointer is null and the size is 0.
            s = ApiWrapper.Func(m_CameraHandle, cmd, null, 0);

            return (Defines.Status)s;
        }
    }
}
