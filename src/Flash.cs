/*
 * Reads and sets a camera's flash output through the native is_IO entry point. Each method fills
 * either a single UInt32 or an IO_FLASH_PARAMS struct on the stack, passes its address and byte
 * size with one flash command code, and casts the native return code to uEye.Defines.Status.
 * Getters that use the struct copy its fields to their out parameters only after a successful
 * call. The two range getters chain three calls (minimum, maximum, increment) and stop at the
 * first failure. Every call uses the m_CameraHandle inherited from IBaseSubCamera.
 */
using System;
using System.Runtime.InteropServices;

namespace uEye
{
    namespace Types
    {
    }
    #region Helper

    public class Flash : IBaseSubCamera
    {
        public Flash(Camera camParent) : base(camParent) { }
        internal Flash() { }

        /// <summary>
        /// u32Value is a by-value parameter on the stack, so its address can be taken without
        /// pinning. Marshal.SizeOf reports 4 bytes for a UInt32, and that count tells is_IO how
        /// much to read.
        /// </summary>
        public unsafe uEye.Defines.Status SetMode(UInt32 u32Value)
        {
            Int32 s = 0;
            s = ApiWrapper.IO(this.m_CameraHandle, (UInt32)ApiWrapper.Command.IS_IO_CMD_FLASH_SET_MODE, (void*)&u32Value, (UInt32)Marshal.SizeOf(u32Value));
            return ((uEye.Defines.Status)s);
        }

        public unsafe uEye.Defines.Status GetMode(out UInt32 u32Value)
        {
            Int32 s = 0;
            // An out parameter may refer to a field of a heap object, so it is pinned with fixed
            // for the duration of the native call. The mode is written straight into the caller's
            // variable, with no Success check on this side.
            fixed (UInt32* pValue = &u32Value)
            {
                s = ApiWrapper.IO(this.m_CameraHandle, (UInt32)ApiWrapper.Command.IS_IO_CMD_FLASH_GET_MODE, (void*)pValue, (UInt32)Marshal.SizeOf(u32Value));
            }
            return ((uEye.Defines.Status)s);
        }

        public unsafe uEye.Defines.Status SetParams(UInt32 u32Delay, UInt32 u32Duration)
        {
            Int32 s = 0;
            // A new struct starts with both fields zero. Marshal.SizeOf gives 8 bytes for its two
            // UInt32 fields, and that is the size is_IO is told to use.
            ApiWrapper.Types.IO_FLASH_PARAMS sFlashParams = new ApiWrapper.Types.IO_FLASH_PARAMS();
            sFlashParams.u32Delay = u32Delay;
            sFlashParams.u32Duration = u32Duration;

            s = ApiWrapper.IO(this.m_CameraHandle, (UInt32)ApiWrapper.Command.IS_IO_CMD_FLASH_SET_PARAMS, (void*)&sFlashParams, (UInt32)Marshal.SizeOf(sFlashParams));
            return ((uEye.Defines.Status)s);
        }

        public unsafe uEye.Defines.Status GetParams(out UInt32 u32Delay, out UInt32 u32Duration)
        {
            Int32 s = 0;
            ApiWrapper.Types.IO_FLASH_PARAMS sFlashParams = new ApiWrapper.Types.IO_FLASH_PARAMS();
            // Both outs are preset to zero so that a failed call reports zeros. They are
            // overwritten only when the status equals Success.
            u32Delay = u32Duration = 0;

            s = ApiWrapper.IO(this.m_CameraHandle, (UInt32)ApiWrapper.Command.IS_IO_CMD_FLASH_GET_PARAMS, (void*)&sFlashParams, (UInt32)Marshal.SizeOf(sFlashParams));
            if (s == (Int32)uEye.Defines.Status.Success)
            {
                u32Delay = sFlashParams.u32Delay;
                u32Duration = sFlashParams.u32Duration;
            }

            return ((uEye.Defines.Status)s);
        }

        /// <summary>
        /// Each of the three commands fills both fields of the same struct, but this method keeps
        /// only u32Delay from each. The struct is reused, so every call overwrites what the
        /// previous one wrote.
        /// </summary>
        public unsafe uEye.Defines.Status GetDelayRange(out UInt32 u32Min, out UInt32 u32Max, out UInt32 u32Inc)
        {
            Int32 s = 0;
            ApiWrapper.Types.IO_FLASH_PARAMS sFlashParams = new ApiWrapper.Types.IO_FLASH_PARAMS();
            u32Min = u32Max = u32Inc = 0;

            s = ApiWrapper.IO(this.m_CameraHandle, (UInt32)ApiWrapper.Command.IS_IO_CMD_FLASH_GET_PARAMS_MIN, (void*)&sFlashParams, (UInt32)Marshal.SizeOf(sFlashParams));
            // On failure the method returns at once. For example, if the MAX call fails, u32Min
            // keeps the value already read while u32Max and u32Inc stay zero.
            if (s == (Int32)uEye.Defines.Status.Success)
                u32Min = sFlashParams.u32Delay;
            else
                return ((uEye.Defines.Status)s);

            s = ApiWrapper.IO(this.m_CameraHandle, (UInt32)ApiWrapper.Command.IS_IO_CMD_FLASH_GET_PARAMS_MAX, (void*)&sFlashParams, (UInt32)Marshal.SizeOf(sFlashParams));
            if (s == (Int32)uEye.Defines.Status.Success)
                u32Max = sFlashParams.u32Delay;
            else
                return ((uEye.Defines.Status)s);

            s = ApiWrapper.IO(this.m_CameraHandle, (UInt32)ApiWrapper.Command.IS_IO_CMD_FLASH_GET_PARAMS_INC, (void*)&sFlashParams, (UInt32)Marshal.SizeOf(sFlashParams));
            if (s == (Int32)uEye.Defines.Status.Success)
                u32Inc = sFlashParams.u32Delay;
            else
                return ((uEye.Defines.Status)s);

            // Reached only when all three calls succeeded, because every failing branch has
            // already returned, so s is Success here.
            return ((uEye.Defines.Status)s);
        }

