/*
 * Thin P/Invoke bindings for a native camera API. Each wrapper class binds one native entry point,
 * which takes a camera handle, a numeric command, an untyped parameter pointer and that
 * parameter's byte size. Every Func chooses between the ueye_api_64 and ueye_api imports by
 * IntPtr.Size and forwards all arguments unchanged. Sequencer, Multicast and PersistentMemory pass
 * the native result through InterfaceHelper.ConvertToStatusCode, while Gamma, Focus, ImageBuffer,
 * Lut and MemContent return the raw int. The nested Command enums supply command numbers, and the
 * nested Types structs describe memory the parameter pointer can refer to. No class holds state,
 * so the calls here need no set order.
 */
using System;
using System.Runtime.InteropServices;

namespace uEye.Interface
{
    using CameraHandle = System.Int32;

    /// <summary>
    /// Binds is_Sequencer. pParam points at caller-owned memory, such as an IS_SEQUENCER_PATH, and
    /// its byte count goes in u32SizeOfParam.
    /// </summary>
    internal class Sequencer
    {
        /// <summary>
        /// Both imports name the same export. .NET resolves a DllImport only on its first call, so
        /// the library for the other bitness is never loaded and need not be present.
        /// </summary>
        [DllImport("ueye_api_64", CallingConvention = CallingConvention.Cdecl, EntryPoint = "is_Sequencer")]
        private static extern unsafe int Sequencer_64(
            CameraHandle s32CamHandle,
            UInt32 u32Command,
            void* pParam,
            UInt32 u32SizeOfParam);

        /// <summary>
        /// Cdecl must match the native export. In a 32-bit process a mismatch would leave the stack
        /// unbalanced after each call.
        /// </summary>
        [DllImport("ueye_api", CallingConvention = CallingConvention.Cdecl, EntryPoint = "is_Sequencer")]
        private static extern unsafe int Sequencer_32(
            CameraHandle s32CamHandle,
            UInt32 u32Command,
            void* pParam,
            UInt32 u32SizeOfParam);

        /// <summary>
        /// Pointer and size pass through untouched. Nothing here checks that pParam is non-null or
        /// that the size matches the buffer, so the caller must keep the memory valid and large
        /// enough for the chosen command until the call returns.
        /// </summary>
        public static unsafe uEye.Defines.Status  Func(
            CameraHandle s32CamHandle,
            UInt32 u32Command,
            void* pParam,
            UInt32 u32SizeOfParam)
        {
            int e = 0;
            // IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one. A 64-bit host therefore
            // calls Sequencer_64, and the ueye_api library is never touched.
            if (IntPtr.Size == 8)
            {
                e = Sequencer_64(s32CamHandle, u32Command, pParam, u32SizeOfParam);
            }
            else
            {
                e = Sequencer_32(s32CamHandle, u32Command, pParam, u32SizeOfParam);
            }

            // The native int becomes a Status here, whereas Gamma, Focus, ImageBuffer, Lut and
            // MemContent hand back the raw int.
            return InterfaceHelper.ConvertToStatusCode(e);
        }

        /// <summary>
        /// Members reach the native side as plain numbers after a cast to UInt32. Gaps such as the
        /// absent 9 and 18–19 must stay, and existing members must not be renumbered.
        /// </summary>
        public enum Command
        {
            IS_SEQUENCER_MODE_ENABLED_SET = 1,
            IS_SEQUENCER_MODE_ENABLED_GET = 2,
            IS_SEQUENCER_CONFIGURATION_ENABLED_SET = 3,
            IS_SEQUENCER_CONFIGURATION_ENABLED_GET = 4,
            IS_SEQUENCER_MODE_SUPPORTED_GET = 5,
            IS_SEQUENCER_RESET = 6,
            IS_SEQUENCER_LOAD_CONFIGURATION = 7,
            IS_SEQUENCER_SAVE_CONFIGURATION = 8,
            IS_SEQUENCER_SET_SAVE = 10,
            IS_SEQUENCER_SET_START_SET = 11,
            IS_SEQUENCER_SET_START_GET = 12,
            IS_SEQUENCER_SET_SELECT_SET = 13,
            IS_SEQUENCER_SET_SELECT_GET = 14,
            IS_SEQUENCER_SET_PATH_SET = 15,
            IS_SEQUENCER_SET_PATH_GET = 16,
            IS_SEQUENCER_SET_MAX_COUNT_GET = 17,
            IS_SEQUENCER_FEATURE_SELECT_SET = 20,
            IS_SEQUENCER_FEATURE_SELECT_GET = 21,
            IS_SEQUENCER_FEATURE_ENABLED_SET = 22,
            IS_SEQUENCER_FEATURE_ENABLED_GET = 23,
            IS_SEQUENCER_FEATURE_SUPPORTED_GET = 24,
            IS_SEQUENCER_FEATURE_VALUE_GET = 25,
            IS_SEQUENCER_PATH_MAX_COUNT_GET = 30,
            IS_SEQUENCER_TRIGGER_SOURCE_SUPPORTED_GET = 31
        }

