/*
 * Wraps a callback with its state and captured execution context so it can be run later, and lets
 * any number of threads block until it has run. Each read of Executed hands out a fresh event that
 * is stored in a waiter list under Gate. Execute first waits for an optional predecessor item,
 * then runs the callback. In a finally it signals every stored event and nulls the list, so later
 * readers get an already-signaled event. ContinueWith passes a command and this item to the owning
 * pool's QueueCommand, which chains items one after another.
 */
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Threading;
using System;

namespace Solnolia.Common.Components.AbortableThreadPool
{

    [ComVisible(false)]
    public class WorkItem
    {
        #region members hold informations of the thread to be exectuted

        protected WaitCallback _callback;
        protected Object _state;
        protected ExecutionContext _ctx;

        /// <summary>
        /// Threads which waits that this thread had been executed
        /// </summary>
        private List<ManualResetEvent> _waiterEvents;

        #endregion

        #region ct and dt

        /// <summary>
        /// waitFor may be null, in which case Execute starts the callback without waiting for
        /// another item.
        /// </summary>
        internal WorkItem(WaitCallback wc, Object state, ExecutionContext ctx, AbortableThreadPool threadPool, WorkItem waitFor)
        {
            _callback = wc;
            _state = state;
            _ctx = ctx;
            Gate = new object();
            _waiterEvents = new List<ManualResetEvent>();
            ThreadPool = threadPool;
            WaitFor = waitFor;
        }
				
        #endregion
        
		#region properties



        internal WaitCallback Callback { get { return _callback; } }

        internal Object State { get { return _state; } }

        internal ExecutionContext Context { get { return _ctx; } }


        /// <summary>
        /// Needed for thread synchronation
        /// </summary>
        private object Gate { get; set; }

        private AbortableThreadPool ThreadPool { get; set; }

        /// <summary>
        /// If set the work item execution waits for the task to be done, before current thread starts execution, also means of continuation of threads
        /// </summary>
        private WorkItem WaitFor { get; set; }

        /// <summary>
        /// gets an event that indicate that this task is executed
        /// </summary>
        public ManualResetEvent Executed
        {
            // Each call creates a new event that the caller owns and should dispose, as
            // WaitForOther does. Adding under Gate means an event cannot be added after Execute
            // has signaled and dropped the list, where it would never be set.
            get
            {
                // lock queue ...
                lock (Gate)
                {
                    if (_waiterEvents != null)
                    {
                        var result = new ManualResetEvent(false);
                        _waiterEvents.Add(result);

                        return result;
                    }
                }

                // ... make no sense, thread is already done
                return new ManualResetEvent(true);
            }
        }

        #endregion
        
		#region public methods

        public virtual void Execute()
        {
            try
            {
                WaitForOther(WaitFor);

                // With no context or callback nothing runs, but the finally below still releases
                // all waiters.
                if (Context != null && Callback != null)
                {
                    ExecutionContext.Run(Context, param0 => Callback(State), null);
                }
            }
            finally
            {
                // after executing, free all other threads, which wait for this task
                lock (Gate)
                {
                    if (_waiterEvents != null)
                    {
                        // Because this sits in a finally, waiters are released even when the
                        // callback throws; the exception still propagates to the caller of
                        // Execute.
                        _waiterEvents.ForEach(waitEvent => { try { waitEvent.Set(); } catch (ObjectDisposedException) { } });
                        _waiterEvents.Clear();
                        _waiterEvents = null;
                    }
                }
            }
        }

        /// <summary>
        /// Waits for the other task
        /// </summary>
        /// <param name="item"></param>
        /// <param name="timeInMs"></param>
        /// <returns></returns>
        private bool WaitForOther(WorkItem item, int timeInMs = -1)
        {
            // A null item counts as done, so the call returns true at once. A timeInMs of -1 waits
            // forever, and the result is false only if the timeout ran out.
            if (item == null)
                return true;

            using(var otherEvent = item.Executed)
            {
                try
                {
                    return otherEvent.WaitOne(timeInMs);
                }
                finally
                {
                    // The event is disposed when the wait ends (also by timeout or abort), so
                    // Execute must not set it any more.
                    lock (item.Gate)
                    {
                        if (item._waiterEvents != null)
                            item._waiterEvents.Remove(otherEvent);
                    }
                }
            }
        }


        /// <summary>
        /// Waits for this task
        /// </summary>
        /// <param name="timeInMs"></param>
        /// <returns></returns>
        public bool Wait(int timeInMs = -1)
        {
            // Blocks the calling thread until this item's Execute has finished; calling it from
            // inside the item's own callback would never return unless a timeout is given.
            return WaitForOther(this, timeInMs);
        }

        /// <summary>
        /// Continues this work item with a specific command, which is executed, after the current work item is done
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        public WorkItem ContinueWith(ICommand command)
        {
            // Returns whatever the pool's QueueCommand gives back for the command, with this item
            // passed as the one to wait for.
            return ThreadPool.QueueCommand(command, this);
        }

        #endregion
    }
}
