/*
 * Wraps the native is_DeviceFeature call of the uEye API for managed code and declares the values
 * and structures used with it. A caller picks a member of Command, points at a buffer laid out as
 * one of the Types structures or a plain number, and calls Func, which forwards to the 64-bit or
 * 32-bit library import depending on the process's pointer size. The generic Func overload pins a
 * variable the caller passes by ref and hands its address to the pointer-based Func. The native
 * function reads or writes the buffer according to the command; the wrapper itself checks neither
 * the command nor the size and returns the native status unchanged.
 */
using System;
using System.Runtime.InteropServices;
// ReSharper disable InconsistentNaming

namespace uEye.Interface {
    /// <summary>
    /// Has no access modifier, so it is internal to this assembly; all of its members are static or
    /// nested types, and no instance state exists.
    /// </summary>
    class DeviceFeature {
        /// <summary>
        /// Binds the is_DeviceFeature export of ueye_api_64 with the cdecl convention; P/Invoke
        /// resolves the library on the first call, so a 32-bit process that never reaches this
        /// method does not need the 64-bit library.
        /// </summary>
        [DllImport ("ueye_api_64", EntryPoint = "is_DeviceFeature", CallingConvention = CallingConvention.Cdecl)]
        private static unsafe extern int DeviceFeature_64 (int s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam);
        /// <summary>
        /// Same export taken from ueye_api, used only when the process is not 64-bit.
        /// </summary>
        [DllImport ("ueye_api", EntryPoint = "is_DeviceFeature", CallingConvention = CallingConvention.Cdecl)]
        private static unsafe extern int DeviceFeature_32 (int s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam);

        /// <summary>
        /// pParam must point to at least u32SizeOfParam bytes that stay at a fixed address for the
        /// whole call; the status the native function returns is passed back unchanged.
        /// </summary>
        public static unsafe int Func (int s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam) {
            // IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one, so on x64 the call goes
            // to DeviceFeature_64 and any other size falls to the 32-bit import.
            if (IntPtr.Size == 8)
                return DeviceFeature_64 (s32CamHandle, u32Command, pParam, u32SizeOfParam);
            else return DeviceFeature_32 (s32CamHandle, u32Command, pParam, u32SizeOfParam);
        }

        /// <summary>
        /// For callers that pass their variable by ref: pins it and forwards its address.
        /// </summary>
        public static unsafe int Func<T>(int s32CamHandle, UInt32 u32Command, ref T param, UInt32 u32SizeOfParam) where T : unmanaged {
            // fixed stops the garbage collector from moving param while native code writes through
            // the pointer; the pin ends with this statement, so the address must not be kept past
            // the call. The size is still the caller's u32SizeOfParam and is not taken from T, so
            // a UInt32 parameter needs 4 passed alongside it.
            fixed (T* pParam = &param)
                return Func(s32CamHandle, u32Command, pParam, u32SizeOfParam);
        }