        /// <summary>
        /// Each member is a distinct bit, so flags combine without collision. For example,
        /// IS_FEATURE_EXPOSURE | IS_FEATURE_GAIN gives 0x0003, and 0x0003 &amp; IS_FEATURE_GAIN is
        /// nonzero.
        /// </summary>
        public enum Features
        {
            IS_FEATURE_EXPOSURE = 0x0001,
            IS_FEATURE_GAIN = 0x0002,
            IS_FEATURE_AOI_OFFSET_X = 0x0004,
            IS_FEATURE_AOI_OFFSET_Y = 0x0008
        }

        public class Types
        {
            /// <summary>
            /// Four UInt32 fields with no padding make a 16-byte struct, the value to pass as
            /// u32SizeOfParam when pParam points at one.
            /// </summary>
            public struct IS_SEQUENCER_PATH
            {
                public UInt32 u32PathIndex;
                public UInt32 u32NextIndex;
                public UInt32 u32TriggerSource;
                public UInt32 u32TriggerActivation;
            }
        }
    }

	/// <summary>
	/// Same dispatch as Sequencer, bound to is_Multicast and returning a Status.
	/// </summary>
	internal class Multicast
    {
        [DllImport("ueye_api_64", CallingConvention = CallingConvention.Cdecl, EntryPoint = "is_Multicast")]
        private static extern unsafe int Multicast_64(
            CameraHandle s32CamHandle,
            UInt32 u32Command,
            void* pParam,
            UInt32 u32SizeOfParam);

        [DllImport("ueye_api", CallingConvention = CallingConvention.Cdecl, EntryPoint = "is_Multicast")]
        private static extern unsafe int Multicast_32(
            CameraHandle s32CamHandle,
            UInt32 u32Command,
            void* pParam,
            UInt32 u32SizeOfParam);

        public static unsafe uEye.Defines.Status Func(
            CameraHandle s32CamHandle,
            UInt32 u32Command,
            void* pParam,
            UInt32 u32SizeOfParam)
        {
            int e = 0;
            if (IntPtr.Size == 8)
            {
                e = Multicast_64(s32CamHandle, u32Command, pParam, u32SizeOfParam);
            }
            else
            {
                e = Multicast_32(s32CamHandle, u32Command, pParam, u32SizeOfParam);
            }

            return InterfaceHelper.ConvertToStatusCode(e);
        }

        /// <summary>
        /// The two members are separate bits, so both can be reported together as 0x0003.
        /// </summary>
        public enum Caps
        {
            IS_AMC_SUPPORTED_FLAG_DEVICE = 0x0001,
            IS_AMC_SUPPORTED_FLAG_FIRMWARE = 0x0002
        }

