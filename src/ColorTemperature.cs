/*
 * Controls the camera's color temperature and, through two companion classes, its RGB color model
 * and lens shading correction model, all via the single native is_ColorTemperature function. Each
 * call sends a command code, a pointer to one 32-bit unsigned value and that value's size of 4
 * bytes; set commands pass the value in, get commands read it back through the same pointer.
 * ColorTemperature owns one RgbModel and one LscModel object, built from the same parent camera,
 * and exposes them as settable properties. Each of the three classes carries its own private
 * wrapper that picks the 64-bit or 32-bit library from the pointer size on every call.
 */
using System;
using System.Runtime.InteropServices;

namespace uEye
{
    /// <summary>
    /// Color temperature class
    /// </summary>
    public class ColorTemperature : IBaseSubCamera
    {
        /// <summary>
        /// Target of the RgbModel property; both constructors create it, so it is non-null until a
        /// caller assigns null.
        /// </summary>
        private ColorTemperatureRgbModel m_ColorTemperatureRgbModel;
        /// <summary>
        /// Target of the LscModel property; created the same way as the RGB model object.
        /// </summary>
        private ColorTemperatureLscModel m_ColorTemperatureLscModel;

        /// <summary>
        /// Color temperature constructor
        /// </summary>
        /// <param name="camParent">Reference to parent camera object</param>
        public ColorTemperature(Camera camParent) : base(camParent)
        {
            // Both sub-objects receive this object's parent camera, so all three talk to the same
            // camera.
            m_ColorTemperatureRgbModel = new ColorTemperatureRgbModel(camParent);
            m_ColorTemperatureLscModel = new ColorTemperatureLscModel(camParent);
        }

        internal ColorTemperature()
        {
            // With no parent, the sub-objects are built with their parameterless constructors as
            // well.
            m_ColorTemperatureRgbModel = new ColorTemperatureRgbModel();
            m_ColorTemperatureLscModel = new ColorTemperatureLscModel();
        }

        /// <summary>
        /// Color temperature RGB model class
        /// </summary>
        public ColorTemperatureRgbModel RgbModel
        {
            get
            {
                return m_ColorTemperatureRgbModel;
            }
            set
            {
                // Replaces the owned sub-object; later reads return the caller's instance.
                m_ColorTemperatureRgbModel = value;
            }
        }

        /// <summary>
        /// Color temperature LSC (lens shading correction) model class
        /// </summary>
        public ColorTemperatureLscModel LscModel
        {
            get
            {
                return m_ColorTemperatureLscModel;
            }
            set
            {
                // Same replacement rule as RgbModel.
                m_ColorTemperatureLscModel = value;
            }
        }

        #region Set

        /// <summary>
        /// Sets the color temperature
        /// </summary>
        /// <param name="u32ColTemp">New color temperature</param>
        /// <returns></returns>
        unsafe public Defines.Status Set(UInt32 u32ColTemp)
        {
            // The parameter's own address is passed: a by-value parameter lives on the stack, so
            // no fixed block is needed. Marshal.SizeOf of a UInt32 gives 4.
            return (Defines.Status)(ApiWrapper.ColorTemperature(this.m_CameraHandle,
                                                     (uint)ApiWrapper.Command.COLOR_TEMPERATURE_CMD_SET_TEMPERATURE,
                                                     &u32ColTemp,
                                                     (uint)(Marshal.SizeOf(u32ColTemp))));
        }

        #endregion

        #region Get

        /// <summary>
        /// Gets the current color temperature
        /// </summary>
        /// <param name="u32ColTemp">Current color temperature</param>
        /// <returns></returns>
        unsafe public Defines.Status Get(out UInt32 u32ColTemp)
        {
            int nRet;

            // An out parameter may refer to a heap location such as an object field, so C#
            // requires fixed to pin it before taking its address; the native call writes straight
            // into the caller's variable.
            fixed (uint* p = &u32ColTemp)
            {
                nRet = ApiWrapper.ColorTemperature(this.m_CameraHandle, 
                                                     (uint)ApiWrapper.Command.COLOR_TEMPERATURE_CMD_GET_TEMPERATURE,
                                                     p,
                                                     (uint)(Marshal.SizeOf(u32ColTemp)));
            }

            // The temperature in u32ColTemp should be read only when this status is Success.
            return (Defines.Status)(nRet);
        }
        