        /// <summary>
        /// Values are cast to UInt32 for the u32Command argument. Most features come as a GET/SET
        /// pair, often with a DEFAULT or RANGE query next to them.
        /// </summary>
        public enum Command {
            IS_DEVICE_FEATURE_CMD_GET_SUPPORTED_FEATURES = 1,
            IS_DEVICE_FEATURE_CMD_SET_LINESCAN_MODE = 2,
            IS_DEVICE_FEATURE_CMD_GET_LINESCAN_MODE = 3,
            IS_DEVICE_FEATURE_CMD_SET_LINESCAN_NUMBER = 4,
            IS_DEVICE_FEATURE_CMD_GET_LINESCAN_NUMBER = 5,
            IS_DEVICE_FEATURE_CMD_SET_SHUTTER_MODE = 6,
            IS_DEVICE_FEATURE_CMD_GET_SHUTTER_MODE = 7,
            IS_DEVICE_FEATURE_CMD_SET_PREFER_XS_HS_MODE = 8,
            IS_DEVICE_FEATURE_CMD_GET_PREFER_XS_HS_MODE = 9,
            IS_DEVICE_FEATURE_CMD_GET_DEFAULT_PREFER_XS_HS_MODE = 10,
            IS_DEVICE_FEATURE_CMD_GET_LOG_MODE_DEFAULT = 11,
            IS_DEVICE_FEATURE_CMD_GET_LOG_MODE = 12,
            IS_DEVICE_FEATURE_CMD_SET_LOG_MODE = 13,
            IS_DEVICE_FEATURE_CMD_GET_LOG_MODE_MANUAL_VALUE_DEFAULT = 14,
            IS_DEVICE_FEATURE_CMD_GET_LOG_MODE_MANUAL_VALUE_RANGE = 15,
            IS_DEVICE_FEATURE_CMD_GET_LOG_MODE_MANUAL_VALUE = 16,
            IS_DEVICE_FEATURE_CMD_SET_LOG_MODE_MANUAL_VALUE = 17,
            IS_DEVICE_FEATURE_CMD_GET_LOG_MODE_MANUAL_GAIN_DEFAULT = 18,
            IS_DEVICE_FEATURE_CMD_GET_LOG_MODE_MANUAL_GAIN_RANGE = 19,
            IS_DEVICE_FEATURE_CMD_GET_LOG_MODE_MANUAL_GAIN = 20,
            IS_DEVICE_FEATURE_CMD_SET_LOG_MODE_MANUAL_GAIN = 21,
            IS_DEVICE_FEATURE_CMD_GET_VERTICAL_AOI_MERGE_MODE_DEFAULT = 22,
            IS_DEVICE_FEATURE_CMD_GET_VERTICAL_AOI_MERGE_MODE = 23,
            IS_DEVICE_FEATURE_CMD_SET_VERTICAL_AOI_MERGE_MODE = 24,
            IS_DEVICE_FEATURE_CMD_GET_VERTICAL_AOI_MERGE_POSITION_DEFAULT = 25,
            IS_DEVICE_FEATURE_CMD_GET_VERTICAL_AOI_MERGE_POSITION_RANGE = 26,
            IS_DEVICE_FEATURE_CMD_GET_VERTICAL_AOI_MERGE_POSITION = 27,
            IS_DEVICE_FEATURE_CMD_SET_VERTICAL_AOI_MERGE_POSITION = 28,
            IS_DEVICE_FEATURE_CMD_GET_FPN_CORRECTION_MODE_DEFAULT = 29,
            IS_DEVICE_FEATURE_CMD_GET_FPN_CORRECTION_MODE = 30,
            IS_DEVICE_FEATURE_CMD_SET_FPN_CORRECTION_MODE = 31,
            IS_DEVICE_FEATURE_CMD_GET_SENSOR_SOURCE_GAIN_RANGE = 32,
            IS_DEVICE_FEATURE_CMD_GET_SENSOR_SOURCE_GAIN_DEFAULT = 33,
            IS_DEVICE_FEATURE_CMD_GET_SENSOR_SOURCE_GAIN = 34,
            IS_DEVICE_FEATURE_CMD_SET_SENSOR_SOURCE_GAIN = 35,
            IS_DEVICE_FEATURE_CMD_GET_BLACK_REFERENCE_MODE_DEFAULT = 36,
            IS_DEVICE_FEATURE_CMD_GET_BLACK_REFERENCE_MODE = 37,
            IS_DEVICE_FEATURE_CMD_SET_BLACK_REFERENCE_MODE = 38,
            IS_DEVICE_FEATURE_CMD_GET_ALLOW_RAW_WITH_LUT = 39,
            IS_DEVICE_FEATURE_CMD_SET_ALLOW_RAW_WITH_LUT = 40,
            IS_DEVICE_FEATURE_CMD_GET_SUPPORTED_SENSOR_BIT_DEPTHS = 41,
            IS_DEVICE_FEATURE_CMD_GET_SENSOR_BIT_DEPTH_DEFAULT = 42,
            IS_DEVICE_FEATURE_CMD_GET_SENSOR_BIT_DEPTH = 43,
            IS_DEVICE_FEATURE_CMD_SET_SENSOR_BIT_DEPTH = 44,
            IS_DEVICE_FEATURE_CMD_GET_TEMPERATURE = 45,
            IS_DEVICE_FEATURE_CMD_GET_JPEG_COMPRESSION = 46,
            IS_DEVICE_FEATURE_CMD_SET_JPEG_COMPRESSION = 47,
            IS_DEVICE_FEATURE_CMD_GET_JPEG_COMPRESSION_DEFAULT = 48,
            IS_DEVICE_FEATURE_CMD_GET_JPEG_COMPRESSION_RANGE = 49,
            IS_DEVICE_FEATURE_CMD_GET_NOISE_REDUCTION_MODE = 50,
            IS_DEVICE_FEATURE_CMD_SET_NOISE_REDUCTION_MODE = 51,
            IS_DEVICE_FEATURE_CMD_GET_NOISE_REDUCTION_MODE_DEFAULT = 52,
            IS_DEVICE_FEATURE_CMD_GET_TIMESTAMP_CONFIGURATION = 53,
            IS_DEVICE_FEATURE_CMD_SET_TIMESTAMP_CONFIGURATION = 54,
            IS_DEVICE_FEATURE_CMD_GET_VERTICAL_AOI_MERGE_HEIGHT_DEFAULT = 55,
            IS_DEVICE_FEATURE_CMD_GET_VERTICAL_AOI_MERGE_HEIGHT_NUMBER = 56,
            IS_DEVICE_FEATURE_CMD_GET_VERTICAL_AOI_MERGE_HEIGHT_LIST = 57,
            IS_DEVICE_FEATURE_CMD_GET_VERTICAL_AOI_MERGE_HEIGHT = 58,
            IS_DEVICE_FEATURE_CMD_SET_VERTICAL_AOI_MERGE_HEIGHT = 59,
            IS_DEVICE_FEATURE_CMD_GET_VERTICAL_AOI_MERGE_ADDITIONAL_POSITION_DEFAULT = 60,
            IS_DEVICE_FEATURE_CMD_GET_VERTICAL_AOI_MERGE_ADDITIONAL_POSITION_RANGE = 61,
            IS_DEVICE_FEATURE_CMD_GET_VERTICAL_AOI_MERGE_ADDITIONAL_POSITION = 62,
            IS_DEVICE_FEATURE_CMD_SET_VERTICAL_AOI_MERGE_ADDITIONAL_POSITION = 63,
            IS_DEVICE_FEATURE_CMD_GET_SENSOR_TEMPERATURE_NUMERICAL_VALUE = 64,
            IS_DEVICE_FEATURE_CMD_SET_IMAGE_EFFECT = 65,
            IS_DEVICE_FEATURE_CMD_GET_IMAGE_EFFECT = 66,
            IS_DEVICE_FEATURE_CMD_GET_IMAGE_EFFECT_DEFAULT = 67,
            IS_DEVICE_FEATURE_CMD_GET_EXTENDED_PIXELCLOCK_RANGE_ENABLE_DEFAULT = 68,
            IS_DEVICE_FEATURE_CMD_GET_EXTENDED_PIXELCLOCK_RANGE_ENABLE = 69,
            IS_DEVICE_FEATURE_CMD_SET_EXTENDED_PIXELCLOCK_RANGE_ENABLE = 70,
            IS_DEVICE_FEATURE_CMD_MULTI_INTEGRATION_GET_SCOPE = 71,
            IS_DEVICE_FEATURE_CMD_MULTI_INTEGRATION_GET_PARAMS = 72,
            IS_DEVICE_FEATURE_CMD_MULTI_INTEGRATION_SET_PARAMS = 73,
            IS_DEVICE_FEATURE_CMD_MULTI_INTEGRATION_GET_MODE_DEFAULT = 74,
            IS_DEVICE_FEATURE_CMD_MULTI_INTEGRATION_GET_MODE = 75,
            IS_DEVICE_FEATURE_CMD_MULTI_INTEGRATION_SET_MODE = 76,
            IS_DEVICE_FEATURE_CMD_SET_I2C_TARGET = 77,
            IS_DEVICE_FEATURE_CMD_SET_WIDE_DYNAMIC_RANGE_MODE = 78,
            IS_DEVICE_FEATURE_CMD_GET_WIDE_DYNAMIC_RANGE_MODE = 79,
            IS_DEVICE_FEATURE_CMD_GET_WIDE_DYNAMIC_RANGE_MODE_DEFAULT = 80,
            IS_DEVICE_FEATURE_CMD_GET_SUPPORTED_BLACK_REFERENCE_MODES = 81,
            IS_DEVICE_FEATURE_CMD_SET_LEVEL_CONTROLLED_TRIGGER_INPUT_MODE = 82,
            IS_DEVICE_FEATURE_CMD_GET_LEVEL_CONTROLLED_TRIGGER_INPUT_MODE = 83,
            IS_DEVICE_FEATURE_CMD_GET_LEVEL_CONTROLLED_TRIGGER_INPUT_MODE_DEFAULT = 84,
            IS_DEVICE_FEATURE_CMD_GET_VERTICAL_AOI_MERGE_MODE_SUPPORTED_LINE_MODES = 85,
            IS_DEVICE_FEATURE_CMD_SET_REPEATED_START_CONDITION_I2C = 86,
            IS_DEVICE_FEATURE_CMD_GET_REPEATED_START_CONDITION_I2C = 87,
            IS_DEVICE_FEATURE_CMD_GET_REPEATED_START_CONDITION_I2C_DEFAULT = 88,
            IS_DEVICE_FEATURE_CMD_GET_TEMPERATURE_STATUS = 89,
            IS_DEVICE_FEATURE_CMD_GET_MEMORY_MODE_ENABLE = 90,
            IS_DEVICE_FEATURE_CMD_SET_MEMORY_MODE_ENABLE = 91,
            IS_DEVICE_FEATURE_CMD_GET_MEMORY_MODE_ENABLE_DEFAULT = 92,
            /// <summary>
            /// Numbering skips 93 to 96 here, so the enum cannot be treated as a dense range from 1
            /// to its largest value.
            /// </summary>
            IS_DEVICE_FEATURE_CMD_GET_SUPPORTED_EXTERNAL_INTERFACES = 97,
            IS_DEVICE_FEATURE_CMD_GET_EXTERNAL_INTERFACE = 98,
            IS_DEVICE_FEATURE_CMD_SET_EXTERNAL_INTERFACE = 99,
            /// <summary>
            /// 100 and 101 are skipped before this member, and 103 after it.
            /// </summary>
            IS_DEVICE_FEATURE_CMD_GET_MEMORY_MODE_ENABLE_SUPPORTED = 102,
            IS_DEVICE_FEATURE_CMD_GET_FPN_CORRECTION_IS_CALIBRATED = 104,
            IS_DEVICE_FEATURE_CMD_SET_FPN_CORRECTION_DATA_LOADING = 105,
            IS_DEVICE_FEATURE_CMD_GET_FPN_CORRECTION_DATA_LOADING = 106,
            /// <summary>
            /// Jumps from 106 to 110, skipping 107 to 109.
            /// </summary>
            IS_DEVICE_FEATURE_CMD_GET_FPN_CORRECTION_DATA_LOADING_DEFAULT = 110,
        }