        /// <summary>
        /// The two flag values split the commands into groups. Every IS_AMC_ command has bit 0x1000
        /// set (0x1010 &amp; 0x1000 = 0x1000) and lacks 0x2000. Every IS_PMC_ command has bit
        /// 0x2000 set (0x2009 &amp; 0x2000 = 0x2000) and lacks 0x1000.
        /// </summary>
        public enum Command
        {
            IS_MC_CMD_FLAG_ACTIVE = 0x1000,
            IS_MC_CMD_FLAG_PASSIVE = 0x2000,
            IS_PMC_CMD_INITIALIZE = 0x2001,
            IS_PMC_CMD_DEINITIALIZE = 0x2002,
            IS_PMC_CMD_ADDMCDEVICE = 0x2003,
            IS_PMC_CMD_REMOVEMCDEVICE = 0x2004,
            IS_PMC_CMD_STOREDEVICES = 0x2005,
            IS_PMC_CMD_LOADDEVICES = 0x2006,
            IS_PMC_CMD_SYSTEM_SET_ENABLE = 0x2007,
            IS_PMC_CMD_SYSTEM_GET_ENABLE = 0x2008,
            IS_PMC_CMD_REMOVEALLMCDEVICES = 0x2009,
            IS_AMC_CMD_SET_MC_IP = 0x1010,
            IS_AMC_CMD_GET_MC_IP = 0x1011,
            IS_AMC_CMD_SET_MC_ENABLED = 0x1012,
            IS_AMC_CMD_GET_MC_ENABLED = 0x1013,
            IS_AMC_CMD_GET_MC_SUPPORTED = 0x1014
        }

        public class Types
        {
            /// <summary>
            /// Fields are read and written through pParam by position, so their order and types
            /// must match the native descriptor.
            /// </summary>
            public struct IS_PMC_READONLYDEVICEDESCRIPTOR
            {
                public uEye.Interface.Types.ETH_ADDR_IPV4 ipCamera;
                public uEye.Interface.Types.ETH_ADDR_IPV4 ipMulticast;
                public int s32CameraId;
                public UInt32 u32ErrorHandlingMode;
            }
        }
    }

	/// <summary>
	/// Binds is_PersistentMemory with the same bitness dispatch and returns a Status.
	/// </summary>
	class PersistentMemory
    {
        [DllImport("ueye_api_64", CallingConvention = CallingConvention.Cdecl, EntryPoint = "is_PersistentMemory")]
        private static extern unsafe int is_PersistentMemory64(
            CameraHandle s32CamHandle,
            UInt32 u32Command,
            void* pParam,
            UInt32 u32SizeOfParam);

        [DllImport("ueye_api", CallingConvention = CallingConvention.Cdecl, EntryPoint = "is_PersistentMemory")]
        private static extern unsafe int is_PersistentMemory32(
            CameraHandle s32CamHandle,
            UInt32 u32Command,
            void* pParam,
            UInt32 u32SizeOfParam);

        /// <summary>
        /// Sequencer's rules on pParam and u32SizeOfParam hold here too.
        /// </summary>
        public static unsafe uEye.Defines.Status Func(
            CameraHandle s32CamHandle,
            UInt32 u32Command,
            void* pParam,
            UInt32 u32SizeOfParam)
        {
            int e = 0;
            if (IntPtr.Size == 8)
            {
                e = is_PersistentMemory64(s32CamHandle, u32Command, pParam, u32SizeOfParam);
            }
            else
            {
                e = is_PersistentMemory32(s32CamHandle, u32Command, pParam, u32SizeOfParam);
            }

            return InterfaceHelper.ConvertToStatusCode(e);
        }

        /// <summary>
        /// Commands form three read, write and get-size triples (1–3, 4–6 and 7–9), sent as plain
        /// numbers.
        /// </summary>
        public enum Command
        {
            IS_PERSISTENT_MEMORY_READ_USER = 1,
            IS_PERSISTENT_MEMORY_WRITE_USER = 2,
            IS_PERSISTENT_MEMORY_GET_SIZE_USER = 3,
            IS_PERSISTENT_MEMORY_READ_USER_LEGACY = 4,
            IS_PERSISTENT_MEMORY_WRITE_USER_LEGACY = 5,
            IS_PERSISTENT_MEMORY_GET_SIZE_USER_LEGACY = 6,
            IS_PERSISTENT_MEMORY_READ_USER_PROTECTED = 7,
            IS_PERSISTENT_MEMORY_WRITE_USER_PROTECTED = 8,
            IS_PERSISTENT_MEMORY_GET_SIZE_USER_PROTECTED = 9
        }

