namespace uEye
{
	using System;
	using System.Runtime.InteropServices;

	using uEye.Defines;
	using uEye.Types;

	///<summary>Represents an instance of an sequence handler</summary>
	public class Sequence : IBaseSubCamera
	{
		/// <summary>
		/// Sequence ids are handed out as 1, 2, 3 in the order buffers are added. Clear resets the
		/// counter to 1.
		/// </summary>
		private int m_s32SeqNumCounter = 1;

		/// <summary>Constructor</summary>
		/// <param name="camParent">Source Camera Instance</param>
		public Sequence(Camera camParent) : base(camParent) { }

		/// <summary>Constructor - Internal</summary>
		internal Sequence() { }

		/// <summary>
		/// Add a memory instance to specified sequence
		/// </summary>
		/// <param name="s32MemId">The memory id</param>
		/// <returns>Returns a Result object indicating the result of this method call.</returns>
		public Status Add(Int32 s32MemId)
		{
			Status status = Status.Success;

			// A memory id unknown to the memory manager yields InvalidParameter without calling
			// the driver.
			if (m_CamParent.m_MemoryManager.ContainsMemory(s32MemId))
			{
				int result = 0;
				IntPtr ptrMemory;
				status = m_CamParent.m_MemoryManager.MemIDToPtr(s32MemId, out ptrMemory);
				if (status == Status.Success)
				{
					result = ApiWrapper.AddToSequence(this.m_CameraHandle, ptrMemory, s32MemId);
					status = (Status)result;
					if (status == Status.Success)
					{
						// The counter advances only after the driver accepts the buffer, so the
						// managed sequence ids stay contiguous.
						this.m_CamParent.m_MemoryManager.AddMemoryToSequence(s32MemId, this.m_s32SeqNumCounter);
						this.m_s32SeqNumCounter++;
					}
				}
			}
			else
			{
				status = Status.InvalidParameter;
			}

			return status;
		}

		/// <summary>
		/// Add a list of sequence ids to camera
		/// </summary>
		/// <param name="s32MemIdList">Array of memory ids</param>
		/// <returns>Returns a Result object indicating the result of this method call.</returns>
		public Status Add(Int32[] s32MemIdList)
		{
			Status status = Status.Success;

			if (s32MemIdList != null)
			{
				// The loop stops at the first failure and returns it. Buffers added before that
				// stay in the sequence. A null or empty array returns Success.
				foreach (int s32MemId in s32MemIdList)
				{
					status = Add(s32MemId);
					if (status != Status.Success)
						break;
				}
			}

			return status;
		}

		/// <summary>
		/// Get id of last memory actually written to
		/// </summary>
		/// <param name="s32SeqID">The sequence id</param>
		/// <returns>Returns a Result object indicating the result of this method call.</returns>
		public Status GetActive(out Int32 s32SeqID)
		{
			int result = 0;
			IntPtr ptrMem;
			// This returns the driver's own number as it stands, without translation through the
			// memory manager.
			result = ApiWrapper.GetActSeqMem(this.m_CameraHandle, out s32SeqID, out ptrMem);
			return (Status)result;
		}

		/// <summary>
		/// Get id of last memory frame
		/// </summary>
		/// <param name="s32SeqID">The id of the last memory fram</param>
		/// <returns>Returns a Result object indicating the result of this method call.</returns>
		public Status GetLast(out Int32 s32SeqID)
		{
			Status status = Status.Success;
			IntPtr ptrMem;
			ApiWrapper.GetLastSeqMem(this.m_CameraHandle, out s32SeqID, out ptrMem);
			// The id is taken from the memory manager's lookup of the buffer pointer and replaces
			// the number written by the driver.
			status = m_CamParent.m_MemoryManager.PtrToSeqID(ptrMem, out s32SeqID);
			return status;
		}

