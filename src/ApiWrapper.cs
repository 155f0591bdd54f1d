/*
 * Binds the native is_Event entry point once per library build, and Event_Func picks the binding
 * that matches the running process. The nested structs are the parameter blocks passed by pointer
 * for the init and wait commands. Command holds the operation codes and Event lists the ids a
 * caller can name. A caller passes a camera handle, a command code, a pointer to its parameter and
 * that parameter's byte size, and gets the native return value back unconverted.
 */
using System;
using System.Runtime.InteropServices;


namespace uEye
{
    /// <summary>
    /// Holds only static P/Invoke bindings and layout types; EventThreadHandler uses Event_Func,
    /// both structs and Command, and draws its interrupt ids from the user-defined range of Event.
    /// </summary>
    class ApiWrapper
    {

        /// ****************************************************
        //	Style 64 Bit
        /// Cdecl because of parameters is a variable list
        [DllImport("ueye_api_64", EntryPoint = "is_Event", CallingConvention = CallingConvention.Cdecl)]    // 64 Bit
        public static unsafe extern Int32 Event_64(Int32 s32CamHandle,
                                                    UInt32 u32Command,
                                                    void* pParam,
                                                    UInt32 u32SizeOfParam);

        /// ****************************************************
        //	Style 32 Bit
        /// Cdecl because of parameters is a variable list
        [DllImport("ueye_api", EntryPoint = "is_Event", CallingConvention = CallingConvention.Cdecl)]    // 32 Bit
        public static unsafe extern Int32 Event_32(Int32 s32CamHandle,
                                                    UInt32 u32Command,
                                                    void* pParam,
                                                    UInt32 u32SizeOfParam);

        /// <summary>
        /// Single entry point for event commands, so callers never choose a library themselves;
        /// pParam must stay unmoved for the whole call, which is why callers pass addresses of
        /// locals or pinned arrays.
        /// </summary>
        public static unsafe Int32 Event_Func(Int32 s32CamHandle,
                                                UInt32 u32Command,
                                                void* pParam,
                                                UInt32 u32SizeOfParam)
        {
            // IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one; P/Invoke loads a library
            // on its first call, so only the library for the current bitness has to be present.
            if (IntPtr.Size == 8)
            {
                return Event_64(s32CamHandle, u32Command, pParam, u32SizeOfParam);
            }

            return Event_32(s32CamHandle, u32Command, pParam, u32SizeOfParam);
        }

        // Types
        #region Types

        public class Types
        {
            #region Event
            /// <summary>
            /// Sequential layout keeps the fields in declaration order in memory, matching the
            /// block the native side reads through pParam; EventThreadHandler puts the id in nEvent
            /// and sets both int flags to 0.
            /// </summary>
            [StructLayout(LayoutKind.Sequential)]
            public struct INIT_EVENT
            {
                public UInt32 nEvent;
                public int bManualReset;
                public int bInitialState;
            }

            /// <summary>
            /// Parameter block for the wait command: pEvents points at the pinned id array, nCount
            /// gives its length, and nSignaled is read back afterwards as the id that ended the
            /// wait.
            /// </summary>
            [StructLayout(LayoutKind.Sequential)]
            public struct WAIT_EVENTS
            {
                public unsafe void* pEvents;
                public UInt32 nCount;
                public int bWaitAll;
                public UInt32 nTimeoutMilliseconds;
                public UInt32 nSignaled;
                public UInt32 nSetCount;
            }
            #endregion Event
        }

        #endregion Types

        #region Events

        /// <summary>
        /// EventThreadHandler issues INIT then ENABLE to create an event, DISABLE then EXIT to drop
        /// it, SET to wake a waiter and WAIT to block; ENABLE and EXIT run only when the call
        /// before them succeeded.
        /// </summary>
        public enum Command
        {
            IS_EVENT_CMD_INIT	                     =       1,
            IS_EVENT_CMD_EXIT	                     =       2,
            IS_EVENT_CMD_ENABLE	                     =       3,
            IS_EVENT_CMD_DISABLE												          =       4,
            IS_EVENT_CMD_SET												            =       5,
            IS_EVENT_CMD_RESET											            =       6,
            IS_EVENT_CMD_WAIT											              =       7
        }

        public enum Event
        {
            IS_SET_EVENT_ODD		            =       0,
            IS_SET_EVENT_EVEN		            =       1,
            IS_SET_EVENT_FRAME		            =       2,
            IS_SET_EVENT_EXTTRIG	            =       3,
            IS_SET_EVENT_VSYNC		            =       4,
            IS_SET_EVENT_SEQ		            =       5,
            IS_SET_EVENT_STEAL		            =       6,
            IS_SET_EVENT_VPRES		            =       7,
            IS_SET_EVENT_CAPTURE_STATUS         =       8,
            /// <summary>
            /// Shares the value 8 with IS_SET_EVENT_CAPTURE_STATUS, so the two names compare equal
            /// and cannot both appear as case labels in one switch.
            /// </summary>
            IS_SET_EVENT_TRANSFER_FAILED        =       (IS_SET_EVENT_CAPTURE_STATUS),
            IS_SET_EVENT_DEVICE_RECONNECTED     =       9,
            IS_SET_EVENT_MEMORY_MODE_FINISH     =      10,
            IS_SET_EVENT_FRAME_RECEIVED         =      11,
            IS_SET_EVENT_WB_FINISHED            =      12,
            IS_SET_EVENT_AUTOBRIGHTNESS_FINISHED =     13,
            IS_SET_EVENT_OVERLAY_DATA_LOST      =      16,
            IS_SET_EVENT_CAMERA_MEMORY          =      17,
            IS_SET_EVENT_CONNECTIONSPEED_CHANGED=      18,
            IS_SET_EVENT_AUTOFOCUS_FINISHED     =      19,
            IS_SET_EVENT_FIRST_PACKET_RECEIVED  =      20,
            IS_SET_EVENT_PMC_IMAGE_PARAMS_CHANGED =    21,
            IS_SET_EVENT_DEVICE_PLUGGED_IN      =      22,
            IS_SET_EVENT_DEVICE_UNPLUGGED       =      23,
            IS_SET_EVENT_TEMPERATURE_STATUS     =      24,
            IS_SET_EVENT_END_OF_EXPOSURE        =      25,
            IS_SET_EVENT_FRAME_SKIPPED          =      26,

            IS_SET_EVENT_REMOVE		            =     128,
            IS_SET_EVENT_REMOVAL	            =     129,
            IS_SET_EVENT_NEW_DEVICE	            =     130,
            IS_SET_EVENT_STATUS_CHANGED	        =     131,

            IS_SET_EVENT_REMOVAL_USB	        =     133,
            IS_SET_EVENT_NEW_DEVICE_USB	        =     134,
            IS_SET_EVENT_STATUS_CHANGED_USB	    =     135,

            IS_SET_EVENT_REMOVAL_ETH	        =     137,
            IS_SET_EVENT_NEW_DEVICE_ETH	        =     138,
            IS_SET_EVENT_STATUS_CHANGED_ETH	    =     139,

            /// <summary>
            /// EventThreadHandler takes interrupt ids from Enumerable.Range(10000, 10200 - 10000),
            /// which yields the 200 ids 10000 through 10199; 10200 itself is never handed out.
            /// </summary>
            IS_SET_EVENT_USER_DEFINED_BEGIN     =   10000,
            IS_SET_EVENT_USER_DEFINED_END       =   10200
        }
        #endregion Events
    }
}