        public class Types
        {
            /// <summary>
            /// A raw pointer field makes the size follow process bitness. On 32-bit it is 12 bytes
            /// of integers plus a 4-byte pointer, 16 in total. On 64-bit the 8-byte pointer aligns
            /// to 8, adding 4 bytes of padding for 24. Compute u32SizeOfParam with sizeof at run
            /// time, not as a constant.
            /// </summary>
            public struct IS_PERSISTENT_MEMORY
            {
                public UInt32 u32Offset;
                public UInt32 u32Count;
                public Int32 s32Option;
                /// <summary>
                /// The struct does not own the memory this points to. The caller must keep it
                /// allocated and fixed in place for the whole native call.
                /// </summary>
                public unsafe char* pu8Memory;
            }
        }
    }

    class InterfaceHelper
    {
        /// <summary>
        /// A direct cast maps each native int to the Status with the same numeric value, with no
        /// lookup or range check here.
        /// </summary>
        public static uEye.Defines.Status ConvertToStatusCode(int statusValue) {
            return (uEye.Defines.Status)statusValue;
        }
    }

	/// <summary>
	/// Binds is_Gamma, and Func returns the native int unconverted. Gamma_64 and Gamma_32 are
	/// public, so callers can also reach one directly and bypass the bitness choice.
	/// </summary>
	internal class Gamma
    {
        public static unsafe int Func(
            CameraHandle s32CamHandle,
            UInt32 u32Command,
            void* pParam,
            UInt32 u32SizeOfParam)
        {
            if (IntPtr.Size == 8)
            {
                return Gamma_64(s32CamHandle, u32Command, pParam, u32SizeOfParam);
            }
            else
            {
                return Gamma_32(s32CamHandle, u32Command, pParam, u32SizeOfParam);
            }
        }

        /// <summary>
        /// Inclusive bounds 1 and 1000. Func does not check any value against them; they are only
        /// constants.
        /// </summary>
        public enum Values
        {
            IS_GAMMA_VALUE_MIN = 1,
            IS_GAMMA_VALUE_MAX = 1000
        }

        public enum Command
        {
            IS_GAMMA_CMD_SET = 1,
            IS_GAMMA_CMD_GET_DEFAULT = 2,
            IS_GAMMA_CMD_GET = 3
        }

        public class Types
        {
        }

        [DllImport("ueye_api_64", EntryPoint = "is_Gamma", CallingConvention = CallingConvention.Cdecl)]
        public static extern unsafe int Gamma_64(Int32 s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam);

        [DllImport("ueye_api", EntryPoint = "is_Gamma", CallingConvention = CallingConvention.Cdecl)]
        public static extern unsafe int Gamma_32(Int32 s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam);
    }

	/// <summary>
	/// Binds is_Focus, and Func returns the raw int. Caps holds single-bit values that can be
	/// tested against a combined mask.
	/// </summary>
	internal class Focus
    {
        [DllImport("ueye_api_64", CallingConvention = CallingConvention.Cdecl, EntryPoint = "is_Focus")]
        public static extern unsafe int Func_64(
            Int32 s32CamHandle,
            UInt32 u32Command,
            void* pParam,
            UInt32 u32SizeOfParam);

        [DllImport("ueye_api", CallingConvention = CallingConvention.Cdecl, EntryPoint = "is_Focus")]
        public static extern unsafe int Func_32(
            Int32 s32CamHandle,
            UInt32 u32Command,
            void* pParam,
            UInt32 u32SizeOfParam);

        public static unsafe int Func(
            Int32 s32CamHandle,
            UInt32 u32Command,
            void* pParam,
            UInt32 u32SizeOfParam)
        {
            // Returns early on 64-bit; any other pointer size falls through to the 32-bit import.
            if (IntPtr.Size == 8) {
                return Func_64(s32CamHandle, u32Command, pParam, u32SizeOfParam);
            }
            return Func_32(s32CamHandle, u32Command, pParam, u32SizeOfParam);
        }
        public class Enumerations
        {
        }

