/*
 * Groups capture error counters into one object: a Total and a DevTimeout counter plus five nested
 * counter groups for API, driver, USB, Ethernet and device failures. The nested groups are
 * reference types exposed through get-only properties, so callers fill or read counters through
 * the returned instance, e.g. status.Api.ImageLocked = 3, and the change is seen by anyone holding
 * the same CaptureStatus. Every counter is a ulong that starts at 0 and is only stored; Total is
 * not computed from the group counters.
 */
namespace uEye.Types
{
    public class CaptureStatus
    {
        /// <summary>
        /// Replaces the API, driver, Ethernet and USB group instances that the field initializers
        /// already created with fresh ones; the Device group is not recreated here and keeps its
        /// initializer instance. Either way all five groups are non-null once construction ends.
        /// </summary>
        public CaptureStatus()
        {
            _API = new CaptureStatusApi();
            _Driver = new CaptureStatusDriver();
            _Eth = new CaptureStatusEth();
            _Usb = new CaptureStatusUsb();
        }

        public ulong Total
        {
            set
            {
                m_u64StatusTotal = value;
            }
            get
            {
                return m_u64StatusTotal;
            }
        }

        /// <summary>
        /// No setter, so the group object cannot be swapped, only its counters changed; the same
        /// instance is returned on every call.
        /// </summary>
        public CaptureStatusApi Api
        {
            get
            {
                return _API;
            }
        }

        public CaptureStatusDriver Driver
        {
            get
            {
                return _Driver;
            }
        }

        public CaptureStatusUsb Usb
        {
            get
            {
                return _Usb;
            }
        }

        /// <summary>
        /// Stored separately from Device.Timeout; setting one does not change the other.
        /// </summary>
        public ulong DevTimeout
        {
            set
            {
                m_u64StatusDevTimeout = value;
            }
            get
            {
                return m_u64StatusDevTimeout;
            }
        }

        public CaptureStatusEth Eth
        {
            get
            {
                return _Eth;
            }
        }

        /// <summary>
        /// Its instance comes only from the field initializer below, since the constructor does not
        /// assign it.
        /// </summary>
        public CaptureStatusDevice Device
        {
            get
            {
                return _Device;
            }
        }

        public class CaptureStatusApi
        {
            public ulong NoDestMem
            {
                set
                {
                    m_u64StatusApiNoDestMem = value;
                }
                get
                {
                    return m_u64StatusApiNoDestMem;
                }
            }

            public ulong ConversionFailed
            {
                set
                {
                    m_u64StatusApiConversionFailed = value;
                }
                get
                {
                    return m_u64StatusApiConversionFailed;
                }
            }

            public ulong ImageLocked
            {
                set
                {
                    m_u64StatusApiImageLocked = value;
                }
                get
                {
                    return m_u64StatusApiImageLocked;
                }
            }

            private ulong m_u64StatusApiNoDestMem;
            private ulong m_u64StatusApiConversionFailed;
            private ulong m_u64StatusApiImageLocked;
        }

        public class CaptureStatusDriver
        {
            public ulong OutOfBuffer
            {
                set
                {
                    m_u64StatusDrvOutOfBuffers = value;
                }
                get
                {
                    return m_u64StatusDrvOutOfBuffers;
                }
            }

            public ulong DeviceNotReady
            {
                set
                {
                    m_u64StatusDrvDeviceNotReady = value;
                }
                get
                {
                    return m_u64StatusDrvDeviceNotReady;
                }
            }

            private ulong m_u64StatusDrvOutOfBuffers;
            private ulong m_u64StatusDrvDeviceNotReady;
        }


        public class CaptureStatusUsb
        {
            public ulong TransferFailed
            {
                set
                {
                    m_u64StatusUsbTransferFailed = value;
                }
                get
                {
                    return m_u64StatusUsbTransferFailed;
                }
            }

            private ulong m_u64StatusUsbTransferFailed;
        }

        /// <summary>
        /// Only group whose counters are all written through plain fields without the m_ prefix; it
        /// is reached through the Device property.
        /// </summary>
        public class CaptureStatusDevice
        {
            public ulong Timeout
            {
                set
                {
                    _StatusDeviceTimeout = value;
                }
                get
                {
                    return _StatusDeviceTimeout;
                }
            }

            public ulong MissedImages
            {
                set
                {
                    _StatusDeviceMissedImages = value;
                }
                get
                {
                    return _StatusDeviceMissedImages;
                }
            }

            public ulong FrameCaptureFailed
            {
                set
                {
                    _StatusDeviceFrameCaptureFailed = value;
                }
                get
                {
                    return _StatusDeviceFrameCaptureFailed;
                }
            }

            ulong _StatusDeviceTimeout;
            ulong _StatusDeviceMissedImages;
            ulong _StatusDeviceFrameCaptureFailed;
        }

        /// <summary>
        /// MissedImages here and Device.MissedImages are distinct counters held in separate
        /// objects.
        /// </summary>
        public class CaptureStatusEth
        {
            public ulong BufferOverrun
            {
                set
                {
                    m_u64StatusEthBufferOverrun = value;
                }
                get
                {
                    return m_u64StatusEthBufferOverrun;
                }
            }

            public ulong MissedImages
            {
                set
                {
                    m_u64StatusEthMissedImages = value;
                }
                get
                {
                    return m_u64StatusEthMissedImages;
                }
            }

            private ulong m_u64StatusEthBufferOverrun;
            private ulong m_u64StatusEthMissedImages;
        }

        private ulong m_u64StatusTotal;
        private ulong m_u64StatusDevTimeout;

        /// <summary>
        /// Field initializers run before the constructor body, which then overwrites the first four
        /// of these.
        /// </summary>
        private CaptureStatusApi _API = new CaptureStatusApi();
        private CaptureStatusDriver _Driver = new CaptureStatusDriver();
        private CaptureStatusUsb _Usb = new CaptureStatusUsb();
        private CaptureStatusEth _Eth = new CaptureStatusEth();
        private CaptureStatusDevice _Device = new CaptureStatusDevice();
    }
}
