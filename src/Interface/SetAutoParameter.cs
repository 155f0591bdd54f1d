/*
 * Wraps the native is_SetAutoParameter call, which reads or writes an auto-control setting chosen
 * by a Command code through up to two double pointers. Each Func overload picks the 64- or 32-bit
 * import by IntPtr.Size and turns the raw int result into a Status through
 * InterfaceHelper.ConvertToStatusCode. The ref overload pins two managed doubles. The pointer
 * overloads pass the caller's pointers straight through, and the one-pointer form passes null as
 * the second value. Values holds minimum, maximum and default constants for several of the
 * settings.
 */
using System;
using System.Runtime.InteropServices;
using uEye.Defines;

namespace uEye.Interface {
    internal class SetAutoParameter {

        #region "API methods"

        /// <summary>
        /// Both imports bind the same entry point in different libraries, and only the one matching
        /// the process bitness is called. A DllImport library is loaded on first call, so the other
        /// library is never touched.
        /// </summary>
        [DllImport(Global.IdentAPI_X64, EntryPoint = "is_SetAutoParameter", CallingConvention = Global.CallingConvention)]
        private unsafe static extern int SetAutoParameter_64(int s32CamHandle, int s32Param, double* f64Value1, double* f64Value2);
        [DllImport(Global.IdentAPI_X86, EntryPoint = "is_SetAutoParameter", CallingConvention = Global.CallingConvention)]
        private unsafe static extern int SetAutoParameter_32(int s32CamHandle, int s32Param, double* f64Value1, double* f64Value2);

        #endregion

        #region ''' Common function wrapper '''

        /// <summary>
        /// Pins both ref doubles with fixed so the native side can write results back into the
        /// caller's variables. The pointers are valid only inside the fixed block, so the native
        /// call must stay inside it.
        /// </summary>
        public unsafe static Status Func(int s32CamHandle, int s32Param, ref double f64Value1, ref double f64Value2) {
            int statusRet = 0;
            fixed (double* ptr1 = &f64Value1, ptr2 = &f64Value2) {
                // IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one, which selects the
                // matching library.
                if (IntPtr.Size == 8)
                    statusRet = SetAutoParameter_64(s32CamHandle, s32Param, ptr1, ptr2);
                else
                    statusRet = SetAutoParameter_32(s32CamHandle, s32Param, ptr1, ptr2);
            }
            return InterfaceHelper.ConvertToStatusCode(statusRet);
        }

        /// <summary>
        /// No pinning happens here, so the caller must keep both pointers valid and any managed
        /// target fixed for the duration of the call.
        /// </summary>
        public unsafe static Status Func(int s32CamHandle, int s32Param, double* f64Value1, double* f64Value2) {
            int statusRet = 0;
            if (IntPtr.Size == 8)
                statusRet = SetAutoParameter_64(s32CamHandle, s32Param, f64Value1, f64Value2);
            else
                statusRet = SetAutoParameter_32(s32CamHandle, s32Param, f64Value1, f64Value2);
            return InterfaceHelper.ConvertToStatusCode(statusRet);
        }

        /// <summary>
        /// One-value commands: the second value pointer is null.
        /// </summary>
        public unsafe static Status Func(int s32CamHandle, int s32Param, double* f64Value1) {
            return Func(s32CamHandle, s32Param, f64Value1, null);
        }
        #endregion

        public class Types { }

