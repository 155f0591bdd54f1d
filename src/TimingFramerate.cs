/*
 * Handles frame rate and frame time through three native functions, each imported from both
 * ueye_api_64 and ueye_api. The private ApiWrapper picks the 64-bit import when IntPtr.Size is 8.
 * Setting and reading both go through SetFrameRate: reads pass one of two special command values
 * in place of a rate, and the result comes back in the out parameter. The frame-rate range is not
 * queried directly but derived from the frame-time range by reciprocals, and the Range overloads
 * wrap the three-value methods.
 */
using System;
using System.Runtime.InteropServices;

namespace uEye
{
    /// <summary>
    /// TimingFramerate.
    /// </summary>
    public class TimingFramerate : IBaseSubCamera
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TimingFramerate"/> class.
        /// </summary>
        /// <param name="camParent">The cam parent.</param>
        public TimingFramerate(Camera camParent) : base(camParent)
        {
        }

        internal TimingFramerate() : base()
        {
        }

        /// <summary>
        /// Sets the specified f64 value.
        /// </summary>
        /// <param name="f64Value">The f64 value.</param>
        /// <param name="f64NewValue">The f64 new value.</param>
        public Defines.Status Set(double f64Value, out double f64NewValue)
        {
            // The native int status is cast to Defines.Status, and the rate the native call writes
            // back goes to f64NewValue.
            return (Defines.Status)ApiWrapper.SetFrameRate(m_CameraHandle, f64Value, out f64NewValue);
        }

        public Defines.Status Set(double f64Value)
        {
            // This overload discards the written-back rate for callers that need only the status.
            double f64NewValue;
            return Set(f64Value, out f64NewValue);
        }

        /// <summary>
        /// Gets the specified f64 value.
        /// </summary>
        /// <param name="f64Value">The f64 value.</param>
        public Defines.Status Get(out double f64Value)
        {
            // Reading reuses SetFrameRate, passing IS_GET_FRAMERATE (0x8000) cast to double as the
            // value argument, so the current rate arrives in f64Value.
            return (Defines.Status)ApiWrapper.SetFrameRate(m_CameraHandle, (double)ApiWrapper.Command.IS_GET_FRAMERATE, out f64Value);
        }

        /// <summary>
        /// Gets the current FPS.
        /// </summary>
        /// <param name="f64Value">The f64 value.</param>
        public Defines.Status GetCurrentFps(out double f64Value)
        {
            // This uses its own native entry point, is_GetFramesPerSecond, rather than the
            // SetFrameRate path used by Get.
            return (Defines.Status)ApiWrapper.GetFramesPerSecond(m_CameraHandle, out f64Value);
        }

        /// <summary>
        /// Gets the frame time range.
        /// </summary>
        /// <param name="f64MinFrametime">The f64 min frametime.</param>
        /// <param name="f64MaxFrametime">The f64 max frametime.</param>
        /// <param name="f64IncFrametime">The f64 inc frametime.</param>
        public Defines.Status GetFrameTimeRange(out double f64MinFrametime, out double f64MaxFrametime, out double f64IncFrametime)
        {
            // Outputs are set to 0 first and then passed to the wrapper, which pins them and hands
            // their addresses to the native call.
            f64MinFrametime = f64MaxFrametime = f64IncFrametime = 0;
            return (Defines.Status)ApiWrapper.GetFrameTimeRange(m_CameraHandle, out f64MinFrametime, out f64MaxFrametime, out f64IncFrametime);
        }

        /// <summary>
        /// Gets the frame time range.
        /// </summary>
        /// <param name="range">The range.</param>
        public Defines.Status GetFrameTimeRange(out Types.Range<double> range)
        {
            double min, max;
            double increment = 0;

            // A new Range is returned even on failure, with its fields left at their defaults.
            range = new Types.Range<double>();

            Defines.Status ret = GetFrameTimeRange(out min, out max, out increment);

            if (ret == Defines.Status.Success)
            {
                range.Minimum = min;
                range.Maximum = max;
                range.Increment = increment;
            }

            return ret;
        }

