/*
 * Reads and writes the camera's RGB color model for correlated color temperature by passing a
 * command code and a pointer to a 32-bit value to the native is_ColorTemperature function. Each
 * public method takes its command from the private ApiWrapper.Command enum and sizes the parameter
 * with Marshal.SizeOf. It then hands the address of a local or pinned UInt32 to
 * ApiWrapper.ColorTemperature, which picks the 32- or 64-bit library at run time. Enum overloads
 * convert between ColorModelMode and the raw UInt32, while the obsolete UInt32 overloads pass raw
 * codes straight through. The native Int32 result is cast to Defines.Status and returned.
 */
using System;
using System.Runtime.InteropServices;

namespace uEye
{
    /// <summary>
    /// Holds no state of its own; every native call uses m_CameraHandle, which comes from
    /// IBaseSubCamera rather than from this class.
    /// </summary>
    public class ColorTemperatureModel
        : uEye.IBaseSubCamera
    {
        /// <summary>Create new instance with parent camera</summary>
        public ColorTemperatureModel(Camera camParent)
            : base(camParent) { }

        /// <summary>Initialize instance alone</summary>
        internal ColorTemperatureModel() { }

        /// <summary>相関色温度の色モデルを設定します</summary>
        /// <remarks>API : <see cref="uEye.ColorTemperatureModel.ApiWrapper.Command.COLOR_TEMPERATURE_CMD_SET_RGB_COLOR_MODEL"/></remarks>
        public uEye.Defines.Status Set(uEye.Defines.ColorModelMode modelMode)
        {
            // Placeholder only; the native result always overwrites it below.
            uEye.Defines.Status statusRet = uEye.Defines.Status.Success;

            // Assigned here because Marshal.SizeOf(model) reads the variable, and C# requires it
            // to be definitely assigned first.
            UInt32 model = 0;

            UInt32 cmd = (UInt32)uEye.ColorTemperatureModel.ApiWrapper.Command.COLOR_TEMPERATURE_CMD_SET_RGB_COLOR_MODEL;
            // Marshal.SizeOf of a UInt32 is 4, so the native side is told the parameter is one
            // 32-bit value.
            UInt32 sizeofParam = (UInt32)Marshal.SizeOf(model);

            unsafe
            {
                // The enum's int value is copied into the stack local as UInt32, e.g. SRGB_D65
                // becomes 2; a local's address can be taken without pinning.
                model = (UInt32)modelMode;
                statusRet = (uEye.Defines.Status)uEye.ColorTemperatureModel.ApiWrapper.ColorTemperature(
                    m_CameraHandle, cmd, &model, sizeofParam);
            }

            return statusRet;
        }


        /// <summary>相関色温度の色モデルを設定します</summary>
        /// <param name="u32Model">設定する色モデルコード</param>
        /// <remarks>API : <see cref="uEye.ColorTemperatureModel.ApiWrapper.Command.COLOR_TEMPERATURE_CMD_SET_RGB_COLOR_MODEL"/></remarks>
        [Obsolete]
        public uEye.Defines.Status Set(UInt32 u32Model)
        {
            // Unlike the enum overload, the raw code goes to the native call unchanged, including
            // values that match no ColorModelMode member.
            Int32 statusRet = 0;

            UInt32 cmd = (UInt32)uEye.ColorTemperatureModel.ApiWrapper.Command.COLOR_TEMPERATURE_CMD_SET_RGB_COLOR_MODEL;
            UInt32 sizeofParam = (UInt32)Marshal.SizeOf(u32Model);

            unsafe
            {
                // A value parameter lives on the stack, so its address is taken directly here,
                // while the out parameters in the getters below need fixed.
                statusRet = uEye.ColorTemperatureModel.ApiWrapper.ColorTemperature(
                    m_CameraHandle, cmd, &u32Model, sizeofParam);
            }

            // The Int32 is cast to Status as is; a code with no named member stays a plain numeric
            // enum value.
            return (uEye.Defines.Status)statusRet;
        }

        /// <summary>相関色温度の現在の色モデルを取得します</summary>
        /// <remarks>API : <see cref="uEye.ColorTemperatureModel.ApiWrapper.Command.COLOR_TEMPERATURE_CMD_GET_RGB_COLOR_MODEL"/></remarks>
        public uEye.Defines.Status Get(out uEye.Defines.ColorModelMode modelMode)
        {
            uEye.Defines.Status statusRet = uEye.Defines.Status.Success;
            // Zero matches no ColorModelMode member, so callers see 0 whenever the native call
            // fails.
            modelMode = (uEye.Defines.ColorModelMode)0;

            UInt32 uiModel = 0;
            UInt32 cmd = (UInt32)uEye.ColorTemperatureModel.ApiWrapper.Command.COLOR_TEMPERATURE_CMD_GET_RGB_COLOR_MODEL;
            UInt32 sizeofParam = (UInt32)Marshal.SizeOf(uiModel);

            unsafe
            {
                // The address of uiModel lets the native call write the current model into it.
                statusRet = (uEye.Defines.Status)uEye.ColorTemperatureModel.ApiWrapper.ColorTemperature(
                    m_CameraHandle, cmd, &uiModel, sizeofParam);

                // Only a successful call copies the result out; on failure the zero set above is
                // kept.
                if (statusRet == uEye.Defines.Status.Success)
                {
                    modelMode = (uEye.Defines.ColorModelMode)uiModel;
                }
            }

            return statusRet;
        }

        /// <summary>相関色温度の現在の色モデルを取得します</summary>
        /// <remarks>API : <see cref="uEye.ColorTemperatureModel.ApiWrapper.Command.COLOR_TEMPERATURE_CMD_GET_RGB_COLOR_MODEL"/></remarks>
        [Obsolete]
        public uEye.Defines.Status Get(out UInt32 u32Model)
        {
            Int32 statusRet = 0;

            unsafe
            {
                // An out parameter may refer to a movable heap location such as a field, so C#
                // requires fixed to pin it before its address is passed on.
                fixed (UInt32* p32Model = &u32Model)
                {
                    UInt32 cmd = (UInt32)uEye.ColorTemperatureModel.ApiWrapper.Command.COLOR_TEMPERATURE_CMD_GET_RGB_COLOR_MODEL;
                    UInt32 sizeofParam = (UInt32)Marshal.SizeOf(u32Model);

                    // Status is not checked, so on failure this method does not reset u32Model.
                    statusRet = uEye.ColorTemperatureModel.ApiWrapper.ColorTemperature(
                        m_CameraHandle, cmd, p32Model, sizeofParam);
                }
            }
            return (uEye.Defines.Status)statusRet;
        }

        /// <summary>対応している相関色温度の色モデルを取得します</summary>
        /// <param name="u32Supported">対応している相関色温度の色モードコードを取得</param>
        /// <remarks>API : <see cref="uEye.ColorTemperatureModel.ApiWrapper.Command.COLOR_TEMPERATURE_CMD_GET_SUPPORTED_RGB_COLOR_MODELS"/></remarks>
        [Obsolete]
        public uEye.Defines.Status GetSupported(out UInt32 u32Supported)
        {
            Int32 statusRet = 0;

            unsafe
            {
                // Pinned for the same reason as in Get(out UInt32).
                fixed (UInt32* p32Support = &u32Supported)
                {
                    UInt32 cmd = (UInt32)uEye.ColorTemperatureModel.ApiWrapper.Command.COLOR_TEMPERATURE_CMD_GET_SUPPORTED_RGB_COLOR_MODELS;
                    UInt32 sizeofParam = (UInt32)Marshal.SizeOf(u32Supported);

                    statusRet = uEye.ColorTemperatureModel.ApiWrapper.ColorTemperature(
                        m_CameraHandle, cmd, p32Support, sizeofParam);
                }
            }
            return (uEye.Defines.Status)statusRet;
        }

        /// <summary>対応している相関色温度の色モデルを取得します</summary>
        /// <param name="modelMode">対応している相関色温度の色モードコードを取得</param>
        /// <remarks>API : <see cref="uEye.ColorTemperatureModel.ApiWrapper.Command.COLOR_TEMPERATURE_CMD_GET_SUPPORTED_RGB_COLOR_MODELS"/></remarks>
        public uEye.Defines.Status GetSupported(out uEye.Defines.ColorModelMode modelMode)
        {
            uEye.Defines.Status statusRet = uEye.Defines.Status.Success;
            // Reset first so a failed query leaves 0 rather than the caller's old value.
            modelMode = (uEye.Defines.ColorModelMode)0;

            UInt32 uiModel = 0;
            UInt32 cmd = (UInt32)uEye.ColorTemperatureModel.ApiWrapper.Command.COLOR_TEMPERATURE_CMD_GET_SUPPORTED_RGB_COLOR_MODELS;
            UInt32 sizeofParam = (UInt32)Marshal.SizeOf(uiModel);

            unsafe
            {
                statusRet = (uEye.Defines.Status)uEye.ColorTemperatureModel.ApiWrapper.ColorTemperature(
                    m_CameraHandle, cmd, &uiModel, sizeofParam);

                if (statusRet == uEye.Defines.Status.Success)
                {
                    // ColorModelMode is [Flags], so a combined code casts cleanly; a result of 3
                    // reads as SRGB_D50 | SRGB_D65.
                    modelMode = (uEye.Defines.ColorModelMode)uiModel;
                }
            }

            return statusRet;
        }

        /// <summary>相関色温度の既定の色モデルを取得します</summary>
        /// <param name="u32Default">既定の相関色温度の色モードコードを取得</param>
        /// <remarks>API : <see cref="uEye.ColorTemperatureModel.ApiWrapper.Command.COLOR_TEMPERATURE_CMD_GET_RGB_COLOR_MODEL_DEFAULT"/></remarks>
        [Obsolete]
        public uEye.Defines.Status GetDefault(out UInt32 u32Default)
        {
            Int32 statusRet = 0;

            unsafe
            {
                // Pinned like the other obsolete getters; the value is not reset on failure.
                fixed (UInt32* p32Default = &u32Default)
                {
                    UInt32 cmd = (UInt32)uEye.ColorTemperatureModel.ApiWrapper.Command.COLOR_TEMPERATURE_CMD_GET_RGB_COLOR_MODEL_DEFAULT;
                    UInt32 sizeofParam = (UInt32)Marshal.SizeOf(u32Default);

                    statusRet = uEye.ColorTemperatureModel.ApiWrapper.ColorTemperature(
                        m_CameraHandle, cmd, p32Default, sizeofParam);
                }
            }
            return (uEye.Defines.Status)statusRet;
        }

        /// <summary>相関色温度の既定の色モデルを取得します</summary>
        /// <param name="modelMode">既定の相関色温度の色モードコードを取得</param>
        /// <remarks>API : <see cref="uEye.ColorTemperatureModel.ApiWrapper.Command.COLOR_TEMPERATURE_CMD_GET_RGB_COLOR_MODEL_DEFAULT"/></remarks>
        public uEye.Defines.Status GetDefault(out uEye.Defines.ColorModelMode modelMode)
        {
            uEye.Defines.Status statusRet = uEye.Defines.Status.Success;
            // Same zero-on-failure rule as Get and GetSupported.
            modelMode = (uEye.Defines.ColorModelMode)0;

            UInt32 uiModel = 0;
            UInt32 cmd = (UInt32)uEye.ColorTemperatureModel.ApiWrapper.Command.COLOR_TEMPERATURE_CMD_GET_RGB_COLOR_MODEL_DEFAULT;
            UInt32 sizeofParam = (UInt32)Marshal.SizeOf(uiModel);

            unsafe
            {
                statusRet = (uEye.Defines.Status)uEye.ColorTemperatureModel.ApiWrapper.ColorTemperature(
                    m_CameraHandle, cmd, &uiModel, sizeofParam);

                if (statusRet == uEye.Defines.Status.Success)
                {
                    // Copied out only after Success, as in the other enum getters.
                    modelMode = (uEye.Defines.ColorModelMode)uiModel;
                }
            }

            return statusRet;
        }
        #region WRAPPER
        /// <summary>
        /// Private nested class, so its enums are reachable only inside ColorTemperatureModel;
        /// public methods use ColorModelMode, whose values match RGBModel one for one.
        /// </summary>
        private class ApiWrapper
        {
            #region uEye API wrapper
            
            /// <summary>
            /// 64-bit import without a calling convention; x64 has a single native convention, so
            /// the default fits.
            /// </summary>
            [DllImport("ueye_api_64.dll", EntryPoint = "is_ColorTemperature")]
            private static unsafe extern Int32 ColorTemperature_64(Int32 s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam);

            /// <summary>
            /// 32-bit import with Cdecl stated explicitly, because the x86 P/Invoke default would
            /// otherwise be StdCall.
            /// </summary>
            [DllImport("ueye_api.dll", EntryPoint = "is_ColorTemperature", CallingConvention = CallingConvention.Cdecl)]
            private static unsafe extern Int32 ColorTemperature_32(Int32 s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam);

            public unsafe static Int32 ColorTemperature(Int32 s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam)
            {
                // IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one; DllImport loads a
                // library on first call, so only the DLL matching the process bitness has to be
                // present.
                if (IntPtr.Size == 8)
                {
                    return ColorTemperature_64(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                }
                else
                {
                    return ColorTemperature_32(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                }
            }
            
            #endregion uEye API wrapper
            #region Related Types

            public class Types
            {
                public Types() { }
            }

            /// <summary>API 命令 <see cref="ColorTemperature(Int32, UInt32, void*, UInt32)"/> で指定するコマンド</summary>
            public enum Command : int
            {
                /// <summary>
                /// Values are passed as u32Command; this class uses only 1, 2, 4 and 9, and the
                /// temperature commands have no wrapper here.
                /// </summary>
                COLOR_TEMPERATURE_CMD_SET_TEMPERATURE = 0,

                COLOR_TEMPERATURE_CMD_SET_RGB_COLOR_MODEL = 1,

                COLOR_TEMPERATURE_CMD_GET_SUPPORTED_RGB_COLOR_MODELS = 2,

                COLOR_TEMPERATURE_CMD_GET_TEMPERATURE = 3,

                COLOR_TEMPERATURE_CMD_GET_RGB_COLOR_MODEL = 4,

                COLOR_TEMPERATURE_CMD_GET_TEMPERATURE_MIN = 5,

                COLOR_TEMPERATURE_CMD_GET_TEMPERATURE_MAX = 6,

                COLOR_TEMPERATURE_CMD_GET_TEMPERATURE_INC = 7,

                COLOR_TEMPERATURE_CMD_GET_TEMPERATURE_DEFAULT = 8,

                COLOR_TEMPERATURE_CMD_GET_RGB_COLOR_MODEL_DEFAULT = 9
            }

            /// <summary>
            /// Each model is one bit, the same values as Defines.ColorModelMode; nothing in this
            /// class refers to RGBModel directly.
            /// </summary>
            public enum RGBModel : int
            {
                RGB_COLOR_MODEL_SRGB_D50 = 1,
                RGB_COLOR_MODEL_SRGB_D65 = 2,
                RGB_COLOR_MODEL_CIE_RGB_E = 4,
                RGB_COLOR_MODEL_ECI_RGB_D50 = 8,
                RGB_COLOR_MODEL_ADOBE_RGB_D65 = 16
            }

            #endregion Related Types
        }
        #endregion WRAPPER
    }
}