        /// <summary>
        /// Many codes come in SET/GET pairs where the GET is the SET plus one, for example
        /// IS_SET_AUTO_SPEED 0x8006 and IS_GET_AUTO_SPEED 0x8007.
        /// </summary>
        public enum Command {
            IS_SET_AUTO_REFERENCE = 0x00008000,
            IS_GET_AUTO_REFERENCE = 0x00008001,
            IS_SET_AUTO_GAIN_MAX = 0x00008002,
            IS_GET_AUTO_GAIN_MAX = 0x00008003,
            IS_SET_AUTO_SHUTTER_MAX = 0x00008004,
            IS_GET_AUTO_SHUTTER_MAX = 0x00008005,
            IS_SET_AUTO_SPEED = 0x00008006,
            IS_GET_AUTO_SPEED = 0x00008007,
            IS_SET_AUTO_WB_OFFSET = 0x00008008,
            IS_GET_AUTO_WB_OFFSET = 0x00008009,
            IS_SET_AUTO_WB_GAIN_RANGE = 0x0000800A,
            IS_GET_AUTO_WB_GAIN_RANGE = 0x0000800B,
            IS_SET_AUTO_WB_SPEED = 0x0000800C,
            IS_GET_AUTO_WB_SPEED = 0x0000800D,
            IS_SET_AUTO_WB_ONCE = 0x0000800E,
            IS_GET_AUTO_WB_ONCE = 0x0000800F,
            IS_SET_AUTO_BRIGHTNESS_ONCE = 0x00008010,
            IS_GET_AUTO_BRIGHTNESS_ONCE = 0x00008011,
            IS_SET_AUTO_HYSTERESIS = 0x00008012,
            IS_GET_AUTO_HYSTERESIS = 0x00008013,
            IS_GET_AUTO_HYSTERESIS_RANGE = 0x00008014,
            IS_SET_AUTO_WB_HYSTERESIS = 0x00008015,
            IS_GET_AUTO_WB_HYSTERESIS = 0x00008016,
            IS_GET_AUTO_WB_HYSTERESIS_RANGE = 0x00008017,
            IS_SET_AUTO_SKIPFRAMES = 0x00008018,
            IS_GET_AUTO_SKIPFRAMES = 0x00008019,
            IS_GET_AUTO_SKIPFRAMES_RANGE = 0x0000801A,
            IS_SET_AUTO_WB_SKIPFRAMES = 0x0000801B,
            IS_GET_AUTO_WB_SKIPFRAMES = 0x0000801C,
            IS_GET_AUTO_WB_SKIPFRAMES_RANGE = 0x0000801D,
            IS_SET_SENS_AUTO_SHUTTER_PHOTOM = 0x0000801E,
            IS_SET_SENS_AUTO_GAIN_PHOTOM = 0x0000801F,
            IS_GET_SENS_AUTO_SHUTTER_PHOTOM = 0x00008020,
            IS_GET_SENS_AUTO_GAIN_PHOTOM = 0x00008021,
            IS_GET_SENS_AUTO_SHUTTER_PHOTOM_DEF = 0x00008022,
            IS_GET_SENS_AUTO_GAIN_PHOTOM_DEF = 0x00008023,
            IS_SET_SENS_AUTO_CONTRAST_CORRECTION = 0x00008024,
            IS_GET_SENS_AUTO_CONTRAST_CORRECTION = 0x00008025,
            IS_GET_SENS_AUTO_CONTRAST_CORRECTION_RANGE = 0x00008026,
            IS_GET_SENS_AUTO_CONTRAST_CORRECTION_INC = 0x00008027,
            IS_GET_SENS_AUTO_CONTRAST_CORRECTION_DEF = 0x00008028,
            IS_SET_SENS_AUTO_CONTRAST_FDT_AOI_ENABLE = 0x00008029,
            IS_GET_SENS_AUTO_CONTRAST_FDT_AOI_ENABLE = 0x00008030,
            IS_SET_SENS_AUTO_BACKLIGHT_COMP = 0x00008031,
            IS_GET_SENS_AUTO_BACKLIGHT_COMP = 0x00008032,
            IS_GET_SENS_AUTO_BACKLIGHT_COMP_RANGE = 0x00008033,
            IS_GET_SENS_AUTO_BACKLIGHT_COMP_INC = 0x00008034,
            IS_GET_SENS_AUTO_BACKLIGHT_COMP_DEF = 0x00008035,
            IS_SET_ANTI_FLICKER_MODE = 0x00008036,
            IS_GET_ANTI_FLICKER_MODE = 0x00008037,
            IS_GET_ANTI_FLICKER_MODE_DEF = 0x00008038,
            IS_GET_AUTO_REFERENCE_DEF = 0x00008039,
            IS_GET_AUTO_WB_OFFSET_DEF = 0x0000803A,
            IS_GET_AUTO_WB_OFFSET_MIN = 0x0000803B,
            IS_GET_AUTO_WB_OFFSET_MAX = 0x0000803C,