        /// <summary>
        /// Same three-call sequence as GetDelayRange, keeping u32Duration instead of u32Delay.
        /// Reading both ranges through the two methods therefore issues six native calls, although
        /// each call fills both fields.
        /// </summary>
        public unsafe uEye.Defines.Status GetDurationRange(out UInt32 u32Min, out UInt32 u32Max, out UInt32 u32Inc)
        {
            Int32 s = 0;
            ApiWrapper.Types.IO_FLASH_PARAMS sFlashParams = new ApiWrapper.Types.IO_FLASH_PARAMS();

            u32Min = u32Max = u32Inc = 0;

            s = ApiWrapper.IO(this.m_CameraHandle, (UInt32)ApiWrapper.Command.IS_IO_CMD_FLASH_GET_PARAMS_MIN, (void*)&sFlashParams, (UInt32)Marshal.SizeOf(sFlashParams));
            if (s == (Int32)uEye.Defines.Status.Success)
                u32Min = sFlashParams.u32Duration;
            else
                return ((uEye.Defines.Status)s);

            s = ApiWrapper.IO(this.m_CameraHandle, (UInt32)ApiWrapper.Command.IS_IO_CMD_FLASH_GET_PARAMS_MAX, (void*)&sFlashParams, (UInt32)Marshal.SizeOf(sFlashParams));
            if (s == (Int32)uEye.Defines.Status.Success)
                u32Max = sFlashParams.u32Duration;
            else
                return ((uEye.Defines.Status)s);

            s = ApiWrapper.IO(this.m_CameraHandle, (UInt32)ApiWrapper.Command.IS_IO_CMD_FLASH_GET_PARAMS_INC, (void*)&sFlashParams, (UInt32)Marshal.SizeOf(sFlashParams));
            if (s == (Int32)uEye.Defines.Status.Success)
                u32Inc = sFlashParams.u32Duration;
            else
                return ((uEye.Defines.Status)s);

            return ((uEye.Defines.Status)s);
        }

        /// <summary>
        /// As in GetMode, the native side writes into the pinned caller variable and the value is
        /// handed back without a Success check.
        /// </summary>
        public unsafe uEye.Defines.Status GetSupportedGPIOs(out UInt32 u32Value)
        {
            Int32 s = 0;
            fixed (UInt32* pValue = &u32Value)
            {
                s = ApiWrapper.IO(this.m_CameraHandle, (UInt32)ApiWrapper.Command.IS_IO_CMD_FLASH_GET_SUPPORTED_GPIOS, (void*)pValue, (UInt32)Marshal.SizeOf(u32Value));
            }
            return ((uEye.Defines.Status)s);
        }

        public unsafe uEye.Defines.Status GetGlobalParams(out UInt32 u32GlobalDelay, out UInt32 u32GlobalDuration)
        {
            Int32 s = 0;
            ApiWrapper.Types.IO_FLASH_PARAMS sFlashParams = new ApiWrapper.Types.IO_FLASH_PARAMS();
            // Outs start at zero and take the global delay and duration from the same two struct
            // fields that GetParams reads, only after Success.
            u32GlobalDelay = u32GlobalDuration = 0;

            s = ApiWrapper.IO(this.m_CameraHandle, (UInt32)ApiWrapper.Command.IS_IO_CMD_FLASH_GET_GLOBAL_PARAMS, (void*)&sFlashParams, (UInt32)Marshal.SizeOf(sFlashParams));
            if (s == (Int32)uEye.Defines.Status.Success)
            {
                u32GlobalDelay = sFlashParams.u32Delay;
                u32GlobalDuration = sFlashParams.u32Duration;
            }

            return ((uEye.Defines.Status)s);
        }

        public unsafe uEye.Defines.Status ApplyGlobalParams()
        {
            Int32 s = 0;
            // The struct is passed zeroed, with no field set by this method; it gives is_IO a
            // buffer of the size it is told about.
            ApiWrapper.Types.IO_FLASH_PARAMS sFlashParams = new ApiWrapper.Types.IO_FLASH_PARAMS();

            s = ApiWrapper.IO(this.m_CameraHandle, (UInt32)ApiWrapper.Command.IS_IO_CMD_FLASH_APPLY_GLOBAL_PARAMS, (void*)&sFlashParams, (UInt32)Marshal.SizeOf(sFlashParams));
            return ((uEye.Defines.Status)s);
        }

