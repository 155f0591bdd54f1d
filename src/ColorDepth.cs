/*
 * Reads the camera's current color depth and color mode through the native is_GetColorDepth call.
 * Get hands the camera handle to a private wrapper, which calls the 64-bit or 32-bit library
 * according to the process pointer size. The wrapper copies both native outputs into out
 * parameters, and Get converts the mode to the public enum.
 */
using System;
using System.Runtime.InteropServices;

namespace uEye
{
	/// <summary>
	/// Color depth class
	/// </summary>
    public class ColorDepth : IBaseSubCamera
	{
		/// <summary>
		/// Color depth constructor
		/// </summary>
		/// <param name="camParent">Reference to parent camera object</param>
        public ColorDepth(Camera camParent)
            : base(camParent)
        {

        }
        internal ColorDepth()
        {
        }

        /// <summary>
        /// Gets the color depth
        /// </summary>
        /// <param name="colorDepth">Color depth</param> 
        /// <param name="colorMode">Color mode</param> 
        /// <returns></returns>
        public Defines.Status Get(out int colorDepth, out Defines.ColorMode colorMode)
        {
            int pColMode = 0;
            // Reported as colorMode when the native call fails; it is replaced only on Success.
            colorMode = Defines.ColorMode.BGRA8Packed;

            // colorDepth is passed straight through, so it receives the native value even when the
            // status is not Success.
            int nRet = ApiWrapper.GetColorDepth(this.m_CameraHandle, out colorDepth, out pColMode);
            if (nRet == (int)Defines.Status.Success)
            {
                colorMode = (Defines.ColorMode)(pColMode);
            }

            return (Defines.Status)(nRet);
        }

        #region API Definition, Structures and Wrapper Class

        class ApiWrapper
        {
            #region Methods / Declaration

            [DllImport("ueye_api_64", CallingConvention = CallingConvention.Cdecl, EntryPoint="is_GetColorDepth")]
            unsafe static extern  int GetColorDepth_64(int s32CamHandle, int* s32Color, int* s32ColorMode);
            [DllImport("ueye_api", CallingConvention = CallingConvention.Cdecl, EntryPoint="is_GetColorDepth")]
            unsafe static extern  int GetColorDepth_32(int s32CamHandle, int* s32Color, int* s32ColorMode);

            unsafe public static int GetColorDepth(int s32CamHandle, out int s32Color, out int s32ColorMode)
            {
                int retVal = 0;
                int pS32Color;
                int pS32ColorMode;
                // Eight-byte pointers mean a 64-bit process, so the ueye_api_64 binding is called.
                bool isX64 = (IntPtr.Size == 8);       // determine if process is x64
                if (isX64)                             // Check the process (64bit or 32bit)
                {
                    retVal = GetColorDepth_64(s32CamHandle, &pS32Color, &pS32ColorMode);
                }
                else
                {
                    retVal = GetColorDepth_32(s32CamHandle, &pS32Color, &pS32ColorMode);
                }

                // Both values are copied whether or not retVal signals success; Get decides by the
                // status.
                s32Color = pS32Color;
                s32ColorMode = pS32ColorMode;

                return retVal;
            }

            #endregion

            #region Structures / Declaration

            // Types -----------------------------------------------------------------------
            #region Types of ApiWrapper

            public class Types
            {
            }
            #endregion Types of ApiWrapper

            #endregion 
        }

        #endregion API Definition, Structures and Wrapper Class       
    }
}
