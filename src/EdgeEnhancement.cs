using System;
using System.Runtime.InteropServices;

namespace uEye
{
    /// <summary>
    /// Controls the edge enhancement feature.
    /// </summary>
    public class EdgeEnhancement : IBaseSubCamera
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EdgeEnhancement"/> class.
        /// </summary>
        /// <param name="camParent">Parent camera.</param>
        public EdgeEnhancement(Camera camParent) : base(camParent) { }

        /// <summary>
        /// Avoid accessing the empty constructor from inside the classes.
        /// </summary>
        internal EdgeEnhancement() { }

        /// <summary>
        /// Sets the value of the edge enhancement.
        /// </summary>
        /// <param name="s32Value">New value.</param>
        /// <returns>Returns any error code.</returns>
        public unsafe Defines.Status Set(Int32 s32Value)
        {
            // The driver reads a single Int32 through the pointer, so the size passed must be 4
            // bytes.
            UInt32 u32Command = (UInt32)ApiWrapper.Command.IS_EDGE_ENHANCEMENT_CMD_SET;
            UInt32 u32Size = (UInt32)Marshal.SizeOf(typeof(Int32));
            // Taking the address of the by-value parameter needs no fixed block, because it is a
            // local on the stack.
            return (Defines.Status)ApiWrapper.EdgeEnhancement(m_CameraHandle, u32Command, &s32Value, u32Size);
        }

        /// <summary>
        /// Returns the value of the edge enhancement.
        /// </summary>
        /// <param name="s32Value">Returns the current value.</param>
        /// <returns>Returns any error code.</returns>
        public unsafe Defines.Status Get(out Int32 s32Value)
        {
            // Set before the call so the out value is 0 if the driver fails and does not write it.
            s32Value = 0;
            UInt32 u32Command = (UInt32)ApiWrapper.Command.IS_EDGE_ENHANCEMENT_CMD_GET;
            UInt32 u32Size = (UInt32)Marshal.SizeOf(typeof(Int32));
            Int32 s32Ret;
            // An out parameter may refer to a field of a heap object, so it must be pinned while
            // the driver writes through the pointer.
            fixed (Int32* pValue = &s32Value)
            {
                s32Ret = ApiWrapper.EdgeEnhancement(m_CameraHandle, u32Command, pValue, u32Size);
            }
            return (Defines.Status)s32Ret;
        }

        /// <summary>
        /// Returns the min, max and increment values of the edge enhancement.
        /// </summary>
        /// <param name="u32Min">Returns the minimum.</param>
        /// <param name="u32Max">Returns the maximum.</param>
        /// <param name="u32Inc">Returns the increment.</param>
        /// <returns>Returns any error code.</returns>
        public unsafe Defines.Status GetRange(out Int32 u32Min, out Int32 u32Max, out Int32 u32Inc)
        {
            // All three outputs stay 0 unless the driver call succeeds.
            u32Min = u32Max = u32Inc = 0;
            UInt32 u32Command = (UInt32)ApiWrapper.Command.IS_EDGE_ENHANCEMENT_CMD_GET_RANGE;
            // Three consecutive Int32 values, minimum, maximum and increment: 3 × 4 = 12 bytes.
            UInt32 u32Size = (UInt32)(3 * Marshal.SizeOf(typeof(Int32)));
            Byte[] buffer = new Byte[u32Size];
            Int32 s32Ret;
            fixed (Byte* pBuffer = &buffer[0])
            {
                s32Ret = ApiWrapper.EdgeEnhancement(m_CameraHandle, u32Command, pBuffer, u32Size);
            }
            // Parse only on success; on failure the buffer contents are not used.
            if (s32Ret == (int)Defines.Status.Success)
            {
                // Layout: minimum at byte 0, maximum at byte 4, increment at byte 8, in the byte
                // order of the host.
                u32Min = BitConverter.ToInt32(buffer, 0);
                u32Max = BitConverter.ToInt32(buffer, 4);
                u32Inc = BitConverter.ToInt32(buffer, 8);
            }
            return (Defines.Status)s32Ret;
        }

        /// <summary>
        /// Returns the range of the edge enhancement.
        /// </summary>
        /// <param name="range">Returns the range.</param>
        /// <returns>Returns any error code.</returns>
        public Defines.Status GetRange(out Types.Range<Int32> range)
        {
            // range stays null when the query fails, so callers must check the status before using
            // it.
            range = null;
            Int32 s32Min, s32Max, s32Inc;
            Defines.Status status = GetRange(out s32Min, out s32Max, out s32Inc);
            if (status == Defines.Status.Success)
            {
                range = new Types.Range<Int32>();
                range.Minimum = s32Min;
                range.Maximum = s32Max;
                range.Increment = s32Inc;
            }
            return status;
        }

