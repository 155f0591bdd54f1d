/*
 * Reads and sets the camera's color converter for one color mode through the native
 * is_SetColorConverter and is_GetColorConverter functions. Set forwards both enum values as
 * integers and casts the native result to a status. Get, GetDefault and GetSupported each make the
 * same native query, which returns the current, default and supported modes together, and each
 * keeps one of the three. Each writes its result only when the call returns 0. The nested wrapper
 * picks the 64-bit or 32-bit library on every call from the pointer size, so one build runs in
 * either kind of process.
 */
using System;
using System.Runtime.InteropServices;

namespace uEye
{
    /// <summary>
    /// Color converter class
    /// </summary>
    public class ColorConverter : IBaseSubCamera
    {
        /// <summary>
        /// Colorconverter constructor
        /// </summary>
        /// <param name="camParent">Reference to pareten camera object</param>
        public ColorConverter(Camera camParent)
            : base(camParent)
        {

        }
        /// <summary>
        /// Builds an instance with no parent camera passed in; m_CameraHandle used by the calls
        /// below is inherited from the base class.
        /// </summary>
        internal ColorConverter()
        {
        }


        /// <summary>
        /// Set the color converter mode
        /// </summary>
        /// <param name="colorMode">Color mode (e.g. RGBA8Packed, YCbCr8Packed)</param>
        /// <param name="convertMode">Color converter mode</param>
        /// <returns>Status of the operation</returns>
        public Defines.Status Set(Defines.ColorMode colorMode,
                                  Defines.ColorConvertMode convertMode)
        {
            // The native return code is cast straight to a status with no mapping, so whatever
            // code the library returns reaches the caller unchanged.
            return (Defines.Status)ApiWrapper.SetColorConverter(this.m_CameraHandle, 
                                                                 (int)colorMode, 
                                                                 (int)convertMode);  
        }

        /// <summary>
        /// Get the current color converter
        /// </summary>
        /// <param name="colorMode">Color mode (e.g. RGBA8Packed, YCbCr8Packed)</param>
        /// <param name="convertMode">Color converter mode</param>
        /// <returns>Status of the operation</returns>
        public Defines.Status Get(Defines.ColorMode colorMode,
        									   out Defines.ColorConvertMode convertMode)
        {
            int s32CurMode = 0;
            int s32DefaultMode = 0;
            int s32SupportedMode = 0;
            // Preset so the out parameter holds None when the native query fails.
            convertMode = Defines.ColorConvertMode.None;

            // One native call fills current, default and supported together; only the current
            // value is used here.
            int retVal = ApiWrapper.GetColorConverter(this.m_CameraHandle, 
                                                       (int)colorMode,
                                                       out s32CurMode, 
                                                       out s32DefaultMode, 
                                                       out s32SupportedMode);
            // Zero from the native call counts as success; on any other code the preset None stays
            // in convertMode.
            if (retVal == 0)
            {
                convertMode = (Defines.ColorConvertMode)s32CurMode;
            }            
            return (Defines.Status)(retVal);            
        }
        
        /// <summary>
        /// Gets the default color converter
        /// </summary>
        /// <param name="colorMode">Color mode (e.g. RGBA8Packed, YCbCr8Packed)</param>
        /// <param name="convertMode">Color converter mode</param>
        /// <returns>Status of the operation</returns>
        public Defines.Status GetDefault(Defines.ColorMode colorMode,
        									           out Defines.ColorConvertMode convertMode)
        {
            int s32CurMode = 0;
            int s32DefaultMode = 0;
            int s32SupportedMode = 0;
            // Same preset as Get: None survives a failed query.
            convertMode = Defines.ColorConvertMode.None;

            // Same three-value query as Get; here only the default slot is kept and the other two
            // are discarded.
            int retVal = ApiWrapper.GetColorConverter(this.m_CameraHandle, 
                                                       (int)colorMode,
                                                       out s32CurMode, 
                                                       out s32DefaultMode, 
                                                       out s32SupportedMode);
            if (retVal == 0)
            {
                // The default mode is cast to the public enum as a plain integer.
                convertMode = (Defines.ColorConvertMode)s32DefaultMode;
            }            
            return (Defines.Status)(retVal);     
        }

		/// <summary>
		/// Gets the supported color converter
		/// </summary>
        /// <param name="colorMode">Color mode (e.g. RGBA8Packed, YCbCr8Packed)</param>
		/// <param name="convertMode">Color converter mode</param>
		/// <returns></returns>
        public Defines.Status GetSupported(Defines.ColorMode colorMode,
        									          out Defines.ColorConvertMode convertMode)
        {
            int s32CurMode = 0;
            int s32DefaultMode = 0;
            int s32SupportedMode = 0;
            // None is what the caller sees when the query fails.
            convertMode = Defines.ColorConvertMode.None;

            int retVal = ApiWrapper.GetColorConverter(this.m_CameraHandle, 
                                                       (int)colorMode,
                                                       out s32CurMode, 
                                                       out s32DefaultMode, 
                                                       out s32SupportedMode);
            if (retVal == 0)
            {
                // The mask ORs every CONVERT_MODE flag: 0x0|0x1|0x2|0x4|0x8|0x20|0x40|0x100 =
                // 0x16F, so bits 0x10 and 0x80 and all bits above 0x100 are cleared from the
                // supported value.
                int tempMask = (int)ApiWrapper.CONVERT_MODE.IS_CONV_MODE_NONE |
                                (int)ApiWrapper.CONVERT_MODE.IS_CONV_MODE_SOFTWARE |
                                (int)ApiWrapper.CONVERT_MODE.IS_CONV_MODE_SOFTWARE_3X3 |
                                (int)ApiWrapper.CONVERT_MODE.IS_CONV_MODE_SOFTWARE_5X5 |
                                (int)ApiWrapper.CONVERT_MODE.IS_CONV_MODE_HARDWARE_3X3 |
                                (int)ApiWrapper.CONVERT_MODE.IS_CONV_MODE_OPENCL_3X3 |
                                (int)ApiWrapper.CONVERT_MODE.IS_CONV_MODE_OPENCL_5X5 |
                                (int)ApiWrapper.CONVERT_MODE.IS_CONV_MODE_JPEG;
                // Example: a supported value of 0x9A (0x80|0x10|0x08|0x02) becomes 0x9A & 0x16F =
                // 0x0A, leaving hardware 3x3 and software 3x3 set.
                convertMode = (Defines.ColorConvertMode)(s32SupportedMode & tempMask);
            }            
            return (Defines.Status)(retVal);      
        }

