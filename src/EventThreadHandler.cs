/*
 * Runs one background thread per handler that blocks in the native wait command on a set of camera
 * events and raises OnEvent with the id that fired. Callers queue ids through AddEvent and
 * RemoveEvent; each call signals a private interrupt event, and the thread wakes, initialises or
 * exits the queued ids itself and waits again. Interrupt ids come from a static pool shared by all
 * handlers, so two live handlers hold different ones. Every native call uses the handle last
 * stored by SetCameraHandle, 0 until then.
 */
using System;
using System.Collections.Generic;
using uEye.Defines;
using System.Threading;
using System.Runtime.InteropServices;
using uEye.Interface;
using static uEye.Interface.Types;
using System.Linq;

namespace uEye
{
    /// <summary>
    /// Carries the numeric id of the event that fired; WaitForEvent builds one per signal from the
    /// CameraEvent value.
    /// </summary>
    class WhichEventArgs : EventArgs
    {
        private int m_Which;
        public WhichEventArgs(int which)
        {
            m_Which = which;
        }
        public int Which
        {
            get { return m_Which; }
        }
    }


    /// <summary>
    /// Pool that splits values into free (white) and taken (black) sets; every method locks _White
    /// before _Black, so concurrent callers cannot deadlock on each other.
    /// </summary>
    class BlackWhite<T>
    {
        private HashSet<T> _Black = new HashSet<T>();
        private HashSet<T> _White = new HashSet<T>();
        /// <summary>
        /// A value present in both inputs counts as taken: it goes into black and is skipped for
        /// white.
        /// </summary>
        public BlackWhite(IEnumerable<T> black, IEnumerable<T> white)
        {
            lock (_White)
            {
                lock (_Black)
                {
                    _Black.UnionWith(black);
                    foreach (T element in white)
                    {
                        if (!_Black.Contains(element))
                        {
                            _White.Add(element);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Hands out one free value and marks it taken. With no free value left, ElementAt(0)
        /// throws ArgumentOutOfRangeException, so a 201st handler constructed while 200 are alive
        /// fails in its constructor.
        /// </summary>
        public T GetWhite()
        {
            T element = default( T );
            lock (_White)
            {
                lock (_Black)
                {
                    element = _White.ElementAt( 0 );
                    _White.Remove( element );
                    _Black.Add( element );
                }
            }
            return element;
        }
        /// <summary>
        /// Returns a taken value to the free set; a value never handed out, or already returned, is
        /// ignored, so returning it twice does nothing.
        /// </summary>
        public void SetWhite(T element)
        {
            lock (_White)
            {
                lock(_Black)
                {
                    if (_Black.Contains( element ))
                    {
                        _Black.Remove( element );
                        if (!_White.Contains( element ))
                        {
                            _White.Add(element);
                        }
                    }
                }
            }
        }
    }

    class EventThreadHandler
    {

        private Thread _EventThread;
        private int _CameraHandle;
        private HashSet<CameraEvent> _EventHashSet;
        /// <summary>
        /// Pending ids queued by AddEvent under a lock on this set; the thread initialises them and
        /// moves them into _EventHashSet on its next interrupt wake-up.
        /// </summary>
        private HashSet<CameraEvent> _EventsToAdd;
        /// <summary>
        /// Filled by RemoveEvent with ids already in _EventHashSet; the thread exits and drops them
        /// on its next interrupt wake-up.
        /// </summary>
        private HashSet<CameraEvent> _EventsToRemove;
        private CameraEvent _InterruptEvent;
        
        
        /// <summary>
        /// Raised on the background event thread, not on the caller's thread, so handler code runs
        /// there.
        /// </summary>
        public event WhichEventHandler OnEvent;

        public EventThreadHandler()
        {
            _CameraHandle = 0;
            _EventHashSet = new HashSet<CameraEvent>();
            _EventsToAdd = new HashSet<CameraEvent>();
            _EventsToRemove = new HashSet<CameraEvent>();

            // Takes an id from the pool of 10000 to 10199 and initialises it at once, while
            // _CameraHandle is still 0 because SetCameraHandle has not run yet.
            _InterruptEvent = (CameraEvent)_InterruptEvents.GetWhite();
            this.InitEvent(_InterruptEvent);
            // Only the default domain raises ProcessExit, so other domains hook DomainUnload
            // instead to stop the thread. The handler holds this object only weakly, so that the
            // finalizer can still run and give the interrupt id back.
            WeakReference self = new WeakReference(this);
            if (AppDomain.CurrentDomain.IsDefaultAppDomain())
                AppDomain.CurrentDomain.ProcessExit += new EventHandler( (s, a) => (self.Target as EventThreadHandler)?.Stop() );
            else
                AppDomain.CurrentDomain.DomainUnload += new EventHandler( (s, a) => (self.Target as EventThreadHandler)?.Stop() );
        }
        
        /// <summary>
        /// Can run because the exit handlers hold this object only weakly; after stopping, it exits
        /// the interrupt event and gives its id back to the pool for later handlers.
        /// </summary>
        ~EventThreadHandler()
        {
            this.Stop();
            this.ExitEvent(_InterruptEvent);
            _InterruptEvents.SetWhite((int)_InterruptEvent);
        }

        #region Helper Functions

        /// <summary>
        /// Runs both from Stop and from the thread's finally block; a pass over sets already
        /// cleared calls nothing. The interrupt id is skipped because it stays initialised until
        /// the finalizer, which lets Start run again after Stop.
        /// </summary>
        private void DisableAndExitEvents()
        {
            //Disable and exit all active events
            foreach (CameraEvent ev in _EventHashSet)
            {
                // skip _InterruptEvent
                if (ev != _InterruptEvent)
                {
                    this.ExitEvent(ev);
                }
            }
            _EventHashSet.Clear();
            // Events to add must also be cleaned
            foreach (CameraEvent ev in _EventsToAdd)
            {
                this.ExitEvent(ev);
            }
            _EventsToAdd.Clear();
            // Events to remove are exited as well
            foreach (CameraEvent ev in _EventsToRemove)
            {
                this.ExitEvent(ev);
            }
            _EventsToRemove.Clear();
        }

        #endregion Helper Functions

        #region Public Interface

        /// <summary>
        /// Every later native call of this handler uses the stored value; events already
        /// initialised are not re-initialised when it changes.
        /// </summary>
        public void SetCameraHandle(int hCam)
        {
            _CameraHandle = hCam;
        }

        /// <summary>
        /// Queues all given ids and signals the interrupt once, so the thread applies the whole
        /// batch in one wake-up.
        /// </summary>
        public void AddEvent(CameraEvent[] camEv)
        {
            lock(_EventsToAdd)
            {
                foreach (var ev in camEv)
                {
                    _EventsToAdd.Add( ev );
                }
            }
            this.SetEvent(_InterruptEvent);
        }
        public void AddEvent(CameraEvent camEv)
        {
            lock (_EventsToAdd)
            {
                _EventsToAdd.Add(camEv);
            }
            this.SetEvent(_InterruptEvent);
        }
        /// <summary>
        /// The Contains check reads _EventHashSet, which the event thread fills, so an id still
        /// waiting in _EventsToAdd is not queued for removal.
        /// </summary>
        public void RemoveEvent(CameraEvent camEv)
        {
            lock (_EventsToRemove)
            {
                if (_EventHashSet.Contains( camEv ))
                {
                    _EventsToRemove.Add( camEv );
                }
            }
            this.SetEvent(_InterruptEvent);
        }

        /// <summary>
        /// Clears the running flag before signalling, so the woken thread skips processing and
        /// leaves its loop; if it has not ended within 500 ms, Interrupt raises
        /// ThreadInterruptedException at its next blocking point. _EventThread is dropped either
        /// way, and every id except the interrupt is exited.
        /// </summary>
        public void Stop()
        {
            if (_EventThread != null && _EventThreadRunning)
            {
                // Give the event object a hint, that it will be removed
                _EventThreadRunning = false;
                // Trigger Event, so WaitEvents drops out
                if (_EventThread.IsAlive)
                {
                    this.SetEvent(_InterruptEvent);
                    if (!_EventThread.Join(500))
                    {
                        _EventThread.Interrupt();
                    }
                }
                _EventThread = null;
            }
            this.DisableAndExitEvents();
        }

        bool _EventThreadRunning = false;
        /// <summary>
        /// The running flag stops a second thread from starting; the interrupt id joins the active
        /// set here so every wait can be woken by AddEvent, RemoveEvent and Stop. As a background
        /// thread it does not keep the process alive.
        /// </summary>
        public void Start()
        {
            if (!_EventThreadRunning)
            {
                _EventHashSet.Add(_InterruptEvent);
                
                _EventThread = new Thread(new ThreadStart(this.WaitForEvent));
                _EventThread.IsBackground = true;
                _EventThreadRunning = true;
                _EventThread.Start();
            }
        }



        #endregion Public Interface

        #region Event Processing

        private void WaitForEvent()
        {
            try
            {
                while( _EventThreadRunning )
                {
                    // Wait for events, till one gets signaled
                    CameraEvent signaledEvent;
                    // The set is copied to an array for each wait, so changes applied after a
                    // wake-up take effect on the next iteration.
                    Status ret = this.WaitEvents( _EventHashSet.ToArray(), out signaledEvent );

                    // A failed wait, or one that returns after Stop cleared the flag, is ignored,
                    // and the loop condition decides whether to wait again.
                    if (_EventThreadRunning && ret == Status.Success)
                    {
                        // When the interrupt event triggered, then we have to reprocess the event's lists
                        if (_InterruptEvent == signaledEvent)
                        {
                            // The add list stays locked while each queued id is initialised and
                            // moved in, so AddEvent callers block until the batch is applied.
                            lock(_EventsToAdd)
                            {
                                foreach (var ev in _EventsToAdd)
                                {
                                    this.InitEvent(ev);
                                    _EventHashSet.Add(ev);
                                }
                                _EventsToAdd.Clear();
                            }
                            lock(_EventsToRemove)
                            {
                                foreach (var ev in _EventsToRemove)
                                {
                                    this.ExitEvent(ev);
                                    _EventHashSet.Remove(ev);
                                }
                                _EventsToRemove.Clear();
                            }
                        }
                        else
                        {
                            // Inform listeners about event
                            if (OnEvent != null)
                            {
                                // Handlers run synchronously on this thread, so a slow handler
                                // delays the next wait.
                                OnEvent(this, new WhichEventArgs((int)signaledEvent));
                            }
                        }
                    }
                }
            }
            catch (ThreadInterruptedException)
            {
                // Safetly end event thread
            }
            catch (ThreadAbortException)
            {
                // If we are hard aborted, then no problem. thread will end anyway
            }
            finally
            {
                // Clean up everthing correctly
                this.DisableAndExitEvents();
            }
        }

        // Initalize a new event
        private unsafe Status InitEvent(CameraEvent cam_event)
        {
            Status ret = Status.Success;
            ApiWrapper.Types.INIT_EVENT init = new ApiWrapper.Types.INIT_EVENT();
            init.nEvent = (UInt32)cam_event;
            init.bManualReset = 0; // Must always be switched back to false, so PulseEvent can be used
            init.bInitialState = 0; // no initial signalling

            ApiWrapper.Command command = ApiWrapper.Command.IS_EVENT_CMD_INIT;
            UInt32 size = (UInt32)Marshal.SizeOf( init );

            // ENABLE runs only after a successful INIT, and the status of the last call made is
            // returned, so a failed INIT returns its own code without enabling.
            ret = (Status)ApiWrapper.Event_Func( _CameraHandle, (UInt32)command, &init, size );
            if (ret == Status.Success)
            {
                // Explicitly enable the event for the current camera
                uint nEvent = (uint)cam_event;
                // ENABLE takes the bare id as a uint, so the size passed changes from the struct
                // size to 4 bytes.
                command = ApiWrapper.Command.IS_EVENT_CMD_ENABLE;
                size = (UInt32)Marshal.SizeOf( nEvent );

                ret = (Status)ApiWrapper.Event_Func( _CameraHandle, (UInt32)command, &nEvent, size );
            }

            return ret;
        }

        // Only signal the event
        private unsafe Status SetEvent(CameraEvent cam_event)
        {
            uint ev = (uint)cam_event;
            ApiWrapper.Command command = ApiWrapper.Command.IS_EVENT_CMD_SET;
            uint size = (uint)Marshal.SizeOf(ev);

            return (Status)ApiWrapper.Event_Func( _CameraHandle, (uint)command, &ev, size );
        }

        // Wait till event is signaled, and reset event
        private unsafe Status WaitEvents(CameraEvent[] camEv, out CameraEvent cam_event)
        {
            Status ret = Status.Success;
            cam_event = default( CameraEvent );

            ApiWrapper.Types.WAIT_EVENTS we = new ApiWrapper.Types.WAIT_EVENTS();
            
            // fixed pins the id array so the garbage collector cannot move it while the native
            // wait reads through pEvents; for an empty array it yields a null pointer.
            fixed(void* ptr = camEv)
            {
                we.pEvents = ptr;
                we.nCount = (UInt32)(camEv.Length);
                we.bWaitAll = 0;
                we.nTimeoutMilliseconds = UInt32.MaxValue;
                we.nSignaled = 0;
                we.nSetCount = 0;

                ApiWrapper.Command command = ApiWrapper.Command.IS_EVENT_CMD_WAIT;
                uint size = (uint)Marshal.SizeOf( we );

                ret = (Status)ApiWrapper.Event_Func( _CameraHandle, (uint)command, &we, size );
            }

            if (ret == Status.Success)
            {
                // On failure cam_event keeps its default value; WaitForEvent checks the status
                // before using it.
                cam_event = (CameraEvent)(we.nSignaled);
            }

            return ret;
        }

        // Exit and invalidate given event
        private unsafe Status ExitEvent(CameraEvent cam_event)
        {
            Status ret = Status.Success;

            uint ev = (uint)cam_event;
            ApiWrapper.Command command = ApiWrapper.Command.IS_EVENT_CMD_DISABLE;
            uint size = (UInt32)Marshal.SizeOf( ev );

            // DISABLE comes first and EXIT runs only if it succeeded; both calls reuse the same
            // 4-byte id buffer.
            ret = (Status)ApiWrapper.Event_Func( _CameraHandle, (uint)command, &ev, size );
            if (ret == Status.Success)
            {
                command = ApiWrapper.Command.IS_EVENT_CMD_EXIT;

                ret = (Status)ApiWrapper.Event_Func( _CameraHandle, (uint)command, &ev, size );
            }

            return ret;
        }


        #endregion Event Processing

        // Event Ids are used as ARGS for the event. So if we just used 0, 1, 2, ... as EventArgs then the applications 
        // event handling will not know, if the event is generated from an uEye or from another event, which might
        // use the same event ids. 
        private static readonly BlackWhite<int> _InterruptEvents = new BlackWhite<int>( Enumerable.Empty<int>(), Enumerable.Range( (int)ApiWrapper.Event.IS_SET_EVENT_USER_DEFINED_BEGIN, (int)ApiWrapper.Event.IS_SET_EVENT_USER_DEFINED_END - (int)ApiWrapper.Event.IS_SET_EVENT_USER_DEFINED_BEGIN ) );
    }
}