            /// <summary>
            /// The enable switches form a separate block of SET/GET pairs starting at 0x8800.
            /// </summary>
            IS_SET_ENABLE_AUTO_GAIN = 0x00008800,
            IS_GET_ENABLE_AUTO_GAIN = 0x00008801,
            IS_SET_ENABLE_AUTO_SHUTTER = 0x00008802,
            IS_GET_ENABLE_AUTO_SHUTTER = 0x00008803,
            IS_SET_ENABLE_AUTO_WHITEBALANCE = 0x00008804,
            IS_GET_ENABLE_AUTO_WHITEBALANCE = 0x00008805,
            IS_SET_ENABLE_AUTO_FRAMERATE = 0x00008806,
            IS_GET_ENABLE_AUTO_FRAMERATE = 0x00008807,
            IS_SET_ENABLE_AUTO_SENSOR_GAIN = 0x00008808,
            IS_GET_ENABLE_AUTO_SENSOR_GAIN = 0x00008809,
            IS_SET_ENABLE_AUTO_SENSOR_SHUTTER = 0x00008810,
            IS_GET_ENABLE_AUTO_SENSOR_SHUTTER = 0x00008811,
            IS_SET_ENABLE_AUTO_SENSOR_GAIN_SHUTTER = 0x00008812,
            IS_GET_ENABLE_AUTO_SENSOR_GAIN_SHUTTER = 0x00008813,
            IS_SET_ENABLE_AUTO_SENSOR_FRAMERATE = 0x00008814,
            IS_GET_ENABLE_AUTO_SENSOR_FRAMERATE = 0x00008815,
            IS_SET_ENABLE_AUTO_SENSOR_WHITEBALANCE = 0x00008816,
            IS_GET_ENABLE_AUTO_SENSOR_WHITEBALANCE = 0x00008817
        }
        /// <summary>
        /// Several members share values; for example, IS_MIN_AUTO_SPEED and
        /// IS_MIN_AUTO_BRIGHT_REFERENCE are both 0. Converting a number back to a name with
        /// ToString can therefore return either member.
        /// </summary>
        public enum Values {
            IS_MIN_AUTO_BRIGHT_REFERENCE = 0,   // IS_AUTO_BRIGHT_MIN_REF 
            /// <summary>
            /// The brightness reference spans 0 to 255, and its default of 128 is the midpoint
            /// 127.5 rounded up.
            /// </summary>
            IS_MAX_AUTO_BRIGHT_REFERENCE = 255, // IS_AUTO_BRIGHT_MAX_REF 
            IS_DEFAULT_AUTO_BRIGHT_REFERENCE = 128, // IS_AUTO_BRIGHT_REF_DEFAULT 

            IS_MIN_AUTO_SPEED = 0,          // IS_AUTO_SPEED_MIN
            IS_MAX_AUTO_SPEED = 100,        // IS_AUTO_SPEED_MAX
            IS_DEFAULT_AUTO_SPEED = 50,     // IS_AUTO_SPEED_DEFAULT 

            IS_DEFAULT_AUTO_WB_OFFSET = 0, // IS_AUTO_WB_OFFSET_DEFAULT  
            /// <summary>
            /// The white-balance offset is the only signed range here, running from -50 to 50
            /// around its default of 0.
            /// </summary>
            IS_MIN_AUTO_WB_OFFSET = -50,   // IS_AUTO_WB_OFFSET_MIN 
            IS_MAX_AUTO_WB_OFFSET = 50,    // IS_AUTO_WB_OFFSET_MAX 

            IS_DEFAULT_AUTO_WB_SPEED = 50, // IS_AUTO_WB_SPEED_DEFAULT 
            IS_MIN_AUTO_WB_SPEED = 0,      // IS_AUTO_WB_SPEED_MIN 
            IS_MAX_AUTO_WB_SPEED = 100,    // IS_AUTO_WB_SPEED_MAX 

            IS_MIN_AUTO_WB_REFERENCE = 0,    // IS_AUTO_WB_MIN_REF 
            IS_MAX_AUTO_WB_REFERENCE = 255,  // IS_AUTO_WB_MAX_REF 
        }
    }
}
