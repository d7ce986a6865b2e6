/*
 * Runs ICommand objects on threads of the system thread pool, each wrapped in a WorkItem. An item
 * that is still queued can be cancelled; one that is executing can be aborted. WorkItem.ContinueWith
 * queues a command here that waits for the item before it.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

namespace Solnolia.Common.Components.AbortableThreadPool
{
    [ComVisible(false)]
    public class AbortableThreadPool
    {
        private readonly LinkedList<WorkItem> _queue = new LinkedList<WorkItem>();
        private readonly Dictionary<WorkItem, Thread> _executing = new Dictionary<WorkItem, Thread>();
        private readonly HashSet<WorkItem> _cancelled = new HashSet<WorkItem>();

        /// <summary>
        /// Queues the command; it runs as soon as a pool thread is free.
        /// </summary>
        public WorkItem QueueCommand(ICommand command)
        {
            return QueueCommand(command, null);
        }

        /// <summary>
        /// Queues the command; it runs after waitFor has been executed (null: at once).
        /// </summary>
        internal WorkItem QueueCommand(ICommand command, WorkItem waitFor)
        {
            WorkItem item = null;
            item = new WorkItem(state => RunCommand(item, (ICommand)state), command, ExecutionContext.Capture(), this, waitFor);
            lock (_queue)
            {
                _queue.AddLast(item);
            }
            ThreadPool.QueueUserWorkItem(HandleItem);
            return item;
        }

        /// <summary>
        /// Runs the command of the item unless the item was cancelled while it was queued; the item
        /// still executes then, so that the items waiting for it are released.
        /// </summary>
        private void RunCommand(WorkItem item, ICommand command)
        {
            lock (_queue)
            {
                if (_cancelled.Remove(item))
                {
                    return;
                }
            }
            command.Execute();
        }

        /// <summary>
        /// Takes the first queued item and executes it on this pool thread.
        /// </summary>
        private void HandleItem(object ignored)
        {
            WorkItem item;
            lock (_queue)
            {
                if (_queue.Count == 0)
                {
                    return;
                }
                item = _queue.First.Value;
                _queue.RemoveFirst();
                _executing.Add(item, Thread.CurrentThread);
            }

            try
            {
                item.Execute();
            }
            catch (ThreadAbortException)
            {
                Thread.ResetAbort();
            }
            catch (System.Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.ToString());
            }
            finally
            {
                lock (_queue)
                {
                    _executing.Remove(item);
                }
            }
        }

        /// <summary>
        /// Removes a queued item, or aborts its thread when it is executing and allowAbort is set.
        /// </summary>
        /// <returns>Aborted if the item will not run (any more), else its present status</returns>
        public WorkItemStatus Cancel(WorkItem item, bool allowAbort)
        {
            lock (_queue)
            {
                if (_queue.Contains(item))
                {
                    _cancelled.Add(item);
                    return WorkItemStatus.Aborted;
                }

                Thread thread;
                if (!_executing.TryGetValue(item, out thread))
                {
                    return WorkItemStatus.Completed;
                }
                if (!allowAbort)
                {
                    return WorkItemStatus.Executing;
                }
                thread.Abort();
                return WorkItemStatus.Aborted;
            }
        }

        /// <summary>
        /// Status of an item queued on this pool.
        /// </summary>
        public WorkItemStatus GetStatus(WorkItem item)
        {
            lock (_queue)
            {
                if (_cancelled.Contains(item))
                {
                    return WorkItemStatus.Aborted;
                }
                if (_queue.Contains(item))
                {
                    return WorkItemStatus.Queued;
                }
                return _executing.ContainsKey(item) ? WorkItemStatus.Executing : WorkItemStatus.Completed;
            }
        }
    }
}
