using System;
using System.Runtime.InteropServices;
using uEye.Defines;
using uEye.Types;
using uEye;

namespace uEye
{
    /// <summary>
    /// Wraps the driver's trigger debounce entry point. Every method passes one 32-bit value by
    /// pointer together with its byte size, and returns the driver's return code cast to Status.
    /// </summary>
    public class Debounce : IBaseSubCamera
    {
        public Debounce(Camera camParent)
            : base(camParent)
        { }

        internal Debounce()
            : base()
        { }

        /// <summary>
        /// Holds the P/Invoke bindings. The class is private, so command numbers are reachable only
        /// through the methods of Debounce.
        /// </summary>
        private class ApiWrapper
        {
            [DllImport ("ueye_api_64.dll", EntryPoint = "is_TriggerDebounce")]
            static extern unsafe Int32 TriggerDebounce_64(Int32 s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam);

            [DllImport ("ueye_api.dll", EntryPoint = "is_TriggerDebounce", CallingConvention = CallingConvention.Cdecl)]
            static extern unsafe Int32 TriggerDebounce_32(Int32 s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam);

            public unsafe static Int32 TriggerDebounce(Int32 s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam)
            {
                // An 8-byte pointer means a 64-bit process, which can only load the 64-bit DLL.
                // Calling the other import would fail when the DLL is loaded.
                if (IntPtr.Size == 8)
                {
                    return TriggerDebounce_64(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                }
                else
                {
                    return TriggerDebounce_32(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                }
            }

            public class Types
            {
                public Types()
                {
                }
            }

            /// <summary>
            /// These values are passed as the command argument of the driver call, so each number
            /// has to match the value the driver expects.
            /// </summary>
            public enum Command : int
            {
                TRIGGER_DEBOUNCE_CMD_SET_MODE = 0,
                TRIGGER_DEBOUNCE_CMD_SET_DELAY_TIME = 1,
                TRIGGER_DEBOUNCE_CMD_GET_SUPPORTED_MODES = 2,
                TRIGGER_DEBOUNCE_CMD_GET_MODE = 3,
                TRIGGER_DEBOUNCE_CMD_GET_DELAY_TIME = 4,
                TRIGGER_DEBOUNCE_CMD_GET_DELAY_TIME_MIN = 5,
                TRIGGER_DEBOUNCE_CMD_GET_DELAY_TIME_MAX = 6,
                TRIGGER_DEBOUNCE_CMD_GET_DELAY_TIME_INC = 7,
                TRIGGER_DEBOUNCE_CMD_GET_MODE_DEFAULT = 8,
                TRIGGER_DEBOUNCE_CMD_GET_DELAY_TIME_DEFAULT = 9
            }

            /// <summary>
            /// The modes are single bits. This lets the supported-modes query return several of
            /// them OR-ed together in one value.
            /// </summary>
            public enum Mode : int
            {
                TRIGGER_DEBOUNCE_MODE_NONE = 0,
                TRIGGER_DEBOUNCE_MODE_FALLING_EDGE = 0x00000001,
                TRIGGER_DEBOUNCE_MODE_RISING_EDGE = 0x00000002,
                TRIGGER_DEBOUNCE_MODE_BOTH_EDGES = 0x00000004,
                TRIGGER_DEBOUNCE_MODE_AUTOMATIC = 0x00000008
            }
        }
        /// <summary>
        /// Sets the Trigger Debounce mode.
        /// <para><b>Note:</b> Only GigE cameras support this feature.</para>
        /// </summary>
        /// <param name="u32Value">Trigger Debounce mode</param>
        public unsafe Status Set(UInt32 u32Value)
        {
            Int32 s32Return = 0;
            UInt32 nCommand = (UInt32)ApiWrapper.Command.TRIGGER_DEBOUNCE_CMD_SET_MODE;

            // Marshal.SizeOf of a UInt32 is 4, so the driver is told the parameter is a 4-byte
            // buffer.
            UInt32 nSizeOfParam = (UInt32)Marshal.SizeOf(u32Value);

            // u32Value is a by-value parameter, which lives on the stack. Taking its address needs
            // no fixed block because the garbage collector does not move it.
            s32Return = ApiWrapper.TriggerDebounce(m_CameraHandle, nCommand, &u32Value, nSizeOfParam);

            return (Status)s32Return;
        }

        /// <summary>
        /// Sets the Trigger Debounce mode.
        /// <para><b>Note:</b> Only GigE cameras support this feature.</para>
        /// </summary>
        /// <param name="mode">Trigger Debounce mode</param>
        public Status Set(TriggerDebounceMode mode)
        {
            // Convert.ToUInt32 on an enum goes through its underlying numeric value, so the enum
            // numbers must equal the driver's mode values.
            return Set(System.Convert.ToUInt32(mode));
        }

        /// <summary>
        /// Gets the current programmed Trigger Debounce mode.
        /// </summary>
        /// <param name="u32Value">Trigger Debounce mode</param>
        public unsafe Status Get(out UInt32 u32Value)
        {
            Int32 s32Return = 0;
            UInt32 nCommand = (UInt32)ApiWrapper.Command.TRIGGER_DEBOUNCE_CMD_GET_MODE;

            // An out parameter may refer to a field of a heap object. It is pinned so the driver
            // writes to a stable address.
            fixed (UInt32* pu32DebounceMode = &u32Value)
            {
                UInt32 nSizeOfParam = (UInt32)Marshal.SizeOf(u32Value);

                s32Return = ApiWrapper.TriggerDebounce(m_CameraHandle, nCommand, pu32DebounceMode, nSizeOfParam);
            }

            return (Status)s32Return;
        }

        /// <summary>
        /// Gets the current programmed Trigger Debounce mode.
        /// </summary>
        /// <param name="mode">Trigger Debounce mode</param>
        public Status Get(out TriggerDebounceMode mode)
        {
            Status s = Status.Success;
            UInt32 nValue = 0;

            // mode is assigned before the call so that the out parameter always holds None when
            // the driver call does not succeed.
            mode = TriggerDebounceMode.None;

            s = Get(out nValue);

            if (s == Status.Success)
            {
                // The raw value is cast without checking it against defined members. An unknown
                // bit pattern therefore comes through as an undeclared enum value.
                mode = (TriggerDebounceMode)nValue;
            }

            return s;
        }

        /// <summary>
        /// Sets the Trigger Debounce Delay Time.
        /// <para><b>Note:</b> Only GigE cameras support this feature.</para>
        /// </summary>
        /// <param name="u32Value">Trigger Debounce delay time</param>
        public unsafe Status SetDelayTime(UInt32 u32Value)
        {
            Int32 s32Return = 0;
            UInt32 nCommand = (UInt32)ApiWrapper.Command.TRIGGER_DEBOUNCE_CMD_SET_DELAY_TIME;

            UInt32 nSizeOfParam = (UInt32)Marshal.SizeOf(u32Value);

            s32Return = ApiWrapper.TriggerDebounce(m_CameraHandle, nCommand, &u32Value, nSizeOfParam);

            return (Status)s32Return;
        }

        /// <summary>
        /// Gets the current programmed Trigger Debounce Delay Time.
        /// </summary>
        /// <param name="u32Value">Trigger Debounce delay time</param>
        public unsafe Status GetDelayTime(out UInt32 u32Value)
        {
            Int32 s32Return = 0;
            UInt32 nCommand = (UInt32)ApiWrapper.Command.TRIGGER_DEBOUNCE_CMD_GET_DELAY_TIME;

            fixed (UInt32* pu32DebounceTime = &u32Value)
            {
                UInt32 nSizeOfParam = (UInt32)Marshal.SizeOf(u32Value);

                s32Return = ApiWrapper.TriggerDebounce(m_CameraHandle, nCommand, pu32DebounceTime, nSizeOfParam);
            }

            return (Status)s32Return;
        }

        /// <summary>
        /// Retrieves the minimum / maximum / incremental range for the setting
        /// of the Trigger Debounce Delay Time.
        /// </summary>
        /// <param name="u32Min">Minimum Trigger Debounce Delay Time</param>
        /// <param name="u32Max">Maximum Trigger Debounce Delay Time</param>
        /// <param name="u32Inc">Steping of the Trigger Debounce Delay Time</param>
        public unsafe Status GetDelayTimeRange(out UInt32 u32Min, out UInt32 u32Max, out UInt32 u32Inc)
        {
            Int32 s32Return = 0;

            // All three out values are pinned at once so that the three driver calls can write
            // through stable pointers.
            fixed (UInt32* pu32DebounceTimeMin = &u32Min)
            {
                fixed (UInt32* pu32DebounceTimeMax = &u32Max)
                {
                    fixed (UInt32* pu32DebounceTimeInc = &u32Inc)
                    {
                        // Each call overwrites s32Return, so only the status of the increment
                        // query reaches the caller.
                        s32Return = ApiWrapper.TriggerDebounce(m_CameraHandle, (UInt32)ApiWrapper.Command.TRIGGER_DEBOUNCE_CMD_GET_DELAY_TIME_MIN, pu32DebounceTimeMin, (UInt32)Marshal.SizeOf(u32Min));
                        s32Return = ApiWrapper.TriggerDebounce(m_CameraHandle, (UInt32)ApiWrapper.Command.TRIGGER_DEBOUNCE_CMD_GET_DELAY_TIME_MAX, pu32DebounceTimeMax, (UInt32)Marshal.SizeOf(u32Max));
                        s32Return = ApiWrapper.TriggerDebounce(m_CameraHandle, (UInt32)ApiWrapper.Command.TRIGGER_DEBOUNCE_CMD_GET_DELAY_TIME_INC, pu32DebounceTimeInc, (UInt32)Marshal.SizeOf(u32Inc));
                    }
                }
            }

            return (Status)s32Return;
        }

        /// <summary>
        /// Gets the range for the debounce delay time.
        /// </summary>
        /// <param name="range">range object</param>
        public Status GetDelayTimeRange(out Range<UInt32> range)
        {
            UInt32 min;
            UInt32 max;
            UInt32 inc = 0;

            Status s = Status.Success;

            // range is created before the query, so on failure the caller still gets an object
            // holding default values rather than null.
            range = new Range<UInt32>();

            s = GetDelayTimeRange(out min, out max, out inc);

            if (s == Status.Success)
            {
                range.Minimum = min;
                range.Maximum = max;
                range.Increment = inc;
            }

            return s;
        }

        /// <summary>
        /// Retrieves the default value for the setting of the Trigger Debounce Delay Time.
        /// The Trigger Debounce Delay Time should be set to its default value after starting the camera.
        /// </summary>
        /// <param name="u32Value">Trigger Debounce delay time</param>
        public unsafe Status GetDelayTimeDefault(out UInt32 u32Value)
        {
            Int32 s32Return = 0;
            UInt32 nCommand = (UInt32)ApiWrapper.Command.TRIGGER_DEBOUNCE_CMD_GET_DELAY_TIME_DEFAULT;

            fixed (UInt32* pu32DebounceTimeDefault = &u32Value)
            {
                UInt32 nSizeOfParam = (UInt32)Marshal.SizeOf(u32Value);

                s32Return = ApiWrapper.TriggerDebounce(m_CameraHandle, nCommand, pu32DebounceTimeDefault, nSizeOfParam);
            }

            return (Status)s32Return;
        }

        /// <summary>
        /// Retrieves the supported Trigger Debounce modes.
        /// </summary>
        /// <param name="u32Value">Trigger Debounce modes</param>
        public unsafe Status GetSupported(out UInt32 u32Value)
        {
            Int32 s32Return = 0;
            UInt32 nCommand = (UInt32)ApiWrapper.Command.TRIGGER_DEBOUNCE_CMD_GET_SUPPORTED_MODES;

            fixed (UInt32* pu32SupportedDebounceModes = &u32Value)
            {
                UInt32 nSizeOfParam = (UInt32)Marshal.SizeOf(u32Value);

                s32Return = ApiWrapper.TriggerDebounce(m_CameraHandle, nCommand, pu32SupportedDebounceModes, nSizeOfParam);
            }

            return (Status)s32Return;
        }

        /// <summary>
        /// Retrieves the supported Trigger Debounce modes.
        /// </summary>
        /// <param name="mode">Trigger Debounce mode</param>
        public Status GetSupported(out TriggerDebounceMode mode)
        {
            Status s = Status.Success;
            UInt32 nValue = 0;

            mode = TriggerDebounceMode.None;

            s = GetSupported(out nValue);

            if (s == Status.Success)
            {
                // The supported modes can be several bits combined, for example 0x1 | 0x2 = 0x3,
                // so the result may not equal a single named mode.
                mode = (TriggerDebounceMode)nValue;
            }

            return s;
        }

        /// <summary>
        /// Retrieves the default value for the setting of the Trigger Debounce mode.
        /// The Trigger Debounce Mode should be set to its default value after starting the camera.
        /// </summary>
        /// <param name="u32Value">Default Trigger Debounce mode</param>
        public unsafe Status GetDefault(out UInt32 u32Value)
        {
            Int32 s32Return = 0;
            UInt32 nCommand = (UInt32)ApiWrapper.Command.TRIGGER_DEBOUNCE_CMD_GET_MODE_DEFAULT;

            fixed (UInt32* pu32debounceModeDefault = &u32Value)
            {
                UInt32 nSizeOfParam = (UInt32)Marshal.SizeOf(u32Value);

                s32Return = ApiWrapper.TriggerDebounce(m_CameraHandle, nCommand, pu32debounceModeDefault, nSizeOfParam);
            }

            return (Status)s32Return;
        }

        /// <summary>
        /// Retrieves the default value for the setting of the Trigger Debounce mode.
        /// The Trigger Debounce Mode should be set to its default value after starting the camera.
        /// </summary>
        /// <param name="mode">Default Trigger Debounce mode</param>
        public Status GetDefault(out TriggerDebounceMode mode)
        {
            Status s = Status.Success;
            UInt32 nValue = 0;

            mode = TriggerDebounceMode.None;

            s = GetDefault(out nValue);

            if (s == Status.Success)
            {
                mode = (TriggerDebounceMode)nValue;
            }

            return s;
        }
    }
}
