using System;
using System.Runtime.InteropServices;

namespace uEye
{
    /// <summary>
    /// Color correction class
    /// </summary>
    public class ColorCorrection : IBaseSubCamera
    {
        /// <summary>
        /// Color correction constructor
        /// </summary>
        /// <param name="camParent">Reference to pareten camera object</param>
        public ColorCorrection(Camera camParent)
            : base(camParent)
        {

        }
        /// <summary>
        /// Builds the object without a parent camera. It can only be called from inside this
        /// assembly.
        /// </summary>
        internal ColorCorrection()
        {
        }


        /// <summary>
        /// Activate or deactivate the color correction and set the factor
        /// </summary>
        /// <param name="correctionMode">Correction mode (none, normal correction, background 40% enhanced, high quality enhanced)</param> 
        /// <param name="f64Factor">Correction factor [0A-1.0]</param> 
        /// <returns></returns>
        unsafe public Defines.Status Set(Defines.ColorCorrectionMode correctionMode, Double f64Factor)
        {
            // ORing in IS_CCOR_FACTOR (0x100) tells the driver to read the factor through the
            // pointer as well. For example, normal mode 0x1 is sent as 0x101. f64Factor is a value
            // parameter on the stack, so its address can be taken without fixed.
            return (Defines.Status)(ApiWrapper.SetColorCorrection(m_CameraHandle, System.Convert.ToInt32(correctionMode) | (int)ApiWrapper.Command.IS_CCOR_FACTOR, &f64Factor));
        }

        /// <summary>
        /// Activate or deactivate the color correction
        /// </summary>
        /// <param name="correctionMode">Correction mode (none, normal correction, background 40% enhanced, high quality enhanced)</param> 
        /// <returns></returns>
        unsafe public Defines.Status Set(Defines.ColorCorrectionMode correctionMode)
        {
            // Without the factor flag only the mode is changed, and a null pointer is passed where
            // the factor would go.
            return (Defines.Status)(ApiWrapper.SetColorCorrection(m_CameraHandle, System.Convert.ToInt32(correctionMode), (double*)null));
        }

        /// <summary>
        /// Gets the current color correction mode and factor.
        /// </summary>
        /// <param name="correctionMode">Correction mode (none, normal correction, background 40% enhanced, high quality enhanced)</param> 
        /// <param name="f64Factor">Correction factor [0A-1.0]</param> 
        /// <returns></returns>
        unsafe public Defines.Status Get(out Defines.ColorCorrectionMode correctionMode, out Double f64Factor)
        {
            int retVal = 0;

            Double f64Temp = 0.0;

            // The out parameter may refer to a heap location such as a field, so it is pinned
            // while the driver writes the factor into it.
            fixed (double* p = &f64Factor)
            {
                // For this query the driver returns the mode itself in the return value, not a
                // status. f64Temp only gives the call a valid pointer.
                retVal = ApiWrapper.SetColorCorrection(m_CameraHandle, (int)ApiWrapper.Command.IS_GET_CCOR_MODE, &f64Temp);
                // Masking with IS_CCOR_ENABLE_MASK (0x87) keeps only the mode bits and the IR bit.
                // For example, a return of 0x181 becomes 0x81.
                correctionMode = (Defines.ColorCorrectionMode)(retVal & (int)ApiWrapper.Command.IS_CCOR_ENABLE_MASK);
                // retVal is reused here. The first call's return was a mode, so the status
                // returned is the one from the factor read.
                retVal = ApiWrapper.SetColorCorrection(m_CameraHandle, (int)ApiWrapper.Command.IS_GET_CCOR_FACTOR, p);
            }


            return (Defines.Status)(retVal);
        }

        /// <summary>
        /// Gets the current color correction mode
        /// </summary>
        /// <param name="correctionMode">Correction mode (none, normal correction, background 40% enhanced, high quality enhanced)</param> 
        /// <returns></returns>
        unsafe public Defines.Status Get(out Defines.ColorCorrectionMode correctionMode)
        {
            int retVal = 0;
            // The return value is the mode, not a status. It is masked to the same bits as in the
            // two-argument Get.
            retVal = ApiWrapper.SetColorCorrection(m_CameraHandle, (int)ApiWrapper.Command.IS_GET_CCOR_MODE, (double*)null);
            correctionMode = (Defines.ColorCorrectionMode)(retVal & (int)ApiWrapper.Command.IS_CCOR_ENABLE_MASK);

            return (Defines.Status.Success);
        }

