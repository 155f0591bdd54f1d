using System;
using System.Collections.Generic;
using System.Linq;
using uEye.Defines;

namespace uEye
{
    /// <summary>
    /// Tracks image buffers by memory id, and a sequence id to memory id map. One lock guards both
    /// maps, and every method returns NoSuccess on an unknown id.
    /// </summary>
    class MemoryManager
    {
        public class MemoryData
        {
            public Int32 Flags;
            public Int32 MemID;
            public Int32 SeqID;
            public IntPtr Ptr;
        }

        public enum Flags
        {
            MemInSequence = 1,
            /// <summary>
            /// The locked value also contains the in-sequence bit, so locking a buffer marks it as
            /// in sequence too. Unlocking clears both bits.
            /// </summary>
            MemLocked = (2 | MemInSequence),
        }
    
        /// <summary>
        /// Memory id to buffer data. Each buffer records its own sequence id, which is 0 until it
        /// is assigned.
        /// </summary>
        private Dictionary<Int32, MemoryData> m_MemoryList = new Dictionary<Int32, MemoryData>();
        private Dictionary<Int32, Int32> m_SequenceList = new Dictionary<Int32, Int32>();
        private Object m_LockObject = new Object();

        /// <summary>
        /// Add memory area to memory list and initializes it
        /// </summary>
        /// <param name="s32MemID"></param>
        /// <param name="memPtr"></param>
        /// <returns></returns>
        public Status AddMemory(Int32 s32MemID, IntPtr memPtr)
        {
            Status ret = Status.Success;
            lock (m_LockObject)
            {
                if (false == m_MemoryList.ContainsKey(s32MemID))
                {
                    MemoryData mem = new MemoryData();
                    mem.MemID = s32MemID;
                    mem.Ptr = memPtr;
                    mem.SeqID = 0;
                    mem.Flags = 0;
                    m_MemoryList.Add(s32MemID, mem);
                }
                else
                {
                    ret = Status.NoSuccess;
                }
            }
            return ret;
        }
        /// <summary>
        /// Remove memory from memory list
        /// </summary>
        /// <param name="s32MemID"></param>
        /// <returns></returns>
        public Status FreeMemory(Int32 s32MemID)
        {
            Status ret = Status.Success;
            lock (m_LockObject)
            {
                if (m_MemoryList.ContainsKey(s32MemID))
                {
                    // Removes the sequence entry of this buffer's sequence id only while that entry
                    // still maps to this buffer.
                    if (m_SequenceList.ContainsKey(m_MemoryList[s32MemID].SeqID) && m_SequenceList[m_MemoryList[s32MemID].SeqID] == s32MemID)
                    {
                        m_SequenceList.Remove( m_MemoryList[s32MemID].SeqID );
                    }
                    m_MemoryList.Remove(s32MemID);
                }
                else
                {
                    ret = Status.NoSuccess;
                }
            }
            return ret;
        }
        /// <summary>
        /// Add memory to given sequence
        /// </summary>
        /// <param name="s32MemID"></param>
        /// <param name="s32SeqID"></param>
        /// <returns></returns>
        public Status AddMemoryToSequence(Int32 s32MemID, Int32 s32SeqID)
        {
            Status ret = Status.Success;
            lock (m_LockObject)
            {
                if (m_MemoryList.ContainsKey(s32MemID))
                {
                    // The buffer's sequence id and flags change only when the id is free; a clash
                    // returns NoSuccess and leaves the buffer as it was.
                    if (!m_SequenceList.ContainsKey(s32SeqID))
                    {
                        m_MemoryList[s32MemID].SeqID = s32SeqID;
                        m_MemoryList[s32MemID].Flags |= (int)Flags.MemInSequence;
                        m_SequenceList.Add(s32SeqID, s32MemID);
                    }
                    else
                    {
                        ret = Status.NoSuccess;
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
        /// Get sequence id from given memory id
        /// </summary>
        /// <param name="s32MemID"></param>
        /// <param name="s32SeqID"></param>
        /// <returns></returns>
        public Status MemIDToSeqID(Int32 s32MemID, out Int32 s32SeqID)
        {
            Status ret = Status.Success;
            lock (m_LockObject)
            {
                s32SeqID = 0;
                if (m_MemoryList.ContainsKey(s32MemID))
                {
                    if (m_SequenceList.ContainsKey(m_MemoryList[s32MemID].SeqID))
                    {
                        s32SeqID = m_MemoryList[s32MemID].SeqID;
                    }
                    else
                    {
                        ret = Status.NoSuccess;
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
        /// Get pointer from given memory id
        /// </summary>
        /// <param name="s32MemID"></param>
        /// <param name="memPtr"></param>
        /// <returns></returns>
        public Status MemIDToPtr(Int32 s32MemID, out IntPtr memPtr)
        {
            Status ret = Status.Success;
            lock (m_LockObject)
            {
                memPtr = IntPtr.Zero;
                if (m_MemoryList.ContainsKey(s32MemID))
                {
                    memPtr = m_MemoryList[s32MemID].Ptr; ;
                }
                else
                {
                    ret = Status.NoSuccess;
                }
            }
            return ret;
        }
        /// <summary>
        /// Get pointer from given sequence id
        /// </summary>
        /// <param name="s32SeqID"></param>
        /// <param name="memPtr"></param>
        /// <returns></returns>
        public Status SeqIDToPtr(Int32 s32SeqID, out IntPtr memPtr)
        {
            Status ret = Status.Success;
            lock (m_LockObject)
            {
                memPtr = IntPtr.Zero;
                if (m_SequenceList.ContainsKey(s32SeqID))
                {
                    if (m_MemoryList.ContainsKey(m_SequenceList[s32SeqID]))
                    {
                        memPtr = m_MemoryList[m_SequenceList[s32SeqID]].Ptr;
                    }
                    else
                    {
                        ret = Status.NoSuccess;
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
        /// Get memory id from given sequence id
        /// </summary>
        /// <param name="s32SeqID"></param>
        /// <param name="s32MemID"></param>
        /// <returns></returns>
        public Status SeqIDToMemID(Int32 s32SeqID, out int s32MemID)
        {
            Status ret = Status.Success;
            lock (m_LockObject)
            {
                s32MemID = 0;
                if (m_SequenceList.ContainsKey(s32SeqID))
                {
                    s32MemID = m_SequenceList[s32SeqID];
                }
                else
                {
                    ret = Status.NoSuccess;
                }
            }
            return ret;
        }
        /// <summary>
        /// Set lock bit for given memory id
        /// </summary>
        /// <param name="s32MemID"></param>
        /// <returns></returns>
        public Status LockMemoryID(Int32 s32MemID)
        {
            Status ret = Status.Success;
            lock (m_LockObject)
            {
                if (m_MemoryList.ContainsKey(s32MemID))
                {
                    m_MemoryList[s32MemID].Flags |= (int)Flags.MemLocked;
                }
                else
                {
                    ret = Status.NoSuccess;
                }
            }
            return ret;
        }
        /// <summary>
        /// unset lock bit for given memory id
        /// </summary>
        /// <param name="s32MemID"></param>
        /// <returns></returns>
        public Status UnlockMemoryID(Int32 s32MemID)
        {
            Status ret = Status.Success;
            lock (m_LockObject)
            {
                if (m_MemoryList.ContainsKey(s32MemID))
                {
                    m_MemoryList[s32MemID].Flags &= ~((int)Flags.MemLocked);
                }
                else
                {
                    ret = Status.NoSuccess;
                }
            }
            return ret;
        }
        /// <summary>
        /// Get lock state for given memory id
        /// </summary>
        /// <param name="s32MemID"></param>
        /// <param name="bLocked"></param>
        /// <returns></returns>
        public Status IsMemoryLocked(Int32 s32MemID, out bool bLocked)
        {
            Status ret = Status.Success;
            lock (m_LockObject)
            {
                bLocked = false;
                if (m_MemoryList.ContainsKey(s32MemID))
                {
                    MemoryData data = m_MemoryList[s32MemID];
                    // This assignment rewrites the stored flags and keeps only the lock bits.
                    // Calling it can change the saved state.
                    if ((data.Flags = data.Flags & (Int32)Flags.MemLocked) == (Int32)Flags.MemLocked )
                    {
                        bLocked = true;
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
        /// Set lock bit for given sequence id
        /// </summary>
        /// <param name="s32SeqID"></param>
        /// <returns></returns>
        public Status LockSequenceID(Int32 s32SeqID)
        {
            Status ret = Status.Success;
            lock (m_LockObject)
            {
                Int32 s32MemID = 0;

                // Calling the locked helpers again inside this lock is allowed, because Monitor
                // locks are re-entrant on the same thread.
                ret = SeqIDToMemID(s32SeqID, out s32MemID);

                if (ret == Status.Success)
                {
                    ret = LockMemoryID(s32MemID);
                }
            }
            return ret;
        }
        /// <summary>
        /// Unset lock bit for given sequence id
        /// </summary>
        /// <param name="s32SeqID"></param>
        /// <returns></returns>
        public Status UnlockSequenceID(Int32 s32SeqID)
        {
            Status ret = Status.Success;
            lock (m_LockObject)
            {
                Int32 s32MemID = 0;

                ret = SeqIDToMemID(s32SeqID, out s32MemID);

                if (ret == Status.Success)
                {
                    ret = UnlockMemoryID(s32MemID);
                }
            }
            return ret;
        }
        /// <summary>
        /// Get lock state for given sequence id 
        /// </summary>
        /// <param name="s32SeqID"></param>
        /// <param name="bLocked"></param>
        /// <returns></returns>
        public Status IsSequenceLocked(Int32 s32SeqID, out bool bLocked)
        {
            // Takes no lock across both lookups. The buffer can be freed between them, and then
            // the second call returns NoSuccess.
            Status ret = Status.Success;
            bLocked = false;
            Int32 s32MemID = 0;

            ret = SeqIDToMemID(s32SeqID, out s32MemID);

            if (ret == Status.Success)
            {
                ret = IsMemoryLocked(s32MemID, out bLocked);
            }
            return ret;
        }
        /// <summary>
        /// Get list of memory id's
        /// </summary>
        /// <param name="listMemID"></param>
        /// <returns></returns>
        public Status GetMemIDList(out Int32[] listMemID)
        {
            Status ret = Status.Success;
            lock (m_LockObject)
            {
                if (m_MemoryList.Keys.Count > 0)
                {
                    listMemID = m_MemoryList.Keys.ToList<Int32>().ToArray();
                }
                else
                {
                    listMemID = new Int32[0];
                }
            }
            return ret;
        }
	    /// <summary>
        /// Get list of sequence id's
        /// </summary>
        /// <param name="listSeqID"></param>
        /// <returns></returns>
        public Status GetSeqIDList(out Int32[] listSeqID)
        {
            Status ret = Status.Success;
            lock (m_LockObject)
            {
                if (m_SequenceList.Keys.Count > 0)
                {
                    listSeqID = m_SequenceList.Keys.ToList<Int32>().ToArray();
                }
                else
                {
                    listSeqID = new Int32[0];
                }
            }
            return ret;
        }
        /// <summary>
        /// Clear sequence list
        /// </summary>
        /// <returns></returns>
        public Status ClearSequence()
        {
            Status ret = Status.Success;
            lock (m_LockObject)
            {
                m_SequenceList.Clear();
            }
            return ret;
        }
        /// <summary>
        /// Clear memory list
        /// </summary>
        /// <returns></returns>
        public Status ClearMemory()
        {
            Status ret = Status.Success;
            lock (m_LockObject)
            {
                // Only the memory map is cleared. Sequence entries survive and can point at ids
                // that no longer exist.
                m_MemoryList.Clear();
            }
            return ret;
        }
        /// <summary>
        /// Get memory id from given pointer
        /// </summary>
        /// <param name="memPtr"></param>
        /// <param name="s32MemID"></param>
        /// <returns></returns>
        public unsafe Status PtrToMemID(IntPtr memPtr, out Int32 s32MemID)
        {
            Status ret = Status.NoSuccess;
            lock (m_LockObject)
            {
                s32MemID = 0;

                // Browse global image memory list
                foreach (MemoryData mem in m_MemoryList.Values)
                {
                    // Compare to pointer we are looking for
                    if (mem.Ptr.ToPointer() == memPtr.ToPointer())
                    {
                        s32MemID = mem.MemID;
                        ret = Status.Success;

                        break;
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// Get sequence id from given pointer
        /// </summary>
        /// <param name="memPtr"></param>
        /// <param name="s32SeqID"></param>
        /// <returns></returns>
        public unsafe Status PtrToSeqID(IntPtr memPtr, out Int32 s32SeqID)
        {
            Status ret = Status.NoSuccess;
            lock (m_LockObject)
            {
                s32SeqID = 0;
                // Browse global image memory list
                foreach (var mem in m_MemoryList.Values)
                {
                    // Compare to pointer we are looking for
                    if (mem.Ptr.ToPointer() == memPtr.ToPointer())
                    {
                        // A buffer whose sequence id has no entry in the sequence map counts as
                        // not found. The search stops without trying other buffers.
                        if (!this.ContainsSequence(mem.SeqID))
                        {
                            break;
                        }
                        s32SeqID = mem.SeqID;
                        ret = Status.Success;

                        break;
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// Check if given memory id is in list
        /// </summary>
        /// <param name="s32MemID"></param>
        /// <returns></returns>
        public bool ContainsMemory(Int32 s32MemID)
        {
            Boolean ret = false;
            lock (m_LockObject)
            {
                ret = this.m_MemoryList.ContainsKey(s32MemID);
            }
            return ret;
        }
        /// <summary>
        /// Check if given sequence id is in list
        /// </summary>
        /// <param name="s32SeqID"></param>
        /// <returns></returns>
        public bool ContainsSequence(Int32 s32SeqID)
        {
            Boolean ret = false;
            lock (m_LockObject)
            {
                ret = this.m_SequenceList.ContainsKey(s32SeqID);
            }
            return ret;
        }
    }
}