        /// <summary>
        /// Each member is a different single bit, from bit 0 (0x1) up to bit 26 (0x04000000), so
        /// several can share one 32-bit mask and each is tested with a bitwise AND. For example, a
        /// mask of 0x00000003 holds both ROLLING and GLOBAL. The enum has no [Flags] attribute, so
        /// ToString on such a combined value prints the number 3 rather than the member names.
        /// </summary>
        public enum Caps {
            IS_DEVICE_FEATURE_CAP_SHUTTER_MODE_ROLLING = 0x00000001,
            IS_DEVICE_FEATURE_CAP_SHUTTER_MODE_GLOBAL = 0x00000002,
            IS_DEVICE_FEATURE_CAP_LINESCAN_MODE_FAST = 0x00000004,
            IS_DEVICE_FEATURE_CAP_LINESCAN_NUMBER = 0x00000008,
            IS_DEVICE_FEATURE_CAP_PREFER_XS_HS_MODE = 0x00000010,
            IS_DEVICE_FEATURE_CAP_LOG_MODE = 0x00000020,
            IS_DEVICE_FEATURE_CAP_SHUTTER_MODE_ROLLING_GLOBAL_START = 0x00000040,
            IS_DEVICE_FEATURE_CAP_SHUTTER_MODE_GLOBAL_ALTERNATIVE_TIMING = 0x00000080,
            IS_DEVICE_FEATURE_CAP_VERTICAL_AOI_MERGE = 0x00000100,
            IS_DEVICE_FEATURE_CAP_FPN_CORRECTION = 0x00000200,
            IS_DEVICE_FEATURE_CAP_SENSOR_SOURCE_GAIN = 0x00000400,
            IS_DEVICE_FEATURE_CAP_BLACK_REFERENCE = 0x00000800,
            IS_DEVICE_FEATURE_CAP_SENSOR_BIT_DEPTH = 0x00001000,
            IS_DEVICE_FEATURE_CAP_TEMPERATURE = 0x00002000,
            IS_DEVICE_FEATURE_CAP_JPEG_COMPRESSION = 0x00004000,
            IS_DEVICE_FEATURE_CAP_NOISE_REDUCTION = 0x00008000,
            IS_DEVICE_FEATURE_CAP_TIMESTAMP_CONFIGURATION = 0x00010000,
            IS_DEVICE_FEATURE_CAP_IMAGE_EFFECT = 0x00020000,
            IS_DEVICE_FEATURE_CAP_EXTENDED_PIXELCLOCK_RANGE = 0x00040000,
            IS_DEVICE_FEATURE_CAP_MULTI_INTEGRATION = 0x00080000,
            IS_DEVICE_FEATURE_CAP_WIDE_DYNAMIC_RANGE = 0x00100000,
            IS_DEVICE_FEATURE_CAP_LEVEL_CONTROLLED_TRIGGER = 0x00200000,
            IS_DEVICE_FEATURE_CAP_REPEATED_START_CONDITION_I2C = 0x00400000,
            IS_DEVICE_FEATURE_CAP_TEMPERATURE_STATUS = 0x00800000,
            IS_DEVICE_FEATURE_CAP_MEMORY_MODE = 0x01000000,
            IS_DEVICE_FEATURE_CAP_SEND_EXTERNAL_INTERFACE_DATA = 0x02000000,
            IS_DEVICE_FEATURE_CAP_END_OF_EXPOSURE = 0x04000000,
        }