        /// <summary>
        /// Gets the mask of supported color correction modes
        /// </summary>
        /// <param name="correctionMode">Correction mode (none, normal correction, background 40% enhanced, high quality enhanced)</param> 
        /// <returns></returns>
        unsafe public Defines.Status GetSupported(out Defines.ColorCorrectionMode correctionMode)
        {
            int retVal = 0;
            // The return value is a mask of the supported modes, filtered to the same four bits as
            // the current mode.
            retVal = ApiWrapper.SetColorCorrection(m_CameraHandle, (int)ApiWrapper.Command.IS_GET_SUPPORTED_CCOR_MODE, (double*)null);
            correctionMode = (Defines.ColorCorrectionMode)(retVal & (int)ApiWrapper.Command.IS_CCOR_ENABLE_MASK);

            return (Defines.Status.Success);
        }

        /// <summary>
        /// Gets the default color correction mode
        /// </summary>
        /// <param name="correctionMode">Correction mode (none, normal correction, background 40% enhanced, high quality enhanced)</param> 
        /// <returns></returns>
        unsafe public Defines.Status GetDefault(out Defines.ColorCorrectionMode correctionMode)
        {
            int retCode = 0;
            Double f64Factor = 0.0;
            int nRet = 0;
            // The default mode comes back as the return value. f64Factor only gives the call a
            // valid pointer.
            nRet = ApiWrapper.SetColorCorrection(m_CameraHandle, (int)ApiWrapper.Command.IS_GET_DEFAULT_CCOR_MODE, &f64Factor);
            correctionMode = (Defines.ColorCorrectionMode)nRet;

            return (Defines.Status)(retCode);
        }

        /// <summary>
        /// Gets the default color correction factor [0-1.0]
        /// </summary>
        /// <param name="factor">Color correction factor</param> 
        /// <returns></returns>
        unsafe public Defines.Status GetDefault(out Double factor)
        {
            double f64Factor = 0;

            int retVal = ApiWrapper.SetColorCorrection(m_CameraHandle, (int)ApiWrapper.Command.IS_GET_CCOR_FACTOR_DEFAULT, &f64Factor);
            // On failure the factor is reported as 0 rather than whatever the driver left in
            // f64Factor.
            factor = retVal == (int)(Defines.Status.Success) ? f64Factor : 0;

            return (Defines.Status)(retVal);
        }

        /// <summary>
        /// Gets the color correction range
        /// </summary>
        /// <param name="range">Range with the minimum and maximum gain factor</param> 
        /// <returns></returns>
        unsafe public Defines.Status GetRange(out Types.Range<double> range)
        {
            Defines.Status retVal = Defines.Status.Success;

            Double f64MinFactor = 0.0;
            // Both limits are queried even if the first query fails.
            int nMinRet = ApiWrapper.SetColorCorrection(m_CameraHandle, (int)ApiWrapper.Command.IS_GET_CCOR_FACTOR_MIN, &f64MinFactor);

            Double f64MaxFactor = 0.0;
            int nMaxRet = ApiWrapper.SetColorCorrection(m_CameraHandle, (int)ApiWrapper.Command.IS_GET_CCOR_FACTOR_MAX, &f64MaxFactor);

            // range is never null. It is filled only when both queries succeed; otherwise its
            // bounds keep their defaults and the status is NoSuccess.
            range = new Types.Range<double>();
            if ((nMinRet == (int)Defines.Status.Success) && (nMaxRet == (int)Defines.Status.Success))
            {
                range.Minimum = f64MinFactor;
                range.Maximum = f64MaxFactor;               
            }
            else
            {
                retVal = Defines.Status.NoSuccess;
            }


            return (retVal);
        }

        #region API Definition, Structures and Wrapper Class

        /// <summary>
        /// Same 32/64-bit import pair as the other wrappers. The entry point serves both setting
        /// and querying, depending on the command in s32Enable.
        /// </summary>
        class ApiWrapper
        {
            #region Methods / Declaration

