using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using uEye.Defines;

namespace uEye
{
    /// <summary>
    /// Exposes the members of the sequential memory functions.
    /// </summary>
    #region usage
    /// <example>
    /// <h2>Low load capturing mode</h2>
    /// The following example shows how to work with low load capturing mode,
    /// which means that the type <see cref="uEye.Defines.SequenceEvent"/>.<see cref="uEye.Defines.SequenceEvent.FIRST_IMAGE_BUFFER_STARTED_CAPTURE"/>
    /// has to be handled right after <see cref="uEye.Events.SequenceEvent"/> has been fired.
    /// The example captures a number of single images to the memory images list.<br/>
    /// <c>m_Cam</c> is a field of the type <see cref="uEye.Camera"/>.
    /// <code>
    /// public void lowLoadExample()
    /// {
    ///     m_Cam.Memory.Allocate(out NextBuffer0, true);
    ///     m_Cam.Memory.Allocate(out NextBuffer1, true);
    ///     m_Cam.Memory.Allocate(out NextBuffer2, true);
    ///     m_Cam.Memory.Allocate(out NextBuffer3, true);
    ///
    ///     m_Cam.Memory.Sequence.Add(NextBuffer0);
    ///     m_Cam.Memory.Sequence.Add(NextBuffer1);
    ///     m_Cam.Memory.Sequence.Add(NextBuffer2);
    ///     m_Cam.Memory.Sequence.Add(NextBuffer3);
    ///
    ///     m_Cam.EventSequence += new EventHandler(OnSequenceDone);
    ///
    ///     uint nSizeX = 0;
    ///     uint nSizeY = 0;
    ///     Int32 pixelClock;
    ///     double exposure;
    ///     double frameRate;
    ///
    ///     m_Cam.Size.AOI.Get(out nSizeX, out nSizeY);
    ///     m_Cam.Timing.PixelClock.Get(out pixelClock);
    ///     m_Cam.Timing.Exposure.Get(out exposure);
    ///     m_Cam.Timing.Framerate.Get(out frameRate);
    ///
    ///     // set the trigger mode to software (single image capturing)
    ///     Status statusRet = m_Cam.Trigger.Set(TriggerMode.Software);
    ///
    ///     // images a 2 buffers captured
    ///     statusRet = m_Cam.Acquisition.Capture(2);
    ///
    ///     // images a 2 buffers captured
    ///     m_Cam.Acquisition.Stop();
    ///
    ///     // block the appliaction until the 2nd image was captured
    ///     statusRet = m_Cam.Trigger.Set(TriggerMode.Software);
    ///     statusRet = m_Cam.Acquisition.Capture(2);
    /// }
    ///
    /// void OnSequenceDone (object sender, EventArgs e)
    /// {
    ///     // for description: <see cref="uEye.Defines.SequenceEvent.FIRST_IMAGE_BUFFER_STARTED_CAPTURE"/>
    /// }
    /// </code>
    /// In this step the buffers are allocated and the events are registered<br/>
    /// <code>
    /// m_Cam.Memory.Allocate(out NextBuffer0, true);
    /// m_Cam.Memory.Allocate(out NextBuffer1, true);
    /// m_Cam.Memory.Allocate(out NextBuffer2, true);
    /// m_Cam.Memory.Allocate(out NextBuffer3, true);
    ///
    /// m_Cam.Memory.Sequence.Add(NextBuffer0);
    /// m_Cam.Memory.Sequence.Add(NextBuffer1);
    /// m_Cam.Memory.Sequence.Add(NextBuffer2);
    /// m_Cam.Memory.Sequence.Add(NextBuffer3);
    /// m_Cam.EventSequence += new EventHandler(OnSequenceDone);
    /// </code>
    /// Fetch the current resolution and timing information<br/>
    /// <code>
    /// uint nSizeX = 0;
    /// uint nSizeY = 0;
    /// Int32 pixelClock;
    /// double exposure;
    /// double frameRate;
    ///
    /// m_Cam.Size.AOI.Get(out nSizeX, out nSizeY);
    /// m_Cam.Timing.PixelClock.Get(out pixelClock);
    /// m_Cam.Timing.Exposure.Get(out exposure);
    /// m_Cam.Timing.Framerate.Get(out frameRate);
    ///
    /// // set the trigger mode to software (single image capturing)
    /// Status statusRet = m_Cam.Trigger.Set(TriggerMode.Software);
    /// </code>
    /// Capture a number of images by using the <see cref="uEye.Acquisition.Capture"/> method.
    /// If the <see cref="uEye.Defines.SequenceEvent"/>.<see cref="uEye.Defines.SequenceEvent.FIRST_IMAGE_BUFFER_STARTED_CAPTURE"/> event is not used,
    /// to handle the image buffer, the <see cref="uEye.Acquisition.Stop"/> method must be called.<br/>
    /// <code>
    /// // images a 2 buffers captured
    /// statusRet = m_Cam.Acquisition.Capture(2);
    ///
    /// // images a 2 buffers captured
    /// m_Cam.Acquisition.Stop();
    ///
    /// // block the appliaction until the 2nd image was captured
    /// statusRet = m_Cam.Trigger.Set(TriggerMode.Software);
    /// statusRet = m_Cam.Acquisition.Capture(2);
    /// </code>
    ///
    /// <h3>Handle the captured images</h3>
    /// After the <see cref="uEye.Events.SequenceEvent"/> has been fired, the captured image can be transferred in the memory.
    /// The <see cref="uEye.Memory.ToBitmap(int, ref System.Drawing.Bitmap)"></see> method copies the image data from an unmanaged memory pointer into a managed Bitmap.
    /// It allocates a image using the Bitmap class.
    /// <code>
    /// void OnSequenceDone (object sender, EventArgs e)
    /// {
    ///     IntPtr backBufferPointer;
    ///     int backBufferId;
    ///     m_Cam.Memory.Sequence.GetLast(out backBufferId);
    ///     m_Cam.Memory.ToIntPtr(backBufferId, out backBufferPointer);
    ///     Bitmap bmp = new Bitmap(cols, rows, PixelFormat.Format24bppRgb);
    ///     System.Drawing.Imaging.BitmapData bitmapdata;
    ///     bitmapdata = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
    ///     <see cref="uEye.Memory.ToBitmap(int, ref System.Drawing.Bitmap)"></see>(backBufferId, ref bmp);
    ///     // with a *.NET WinForm application the Image Source can be set as follows
    ///     // imageControlCtr.Source = Imaging.CreateBitmapSourceFromHBitmap(bmp.GetHbitmap(), IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
    /// }
    /// </code>
    /// </example>
    #endregion
    public class MemorySequence : IBaseSubCamera
    {
        /// <summary>
        /// ImageQueue.
        /// </summary>
        private ImageQueue m_ImageQueue;