		/// <summary>
		/// Clear all sequences
		/// </summary>
		/// <returns>Returns a Result object indicating the result of this method call.</returns>
		public Status Clear()
		{
			int result = 0;
			// The managed counter and bookkeeping are reset before the driver clears its sequence.
			this.m_s32SeqNumCounter = 1;
			m_CamParent.m_MemoryManager.ClearSequence();
			result = ApiWrapper.ClearSequence(this.m_CameraHandle);
			return (Status)result;
		}

		/// <summary>
		/// Function used to initialize camera for image queuing method
		/// </summary>
		/// <returns>Returns a Result object indicating the result of this method call.</returns>
		public Status InitImageQueue()
		{
			int result = 0;
			// The image queue is initialised with mode 0.
			result = ApiWrapper.InitImageQueue(this.m_CameraHandle, 0);
			return (Status)result;
		}

		/// <summary>
		/// Function used to resets the captrue status and exit queuing method
		/// </summary>
		/// <returns>Returns a Result object indicating the result of this method call.</returns>
		public Status ExitImageQueue()
		{
			int result = 0;
			result = ApiWrapper.ExitImageQueue(this.m_CameraHandle);
			return (Status)result;
		}

		/// <summary>
		/// Function used to wait de events of capture
		/// </summary>
		/// <param name="u32Timeout">Timeout (x10ms) to wait for an event</param>
		/// <param name="s32MemId">Received image memory</param>
		/// <param name="s32SeqId">Received sequence id</param>
		/// <returns>Returns a Result object indicating the result of this method call.</returns>
		public Status WaitForNextImage(UInt32 u32Timeout, out Int32 s32MemId, out Int32 s32SeqId)
		{
			Status status = Status.Success;

			s32MemId = 0;
			s32SeqId = 0;

			IntPtr ptrMem;
			// The number the driver writes into s32SeqId is overwritten below by the managed
			// lookup on success.
			status = (Status)ApiWrapper.WaitForNextImage(this.m_CameraHandle, u32Timeout, out ptrMem, out s32SeqId);

			if (status == Status.Success)
			{
				Status status_seq = m_CamParent.m_MemoryManager.PtrToSeqID(ptrMem, out s32SeqId);
				Status status_mem = m_CamParent.m_MemoryManager.PtrToMemID(ptrMem, out s32MemId);

				// Success is reported only when the pointer maps to both a sequence id and a
				// memory id. Otherwise NoSuccess is returned.
				status = (status_seq == Status.Success && status_mem == Status.Success) ? Status.Success : Status.NoSuccess;
			}

			return status;
		}

		/// <summary>
		/// Convert seq to mem id
		/// </summary>
		/// <param name="s32SeqID">Seq id</param>
		/// <param name="s32MemID">Mem id</param>
		/// <returns>Returns a Result object indicating the result of this method call.</returns>
		public Status ToMemoryID(Int32 s32SeqID, out Int32 s32MemID)
		{
			Status status = Status.Success;

			status = m_CamParent.m_MemoryManager.SeqIDToMemID(s32SeqID, out s32MemID);

			return status;
		}

		/// <summary>
		/// Function used to lock the memory sequence.
		/// This will prevent images from this seq id being overwritten
		/// </summary>
		/// <param name="s32SeqID">The seqeunce id</param>
		/// <returns>Returns a Result object indicating the result of this method call.</returns>
		public Status Lock(Int32 s32SeqID)
		{
			Status status = Status.Success;

			// An id not known to the memory manager yields NoSuccess without calling the driver.
			if (m_CamParent.m_MemoryManager.ContainsSequence(s32SeqID))
			{
				IntPtr ptrMem = IntPtr.Zero;
				status = m_CamParent.m_MemoryManager.SeqIDToPtr(s32SeqID, out ptrMem);
				if (status == Status.Success)
				{
					// The driver is locked first and the managed lock flag is set only after it
					// succeeds, so both stay in step.
					status = (Status)ApiWrapper.LockMem(this.m_CameraHandle, s32SeqID, ptrMem);
					if (status == Status.Success)
					{
						status = m_CamParent.m_MemoryManager.LockSequenceID(s32SeqID);
					}
				}
			}
			else
			{
				status = Status.NoSuccess;
			}

			return status;
		}