            [DllImport("ueye_api_64", CallingConvention = CallingConvention.Cdecl, EntryPoint="is_SetColorCorrection")]
            unsafe static extern  int SetColorCorrection_64(int s32CamHandle, int s32Enable, double* f64Factor);
            [DllImport("ueye_api", CallingConvention = CallingConvention.Cdecl, EntryPoint="is_SetColorCorrection")]
            unsafe static extern  int SetColorCorrection_32(int s32CamHandle, int s32Enable, double* f64Factor);

            unsafe public static int SetColorCorrection(int s32CamHandle, int s32Enable, double* f64Factor)
            {
                int retVal = 0;
                // IntPtr.Size is 8 only in a 64-bit process. The import for the other bitness is
                // never called, so its library is never loaded.
                bool isX64 = (IntPtr.Size == 8);       // determine if process is x64
                if (isX64)                             // Check the process (64bit or 32bit)
                {
                    retVal = SetColorCorrection_64(s32CamHandle, s32Enable, f64Factor);
                }
                else
                {

                    retVal = SetColorCorrection_32(s32CamHandle, s32Enable, f64Factor);
                }

                return retVal;
            }

            #endregion

            #region Structures / Declaration

            /// <summary>
            /// Query commands start at 0x8000, far above the mode and factor bits (0x100 at most),
            /// so a query cannot be mistaken for a mode to set. IS_CCOR_ENABLE is an alias of
            /// IS_CCOR_ENABLE_NORMAL (both 1). C# allows it to refer to a member declared later.
            /// </summary>
            public enum Command
            {
                /// <summary>
                /// get current color correction mode
                /// </summary>
                IS_GET_CCOR_MODE =	0x00008000,							
                /// <summary>
                /// get supported color correction modes
                /// </summary>
                IS_GET_SUPPORTED_CCOR_MODE =	0x00008001,	
                /// <summary>
                /// get default color correction mode
                /// </summary>
                IS_GET_DEFAULT_CCOR_MODE =	0x00008002,	
                /// <summary>
                /// get color correction factor
                /// </summary>
                IS_GET_CCOR_FACTOR =	0x00008003,				
                /// <summary>
                /// get color correction minimum factor
                /// </summary>
                IS_GET_CCOR_FACTOR_MIN =	0x00008004,				
                /// <summary>
                /// get color correction maximum factor
                /// </summary>
                IS_GET_CCOR_FACTOR_MAX =	0x00008005,				
                /// <summary>
                /// get default color correction factor
                /// </summary>
                IS_GET_CCOR_FACTOR_DEFAULT =	0x00008006,				

                /// <summary>
                /// disable color correction (Default)
                /// </summary>
                IS_CCOR_DISABLE =	0x0000,					
                /// <summary>
                /// Enable color correction
                /// </summary>
                IS_CCOR_ENABLE =	IS_CCOR_ENABLE_NORMAL,				
                /// <summary>
                /// Enable normal color correction
                /// </summary>
                IS_CCOR_ENABLE_NORMAL =	0x0001,				
                /// <summary>
                /// Enable background-optimized color correction 
                /// </summary>
                IS_CCOR_ENABLE_BG40_ENHANCED =	0x0002,		
                /// <summary>
                /// Enable high-quality-optimized color correction
                /// </summary>
                IS_CCOR_ENABLE_HQ_ENHANCED =	0x0004,		
                /// <summary>
                /// dynamical IR color correction
                /// </summary>
                IS_CCOR_SET_IR_AUTOMATIC =	0x0080,		
                /// <summary>
                /// sets the color correction factor
                /// </summary>
                IS_CCOR_FACTOR =	0x0100,		

                /// <summary>
                /// 0x1 | 0x2 | 0x4 | 0x80 = 0x87. IS_CCOR_FACTOR is not part of the mask, so it is
                /// stripped from every mode this class reports through the mask.
                /// </summary>
                IS_CCOR_ENABLE_MASK = 
                                        IS_CCOR_ENABLE_NORMAL |
                                        IS_CCOR_ENABLE_BG40_ENHANCED |
                                        IS_CCOR_ENABLE_HQ_ENHANCED |
                                        IS_CCOR_SET_IR_AUTOMATIC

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
