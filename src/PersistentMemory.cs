using System;
using System.Runtime.InteropServices;
using uEye.Defines;
using uEye.Interface;

namespace uEye
{
    /// <summary>
    /// Persistent memory related methods
    /// </summary> 
    public class PersistentMemory : IBaseSubCamera
    {

        public PersistentMemory(Camera camParent)
            : base(camParent)
        {
            // Both constructors create the extended accessor, so Extended is never null.
            this.Extended = new PersistentMemoryExtended(camParent);
        }

        internal PersistentMemory()
        {
            this.Extended = new PersistentMemoryExtended();
        }

        public PersistentMemoryExtended Extended
        {
            get;
            private set;
        }

        /// <summary>
        /// Writes a small amount of data to the camera's nonvolatile memory. Note that the capacity of the camera's nonvolatile memory is limited to 64 bytes. The data remains in the camera after it has been disconnected from the power supply.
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

            // The legacy user-memory commands are used here; the extended accessor uses the
            // non-legacy ones.
            uint mode = (uint)Interface.PersistentMemory.Command.IS_PERSISTENT_MEMORY_WRITE_USER_LEGACY;

            unsafe
            {
                // Pins the array so the pointer placed in the structure stays valid during the
                // native call.
                fixed (void* pData = data)
                {
                    persistentMemory = new Interface.PersistentMemory.Types.IS_PERSISTENT_MEMORY();
                    persistentMemory.pu8Memory = (char*)pData;
                    persistentMemory.u32Count = cnt;
                    persistentMemory.u32Offset = offset;

                    sizeofStruct = (uint)Marshal.SizeOf(persistentMemory);

                    // The access to the eeprom
                    return Interface.PersistentMemory.Func(m_CameraHandle, mode, &persistentMemory, sizeofStruct);
                }
            }
        }

        /// <summary>
        /// Reads data from the camera's nonvolatile memory. Note that the capacity of the camera's nonvolatile memory is limited to 64 bytes.
        /// </summary>
        /// <param name="data">Buffer for the data to be read from the camera's nonvolatile memory.</param>
        /// <param name="offset">Start offset within the buffer to be accessed.</param>
        /// <returns>Status Code</returns>
        public Status Read(out byte[] data, uint offset = 0)
        {
            Status suc = Status.Success;
            uint Size;


            // The read covers the reported size remaining after offset. The caller's array
            // length plays no part.
            suc = GetSize(out Size);

            if (suc == Status.Success)
            {
                data = new byte[(int)(offset < Size ? Size - offset : 0)];

                // Set the amount of bytes to read
                uint cnt = (uint)data.Length;

                // Prepare structure / Pass the pointer to the Buffer
                Interface.PersistentMemory.Types.IS_PERSISTENT_MEMORY persistentMemory;
                uint sizeofStruct;

                uint mode = (uint)Interface.PersistentMemory.Command.IS_PERSISTENT_MEMORY_READ_USER_LEGACY;

                unsafe
                {
                    fixed (void* pData = data)
                    {
                        persistentMemory = new Interface.PersistentMemory.Types.IS_PERSISTENT_MEMORY();
                        persistentMemory.pu8Memory = (char*)pData;
                        persistentMemory.u32Count = cnt;
                        persistentMemory.u32Offset = offset;

                        sizeofStruct = (uint)Marshal.SizeOf(persistentMemory);

                        // The access to the eeprom
                        suc = Interface.PersistentMemory.Func(m_CameraHandle, mode, &persistentMemory, sizeofStruct);
                    }
                }
            }
            else
            {
                // On failure an empty array is returned, never null.
                data = new byte[0];
            }

            return suc;
        }

        public unsafe Status GetSize(out uint Size)
        {
            uint size = 0;
            uint sizeofsize = (uint)Marshal.SizeOf(size);
            uint mode = (uint)Interface.PersistentMemory.Command.IS_PERSISTENT_MEMORY_GET_SIZE_USER_LEGACY;

            Status ret = Interface.PersistentMemory.Func(m_CameraHandle, mode, &size, sizeofsize);

            Size = size;

            return ret;
        }
    }
}
