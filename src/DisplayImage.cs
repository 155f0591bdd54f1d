using System;
using System.Linq;
using System.Runtime.InteropServices;

using uEye.Defines;

namespace uEye
{
    /// <summary>
    /// Represents a sub class of class <see cref="uEye.Camera"/> and provides
    /// pixel data of a camera.
    /// </summary>
    public class DisplayImage : IBaseSubCamera
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="camParent">Parent class object.</param>
        public DisplayImage(Camera camParent):base(camParent)
        {
        }

        /// <summary>
        /// Leaves the instance without a parent camera; m_CameraHandle then keeps whatever value
        /// the base class gives it.
        /// </summary>
        internal DisplayImage()
        {
        }

        #region API Wrapper
        /// <summary>
        /// Holds the native imports out of sight of callers; only RenderBitmap is reachable from
        /// outside this class.
        /// </summary>
        private class ApiWrapper
        {

            public class Types
            {
                public Types()
                {
                    
                }
            }

            // int is_RenderBitmap (HCAM hCam, INT nMemID, HWND hwnd, INT Mode)
            [DllImport("ueye_api_64.dll", EntryPoint = "is_RenderBitmap")]
            static private extern int RenderBitmap_64(int s32Cam, int s32MemID, int s32hWnd, int s32Mode);
            /// <summary>
            /// Both imports share the entry point is_RenderBitmap and differ only in the DLL file,
            /// so each DLL is loaded only when its branch first runs.
            /// </summary>
            [DllImport("ueye_api.dll", EntryPoint = "is_RenderBitmap", CallingConvention = CallingConvention.Cdecl)]
            static private extern int RenderBitmap_32(int s32Cam, int s32MemID, int s32hWnd, int s32Mode);
            /// <summary>
            /// Handles and the window are passed as 32-bit ints even in a 64-bit process, so a
            /// window handle is truncated to its low 32 bits.
            /// </summary>
            static public int RenderBitmap(int s32Cam, int s32MemID, int s32hWnd, int s32Mode)
            {            
                int ret = 0;
                
                // IntPtr.Size is 8 only in a 64-bit process, so this picks the native library
                // whose bitness matches the process; loading a DLL of the other bitness fails with
                // BadImageFormatException at the first call.
                if (IntPtr.Size == 8)
                {
                    ret = RenderBitmap_64(s32Cam, s32MemID, s32hWnd, s32Mode);
                }
                else
                {
                    ret = RenderBitmap_32(s32Cam, s32MemID, s32hWnd, s32Mode);               
                }
 
                return ret;            
            }
        }
        #endregion

        /// <summary>
        /// Set the IDs of the memory which are %displayed and up to which image the instance shall %display. 
        /// Then you can control the live loop and display images with the causes of <see cref="uEye.Camera.Acquisition.Freeze"/> 
        /// and <see cref="uEye.Camera.Acquisition.Capture"/>.
        /// Display works via DIB.
        /// </summary>
        /// <param name="s32MemID">ID from memory which shall be %displayed.</param>
        /// <param name="hWnd">Windows' handle or window ID. The sub function <see cref="uEye.InteropEx.GetHandle(System.Windows.Forms.PictureBox)"/> 
        /// can be used to determine the hWnd of a picture box.</param>
        /// <param name="s32Mode">Determines whether the image will be scaled.</param>
        /// <returns>
        /// <list type="bullet">
        ///  <item>SUCCESS : The IDs are set successfully and drawing is then "active".</item>
        ///  <item>NOT_CAM : Invalid uEye.Camera.interop.CameraHandle.</item>
        /// </list>
        /// </returns>
        /// <remarks>
        /// <para>
        /// Scaling varies depending on the setting and requires most of the CPU time when the graphics performance is weak.
        /// The more efficient way is to have the function activate the internal scaling. The preconditions for scaling are:
        /// The size of the camera image must be at least 40x40 pixels. The image must be in the bit depths 8, 15, 16, 24 or 32. 
        /// For other bit depths, scaling is carried out via the Windows function routine. The window size must be at 
        /// least 10x10 pixels, with the smallest window size in Windows being 96x54 pixels.
        /// Note,
        /// <list type="bullet">
        /// <item>Use scaling only for the preview mode, and never for acquiring or saving images.</item>
        /// <item>If the parameter 's32Mode' is larger 1, internal scaling is not used even when labeled by a 1.</item>
        /// <item>To ensure that multiple %displays function free of conflicts, they must all function in mode 'PHYSICAL_BUFFER'(value='2').</item>
        /// <item>In other modes, for example 'DIRECT' (value='1') and 'DIRECT2D' (value='32'), it's not necessary to call uEye.Camera.Memory.Allocate().</item>
        /// </list>
        /// </para>
        /// </remarks>
        [Obsolete]
        public Status Set(int s32MemID, int hWnd, int s32Mode)
        {
            int ret = 0;

            // The native return code is passed through unchanged; no exception is thrown on
            // failure, so callers must check the returned Status.
            ret = ApiWrapper.RenderBitmap(m_CameraHandle, s32MemID, hWnd, s32Mode);            

            // Codes with no matching Status member still cast without error and keep their numeric
            // value.
            return (Status)ret;
        }

        [Obsolete]
        public Status Set(int s32MemID, int hWnd, DisplayRenderMode mode)
        {
            int ret = 0;

            // The enum is cast to its integer value, so this overload reaches the same native call
            // as the int overload; an undefined enum value is passed through unchecked.
            ret = ApiWrapper.RenderBitmap(m_CameraHandle, s32MemID, hWnd, (int)mode);

            return (Status)ret;
        }

    }
}