        #region ApiWrapper
        /// <summary>
        /// Private bridge to is_IO that picks the native library matching the bitness of the
        /// running process.
        /// </summary>
        class ApiWrapper
        {
            // is_IO() is a not threadsafe, so you have to be sure, not to use the same Camera object in parallel.
            unsafe public static Int32 IO(Int32 s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam)
            {
                // IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one, which selects the
                // matching DLL. A process cannot load a DLL of the other bitness, so this choice
                // has to follow the process.
                if (IntPtr.Size == 8)
                    return IO_64(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                else
                    return IO_32(s32CamHandle, u32Command, pParam, u32SizeOfParam);
            }

            [DllImport("ueye_api_64.dll", EntryPoint = "is_IO")]
            unsafe private static extern Int32 IO_64(Int32 s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam);

            /// <summary>
            /// The 32-bit import states Cdecl explicitly, while the 64-bit import keeps the
            /// default. On x64 there is only one calling convention, so the default is enough
            /// there.
            /// </summary>
            [DllImport("ueye_api.dll", EntryPoint = "is_IO", CallingConvention = CallingConvention.Cdecl)]
            unsafe private static extern Int32 IO_32(Int32 s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam);

            /// <summary>
            /// The numeric values are the command codes is_IO receives, so they must not be
            /// renumbered. This class sends only the flash entries 11 to 20.
            /// </summary>
            public enum Command
            {
                IS_IO_CMD_GPIOS_GET_SUPPORTED				    = 1, // Get the major GPIOs supported be the current camera.
	            IS_IO_CMD_GPIOS_GET_SUPPORTED_INPUTS		    = 2,
	            IS_IO_CMD_GPIOS_GET_SUPPORTED_OUTPUTS		    = 3,
	            IS_IO_CMD_GPIOS_GET_DIRECTION				    = 4,
	            IS_IO_CMD_GPIOS_SET_DIRECTION				    = 5,
	            IS_IO_CMD_GPIOS_GET_STATE					    = 6,
	            IS_IO_CMD_GPIOS_SET_STATE					    = 7,
	            IS_IO_CMD_LED_GET_STATE						    = 8,
	            IS_IO_CMD_LED_SET_STATE						    = 9,
	            IS_IO_CMD_LED_TOGGLE_STATE					    = 10,

                // Flash
	            IS_IO_CMD_FLASH_GET_GLOBAL_PARAMS			    = 11, // Get individual and global params.
	            IS_IO_CMD_FLASH_APPLY_GLOBAL_PARAMS			    = 12, // Apply global params to selected gpio.
	            IS_IO_CMD_FLASH_GET_SUPPORTED_GPIOS			    = 13,
	            IS_IO_CMD_FLASH_GET_PARAMS_MIN				    = 14,
	            IS_IO_CMD_FLASH_GET_PARAMS_MAX				    = 15,
	            IS_IO_CMD_FLASH_GET_PARAMS_INC				    = 16,
	            IS_IO_CMD_FLASH_GET_PARAMS					    = 17,
	            IS_IO_CMD_FLASH_SET_PARAMS					    = 18,
	            IS_IO_CMD_FLASH_GET_MODE					    = 19,
	            IS_IO_CMD_FLASH_SET_MODE					    = 20,

                // PWM
	            IS_IO_CMD_PWM_GET_SUPPORTED_GPIOS			    = 21,
	            IS_IO_CMD_PWM_GET_PARAMS_MIN				    = 22,
	            IS_IO_CMD_PWM_GET_PARAMS_MAX				    = 23,
	            IS_IO_CMD_PWM_GET_PARAMS_INC				    = 24,
	            IS_IO_CMD_PWM_GET_PARAMS					    = 25,
	            IS_IO_CMD_PWM_SET_PARAMS					    = 26,
	            IS_IO_CMD_PWM_GET_MODE						    = 27,
	            IS_IO_CMD_PWM_SET_MODE						    = 28,

	            IS_IO_CMD_GPIOS_GET_CONFIGURATION			    = 29,
	            IS_IO_CMD_GPIOS_SET_CONFIGURATION			    = 30,

	            IS_IO_CMD_FLASH_GET_GPIO_PARAMS_MIN			    = 31, // Get min params for individual gpio.
	            IS_IO_CMD_FLASH_SET_GPIO_PARAMS				    = 32
            }

            #region Types
            public class Types
            {
                /// <summary>
                /// Passed by address to is_IO, so field order and types fix the layout that the
                /// native side reads and writes. u32Delay sits at offset 0 and u32Duration at
                /// offset 4, 8 bytes in all.
                /// </summary>
                unsafe public struct IO_FLASH_PARAMS
                {
                    public UInt32 u32Delay;     // delay in us between sensor-exposure start and Flash Signal
                    public UInt32 u32Duration;  // durationin us of Flash Signal
                }
            }
            #endregion
        }
        #endregion
    }
    #endregion
}
