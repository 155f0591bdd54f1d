/*
 * Wraps the driver's image-queue function for one camera. Each public method sends a single
 * command through ApiWrapper, which calls the 64- or 32-bit native library depending on the
 * process pointer size and passes an optional parameter buffer with its byte size. Wait blocks for
 * a filled buffer. Under the shared lock object, it then turns the returned buffer pointer into
 * sequence and memory IDs through the parent camera's memory manager and locks that sequence ID.
 */
using System;
using System.Runtime.InteropServices;
using uEye.Defines;
using uEye.Types;

namespace uEye
{
    /// <summary>
    /// Holds image queue related methods
    /// </summary> 
    public class ImageQueue : IBaseSubCamera
    {
        /// <summary>
        /// Wait locks on this object; the constructor stores the caller's instance, so other code
        /// locking on the same object is serialized with those lookups. It stays null after the
        /// parameterless constructor, and lock throws on null.
        /// </summary>
        private object m_LockObject;
        public ImageQueue(Camera camParend, ref object lockobject)
            : base(camParend)
        {
            m_LockObject = lockobject;
        }

        internal ImageQueue()
        {}

        public Status Init()
        {
            return (Status)ApiWrapper.ImageQueue(m_CameraHandle, ApiWrapper.ImageQueueCMD.IS_IMAGE_QUEUE_CMD_INIT); 
        }

        public Status Exit()
        {
            return (Status)ApiWrapper.ImageQueue(m_CameraHandle, ApiWrapper.ImageQueueCMD.IS_IMAGE_QUEUE_CMD_EXIT);
        }

        public Status CancelWait()
        {
            return (Status)ApiWrapper.ImageQueue(m_CameraHandle, ApiWrapper.ImageQueueCMD.IS_IMAGE_QUEUE_CMD_CANCEL_WAIT);
        }

        public Status Flush()
        {
            return (Status)ApiWrapper.ImageQueue(m_CameraHandle, ApiWrapper.ImageQueueCMD.IS_IMAGE_QUEUE_CMD_FLUSH);
        }

        public Status GetPending(out uint pending)
        {
            // An out parameter must be assigned before it can be passed by ref; it stays 0 if the
            // driver writes nothing.
            pending = 0;
            return (Status)ApiWrapper.ImageQueue(m_CameraHandle, ApiWrapper.ImageQueueCMD.IS_IMAGE_QUEUE_CMD_GET_PENDING, ref pending);
        }

        public Status DiscardNItems(uint n)
        {
            // n is passed by ref only so its address and 4-byte size reach the driver; it is a
            // copy, so the caller's variable is untouched.
            return (Status)ApiWrapper.ImageQueue(m_CameraHandle, ApiWrapper.ImageQueueCMD.IS_IMAGE_QUEUE_CMD_DISCARD_N_ITEMS, ref n);
        }

        /// <summary>
        /// Blocks until the driver hands back a filled buffer or the timeout elapses. Both IDs
        /// stay 0 unless a buffer was returned and looked up.
        /// </summary>
        public Status Wait(out int s32MemId, out int s32SeqId, uint timeout) 
        {
            Status suc = Status.Success;
            s32MemId = 0;
            s32SeqId = 0;

            // The wait buffer carries the addresses of the locals MemId and pBuf; as stack locals
            // they do not move, so no fixed block is needed for them.
            ImageQueueWaitBuffer iqwb = new ImageQueueWaitBuffer();
            int MemId = 0;

            unsafe
            {
                byte* pBuf = null;

                iqwb.pnMemID = new IntPtr(&MemId);
                // The driver writes the address of the filled image buffer through this pointer
                // into pBuf.
                iqwb.ppcMem = new IntPtr(&pBuf);
                iqwb.Timeout = timeout;

                suc = (Status)ApiWrapper.ImageQueue(m_CameraHandle, ApiWrapper.ImageQueueCMD.IS_IMAGE_QUEUE_CMD_WAIT, ref iqwb);

                if (suc == Status.Success)
                {
                    lock (m_LockObject)
                    {
                        // Both lookups use the same pointer. Suppose the sequence lookup succeeds
                        // but the memory lookup fails: suc becomes NoSuccess, yet the sequence ID
                        // is still locked.
                        Status suc0 = m_CamParent.m_MemoryManager.PtrToSeqID(new IntPtr(pBuf), out s32SeqId);
                        Status suc1 = m_CamParent.m_MemoryManager.PtrToMemID(new IntPtr(pBuf), out s32MemId);

                        suc = (((suc0 == Status.Success) && (suc1 == Status.Success)) ? Status.Success : Status.NoSuccess);

                        // The sequence ID is locked inside the same lock as the lookups, so the
                        // mapping cannot change between finding the ID and locking it.
                        m_CamParent.m_MemoryManager.LockSequenceID(s32SeqId);
                    }
                }
                else if (suc == Status.CANT_OPEN_DEVICE)
                {
                   m_CamParent.m_MemoryManager.PtrToSeqID(iqwb.ppcMem, out s32SeqId);
                   m_CamParent.m_MemoryManager.LockSequenceID(s32SeqId);
                }
            }

            return suc;
        }