        /// <summary>
        /// Only groups the nested enums and structures; it declares no members of its own.
        /// </summary>
        public class Types {
            /// <summary>
            /// Values 0 to 3 are consecutive codes rather than bits, so only one is meant to be
            /// chosen at a time.
            /// </summary>
            public enum IS_EXTERNAL_INTERFACE_DATA {
                IS_EXTERNAL_INTERFACE_DATA_USER = 0x00,
                IS_EXTERNAL_INTERFACE_DATA_TIMESTAMP_FULL = 0x01,
                IS_EXTERNAL_INTERFACE_DATA_TIMESTAMP_LOWBYTE = 0x02,
                IS_EXTERNAL_INTERFACE_DATA_TIMESTAMP_HIGHBYTE = 0x03,
            }

            /// <summary>
            /// Pack = 1 removes padding, so the layout is exactly 2 + 16 + 2 + 2 = 22 bytes, and
            /// the Int16 fields sit at offsets 0, 18 and 20.
            /// </summary>
            [StructLayout (LayoutKind.Sequential, Pack = 1)]
            public struct IS_EXTERNAL_INTERFACE_CONFIGURATION {
                public Int16 wInterfaceType;
                /// <summary>
                /// Size = 16 reserves 16 bytes inline even though only one byte field is declared.
                /// The remaining 15 bytes are reached by taking the address of FixedElementField
                /// and indexing from it.
                /// </summary>
                [StructLayout (LayoutKind.Sequential, Size = 16)]
                [System.Runtime.CompilerServices.UnsafeValueType]
                public struct o {
                    public byte FixedElementField;
                };
                /// <summary>
                /// IS_EXTERNAL_INTERFACE_I2C_CONFIGURATION below is also 16 bytes (1 + 2 + 1 + 1 +
                /// 11), the same size as this block.
                /// </summary>
                public o sInterfaceConfiguration;
                public Int16 wSendEvent;
                public Int16 wDataSelection;
            }

