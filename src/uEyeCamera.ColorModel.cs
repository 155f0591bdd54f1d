/*
 * Reads and writes a camera's RGB color model through the single native entry point
 * is_ColorTemperature. Each call passes a command code, a pointer to one uint and that uint's
 * size. The enum overloads cast to and from uint, and the int the native call returns is cast
 * straight to Defines.Status. The camera handle comes from the IBaseSubCamera base. ApiWrapper
 * picks the 64-bit or 32-bit library at each call from the process pointer size.
 */
using System;

using System.Runtime.InteropServices;


namespace uEye
{
    public class RGBColorModel : IBaseSubCamera
    {
        public RGBColorModel(Camera camParent) : base(camParent)
        {
        }

        internal RGBColorModel()
        {
        }

        /// <summary>
        /// Casts the enum to its underlying number and forwards to the uint overload, so no range
        /// check happens before the driver sees the value.
        /// </summary>
        public Defines.Status Set(Defines.ColorModelMode modelMode)
        {
            return Set((uint)modelMode);
        }

        /// <summary>
        /// u32Model is a by-value parameter living in this stack frame, so its address can be taken
        /// without fixed; Marshal.SizeOf of a uint gives 4 as the parameter size.
        /// </summary>
        unsafe public Defines.Status Set(uint u32Model)
        {
            int statusRet = 0;
            statusRet = ApiWrapper.ColorTemperature(m_CameraHandle, (uint)ApiWrapper.Command.COLOR_TEMPERATURE_CMD_SET_RGB_COLOR_MODEL, (void*)&u32Model, (uint)Marshal.SizeOf(u32Model));
            return (Defines.Status)statusRet;
        }


        /// <summary>
        /// u32Mode starts at 0, so if the driver leaves it untouched the mode reads as 0. The cast
        /// does not check that the number names a ColorModelMode member, and modelMode is assigned
        /// even when the status is a failure.
        /// </summary>
        public Defines.Status Get(out Defines.ColorModelMode modelMode)
        {
            Defines.Status statusRet = Defines.Status.Success;
            uint u32Mode = 0;

            statusRet = Get(out u32Mode);
            modelMode = (Defines.ColorModelMode)u32Mode;

            return statusRet;
        }


        /// <summary>
        /// An out parameter refers to the caller's storage, which may be on the heap, so it is
        /// pinned with fixed before its address goes to native code.
        /// </summary>
        unsafe public Defines.Status Get(out uint u32Model)
        {
            int statusRet = 0;
            fixed (uint* ptr = &u32Model)
            {
                statusRet = ApiWrapper.ColorTemperature(m_CameraHandle, (uint)ApiWrapper.Command.COLOR_TEMPERATURE_CMD_GET_RGB_COLOR_MODEL, ptr, (uint)Marshal.SizeOf(u32Model));
            }
            return (Defines.Status)statusRet;
        }

        /// <summary>
        /// Uses the supported-models command; the driver writes its answer into the caller's uint
        /// through the pinned pointer.
        /// </summary>
        unsafe public Defines.Status GetSupported(out uint u32Supported)
        {
            int statusRet = 0;
            fixed (uint* ptr = &u32Supported)
            {
                statusRet = ApiWrapper.ColorTemperature(m_CameraHandle, (uint)ApiWrapper.Command.COLOR_TEMPERATURE_CMD_GET_SUPPORTED_RGB_COLOR_MODELS, ptr, (uint)Marshal.SizeOf(u32Supported));
            }
            return (Defines.Status)statusRet;
        }

        /// <summary>
        /// The whole uint is cast to one ColorModelMode. If the result combines several of the
        /// single-bit values listed in RGBModel, for example 1 | 2 = 3, the cast yields that
        /// combined number rather than a named member.
        /// </summary>
        public Defines.Status GetSupported(out Defines.ColorModelMode modelMode)
        {
            Defines.Status statusRet = Defines.Status.Success;
            uint u32Mode = 0;

            statusRet = GetSupported(out u32Mode);
            modelMode = (Defines.ColorModelMode)u32Mode;

            return statusRet;
        }