        /// <summary>
        /// Gets the min, max and default color temperature
        /// </summary>
        /// <param name="range">Range of min and max color temperature</param>
        /// <returns></returns>
        public Defines.Status GetRange(out Types.Range<uint> range)
        {
            UInt32 u32Min = 0;
            UInt32 u32Max = 0;
            UInt32 u32Inc = 0;

            // Created before the query so the out parameter is assigned even on failure, when it
            // keeps default field values.
            range = new Types.Range<uint>();
            // Delegates to the three-value overload and copies its results into the Range only
            // when it reports Success.
            Defines.Status nRet = GetRange(out u32Min, out u32Max, out u32Inc);
            if (nRet == Defines.Status.Success)
            {
              range.Minimum = u32Min;
              range.Maximum = u32Max;
              range.Increment = u32Inc;
            }

            return (nRet);
        }

        /// <summary>
        /// Gets the color temperature
        /// </summary>
        /// <param name="u32MinColTemp">Min. color temperature</param>
        /// <param name="u32MaxColTemp">Max. color temperature</param>
        /// <param name="u32IncColTemp">Inc. color temperature</param>
        /// <returns></returns>
        unsafe public Defines.Status GetRange(out UInt32 u32MinColTemp, out UInt32 u32MaxColTemp, out UInt32 u32IncColTemp)
        {           
            // Minimum, maximum and increment are three separate native commands, 5, 6 and 7, each
            // pinning its own out parameter.
            fixed (uint* p = &u32MinColTemp)
            {
                // The return code of this call is not kept.
                ApiWrapper.ColorTemperature(this.m_CameraHandle, 
                                            (uint)ApiWrapper.Command.COLOR_TEMPERATURE_CMD_GET_TEMPERATURE_MIN,
                                            p,
                                            (uint)(Marshal.SizeOf(u32MinColTemp)));
            }

            fixed (uint* p = &u32MaxColTemp)
            {
                // As with the minimum, the code returned here is not kept.
                ApiWrapper.ColorTemperature(this.m_CameraHandle, 
                                            (uint)ApiWrapper.Command.COLOR_TEMPERATURE_CMD_GET_TEMPERATURE_MAX,
                                            p,
                                            (uint)(Marshal.SizeOf(u32MaxColTemp)));
            }

            int nRet;

            fixed (uint* p = &u32IncColTemp)
            {
                // The method's status is this call's code alone, so a caller sees Success whenever
                // the increment query succeeds, whatever the minimum and maximum calls returned.
                nRet = ApiWrapper.ColorTemperature(this.m_CameraHandle, 
                                            (uint)ApiWrapper.Command.COLOR_TEMPERATURE_CMD_GET_TEMPERATURE_INC, 
                                            p,
                                            (uint)(Marshal.SizeOf(u32IncColTemp)));
            }

            return (Defines.Status)(nRet);
        }

        /// <summary>
        /// Gets the default color temperature
        /// </summary>
        /// <param name="u32DefColTemp">Default color temperature</param>
        /// <returns></returns>
        unsafe public Defines.Status GetDefault(out UInt32 u32DefColTemp)
        {
            int nRet;

            // Same pinning as Get, with command 8 for the default.
            fixed (uint* p = &u32DefColTemp)
            {
                nRet = ApiWrapper.ColorTemperature(this.m_CameraHandle, 
                                                     (uint)ApiWrapper.Command.COLOR_TEMPERATURE_CMD_GET_TEMPERATURE_DEFAULT, 
                                                     p, 
                                                     (uint)(Marshal.SizeOf(u32DefColTemp)));
            }
            return (Defines.Status)(nRet);
        }
        #endregion

        #region API Definition, Structures and Wrapper Class

