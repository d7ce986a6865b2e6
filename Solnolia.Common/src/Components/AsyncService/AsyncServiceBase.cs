/*
 * Runs one dedicated thread that drains a queue of AsyncServiceRequest objects. Add enqueues
 * through a synchronized wrapper and calls Run, which starts the thread on first use or wakes it
 * from Paused by setting PauseTrigger. MainLoop lets OnServiceRequest claim each request first.
 * Otherwise it handles the built-in Init, TrimQueueToSize and Terminate requests itself when the
 * request is exactly of the base type, and hands requests of derived types to Worker. When the
 * queue empties, the loop switches to Paused and blocks on PauseTrigger. Termination sets
 * m_disposing, sleeps, and then lets BeforeTerminateThread and OnDisposeThread release state. The
 * flags and runstate are shared between callers and the worker thread.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Runtime.InteropServices;
using Solnolia.Common.Components.MsgHandlerControl;


namespace Solnolia.Common.Components.AsyncService
{
    [ComVisible(false)]
    public class AsyncServiceBase
    {
        #region Enums and public Events and Delegates

        /// <summary>
        /// Eventhandler for notification, if service is running, wait or suspended
        /// </summary>
        public event RunStateChangeHandler RunStateChanged;

        /// <summary>
        /// Fires when the async service is aborted
        /// </summary>
        public event AsyncServiceBaseAbortedDelegate AsyncServiceBaseAborted;

        #endregion

        #region protected Fields

        /// <summary>
        /// Terminate Timeout in MS
        /// </summary>
        protected const int StdTerminateIntervalMs = 1000;

        #endregion

        #region private Fields

        #region queues

        /// <summary>
        /// der Auftragsstapel innerhalb des Threads
        /// die innere Queue wird als ArrayList realisiert
        /// </summary>
        protected Queue q;

        /// <summary>
        /// unsynchronisierte q
        /// </summary>
        protected Queue synchQ;

        #endregion

        /// <summary>
        /// wird zur Ampassung an die Priorität des Threads als TimeOut im WaitHandle-Pauseauftrag verwendet
        /// </summary>
        protected WaitCycle threadPriority;

        /// <summary>
        /// der Thread
        /// </summary>
        private Thread t;

        /// <summary>
        /// m_disposing is true only while TerminateThread is in progress; BeforeTerminateThread
        /// turns it into m_disposed, after which Add, Stop and Pause do nothing.
        /// </summary>
        private bool m_disposing;
        private bool m_disposed;
        private bool m_Initialized;


        /// <summary>
        /// der Pausenstapel
        /// </summary>
        private ManualResetEvent PauseTrigger = new ManualResetEvent(false);

        #endregion

        #region public Fields

        /// <summary>
        /// Holds a RunState value as int. It starts at Stoped so that the first Run starts the
        /// thread. Callers write it under the instance lock, while the worker thread writes it
        /// without that lock.
        /// </summary>
        protected int runstate = (int)RunState.Stoped;

        #region event handler

        /// <summary>
        /// der Worker
        /// </summary>
        protected PulseHandler Worker = null;

        #endregion
        #endregion



        #region private Fields for synchonitation

        /// <summary>
        /// Read before the thread starts; a Thread object gets its managed id when it is created,
        /// so the value stays valid once it runs.
        /// </summary>
        protected int m_threadID;

        /// <summary>
        /// Set once by InitThreadObjects and never reset, so IsInitialized(int) returns true
        /// immediately after the first Init request has run.
        /// </summary>
        private ManualResetEvent InitializationComplete = new ManualResetEvent(false);

        /// <summary>
        /// Time to wait for completion of the initialization routine
        /// </summary>
        private const int DefaultWaitForInitializationInterval = 1000;  // 1 sec

        #endregion


        #region public Constructor Destructor and public Methods

        /// <summary>
        /// Only builds and configures the thread; it starts later, on the first Run or Add.
        /// </summary>
        public AsyncServiceBase(bool isBackgroundThread, WaitCycle prio, string threadName, ApartmentState appartmentState)
        {
            var initRef = new ThreadStart(MainLoop);
            t = new Thread(initRef);
            m_threadID = t.ManagedThreadId;
            t.Name = threadName;

            // Unknown is replaced by MTA so the thread always gets a definite apartment state
            // before it starts.
            if (appartmentState == ApartmentState.Unknown)
            {
                t.SetApartmentState(ApartmentState.MTA);
            }
            else
            {
                t.SetApartmentState(appartmentState);
            }

            #region thread properties

            t.IsBackground = isBackgroundThread; // hoffentlich der Task-Explode
            // Invariant cultures make number and date formatting on the worker thread independent
            // of the machine's regional settings.
            t.CurrentCulture = CultureInfo.InvariantCulture; // aufheben des CPB!!!

            t.CurrentUICulture = CultureInfo.InvariantCulture;


            // Values of zero or below fall back to WaitCycle.Long. The chosen value is later cast
            // to int and used as the millisecond timeout between requests.
            if (prio > 0) // r_ThreadPriority hat Eigenschaft von einer Enumeration welche ab 1 Anfängt! Bei Anwendung extra Code ohne Exception!
            {
                threadPriority = prio;
            }
            else
            {
                threadPriority = WaitCycle.Long;
            }

            #endregion

            #region queues and other allocations

            // q and synchQ share the same storage, so q.Count in MainLoop sees items that Add puts
            // in through synchQ.
            q = new Queue();
            synchQ = Queue.Synchronized(q);

            #endregion

            #region invoke delegates

            if (RunStateChanged != null) RunStateChanged(RunState.Stoped);

            #endregion
        }

        /// <summary>
        /// returns the managed id of the thread
        /// </summary>
        public int ThreadID
        {
            get { return m_threadID; }
        }

        /// <summary>
        /// returns the Name of the Thread
        /// </summary>
        /// <returns>String</returns>
        public override string ToString()
        {
            // Falls back to the default type name when the thread has no name.
            if (t != null && !String.IsNullOrEmpty(t.Name))
            {
                return t.Name;
            }
            return base.ToString();
        }

        public bool IsDisposing()
        {
            return m_disposing;
        }

        public bool IsDisposed()
        {
            return m_disposed;
        }


        public bool IsInitialized()
        {
            // Returns false as soon as termination has begun, even if the Init request had already
            // run.
            if (m_disposing || m_disposed) return false;

            return m_Initialized;
        }

        public bool IsInitialized(int waitForInitializationMS)
        {

            if (m_disposing || m_disposed) return false;

            int timeOut;

            // A negative wait is replaced by the 1000 ms default, so this call never blocks
            // indefinitely; zero only polls the event.
            if (waitForInitializationMS < 0)
            {
                timeOut = DefaultWaitForInitializationInterval;
            }
            else
            {
                timeOut = waitForInitializationMS;
            }

            // Returns false if the Init request has not been processed within the timeout.
            return InitializationComplete.WaitOne(timeOut, true);
        }


        /// <summary>
        /// Runs on the worker thread when an Init request is dequeued, so overrides can create
        /// objects bound to that thread. A false result makes MainLoop terminate the thread with
        /// the standard delay. The base version returns the result of setting
        /// InitializationComplete.
        /// </summary>
        protected virtual bool InitThreadObjects(object data)
        {
            m_Initialized = InitializationComplete.Set();
            Trace.WriteLine(t.Name + " initialized!");

            return m_Initialized;
        }


        /// <summary>
        /// Succeeds only once, when termination is underway, not yet finished and the thread is
        /// alive. It moves the flags from disposing to disposed and raises AsyncServiceBaseAborted
        /// on the calling thread. A true result is the signal for callers to run OnDisposeThread.
        /// </summary>
        protected virtual bool BeforeTerminateThread()
        {
            #region check if ready to terminate

            if (m_disposing && !m_disposed && (t != null) && t.IsAlive)
            {
                if (AsyncServiceBaseAborted != null) AsyncServiceBaseAborted(this);
                m_disposing = false;
                m_disposed = true;
                m_Initialized = false;
                return true;
            }
            return false;

            #endregion
        }

        /// <summary>
        /// Drops the queues, the pause event and the worker. It is only reached after m_disposed is
        /// set, so Add no longer touches synchQ.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        protected virtual void OnDisposeThread()
        {
            synchQ = null;
            q = null;
            PauseTrigger = null;
            Worker = null;
        }


        /// <summary>
        /// Hook that sees every dequeued request first; returning true marks it as handled, and the
        /// built-in dispatch and Worker are then skipped.
        /// </summary>
        protected virtual bool OnServiceRequest(AsyncServiceRequest args)
        {
            return false;
        }


        /// <summary>
        /// Runs on the caller's thread inside Add's lock; returning false drops the request without
        /// queueing it, though Run is still called.
        /// </summary>
        protected virtual bool Sync_BeforeServiceRequest(AsyncServiceRequest args)
        {
            return true;
        }


        /// <summary>
        /// sets the threadname
        /// </summary>
        /// <param name="name"></param>
        protected void SetThreadName(string name)
        {
            // Null or empty names are ignored and the current thread name is kept.
            if (!String.IsNullOrEmpty(name))
            {
                t.Name = name;
            }
        }

        #endregion


        #region hauptmethoden

        /// <summary>
        /// MethodImplOptions.Synchronized locks on this instance, so Add, Run, Stop and Pause never
        /// interleave with each other. A null request is not queued but still wakes or starts the
        /// loop.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Add(AsyncServiceRequest DataRequest)
        {
            if (!m_disposed)
            {
                if (DataRequest != null)
                {
                    if (Sync_BeforeServiceRequest(DataRequest))
                    {
                        synchQ.Enqueue(DataRequest);
                    }
                }
                Run();
            }
        }

        /// <summary>
        /// der Startbefehl
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Run()
        {
            // Running needs no action, because the loop checks the queue again after each timed
            // wait.
            if (runstate == (int)RunState.Started) return;

            if (runstate == (int)RunState.Paused) // war in Pause - fortsetzen
            {
                // An empty queue while paused means there is nothing to wake for. The next Add
                // that finds items calls Run again.
                if (synchQ.Count == 0)
                {
                    if (m_disposed) // thread wurde in der Zwischenzeit beendet - es folgen Aufräumaktivitäten
                    {
                        Console.WriteLine("AsyncServiceBase.Run() m_disposed == TRUE --> call BeforeTerminateThread");
                        Trace.WriteLine("AsyncServiceBase.Run() m_disposed == TRUE --> call BeforeTerminateThread");
                        // Cleanup can happen here because the worker is blocked on PauseTrigger
                        // and would not see the disposal until woken.
                        if (BeforeTerminateThread()) OnDisposeThread();
                    }
                    return; // kein Laufbefehl nötig - der Thread wartet bereits
                }
                // else neuen Lauf starten - requests liegen noch in der inneren Queue
                runstate = (int)RunState.Started;
                // Releases the infinite wait at the top of MainLoop; the loop resets the event
                // right after waking.
                PauseTrigger.Set();
                if ((t.ThreadState & System.Threading.ThreadState.Unstarted) != 0) t.Start();
                if (RunStateChanged != null) RunStateChanged((RunState)runstate);
                return;
            }

            if (runstate == (int)RunState.Stoped) // war gestoppt - starten
            {
                runstate = (int)RunState.Started;
                if (RunStateChanged != null) RunStateChanged((RunState)runstate);
                // The first Run starts MainLoop on the dedicated thread.
                if ((t.ThreadState & System.Threading.ThreadState.Unstarted) != 0) t.Start(); // Worker starten
                else PauseTrigger.Set();
            }
        }

        /// <summary>
        /// Only records the state and raises the event. MainLoop never tests for Stoped: it keeps
        /// draining the queue and switches to Paused once the queue is empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Stop()
        {
            if (!m_disposed && runstate != (int)RunState.Stoped)
            {
                runstate = (int)RunState.Stoped;
                if (RunStateChanged != null) RunStateChanged((RunState)runstate);
            }
        }

        /// <summary>
        /// The loop honours this at the top of its next cycle, blocking on PauseTrigger until Run
        /// sets it.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Pause()
        {
            if (!m_disposed && runstate != (int)RunState.Paused)
            {
                runstate = (int)RunState.Paused;
                if (RunStateChanged != null) RunStateChanged((RunState)runstate);
            }
        }

        #region private Methods

        private void MainLoop()
        {

            try
            {
                #region wire mesgahandling for global outhandling and more

                // The whole request loop runs inside a ComMessageFilterImpl that is disposed when
                // the loop returns or throws.
                using (Solnolia.Common.Components.MsgHandlerControl.ComMessageFilterImpl comfilter = new Solnolia.Common.Components.MsgHandlerControl.ComMessageFilterImpl(false))
                {

                    #endregion

                    while (true)
                    {

                        #region pausierter zustand der requestloop

                        if (runstate == (int)RunState.Paused)
                        {

                            // The infinite wait ends only when Run sets PauseTrigger; the reset
                            // that follows makes the next pause block again.
                            PauseTrigger.WaitOne(Timeout.Infinite, true);

                            // Reset, um nach Wakeup-"Event" den pausierten Zustand neu zu belegen
                            PauseTrigger.Reset();
                        }

                        #endregion
                        // Reads the count of the shared storage without the queue's lock. This is
                        // sound only because this thread is the only one that dequeues, so a
                        // non-zero count cannot drop before the Dequeue below.
                        if (q.Count == 0) // innere requestqueue sammeln
                        {
                            #region outer requestqueue leer -> abarbeitung beenden

                            if (m_disposed) // thread wurde in der Zwischenzeit beendet - es folgen Aufräumaktivitäten
                            {
                                Console.WriteLine("AsyncServiceBase.MainLoop() m_disposed == TRUE --> call BeforeTerminateThread");
                                Trace.WriteLine("AsyncServiceBase.MainLoop() m_disposed == TRUE --> call BeforeTerminateThread");
                                // If termination cannot complete here, the loop falls through to
                                // Paused and keeps running.
                                if (BeforeTerminateThread())
                                {
                                    OnDisposeThread();
                                    return;
                                }
                            }

                            // bei != 3 ergibt sich ein Fehler bei asynchonem Beenden
                            // using hide PauseTrigger.WaitOne() -> Next cycle push the RunState from Running-->Paused!!!
                            lock (this)
                            if (runstate != (int)RunState.Paused && q.Count == 0)
                            {
                                // Switching to Paused makes the next cycle block on PauseTrigger
                                // indefinitely instead of polling, until Add calls Run again.
                                runstate = (int)RunState.Paused;
                                if (RunStateChanged != null) RunStateChanged(RunState.Paused);
                            }

                            #endregion
                        }
                        else // innere requestqueue abarbeiten - ohne Lock - eintreffende Requests warten in outer requestQueue (SyncQ)
                        {
                            #region inner requestqueue interne arbeit

                            // Dequeuing happens outside any instance lock, so callers can keep
                            // adding requests while this one is processed.
                            AsyncServiceRequest rArgs = (AsyncServiceRequest)synchQ.Dequeue();
                            if (rArgs == null) continue;

                            if (!OnServiceRequest(rArgs))
                            {
                                // The exact-type check means a derived request never reaches the
                                // built-in switch, even if it carries Init or Terminate; it goes
                                // to Worker instead.
                                if (rArgs.GetType().Equals(typeof(AsyncServiceRequest)))
                                {
                                    switch (rArgs.GetServiceType)
                                    {
                                        case BasicServiceType.Init: // interner request
                                            // When initialization fails the thread terminates. If
                                            // termination itself fails because it was already
                                            // underway, the loop simply continues.
                                            if (InitThreadObjects(rArgs.Args)) break;
                                            if (TerminateThread(StdTerminateIntervalMs)) return;
                                            break;
                                        case BasicServiceType.TrimQueueToSize: // interner request
                                            synchQ.TrimToSize();
                                            break;
                                        case BasicServiceType.Terminate: // interner Request
                                            bool terminate = false;
                                            EventWaitHandle AbortingEvent = null;
                                            // Args may be an Int32 timeout, or an object[2]
                                            // holding a timeout and an EventWaitHandle; anything
                                            // else gets the 1000 ms default. For example, new
                                            // object[] { 500, evt } sleeps 500 ms and sets evt
                                            // after cleanup. A plain 250 sleeps 250 ms and sets
                                            // nothing. { "x", evt } sleeps 1000 ms and still sets
                                            // evt.
                                            if (rArgs.Args != null)
                                            {
                                                if (rArgs.Args.GetType().Equals(typeof(System.Int32)))
                                                {
                                                    terminate = TerminateThread((Int32)rArgs.Args);
                                                }
                                                else
                                                {
                                                    object[] multipleParams = rArgs.Args as object[];

                                                    if ((multipleParams != null) && (multipleParams.Length == 2))
                                                    {
                                                        if (multipleParams[1] != null) AbortingEvent = multipleParams[1] as EventWaitHandle;
                                                        if ((multipleParams[0] != null) && (multipleParams[0].GetType().Equals(typeof(System.Int32))))
                                                        {
                                                            terminate = TerminateThread((Int32)multipleParams[0]);
                                                        }
                                                        else
                                                        {
                                                            terminate = TerminateThread(StdTerminateIntervalMs);
                                                        }

                                                    }
                                                    else
                                                    {
                                                        terminate = TerminateThread(StdTerminateIntervalMs);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                terminate = TerminateThread(StdTerminateIntervalMs);
                                            }


                                            // A failed termination, such as one already in
                                            // progress, leaves the event unset and keeps the loop
                                            // running.
                                            if (!terminate) break;
                                            if (AbortingEvent != null) AbortingEvent.Set();

                                            return;
                                        default:
                                            break;
                                    }
                                }
                                else
                                {
                                    // falls es sich nicht um einen der internen Requests handelt wird der Worker aufgerufen.
                                    if (Worker != null)
                                    {
                                        // DynamicInvoke wraps any exception thrown by the worker
                                        // in a TargetInvocationException. That exception reaches
                                        // the outer catch and ends the thread.
                                        Worker.DynamicInvoke(rArgs);
                                    }
                                }
                            }
                            #endregion
                        }

                        // Waits up to threadPriority milliseconds between requests, returning
                        // early if PauseTrigger is signaled, so the WaitCycle value sets the pace
                        // of the loop.
                        PauseTrigger.WaitOne((int)threadPriority, false);

                    } // while(true)

                }

            }

            catch (ThreadAbortException)
            {
                // Releases the same references as OnDisposeThread; the runtime re-raises the abort
                // when this catch block ends.
                synchQ = null;
                q = null;
                PauseTrigger = null;
                Worker = null;
            }
            catch (Exception e)
            {
                // Any other exception ends the loop and the thread after being written to standard
                // error; the service is then marked as disposed so Add accepts no further requests.
                Console.Error.WriteLine(e.ToString());
                m_Initialized = false;
                m_disposed = true;
            }
        }



        /// <summary>
        /// internal Method to terminate the Thread
        /// </summary>
        private bool TerminateThread(Int32 timeoutInterval)
        {
            // A timeout of zero or below becomes 0, so Thread.Sleep(0) only yields. The first call
            // marks the service as disposing and completes termination. Any later call returns
            // false without sleeping.
            int terminateTimeout = -1;

            if (timeoutInterval <= 0)
            {
                terminateTimeout = 0;
            }
            else
            {
                terminateTimeout = timeoutInterval;
            }
            #region check if already disposing s

            if (!m_disposing)
            {
                m_disposing = true;
                m_Initialized = false;
                // The sleep runs on the worker thread, so no other queued request is processed
                // during it.
                Thread.Sleep(terminateTimeout);
                // Called from the worker thread itself, so t.IsAlive holds and this succeeds
                // unless termination has already finished.
                if (BeforeTerminateThread())
                {
                    OnDisposeThread();
                    return true;
                }
            }
            return false;
            #endregion
        }

        #endregion
        #endregion
    }
}
