using System;


using System.Linq;




namespace uEye

{
    /// <summary>
    /// Display sub-object of a camera: it holds the mode, position and auto-render settings and
    /// draws image memories into a window.
    /// </summary>
    public class Display : IBaseSubCamera

    {

        #region Fields



        /// <summary>

        /// Display mode of the ie_Device..

        /// </summary>

        private DisplayMode m_Mode;



        /// <summary>

        /// Display position and size of the ie_Device.

        /// </summary>

        private DisplayPosition m_Position;



        /// <summary>

        /// Display Mode and its callback when it should be called..

        /// </summary>

        private DisplayAutoRender _AutoRender;

        #endregion



        #region Internal

        /// <summary>

        /// Constructor

        /// </summary>

        /// <param name="camParent">uEye Camera instance</param>

        public Display(uEye.Camera camParent) : base(camParent)

        {



            m_Mode = new DisplayMode(camParent);

            m_Position = new DisplayPosition(camParent);

            _AutoRender = new DisplayAutoRender(camParent);

        }
        #endregion

        #region Internal method

        /// <summary>

        /// Internal constructor for internal usage from within the library

        /// </summary>

        internal Display() : base()

        {

            m_Mode = new DisplayMode();

            m_Position = new DisplayPosition();

            _AutoRender = new DisplayAutoRender();

        }



        #region Public property

        /// <summary>

        /// This method  returns Display mode of the ie_Device.

        /// </summary>

        public DisplayMode Mode

        {

            get { return m_Mode; }

            set { m_Mode = value; }

        }



        /// <summary>

        /// This method  returns Display position of the ie_Device.

        /// </summary>

        public DisplayPosition Position

        {

            get { return m_Position; }

            set { m_Position = value; }

        }



        /// <summary>

        /// This method  returns Display auto render of the ie_Device.

        /// </summary>

        public DisplayAutoRender AutoRender

        {

            get { return _AutoRender; }

            set { _AutoRender = value; }

        }

        #endregion



        #region Public method

        /// <summary>

        /// Renders the last captures image using a specific window handle and display mode

        /// </summary>

        /// <param name="memID">Memory ID to render</param>

        /// <param name="windowHandle">index handle</param>

        /// <param name="mode">display mode to appluy</param>

        /// <returns>Success: IS_SUCCESS, Error: IS_NO_SUCCESS</returns>

        public uEye.Defines.Status Render(Int32 memID, IntPtr windowHandle, Defines.DisplayRenderMode mode)

        {

            Defines.Status retVal = uEye.Defines.Status.Success;

            // The window handle is narrowed to 32 bits. A handle value above the Int32 range makes
            // ToInt32 throw an OverflowException in a 64-bit process.
            retVal = (uEye.Defines.Status)ApiWrapper.RenderBitmap(m_CameraHandle, memID, windowHandle.ToInt32(), (Int32)mode);

            return (retVal);

        }





        /// <summary>

        /// Renders the last captures image

        /// </summary>

        /// <returns>Success: IS_SUCCESS, Error: IS_NO_SUCCESS</returns>

        public uEye.Defines.Status Render()

        {

            int lastMemID;

            // The return codes of GetLast and Lock are not checked, so Render goes ahead with
            // whatever ID comes back.
            this.m_CamParent.Memory.GetLast(out lastMemID);

            // The memory is locked so the driver does not overwrite it while it is drawn, and it
            // is unlocked again after rendering.
            this.m_CamParent.Memory.Lock(lastMemID);



            uEye.Defines.DisplayRenderMode mode;

            this.m_CamParent.Display.AutoRender.GetMode(out mode);

            IntPtr windowHandle;

            this.m_CamParent.Display.AutoRender.GetWindow(out windowHandle);



            // The render status is discarded; this overload always returns Success.
            this.m_CamParent.Display.Render(lastMemID, windowHandle, mode);

            this.m_CamParent.Memory.Unlock(lastMemID);

            return Defines.Status.Success;



        }



        /// <summary>

        /// Renders the last captures image using a specific memory ID and display mode

        /// </summary>

        /// <param name="memID">Memory ID to render</param>

        /// <returns>Success: IS_SUCCESS, Error: IS_NO_SUCCESS</returns>

        public uEye.Defines.Status Render(Int32 memID)

        {



            // The mode and the window come from the AutoRender settings, and the given memory is
            // drawn without locking it.
            uEye.Defines.DisplayRenderMode mode;

            this.m_CamParent.Display.AutoRender.GetMode(out mode);

            IntPtr windowHandle;

            this.m_CamParent.Display.AutoRender.GetWindow(out windowHandle);



            return this.m_CamParent.Display.Render(memID, windowHandle, mode);

        }



        /// <summary>

        /// Renders the last captures image using a specific memory ID and display mode

        /// </summary>

        /// <param name="memID">Memory ID to render</param>

        /// <param name="windowHandle">Handle to render in</param>

        /// <returns>Success: IS_SUCCESS, Error: IS_NO_SUCCESS</returns>

        public uEye.Defines.Status Render(Int32 memID, IntPtr windowHandle)