        /// <summary>
        /// Numbers are sent unchanged. 46 has no member, so the sequence jumps from 45 to 47.
        /// </summary>
        public enum Command
        {
            FOC_CMD_GET_CAPABILITIES = 0,
            FOC_CMD_SET_DISABLE_AUTOFOCUS = 1,
            FOC_CMD_SET_ENABLE_AUTOFOCUS = 2,
            FOC_CMD_GET_AUTOFOCUS_ENABLE = 3,
            FOC_CMD_SET_AUTOFOCUS_RANGE = 4,
            FOC_CMD_GET_AUTOFOCUS_RANGE = 5,
            FOC_CMD_GET_DISTANCE = 6,
            FOC_CMD_SET_MANUAL_FOCUS = 7,
            FOC_CMD_GET_MANUAL_FOCUS = 8,
            FOC_CMD_GET_MANUAL_FOCUS_MIN = 9,
            FOC_CMD_GET_MANUAL_FOCUS_MAX = 10,
            FOC_CMD_GET_MANUAL_FOCUS_INC = 11,
            FOC_CMD_SET_ENABLE_AF_FDT_AOI = 12,
            FOC_CMD_SET_DISABLE_AF_FDT_AOI = 13,
            FOC_CMD_GET_AF_FDT_AOI_ENABLE = 14,
            FOC_CMD_SET_ENABLE_AUTOFOCUS_ONCE = 15,
            FOC_CMD_GET_AUTOFOCUS_STATUS = 16,
            FOC_CMD_SET_AUTOFOCUS_ZONE_AOI = 17,
            FOC_CMD_GET_AUTOFOCUS_ZONE_AOI = 18,
            FOC_CMD_GET_AUTOFOCUS_ZONE_AOI_DEFAULT = 19,
            FOC_CMD_GET_AUTOFOCUS_ZONE_POS_MIN = 20,
            FOC_CMD_GET_AUTOFOCUS_ZONE_POS_MAX = 21,
            FOC_CMD_GET_AUTOFOCUS_ZONE_POS_INC = 22,
            FOC_CMD_GET_AUTOFOCUS_ZONE_SIZE_MIN = 23,
            FOC_CMD_GET_AUTOFOCUS_ZONE_SIZE_MAX = 24,
            FOC_CMD_GET_AUTOFOCUS_ZONE_SIZE_INC = 25,
            FOC_CMD_SET_AUTOFOCUS_ZONE_WEIGHT = 26,
            FOC_CMD_GET_AUTOFOCUS_ZONE_WEIGHT = 27,
            FOC_CMD_GET_AUTOFOCUS_ZONE_WEIGHT_COUNT = 28,
            FOC_CMD_GET_AUTOFOCUS_ZONE_WEIGHT_DEFAULT = 29,
            FOC_CMD_SET_AUTOFOCUS_ZONE_AOI_PRESET = 30,
            FOC_CMD_GET_AUTOFOCUS_ZONE_AOI_PRESET = 31,
            FOC_CMD_GET_AUTOFOCUS_ZONE_AOI_PRESET_DEFAULT = 32,
            FOC_CMD_GET_AUTOFOCUS_ZONE_ARBITRARY_AOI_SUPPORTED = 33,
            FOC_CMD_SET_MANUAL_FOCUS_RELATIVE = 34,
            FOC_CMD_GET_AUTOFOCUS_SUPPORTED_SHARPNESS_ALGORITHM = 35,
            FOC_CMD_SET_AUTOFOCUS_SHARPNESS_ALGORITHM = 36,
            FOC_CMD_GET_AUTOFOCUS_SHARPNESS_ALGORITHM = 37,
            FOC_CMD_GET_AUTOFOCUS_SHARPNESS_ALGORITHM_DEFAULT = 38,
            FOC_CMD_GET_AUTOFOCUS_ONCE_SUPPORTED_PEAK_SEARCH_ALGORITHM = 39,
            FOC_CMD_SET_AUTOFOCUS_ONCE_PEAK_SEARCH_ALGORITHM = 40,
            FOC_CMD_GET_AUTOFOCUS_ONCE_PEAK_SEARCH_ALGORITHM = 41,
            FOC_CMD_GET_AUTOFOCUS_ONCE_PEAK_SEARCH_ALGORITHM_DEFAULT = 42,
            FOC_CMD_GET_AUTOFOCUS_NUMBER_OF_SUPPORTED_AOIS = 43,
            FOC_CMD_SET_AUTOFOCUS_AOI = 44,
            FOC_CMD_GET_AUTOFOCUS_AOI = 45,
            FOC_CMD_GET_AUTOFOCUS_AOI_SIZE_MIN = 47,
            FOC_CMD_SET_AUTOFOCUS_AOI_PRESET = 48,
            FOC_CMD_SET_AUTOFOCUS_LIMIT = 49,
            FOC_CMD_GET_AUTOFOCUS_LIMIT = 50,
            FOC_CMD_GET_AUTOFOCUS_LIMIT_DEFAULT = 51,
            FOC_CMD_SET_AUTOFOCUS_LENS_RESPONSE_TIME = 52,
            FOC_CMD_GET_AUTOFOCUS_LENS_RESPONSE_TIME = 53,
            FOC_CMD_GET_AUTOFOCUS_LENS_RESPONSE_TIME_DEFAULT = 54,
            FOC_CMD_SET_AUTOFOCUS_HYSTERESIS = 55,
            FOC_CMD_GET_AUTOFOCUS_HYSTERESIS = 56,
            FOC_CMD_GET_AUTOFOCUS_HYSTERESIS_DEFAULT = 57,
            FOC_CMD_SET_AUTOFOCUS_CALLBACK = 58
        }