            public enum IS_EXTERNAL_INTERFACE_EVENT {
                IS_EXTERNAL_INTERFACE_EVENT_RISING_VSYNC = 0x00,
                IS_EXTERNAL_INTERFACE_EVENT_FALLING_VSYNC = 0x01,
            }

            /// <summary>
            /// Values 0 to 2 fit in a byte, so they can be cast into a byte field without loss.
            /// </summary>
            public enum IS_EXTERNAL_INTERFACE_REGISTER_TYPE {
                IS_EXTERNAL_INTERFACE_REGISTER_TYPE_8BIT = 0x00,
                IS_EXTERNAL_INTERFACE_REGISTER_TYPE_16BIT = 0x01,
                IS_EXTERNAL_INTERFACE_REGISTER_TYPE_NONE = 0x02,
            }

            /// <summary>
            /// With Pack = 1, wRegisterAddress sits at offset 1 instead of 2, byRegisterAddressType
            /// at 3, byAckPolling at 4, and byReserved fills offsets 5 to 15, for 16 bytes in
            /// total.
            /// </summary>
            [StructLayout (LayoutKind.Sequential, Pack = 1)]
            public struct IS_EXTERNAL_INTERFACE_I2C_CONFIGURATION {
                public byte bySlaveAddress;
                public Int16 wRegisterAddress;
                public byte byRegisterAddressType;
                public byte byAckPolling;
                /// <summary>
                /// An 11-byte inline block that pads the structure out to 16 bytes; only its first
                /// byte has a name.
                /// </summary>
                [StructLayout (LayoutKind.Sequential, Size = 11)]
                [System.Runtime.CompilerServices.UnsafeValueType]
                public struct m {
                    public byte FixedElementField;
                };
                public m byReserved;
            }