		/// <summary>
		/// Function to unlock memory buffer from current sequence. 
		/// </summary>
		/// <param name="s32SeqID">The sequence number</param>
		/// <returns>Returns a Result object indicating the result of this method call.</returns>
		public Status Unlock(Int32 s32SeqID)
		{
			Status status = Status.Success;

			// Mirror of Lock. The managed flag is cleared only after the driver unlocks the
			// buffer.
			if (m_CamParent.m_MemoryManager.ContainsSequence(s32SeqID))
			{
				IntPtr ptrMem;
				status = m_CamParent.m_MemoryManager.SeqIDToPtr(s32SeqID, out ptrMem);
				if (status == Status.Success)
				{
					status = (Status)ApiWrapper.UnlockMem(this.m_CameraHandle, s32SeqID, ptrMem);
					if (status == Status.Success)
					{
						status = m_CamParent.m_MemoryManager.UnlockSequenceID(s32SeqID);
					}
				}
			}
			else
			{
				status = Status.NoSuccess;
			}

			return status;
		}

		/// <summary>
		/// Function to query if the current sequence buffer is locked
		/// </summary>
		/// <param name="s32SeqID">The sequence id</param>
		/// <param name="bLocked">The sequence lock status</param>
		/// <returns>Returns a Result object indicating the result of this method call.</returns>
		public Status GetLocked(Int32 s32SeqID, out bool bLocked)
		{
			Status status = Status.Success;

			// The answer comes from the managed bookkeeping; the driver is not queried.
			status = m_CamParent.m_MemoryManager.IsSequenceLocked(s32SeqID, out bLocked);

			return status;
		}

		/// <summary>
		/// Get current persistent memory list
		/// </summary>
		/// <param name="idList">Returns persistent memory list</param>
		/// <returns>Returns a Result object indicating the result of this method call.</returns>
		public Status GetList(out Int32[] idList)
		{
			// The list comes from the memory manager, not from the driver.
			return m_CamParent.m_MemoryManager.GetSeqIDList(out idList);
		}

		private class ApiWrapper
		{
			#region External Methods
			[DllImport("ueye_api_64.dll", EntryPoint = "is_AddToSequence", CallingConvention = CallingConvention.StdCall)]
			private unsafe static extern int AddToSequence_64(int s32Cam, byte* pMemBuffer, int s32MemID);
			[DllImport("ueye_api.dll", EntryPoint = "is_AddToSequence", CallingConvention = CallingConvention.Cdecl)]
			private unsafe static extern int AddToSequence_32(int s32Cam, byte* pMemBuffer, int s32MemID);

			[DllImport("ueye_api_64.dll", EntryPoint = "is_GetActSeqBuf", CallingConvention = CallingConvention.StdCall)]
			private unsafe static extern int GetActSeqBuf_64(int s32Cam, int* s32Num, byte** pMemCur, byte** pMemLast);
			[DllImport("ueye_api.dll", EntryPoint = "is_GetActSeqBuf", CallingConvention = CallingConvention.Cdecl)]
			private unsafe static extern int GetActSeqBuf_32(int s32Cam, int* s32Num, byte** pMemCur, byte** pMemLast);

			[DllImport("ueye_api_64.dll", EntryPoint = "is_InitImageQueue", CallingConvention = CallingConvention.StdCall)]
			private static extern int InitImageQueue_64(int s32Cam, int s32Mode);
			[DllImport("ueye_api.dll", EntryPoint = "is_InitImageQueue", CallingConvention = CallingConvention.Cdecl)]
			private static extern int InitImageQueue_32(int s32Cam, int s32Mode);

			[DllImport("ueye_api_64.dll", EntryPoint = "is_ExitImageQueue", CallingConvention = CallingConvention.StdCall)]
			private static extern int ExitImageQueue_64(int s32Cam);
			[DllImport("ueye_api.dll", EntryPoint = "is_ExitImageQueue", CallingConvention = CallingConvention.Cdecl)]
			private static extern int ExitImageQueue_32(int s32Cam);

