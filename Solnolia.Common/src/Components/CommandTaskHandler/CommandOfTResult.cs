/*
 * Declares a command variant whose Execute returns a TResult, with the preceding task typed as
 * Task<TResult> and the same free Context slot for passing data along.
 */
using System.Threading.Tasks;

namespace Solnolia.Common.Components.CommandTaskHandler
{
    public abstract class Command<TResult> 
    {
        /// <summary>
        /// Is called, when the previous workitem is executed
        /// </summary>
        protected Task<TResult> PreviousTask { get; private set; }

        /// <summary>
        /// Context class mostly an IAsyncResult to "hand over" results from the previous workitem
        /// </summary>
        public object Context { get; set; }

        public abstract TResult Execute();
    }
}