        #region API Definition, Structures and Wrapper Class

        /// <summary>
        /// Private to ColorConverter; holds a pair of DLL bindings for each native function and a
        /// dispatcher that chooses between them.
        /// </summary>
        class ApiWrapper
        {
            #region Methods / Declaration

            /// <summary>
            /// Both imports bind the same entry point in differently named libraries; P/Invoke
            /// resolves a library on first call, so only the one the dispatcher actually calls has
            /// to be present.
            /// </summary>
            [DllImport("ueye_api_64", CallingConvention = CallingConvention.Cdecl, EntryPoint="is_SetColorConverter")]
            static extern  int SetColorConverter_64(int s32CamHandle, int s32ColorMode, int s32ConvertMode);
            [DllImport("ueye_api", CallingConvention = CallingConvention.Cdecl, EntryPoint="is_SetColorConverter")]
            static extern  int SetColorConverter_32(int s32CamHandle, int s32ColorMode, int s32ConvertMode);

            /// <summary>
            /// Set color converter
            /// </summary>
            /// <param name="s32CamHandle">Camera handle</param>
            /// <param name="s32ColorMode">Current color mode</param>
            /// <param name="s32ConvertMode">Convert mode</param>
            /// <returns>IS_SUCCESS, IS_INVALID_CAMERA_HANDLE, IS_NO_ACTIVE_IMG_MEM, IS_INVALID_COLOR_MODE, IS_INVALID_MODE</returns>
            public static int SetColorConverter(int s32CamHandle, int s32ColorMode, int s32ConvertMode)
            {
                int retVal = 0;
                // IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one.
                bool isX64 = (IntPtr.Size == 8);       // determine if process is x64
                if (isX64)                             // Check the process (64bit or 32bit)
                {
                    // The return code is passed back unchanged for the caller to cast to a status.
                    retVal = SetColorConverter_64(s32CamHandle, s32ColorMode, s32ConvertMode);
                }
                else
                {

                    retVal = SetColorConverter_32(s32CamHandle, s32ColorMode, s32ConvertMode);
                }

                return retVal;
            }

            [DllImport("ueye_api_64", CallingConvention = CallingConvention.Cdecl, EntryPoint="is_GetColorConverter")]
            unsafe static extern  int GetColorConverter_64(int s32CamHandle, int s32ColorMode, int* s32CurMode, int* s32DefaultMode, int* s32SupportedMode);
            [DllImport("ueye_api", CallingConvention = CallingConvention.Cdecl, EntryPoint="is_GetColorConverter")]
            unsafe static extern  int GetColorConverter_32(int s32CamHandle, int s32ColorMode, int* s32CurMode, int* s32DefaultMode, int* s32SupportedMode);

            /// <summary>
            /// Turns the three native int pointers into C# out parameters for the public getters.
            /// </summary>
            unsafe public static int GetColorConverter(int s32CamHandle, int s32ColorMode, out int s32CurMode, out int s32DefaultMode, out int s32SupportedMode)
            {
                int retVal = 0;
                // Taking the address of these stack locals needs no fixed block because locals do
                // not move; the & also counts as assigning them for the compiler.
                int pS32CurMode;
                int pS32DefaultMode;
                int pS32SupportedMode;
                bool isX64 = (IntPtr.Size == 8);       // determine if process is x64
                if (isX64)                             // Check the process (64bit or 32bit)
                {
                    retVal = GetColorConverter_64(s32CamHandle, s32ColorMode, &pS32CurMode, &pS32DefaultMode, &pS32SupportedMode);
                }
                else
                {
                    retVal = GetColorConverter_32(s32CamHandle, s32ColorMode, &pS32CurMode, &pS32DefaultMode, &pS32SupportedMode);
                }

                // Copied after the call whatever retVal is; the public getters read them only when
                // retVal is 0.
                s32CurMode = pS32CurMode;
                s32DefaultMode = pS32DefaultMode;
                s32SupportedMode = pS32SupportedMode;
                return retVal;
            }

            #endregion

            #region Structures / Declaration

            /// <summary>
            /// Convert mode
            /// </summary>
            public enum CONVERT_MODE
            {
                /// <summary>
                /// Single-bit flags, so a supported-modes value can combine several of them; bits
                /// 0x10 and 0x80 have no member here.
                /// </summary>
                IS_CONV_MODE_NONE =			0x00000000,
                IS_CONV_MODE_SOFTWARE =		0x00000001,
                IS_CONV_MODE_SOFTWARE_3X3 =	0x00000002,
                IS_CONV_MODE_SOFTWARE_5X5 =	0x00000004,	
                IS_CONV_MODE_HARDWARE_3X3 =	0x00000008,

                IS_CONV_MODE_OPENCL_3X3 =	0x00000020,	
                IS_CONV_MODE_OPENCL_5X5 =	0x00000040,	
                IS_CONV_MODE_JPEG =			0x00000100
            };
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