			[DllImport("ueye_api_64.dll", EntryPoint = "is_ClearSequence", CallingConvention = CallingConvention.StdCall)]
			private static extern int ClearSequence_64(int s32Cam);
			[DllImport("ueye_api.dll", EntryPoint = "is_ClearSequence", CallingConvention = CallingConvention.Cdecl)]
			private static extern int ClearSequence_32(int s32Cam);

			[DllImport("ueye_api_64.dll", EntryPoint = "is_WaitForNextImage", CallingConvention = CallingConvention.StdCall)]
			private unsafe static extern int WaitForNextImage_64(int s32Cam, UInt32 u32Timeout, byte** ppMem, int* s32MemID);
			[DllImport("ueye_api.dll", EntryPoint = "is_WaitForNextImage", CallingConvention = CallingConvention.Cdecl)]
			private unsafe static extern int WaitForNextImage_32(int s32Cam, UInt32 u32Timeout, byte** ppMem, int* s32MemID);

			[DllImport("ueye_api_64.dll", EntryPoint = "is_LockSeqBuf", CallingConvention = CallingConvention.StdCall)]
			private unsafe static extern int LockMem_64(int s32Cam, int s32NumID, byte* pMemBuffer);
			[DllImport("ueye_api.dll", EntryPoint = "is_LockSeqBuf", CallingConvention = CallingConvention.Cdecl)]
			private unsafe static extern int LockMem_32(int s32Cam, int s32NumID, byte* pMemBuffer);

			[DllImport("ueye_api_64.dll", EntryPoint = "is_UnlockSeqBuf", CallingConvention = CallingConvention.StdCall)]
			private unsafe static extern int UnlockMem_64(int s32Cam, int s32NumID, byte* pMemBuffer);
			[DllImport("ueye_api.dll", EntryPoint = "is_UnlockSeqBuf", CallingConvention = CallingConvention.Cdecl)]
			private unsafe static extern int UnlockMem_32(int s32Cam, int s32NumID, byte* pMemBuffer);
			#endregion

			#region External Method Wrappers
			public unsafe static int AddToSequence(int s32Cam, IntPtr ptrMemBuffer, int s32MemID)
			{
				int result = 0;

				if (IntPtr.Size == 8)
				{
					result = AddToSequence_64(s32Cam, (byte*)ptrMemBuffer.ToPointer(), s32MemID);
				}
				else
				{
					result = AddToSequence_32(s32Cam, (byte*)ptrMemBuffer.ToPointer(), s32MemID);
				}

				return result;
			}

			/// <summary>
			/// The last-buffer pointer is passed as null, so only the count and current buffer are
			/// requested.
			/// </summary>
			public unsafe static int GetActSeqMem(int s32Cam, out int s32Num, out IntPtr ptrMem)
			{
				int result = 0;
				byte* pMem = null;
				
				ptrMem = IntPtr.Zero;

				// The out parameter is pinned while native code writes to it.
				fixed (int* ps32Num = &s32Num)
                {
					if (IntPtr.Size == 8)
					{
						result = GetActSeqBuf_64(s32Cam, ps32Num, &pMem, null);
					}
					else
					{
						result = GetActSeqBuf_32(s32Cam, ps32Num, &pMem, null);
					}
				}

				// The pointer is published only on success; otherwise it stays IntPtr.Zero.
				if (result == 0)
				{
					ptrMem = new IntPtr((void*)pMem);
				}

				return result;
			}

			public unsafe static int GetLastSeqMem(int s32Cam, out int s32Num, out IntPtr ptrMem)
			{
				int result = 0;
				byte* pMem = null;
				s32Num = 0;

				ptrMem = IntPtr.Zero;

				if (IntPtr.Size == 8)
				{
					// Only the last-buffer pointer is requested; the count and current buffer are
					// passed as null.
					result = GetActSeqBuf_64(s32Cam, null, null, &pMem);
				}
				else
				{
					result = GetActSeqBuf_32(s32Cam, null, null, &pMem);
				}

				if (result == 0)
				{
					ptrMem = new IntPtr((void*)pMem);
				}

				return result;
			}