        /// <summary>
        /// Each nonzero member is one bit, so a mask of 0x0003 holds AUTOFOCUS_SUPPORTED and
        /// MANUAL_SUPPORTED. FOC_CAP_INVALID is 0, the value with no bit set, so masking with it
        /// always yields 0.
        /// </summary>
        public enum Caps
        {
            FOC_CAP_INVALID = 0,
            FOC_CAP_AUTOFOCUS_SUPPORTED = 0x0001,
            FOC_CAP_MANUAL_SUPPORTED = 0x0002,
            FOC_CAP_GET_DISTANCE = 0x0004,
            FOC_CAP_SET_AUTOFOCUS_RANGE = 0x0008,
            FOC_CAP_AUTOFOCUS_FDT_AOI = 0x0010,
            FOC_CAP_AUTOFOCUS_ZONE = 0x0020,
            FOC_CAP_AUTOFOCUS_SHARPNESS_CALCULATION_ALGORITHM = 0x0040,
            FOC_CAP_AUTOFOCUS_ONCE_PEAK_SEARCH_ALGORITHM = 0x0080,
            FOC_CAP_AUTOFOCUS_AOI = 0x0100,
            FOC_CAP_AUTOFOCUS_LIMIT = 0x0200,
            FOC_CAP_AUTOFOCUS_LENS_RESPONSE_TIME = 0x0400,
            FOC_CAP_AUTOFOCUS_HYSTERESIS = 0x0800,
            FOC_CAP_AUTOFOCUS_CALLBACK = 0x1000
        }

        public class Types
        {
            /// <summary>
            /// Two IntPtr fields make the struct 8 bytes in a 32-bit process and 16 in a 64-bit
            /// one. Size it with sizeof or Marshal.SizeOf at run time.
            /// </summary>
            public struct AUTOFOCUS_CALLBACK
            {
                public IntPtr pfFunc;
                public IntPtr pContext;
            }


            /// <summary>
            /// Embeds IS_RECT and an AutoFocusAoiWeight by value, so its size depends on those
            /// types, and field order must match the native layout.
            /// </summary>
            public struct AUTOFOCUS_AOI
            {
                public UInt32 uNumberAOI;
                public Interface.Types.IS_RECT rcAOI;
                public uEye.Defines.AutoFocusAoiWeight eWeight;
            }


            /// <summary>
            /// Two Int32 bounds, 8 bytes. Nothing in the struct requires sMin &lt;= sMax.
            /// </summary>
            public struct AUTOFOCUS_LIMIT
            {
                public Int32 sMin;
                public Int32 sMax;
            }
        }
    }

	/// <summary>
	/// Binds is_ImageBuffer with the same bitness dispatch and returns the raw Int32.
	/// </summary>
	internal class ImageBuffer
    {
        [DllImport("ueye_api_64", CallingConvention = CallingConvention.Cdecl, EntryPoint = "is_ImageBuffer")]
        private static extern unsafe Int32 ImageBuffer_64(
            Int32 s32CamHandle,
            UInt32 u32Command,
            void* pParam,
            UInt32 u32SizeOfParam);

