/*
 * Turns camera driver events into a .NET event: AddEvent creates an auto-reset wait handle per
 * event kind and gives its native handle to the driver, and run starts a thread that waits on all
 * handles and raises OnEvent with the kind that fired. stop, also called on application exit, sets
 * a flag and interrupts the thread, which then closes each handle and disables and exits its
 * driver event.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Collections.Generic;
using System.Linq;

namespace uEye
{
    internal class CameraEventHandler
    {
        public event WhichEventHandler OnEvent;
        /// <summary>
        /// Handle-to-kind map; WaitForEvent relies on Keys and Values enumerating in matching
        /// order, so a WaitAny index selects the right kind.
        /// </summary>
        Dictionary<WaitHandle, CameraEvent> _EventDictionary = new Dictionary<WaitHandle, CameraEvent>();
        Thread EventThread;
        int m_CameraHandle;
        bool m_bFrameStop;

        #region Constructors
        public CameraEventHandler(int hCam)
        {
            m_CameraHandle = hCam;
            // Ensures the wait thread is stopped when the Windows Forms application exits.
            Application.ApplicationExit += new EventHandler(CloseEvent); 
        }

        public CameraEventHandler()
        {
            m_CameraHandle = 0;
            Application.ApplicationExit += new EventHandler(CloseEvent); 
        }
        #endregion

        #region EventRegister/-Deregister and Wait
        public void AddEvent(CameraEvent camEv)
        {
            _EventDictionary.Add(InitEvent((int)camEv), camEv);
        }

        public void stop()
        {
            // Set before interrupting so the loop also ends if the thread is between waits.
            m_bFrameStop = true;
            if (EventThread == null)
            {
                return;
            }
            // Interrupt wakes the thread out of WaitAny; the cleanup runs in the finally block,
            // however the loop is left.
            EventThread.Interrupt();
            EventThread.Join();
        }

        private void CloseEvent(object sender, EventArgs e)
        {
            stop();
        }

        public void run()
        {
            m_bFrameStop = false;
            EventThread = new Thread(new ThreadStart(WaitForEvent));
            EventThread.Start();
        }

        private void WaitForEvent()
        {
            try
            {
                while (!m_bFrameStop)
                {
                    // Blocks until a handle is signaled and returns its index; with keys [A, B]
                    // and B firing, nEvent is 1 and ceArray[1] gives B's kind.
                    int nEvent = WaitHandle.WaitAny(_EventDictionary.Keys.ToArray<WaitHandle>());
                    CameraEvent[] ceArray = _EventDictionary.Values.ToArray<CameraEvent>();


                    if (OnEvent != null)
                    {
                        OnEvent(this, new WhichEventArgs((int)ceArray.GetValue(nEvent)));
                    }

                }
            }
            catch (ThreadInterruptedException)
            {
            }
            finally
            {
                foreach (var item in _EventDictionary)
                {
                    item.Key.Close();
                    ApiWrapper.DisableEvent(m_CameraHandle, (int)item.Value);
                    ApiWrapper.ExitEvent(m_CameraHandle, (int)item.Value);
                }              
            }
        }

        private AutoResetEvent InitEvent(int s32Event)
        {
            // Created unsignaled; auto-reset means each driver signal wakes WaitAny once.
            AutoResetEvent hEvent = new AutoResetEvent(false);

            IntPtr intPtr = hEvent.SafeWaitHandle.DangerousGetHandle();
            ApiWrapper.InitEvent(m_CameraHandle, intPtr, s32Event);

            //Enable the event so it can be triggered
            ApiWrapper.EnableEvent(m_CameraHandle, s32Event);

            return hEvent;
        }
        #endregion
    }
}
