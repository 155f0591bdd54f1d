/*
 * Runs a hidden Windows Forms window on a background STA thread and registers its handle with the
 * native camera API, so that device arrival, device removal and per-camera event messages are
 * posted to that window. Start launches the thread and blocks until SetVisibleCore has stored the
 * handle and signalled. AddEvent registers more camera events against that same stored handle.
 * Stop marshals closing onto the form's thread. Incoming UEYE_MESSAGE window messages are
 * re-raised through the static DeviceNotify event.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Runtime.InteropServices;

namespace uEye
{
    internal class DeviceChangeNotifier : System.Windows.Forms.Form
    {
        #region Class private members
        // Static member: window handle of the notifier. Only one object of this type should exist.
        private static int m_s32InstanceID = 0;
        /// <summary>
        /// Set by Start only after the form is ready, and cleared by endForm on the form thread
        /// once the window has been closed.
        /// </summary>
        private static bool m_bRunning = false;

        // Delegate of win-event callback
        public delegate void DeviceNotifyDelegate(System.Windows.Forms.Message msg);

        // Notify event to subscribe
        public static event DeviceNotifyDelegate DeviceNotify;

        // save instance of DeviceChangeNotifier
        private static DeviceChangeNotifier mInstance = null;

        // Signalled once the worker thread has created the hidden form and registered its handle
        private static ManualResetEvent m_hFormReady = new ManualResetEvent(false);
        #endregion

        #region Class public methods
        public static void Start()
        {
            if (!m_bRunning)
            {
                Thread worker = new Thread(runForm);
                // Windows Forms needs an STA thread for its message loop; as a background thread
                // it won't keep the process alive.
                worker.SetApartmentState(ApartmentState.STA);
                worker.IsBackground = true;
                // Reset before starting, so WaitOne waits for this worker's signal rather than one
                // left over from an earlier run.
                m_hFormReady.Reset();
                worker.Start();
                // Wait until the worker has built the form, so Stop or AddEvent called right after
                // Start find a valid instance and window handle.
                m_hFormReady.WaitOne();
                m_bRunning = true;
            }
        }

        ~DeviceChangeNotifier()
        {
            if (m_bRunning)
                Stop();
        }

        /// <summary>
        /// Requires Start first: before that m_s32InstanceID is still 0, so no window handle is
        /// passed.
        /// </summary>
        public static void AddEvent(int hCam, int cameraEvent)
        {
            ApiWrapper.EnableMessage(hCam, cameraEvent, DeviceChangeNotifier.m_s32InstanceID);
        }

        public static void Stop()
        {
            if (m_bRunning)
            {
                if (mInstance == null)
                    throw new InvalidOperationException("Notifier not started");

                // Invoke runs endForm synchronously on the thread that owns the window, which
                // Close requires.
                mInstance.Invoke(new MethodInvoker(mInstance.endForm));
            }
        }
        #endregion

        #region Class protected methods
        /// <summary>
        /// Application.Run shows the form, which calls here; forcing value to false keeps it hidden
        /// while the handle still gets created.
        /// </summary>
        protected override void SetVisibleCore(bool value)
        {
            if (mInstance == null)
            {
                CreateHandle();
            }
            mInstance = this;
            value = false;

            System.IntPtr handle = mInstance.Handle;
            m_s32InstanceID = handle.ToInt32();

            //register as receiver of the desired notify-messages
            ApiWrapper.EnableMessage(0, (int)Interface.Defines.Message.NEW_DEVICE, this.Handle.ToInt32());
            // Camera 0 registers the arrival and removal messages with this window, rather than
            // with one opened camera.
            ApiWrapper.EnableMessage(0, (int)Interface.Defines.Message.DEVICE_REMOVAL, this.Handle.ToInt32());

            base.SetVisibleCore(value);
            // Releases the WaitOne in Start only after the handle and both registrations are in
            // place.
            m_hFormReady.Set();
        }

        protected override void WndProc(ref Message m)
        {
            // Only the camera message number 0x500 is forwarded; every message still reaches
            // base.WndProc below.
            if (m.Msg == (int)Interface.Defines.Message.UEYE_MESSAGE)
            {
                if (DeviceNotify != null)
                    DeviceNotify(m);
            }

            base.WndProc(ref m);
        }
        #endregion

        #region Class private methods
        private static void runForm()
        {
            // Blocks until the form closes, which ends the worker thread.
            Application.Run(new DeviceChangeNotifier());
        }

        private void endForm()
        {
            this.Close();
            m_bRunning = false;
        }
        #endregion

        #region Native API wrapper
        private class ApiWrapper
        {
            [DllImport("ueye_api_64.dll", EntryPoint = "is_EnableMessage")]
            private static extern int EnableMessage_64(int s32Cam, int s32Which, int s32hWnd);

            [DllImport("ueye_api.dll", EntryPoint = "is_EnableMessage", CallingConvention = CallingConvention.Cdecl)]
            private static extern int EnableMessage_32(int s32Cam, int s32Which, int s32hWnd);

            public static int EnableMessage(int s32Cam, int s32Which, int s32hWnd)
            {
                int result = 0;
                // IntPtr.Size is 8 in a 64-bit process, which selects the 64-bit library; the
                // 32-bit entry is declared Cdecl.
                if (IntPtr.Size == 8)
                {
                    result = EnableMessage_64(s32Cam, s32Which, s32hWnd);
                }
                else
                {
                    result = EnableMessage_32(s32Cam, s32Which, s32hWnd);
                }
                return result;
            }

            public class Types
            {
            }
        }
        #endregion
    }
}