            public enum IS_EXTERNAL_INTERFACE_TYPE {
                IS_EXTERNAL_INTERFACE_TYPE_NONE = 0x00,
                IS_EXTERNAL_INTERFACE_TYPE_I2C = 0x01,
            }

            /// <summary>
            /// No explicit values, so OFF is 0 and ON is 1.
            /// </summary>
            public enum IS_MEMORY_MODE {
                IS_MEMORY_MODE_OFF,
                IS_MEMORY_MODE_ON,
            }

            /// <summary>
            /// Default sequential layout with two doubles gives 16 bytes, with integration at
            /// offset 0 and pause at offset 8.
            /// </summary>
            public struct IS_MULTI_INTEGRATION_CYCLES {
                public double dblIntegration_ms;
                public double dblPause_ms;
            }

            /// <summary>
            /// Eleven doubles take offsets 0 to 87, the two UInt32 counts sit at 88 and 92, and the
            /// 32-byte reserved block runs from 96, giving 128 bytes in total. Adding or reordering
            /// fields changes every later offset.
            /// </summary>
            public struct IS_MULTI_INTEGRATION_SCOPE {
                public double dblMinIntegration_ms;
                public double dblMaxIntegration_ms;
                public double dblIntegrationGranularity_ms;
                public double dblMinPause_ms;
                public double dblMaxPause_ms;
                public double dblPauseGranularity_ms;
                public double dblMinCycle_ms;
                public double dblMaxCycle_ms;
                public double dblCycleGranularity_ms;
                public double dblMinTriggerCycle_ms;
                public double dblMinTriggerDuration_ms;
                public UInt32 nMinNumberOfCycles;
                public UInt32 nMaxNumberOfCycles;
                /// <summary>
                /// 32 reserved bytes inline, declared as one named byte with Size = 32.
                /// </summary>
                [StructLayout (LayoutKind.Sequential, Size = 32)]
                [System.Runtime.CompilerServices.UnsafeValueType]
                public struct l {
                    public byte FixedElementField;
                };
                public l m_bReserved;
            }