			public static int InitImageQueue(int s32Cam, int s32Mode)
			{
				int result = 0;

				if (IntPtr.Size == 8)
				{
					result = InitImageQueue_64(s32Cam, s32Mode);
				}
				else
				{
					result = InitImageQueue_32(s32Cam, s32Mode);
				}

				return result;
			}

			public static int ExitImageQueue(int s32Cam)
			{
				int result = 0;

				if (IntPtr.Size == 8)
				{
					result = ExitImageQueue_64(s32Cam);
				}
				else
				{
					result = ExitImageQueue_32(s32Cam);
				}

				return result;
			}

			public static int ClearSequence(int s32Cam)
			{
				int result = 0;

				if (IntPtr.Size == 8)
				{
					result = ClearSequence_64(s32Cam);
				}
				else
				{
					result = ClearSequence_32(s32Cam);
				}

				return result;
			}

			public unsafe static int WaitForNextImage(int s32Cam, UInt32 u32Timeout, out IntPtr ptrMemBuffer, out int s32MemID)
			{
				int result = 0;
				byte* pMem = null;

				ptrMemBuffer = IntPtr.Zero;

				// The out id is pinned while the driver writes to it.
				fixed (int* ps32MemID = &s32MemID)
				{
					if (IntPtr.Size == 8)
					{
						result = WaitForNextImage_64(s32Cam, u32Timeout, &pMem, ps32MemID);
					}
					else
					{
						result = WaitForNextImage_32(s32Cam, u32Timeout, &pMem, ps32MemID);
					}
				}

				// The buffer pointer is set only on success; otherwise it stays IntPtr.Zero.
				if (result == 0)
				{
					ptrMemBuffer = new IntPtr((void*)pMem);
				}

				return result;
			}

			public unsafe static int LockMem(int s32Cam, int s32Num, IntPtr ptrMem)
			{
				int result = 0;

				if (IntPtr.Size == 8)
				{
					result = LockMem_64(s32Cam, s32Num, (byte*)ptrMem.ToPointer());
				}
				else
				{
					result = LockMem_32(s32Cam, s32Num, (byte*)ptrMem.ToPointer());
				}

				return result;
			}

			/// <summary>
			/// This overload passes -1 as the number, together with the buffer pointer.
			/// </summary>
			public unsafe static int LockMem(int s32Cam, IntPtr ptrMem)
			{
				int result = 0;

				if (IntPtr.Size == 8)
				{
					result = LockMem_64(s32Cam, -1, (byte*)ptrMem.ToPointer());
				}
				else
				{
					result = LockMem_32(s32Cam, -1, (byte*)ptrMem.ToPointer());
				}

				return result;
			}

			public unsafe static int UnlockMem(int s32Cam, int s32Num, IntPtr ptrMem)
			{
				int result = 0;

				if (IntPtr.Size == 8)
				{
					result = UnlockMem_64(s32Cam, s32Num, (byte*)ptrMem.ToPointer());
				}
				else
				{
					result = UnlockMem_32(s32Cam, s32Num, (byte*)ptrMem.ToPointer());
				}

				return result;
			}

			/// <summary>
			/// This overload passes -1 as the number, together with the buffer pointer.
			/// </summary>
			public unsafe static int UnlockMem(int s32Cam, IntPtr ptrMem)
			{
				int result = 0;

				if (IntPtr.Size == 8)
				{
					result = UnlockMem_64(s32Cam, -1, (byte*)ptrMem.ToPointer());
				}
				else
				{
					result = UnlockMem_32(s32Cam, -1, (byte*)ptrMem.ToPointer());
				}

				return result;
			}
			#endregion

			#region Types
			public class Types { }
			#endregion
		}
	}
}
