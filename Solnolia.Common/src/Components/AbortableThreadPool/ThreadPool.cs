using System;
using System.Threading;
using System.Runtime.InteropServices;

namespace Solnolia.Common.Components.AbortableThreadPool
{
	/// <summary>
	/// Delegate of a Callback . It's used to register a Callback (function) from the calling object to the AbortableThreadPool. This Function is called when an exception is occured while the AbortableThreadPool tried to execute a method.
 	/// </summary>
    /// <param name="state"> contains the object to be passed </param>
    /// <param name="handletoSignal"> contains the event handle to be signaled </param>
	[ComVisible(false)]
    public delegate void WaitForSignalCallback(object state, EventWaitHandle handletoSignal);

    /// <summary>
    /// This enumeration represent the state of the thread pool's Item ( method to be executed).
    /// </summary>
    [ComVisible(false)]
    public enum WorkItemStatus
    {
        /// <summary>
        /// The worker thread has completed it's job.
        /// </summary>
        Completed,
        /// <summary>
        /// The task is in the queue.
        /// </summary>
        Queued,
        /// <summary>
        /// The worker thread is currently executing the task.
        /// </summary>
        Executing,
        /// <summary>
        /// The task is cancelled by the caller.
        /// </summary>
        Aborted,
    }
}