        [DllImport("ueye_api", CallingConvention = CallingConvention.Cdecl, EntryPoint = "is_ImageBuffer")]
        private static extern unsafe Int32 ImageBuffer_32(
            Int32 s32CamHandle,
            UInt32 u32Command,
            void* pParam,
            UInt32 u32SizeOfParam);

        public static unsafe int Func(
            Int32 s32CamHandle,
            UInt32 u32Command,
            void* pParam,
            UInt32 u32SizeOfParam)
        {
            if (IntPtr.Size == 8)
            {
                return ImageBuffer_64(s32CamHandle, u32Command, pParam, u32SizeOfParam);
            }
            else
            {
                return ImageBuffer_32(s32CamHandle, u32Command, pParam, u32SizeOfParam);
            }
        }

        /// <summary>
        /// Four commands numbered 1 through 4, sent unchanged as u32Command.
        /// </summary>
        public enum Command
        {
            IS_IMGBUF_DEVMEM_CMD_GET_AVAILABLE_ITERATIONS = 1,
            IS_IMGBUF_DEVMEM_CMD_GET_ITERATION_INFO = 2,
            IS_IMGBUF_DEVMEM_CMD_TRANSFER_IMAGE = 3,
            IS_IMGBUF_DEVMEM_CMD_RELEASE_ITERATIONS = 4
        }

        public class Types
        {
            /// <summary>
            /// Two Int32 ids, 8 bytes in total.
            /// </summary>
            public struct ID_RANGE
            {
                public Int32 s32First;
                public Int32 s32Last;
            }


            /// <summary>
            /// A uint plus an Int32, 8 bytes with no padding.
            /// </summary>
            public struct IMGBUF_ITEM
            {
                public uint u32IteradtionID;
                public Int32 s32ImageID;
            }


            /// <summary>
            /// The struct is 64 bytes: 4 for u32IterationID, 8 for the two ints of rangeImageID and
            /// 52 reserved bytes. Everything is 4-byte aligned, so no padding is added.
            /// </summary>
            public unsafe struct IMGBUF_ITERATION_INFO
            {
                public UInt32 u32IterationID;
                public ID_RANGE rangeImageID;
                /// <summary>
                /// A fixed buffer keeps the bytes inline, which is why the struct is unsafe.
                /// Resizing it changes the byte count the native call must be told.
                /// </summary>
                public fixed byte bReserved[52];
            }
        }
    }

	/// <summary>
	/// Binds is_LUT, and Func returns the raw int. As in Gamma, Lut_64 and Lut_32 are public and
	/// can be called directly.
	/// </summary>
	internal class Lut
    {
        [DllImport("ueye_api_64", CallingConvention = CallingConvention.Cdecl, EntryPoint = "is_LUT")]
        public static extern unsafe int Lut_64(
            Int32 s32CamHandle,
            UInt32 u32Command,
            void* pParam,
            UInt32 u32SizeOfParam);

        [DllImport("ueye_api", CallingConvention = CallingConvention.Cdecl, EntryPoint = "is_LUT")]
        public static extern unsafe int Lut_32(
            Int32 s32CamHandle,
            UInt32 u32Command,
            void* pParam,
            UInt32 u32SizeOfParam);

        public static unsafe int Func(
            Int32 s32CamHandle,
            UInt32 u32Command,
            void* pParam,
            UInt32 u32SizeOfParam)
        {
            if (IntPtr.Size == 8)
            {
                return Lut_64(s32CamHandle, u32Command, pParam, u32SizeOfParam);
            }
            else
            {
                return Lut_32(s32CamHandle, u32Command, pParam, u32SizeOfParam);
            }
        }