            /// <summary>
            /// Three levels, 0, 1 and 2, as plain values rather than bits.
            /// </summary>
            public enum IS_TEMPERATURE_CONTROL_STATUS {
                TEMPERATURE_CONTROL_STATUS_NORMAL = 0x00000000,
                TEMPERATURE_CONTROL_STATUS_WARNING = 0x00000001,
                TEMPERATURE_CONTROL_STATUS_CRITICAL = 0x00000002,
            }

            /// <summary>
            /// Holds one mode value, 1; no zero member exists, so a zero-initialized value matches
            /// no named member.
            /// </summary>
            public enum TIMESTAMP_CONFIGURATION_MODE {
                IS_RESET_TIMESTAMP_ONCE = 0x0000001,
            }

            /// <summary>
            /// Three Int32 fields with default layout make 12 bytes, at offsets 0, 4 and 8.
            /// </summary>
            public struct IS_TIMESTAMP_CONFIGURATION {
                public Int32 s32Mode;
                public Int32 s32Pin;
                public Int32 s32Edge;
            }

            /// <summary>
            /// The bit depths are separate bits that can be combined, for example 8-bit plus 10-bit
            /// gives 3. AUTO is 0, so HasFlag(IS_SENSOR_BIT_DEPTH_AUTO) is true for every value and
            /// AUTO must be tested with equality instead.
            /// </summary>
            [Flags]
            public enum SENSOR_BIT_DEPTH {
                IS_SENSOR_BIT_DEPTH_AUTO = 0x00000000,
                IS_SENSOR_BIT_DEPTH_8_BIT = 0x00000001,
                IS_SENSOR_BIT_DEPTH_10_BIT = 0x00000002,
                IS_SENSOR_BIT_DEPTH_12_BIT = 0x00000004,
            }

            /// <summary>
            /// As with the two enums below, 0 means off and 1 selects the single named mode.
            /// </summary>
            public enum BLACK_REFERENCE_MODES {
                IS_BLACK_REFERENCE_MODE_OFF = 0x00000000,
                IS_BLACK_REFERENCE_MODE_COLUMNS_LEFT = 0x00000001,
            }

            public enum FPN_CORRECTION_MODES {
                IS_FPN_CORRECTION_MODE_OFF = 0x00000000,
                IS_FPN_CORRECTION_MODE_HARDWARE = 0x00000001,
            }

            public enum VERTICAL_AOI_MERGE_MODES {
                IS_VERTICAL_AOI_MERGE_MODE_OFF = 0x00000000,
                IS_VERTICAL_AOI_MERGE_MODE_ON = 0x00000001,
            }
        }
    }
}
