/*
 * Turns Command objects into task continuations, each running the command's ContinueWith once the
 * previous task has finished. Chains are built left to right, so commands run strictly one after
 * another. The transaction variants wrap such a chain between a start command and an end command
 * from TransactionHandler for one shared Transaction.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace Solnolia.Common.Components.CommandTaskHandler
{
    /// <summary>
    /// Extensions class for command pattern integration into the .NET 4 task management
    /// </summary>
    [ComVisible(false)]
    public static class TaskExtensions
    {

        /// <summary>
        /// Continue with a command
        /// </summary>
        /// <param name="task"></param>
        /// <param name="cmd"></param>
        /// <returns></returns>
        public static Task ContinueWith(this Task task, Command cmd)
        {
            // Uses the default continuation options, so the command runs even when the earlier
            // task faulted or was canceled; it can check PreviousTask for that.
            return task.ContinueWith(cmd.ContinueWith);
        }

        /// <summary>
        /// Create 
        /// </summary>
        /// <param name="task"></param>
        /// <param name="commands"></param>
        /// <returns></returns>
        public static Task CreateContinuation(this Task task, params Command[] commands)
        {
            // Builds task, then c1, then c2, then c3, each starting after the previous one; an
            // empty array returns the original task unchanged.
            return commands.Aggregate(task, (current, command) => current.ContinueWith(command));
        }

        /// <summary>
        /// a continuated task with a transaction
        /// </summary>
        /// <param name="task"></param>
        /// <param name="source"></param>
        /// <param name="commands"></param>
        /// <returns></returns>
        public static Task ContinueWithTransaction(this Task task, ITransactionSource source, params Command[] commands)
        {
            // StartTransaction receives the variable by ref. Because the EndTransaction argument
            // is evaluated only after the earlier calls in the chain, it receives whatever value
            // StartTransaction left there.
            Transaction transaction = new Transaction(source);

            return task
                .ContinueWith(TransactionHandler.StartTransaction(ref transaction))
                .CreateContinuation(commands)
                .ContinueWith(TransactionHandler.EndTransaction(transaction));
        }

        /// <summary>
        /// Continuated task with a merged transaction with multiple dependencies
        /// </summary>
        /// <param name="task"></param>
        /// <param name="sources"></param>
        /// <param name="commands"></param>
        /// <returns></returns>
        public static Task ContinueWithTransaction(this Task task, IEnumerable<ITransactionSource> sources, params Command[] commands)
        {
            // The sources are copied to an array once, so a lazy sequence is enumerated only when
            // the transaction is built.
            Transaction transaction = new Transaction(sources.ToArray());

            return task
                .ContinueWith(TransactionHandler.StartTransaction(ref transaction))
                .CreateContinuation(commands)
                .ContinueWith(TransactionHandler.EndTransaction(transaction));
        }
    }
}