        /// <summary>
        /// The three ImageQueue overloads differ only in the parameter buffer they hand to the same
        /// native entry point: a wait struct, nothing, or a single uint.
        /// </summary>
        private class ApiWrapper
        {
            #region API declaration

            /// <summary>
            /// The commands to be used during call a function of the API wrapper
            /// </summary> 
            public enum ImageQueueCMD : int
            {
                IS_IMAGE_QUEUE_CMD_INIT = 0,
                IS_IMAGE_QUEUE_CMD_EXIT = 1,
                IS_IMAGE_QUEUE_CMD_WAIT = 2,
                IS_IMAGE_QUEUE_CMD_CANCEL_WAIT = 3,
                IS_IMAGE_QUEUE_CMD_GET_PENDING = 4,
                IS_IMAGE_QUEUE_CMD_FLUSH = 5,
                IS_IMAGE_QUEUE_CMD_DISCARD_N_ITEMS = 6,
            }

            #endregion

            /// <summary>
            /// This method calls the uEye API function is_ImageQueue(...)
            /// </summary>
            /// <param name="s32Cam"> The camera handle</param>
            /// <param name="u32Command"> The image queue command to execute</param>
            /// <param name="iqwb"> Parameter wait</param>
            /// <returns>Status of ImageQueue</returns>
            public static unsafe int ImageQueue(int s32Cam, ImageQueueCMD u32Command, ref ImageQueueWaitBuffer iqwb)
            {
                int s32Ret = 0;

                // The struct's marshalled size is passed along, so the native side receives the
                // buffer length it is to read and write.
                uint IMAGE_QUEUE_WAITBUFFER_LEN = (uint)Marshal.SizeOf(iqwb);
                // C# requires a fixed block to take the address of a ref parameter, since it may
                // refer to movable managed storage; the pointer is valid only inside the block.
                fixed (ImageQueueWaitBuffer* pWaitBuffer = &iqwb)
                {
                    // An 8-byte IntPtr means a 64-bit process, which must load ueye_api_64; a
                    // 32-bit process loads ueye_api.
                    if (IntPtr.Size == 8)
                    {
                        s32Ret = ImageQueue_64(s32Cam, (uint)u32Command,
                            pWaitBuffer, IMAGE_QUEUE_WAITBUFFER_LEN);
                    }
                    else
                    {
                        s32Ret = ImageQueue_32(s32Cam, (uint)u32Command,
                            pWaitBuffer, IMAGE_QUEUE_WAITBUFFER_LEN);
                    }
                }

                return s32Ret;
            }

            public static unsafe int ImageQueue(int s32Cam, ImageQueueCMD u32Command)
            {
                int s32Ret = 0;

                if (IntPtr.Size == 8)
                {
                    // Commands without a parameter send a null pointer and a size of 0.
                    s32Ret = ImageQueue_64(s32Cam, (uint)u32Command, 
                        null, 0);
                }
                else
                {
                    s32Ret = ImageQueue_32(s32Cam, (uint)u32Command, 
                        null, 0);
                }

                return s32Ret;
            }

            public static unsafe int ImageQueue(int s32Cam, ImageQueueCMD u32Command, ref uint param)
            {
                int s32Ret = 0;

                // The size of a uint is 4 bytes, which is the length reported to the driver.
                uint PARAM_LEN = (uint)Marshal.SizeOf(param);
                fixed (uint* pParam = &param)
                {
                    if (IntPtr.Size == 8)
                    {
                        s32Ret = ImageQueue_64(s32Cam, (uint)u32Command, 
                            pParam, PARAM_LEN);
                    }
                    else
                    {
                        s32Ret = ImageQueue_32(s32Cam, (uint)u32Command, 
                            pParam, PARAM_LEN);
                    }
                }

                return s32Ret;
            }

            #region unsafe API declaration

            /// <summary>
            /// Both imports bind the same export, is_ImageQueue, with the cdecl calling convention;
            /// only the library name differs.
            /// </summary>
            [DllImport("ueye_api_64", EntryPoint = "is_ImageQueue", CallingConvention = CallingConvention.Cdecl)]
            unsafe static extern int ImageQueue_64(int s32Cam, uint nCommand, void* pParam, uint cbSizeOfParams);

            [DllImport("ueye_api", EntryPoint = "is_ImageQueue", CallingConvention = CallingConvention.Cdecl)]
            unsafe static extern int ImageQueue_32(int s32Cam, uint nCommand, void* pParam, uint cbSizeOfParams);
            #endregion
        }
    }
}