        /// <summary>
        /// Returns the default value of the edge enhancement.
        /// </summary>
        /// <param name="s32DefaultValue">Returns the default value.</param>
        /// <returns>Returns any error code.</returns>
        public unsafe Defines.Status GetDefault(out Int32 s32DefaultValue)
        {
            s32DefaultValue = 0;
            UInt32 u32Command = (UInt32)ApiWrapper.Command.IS_EDGE_ENHANCEMENT_CMD_GET_DEFAULT;
            UInt32 u32Size = (UInt32)Marshal.SizeOf(typeof(Int32));
            Int32 s32Ret;
            // Pinned for the same reason as in Get: the out target may be movable memory.
            fixed (Int32* pValue = &s32DefaultValue)
            {
                s32Ret = ApiWrapper.EdgeEnhancement(m_CameraHandle, u32Command, pValue, u32Size);
            }
            return (Defines.Status)s32Ret;
        }

        /// <summary>
        /// Internal wrapper to the is_API functions.
        /// </summary>
        private class ApiWrapper
        {
            /// <summary>
            /// Wrapper function, that decides, if the 64 or 32 Bit version should be executed.
            /// </summary>
            /// <param name="s32CamHandle">Must contain the handle of an opened camera.</param>
            /// <param name="u32Command">Controls the EdgeEnhancement API.</param>
            /// <param name="pParam">Must contain a pointer to the param structure or NULL (depends on u32Command).</param>
            /// <param name="u32SizeOfParam">Must contain the size of the param structure or 0 (depends on u32Command).</param>
            /// <returns>Returns any error code.</returns>
            public static unsafe Int32 EdgeEnhancement(Int32 s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam)
            {
                // Same pointer and size go to either library; only the loaded DLL differs with the
                // process bitness.
                if (IntPtr.Size == 8)
                {
                    return EdgeEnhancement_64(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                }
                else
                {
                    return EdgeEnhancement_32(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                }
            }

            /// <summary>
            /// Types used by the API function.
            /// </summary>
            public class Types
            {
            }

            /// <summary>
            /// Possible commands for EdgeEnhancement feature.
            /// </summary>
            public enum Command
            {
                /// <summary>
                /// Returns the min, max and increment values of the edge enhancement feature.
                /// </summary>
                IS_EDGE_ENHANCEMENT_CMD_GET_RANGE   = 1,
                /// <summary>
                /// Returns the default value of the edge enhancement feature.
                /// </summary>
                IS_EDGE_ENHANCEMENT_CMD_GET_DEFAULT = 2,
                /// <summary>
                /// Returns the value of the edge enhancement feature.
                /// </summary>
                IS_EDGE_ENHANCEMENT_CMD_GET         = 3,
                /// <summary>
                /// Sets the value of the edge enhancement feature.
                /// </summary>
                IS_EDGE_ENHANCEMENT_CMD_SET         = 4,
            }

            /// <summary>
            /// Executes the native is_EdgeEnhancement function for 64 Bit architecture.
            /// </summary>
            /// <param name="s32CamHandle">Must contain the handle of an opened camera.</param>
            /// <param name="u32Command">Controls the EdgeEnhancement API.</param>
            /// <param name="pParam">Must contain a pointer to the param structure or NULL (depends on u32Command).</param>
            /// <param name="u32SizeOfParam">Must contain the size of the param structure or 0 (depends on u32Command).</param>
            /// <returns>Returns any error code.</returns>
            [DllImport("ueye_api_64", CallingConvention = CallingConvention.Cdecl, EntryPoint = "is_EdgeEnhancement")]
            private unsafe static extern Int32 EdgeEnhancement_64(Int32 s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam);

            /// <summary>
            /// Executes the native is_EdgeEnhancement function for 32 Bit architecture.
            /// </summary>
            /// <param name="s32CamHandle">Must contain the handle of an opened camera.</param>
            /// <param name="u32Command">Controls the EdgeEnhancement API.</param>
            /// <param name="pParam">Must contain a pointer to the param structure or NULL (depends on u32Command).</param>
            /// <param name="u32SizeOfParam">Must contain the size of the param structure or 0 (depends on u32Command).</param>
            /// <returns>Returns any error code.</returns>
            [DllImport("ueye_api", CallingConvention = CallingConvention.Cdecl, EntryPoint = "is_EdgeEnhancement")]
            private unsafe static extern Int32 EdgeEnhancement_32(Int32 s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam);
        }
    }
}