        /// <summary>
        /// Sequence-number counter.
        /// </summary>
        private Int32 m_s32SeqNumCounter = 1;

        /// <summary>
        /// Syncronization object.
        /// </summary>
        private Object m_LockObject = new Object();




        /// <summary>
        /// Initializes a new instance of the <see cref="uEye.MemorySequence"/> class.
        /// </summary>
        /// <param name="camParent">Containing camera object.</param>
        public MemorySequence(Camera camParent)
            : base(camParent)
        {
            // The queue gets the same lock object by reference, so queue and sequence operations
            // are serialised against each other.
            this.m_ImageQueue = new ImageQueue(camParent, ref this.m_LockObject);
        }

        /// <summary>
        /// The default constructor is not used.
        /// </summary>
        internal MemorySequence()
            : base()
        {
            // This queue has no camera parent, matching the unused default constructor.
            this.m_ImageQueue = new ImageQueue();
        }



        /// <summary>
        /// Gets or sets the object container of the image queue.
        /// </summary>
        public ImageQueue ImageQueue
        {
            get { return this.m_ImageQueue; }
            // Replacing the queue does not hand the new object this instance's lock object.
            set { this.m_ImageQueue = value; }
        }



        /// <summary>
        /// Adds the specified image to the end of the memory sequence.
        /// </summary>
        /// <param name="s32MemId">Memory-ID of the buffer that is to be added
        /// to the sequence. The buffer must have been allocated previously.</param>
        /// <returns>An enumeration of type <see cref="uEye.Defines.Status"/>.</returns>
        public Status Add(Int32 s32MemId)
        {
            // A null pointer from MemIDToPtr would not stop the add; only the status is checked.
            Status ret = Status.Success;

            // The lock keeps the driver sequence and the manager's sequence numbers in step, so
            // concurrent adds cannot share a number.
            lock (this.m_LockObject)
            {
                // Is the buffer with the given id correctly allocated?
                if (this.m_CamParent.m_MemoryManager.ContainsMemory(s32MemId))
                {
                    // transform the id into a buffer pointer to have two equal parameters
                    IntPtr ptrBuffer;
                    // The driver needs both pointer and ID, so the ID is mapped to its pointer
                    // first.
                    ret = this.m_CamParent.m_MemoryManager.MemIDToPtr(s32MemId, out ptrBuffer);
                    if (ret == Status.Success)
                    {
                        // add the given buffer-image to the camera sequence
                        ret = (Status)ApiWrapper.AddToSequence(this.m_CameraHandle, ptrBuffer, s32MemId);
                        // The manager is updated only after the driver accepted the buffer, so a
                        // failed add leaves no orphan entry.
                        if (ret == Status.Success)
                        {
                            // make the added image locatable using a special sequence number
                            this.m_CamParent.m_MemoryManager.AddMemoryToSequence(s32MemId, this.m_s32SeqNumCounter);
                            // Sequence numbers start at 1 and rise by one per successful add; a
                            // rejected buffer does not use a number.
                            this.m_s32SeqNumCounter++;
                        }
                    }
                }
                else
                {
                    // An ID the manager does not know is rejected before any native call.
                    ret = Status.InvalidParameter;
                }
            }

            return ret;
        }

