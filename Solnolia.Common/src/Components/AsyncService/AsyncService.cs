using Solnolia.Common.Components.AbortableThreadPool;
using System.Runtime.InteropServices;

namespace Solnolia.Common.Components.AsyncService
{
    /// <summary>
    /// Delegat for event when service is aborted.
    /// </summary>
    /// <param name="service">service been aborted.</param>
    [ComVisible(false)]
	public delegate void AsyncServiceBaseAbortedDelegate(AsyncServiceBase service);

    /// <summary>
    /// Enumeration for the service current state. (Started, Stopped or Paused).
    /// </summary>
    [ComVisible(false)]
    public enum RunState { Started = 1, Stoped = 2, Paused = 3 };

    /// <summary>
    /// Enumeration for delay times in milliseconds.
    /// </summary>
    [ComVisible(false)]
    public enum WaitCycle { Infinite = -1, NoDelay = 1, Shortest = 100, Shorter = 200, Short = 300, Long = 500, Longer = 700, Longest = 1000 }

    /// <summary>
    /// Delegat for the pulse handler. This is the method which will be called by the service continuously as per the DelayTime.
    /// </summary>
    /// <param name="args">never null, but contains no specification about the device</param>
    [ComVisible(false)]
    public delegate void PulseHandler(AsyncServiceRequest args);

    /// <summary>
    /// Event handler delegat, which contains the current state of the service.
    /// </summary>
    /// <param name="state"> contains the current state (either RunState.Started, RunState.Stoped, RunState.Paused).</param>
    [ComVisible(false)]
    public delegate void RunStateChangeHandler(RunState state);
}