        /// <summary>
        /// Gets the frame rate range.
        /// </summary>
        /// <param name="f64MinFramerate">The f64 min framerate.</param>
        /// <param name="f64MaxFramerate">The f64 max framerate.</param>
        /// <param name="f64IncFramerate">The f64 inc framerate.</param>
        public Defines.Status GetFrameRateRange(out double f64MinFramerate, out double f64MaxFramerate, out double f64IncFramerate)
        {
            int ret = 0;
            double minFrameTime = 0;
            double maxFrameTime = 0;
            double incFrameTime = 0;


            // A rate is the reciprocal of a time, so the longest frame time gives the slowest rate
            // and the shortest gives the fastest. For example, a time range of 0.01 s to 1 s gives
            // rates of 1 to 100 fps.
            f64MinFramerate = f64MaxFramerate = f64IncFramerate = 0;
            ret = ApiWrapper.GetFrameTimeRange(m_CameraHandle, out minFrameTime, out maxFrameTime, out incFrameTime);
            if (ret == (int)Defines.Status.Success)
            {
                // A non-positive maximum time would mean dividing by zero, so InvalidParameter is
                // returned instead; outputs set so far keep their values and the rest stay 0.
                if (maxFrameTime > 0)
                {
                    f64MinFramerate = 1 / maxFrameTime;
                }
                else
                {
                    return Defines.Status.InvalidParameter;
                }
                if (minFrameTime > 0)
                {
                    f64MaxFramerate = 1 / minFrameTime;
                }
                else
                {
                    return Defines.Status.InvalidParameter;
                }
                if (minFrameTime > 0)
                {
                    // The increment is the rate step between the two shortest frame times. With
                    // minFrameTime 0.01 s and incFrameTime 0.01 s it is 1/0.01 − 1/0.02 = 100 − 50
                    // = 50 fps.
                    f64IncFramerate = (1 / minFrameTime) - (1 / (minFrameTime + incFrameTime));
                }
                else
                {
                    return Defines.Status.InvalidParameter;
                }
            }
            // A failed frame-time query returns its own status, with all three rates still 0.
            return (Defines.Status)ret;
        }

        /// <summary>
        /// Gets the frame rate range.
        /// </summary>
        /// <param name="range">The range.</param>
        public Defines.Status GetFrameRateRange(out Types.Range<double> range)
        {
            double min, max;
            double increment = 0;

            range = new Types.Range<double>();

            Defines.Status ret = GetFrameRateRange(out min, out max, out increment);

            if (ret == Defines.Status.Success)
            {
                range.Minimum = min;
                range.Maximum = max;
                range.Increment = increment;
            }

            return ret;
        }

        /// <summary>
        /// Gets the default.
        /// </summary>
        /// <param name="f64Value">The f64 value.</param>
        public Defines.Status GetDefault(out double f64Value)
        {
            // The default rate is read the same way as the current one, passing
            // IS_GET_DEFAULT_FRAMERATE (0x8001) as the value.
            return (Defines.Status)ApiWrapper.SetFrameRate(m_CameraHandle, (double)ApiWrapper.Command.IS_GET_DEFAULT_FRAMERATE, out f64Value);
        }

        /// <summary>
        /// Private adapter that picks between the 64-bit and 32-bit imports of each function at
        /// call time and pins managed outputs so native code can write through pointers.
        /// </summary>
        private class ApiWrapper
        {
            /// <summary>
            /// Both imports of a function share the same entry point and the Cdecl convention; only
            /// the library name differs.
            /// </summary>
            [DllImport("ueye_api_64", CallingConvention = CallingConvention.Cdecl, EntryPoint = "is_GetFrameTimeRange")]
            private static extern unsafe int GetFrameTimeRange_64(int s32Cam, double* f64Min, double* f64Max, double* f64Intervall);

