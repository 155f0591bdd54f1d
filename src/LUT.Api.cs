/*
 * Turns the camera's lookup table on or off and writes or reads its per-channel double values
 * through the native LUT calls in ApiWrapper, returning each native result cast to a status. The
 * enabled state is also cached in m_bIsLutEnabled: SetEnable writes it, and GetEnable and the
 * Enabled property read it, so it reflects what was last requested through this object. The value
 * methods pin managed arrays so the native side works on them in place.
 */
using System;
using System.Linq;

namespace uEye
{
    partial class LUT : IBaseSubCamera
    {
        /// <summary>
        /// Enable the LUT
        /// </summary>
        /// <param name="bEnable">Status</param>
        /// <returns></returns>
        public unsafe Defines.Status SetEnable(bool bEnable)
        {
            int iRet = 0;
            uint uiMode = 0;

            // Enabling sends only the enable command bit as the mode; disabling sends mode 0, with
            // no command bits set.
            if (bEnable)
            {
                // The cached flag is written before the native call and is not reverted
                // afterwards, so it holds the requested state even when the call returns an error
                // status.
                m_bIsLutEnabled = true;
                uiMode = (uint)ApiWrapper.Command.IS_ENABLE_CAMERA_LUT; 
            }
            else
            {
                m_bIsLutEnabled = false;
                uiMode = 0;
            }

            // set LUt mode
            iRet = ApiWrapper.SetCameraLUT(m_CameraHandle, uiMode, 0, null, null, null);
            return (uEye.Defines.Status)iRet; 
        }


        /// <summary>
        /// Set user values.
        /// </summary>
        /// <param name="f64Red">Red channel.</param>
        /// <param name="f64Green">Green channel.</param>
        /// <param name="f64Blue">Blue channel.</param>
        /// <returns></returns>
        public unsafe Defines.Status SetValuesUser(double[] f64Red, double[] f64Green, double[] f64Blue)
        {
            int iRet = 0;
            uint uiEntries = 0;

            // The entry count is taken from the red array alone, and the same count is passed for
            // green and blue, so all three arrays need at least that many elements; a null red
            // array makes Count throw ArgumentNullException.
            uiEntries = System.Convert.ToUInt32(f64Red.Count<double>());

            // The nested fixed blocks pin all three arrays so the garbage collector cannot move
            // them while the native side uses the pointers, which are valid only inside these
            // blocks.
            fixed (double* pf64Red = f64Red)
            {
                fixed (double* pf64Green = f64Green)
                {
                    fixed (double* pf64Blue = f64Blue)
                    {
                        iRet = ApiWrapper.SetCameraLUT(m_CameraHandle,
                                                       (uint)ApiWrapper.Command.IS_SET_CAMERA_LUT_VALUES,
                                                       uiEntries, 
                                                       pf64Red, pf64Green, pf64Blue);
                    }
                }
            }
            return (uEye.Defines.Status)iRet; 
        }


        /// <summary>
        /// Gets the currently set LUT values.
        /// </summary>
        /// <param name="f64Red">Red channel.</param>
        /// <param name="f64Green">Green channel.</param>
        /// <param name="f64Blue">Blue channel.</param>
        /// <returns></returns>
        public unsafe Defines.Status GetValuesUser(out double[] f64Red, out double[] f64Green, out double[] f64Blue)
        {
            int iRet = 0;
            // The read size is fixed at 64 entries per channel, so the caller always receives
            // three 64-element arrays.
            uint uiEntries = 64;

            // create aray
            f64Red = new double[uiEntries];
            f64Green = new double[uiEntries];
            f64Blue = new double[uiEntries];

            // get values
            fixed (double* pf64Red = f64Red)
            {
                fixed (double* pf64Green = f64Green)
                {
                    fixed (double* pf64Blue = f64Blue)
                    {
                        // The arrays are created before the call, so a failed status still hands
                        // back 64-element arrays, left at zero unless the native side wrote into
                        // them.
                        iRet = ApiWrapper.GetCameraLUT(m_CameraHandle,
                                                       (uint)ApiWrapper.Command.IS_GET_CAMERA_LUT_USER,
                                                       uiEntries,
                                                       pf64Red, pf64Green, pf64Blue);
                    }
                }
            }
            return (uEye.Defines.Status)iRet;
        }


        /// <summary>
        /// Gets the currently set LUT values.
        /// </summary>
        /// <param name="f64Red">Red channel.</param>
        /// <param name="f64Green">Green channel.</param>
        /// <param name="f64Blue">Blue channel.</param>
        /// <returns></returns>
        public unsafe Defines.Status GetValuesComplete(out double[] f64Red, out double[] f64Green, out double[] f64Blue)
        {
            int iRet = 0;
            uint uiEntries = 64;

            // create aray
            f64Red = new double[uiEntries];
            f64Green = new double[uiEntries];
            f64Blue = new double[uiEntries];

            // get values
            fixed (double* pf64Red = f64Red)
            {
                fixed (double* pf64Green = f64Green)
                {
                    fixed (double* pf64Blue = f64Blue)
                    {
                        // This differs from GetValuesUser only in the command value sent to the
                        // native call.
                        iRet = ApiWrapper.GetCameraLUT(m_CameraHandle,
                                                       (uint)ApiWrapper.Command.IS_GET_CAMERA_LUT_COMPLETE,
                                                       uiEntries,
                                                       pf64Red, pf64Green, pf64Blue);
                    }
                }
            }
            return (uEye.Defines.Status)iRet; 
        }


        /// <summary>
        /// Gets whether the LUT is enabled.
        /// </summary>
        /// <param name="bEnable"></param>
        /// <returns></returns>
        public Defines.Status GetEnable(out bool bEnable)
        {
            int iRet = 0;

            // Reports the cached flag without asking the camera, so the returned status is always
            // the cast of 0.
            bEnable = m_bIsLutEnabled;
            return (uEye.Defines.Status)iRet;
        }
    }
}
