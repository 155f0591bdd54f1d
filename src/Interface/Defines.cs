/*
 * Integer constants handed to and matched against the native camera API: event selectors, the
 * window message number, and message kinds.
 */
namespace uEye.Interface
{
    internal class Defines
    {
        public enum Event
        {
            IS_SET_EVENT_ODD = 0,
            IS_SET_EVENT_EVEN = 1,
            IS_SET_EVENT_FRAME = 2,
            IS_SET_EVENT_EXTTRIG = 3,
            IS_SET_EVENT_VSYNC = 4,
            IS_SET_EVENT_SEQ = 5,
            IS_SET_EVENT_STEAL = 6,
            IS_SET_EVENT_VPRES = 7,
            IS_SET_EVENT_CAPTURE_STATUS = 8,
            /// <summary>
            /// Alias: both names have the value 8.
            /// </summary>
            IS_SET_EVENT_TRANSFER_FAILED = IS_SET_EVENT_CAPTURE_STATUS,
            IS_SET_EVENT_DEVICE_RECONNECTED = 9,       
            IS_SET_EVENT_MEMORY_MODE_FINISH = 10,      
            IS_SET_EVENT_FRAME_RECEIVED = 11,   
            IS_SET_EVENT_WB_FINISHED = 12,   
            IS_SET_EVENT_AUTOBRIGHTNESS_FINISHED = 13,      
            /// <summary>
            /// The numbering jumps from 13 to 16 here, and later from 20 to 128.
            /// </summary>
            IS_SET_EVENT_OVERLAY_DATA_LOST = 16,   
            IS_SET_EVENT_CAMERA_MEMORY = 17,   
            IS_SET_EVENT_CONNECTIONSPEED_CHANGED = 18,     
            IS_SET_EVENT_AUTOFOCUS_FINISHED = 19,
            IS_SET_EVENT_FIRST_PACKET_RECEIVED = 20,
            IS_SET_EVENT_REMOVE = 128
        }

        public enum Message
        {
            /// <summary>
            /// The window message number that WndProc compares m.Msg against; the remaining members
            /// are message kinds, not window message numbers.
            /// </summary>
            UEYE_MESSAGE                = 0x500,
            FRAME                       = 0,
            SEQUENCE                    = 1,
            TRIGGER                     = 2,
            TRANSFER_FAILED             = 3,
            /// <summary>
            /// Shares the value 3 with TRANSFER_FAILED.
            /// </summary>
            CAPTURE_STATUS              = 3,
            DEVICE_RECONNECTED          = 4,
            MEMORY_MODE_FINISH          = 5,
            FRAME_RECEIVED              = 6,
            GENERIC_ERROR               = 7,
            STEAL_VIDEO                 = 8,
            WB_FINISHED                 = 9,
            AUTOBRIGHTNESS_FINISHED     = 10,
            OVERLAY_DATA_LOST           = 11,
            CAMERA_MEMORY               = 12,
            CONNECTIONSPEED_CHANGED     = 13,
            IS_AUTOFOCUS_FINISHED       = 14,
            IS_FIRST_PACKET_RECEIVED    = 15,

            DEVICE_REMOVED              = 0x1000,
            /// <summary>
            /// DEVICE_REMOVAL and NEW_DEVICE are the two kinds the notifier registers for with
            /// camera 0; DEVICE_REMOVED is a separate value that it does not register.
            /// </summary>
            DEVICE_REMOVAL              = 0x1001,
            NEW_DEVICE                  = 0x1002
        }
    }
}