        unsafe public Defines.Status GetDefault(out uint u32Default)
        {
            int statusRet = 0;
            fixed (uint* ptr = &u32Default)
            {
                statusRet = ApiWrapper.ColorTemperature(m_CameraHandle, (uint)ApiWrapper.Command.COLOR_TEMPERATURE_CMD_GET_RGB_COLOR_MODEL_DEFAULT, ptr, (uint)Marshal.SizeOf(u32Default));
            }
            return (Defines.Status)statusRet;
        }
        
        /// <summary>
        /// Calls the native function directly on a local uint instead of delegating to
        /// GetDefault(out uint), which gives the same result. The local needs no pinning because it
        /// is on the stack.
        /// </summary>
        unsafe public Defines.Status GetDefault(out Defines.ColorModelMode modelMode)
        {
            int statusRet = 0;
            uint u32Mode = 0;

            statusRet = ApiWrapper.ColorTemperature(m_CameraHandle, (uint)ApiWrapper.Command.COLOR_TEMPERATURE_CMD_GET_RGB_COLOR_MODEL_DEFAULT, (void*)&u32Mode, (uint)Marshal.SizeOf(u32Mode));

            modelMode = (Defines.ColorModelMode)u32Mode;
            return (Defines.Status)statusRet;
        }

        #region ApiWrapper

        /// <summary>
        /// Declares the same native export twice, once per library. The 32-bit import states Cdecl
        /// explicitly, and the 64-bit import keeps the default convention.
        /// </summary>
        private class ApiWrapper
        {
            [DllImport("ueye_api_64.dll", EntryPoint = "is_ColorTemperature")]
            unsafe static extern int ColorTemperature_64(int s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam);
            [DllImport("ueye_api.dll", EntryPoint = "is_ColorTemperature", CallingConvention = CallingConvention.Cdecl)]
            unsafe static extern int ColorTemperature_32(int s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam);

            public static unsafe int ColorTemperature(int s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam)
            {
                // IntPtr.Size is 8 in a 64-bit process. DllImport binds on first call, so only the
                // library matching the process bitness is ever loaded.
                if (IntPtr.Size == 8)
                {
                    return ColorTemperature_64(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                }
                else
                {
                    return ColorTemperature_32(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                }
            }
            
            public class Types
            {
            }

            /// <summary>
            /// These numbers go to the native function as u32Command and must equal the library's
            /// own command codes.
            /// </summary>
            public enum Command
            {
                COLOR_TEMPERATURE_CMD_SET_TEMPERATURE           = 0,
                COLOR_TEMPERATURE_CMD_SET_RGB_COLOR_MODEL       = 1,
                COLOR_TEMPERATURE_CMD_GET_SUPPORTED_RGB_COLOR_MODELS = 2,
                COLOR_TEMPERATURE_CMD_GET_TEMPERATURE           = 3,
                COLOR_TEMPERATURE_CMD_GET_RGB_COLOR_MODEL       = 4,
                COLOR_TEMPERATURE_CMD_GET_TEMPERATURE_MIN       = 5,
                COLOR_TEMPERATURE_CMD_GET_TEMPERATURE_MAX       = 6,
                COLOR_TEMPERATURE_CMD_GET_TEMPERATURE_INC       = 7,
                COLOR_TEMPERATURE_CMD_GET_TEMPERATURE_DEFAULT   = 8,
                COLOR_TEMPERATURE_CMD_GET_RGB_COLOR_MODEL_DEFAULT= 9,
            }

            /// <summary>
            /// Each model is a distinct bit (1, 2, 4, 8, 16), so several models can be combined in
            /// one uint.
            /// </summary>
            public enum RGBModel
            {
                RGB_COLOR_MODEL_SRGB_D50    = 1,
                RGB_COLOR_MODEL_SRGB_D65    = 2,
                RGB_COLOR_MODEL_CIE_RGB_E   = 4,
                RGB_COLOR_MODEL_ECI_RGB_D50 = 8,
                RGB_COLOR_MODEL_ADOBE_RGB_D65 = 16,
            }
        }
        #endregion
    }
}
