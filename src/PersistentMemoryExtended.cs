using System;
using System.Linq;
using uEye.Defines;
using System.Runtime.InteropServices;
using uEye.Interface;

namespace uEye
{
    /// <summary>
    /// Extended persistent memory related methods
    /// </summary> 
    public class PersistentMemoryExtended : IBaseSubCamera
    {
        public PersistentMemoryExtended(Camera camParent)
            : base(camParent) { }

        internal PersistentMemoryExtended()
            : base() { }

        /// <summary>
        /// Writes data to the camera's nonvolatile memory (NVM).
        /// </summary>
        /// <param name="data">Buffer with the data to be written to camera's nonvolatile memory.</param>
        /// <param name="offset">Start offset within the buffer to be accessed.</param>
        /// <returns>Status Code</returns>
        public Status Write(byte[] data, uint offset = 0)
        {
            // Set the amount of bytes to write
            uint cnt = (uint)data.Length;

            // Prepare structure / Pass the pointer to the Buffer
            Interface.PersistentMemory.Types.IS_PERSISTENT_MEMORY persistentMemory;
            uint sizeofStruct;

            // Uses the non-legacy user-memory commands; the basic accessor uses the legacy ones
            // instead.
            uint mode = (uint)Interface.PersistentMemory.Command.IS_PERSISTENT_MEMORY_WRITE_USER;

            unsafe
            {
                fixed (void* pData = data)
                {
                    persistentMemory = new Interface.PersistentMemory.Types.IS_PERSISTENT_MEMORY();
                    persistentMemory.pu8Memory = (char*)pData;
                    persistentMemory.u32Count = cnt;
                    persistentMemory.u32Offset = offset;

                    sizeofStruct = (uint)Marshal.SizeOf(persistentMemory);

                    // Write data to NVM
                    return Interface.PersistentMemory.Func(m_CameraHandle, mode, &persistentMemory, sizeofStruct);
                }
            }
        }

        /// <summary>
        /// Reads data from the camera's nonvolatile memory (NVM).
        /// </summary>
        /// <param name="data">Buffer for the data to be read from the camera's nonvolatile memory.</param>
        /// <param name="offset">Start offset within the buffer to be accessed.</param>
        /// <returns>Status Code</returns>
        public Status Read(out byte[] data, uint offset = 0)
        {
            Status suc = Status.Success;
            uint Size;

            // The buffer is sized from the memory size the driver reports, less the offset, and
            // that many bytes are requested from the offset on.
            suc = GetSize(out Size);

            if (suc == Status.Success)
            {
                // Set the amount of bytes to read
                uint cnt = offset < Size ? Size - offset : 0;

                data = new byte[(int)cnt];

                // Prepare structure / Pass the pointer to the Buffer
                Interface.PersistentMemory.Types.IS_PERSISTENT_MEMORY persistentMemory;
                uint sizeofStruct;

                uint mode = (uint)Interface.PersistentMemory.Command.IS_PERSISTENT_MEMORY_READ_USER;

                unsafe
                {
                    fixed (void* pData = data)
                    {
                        persistentMemory = new Interface.PersistentMemory.Types.IS_PERSISTENT_MEMORY();
                        persistentMemory.pu8Memory = (char*)pData;
                        persistentMemory.u32Count = cnt;
                        persistentMemory.u32Offset = offset;

                        sizeofStruct = (uint)Marshal.SizeOf(persistentMemory);

                        suc = Interface.PersistentMemory.Func(m_CameraHandle, mode, &persistentMemory, sizeofStruct);
                    }
                }
            }
            else
            {
                // A failed size query returns an empty array and skips the read entirely.
                data = new byte[0];
            }

            return suc;
        }

        public unsafe Status GetSize(out uint Size)
        {
            uint size = 0;
            uint sizeofsize = (uint)Marshal.SizeOf(size);
            uint mode = (uint)Interface.PersistentMemory.Command.IS_PERSISTENT_MEMORY_GET_SIZE_USER;

            Status ret = Interface.PersistentMemory.Func(m_CameraHandle, mode, &size, sizeofsize);

            Size = size;

            return ret;
        }
    }
}