            [DllImport("ueye_api",    CallingConvention = CallingConvention.Cdecl, EntryPoint = "is_GetFrameTimeRange")]
            private static extern unsafe int GetFrameTimeRange_32(int s32Cam, double* f64Min, double* f64Max, double* f64Intervall);

            [DllImport("ueye_api_64", CallingConvention = CallingConvention.Cdecl, EntryPoint = "is_SetFrameRate")]
            private static extern unsafe int SetFrameRate_64(int s32Cam, double f64Value, double* f64Ret);

            [DllImport("ueye_api",    CallingConvention = CallingConvention.Cdecl, EntryPoint = "is_SetFrameRate")]
            private static extern unsafe int SetFrameRate_32(int s32Cam, double f64Value, double* f64Ret);

            [DllImport("ueye_api_64", CallingConvention = CallingConvention.Cdecl, EntryPoint = "is_GetFramesPerSecond")]
            private static extern unsafe int GetFramesPerSecond_64(int s32Cam, double* f64Value);

            [DllImport("ueye_api",    CallingConvention = CallingConvention.Cdecl, EntryPoint = "is_GetFramesPerSecond")]
            private static extern unsafe int GetFramesPerSecond_32(int s32Cam, double* f64Value);


            public static unsafe int GetFrameTimeRange(int s32Cam, out double f64Min, out double f64Max, out double f64Intervall)
            {
                int returnInt = 0;

                // Nested fixed blocks pin all three outputs at once, because the single native
                // call writes to all of them.
                fixed (double* l_pf64Min = &f64Min)
                {
                    fixed (double* l_pf64Max = &f64Max)
                    {
                        fixed (double* l_pf64Intervall = &f64Intervall)
                        {
                            // IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one, so this
                            // selects the library that matches the process.
                            if (IntPtr.Size == 8)
                            {
                                returnInt = GetFrameTimeRange_64(s32Cam, l_pf64Min, l_pf64Max, l_pf64Intervall);
                            }
                            else
                            {
                                returnInt = GetFrameTimeRange_32(s32Cam, l_pf64Min, l_pf64Max, l_pf64Intervall);
                            }
                        }
                    }
                }

                return returnInt;
            }

            public static unsafe int SetFrameRate(int s32Cam, double f64Value, out double f64Ret)
            {
                int l_wrapperReturn = 0;

                // The out parameter is pinned so the native call can write the resulting rate
                // straight into the caller's variable.
                fixed (double* l_pf64Ret = &f64Ret)
                {
                    if (IntPtr.Size == 8)
                    {
                        l_wrapperReturn = SetFrameRate_64(s32Cam, f64Value, l_pf64Ret);
                    }
                    else
                    {
                        l_wrapperReturn = SetFrameRate_32(s32Cam, f64Value, l_pf64Ret);
                    }
                }
                return l_wrapperReturn;
            }

            public static unsafe int GetFramesPerSecond(int s32Cam, out double f64Value)
            {
                int l_wrapperReturn = 0;

                // As above, pinning lets the native call write the measured value directly into
                // the out parameter.
                fixed (double* l_pf64Value = &f64Value)
                {
                    if (IntPtr.Size == 8)
                    {
                        l_wrapperReturn = GetFramesPerSecond_64(s32Cam, l_pf64Value);
                    }
                    else
                    {
                        l_wrapperReturn = GetFramesPerSecond_32(s32Cam, l_pf64Value);
                    }
                }

                return l_wrapperReturn;
            }

            public class Types
            {
            }

            /// <summary>
            /// Special values passed as the requested rate that make SetFrameRate act as a read.
            /// </summary>
            public enum Command
            {
                IS_GET_FRAMERATE                 = 0x8000,
                IS_GET_DEFAULT_FRAMERATE         = 0x8001,
            }
        }
    }
}
