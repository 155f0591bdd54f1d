/*
 * Holds the LUT object's shared state and native bindings. These are the cached enable flag used
 * by the other LUT methods, a Preset sub-object created with it, and ApiWrapper. ApiWrapper
 * defines the LUT command and preset constants and routes each set or get call to the 32-bit or
 * 64-bit native library according to process bitness.
 */
using System;
using uEye.Defines;
using System.Runtime.InteropServices;

namespace uEye
{
    /// <summary>
    /// Object containing functions accessible by Camera.LUT
    /// </summary>
    public partial class LUT : IBaseSubCamera
    {
        /// <summary>
        /// The flag starts false and is changed only through SetEnable, so until that is called it
        /// reports disabled without consulting the camera.
        /// </summary>
        private bool m_bIsLutEnabled;
        private Preset m_Preset;

        /// <summary>
        /// Constructor for the LUT object, taking the parent Camera object as a parameter
        /// </summary>
        /// <param name="camParent"></param>
        public LUT(Camera camParent)
            : base(camParent)
        {
            // The Preset sub-object is built from the same parent camera passed to this LUT.
            m_Preset = new Preset(camParent);
        }        

        /// <summary>
        /// Constructor only called internally
        /// </summary>
        internal LUT()
        {
            // The internal constructor uses Preset's parameterless constructor, so the field is
            // set after either constructor; only the property setter can replace it later.
            m_Preset = new Preset();
        }

        /// <summary>
        /// A LUT profile
        /// </summary>
        public Preset Preset
        {
            get
            {
                return m_Preset;
            }
            // The setter stores whatever object it is given, including null, with no check.
            set
            {
                m_Preset = value;
            }
        }


        /// <summary>
        /// Entry point for library internal imports
        /// </summary>
        private class ApiWrapper
        {
            #region profile code to .NET/C#
            /*
             * definitions for:
             *     
             * is_SetCameraLUT
             * is_GetCameraLUT
             * 
             * z.B:
                #include <uEye.h>

                is_GetCameraLUT (hCam, IS_CAMERA_LUT_IDENTITY, IS_CAMERA_LUT_64, &dblRed, &dblGreen, &dblBlue);
             */

            /// <summary>
            /// [C++ to .NET C#] command
            /// </summary>
            public enum Command
            {
                /// <summary>
                /// The command values are distinct single bits; SetEnable and the value methods
                /// each send at most one of them as the mode argument.
                /// </summary>
                IS_ENABLE_CAMERA_LUT = 0x0001,
                IS_SET_CAMERA_LUT_VALUES = 0x0002,
                IS_ENABLE_RGB_GRAYSCALE = 0x0004,
                IS_GET_CAMERA_LUT_USER = 0x0008,
                IS_GET_CAMERA_LUT_COMPLETE = 0x0010,
                IS_GET_CAMERA_LUT_SUPPORTED_CHANNELS = 0x0020,
            }

            /// <summary>
            /// [C++ to .NET C#] preset
            /// </summary>
            public enum Preset
            {
                /// <summary>
                /// Inside ApiWrapper the name Preset refers to this enum, not to the Preset class
                /// exposed by the LUT.Preset property. Its values are single bits starting at
                /// 0x100, above every Command bit, so the two sets occupy separate bits.
                /// </summary>
                IS_CAMERA_LUT_IDENTITY = 0x00000100,
                IS_CAMERA_LUT_NEGATIV = 0x00000200,
                IS_CAMERA_LUT_GLOW1 = 0x00000400,
                IS_CAMERA_LUT_GLOW2 = 0x00000800,
                IS_CAMERA_LUT_ASTRO1 = 0x00001000,
                IS_CAMERA_LUT_RAINBOW1 = 0x00002000,
                IS_CAMERA_LUT_MAP1 = 0x00004000,
                IS_CAMERA_LUT_COLD_HOT = 0x00008000,
                IS_CAMERA_LUT_SEPIC = 0x00010000,
                IS_CAMERA_LUT_ONLY_RED = 0x00020000,
                IS_CAMERA_LUT_ONLY_GREEN = 0x00040000,
                IS_CAMERA_LUT_ONLY_BLUE = 0x00080000,
            }

            /// <summary>
            /// C data structures (C and C++ to .NET C# mapping)
            /// </summary>
            public class Types
            {
            }
            #endregion

            /// <summary>
            /// The 64-bit import names no calling convention and so uses the default, which on x64
            /// is the single native convention; the 32-bit import states Cdecl explicitly.
            /// </summary>
            [DllImport("ueye_api_64.dll", EntryPoint = "is_SetCameraLUT")]
            private unsafe static extern Int32 SetCameraLUT_64(Int32 s32CamHandle, UInt32 u32Mode, UInt32 u32Entries, double* f64Red, double* f64Green, double* f64Blue);
            [DllImport("ueye_api.dll", EntryPoint = "is_SetCameraLUT", CallingConvention = CallingConvention.Cdecl)]
            private unsafe static extern Int32 SetCameraLUT_32(Int32 s32CamHandle, UInt32 u32Mode, UInt32 u32Entries, double* f64Red, double* f64Green, double* f64Blue);
            public unsafe static Int32 SetCameraLUT(Int32 s32CamHandle, UInt32 u32Mode, UInt32 u32Entries, double* f64Red, double* f64Green, double* f64Blue)
            {
                Int32 iRet = 0;

                // IntPtr.Size is 8 in a 64-bit process, which selects the 64-bit library.
                // DllImport resolves a library on first call, so only the DLL matching the process
                // bitness has to be present.
                if (IntPtr.Size == 8)
                {
                    iRet = ApiWrapper.SetCameraLUT_64(s32CamHandle, u32Mode, u32Entries, f64Red, f64Green, f64Blue);
                }
                else
                {
                    iRet = ApiWrapper.SetCameraLUT_32(s32CamHandle, u32Mode, u32Entries, f64Red, f64Green, f64Blue);
                }

                return iRet;
            }

            [DllImport("ueye_api_64.dll", EntryPoint = "is_GetCameraLUT")]
            private unsafe static extern Int32 GetCameraLUT_64(Int32 s32CamHandle, UInt32 u32Mode, UInt32 u32Entries, double* f64Red, double* f64Green, double* f64Blue);
            [DllImport("ueye_api.dll", EntryPoint = "is_GetCameraLUT", CallingConvention = CallingConvention.Cdecl)]
            private unsafe static extern Int32 GetCameraLUT_32(Int32 s32CamHandle, UInt32 u32Mode, UInt32 u32Entries, double* f64Red, double* f64Green, double* f64Blue);
            /// <summary>
            /// This mirrors SetCameraLUT, with the same arguments and the same bitness switch; its
            /// callers pass buffers sized to u32Entries.
            /// </summary>
            public unsafe static Int32 GetCameraLUT(Int32 s32CamHandle, UInt32 u32Mode, UInt32 u32Entries, double* f64Red, double* f64Green, double* f64Blue)
            {
                Int32 iRet = 0;

                if (IntPtr.Size == 8)
                {
                    iRet = ApiWrapper.GetCameraLUT_64(s32CamHandle, u32Mode, u32Entries, f64Red, f64Green, f64Blue);
                }
                else
                {
                    iRet = ApiWrapper.GetCameraLUT_32(s32CamHandle, u32Mode, u32Entries, f64Red, f64Green, f64Blue);
                }

                return iRet;
            }
        }
    }
}
