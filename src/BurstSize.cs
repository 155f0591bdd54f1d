using System;
using System.Runtime.InteropServices;

namespace uEye
{
    /// <summary>
    /// Class for configuring burst acquisition of uEye camera.
    /// </summary>
    /// <remarks>
    /// A burst refers to a defined amount of images acquired consecutively by the camera.
    /// </remarks>
    public class BurstSize : IBaseSubCamera
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BurstSize"/> class.
        /// </summary>
        public BurstSize(Camera camParent)
            : base(camParent)
        {     }

        internal BurstSize()
        { }

        private class ApiWrapper
        {
            public class Types
            {
            }

            /// <summary>
            /// Command codes for the native is_Trigger entry point. They must match the native
            /// library.
            /// </summary>
            public enum Command
            {
                IS_TRIGGER_CMD_GET_BURST_SIZE_SUPPORTED = 1,
                IS_TRIGGER_CMD_GET_BURST_SIZE_RANGE = 2,
                IS_TRIGGER_CMD_GET_BURST_SIZE = 3,
                IS_TRIGGER_CMD_SET_BURST_SIZE = 4
            }

            [DllImport("ueye_api_64.dll", EntryPoint = "is_Trigger")]
            private static extern unsafe int Trigger_64(int s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam);
            [DllImport("ueye_api.dll", EntryPoint = "is_Trigger", CallingConvention = CallingConvention.Cdecl)]
            private static extern unsafe int Trigger_32(int s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam);

            public static unsafe int Trigger(int s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam)
            {
                // Selects the 64-bit library when the process is 64-bit, otherwise the 32-bit one.
                if (IntPtr.Size == 8)
                    return Trigger_64(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                else
                    return Trigger_32(s32CamHandle, u32Command, pParam, u32SizeOfParam);
            }
        }

        /// <summary>
        /// Set the burst size.
        /// </summary>
        /// <param name="u32BurstSize">
        /// With a Values greater than 1 the camera captures an amount of images given by this value when an external
        /// trigger impulse occurs. If a 0 is specified, burst mode will be disabled.
        /// </param>
        /// <returns>A Status code.</returns>
        public unsafe Defines.Status Set(uint u32BurstSize)
        {
            int lRet = 0;

            uint Command = (uint)ApiWrapper.Command.IS_TRIGGER_CMD_SET_BURST_SIZE;
            uint size = (uint)System.Runtime.InteropServices.Marshal.SizeOf(u32BurstSize);
            // u32BurstSize is a by-value parameter on the stack, so taking its address needs no
            // pinning.
            lRet = ApiWrapper.Trigger(m_CameraHandle, Command, (void*)&u32BurstSize, size);

            return (Defines.Status)lRet;
        }

        /// <summary>
        /// Get the current burst size.
        /// </summary>
        /// <param name="u32BurstSize">A uint value</param>
        /// <returns>A Status code.</returns>
        public unsafe Defines.Status Get(out uint u32BurstSize)
        {
            int lRet = 0;

            // Pins the out parameter so native code can write the current burst size straight into
            // it.
            fixed (uint* p = &u32BurstSize)
            {

                uint Command = (uint)ApiWrapper.Command.IS_TRIGGER_CMD_GET_BURST_SIZE;
                uint size = (uint)System.Runtime.InteropServices.Marshal.SizeOf(u32BurstSize);
                lRet = ApiWrapper.Trigger(m_CameraHandle, Command, (void*)p, size);

                return (Defines.Status)lRet;
            }
        }

        /// <summary>
        /// Get minimum, maximum and increment value of burst-size.
        /// </summary>
        /// <param name="u32Min"></param>
        /// <param name="u32Max"></param>
        /// <param name="u32Inc"></param>
        /// <returns>A Status code.</returns>
        public unsafe Defines.Status GetRange(out uint u32Min, out uint u32Max, out uint u32Inc)
        {
            int lRet = 0;

            Interface.Types.RANGE_OF_VALUES_U32 rangeOfValues = new Interface.Types.RANGE_OF_VALUES_U32();
            // All three outputs read 0 when the native call fails.
            u32Min = u32Max = u32Inc = 0;

            uint Command = (uint)ApiWrapper.Command.IS_TRIGGER_CMD_GET_BURST_SIZE_RANGE;
            uint size = (uint)System.Runtime.InteropServices.Marshal.SizeOf(rangeOfValues);
            lRet = ApiWrapper.Trigger(m_CameraHandle, Command, (void*)&rangeOfValues, size);

            // 0 is the native success code. The range values are copied only in that case.
            if (lRet == 0)
            {
                u32Min = rangeOfValues.u32Minimum;
                u32Max = rangeOfValues.u32Maximum;
                u32Inc = rangeOfValues.u32Increment;
            }
            return (Defines.Status)lRet;
        }

        /// <summary>
        /// Gets the size of burst-range.
        /// </summary>
        /// <param name="range"></param>
        /// <returns>A Status code.</returns>
        public Defines.Status GetRange(out Types.Range<uint> range)
        {
            Defines.Status s = Defines.Status.Success;
            uint Min, Max, Inc = 0;
            range = new Types.Range<uint>();

            s = GetRange(out Min, out Max, out Inc);

            if (s == Defines.Status.Success)
            {
                range.Minimum = Min;
                range.Maximum = Max;
                range.Increment = Inc;
            }

            return s;
        }

        /// <summary>
        /// Gets whether or not burst-size is supported by the camera.
        /// </summary>
        /// <param name="bSupported"></param>
        /// <returns>A Status code.</returns>
        public unsafe Defines.Status GetSupported(out bool bSupported)
        {
            int lRet = 0;
            uint supported = 0;
            uint Command = (uint)ApiWrapper.Command.IS_TRIGGER_CMD_GET_BURST_SIZE_SUPPORTED;
            uint size = (uint)System.Runtime.InteropServices.Marshal.SizeOf(supported);
            lRet = ApiWrapper.Trigger(m_CameraHandle, Command, (void*)&supported, size);

            // Any nonzero value reported by the camera counts as supported.
            bSupported = (supported == 0) ? false : true;

            return (Defines.Status)lRet;
        }

        /// <summary>
        /// Gets a value indicating whether or not burst-size is supported by the camera.
        /// </summary>
        /// <value>
        ///   <c>true</c> if supported; otherwise, <c>false</c>.
        /// </value>
        public bool Supported
        {
            // The status is discarded here. Because supported starts at 0, a value the native call
            // never writes reads as false.
            get
            {
                bool supported;
                GetSupported(out supported);

                return supported;
            }
        }

        /// <summary>
        /// Get standard value burst-size
        /// </summary>
        /// <param name="u32Value"></param>
        /// <returns>A Status code.</returns>
        public unsafe Defines.Status GetDefault(out uint u32Value)
        {
            int lRet = 0;

            Interface.Types.RANGE_OF_VALUES_U32 rangeOfValues = new Interface.Types.RANGE_OF_VALUES_U32();
            u32Value = 0;

            // The default comes from the same range structure as GetRange, so it costs the same
            // native query.
            uint Command = (uint)ApiWrapper.Command.IS_TRIGGER_CMD_GET_BURST_SIZE_RANGE;
            uint size = (uint)System.Runtime.InteropServices.Marshal.SizeOf(rangeOfValues);
            lRet = ApiWrapper.Trigger(m_CameraHandle, Command, (void*)&rangeOfValues, size);

            if (lRet == 0)
            {
                // Only u32Default is used from the range block. On failure u32Value stays 0.
                u32Value = rangeOfValues.u32Default;
            }
            return (Defines.Status)lRet;
        }
    }
}