        /// <summary>
        /// Values fall in two ranges, 1–19 and 256–257, and all are sent unchanged.
        /// </summary>
        public enum Command
        {
            IS_LUT_CMD_SET_ENABLED = 1,
            IS_LUT_CMD_SET_MODE = 2,
            IS_LUT_CMD_GET_STATE = 5,
            IS_LUT_CMD_GET_SUPPORT_INFO = 6,
            IS_LUT_CMD_SET_USER_LUT = 16,
            IS_LUT_CMD_GET_USER_LUT = 17,
            IS_LUT_CMD_GET_COMPLETE_LUT = 18,
            IS_LUT_CMD_GET_PRESET_LUT = 19,
            IS_LUT_CMD_LOAD_FILE = 256,
            IS_LUT_CMD_SAVE_FILE = 257
        }

        public class Types
        {
            /// <summary>
            /// Using Int32 rather than bool keeps every field a fixed 4 bytes, giving a blittable
            /// 24-byte struct.
            /// </summary>
            public struct IS_LUT_SUPPORT_INFO
            {
                public Int32 bSupportLUTHardware;
                public Int32 bSupportLUTSoftware;
                public Int32 nBitsHardware;
                public Int32 nBitsSoftware;
                public Int32 nChannelsHardware;
                public Int32 nChannelsSoftware;
            }


            /// <summary>
            /// Four Int32 fields, 16 bytes.
            /// </summary>
            public struct IS_LUT_STATE
            {
                public Int32 bLUTEnabled;
                public Int32 nLUTStateID;
                public Int32 nLUTModeID;
                public Int32 nLUTBits;
            }


            /// <summary>
            /// An Int32 followed by a struct of doubles, so the runtime may insert padding after
            /// predefinedLutID. Take the size from sizeof rather than summing fields.
            /// </summary>
            public struct IS_LUT_CONFIGURATION_PRESET_64
            {
                public Int32 predefinedLutID;
                public IS_LUT_CONFIGURATION_64 lutConfiguration;
            }


            /// <summary>
            /// 192 doubles fill 1536 bytes inline before the Int32 field. With trailing alignment
            /// padding, the total is best read from sizeof.
            /// </summary>
            public unsafe struct IS_LUT_CONFIGURATION_64
            {
                /// <summary>
                /// Indexing a fixed buffer is not bounds-checked, so an index must stay within
                /// 0–191. Anything else reads or writes past the 1536 bytes.
                /// </summary>
                public fixed double dblValues[192];
                public Int32 bAllChannelsAreEqual;
            }
        }
    }

	/// <summary>
	/// Binds is_MemContent, which takes two extra UInt32 arguments, u32MemContent and u32Address,
	/// between the command and the parameter pointer. The six arguments must keep the native
	/// export's order.
	/// </summary>
	internal class MemContent
    {
        [DllImport("ueye_api_64", CallingConvention = CallingConvention.Cdecl, EntryPoint = "is_MemContent")]
        private static unsafe extern Int32 MemContent_64(
            Int32 s32CamHandle,
            UInt32 u32Command,
            UInt32 u32MemContent,
            UInt32 u32Address,
            void* pParam,
            UInt32 u32SizeOfParam);

        [DllImport("ueye_api", CallingConvention = CallingConvention.Cdecl, EntryPoint = "is_MemContent")]
        private static unsafe extern Int32 MemContent_32(
            Int32 s32CamHandle,
            UInt32 u32Command,
            UInt32 u32MemContent,
            UInt32 u32Address,
            void* pParam,
            UInt32 u32SizeOfParam);

        public static unsafe Int32 Func(
            Int32 s32CamHandle,
            UInt32 u32Command,
            UInt32 u32MemContent,
            UInt32 u32Address,
            void* pParam,
            UInt32 u32SizeOfParam)
        {
            // Same bitness check, and both imports receive all six arguments in identical order.
            if (IntPtr.Size == 8)
            {
                return MemContent_64(s32CamHandle, u32Command, u32MemContent, u32Address, pParam, u32SizeOfParam);
            }
            else
            {
                return MemContent_32(s32CamHandle, u32Command, u32MemContent, u32Address, pParam, u32SizeOfParam);
            }
        }

        /// <summary>
        /// Three commands, 1 through 3, sent as u32Command.
        /// </summary>
        public enum Command
        {
            MemContent_Cmd_Read = 0x0001,
            MemContent_Cmd_Write = 0x0002,
            MemContent_Cmd_GetMemType = 0x0003
        }

        public class Types { }
    }
}
