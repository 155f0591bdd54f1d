/*
 * Manages the image buffers of one camera. It allocates native buffers, or registers memory the
 * caller has already allocated, through the uEye API. Each resulting ID and pointer pair is
 * recorded in the parent camera's m_MemoryManager, and every later operation (activate, inquire,
 * copy, clear, lock, free) first turns the caller's ID back into a pointer through that manager. A
 * buffer must be allocated or registered before it can be activated, inquired, copied or cleared.
 * Free removes the manager entry only after the native release succeeds. The nested ApiWrapper
 * picks the 64-bit or 32-bit native library on every call, and m_LockObject serialises the methods
 * that read or change buffers.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;

namespace uEye
{
    /// <summary>
    /// Sub-object of a camera that groups the buffer operations. It uses the m_CamParent and
    /// m_CameraHandle members it receives through its base class, and reports every outcome as a
    /// Defines.Status value instead of throwing.
    /// </summary>
    public class Memory : IBaseSubCamera
    {
        /// <summary>
        /// Guards Free, SetActive, Inquire, ToIntPtr(out IntPtr), the CopyToArray overloads and the
        /// Clear overloads. CopyToArray and Clear call Inquire while they already hold it, which
        /// works because a C# lock can be re-entered by the thread that owns it. Allocate, Lock,
        /// Unlock, GetActive and GetLast do not take it.
        /// </summary>
        internal object m_LockObject = new object();

        #region Constructors

        /// <summary>
        /// Passes the camera to the base class and builds the three helper objects on the same
        /// camera, so all of them address the same device.
        /// </summary>
        public Memory(Camera camParent) : base(camParent)
        {
            m_Sequence = new MemorySequence(camParent);
            m_ImageBuffer = new MemoryImageBuffer(camParent);
            m_CaptureConfiguration = new CaptureConfiguration(camParent);
        }

        /// <summary>
        /// Builds the helpers without a camera. Methods here that test m_CamParent for null return
        /// NoSuccess when it is absent.
        /// </summary>
        internal Memory()
        {
            m_Sequence = new MemorySequence();
            m_ImageBuffer = new MemoryImageBuffer();
            m_CaptureConfiguration = new CaptureConfiguration();
        }
      #endregion

        #region public members
        /// <summary>
        /// Backing field for Sequence. The setter swaps in whatever object is given without any
        /// check, and the same holds for ImageBuffer and CaptureConfiguration below.
        /// </summary>
        private MemorySequence m_Sequence;
        public MemorySequence Sequence
        {
            get
            {
                return m_Sequence;
            }
            set
            {
                m_Sequence = value;
            }
        }

        private MemoryImageBuffer m_ImageBuffer;
        public MemoryImageBuffer ImageBuffer
        {
          get
          {
            return m_ImageBuffer;
          }
          set
          {
            m_ImageBuffer = value;
          }
        }


        private CaptureConfiguration m_CaptureConfiguration;
        public CaptureConfiguration CaptureConfiguration
        {
          get
          {
            return m_CaptureConfiguration;
          }
          set
          {
            m_CaptureConfiguration = value;
          }
        }

    #endregion

        #region Memory handling

        /// <summary>
        /// Получает список идентификаторов буферов памяти, используемых в данный момент.
        /// </summary>
        /// <param name="idList">Список идентификаторов.</param>
        /// <returns><see cref="Defines.Status"/></returns>        
        public Defines.Status GetList(out int[] idList)
        {
            // Reads the list only from the parent's memory manager, so it shows the IDs this
            // wrapper registered, not a fresh query of the driver.
            return m_CamParent.m_MemoryManager.GetMemIDList(out idList);
        }

        /// <summary>
        /// Выделяет память для хранения изображения.
        /// </summary>
        /// <param name="s32Width">Ширина изображения.</param>
        /// <param name="s32Height">Высота изображения.</param>
        /// <param name="s32BitsPerPixel">Количество бит в одном пикселе.</param>
        /// <param name="s32MemId">(out) Идентификатор буфера памяти.</param>
        /// <returns><see cref="Defines.Status"/></returns>        
        public unsafe Defines.Status Allocate(int s32Width,
                                              int s32Height,
                                              int s32BitsPerPixel,
                                              out int s32MemId)
        {
            // Core allocation overload that every other Allocate overload reaches, except the one
            // taking a caller-supplied pointer. The out ID is set to 0 first, so a caller who sees
            // a failure status also sees ID 0.
            Defines.Status statusRet = Defines.Status.Success;

            s32MemId = 0;
            int n = 0;
            byte* ppcImgMem = null;
            // The native call writes the new buffer address into ppcImgMem and its ID into n
            // through the two pointers to these locals.
            statusRet = (Defines.Status)ApiWrapper.AllocImageMem(m_CameraHandle, s32Width, s32Height, s32BitsPerPixel, &ppcImgMem, &n);
            if (statusRet == Defines.Status.Success)
            {
                s32MemId = n;
                // Records the ID with the address the driver returned, so later calls can find the
                // pointer from the ID alone. The status of this registration becomes the method's
                // result.
                statusRet = m_CamParent.m_MemoryManager.AddMemory(s32MemId, new IntPtr(ppcImgMem));
            }
            return statusRet;
        }

        /// <summary>
        /// Выделяет память для хранения изображения.
        /// </summary>
        /// <param name="s32Width">Ширина изображения.</param>
        /// <param name="s32Height">Высота изображения.</param>
        /// <param name="s32BitsPerPixel">Количество бит в одном пикселе.</param>
        /// <param name="bSetActive">Флаг установки выделенного буфера памяти как активного.</param>
        /// <param name="s32MemId">(out) Идентификатор буфера памяти.</param>
        /// <returns><see cref="Defines.Status"/></returns>        
        public Defines.Status Allocate(int s32Width,
                                       int s32Height,
                                       int s32BitsPerPixel,
                                       bool bSetActive,
                                       out int s32MemId)
        {
            Defines.Status statusRet = Defines.Status.Success;

            // Activation is tried only after a successful allocation. If SetActive fails, its
            // status is returned and the buffer stays allocated and registered under s32MemId.
            statusRet = Allocate(s32Width, s32Height, s32BitsPerPixel, out s32MemId);
            if (statusRet == Defines.Status.Success)
            {
                if (bSetActive == true)
                {
                    statusRet = SetActive(s32MemId);
                }
            }
            return statusRet;
        }

        /// <summary>
        /// Выделяет память для хранения изображения.
        /// </summary>
        /// <param name="s32Width">Ширина изображения.</param>
        /// <param name="s32Height">Высота изображения.</param>
        /// <param name="s32BitsPerPixel">Количество бит в одном пикселе.</param>
        /// <param name="s32MemId">(out) Идентификатор буфера памяти.</param>
        /// <param name="allocated">Указатель на уже выделенную в системе память для изображения.</param>
        /// <returns><see cref="Defines.Status"/></returns>        
        public unsafe Defines.Status Allocate(int s32Width,
                                              int s32Height,
                                              int s32BitsPerPixel,
                                              IntPtr allocated,
                                              out int s32MemId)
        {
            Defines.Status statusRet = Defines.Status.Success;

            s32MemId = 0;
            int n;
            // Unlike AllocImageMem, this entry point receives the caller's buffer pointer
            // directly, not a pointer to a pointer, and only writes back the ID into n.
            statusRet = (Defines.Status)ApiWrapper.SetAllocatedImageMem(m_CameraHandle, s32Width, s32Height, s32BitsPerPixel, (byte*)allocated.ToPointer(), &n);
            if (statusRet == Defines.Status.Success)
            {
                s32MemId = n;
                // The caller's own pointer is what gets registered, so the caller keeps the memory
                // and must keep it valid for as long as the ID is in use.
                statusRet = m_CamParent.m_MemoryManager.AddMemory(s32MemId, allocated);
            }
            return statusRet;
        }

        /// <summary>
        /// Выделяет память для хранения изображения.
        /// </summary>
        /// <param name="s32Width">Ширина изображения.</param>
        /// <param name="s32Height">Высота изображения.</param>
        /// <param name="s32BitsPerPixel">Количество бит в одном пикселе.</param>
        /// <returns><see cref="Defines.Status"/></returns>        
        public Defines.Status Allocate(int s32Width,
                                       int s32Height,
                                       int s32BitsPerPixel)
        {
            int n = 0;
            // Same as the out-ID overload; the new ID is kept in a local and dropped, so the
            // buffer can afterwards be found only through GetList, GetActive or GetLast.
            return Allocate(s32Width, s32Height, s32BitsPerPixel, out n);
        }

        /// <summary>
        /// Выделяет память для хранения изображения  на основании текущего значения BPP.
        /// </summary>
        /// <param name="s32Width">Ширина изображения.</param>
        /// <param name="s32Height">Высота изображения.</param>
        /// <returns><see cref="Defines.Status"/></returns>        
        public Defines.Status Allocate(int s32Width,
                                       int s32Height)
        {
            Defines.Status statusRet = Defines.Status.Success;

            int n = 0;
            // Builds a separate PixelFormat on the parent camera to read the current bits per
            // pixel, so the buffer matches the format set at the moment of the call. Example: 1280
            // by 1024 with a 24-bit format allocates with s32BitsPerPixel = 24.
            PixelFormat pixelFormat = new PixelFormat(m_CamParent);
            int s32ColorDepth;
            statusRet = pixelFormat.GetBitsPerPixel(out s32ColorDepth);
            if ((statusRet == Defines.Status.Success))
            {
                // Runs only when the bit depth was read successfully; otherwise the PixelFormat
                // status is returned and nothing is allocated. The new ID is not returned to the
                // caller.
                statusRet = Allocate(s32Width, s32Height, s32ColorDepth, out n);
            }
            return statusRet;
        }

        /// <summary>
        /// Выделяет память для хранения изображения.
        /// </summary>
        /// <param name="size">Размер изображения.</param>
        /// <returns><see cref="Defines.Status"/></returns>        
        public Defines.Status Allocate(Types.Size<Int32> size)
        {
            // Unpacks the size and takes the bits-per-pixel from the current pixel format through
            // the two-argument overload.
            return Allocate(size.Width, size.Height);
        }

        /// <summary>
        /// Выделяет память для хранения изображения.
        /// </summary>
        /// <param name="size">Размер изображения.</param>
        /// <param name="s32BitsPerPixel">Количество бит в одном пикселе.</param>
        /// <returns><see cref="Defines.Status"/></returns>        
        public Defines.Status Allocate(Types.Size<Int32> size,
                                       Int32 s32BitsPerPixel)
        {
            // Unpacks the size and uses the given bit depth; the new ID is not returned.
            return Allocate(size.Width, size.Height, s32BitsPerPixel);
        }

        /// <summary>
        /// Освобождает память.
        /// </summary>
        /// <param name="s32MemId">Идентификатор буфера памяти.</param>
        /// <returns><see cref="Defines.Status"/></returns>        
        public unsafe Defines.Status Free(int s32MemId)
        {
            Defines.Status statusRet = Defines.Status.Success;
            // The lookup, the native release and the manager update all run inside one lock, so
            // SetActive, Inquire or a copy on the same object cannot run between them.
            lock (m_LockObject)
            {
                IntPtr memPtr;
                // An ID the manager does not know produces the manager's status, and no native
                // call is made.
                statusRet = m_CamParent.m_MemoryManager.MemIDToPtr(s32MemId, out memPtr);

                if (statusRet == Defines.Status.Success)
                {
                    // The driver receives both the pointer and the ID taken from the manager.
                    statusRet = (Defines.Status)ApiWrapper.FreeImageMem(m_CameraHandle, (byte*)memPtr.ToPointer(), s32MemId);
                    if (statusRet == Defines.Status.Success)
                    {
                        // Runs only after the driver released the buffer. If the native call
                        // fails, the ID stays registered and can still be looked up or freed
                        // again.
                        statusRet = m_CamParent.m_MemoryManager.FreeMemory(s32MemId);
                    }
                }
            }
            return statusRet;
        }

        /// <summary>
        /// Освобождает память.
        /// </summary>
        /// <param name="memIdList">Список идентификаторов буферов памяти.</param>
        /// <returns><see cref="Defines.Status"/></returns>        
        public Defines.Status Free(int[] memIdList)
        {
            Defines.Status statusRet = Defines.Status.Success;
            // A null list is treated as empty and returns Success.
            if (memIdList != null)
            {
                // Every ID is freed even if an earlier one failed, and the returned status is that
                // of the last ID processed. Example: IDs {1, 2} where 1 fails and 2 succeeds
                // return Success.
                foreach (int s32MemID in memIdList)
                {
                    statusRet = Free(s32MemID);
                }
            }
            return statusRet;
        }

        /// <summary>
        /// Устанавливает (активирует) выделенный буфер памяти.
        /// </summary>
        /// <param name="s32MemId">Идентификатор буфера памяти.</param>
        /// <returns><see cref="Defines.Status"/></returns>        
        public unsafe Defines.Status SetActive(Int32 s32MemId)
        {
            Defines.Status statusRet = Defines.Status.Success;
            lock (m_LockObject)
            {
                // An ID the manager does not hold returns InvalidParameter without calling the
                // driver.
                if (m_CamParent.m_MemoryManager.ContainsMemory(s32MemId))
                {
                    IntPtr memPtr;
                    statusRet = m_CamParent.m_MemoryManager.MemIDToPtr(s32MemId, out memPtr);
                    // Returning inside the lock still releases it, because C# lock expands to
                    // try/finally.
                    if (statusRet != Defines.Status.Success) return statusRet;

                    // Hands the driver the pointer registered for this ID, making it the buffer
                    // that captures are written into.
                    statusRet = (Defines.Status)ApiWrapper.SetImageMem(m_CameraHandle, (byte*)memPtr.ToPointer(), s32MemId);
                }
                else
                {
                    statusRet = Defines.Status.InvalidParameter;
                }
            }
            return statusRet;
        }

        /// <summary>
        /// Получает ширину данного буфера памяти.
        /// </summary>
        /// <param name="s32MemId">Идентификатор буфера памяти.</param>
        /// <param name="s32Width">(Out) Ширина памяти в пикселях.</param>
        /// <returns><see cref="Defines.Status"/></returns>        
        public Defines.Status GetWidth(Int32 s32MemId, out Int32 s32Width)
        {
            int n, e, s;
            // Inquire returns X, Y, bits per pixel and pitch in that order. Each single-value
            // getter puts its own out parameter in the matching position and discards the other
            // three, so every getter shares Inquire's lock and its unknown-ID handling.
            return Inquire(s32MemId, out s32Width, out n, out e, out s);
        }

        /// <summary>
        /// Получает высоту данного буфера памяти.
        /// </summary>
        /// <param name="s32MemId">Идентификатор буфера памяти.</param>
        /// <param name="s32Height">(Out) Высота памяти в пикселях.</param>
        /// <returns><see cref="Defines.Status"/></returns>        
        public Defines.Status GetHeight(Int32 s32MemId, out Int32 s32Height)
        {
            int n, e, s;
            return Inquire(s32MemId, out n, out s32Height, out e, out s);
        }

        /// <summary>
        /// Получает количество байтов в одной строке изображения данного буфера.
        /// </summary>
        /// <param name="s32MemId">Идентификатор буфера памяти.</param>
        /// <param name="s32Pitch">(Out) Количество байтов в одной строке  изображения.</param>
        /// <returns><see cref="Defines.Status"/></returns>        
        public Defines.Status GetPitch(Int32 s32MemId, out Int32 s32Pitch)
        {
            int n, e, s;
            // The pitch is the fourth Inquire output, the number of bytes in one image line as the
            // driver reports it.
            return Inquire(s32MemId, out n, out e, out s, out s32Pitch);
        }

        /// <summary>
        /// Получает количество битов, выделенных для одного пикселя в данного буфера памяти.
        /// </summary>
        /// <param name="s32MemId">Идентификатор буфера памяти.</param>
        /// <param name="s32Bpp">(Out) Предоставленное количество битов, выделенных для одного пикселей.</param>
        /// <returns><see cref="Defines.Status"/></returns>        
        public Defines.Status GetBitsPerPixel(Int32 s32MemId, out Int32 s32Bpp)
        {
            int n, e, s;
            // The bit depth is the third Inquire output.
            return Inquire(s32MemId, out n, out e, out s32Bpp, out s);
        }

        /// <summary>
        /// Получает размер изображения данного буфера памяти.
        /// </summary>
        /// <param name="s32MemId">Идентификатор буфера памяти.</param>
        /// <param name="s32Width">(Out) Ширина памяти в пикселях.</param>
        /// <param name="s32Height">(Out) Высота памяти в пикселях.</param>
        /// <returns><see cref="Defines.Status"/></returns>        
        public Defines.Status GetSize(Int32 s32MemId, out Int32 s32Width, out Int32 s32Height)
        {
            int n, e;
            return Inquire(s32MemId, out s32Width, out s32Height, out n, out e);
        }

        /// <summary>
        /// Получает размер изображения данного буфера памяти.
        /// </summary>
        /// <param name="s32MemId">Идентификатор буфера памяти.</param>
        /// <param name="size">(Out) Размер буфера памяти в пикселях.</param>
        /// <returns><see cref="Defines.Status"/></returns>        
        public Defines.Status GetSize(int s32MemId, out Types.Size<int> size)
        {
            // The Size object is created only on success; on failure the caller gets null, not a
            // zero size.
            size = null;
            int x, y, n, s;
            Defines.Status statusRet = Inquire(s32MemId, out x, out y, out n, out s);
            if (statusRet == Defines.Status.Success)
            {
                size = new Types.Size<int>();
                size.Width = x;
                size.Height = y;
            }
            return statusRet;
        }

        /// <summary>
        /// Получает информацию о данном буфере памяти.
        /// </summary>
        /// <param name="s32MemId">Идентификатор буфера памяти.</param>
        /// <param name="s32X">(Out) Ширина памяти в пикселях.</param>
        /// <param name="s32Y">(Out) Высота памяти в пикселях.</param>
        /// <param name="s32BitsPerPixel">(Out) Предоставленное количество битов, выделенных для одного пикселей.</param>
        /// <param name="s32Pitch">((Out) Количество байтов в одной строке  изображения.</param>
        /// <returns><see cref="Defines.Status"/></returns>        
        public unsafe Defines.Status Inquire(int s32MemId, out Int32 s32X, out Int32 s32Y, out Int32 s32BitsPerPixel, out Int32 s32Pitch)
        {
            Defines.Status statusRet = Defines.Status.Success;

            // All four outputs are zeroed before the lock, so on any failure path the caller reads
            // 0 in each.
            s32X = s32Y = s32BitsPerPixel = s32Pitch = 0;
            lock (m_LockObject)
            {
                // Checking membership first turns an unknown ID into InvalidParameter instead of
                // passing an unregistered pointer to the driver.
                if (m_CamParent.m_MemoryManager.ContainsMemory(s32MemId))
                {
                    IntPtr memPtr;
                    statusRet = m_CamParent.m_MemoryManager.MemIDToPtr(s32MemId, out memPtr);
                    if (statusRet != Defines.Status.Success) return statusRet;

                    // The driver is asked about the registered pointer and ID and writes straight
                    // into the caller's out variables.
                    statusRet = (Defines.Status)ApiWrapper.InquireImageMem(m_CameraHandle, (byte*)memPtr.ToPointer(), s32MemId, out s32X, out s32Y, out s32BitsPerPixel, out s32Pitch);
                }
                else
                {
                    statusRet = Defines.Status.InvalidParameter;
                }
            }
            return statusRet;
        }

        /// <summary>
        /// Получает идентификатор текущей активной области памяти.
        /// </summary>
        /// <param name="s32MemId">(Out) Идентификатор буфера памяти.</param>
        /// <returns><see cref="Defines.Status"/></returns>        
        public Defines.Status GetActive(out Int32 s32MemId)
        {
            IntPtr memPtr;
            // The driver returns both the pointer and the ID of the active buffer; only the ID is
            // passed on.
            return (Defines.Status)ApiWrapper.GetActiveImageMem(m_CameraHandle, out memPtr, out s32MemId);
        }

        /// <summary>
        /// Получает указатель на текущую активную область памяти.
        /// </summary>
        /// <param name="ptr">(Out) Указатель на область памяти</param>
        /// <returns><see cref="Defines.Status"/></returns>        
        public Defines.Status GetActive(out IntPtr ptr)
        {
            Defines.Status statusRet = Defines.Status.Success;

            ptr = System.IntPtr.Zero;
            int s32MemId;
            // The pointer is taken from the manager's record for the active ID, not from the
            // driver. An active ID the manager does not hold therefore fails here even when the
            // driver call succeeded.
            statusRet = GetActive(out s32MemId);
            if (statusRet == Defines.Status.Success)
            {
                statusRet = ToIntPtr(s32MemId, out ptr);
            }
            return statusRet;
        }

        /// <summary>
        /// Получает идентификатор последнего области памяти, с котрой нпоследние было произведено сохранение изображения.
        /// </summary>
        /// <param name="s32MemId">(Out) Идентификатор буфера памяти.</param>
        /// <returns><see cref="Defines.Status"/></returns>        
        public Defines.Status GetLast(out Int32 s32MemId)
        {
            s32MemId = 0;
            IntPtr memPtr;
            // Queries the driver for a buffer pointer with GetImageMem, then maps that pointer
            // back to a registered ID.
            int ret = ApiWrapper.GetImageMem(m_CameraHandle, out memPtr);
            if ((ret == 0) && (m_CamParent != null))
            {
                // The ID is filled only when the driver call succeeded and a parent camera exists;
                // otherwise it stays 0. The returned status is the driver's, not the result of
                // this mapping.
                m_CamParent.m_MemoryManager.PtrToMemID(memPtr, out s32MemId);
            }
            return (Defines.Status)ret;
        }

        /// <summary>
        /// Получает указатель на последнего области памяти, с котрой нпоследние было произведено сохранение изображения.
        /// </summary>
        /// <param name="ptr">(Out) Указатель на область памяти</param>
        /// <returns><see cref="Defines.Status"/></returns>        
        public Defines.Status GetLast(out IntPtr ptr)
        {
            Defines.Status statusRet = Defines.Status.Success;

            ptr = System.IntPtr.Zero;
            int s32MemId;
            // Goes from pointer to ID and back to pointer, so the result is the pointer recorded
            // in the manager for that ID.
            statusRet = GetLast(out s32MemId);
            if (statusRet == Defines.Status.Success)
            {
                statusRet = ToIntPtr(s32MemId, out ptr);
            }
            return statusRet;
        }

        /// <summary>
        /// Получает указатель на текущую активную область памяти.
        /// </summary>
        /// <param name="ptr">(Out) Указатель на область памяти</param>
        /// <returns><see cref="Defines.Status"/></returns>        
        public Defines.Status ToIntPtr(out IntPtr ptr)
        {
            Defines.Status statusRet = Defines.Status.Success;

            lock (m_LockObject)
            {
                // Uses the same native query as GetLast, but holds the object lock for the whole
                // pointer-to-ID-to-pointer round trip.
                statusRet = (Defines.Status)ApiWrapper.GetImageMem(m_CameraHandle, out ptr);
                if (statusRet == Defines.Status.Success)
                {
                    int id;
                    // If the driver's pointer is not registered, the manager's failure status is
                    // returned and ptr still holds the raw pointer from the driver.
                    statusRet = m_CamParent.m_MemoryManager.PtrToMemID(ptr, out id);
                    if (statusRet == Defines.Status.Success)
                    {
                        statusRet = m_CamParent.m_MemoryManager.MemIDToPtr(id, out ptr);
                    }
                }
            }
            return statusRet;
        }

        /// <summary>
        /// Копирует содержимое всего буфера памяти.
        /// </summary>
        /// <param name="ptrSrc">Источник буфера памяти.</param>
        /// <param name="s32Id">Идентификатор буфера памяти.</param>
        /// <param name="ptrDst">Назначение буфера памяти.</param>
        /// <returns><see cref="Defines.Status"/></returns>      
        public Defines.Status CopyImageMem(IntPtr ptrSrc, int s32Id, IntPtr ptrDst)
        {
            // Passes both pointers straight to the driver without checking them against the
            // manager. The caller must size the destination for the whole source buffer.
            return (Defines.Status)ApiWrapper.CopyImageMem(m_CameraHandle, ptrSrc, s32Id, ptrDst);
        }

        /// <summary>
        /// Копирует содержимое одной или нескольких строк изображения.
        /// </summary>
        /// <param name="ptrSrc">Источник буфера памяти.</param>
        /// <param name="s32Id">Идентификатор буфера памяти.</param>
        /// <param name="s32Lines">Количество копируемых строк.</param>
        /// <param name="ptrDst">Назначение буфера памяти.</param>
        /// <returns><see cref="Defines.Status"/></returns>      
        public Defines.Status CopyImageMemLines(IntPtr ptrSrc, int s32Id, int s32Lines, IntPtr ptrDst)
        {
            // Same direct pass-through as CopyImageMem, limited to the given number of lines, and
            // likewise unchecked against the manager.
            return (Defines.Status)ApiWrapper.CopyImageLines(m_CameraHandle, ptrSrc, s32Id, s32Lines, ptrDst);
        }

        /// <summary>
        /// Получает указатель по идентификатору памяти.
        /// </summary>
        /// <param name="s32MemId">Идентификатор буфера памяти.</param>
        /// <param name="ptr">(Out) Указатель на область памяти</param>
        /// <returns><see cref="Defines.Status"/></returns>        
        public Defines.Status ToIntPtr(Int32 s32MemId, out IntPtr ptr)
        {
            Defines.Status statusRet = Defines.Status.Success;

            ptr = System.IntPtr.Zero;
            // Without a parent camera there is no manager to consult, so NoSuccess is returned and
            // ptr stays IntPtr.Zero.
            if (m_CamParent != null)
            {
                statusRet = m_CamParent.m_MemoryManager.MemIDToPtr(s32MemId, out ptr);
            }
            else
            {
                statusRet = Defines.Status.NoSuccess;
            }
            return statusRet;
        }

        /// <summary>
        /// Копирует содержимое буфера памяти в массив.
        /// </summary>
        /// <param name="s32MemId">Идентификатор буфера памяти.</param>
        /// <param name="u8Image">(Out) Массив.</param>
        /// <returns><see cref="Defines.Status"/></returns>        
        public unsafe Defines.Status CopyToArray(Int32 s32MemId, out Byte[] u8Image)
        {
            Defines.Status statusRet = Defines.Status.Success;

            // The pointer lookup, the size query and the copy run under one lock, so Free on this
            // object cannot release the buffer partway through the copy.
            lock (m_LockObject)
            {
                u8Image = null;
                if (m_CamParent != null)
                {
                    IntPtr memPtr;
                    statusRet = m_CamParent.m_MemoryManager.MemIDToPtr(s32MemId, out memPtr);
                    if (statusRet != Defines.Status.Success) return statusRet;

                    int x, y, n, s;
                    // The width, height and bit depth reported by the driver decide how many bytes
                    // are read.
                    statusRet = Inquire(s32MemId, out x, out y, out n, out s);
                    if (statusRet != Defines.Status.Success) return statusRet;
      
                    // Only 8, 24 and 32 bits per pixel are copied; any other depth returns
                    // InvalidParameter and leaves the array null.
                    switch (n)
                    {
                      case 8:
                      case 24:
                      case 32:
                        {
                          // Byte count is width times height times bits per pixel divided by 8.
                          // Example: 640 by 480 at 24 bits gives 640*480*24/8 = 921600. The
                          // product x*y*n is formed before the division, so it must fit in an int.
                          u8Image = new Byte[x * y * n / 8];
                          byte* p = (byte*)memPtr.ToPointer();
                          // Bytes are read one after another from the start of the buffer, so the
                          // array mirrors the first x*y*n/8 bytes of memory in order.
                          for (int i = 0; i < (x * y * n / 8); i++)
                          {
                            u8Image[i] = *(p++);
                          }
                          break;
                        }
                      default:
                        statusRet = Defines.Status.InvalidParameter;
                        break;
                    }
                }
                else
                {
                    statusRet = Defines.Status.NoSuccess;
                }
            }
            return statusRet;
        }

        /// <summary>
        /// Копирует содержимое буфера памяти в массив.
        /// </summary>
        /// <param name="s32MemId">Идентификатор буфера памяти.</param>
        /// <param name="s32Image">(Out) Массив.</param>
        /// <returns><see cref="Defines.Status"/></returns>        
        [Obsolete]
        public unsafe Defines.Status CopyToArray(Int32 s32MemId, out Int32[] s32Image)
        {
            Defines.Status statusRet = Defines.Status.Success;

            lock (m_LockObject)
            {
                s32Image = null;
                if (m_CamParent != null)
                {
                    IntPtr memPtr;
                    statusRet = m_CamParent.m_MemoryManager.MemIDToPtr(s32MemId, out memPtr);
                    if (statusRet != Defines.Status.Success) return statusRet;

                    int x, y, n, s;
                    // The status of this Inquire call is not checked. If it fails, x, y and n are
                    // 0 and the result is an empty array with status Success.
                    Inquire(s32MemId, out x, out y, out n, out s);
                    // Bytes per pixel are rounded up from the bit depth. Example: 12 bits gives
                    // (12+7)/8 = 2, so a 4 by 2 buffer yields 16 entries.
                    int bytes = x * y * ((n + 7) / 8);
                    s32Image = new Int32[bytes];
                    byte* p = (byte*)memPtr.ToPointer();
                    for (int i = 0; i < bytes; i++)
                    {
                        // Each entry holds one raw byte widened to Int32. Multi-byte pixels are
                        // not combined, so a 16-bit pixel occupies two entries.
                        s32Image[i] = *(p++);
                    }
                }
                else
                {
                    statusRet = Defines.Status.NoSuccess;
                }
            }
            return statusRet;
        }

        /// <summary>
        /// Копирует содержимое буфера памяти в массив.
        /// Массив преобразуется в int с учётом цветового формата. 
        /// </summary>
        /// <param name="s32MemId">Идентификатор буфера памяти.</param>
        /// <param name="colorMode">Режим цветопередачи.</param>
        /// <param name="s32Image">(Out) Массив.</param>
        /// <returns><see cref="Defines.Status"/></returns>        
        public unsafe Defines.Status CopyToArray(Int32 s32MemId, Defines.ColorMode colorMode, out Int32[] s32Image)
        {
            Defines.Status statusRet = Defines.Status.Success;

            lock (m_LockObject)
            {
                s32Image = null;
                if (m_CamParent != null)
                {
                    IntPtr memPtr;
                    statusRet = m_CamParent.m_MemoryManager.MemIDToPtr(s32MemId, out memPtr);
                    if (statusRet != Defines.Status.Success) return statusRet;

                    int x, y, n, s;
                    // The Inquire status is not checked here. The color mode passed in, not the
                    // buffer's reported bit depth, decides how the memory is read.
                    Inquire(s32MemId, out x, out y, out n, out s);
                    UInt16* p = null;
                    Int32* p32 = null;
                    Byte* pb = null;
                    // Clears bit 0x4000 of the requested mode before matching, so a mode with that
                    // bit set lands in the same case as the mode without it.
                    Defines.ColorMode cm = colorMode & (Defines.ColorMode)(~0x4000);
                    switch (cm)
                    {
                        case Defines.ColorMode.Mono8:
                        case Defines.ColorMode.SensorRaw8:
                            {
                                // One byte per pixel, so the array has width times height entries.
                                int pixels = (x * y);
                                pb = (byte*)memPtr.ToPointer();
                                s32Image = new Int32[pixels];
                                for (int i = 0; i < pixels; i++)
                                {
                                    s32Image[i] = *(pb++);
                                }
                                break;
                            }
                        case Defines.ColorMode.Mono10:
                        case Defines.ColorMode.SensorRaw10:
                        case Defines.ColorMode.Mono12:
                        case Defines.ColorMode.SensorRaw12:
                        case Defines.ColorMode.Mono16:
                        case Defines.ColorMode.SensorRaw16:
                            {
                                int pixels = (x * y);
                                // These modes are read as one 16-bit unsigned value per pixel, so
                                // each entry holds a value up to 65535.
                                p = (UInt16*)memPtr.ToPointer();
                                s32Image = new Int32[pixels];
                                for (int i = 0; i < pixels; i++)
                                {
                                    s32Image[i] = *(p++);
                                }
                                break;
                            }
                        case Defines.ColorMode.RGB8Packed:
                        case Defines.ColorMode.BGR8Packed:
                        case Defines.ColorMode.RGB8Planar:
                            {
                                // Three bytes per pixel are copied one per entry in memory order.
                                // The planar mode is counted the same way as the packed ones.
                                int pixels = (x * y) * 3;
                                pb = (byte*)memPtr.ToPointer();
                                s32Image = new Int32[pixels];
                                for (int i = 0; i < pixels; i++)
                                {
                                    s32Image[i] = *(pb++);
                                }
                                break;
                            }
                        case Defines.ColorMode.RGBA8Packed:
                        case Defines.ColorMode.BGRA8Packed:
                        case Defines.ColorMode.RGBY8Packed:
                        case Defines.ColorMode.BGRY8Packed:
                            {
                                // Four bytes per pixel, one entry per byte.
                                int pixels = (x * y) * 4;
                                pb = (byte*)memPtr.ToPointer();
                                s32Image = new Int32[pixels];
                                for (int i = 0; i < pixels; i++)
                                {
                                    s32Image[i] = *(pb++);
                                }
                                break;
                            }
                        case Defines.ColorMode.BGR5Packed:
                            {
                                // Each pixel occupies two bytes and expands into three entries, so
                                // the loop advances three entries and two bytes per pass.
                                int pixels = (x * y) * 3;
                                pb= (byte*)memPtr.ToPointer();
                                s32Image = new Int32[pixels];
                                for (int i = 0; i < pixels; i += 3)
                                {                               
                                    // Splits a 16-bit little-endian pixel into three 5-bit fields
                                    // at bits 0, 5 and 10. Example: bytes 0xE3, 0x01 give 0xE3 &
                                    // 0x1F = 3, then (0xE3 >> 5) | ((0x01 & 3) << 3) = 7 | 8 = 15,
                                    // then (0x01 >> 2) & 0x1F = 0.
                                    s32Image[i] = *pb & 0x1f;
                                    s32Image[i + 1] = ((*pb >> 5) | ((pb[1] & 0x03) << 3));
                                    s32Image[i + 2] = ((pb[1] >> 2) & 0x1f);
                                    pb += 2;
                                }
                                break;
                            }
                        case Defines.ColorMode.BGR565Packed:
                            {
                                int pixels = (x * y) * 3;
                                pb = (byte*)memPtr.ToPointer();
                                s32Image = new Int32[pixels];
                                for (int i = 0; i < pixels; i += 3)
                                {
                                    s32Image[i] = *pb & 0x1f;
                                    // Like BGR5Packed, but the middle field takes three bits from
                                    // the second byte, giving fields of 5, 6 and 5 bits at bits 0,
                                    // 5 and 11. Example: bytes 0xFF, 0xFF give 31, 7 | 56 = 63 and
                                    // 31.
                                    s32Image[i + 1] = ((*pb >> 5) | ((pb[1] & 0x07) << 3));
                                    s32Image[i + 2] = ((pb[1] >> 3) & 0x1f);                                            
                                    pb += 2;
                                }
                                break;
                            }
                        case Defines.ColorMode.RGBA12Unpacked:
                        case Defines.ColorMode.BGRA12Unpacked:
                            {
                                int pixels = (x * y) * 4;
                                // Four 16-bit values per pixel, one entry per value.
                                p = (UInt16*)memPtr.ToPointer();
                                s32Image = new Int32[pixels];
                                for (int i = 0; i < pixels; i++)
                                {
                                    s32Image[i] = *(p++);
                                }
                                break;
                            }
                        case Defines.ColorMode.RGB10Unpacked:
                        case Defines.ColorMode.BGR10Unpacked:
                        case Defines.ColorMode.RGB12Unpacked:
                        case Defines.ColorMode.BGR12Unpacked:
                            {
                                int pixels = (x * y) * 3;
                                // Three 16-bit values per pixel, one entry per value.
                                p = (UInt16*)memPtr.ToPointer();
                                s32Image = new Int32[pixels];
                                for (int i = 0; i < pixels; i++)
                                {
                                    s32Image[i] = *(p++);
                                }
                                break;
                            }
                        case Defines.ColorMode.RGB10Packed:
                        case Defines.ColorMode.BGR10Packed:
                            {
                                int pixels = (x * y) * 3;
                                // Each pixel is one 32-bit word that expands into three entries,
                                // so the loop steps three entries per word.
                                p32 = (Int32*)memPtr.ToPointer();
                                s32Image = new Int32[pixels];
                                for (int i = 0; i < pixels; i += 3)
                                {
                                    // Extracts three 10-bit fields at bits 0, 10 and 20. Example:
                                    // the word 0x100401 yields 1, 1 and 1. The 0x3FF mask also
                                    // removes any sign bits brought in by shifting a signed Int32.
                                    s32Image[i] = *p32 & 0x3ff;
                                    s32Image[i + 1] = (*p32 >> 10) & 0x3ff;
                                    s32Image[i + 2] = (*p32 >> 20) & 0x3ff;
                                    p32++;
                                }
                                break;
                            }
                        case Defines.ColorMode.CBYCRYPacked:
                        case Defines.ColorMode.UYVYPacked:
                        case Defines.ColorMode.UYVYMonoPacked:
                        case Defines.ColorMode.UYVYBayerPacked:
                            {
                                // These modes are copied as two bytes per pixel, one entry per
                                // byte, with no splitting into separate channels.
                                int pixels = (x * y)* 2;
                                pb = (byte*)memPtr.ToPointer();
                                s32Image = new Int32[pixels];
                                for (int i = 0; i < pixels; i++)
                                {
                                    s32Image[i] = *(pb++);
                                }
                                break;
                            }
                        // Any mode not listed returns NOT_SUPPORTED and leaves the array null.
                        default:
                            statusRet = Defines.Status.NOT_SUPPORTED;
                            break;
                    }
                }
                else
                {
                    statusRet = Defines.Status.NoSuccess;
                }
            }
            return statusRet;
        }

        /// <summary>
        /// Сбрасывает заданный буфер памяти в 0.
        /// </summary>
        /// <param name="s32MemId">Номер буфера памяти.</param>
        /// <returns><see cref="Defines.Status"/></returns>      
        public unsafe Defines.Status Clear(int s32MemId)
        {
            // Starts as NoSuccess, so a missing parent camera returns NoSuccess without touching
            // memory.
            Defines.Status statusRet = Defines.Status.NoSuccess;

            lock (m_LockObject)
            {
                if (m_CamParent != null)
                {
                    IntPtr memPtr;
                    statusRet = m_CamParent.m_MemoryManager.MemIDToPtr(s32MemId, out memPtr);
                    if (statusRet != Defines.Status.Success) return statusRet;

                    int x, y, n, s;
                    statusRet = Inquire(s32MemId, out x, out y, out n, out s);
                    if (statusRet != Defines.Status.Success) return statusRet;

                    // Uses the same rounded-up byte count as the obsolete CopyToArray. Example: 10
                    // bits per pixel on a 4 by 2 buffer gives 2 bytes per pixel, so 16 bytes are
                    // zeroed.
                    int bytes = x * y * ((n + 7) / 8);
                    // Writes start at the registered pointer and run contiguously; the buffer's
                    // own reported size, not a color mode, sets the length.
                    byte* p = (byte*)memPtr.ToPointer();
                    for (int i = 0; i < bytes; i++)
                    {
                        *(p++) = 0;
                    }
                }

            }
            return statusRet;
        }

        /// <summary>
        /// Сбрасывает заданный буфер памяти в 0.
        /// </summary>
        /// <param name="s32MemId">Номер буфера памяти.</param>
        /// <param name="colorMode">Формат цвета буфера памяти.</param>
        /// <returns><see cref="Defines.Status"/></returns>
        [Obsolete("Use Clear(s32memId) instead")]
        public Defines.Status Clear(Int32 s32MemId, Defines.ColorMode colorMode)
        {
            // Fills with 0 through the color-mode-aware overload, so the mode decides the element
            // width, unlike Clear(int), which uses the bit depth.
            return Clear(s32MemId, colorMode, 0);
        }

        /// <summary>
        /// Сбрасывает заданный буфер памяти в заданное значением.
        /// </summary>
        /// <param name="s32MemId">Номер буфера памяти.</param>
        /// <param name="colorMode">Формат цвета буфера памяти.</param>
        /// <param name="value">Значение, которым заполняется буфер памяти.</param>
        /// <returns><see cref="Defines.Status"/></returns>      
        public unsafe Defines.Status Clear(Int32 s32MemId, Defines.ColorMode colorMode, int value)
        {
            Defines.Status statusRet = Defines.Status.Success;

            lock (m_LockObject)
            {
                if (m_CamParent != null)
                {
                    IntPtr memPtr;
                    statusRet = m_CamParent.m_MemoryManager.MemIDToPtr(s32MemId, out memPtr);
                    if (statusRet != Defines.Status.Success) return statusRet;

                    int x, y, n, s;
                    // The Inquire status is not checked. A failed query leaves x and y at 0, so
                    // nothing is written and Success is returned.
                    Inquire(s32MemId, out x, out y, out n, out s);
                    UInt16* p = null;
                    Int32* p32 = null;
                    Byte* pb = null;
                    // Same 0x4000 bit masking as in CopyToArray, so both methods pick the same
                    // case for a given mode.
                    Defines.ColorMode cm = colorMode & (Defines.ColorMode)(~0x4000);
                    switch (cm)
                    {
                        case Defines.ColorMode.Mono8:
                        case Defines.ColorMode.SensorRaw8:
                            {
                                int pixels = (x * y);
                                pb = (byte*)memPtr.ToPointer();
                                // value is truncated to its low byte. Example: 300 writes 44 into
                                // every byte.
                                for (int i = 0; i < pixels; i++)
                                {
                                    *(pb++) = (byte)value;
                                }
                                break;
                            }
                        case Defines.ColorMode.Mono10:
                        case Defines.ColorMode.SensorRaw10:
                        case Defines.ColorMode.Mono12:
                        case Defines.ColorMode.SensorRaw12:
                        case Defines.ColorMode.Mono16:
                        case Defines.ColorMode.SensorRaw16:
                            {
                                int pixels = (x * y);
                                p = (UInt16*)memPtr.ToPointer();
                                // Each pixel gets the low 16 bits of value.
                                for (int i = 0; i < pixels; i++)
                                {
                                    *(p++) = (UInt16)value;
                                }
                                break;
                            }
                        case Defines.ColorMode.RGB8Packed:
                        case Defines.ColorMode.BGR8Packed:
                        case Defines.ColorMode.RGB8Planar:
                            {
                                int pixels = (x * y) * 3;
                                pb = (byte*)memPtr.ToPointer();
                                // Every byte of every pixel gets the same value, so a nonzero
                                // value gives a grey level, not a chosen color.
                                for (int i = 0; i < pixels; i++)
                                {
                                    *(pb++) = (byte)value;
                                }
                                break;
                            }
                        case Defines.ColorMode.RGBA8Packed:
                        case Defines.ColorMode.BGRA8Packed:
                        case Defines.ColorMode.RGBY8Packed:
                        case Defines.ColorMode.BGRY8Packed:
                            {
                                int pixels = (x * y) * 4;
                                pb = (byte*)memPtr.ToPointer();
                                for (int i = 0; i < pixels; i++)
                                {
                                    *(pb++) = (byte)value;
                                }
                                break;
                            }
                        case Defines.ColorMode.BGR5Packed:
                            {
                                int pixels = (x * y);
                                p = (UInt16*)memPtr.ToPointer();
                                // Writes value's low 5 bits into each of the three 5-bit fields of
                                // every 16-bit pixel. Example: value 3 gives 3 | (3 << 5) | (3 <<
                                // 10) = 3171.
                                for (int i = 0; i < pixels; i++)
                                {
                                    *p = (byte)(value & 0x1f);
                                    *p |= (UInt16)((value & 0x1f) << 5);
                                    *p |= (UInt16)((value & 0x1f) << 10);
                                    p++;
                                }
                                break;
                            }
                        case Defines.ColorMode.BGR565Packed:
                            {
                                int pixels = (x * y);
                                p = (UInt16*)memPtr.ToPointer();
                                // The middle field is masked to 6 bits and the top field starts at
                                // bit 11. Example: value 3 gives 3 | 96 | 6144 = 6243.
                                for (int i = 0; i < pixels; i++)
                                {
                                    *p = (byte)(value & 0x1f);
                                    *p |= (UInt16)((value & 0x3f) << 5);
                                    *p |= (UInt16)((value & 0x1f) << 11);
                                    p++;
                                }
                                break;
                            }
                        case Defines.ColorMode.RGBA12Unpacked:
                        case Defines.ColorMode.BGRA12Unpacked:
                            {
                                int pixels = (x * y) * 4;
                                p = (UInt16*)memPtr.ToPointer();
                                // Four 16-bit values per pixel are set to the low 16 bits of
                                // value.
                                for (int i = 0; i < pixels; i++)
                                {
                                    *(p++) = (UInt16)value;
                                }
                                break;
                            }
                        case Defines.ColorMode.RGB10Unpacked:
                        case Defines.ColorMode.BGR10Unpacked:
                        case Defines.ColorMode.RGB12Unpacked:
                        case Defines.ColorMode.BGR12Unpacked:
                            {
                                int pixels = (x * y) * 3;
                                p = (UInt16*)memPtr.ToPointer();
                                // Three 16-bit values per pixel are set to the low 16 bits of
                                // value.
                                for (int i = 0; i < pixels; i++)
                                {
                                    *(p++) = (UInt16)value;
                                }
                                break;
                            }
                        case Defines.ColorMode.RGB10Packed:
                        case Defines.ColorMode.BGR10Packed:
                            {
                                int pixels = (x * y);
                                p32 = (Int32*)memPtr.ToPointer();
                                // One 32-bit word per pixel gets value's low 10 bits in each of
                                // the fields at bits 0, 10 and 20. Example: value 1 gives
                                // 0x100401.
                                for (int i = 0; i < pixels; i++)
                                {
                                    *p32 = (value & 0x3ff);
                                    *p32 |= (value & 0x3ff) << 10;
                                    *p32 |= (value & 0x3ff) << 20;
                                    p32++;
                                }
                                break;
                            }
                        case Defines.ColorMode.CBYCRYPacked:
                        case Defines.ColorMode.UYVYPacked:
                        case Defines.ColorMode.UYVYMonoPacked:
                        case Defines.ColorMode.UYVYBayerPacked:
                            {
                                int pixels = (x * y) * 2;
                                pb = (byte*)memPtr.ToPointer();
                                // Two bytes per pixel get value's low byte, with no separation of
                                // the luma and chroma bytes.
                                for (int i = 0; i < pixels; i++)
                                {
                                    *(pb++) = (byte)value;
                                }
                                break;
                            }
                        // Unlisted modes return NOT_SUPPORTED and leave the memory untouched.
                        default:
                            statusRet = Defines.Status.NOT_SUPPORTED;
                            break;
                    }
                }
                else
                {
                    statusRet = Defines.Status.NoSuccess;
                }
            }
            return statusRet;
        }

        /// <summary>
        /// Выделяет память для хранения изображения  на основании текущих настроек.
        /// </summary>
        /// <param name="s32MemId">Идентификатор буфера памяти.</param>
        /// <param name="bSetAsActiveMem">Флаг установки этой области памяти как активной.</param>
        /// <returns><see cref="Defines.Status"/></returns>        
        public Defines.Status Allocate(out Int32 s32MemId, bool bSetAsActiveMem)
        {
            Defines.Status statusRet = Defines.Status.Success;
            s32MemId = 0;

            // Builds the buffer from the camera's current settings, so the parent camera is
            // required; without one the ID stays 0 and NoSuccess is returned.
            if (m_CamParent != null)
            {
                bool bAbsX, bAbsY;
                // Both absolute-position flags are read first; each failure returns at once with
                // ID 0 and nothing allocated.
                statusRet = m_CamParent.Size.AOI.GetAbsX(out bAbsX);
                if (statusRet != Defines.Status.Success) return statusRet;
                statusRet = m_CamParent.Size.AOI.GetAbsY(out bAbsY);
                if (statusRet != Defines.Status.Success) return statusRet;

                Rectangle rectAOI;
                int s32ColorDepth;
                if (bAbsX || bAbsY) // Will AOI be changed at subsampling, binning, scaling? 
                {
                    Types.SensorInfo sensorInfo;
                    statusRet = m_CamParent.Information.GetSensorInfo(out sensorInfo);
                    if (statusRet != Defines.Status.Success) return statusRet;
                    // Uses the sensor's full maximum size, so the buffer can hold any image the
                    // AOI might produce when the AOI position is absolute.
                    rectAOI = new Rectangle(0, 0, sensorInfo.MaxSize.Width, sensorInfo.MaxSize.Height);
                }
                else
                {
                    // Otherwise the buffer matches the current AOI exactly, and only its width and
                    // height are used; its position is ignored.
                    statusRet = m_CamParent.Size.AOI.Get(out rectAOI);
                    if (statusRet != Defines.Status.Success) return statusRet;
                }

                s32ColorDepth = 0;
                // Reads the bit depth from the camera's PixelFormat member, not from a newly built
                // PixelFormat object as Allocate(width, height) does.
                statusRet = m_CamParent.PixelFormat.GetBitsPerPixel(out s32ColorDepth);
                if (statusRet != Defines.Status.Success) return statusRet;

                // On failure the status returns at once; s32MemId then keeps whatever the core
                // overload wrote into it.
                statusRet = Allocate(rectAOI.Width, rectAOI.Height, s32ColorDepth, out s32MemId);
                if (statusRet != Defines.Status.Success) return statusRet;

                if (bSetAsActiveMem == true)
                {
                    statusRet = SetActive(s32MemId);
                    if (statusRet != Defines.Status.Success)
                    {
                        // A buffer that cannot be made active is freed again. Free's own status is
                        // not used: the caller gets SetActive's status, while s32MemId still holds
                        // the number of the freed buffer.
                        Free(s32MemId);
                    }
                }
            }
            else
            {
                statusRet = Defines.Status.NoSuccess;
            }
            return statusRet;
        }

        /// <summary>
        /// Выделяет память для хранения изображения  на основании текущих настроек.
        /// </summary>
        /// <returns><see cref="Defines.Status"/></returns>        
        public Defines.Status Allocate()
        {
            Int32 s32MemId = 0;
            // Allocates from the current settings and always makes the new buffer active; the ID
            // is not returned.
            return Allocate(out s32MemId, true);
        }

        /// <summary>
        /// Выделяет память для хранения изображения  на основании текущих настроек.
        /// </summary>
        /// <param name="bActive">Флаг установки выделенного объёма памяти как активного.</param>
        /// <returns><see cref="Defines.Status"/></returns>        
        public Defines.Status Allocate(bool bActive)
        {
            Int32 s32MemId = 0;
            // Same as Allocate(), with the activation left to the caller's flag.
            return Allocate(out s32MemId, bActive);
        }
        #endregion

        #region Lock/Unlock

        /// <summary>
        /// Блокирует определённый буфер памяти.
        /// </summary>
        /// <param name="s32MemID">Идентификатор буфера памяти, который нужно заблокировать.</param>
        /// <returns><see cref="Defines.Status"/></returns>
        public Defines.Status Lock(Int32 s32MemID)
        {
            Defines.Status statusRet = Defines.Status.Success;

            IntPtr memPtr;
            // No lock is taken here. An unknown ID returns the manager's status before any native
            // call.
            statusRet = m_CamParent.m_MemoryManager.MemIDToPtr(s32MemID, out memPtr);
            if (statusRet == Defines.Status.Success)
            {
                // Uses the ApiWrapper overload that sends -1 in place of a sequence number, so the
                // pointer is the only buffer identifier this call supplies.
                statusRet = (Defines.Status)ApiWrapper.LockMem(m_CameraHandle, memPtr);
                if (statusRet == Defines.Status.Success)
                {
                    // The manager records the lock only after the driver accepted it, so GetLocked
                    // reports true only for buffers the driver actually locked.
                    statusRet = m_CamParent.m_MemoryManager.LockMemoryID(s32MemID);
                }
            }
            return statusRet;
        }

        /// <summary>
        /// Разблокирует определённый буфер памяти.
        /// </summary>
        /// <param name="s32MemID">Идентификатор буфера памяти, который нужно разблокировать.</param>
        /// <returns><see cref="Defines.Status"/></returns>
        public Defines.Status Unlock(Int32 s32MemID)
        {
            Defines.Status statusRet = Defines.Status.Success;
            IntPtr memPtr;
            statusRet = m_CamParent.m_MemoryManager.MemIDToPtr(s32MemID, out memPtr);
            if (statusRet == Defines.Status.Success)
            {
                // Mirror of Lock: the driver is asked first, and the manager clears its flag only
                // if the driver agreed.
                statusRet = (Defines.Status)ApiWrapper.UnlockMem(m_CameraHandle, memPtr);
                if (statusRet == Defines.Status.Success)
                {
                    statusRet = m_CamParent.m_MemoryManager.UnlockMemoryID(s32MemID);
                }
            }
            return statusRet;
        }

        /// <summary>
        /// Получает состояние блокировки указанного буфера памяти. 
        /// </summary>
        /// <param name="s32MemID">Идентификатор буфера памяти.</param>
        /// <param name="bLocked">(Out) Возвращаемое состояние блокировки: True - заблокирована; False - незаблокирована.</param>
        /// <returns><see cref="Defines.Status"/></returns>
        public Defines.Status GetLocked(Int32 s32MemID, out bool bLocked)
        {
            // Answers from the manager's records only, without asking the driver, so it reflects
            // only locks made through Lock and Unlock here.
            return m_CamParent.m_MemoryManager.IsMemoryLocked(s32MemID, out bLocked);
        }
        #endregion


        #region APIWrapper

        /// <summary>
        /// Native bindings, each declared twice with the same entry point, once against the 64-bit
        /// library and once against the 32-bit one. Each public method checks IntPtr.Size == 8 at
        /// call time and forwards to the matching import, so the same assembly runs in either
        /// process bitness.
        /// </summary>
        private class ApiWrapper
        {
            #region AllocSetEtc

            /// <summary>
            /// Cdecl matches the exported C functions; a wrong calling convention would leave the
            /// stack unbalanced after each call.
            /// </summary>
            [DllImport("ueye_api_64", EntryPoint = "is_SetAllocatedImageMem", CallingConvention = CallingConvention.Cdecl)]
            private static extern unsafe Int32 SetAllocatedImageMem_64(Int32 s32Cam, Int32 s32Width, Int32 s32Height, Int32 s32BitsPerPixel, byte* ppMemBuffer, int* pMemID);

            [DllImport("ueye_api", EntryPoint = "is_SetAllocatedImageMem", CallingConvention = CallingConvention.Cdecl)]
            private static extern unsafe Int32 SetAllocatedImageMem_32(Int32 s32Cam, Int32 s32Width, Int32 s32Height, Int32 s32BitsPerPixel, byte* ppMemBuffer, int* pMemID);

            /// <summary>
            /// Takes a byte** so the driver can write back the address of the buffer it allocated,
            /// together with the new ID through pMemID.
            /// </summary>
            [DllImport("ueye_api_64", EntryPoint = "is_AllocImageMem", CallingConvention = CallingConvention.Cdecl)]
            private static extern unsafe Int32 AllocImageMem_64(Int32 s32Cam, Int32 s32Width, Int32 s32Height, Int32 s32BitsPerPixel, byte** ppMemBuffer, int* pMemID);

            [DllImport("ueye_api", EntryPoint = "is_AllocImageMem", CallingConvention = CallingConvention.Cdecl)]
            private static extern unsafe Int32 AllocImageMem_32(Int32 s32Cam, Int32 s32Width, Int32 s32Height, Int32 s32BitsPerPixel, byte** ppMemBuffer, int* pMemID);

            [DllImport("ueye_api_64", EntryPoint = "is_FreeImageMem", CallingConvention = CallingConvention.Cdecl)]
            private static extern unsafe Int32 FreeImageMem_64(int s32Cam, byte* pMemBuffer, int s32MemID);

            [DllImport("ueye_api", EntryPoint = "is_FreeImageMem", CallingConvention = CallingConvention.Cdecl)]
            private static extern unsafe Int32 FreeImageMem_32(int s32Cam, byte* pMemBuffer, int s32MemID);
            
            [DllImport("ueye_api_64", EntryPoint = "is_SetImageMem", CallingConvention = CallingConvention.Cdecl)]
            private static extern unsafe Int32 SetImageMem_64(int s32Cam, byte* pMemBuffer, int s32MemID);

            [DllImport("ueye_api", EntryPoint = "is_SetImageMem", CallingConvention = CallingConvention.Cdecl)]
            private static extern unsafe Int32 SetImageMem_32(int s32Cam, byte* pMemBuffer, int s32MemID);

            [DllImport("ueye_api_64", EntryPoint = "is_InquireImageMem", CallingConvention = CallingConvention.Cdecl)]
            private static extern unsafe Int32 InquireImageMem_64(int s32Cam, byte* pMemBuffer, Int32 s32MemID, Int32* ps32X, Int32* ps32Y, Int32* ps32Bpp, Int32* ps32Pitch);

            [DllImport("ueye_api", EntryPoint = "is_InquireImageMem", CallingConvention = CallingConvention.Cdecl)]
            private static extern unsafe Int32 InquireImageMem_32(int s32Cam, byte* pMemBuffer, Int32 s32MemID, Int32* ps32X, Int32* ps32Y, Int32* ps32Bpp, Int32* ps32Pitch);
            
            [DllImport("ueye_api_64", EntryPoint = "is_GetActiveImageMem", CallingConvention = CallingConvention.Cdecl)]
            private static extern unsafe Int32 GetActiveImageMem_64(int s32Cam, byte** ppMemBuffer, int* ps32MemID);

            [DllImport("ueye_api", EntryPoint = "is_GetActiveImageMem", CallingConvention = CallingConvention.Cdecl)]
            private static extern unsafe Int32 GetActiveImageMem_32(int s32Cam, byte** ppMemBuffer, int* ps32MemID);
            
            [DllImport("ueye_api_64", EntryPoint = "is_GetImageMem", CallingConvention = CallingConvention.Cdecl)]
            private static extern unsafe Int32 GetImageMem_64(int s32Cam, byte** ppMemBuffer);
            
            [DllImport("ueye_api", EntryPoint = "is_GetImageMem", CallingConvention = CallingConvention.Cdecl)]
            private static extern unsafe Int32 GetImageMem_32(int s32Cam, byte** ppMemBuffer);
            
            [DllImport("ueye_api_64", EntryPoint = "is_CopyImageMem", CallingConvention = CallingConvention.Cdecl)]
            private static extern unsafe Int32 CopyImageMem_64(int s32Cam, byte* pMemSrc, int s32MemID, byte* pMemDst);

            [DllImport("ueye_api", EntryPoint = "is_CopyImageMem", CallingConvention = CallingConvention.Cdecl)]
            private static extern unsafe Int32 CopyImageMem_32(int s32Cam, byte* pMemSrc, int s32MemID, byte* pMemDst);

            [DllImport("ueye_api_64", EntryPoint = "is_CopyImageMemLines", CallingConvention = CallingConvention.Cdecl)]
            private static extern unsafe Int32 CopyImageLines_64(int s32Cam, byte* pMemSrc, int s32MemID, Int32 s32Lines, byte* pMemDst);

            [DllImport("ueye_api", EntryPoint = "is_CopyImageMemLines", CallingConvention = CallingConvention.Cdecl)]
            private static extern unsafe Int32 CopyImageLines_32(int s32Cam, byte* pMemSrc, int s32MemID, Int32 s32Lines, byte* pMemDst);

            public static unsafe Int32 SetAllocatedImageMem(Int32 s32Cam, Int32 s32Width, Int32 s32Height, Int32 s32BitsPerPixel, byte* pMemBuffer, int* pMemID)
            {
                Int32 retVal = 0;
                // IntPtr.Size is 8 only in a 64-bit process, so the choice follows the running
                // process and not the operating system.
                if (IntPtr.Size == 8)
                {
                    retVal = SetAllocatedImageMem_64(s32Cam, s32Width, s32Height, s32BitsPerPixel, pMemBuffer, pMemID);
                }
                else
                {
                    retVal = SetAllocatedImageMem_32(s32Cam, s32Width, s32Height, s32BitsPerPixel, pMemBuffer, pMemID);
                }
                return retVal;
            }

            public static unsafe Int32 AllocImageMem(Int32 s32Cam, Int32 s32Width, Int32 s32Height, Int32 s32BitsPerPixel, byte** ppMemBuffer, int* pMemID)
            {
                Int32 retVal = 0;
                if (IntPtr.Size == 8)
                {
                    retVal = AllocImageMem_64(s32Cam, s32Width, s32Height, s32BitsPerPixel, ppMemBuffer, pMemID);
                }
                else
                {
                    retVal = AllocImageMem_32(s32Cam, s32Width, s32Height, s32BitsPerPixel, ppMemBuffer, pMemID);
                }
                return retVal;
            }
            public static unsafe Int32 FreeImageMem(Int32 s32Cam, byte* pMemBuffer, int s32MemID)
            {
                Int32 retVal = 0;
                if (IntPtr.Size == 8)
                {
                    retVal = FreeImageMem_64(s32Cam, pMemBuffer, s32MemID);
                }
                else
                {
                    retVal = FreeImageMem_32(s32Cam, pMemBuffer, s32MemID);
                }
                return retVal;
            }
            public static unsafe Int32 SetImageMem(int s32Cam, byte* pMemBuffer, int s32MemID)
            {
                Int32 retVal = 0;
                if (IntPtr.Size == 8)
                {
                    retVal = SetImageMem_64(s32Cam, pMemBuffer, s32MemID);
                }
                else
                {
                    retVal = SetImageMem_32(s32Cam, pMemBuffer, s32MemID);
                }
                return retVal;
            }
            public static unsafe Int32 InquireImageMem(int s32Cam, byte* pMemBuffer, Int32 s32MemID, out Int32 s32X, out Int32 s32Y, out Int32 s32Bpp, out Int32 s32Pitch)
            {
                Int32 retVal = 0;
                if (IntPtr.Size == 8)
                {

                    // The out parameters may refer to movable managed memory, so each is pinned
                    // with fixed before its address goes to native code. The pins last only for
                    // the duration of the call.
                    fixed (Int32* pX = &s32X)
                    {
                        fixed (Int32* pY = &s32Y)
                        {
                            fixed (Int32* pBpp = &s32Bpp)
                            {
                                fixed (Int32* pPitch = &s32Pitch)
                                {
                                    retVal = InquireImageMem_64(s32Cam, pMemBuffer, s32MemID, pX, pY, pBpp, pPitch);
                                }
                            }
                        }
                    }
                }
                else
                {
                    fixed (Int32* pX = &s32X)
                    {
                        fixed (Int32* pY = &s32Y)
                        {
                            fixed (Int32* pBpp = &s32Bpp)
                            {
                                fixed (Int32* pPitch = &s32Pitch)
                                {
                                    retVal = InquireImageMem_32(s32Cam, pMemBuffer, s32MemID, pX, pY, pBpp, pPitch);
                                }
                            }
                        }
                    }
                }
                return retVal;
            }

            public static unsafe Int32 GetActiveImageMem(int s32Cam, out IntPtr ptrMem, out Int32 s32MemID)
            {
                Int32 retVal = 0;
                // The driver writes the active buffer's address into this local, whose address can
                // be taken without fixed because it lives on the stack.
                byte* pptr = null;
                ptrMem = new IntPtr();
                s32MemID = 0;
                if (IntPtr.Size == 8)
                {
                    // The out ID is pinned while its address is passed; it was set to 0
                    // beforehand, so it holds 0 unless the driver writes to it.
                    fixed (Int32* p = &s32MemID)
                    {
                        retVal = GetActiveImageMem_64(s32Cam, &pptr, p);
                    }
                }
                else
                {
                    fixed (Int32* p = &s32MemID)
                    {
                        retVal = GetActiveImageMem_32(s32Cam, &pptr, p);
                    }
                }
                // The pointer is copied out only on a zero return; on failure ptrMem stays
                // IntPtr.Zero, which is what new IntPtr() holds.
                if (retVal == 0)
                {
                    ptrMem = new IntPtr(pptr);
                }
                return retVal;
            }
            public static unsafe Int32 GetImageMem(int s32Cam, out IntPtr ptrMem)
            {
                Int32 retVal = 0;
                byte* pptr = null;
                // ptrMem starts as IntPtr.Zero and is replaced only when the driver returns 0.
                ptrMem = new IntPtr();
                if (IntPtr.Size == 8)
                {
                    retVal = GetImageMem_64(s32Cam, &pptr);
                }
                else
                {
                    retVal = GetImageMem_32(s32Cam, &pptr);
                }
                if (retVal == 0)
                {
                    ptrMem = new IntPtr(pptr);
                }
                return retVal;
            }
            public static unsafe Int32 CopyImageMem(int s32Cam, IntPtr ptrSrc, int memIdSrc, IntPtr ptrDst)
            {
                Int32 retVal = 0;
                if (IntPtr.Size == 8)
                {
                    // Converts the managed IntPtr values to raw byte pointers; the memory must
                    // stay valid for the length of the copy.
                    retVal = CopyImageMem_64(s32Cam, (byte*)ptrSrc.ToPointer(), memIdSrc, (byte*)ptrDst.ToPointer());
                }
                else
                {
                    retVal = CopyImageMem_32(s32Cam, (byte*)ptrSrc.ToPointer(), memIdSrc, (byte*)ptrDst.ToPointer());
                }
                return retVal;
            }
            public static unsafe Int32 CopyImageLines(int s32Cam, IntPtr ptrSrc, int s32MemID, Int32 s32Lines, IntPtr ptrDst)
            {
                Int32 retVal = 0;
                if (IntPtr.Size == 8)
                {
                    retVal = CopyImageLines_64(s32Cam, (byte*)ptrSrc.ToPointer(), s32MemID, s32Lines, (byte*)ptrDst.ToPointer());
                }
                else
                {
                    retVal = CopyImageLines_32(s32Cam, (byte*)ptrSrc.ToPointer(), s32MemID, s32Lines, (byte*)ptrDst.ToPointer());
                }
                return retVal;
            }

            #endregion

            #region Lock/Unlock

            /// <summary>
            /// Locking and unlocking go to the sequence-buffer entry points of the native library.
            /// </summary>
            [DllImport("ueye_api_64", EntryPoint = "is_LockSeqBuf", CallingConvention = CallingConvention.Cdecl)]
            private static extern unsafe Int32 LockMem_64(int s32Cam, Int32 s32NumID, byte* pMemBuffer);
           
            [DllImport("ueye_api", EntryPoint = "is_LockSeqBuf", CallingConvention = CallingConvention.Cdecl)]
            private static extern unsafe Int32 LockMem_32(int s32Cam, Int32 s32NumID, byte* pMemBuffer);

            [DllImport("ueye_api_64", EntryPoint = "is_UnlockSeqBuf", CallingConvention = CallingConvention.Cdecl)]
            private static extern unsafe Int32 UnlockMem_64(int s32Cam, Int32 s32NumID, byte* pMemBuffer);

            [DllImport("ueye_api", EntryPoint = "is_UnlockSeqBuf", CallingConvention = CallingConvention.Cdecl)]
            private static extern unsafe Int32 UnlockMem_32(int s32Cam, Int32 s32NumID, byte* pMemBuffer);
            
            /// <summary>
            /// Passes the caller's sequence number together with the pointer; Memory.Lock uses the
            /// pointer-only overload below.
            /// </summary>
            public static unsafe Int32 LockMem(int s32Cam, Int32 s32Num, IntPtr ptrMem)
            {
                Int32 retVal = 0;
                if (IntPtr.Size == 8)
                {
                    retVal = LockMem_64(s32Cam, s32Num, (byte*)ptrMem.ToPointer());
                }
                else
                {
                    retVal = LockMem_32(s32Cam, s32Num, (byte*)ptrMem.ToPointer());
                }
                return retVal;
            }
            public static unsafe Int32 LockMem(int s32Cam, IntPtr ptrMem)
            {
                Int32 retVal = 0;
                if (IntPtr.Size == 8)
                {
                    // Sends -1 as the sequence number, so only the pointer identifies the buffer
                    // in this call.
                    retVal = LockMem_64(s32Cam, -1, (byte*)ptrMem.ToPointer());
                }
                else
                {
                    retVal = LockMem_32(s32Cam, -1, (byte*)ptrMem.ToPointer());
                }
                return retVal;
            }
            public static unsafe Int32 UnlockMem(int s32Cam, Int32 s32Num, IntPtr ptrMem)
            {
                Int32 retVal = 0;
                if (IntPtr.Size == 8)
                {
                    byte* p64 = (byte*)ptrMem.ToPointer();
                    retVal = UnlockMem_64(s32Cam, s32Num, p64);
                }
                else
                {
                    byte* p32 = (byte*)ptrMem.ToPointer();
                    retVal = UnlockMem_32(s32Cam, s32Num, p32);
                }
                return retVal;
            }
            /// <summary>
            /// Mirror of the pointer-only LockMem: -1 for the number, with the pointer identifying
            /// the buffer.
            /// </summary>
            public static unsafe Int32 UnlockMem(int s32Cam, IntPtr ptrMem)
            {
                Int32 retVal = 0;
                if (IntPtr.Size == 8)
                {
                    byte* p64 = (byte*)ptrMem.ToPointer();
                    retVal = UnlockMem_64(s32Cam, -1, p64);
                }
                else
                {
                    byte* p32 = (byte*)ptrMem.ToPointer();
                    retVal = UnlockMem_32(s32Cam, -1, p32);
                }
                return retVal;
            }
            #endregion

            #region Types
            public class Types
            {
              
            }
            #endregion
        }
        #endregion
    }


  }