        /// <summary>
        /// Private to ColorTemperature; a nested class is private to its outer class by default, so
        /// each companion class below keeps its own copy.
        /// </summary>
        class ApiWrapper
        {
            #region Methods / Declaration

            /// <summary>
            /// Both imports bind is_ColorTemperature; only the library name differs.
            /// </summary>
            [DllImport("ueye_api_64", CallingConvention = CallingConvention.Cdecl, EntryPoint="is_ColorTemperature")]
            unsafe static extern  int ColorTemperature_64(int s32CamHandle,
                                                      UInt32 u32Command,
                                                      void* pParam,
                                                      UInt32 u32SizeOfParam);
            [DllImport("ueye_api", CallingConvention = CallingConvention.Cdecl, EntryPoint="is_ColorTemperature")]
            unsafe static extern  int ColorTemperature_32(int s32CamHandle,
                                                      UInt32 u32Command,
                                                      void* pParam,
                                                      UInt32 u32SizeOfParam);

            /// <summary>
            /// Returns the native code unchanged; pParam has to point to at least u32SizeOfParam
            /// bytes, which every caller here satisfies with a 4-byte UInt32.
            /// </summary>
            unsafe public static int ColorTemperature(int s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam)
            {
                bool isX64 = (IntPtr.Size == 8);       // determine if process is x64
                // Chooses the binding per call, so one assembly serves 32-bit and 64-bit
                // processes.
                if (isX64)                             // Check the process (64bit or 32bit)
                {
                    return ColorTemperature_64(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                }
                else
                {
                    return ColorTemperature_32(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                }
            }

            #endregion

            #region Structures / Declaration

            /// <summary>
            /// Numeric command codes passed as u32Command; ColorTemperature itself sends 0, 3, 5,
            /// 6, 7 and 8.
            /// </summary>
            public enum Command
            {
                COLOR_TEMPERATURE_CMD_SET_TEMPERATURE = 0,
                COLOR_TEMPERATURE_CMD_SET_RGB_COLOR_MODEL = 1,
                COLOR_TEMPERATURE_CMD_GET_SUPPORTED_RGB_COLOR_MODELS = 2,
                COLOR_TEMPERATURE_CMD_GET_TEMPERATURE = 3,
                COLOR_TEMPERATURE_CMD_GET_RGB_COLOR_MODEL = 4,
                COLOR_TEMPERATURE_CMD_GET_TEMPERATURE_MIN = 5,
                COLOR_TEMPERATURE_CMD_GET_TEMPERATURE_MAX = 6,
                COLOR_TEMPERATURE_CMD_GET_TEMPERATURE_INC = 7,
                COLOR_TEMPERATURE_CMD_GET_TEMPERATURE_DEFAULT = 8,
                COLOR_TEMPERATURE_CMD_GET_RGB_COLOR_MODEL_DEFAULT = 9,
                COLOR_TEMPERATURE_CMD_SET_LENS_SHADING_MODEL = 10,
                COLOR_TEMPERATURE_CMD_GET_LENS_SHADING_MODEL = 11,
                COLOR_TEMPERATURE_CMD_GET_LENS_SHADING_MODEL_SUPPORTED = 12,
                COLOR_TEMPERATURE_CMD_GET_LENS_SHADING_MODEL_DEFAULT = 13,
            }

            /// <summary>
            /// Each member is a distinct bit, so a supported-models value can hold several of them
            /// ORed together.
            /// </summary>
            public enum RGBModel
            {
                RGB_COLOR_MODEL_SRGB_D50    = 0x0001,
                RGB_COLOR_MODEL_SRGB_D65    = 0x0002,
                RGB_COLOR_MODEL_CIE_RGB_E   = 0x0004,
                RGB_COLOR_MODEL_ECI_RGB_D50 = 0x0008,
                RGB_COLOR_MODEL_ADOBE_RGB_D65 = 0x0010
            }

            /// <summary>
            /// Distinct single bits as well, so several LSC models can be combined in one value.
            /// </summary>
            public enum LSCModel
            {
                LSC_MODEL_AGL   = 0x00000001,
                LSC_MODEL_TL84  = 0x00000002,
                LSC_MODEL_D50   = 0x00000004,
                LSC_MODEL_D65   = 0x00000008
            }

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

    /// <summary>
    /// Color temperature LSC (lens shading correction) model class.
    /// </summary>
    public class ColorTemperatureLscModel : IBaseSubCamera
    {
        /// <summary>
        /// Color temperature LSC model constructor.
        /// </summary>
        /// <param name="camParent">Reference to parent camera object.</param>
        public ColorTemperatureLscModel(Camera camParent) : base(camParent)
        {

        }
        /// <summary>
        /// Built with no parent camera, as ColorTemperature's parameterless constructor does.
        /// </summary>
        internal ColorTemperatureLscModel()
        {
        }
        #region Set

        /// <summary>
        /// Sets the color temperature LSC (lens shading correction) model.
        /// </summary>
        /// <param name="modelMode">The color temperature LSC model.</param>
        /// <returns></returns>
        unsafe public Defines.Status Set(Defines.ColorTemperatureLscMode modelMode)
        {
            // The enum is copied into a local UInt32 because the native function takes a pointer
            // to a 4-byte value; a local's address needs no pinning.
            var temp = (UInt32)modelMode;
            return (Defines.Status)(ApiWrapper.ColorTemperature(this.m_CameraHandle,
                                                     (uint)ApiWrapper.Command.COLOR_TEMPERATURE_CMD_SET_LENS_SHADING_MODEL,
                                                     &temp,
                                                     (uint)(Marshal.SizeOf(temp))));
        }

        #endregion

        #region Get

        /// <summary>
        /// Gets the current color temperature LSC (lens shading correction) model.
        /// </summary>
        /// <param name="modelMode">The color temperature LSC model.</param>
        /// <returns></returns>
        unsafe public Defines.Status Get(out Defines.ColorTemperatureLscMode modelMode)
        {
            // This initial value is always overwritten by the call's result below.
            Defines.Status retVal = Defines.Status.Success;
            var temp = (UInt32)0;
            var cmd = (int)ApiWrapper.Command.COLOR_TEMPERATURE_CMD_GET_LENS_SHADING_MODEL;
            var size = (uint)(Marshal.SizeOf(temp));
            // Command 11 writes the current model into temp, and the native code becomes the
            // status.
            retVal = (Defines.Status)(ApiWrapper.ColorTemperature(this.m_CameraHandle, (uint)cmd, &temp, size));
            // On any failure the out parameter is 0 rather than whatever temp holds; the literal 0
            // converts implicitly to the enum.
            modelMode = retVal == Defines.Status.Success ? (Defines.ColorTemperatureLscMode)temp : 0;

            return (retVal);
        }
        
        /// <summary>
        /// Gets the supported color temperature LSC (lens shading correction) model(s).
        /// </summary>
        /// <param name="modelMode">The color temperature LSC model(s).</param>
        /// <returns></returns>
        unsafe public Defines.Status GetSupported(out Defines.ColorTemperatureLscMode modelMode)
        {
            Defines.Status retVal = Defines.Status.Success;
            // Assigned early and then reassigned below from the call's result.
            modelMode = 0;
            var temp = (UInt32)0;
            var cmd = (int)ApiWrapper.Command.COLOR_TEMPERATURE_CMD_GET_LENS_SHADING_MODEL_SUPPORTED;
            var size = (uint)(Marshal.SizeOf(temp));
            // Command 12 may report several supported models ORed into one value, which is cast to
            // the enum as a whole.
            retVal = (Defines.Status)(ApiWrapper.ColorTemperature(this.m_CameraHandle, (uint)cmd, &temp, size));
            modelMode = retVal == Defines.Status.Success ? (Defines.ColorTemperatureLscMode)temp : 0;

            return (retVal);
        }

        /// <summary>
        /// Gets the default color temperature LSC (lens shading correction) model.
        /// </summary>
        /// <param name="modelMode">The default color temperature LSC model.</param>
        /// <returns></returns>
        unsafe public Defines.Status GetDefault(out Defines.ColorTemperatureLscMode modelMode)
        {
            Defines.Status retVal = Defines.Status.Success;
            modelMode = 0;
            var temp = (UInt32)0;
            var cmd = (int)ApiWrapper.Command.COLOR_TEMPERATURE_CMD_GET_LENS_SHADING_MODEL_DEFAULT;
            var size = (uint)(Marshal.SizeOf(temp));
            // Command 13 reads the default model; the same success-or-0 rule as Get applies below.
            retVal = (Defines.Status)(ApiWrapper.ColorTemperature(this.m_CameraHandle, (uint)cmd, &temp, size));
            modelMode = retVal == Defines.Status.Success ? (Defines.ColorTemperatureLscMode)temp : 0;

            return (retVal);
        }
        #endregion

        #region API Definition, Structures and Wrapper Class

        /// <summary>
        /// Same binding as ColorTemperature's wrapper, repeated because that one is private; this
        /// class sends commands 10 to 13.
        /// </summary>
        class ApiWrapper
        {
            #region Methods / Declaration

            [DllImport("ueye_api_64", CallingConvention = CallingConvention.Cdecl, EntryPoint="is_ColorTemperature")]
            unsafe static extern int ColorTemperature_64(int s32CamHandle,
                                                      UInt32 u32Command,
                                                      void* pParam,
                                                      UInt32 u32SizeOfParam);
            [DllImport("ueye_api", CallingConvention = CallingConvention.Cdecl, EntryPoint="is_ColorTemperature")]
            unsafe static extern int ColorTemperature_32(int s32CamHandle,
                                                      UInt32 u32Command,
                                                      void* pParam,
                                                      UInt32 u32SizeOfParam);

            /// <summary>
            /// Passes the native code back unchanged; the caller casts it to a status.
            /// </summary>
            unsafe public static int ColorTemperature(int s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam)
            {
                bool isX64 = (IntPtr.Size == 8);       // determine if process is x64
                if (isX64)                             // Check the process (64bit or 32bit)
                {
                    return ColorTemperature_64(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                }
                else
                {
                    return ColorTemperature_32(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                }
            }

            #endregion

            #region Structures / Declaration

            /// <summary>
            /// Identical command table; only codes 10 to 13 are used by this class.
            /// </summary>
            public enum Command
            {
                COLOR_TEMPERATURE_CMD_SET_TEMPERATURE = 0,
                COLOR_TEMPERATURE_CMD_SET_RGB_COLOR_MODEL = 1,
                COLOR_TEMPERATURE_CMD_GET_SUPPORTED_RGB_COLOR_MODELS = 2,
                COLOR_TEMPERATURE_CMD_GET_TEMPERATURE = 3,
                COLOR_TEMPERATURE_CMD_GET_RGB_COLOR_MODEL = 4,
                COLOR_TEMPERATURE_CMD_GET_TEMPERATURE_MIN = 5,
                COLOR_TEMPERATURE_CMD_GET_TEMPERATURE_MAX = 6,
                COLOR_TEMPERATURE_CMD_GET_TEMPERATURE_INC = 7,
                COLOR_TEMPERATURE_CMD_GET_TEMPERATURE_DEFAULT = 8,
                COLOR_TEMPERATURE_CMD_GET_RGB_COLOR_MODEL_DEFAULT = 9,
                COLOR_TEMPERATURE_CMD_SET_LENS_SHADING_MODEL = 10,
                COLOR_TEMPERATURE_CMD_GET_LENS_SHADING_MODEL = 11,
                COLOR_TEMPERATURE_CMD_GET_LENS_SHADING_MODEL_SUPPORTED = 12,
                COLOR_TEMPERATURE_CMD_GET_LENS_SHADING_MODEL_DEFAULT = 13,
            }

            public enum RGBModel
            {
                RGB_COLOR_MODEL_SRGB_D50 = 0x0001,
                RGB_COLOR_MODEL_SRGB_D65 = 0x0002,
                RGB_COLOR_MODEL_CIE_RGB_E = 0x0004,
                RGB_COLOR_MODEL_ECI_RGB_D50 = 0x0008,
                RGB_COLOR_MODEL_ADOBE_RGB_D65 = 0x0010
            }

            public enum LSCModel
            {
                LSC_MODEL_AGL = 0x00000001,
                LSC_MODEL_TL84 = 0x00000002,
                LSC_MODEL_D50 = 0x00000004,
                LSC_MODEL_D65 = 0x00000008
            }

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

    /// <summary>
    /// Color temperature RGB model.
    /// </summary>
    public class ColorTemperatureRgbModel : IBaseSubCamera
    {
        /// <summary>
        /// Color temperature RGB model constructor.
        /// </summary>
        /// <param name="camParent">Reference to parent camera object.</param>
        public ColorTemperatureRgbModel(Camera camParent) : base(camParent)
        {
        }
        /// <summary>
        /// Built with no parent camera, as ColorTemperature's parameterless constructor does.
        /// </summary>
        internal ColorTemperatureRgbModel()
        {
        }
        #region Setter

        /// <summary>
        /// Sets the color temperature RGB model.
        /// </summary>
        /// <param name="modelMode">The color temperature RGB model.</param>
        /// <returns></returns>
        unsafe public Defines.Status Set(Defines.ColorTemperatureRgbMode modelMode)
        {
            // Cast to UInt32 and held in a local so a 4-byte pointer can be passed with command 1.
            var temp = (UInt32)modelMode;
           return (Defines.Status)(ApiWrapper.ColorTemperature(this.m_CameraHandle,
                                                     (uint)ApiWrapper.Command.COLOR_TEMPERATURE_CMD_SET_RGB_COLOR_MODEL,
                                                     &temp, (uint)(Marshal.SizeOf(temp))));
        }

        #endregion

        #region Getter

        /// <summary>
        /// Gets the current color temperature RGB model.
        /// </summary>
        /// <param name="modelMode">The color temperature RGB model.</param>
        /// <returns></returns>
        unsafe public Defines.Status Get(out Defines.ColorTemperatureRgbMode modelMode)
        {
            // Preset to 0 so a failed call leaves 0 in the out parameter; it is replaced only when
            // the status is Success.
            modelMode = 0;
            var temp = (UInt32)0;
            var cmd = (int)ApiWrapper.Command.COLOR_TEMPERATURE_CMD_GET_RGB_COLOR_MODEL;
            var size = (uint)(Marshal.SizeOf(temp));
            // Command 4 writes the current model into temp.
            int retVal = ApiWrapper.ColorTemperature(this.m_CameraHandle, (uint)cmd, &temp, size);
            if (retVal == (int)Defines.Status.Success)
            {
                modelMode = (Defines.ColorTemperatureRgbMode)temp;
            }

            return (Defines.Status)(retVal);
        }

        /// <summary>
        /// Gets the supported color temperature RGB model(s).
        /// </summary>
        /// <param name="modelMode">The color temperature RGB model(s).</param>
        /// <returns></returns>
        unsafe public Defines.Status GetSupported(out Defines.ColorTemperatureRgbMode modelMode)
        {
            modelMode = 0;
            var temp = (UInt32)0;
            // Command 2 reports the supported models, possibly several bits combined in one value.
            var cmd = (int)ApiWrapper.Command.COLOR_TEMPERATURE_CMD_GET_SUPPORTED_RGB_COLOR_MODELS;
            var size = (uint)(Marshal.SizeOf(temp));
            int retVal = ApiWrapper.ColorTemperature(this.m_CameraHandle, (uint)cmd, &temp, size);
            if (retVal == (int)Defines.Status.Success)
            {
                // The whole bit combination is cast to the enum unchanged.
                modelMode = (Defines.ColorTemperatureRgbMode)temp;
            }

            return (Defines.Status)(retVal);
        }

        /// <summary>
        /// Gets the default color temperature RGB model.
        /// </summary>
        /// <param name="modelMode">The default color temperature RGB model.</param>
        /// <returns></returns>
        public unsafe Defines.Status GetDefault(out Defines.ColorTemperatureRgbMode modelMode)
        {
            modelMode = 0;
            var temp = (UInt32)0;
            // Command 9 reads the default model into temp.
            var cmd = (int)ApiWrapper.Command.COLOR_TEMPERATURE_CMD_GET_RGB_COLOR_MODEL_DEFAULT;
            var size = (uint)(Marshal.SizeOf(temp));
            int retVal = ApiWrapper.ColorTemperature(this.m_CameraHandle, (uint)cmd, &temp, size);
            if (retVal == (int)Defines.Status.Success)
            {
                modelMode = (Defines.ColorTemperatureRgbMode)temp;
            }

            return (Defines.Status)(retVal);
        }
        #endregion

        #region API Definition, Structures and Wrapper Class

        /// <summary>
        /// Same binding again, private to this class, which sends commands 1, 2, 4 and 9.
        /// </summary>
        class ApiWrapper
        {
            #region Methods / Declaration

            [DllImport("ueye_api_64", CallingConvention = CallingConvention.Cdecl, EntryPoint="is_ColorTemperature")]
            unsafe static extern  int ColorTemperature_64(int s32CamHandle,
                                                      UInt32 u32Command,
                                                      void* pParam,
                                                      UInt32 u32SizeOfParam);
            [DllImport("ueye_api", CallingConvention = CallingConvention.Cdecl, EntryPoint="is_ColorTemperature")]
            unsafe static extern  int ColorTemperature_32(int s32CamHandle,
                                                      UInt32 u32Command,
                                                      void* pParam,
                                                      UInt32 u32SizeOfParam);

            unsafe public static int ColorTemperature(int s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam)
            {
                // Eight-byte pointers select the ueye_api_64 binding.
                bool isX64 = (IntPtr.Size == 8);       // determine if process is x64
                if (isX64)                             // Check the process (64bit or 32bit)
                {
                    return ColorTemperature_64(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                }
                else
                {
                    return ColorTemperature_32(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                }
            }

            #endregion

            #region Structures / Declaration

            /// <summary>
            /// Lists codes 0 to 9 only, which covers every command this class sends.
            /// </summary>
            public enum Command
            {
                COLOR_TEMPERATURE_CMD_SET_TEMPERATURE = 0,
                COLOR_TEMPERATURE_CMD_SET_RGB_COLOR_MODEL = 1,
                COLOR_TEMPERATURE_CMD_GET_SUPPORTED_RGB_COLOR_MODELS = 2,
                COLOR_TEMPERATURE_CMD_GET_TEMPERATURE = 3,
                COLOR_TEMPERATURE_CMD_GET_RGB_COLOR_MODEL = 4,
                COLOR_TEMPERATURE_CMD_GET_TEMPERATURE_MIN = 5,
                COLOR_TEMPERATURE_CMD_GET_TEMPERATURE_MAX = 6,
                COLOR_TEMPERATURE_CMD_GET_TEMPERATURE_INC = 7,
                COLOR_TEMPERATURE_CMD_GET_TEMPERATURE_DEFAULT = 8,
                COLOR_TEMPERATURE_CMD_GET_RGB_COLOR_MODEL_DEFAULT = 9,
            }

            public enum RGBModel
            {
                RGB_COLOR_MODEL_SRGB_D50 = 0x0001,
                RGB_COLOR_MODEL_SRGB_D65 = 0x0002,
                RGB_COLOR_MODEL_CIE_RGB_E = 0x0004,
                RGB_COLOR_MODEL_ECI_RGB_D50 = 0x0008,
                RGB_COLOR_MODEL_ADOBE_RGB_D65 = 0x0010
            }

            public enum LSCModel
            {
                LSC_MODEL_AGL = 0x00000001,
                LSC_MODEL_TL84 = 0x00000002,
                LSC_MODEL_D50 = 0x00000004,
                LSC_MODEL_D65 = 0x00000008
            }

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
