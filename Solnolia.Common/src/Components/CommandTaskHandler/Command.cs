/*
 * Adapts command objects to task continuations. ContinueWith records the preceding task and then
 * runs Execute, so its signature matches the delegate that TaskExtensions passes to
 * Task.ContinueWith. Context is a free slot for handing data from one command to the next. The two
 * transaction commands keep their Transaction in it. CmdStartTransaction registers the transaction
 * and then blocks on it, and CmdTransactionFinished removes it again.
 */
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System;

namespace Solnolia.Common.Components.CommandTaskHandler
{
    /// <summary>
    /// A command for a workitem
    /// </summary>
    [ComVisible(false)]
    public abstract class Command
    {
        /// <summary>
        /// Is called, when the previous workitem is executed
        /// </summary>
        protected Task PreviousTask { get; private set; }

        /// <summary>
        /// Context class mostly an IAsyncResult to "hand over" results from the previous workitem
        /// </summary>
        public object Context { get; set; }

        /// <summary>
        /// Is used internally to run the command
        /// </summary>
        /// <param name="task"></param>
        public void ContinueWith(Task task)
        {
            // PreviousTask is stored before Execute runs, so an override can read the earlier
            // task's status, result or exception.
            PreviousTask = task;
            Execute();
        }

        /// <summary>
        /// Override this method to add a startup code 
        /// </summary>
        public abstract void Execute();
    }


    /// <summary>
    /// Ends a transaction chain by passing its Transaction to TransactionHandler.RemoveTransaction.
    /// </summary>
    [ComVisible(false)]
    internal class CmdTransactionFinished : Command
    {
        /// <summary>
        /// Transaction object
        /// </summary>
        public Transaction Transaction { private get { return Context as Transaction; } set { Context = value; } }

        /// <summary>
        /// Run the command
        /// </summary>
        public override void Execute()
        {
            // The getter uses as, so if Context holds anything other than a Transaction, null is
            // what gets passed.
            TransactionHandler.RemoveTransaction(Transaction);
        }

        
    }


    [ComVisible(false)]
    internal class CmdStartTransaction : Command
    {
        /// <summary>
        /// Transaction object
        /// </summary>
        public Transaction Transaction { private get { return Context as Transaction; } set { Context = value; } }

        /// <summary>
        /// Run the command
        /// </summary>
        public override void Execute()
        {
            // Registers the transaction before waiting on it. The WaitAll call blocks this
            // continuation, and with it every command chained after it, until it returns.
            TransactionHandler.AppendTransaction(Transaction);
            Transaction.WaitAll();
        }
    }
}