        {



            uEye.Defines.DisplayRenderMode mode;

            this.m_CamParent.Display.AutoRender.GetMode(out mode);



            return this.m_CamParent.Display.Render(memID, windowHandle, mode);

        }



        /// <summary>

        /// Renders the last captures image using a specific memory ID and display mode

        /// </summary>

        /// <param name="memID">Memory ID to render</param>

        /// <param name="mode">Render mode</param>

        /// <returns>Success: IS_SUCCESS, Error: IS_NO_SUCCESS</returns>

        public uEye.Defines.Status Render(Int32 memID, uEye.Defines.DisplayRenderMode mode)

        {

            IntPtr windowHandle;

            this.m_CamParent.Display.AutoRender.GetWindow(out windowHandle);

            return this.m_CamParent.Display.Render(memID, windowHandle, mode);

        }



        /// <summary>

        /// Renders the last captures image using a specific window handle and display mode

        /// </summary>

        /// <param name="windowHandle">Window handle</param>

        /// <param name="mode">display mode to appluy</param>

        /// <returns>Success: IS_SUCCESS, Error: IS_NO_SUCCESS</returns>

        public uEye.Defines.Status Render(IntPtr windowHandle, Defines.DisplayRenderMode mode)

        {

            int lastMemID;

            this.m_CamParent.Memory.GetLast(out lastMemID);

            this.m_CamParent.Memory.Lock(lastMemID);



            this.m_CamParent.Display.Render(lastMemID, windowHandle, mode);

            // Here the unlock status is returned, not the render status, so a render failure is
            // not reported.
            return this.m_CamParent.Memory.Unlock(lastMemID);

        }



        /// <summary>

        /// Renders the last captures image using a specific window handle

        /// </summary>

        /// <param name="windowHandle">Window handle</param>

        /// <returns>Success: IS_SUCCESS, Error: IS_NO_SUCCESS</returns>

        public uEye.Defines.Status Render(IntPtr windowHandle)

        {

            int lastMemID;

            this.m_CamParent.Memory.GetLast(out lastMemID);

            this.m_CamParent.Memory.Lock(lastMemID);



            uEye.Defines.DisplayRenderMode mode;

            this.m_CamParent.Display.AutoRender.GetMode(out mode);



            this.m_CamParent.Display.Render(lastMemID, windowHandle, mode);

            return this.m_CamParent.Memory.Unlock(lastMemID);

        }



        /// <summary>

        /// Renders the last captures image using a specific display mode

        /// </summary>

        /// <param name="mode">display mode to apply</param>

        /// <returns>Success: IS_SUCCESS, Error: IS_NO_SUCCESS</returns>

        public uEye.Defines.Status Render(uEye.Defines.DisplayRenderMode mode)

        {

            int lastMemID;

            this.m_CamParent.Memory.GetLast(out lastMemID);

            this.m_CamParent.Memory.Lock(lastMemID);

            IntPtr windowHandle;

            this.m_CamParent.Display.AutoRender.GetWindow(out windowHandle);







            // As in the parameterless overload, the render status is ignored and Success is always
            // returned.
            this.m_CamParent.Display.Render(lastMemID, windowHandle, mode);

            this.m_CamParent.Memory.Unlock(lastMemID);

            return Defines.Status.Success;

        }

        #endregion



        #endregion



        #region Internal wrapper method to get rid of the different OS API versions.

        /// <summary>
        /// Binds is_RenderBitmap from the 64-bit or the 32-bit native library. The window handle is
        /// declared as Int32 in both versions.
        /// </summary>
        private class ApiWrapper

        {

            /// <summary>

            /// Interface method declaration

            /// </summary>

            [System.Runtime.InteropServices.DllImport("ueye_api_64", EntryPoint = "is_RenderBitmap", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]

            private static extern int RenderBitmap_64(Int32 s32Cam, Int32 s32MemID, Int32 s32hWnd, Int32 s32Mode);



            /// <summary>

            /// Interface method declaration

            /// </summary>

            [System.Runtime.InteropServices.DllImport("ueye_api", EntryPoint = "is_RenderBitmap", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]

            private static extern int RenderBitmap_32(Int32 s32Cam, Int32 s32MemID, Int32 s32hWnd, Int32 s32Mode);



            /// <summary>

            /// Interface method call

            /// </summary>

            public static Int32 RenderBitmap( Int32 s32Cam, Int32 s32MemID, Int32 s32hWnd, Int32 s32Mode)

            {

                Int32 retVal = 0;



                // The native library is chosen by process bitness, 8-byte pointers meaning the
                // 64-bit library.
                if (System.IntPtr.Size == 8)

                {

                    retVal = RenderBitmap_64(s32Cam, s32MemID, s32hWnd, s32Mode);

                }

                else

                {

                    retVal = RenderBitmap_32(s32Cam, s32MemID, s32hWnd, s32Mode);

                }



                return retVal;

            }



            /// <summary>

            /// Helping class for structures

            /// </summary>

            public class Types

            {

            }

        }

        #endregion

    }



}