        /// <summary>
        /// Adds an enumeration of images to the end of the memory sequence.
        /// </summary>
        /// <param name="s32MemIdList">Memory-ID array of the buffers that is to be added
        /// to the sequence. The buffers must have been allocated previously.
        /// Example: int[] m_s32MemIdList = { 1, 2, 5, 6 };</param>
        /// <returns>An enumeration of type <see cref="uEye.Defines.Status"/>.
        /// On the first failure while loading the image, the method is returned.</returns>
        public Status Add(Int32[] s32MemIdList)
        {
            // A null array returns Success with nothing added.
            Status ret = Status.Success;

            if (s32MemIdList != null)
            {
                // Buffers added before a failure stay in the sequence; there is no rollback.
                foreach (Int32 s32MemId in s32MemIdList)
                {
                    ret = Add(s32MemId);

                    if (ret != Status.Success)
                    {
                        // Stopping on the first failure means later IDs are never tried.
                        break;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Returns the ID of the image buffer currently active for capturing.
        /// </summary>
        /// <param name="s32SeqID">The sequence ID of the last buffer.</param>
        /// <returns>An enumeration of type <see cref="uEye.Defines.Status"/>.</returns>
        public Status GetActive(out Int32 s32SeqID)
        {
            // The current buffer pointer is fetched but discarded; only the driver's number is
            // returned.
            IntPtr ptrBuffer;
            return (Status)ApiWrapper.GetActSeqMem(this.m_CameraHandle, out s32SeqID, out ptrBuffer);
        }

        /// <summary>
        /// Returns the ID of the last image buffer that was completed.
        /// </summary>
        /// <param name="s32SeqID">The sequence ID of the last buffer.</param>
        /// <returns>An enumeration of type <see cref="uEye.Defines.Status"/>.</returns>
        public Status GetLast(out Int32 s32SeqID)
        {
            // The native status is returned if the native query fails, in which case s32SeqID
            // holds zero from the wrapper.
            Status ret = Status.Success;

            // use the existing API library to get the sequence-number of the last
            // seqeunce item id
            IntPtr ptrMemBuffer = IntPtr.Zero;
            // The driver's number is replaced by the manager's sequence ID, because only the
            // manager's IDs work with Lock and Unlock.
            ret = (Status)ApiWrapper.GetLastSeqMem(this.m_CameraHandle, out s32SeqID, out ptrMemBuffer);
            if (ret == Status.Success)
            {
                // transform the retreived ptr of the last image into a sequence-number
                // we can work with (to e.g. lock the image id)
                ret = this.m_CamParent.m_MemoryManager.PtrToSeqID(ptrMemBuffer, out s32SeqID);
            }

            return ret;
        }

        /// <summary>
        /// Deletes the current sequence.
        /// </summary>
        /// <returns>An enumeration of type <see cref="uEye.Defines.Status"/>.</returns>
        public Status Clear()
        {
            int ret = (int)uEye.Defines.Status.Success;
            lock (this.m_LockObject)
            {
                // The counter resets under the lock so the next Add starts again at 1, matching
                // the now empty manager sequence.
                this.m_s32SeqNumCounter = 1;
                // Managed bookkeeping is cleared before the driver call and stays cleared even if
                // that call fails.
                this.m_CamParent.m_MemoryManager.ClearSequence();

                // API method
                ret = ApiWrapper.ClearSequence(this.m_CameraHandle);
            }

            return (uEye.Defines.Status)(ret);
        }

        /// <summary>
        /// Initializes the waiting queue.
        /// </summary>
        /// <returns>An enumeration of type <see cref="uEye.Defines.Status"/>.</returns>
        [Obsolete("Use ImageQueue.Init instead.")]
        public Status InitImageQueue()
        {
            // Mode 0 is passed as the only supported initialisation mode of this wrapper.
            return (Status)ApiWrapper.InitImageQueue(this.m_CameraHandle, 0);
        }

        /// <summary>
        /// Exits the image queue.
        /// </summary>
        /// <returns>An enumeration of type <see cref="uEye.Defines.Status"/>.</returns>
        [Obsolete("Use ImageQueue.Exit instead.")]
        public Status ExitImageQueue()
        {
            return (Status)ApiWrapper.ExitImageQueue(m_CameraHandle);
        }

        /// <summary>
        /// Waits for the completion of the next buffer.
        /// </summary>
        /// <param name="u32Timeout">The timeout interval.</param>
        /// <param name="s32MemId">The completed memory ID.</param>
        /// <param name="s32SeqId">The relating sequence ID.</param>
        /// <returns>An enumeration of type <see cref="uEye.Defines.Status"/>.</returns>
        [Obsolete("Use ImageQueue.Wait instead.")]
        public Status WaitForNextImage(uint u32Timeout, out int s32MemId, out int s32SeqId)
        {
            Status statusRet = Status.Success;
            s32MemId = 0;
            s32SeqId = 0;
            IntPtr ptrMemory = new IntPtr();



            // The driver writes its own ID into s32SeqId; it is overwritten below from the manager
            // on success.
            statusRet = (Status)ApiWrapper.WaitForNextImage(this.m_CameraHandle, u32Timeout, out ptrMemory, out s32SeqId);



            if (statusRet == Status.Success)
            {
                // The lock keeps the pointer lookups and the lock flag consistent with concurrent
                // Add, Clear, Lock and Unlock.
                lock (this.m_LockObject)
                {
                    Status statusSeqId = this.m_CamParent.m_MemoryManager.PtrToSeqID(ptrMemory, out s32SeqId);
                    Status statusMemId = this.m_CamParent.m_MemoryManager.PtrToMemID(ptrMemory, out s32MemId);
                    // Success requires both lookups; if either fails the result is NoSuccess even
                    // though an image arrived.
                    statusRet = (statusSeqId == Status.Success && statusMemId == Status.Success) ? Status.Success : Status.NoSuccess;
                    // The buffer is marked locked in the manager even when a lookup failed.
                    this.m_CamParent.m_MemoryManager.LockSequenceID(s32SeqId);
                }
            }
            else if (statusRet == Status.CANT_OPEN_DEVICE)
            {
                // On this status the wrapper leaves the pointer at zero, so the lookup uses a null
                // pointer; its status is ignored.
                this.m_CamParent.m_MemoryManager.PtrToSeqID(ptrMemory, out s32SeqId);
                this.m_CamParent.m_MemoryManager.LockSequenceID(s32SeqId);
            }

            return statusRet;
        }



        /// <summary>
        /// Gets the memory ID for a sequence number.
        /// </summary>
        /// <param name="s32SeqID">The sequence ID.</param>
        /// <param name="s32MemID">The memory ID.</param>
        /// <returns>An enumeration of type <see cref="uEye.Defines.Status"/>.</returns>
        public Status ToMemoryID(Int32 s32SeqID, out Int32 s32MemID)
        {
            // Pure manager lookup, with no native call, so it reflects only buffers added through
            // this class.
            return this.m_CamParent.m_MemoryManager.SeqIDToMemID(s32SeqID, out s32MemID);
        }

        /// <summary>
        /// Locks the buffer currently used for capturing.
        /// </summary>
        /// <param name="s32SeqID">The ID of the buffer to be locked.</param>
        /// <returns>An enumeration of type <see cref="uEye.Defines.Status"/>.</returns>
        public Status Lock(Int32 s32SeqID)
        {
            // Unknown sequence IDs give NoSuccess here, unlike Add, which gives InvalidParameter.
            Status ret = Status.Success;

            lock (this.m_LockObject)
            {
                // Is the buffer with the given id correctly allocated?
                if (this.m_CamParent.m_MemoryManager.ContainsSequence(s32SeqID))
                {
                    // transform the id into a buffer pointer to have two equal parameters
                    IntPtr ptrBuffer;
                    ret = this.m_CamParent.m_MemoryManager.SeqIDToPtr(s32SeqID, out ptrBuffer);
                    if (ret == Status.Success)
                    {
                        // The driver is locked first and the manager flag set only on success, so
                        // the flag never claims a lock the driver refused.
                        ret = (Status)ApiWrapper.LockMem(this.m_CameraHandle, s32SeqID, ptrBuffer);
                        if (ret == Status.Success)
                        {
                            ret = this.m_CamParent.m_MemoryManager.LockSequenceID(s32SeqID);
                        }
                    }
                }
                else
                {
                    ret = Status.NoSuccess;
                }
            }

            return ret;
        }

        /// <summary>
        /// Unlocks the buffer currently used for capturing.
        /// </summary>
        /// <param name="s32SeqID">The ID of the buffer to be unlocked.</param>
        /// <returns>An enumeration of type <see cref="uEye.Defines.Status"/>.</returns>
        public Status Unlock(Int32 s32SeqID)
        {
            // Mirrors Lock: the manager flag is cleared only after the driver unlocked the buffer.
            Status ret = Status.Success;

            lock (this.m_LockObject)
            {
                // Is the buffer with the given id correctly allocated?
                if (this.m_CamParent.m_MemoryManager.ContainsSequence(s32SeqID))
                {
                    // transform the id into a buffer pointer to have two equal parameters
                    IntPtr ptrBuffer;
                    ret = this.m_CamParent.m_MemoryManager.SeqIDToPtr(s32SeqID, out ptrBuffer);
                    if (ret == Status.Success)
                    {
                        // The driver receives both the sequence ID and the pointer that the
                        // manager resolved for it.
                        ret = (Status)ApiWrapper.UnlockMem(this.m_CameraHandle, s32SeqID, ptrBuffer);
                        if (ret == Status.Success)
                        {
                            ret = this.m_CamParent.m_MemoryManager.UnlockSequenceID(s32SeqID);
                        }
                    }
                }
                else
                {
                    ret = Status.NoSuccess;
                }
            }

            return ret;
        }

        /// <summary>
        /// Gets the locked-state of the buffer for a sequence number.
        /// </summary>
        /// <param name="s32SeqID">The sequence ID.</param>
        /// <param name="bLocked">True if the buffer for the given ID is locked
        /// false if it is unlocked.</param>
        /// <returns>An enumeration of type <see cref="uEye.Defines.Status"/>.</returns>
        public Status GetLocked(Int32 s32SeqID, out bool bLocked)
        {
            // Reads the manager flag only, without asking the driver.
            return this.m_CamParent.m_MemoryManager.IsSequenceLocked(s32SeqID, out bLocked);
        }

        /// <summary>
        /// Gets a list containing all sequence-id's used.
        /// </summary>
        /// <param name="idList">List containing all used sequence-id's.</param>
        /// <returns>An enumeration of type <see cref="uEye.Defines.Status"/>.</returns>
        public Status GetList(out Int32[] idList)
        {
            // The list comes from the manager, so it is empty after Clear until buffers are added
            // again.
            return this.m_CamParent.m_MemoryManager.GetSeqIDList(out idList);
        }


        #region ApiWrapper

        /// <summary>
        /// Wrapper methods for p/invoke to the native uEye API.
        /// </summary>
        private class ApiWrapper
        {
            [DllImport("ueye_api_64", CallingConvention = CallingConvention.Cdecl, EntryPoint = "is_AddToSequence")]
            unsafe static extern Int32 AddToSequence_64(Int32 s32Cam, Byte* pMemBuffer, Int32 s32MemID);

            [DllImport("ueye_api", CallingConvention = CallingConvention.Cdecl, EntryPoint = "is_AddToSequence")]
            unsafe static extern Int32 AddToSequence_32(Int32 s32Cam, Byte* pMemBuffer, Int32 s32MemID);



            [DllImport("ueye_api_64", CallingConvention = CallingConvention.Cdecl, EntryPoint = "is_GetActSeqBuf")]
            unsafe static extern Int32 GetActSeqBuf_64(Int32 s32Cam, Int32* s32Num, Byte** pMemCur, Byte** pMemLast);

            [DllImport("ueye_api", CallingConvention = CallingConvention.Cdecl, EntryPoint = "is_GetActSeqBuf")]
            unsafe static extern Int32 GetActSeqBuf_32(Int32 s32Cam, Int32* s32Num, Byte** pMemCur, Byte** pMemLast);

            [DllImport("ueye_api_64", CallingConvention = CallingConvention.Cdecl, EntryPoint = "is_InitImageQueue")]
            static extern Int32 InitImageQueue_64(Int32 s32Cam, Int32 s32Mode);

            [DllImport("ueye_api", CallingConvention = CallingConvention.Cdecl, EntryPoint = "is_InitImageQueue")]
            static extern Int32 InitImageQueue_32(Int32 s32Cam, Int32 s32Mode);

            [DllImport("ueye_api_64", CallingConvention = CallingConvention.Cdecl, EntryPoint = "is_ExitImageQueue")]
            static extern Int32 ExitImageQueue_64(Int32 s32Cam);

            [DllImport("ueye_api", CallingConvention = CallingConvention.Cdecl, EntryPoint = "is_ExitImageQueue")]
            static extern Int32 ExitImageQueue_32(Int32 s32Cam);

            [DllImport("ueye_api_64", CallingConvention = CallingConvention.Cdecl, EntryPoint = "is_ClearSequence")]
            static extern Int32 ClearSequence_64(Int32 s32Cam);

            [DllImport("ueye_api", CallingConvention = CallingConvention.Cdecl, EntryPoint = "is_ClearSequence")]
            static extern Int32 ClearSequence_32(Int32 s32Cam);

            [DllImport("ueye_api_64", CallingConvention = CallingConvention.Cdecl, EntryPoint = "is_WaitForNextImage")]
            unsafe static extern Int32 WaitForNextImage_64(Int32 s32Cam, UInt32 u32Timeout, Byte** ppMem, Int32* s32MemID);

            [DllImport("ueye_api", CallingConvention = CallingConvention.Cdecl, EntryPoint = "is_WaitForNextImage")]
            unsafe static extern Int32 WaitForNextImage_32(Int32 s32Cam, UInt32 u32Timeout, Byte** ppMem, Int32* s32MemID);

            [DllImport("ueye_api_64", CallingConvention = CallingConvention.Cdecl, EntryPoint = "is_LockSeqBuf")]
            unsafe static extern Int32 LockMem_64(Int32 s32Cam, Int32 s32NumID, Byte* pMemBuffer);

            [DllImport("ueye_api", CallingConvention = CallingConvention.Cdecl, EntryPoint = "is_LockSeqBuf")]
            unsafe static extern Int32 LockMem_32(Int32 s32Cam, Int32 s32NumID, Byte* pMemBuffer);

            [DllImport("ueye_api_64", CallingConvention = CallingConvention.Cdecl, EntryPoint = "is_UnlockSeqBuf")]
            unsafe static extern Int32 UnlockMem_64(Int32 s32Cam, Int32 s32NumID, Byte* pMemBuffer);

            [DllImport("ueye_api", CallingConvention = CallingConvention.Cdecl, EntryPoint = "is_UnlockSeqBuf")]
            unsafe static extern Int32 UnlockMem_32(Int32 s32Cam, Int32 s32NumID, Byte* pMemBuffer);

            #region Wrapper methods

            /// <summary>
            /// The pointer is converted to a raw byte pointer; it must point at memory that remains
            /// allocated while it is in the sequence.
            /// </summary>
            public unsafe static Int32 AddToSequence(Int32 s32Cam, IntPtr ptrMemBuffer, Int32 s32MemID)
            {
                Int32 ret = 0;

                if (IntPtr.Size == 8)
                {
                    ret = AddToSequence_64(s32Cam, (Byte*)ptrMemBuffer.ToPointer(), s32MemID);
                }
                else
                {
                    ret = AddToSequence_32(s32Cam, (Byte*)ptrMemBuffer.ToPointer(), s32MemID);
                }

                return ret;
            }

            /// <summary>
            /// The last-buffer slot is passed as null so only the current number and buffer are
            /// asked for.
            /// </summary>
            public unsafe static Int32 GetActSeqMem(Int32 s32Cam, out Int32 s32Num, out IntPtr ptrMem)
            {
                Int32 ret = 0;
                Byte* pMem = null;

                ptrMem = IntPtr.Zero;

                // s32Num is pinned because an out argument may refer to a field on the managed
                // heap.
                fixed (Int32* pNum = &s32Num)
                {
                    if (IntPtr.Size == 8)
                    {
                        ret = GetActSeqBuf_64(s32Cam, pNum, &pMem, null);
                    }
                    else
                    {
                        ret = GetActSeqBuf_32(s32Cam, pNum, &pMem, null);
                    }
                }

                // The pointer is copied out only on a zero return; otherwise it stays IntPtr.Zero.
                if (ret == 0)
                {
                    ptrMem = new IntPtr(pMem);
                }

                return ret;
            }

            /// <summary>
            /// The number and current buffer slots are null here, so s32Num is always zero and only
            /// the last buffer pointer is returned.
            /// </summary>
            public unsafe static Int32 GetLastSeqMem(Int32 s32Cam, out Int32 s32Num, out IntPtr ptrMem)
            {
                Int32 ret = 0;
                Byte* pMem = null;

                s32Num = 0;
                ptrMem = IntPtr.Zero;

                if (IntPtr.Size == 8)
                {
                    ret = GetActSeqBuf_64(s32Cam, null, null, &pMem);
                }
                else
                {
                    ret = GetActSeqBuf_32(s32Cam, null, null, &pMem);
                }

                // A zero return is required before the last-buffer pointer is trusted.
                if (ret == 0)
                {
                    ptrMem = new IntPtr(pMem);
                }

                return ret;
            }

            [Obsolete("Use ImageQueue instead.")]
            public static Int32 InitImageQueue(Int32 s32Cam, Int32 s32Mode)
            {
                Int32 ret = 0;

                if (IntPtr.Size == 8)
                {
                    ret = InitImageQueue_64(s32Cam, s32Mode);
                }
                else
                {
                    ret = InitImageQueue_32(s32Cam, s32Mode);
                }

                return ret;
            }

            [Obsolete("Use ImageQueue instead.")]
            public static Int32 ExitImageQueue(Int32 s32Cam)
            {
                Int32 ret = 0;

                if (IntPtr.Size == 8)
                {
                    ret = ExitImageQueue_64(s32Cam);
                }
                else
                {
                    ret = ExitImageQueue_32(s32Cam);
                }

                return ret;
            }

            /// <summary>
            /// Clears only the driver's sequence; the managed bookkeeping is cleared by the caller.
            /// </summary>
            public static Int32 ClearSequence(Int32 s32Cam)
            {
                Int32 ret = 0;

                if (IntPtr.Size == 8)
                {
                    ret = ClearSequence_64(s32Cam);
                }
                else
                {
                    ret = ClearSequence_32(s32Cam);
                }

                return ret;
            }

            [Obsolete("Use ImageQueue instead.")]
            public unsafe static Int32 WaitForNextImage(Int32 s32Cam, UInt32 u32Timeout, out IntPtr ptrMemBuffer, out Int32 s32MemID)
            {
                Int32 ret = 0;
                Byte* pMemBuffer = null;

                ptrMemBuffer = IntPtr.Zero;

                // The driver writes the ID through this pointer, so it must be pinned for the
                // call's duration.
                fixed (Int32* p32MemID = &s32MemID)
                {
                    if (IntPtr.Size == 8)
                    {
                        ret = WaitForNextImage_64(s32Cam, u32Timeout, &pMemBuffer, p32MemID);
                    }
                    else
                    {
                        ret = WaitForNextImage_32(s32Cam, u32Timeout, &pMemBuffer, p32MemID);
                    }
                }

                // On any nonzero return, including a timeout, the pointer stays IntPtr.Zero.
                if (ret == 0)
                {
                    ptrMemBuffer = new IntPtr(pMemBuffer);
                }

                return ret;
            }

            public unsafe static Int32 LockMem(Int32 s32Cam, Int32 s32Num, IntPtr ptrMem)
            {
                Int32 ret = 0;

                if (IntPtr.Size == 8)
                {
                    ret = LockMem_64(s32Cam, s32Num, (byte*)ptrMem.ToPointer());
                }
                else
                {
                    ret = LockMem_32(s32Cam, s32Num, (byte*)ptrMem.ToPointer());
                }

                return ret;
            }

            /// <summary>
            /// This overload passes -1 in place of a sequence number, so the buffer is identified
            /// by pointer only.
            /// </summary>
            public unsafe static Int32 LockMem(Int32 s32Cam, IntPtr ptrMem)
            {
                Int32 ret = 0;

                if (IntPtr.Size == 8)
                {
                    ret = LockMem_64(s32Cam, -1, (byte*)ptrMem.ToPointer());
                }
                else
                {
                    ret = LockMem_32(s32Cam, -1, (byte*)ptrMem.ToPointer());
                }

                return ret;
            }

            public unsafe static Int32 UnlockMem(Int32 s32Cam, Int32 s32Num, IntPtr ptrMem)
            {
                Int32 ret = 0;

                if (IntPtr.Size == 8)
                {
                    ret = UnlockMem_64(s32Cam, s32Num, (byte*)ptrMem.ToPointer());
                }
                else
                {
                    ret = UnlockMem_32(s32Cam, s32Num, (byte*)ptrMem.ToPointer());
                }

                return ret;
            }

            /// <summary>
            /// As with the LockMem overload, -1 means no sequence number is given and the pointer
            /// alone selects the buffer.
            /// </summary>
            public unsafe static Int32 UnlockMem(Int32 s32Cam, IntPtr ptrMem)
            {
                Int32 ret = 0;

                if (IntPtr.Size == 8)
                {
                    ret = UnlockMem_64(s32Cam, -1, (byte*)ptrMem.ToPointer());
                }
                else
                {
                    ret = UnlockMem_32(s32Cam, -1, (byte*)ptrMem.ToPointer());
                }

                return ret;
            }

            #endregion

            /// <summary>
            /// Provides uEye managed types used on invocation.
            /// </summary>
            public class Types
            {
                /// <summary>
                /// Initializes a new instance of the <see cref="uEye.MemorySequence.ApiWrapper.Types"/> class.
                /// </summary>
                public Types()
                {
                }
            }
        }

        #endregion
    }
}
