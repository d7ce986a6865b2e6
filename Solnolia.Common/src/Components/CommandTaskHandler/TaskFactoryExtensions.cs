using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.InteropServices;

using Solnolia.Common.Components.Extensions;


namespace Solnolia.Common.Components.CommandTaskHandler
{
  /// <summary>
  /// Extension methods to combine System.Threading.Tasks.TaskFactory with CommandBase methods.
  /// </summary>
  [ComVisibleAttribute(false)]
  public static class TaskFactoryExtensions
  {
    /// <summary>
    /// Starts a CommandBase as new task.
    /// </summary>
    /// <typeparam name="TResult">generic type for command results</typeparam>
    /// <param name="factory">instance of TaskFactory</param>
    /// <returns>Task</returns>
    public static Task<TResult> StartNew<TResult>(this TaskFactory<TResult> factory, Command<TResult> cmd)
    {
      return factory.StartNew(cmd.Execute);
    }

    /// <summary>
    /// Starts a CommandBase as new task.
    /// </summary>
    /// <param name="factory">instance of TaskFactory</param>
    /// <returns>Task</returns>
    public static Task StartNew(this TaskFactory factory, Command cmd)
    {
      return factory.StartNew(cmd.Execute);
    }

    /// <summary>
    /// Creates a transaction and starts a CommandBase as new task.
    /// 
    /// Special case: creates a transaction for the task.
    /// If no source specified, the task runs exclusive to all other tasks, while the transaction is active.
    /// </summary>
    /// <param name="factory">instance of TaskFactory</param>
    /// <param name="source">transaction source</param>
    /// <returns>Task</returns>
    public static Task CreateTransaction(this TaskFactory factory, ITransactionSource source, params Command[] commands)
    {
      Transaction transaction = new Transaction(source);

      return StartNew(factory, TransactionHandler.StartTransaction(ref transaction))
        .CreateContinuation(commands)
        .ContinueWith(TransactionHandler.EndTransaction(transaction));
    }

    /// <summary>
    /// Creates a transaction and starts a CommandBase as new task.
    /// 
    /// Special case: creates a transaction for the task.
    /// If no source specified, the task runs exclusive to all other tasks, while the transaction is active.
    /// </summary>
    /// <param name="factory">instance of TaskFactory</param>
    /// <param name="source">transaction source</param>
    /// <returns>Task</returns>
    public static Task CreateTransaction(this TaskFactory factory, IEnumerable<ITransactionSource> sources, params Command[] commands)
    {
      Transaction transaction = new Transaction(sources.ToArray());

      return StartNew(factory, TransactionHandler.StartTransaction(ref transaction))
        .CreateContinuation(commands)
        .ContinueWith(TransactionHandler.EndTransaction(transaction));
    }


  }

  [ComVisibleAttribute(false)]
  internal static class TransactionHandler
  {
    static TransactionHandler()
    {
      StaticGate = new object();
      Sources = new Dictionary<ITransactionSource, Queue<ManualResetEvent>>();
    }

    /// <summary>
    /// Specific instance of this type for static use.
    /// </summary>
    private static object StaticGate { get; set; }

    /// <summary>
    /// Maps sources to task queues registered for the transaction.
    /// </summary>
    private static Dictionary<ITransactionSource, Queue<ManualResetEvent>> Sources { get; set; }

    /// <summary>
    /// Add a transaction to the map of sources and queues for tasks.
    /// </summary>
    /// <param name="transaction">the transaction to queueing for wait_blocks</param>
    internal static void AppendTransaction(Transaction transaction)
    {
      Queue<ManualResetEvent> queue;
      lock (StaticGate)
      {
        foreach (var pair in transaction.Items)
        {
          if (Sources.TryGetValue(pair._source, out queue))
          {
            if (queue.Count < 1)
            {
              pair._waiter.Set();
            }
          }
          else
          {
            pair._waiter.Set();
            queue = new Queue<ManualResetEvent>();
            Sources.Add(pair._source, queue);
          }

          queue.Enqueue(pair._waiter);
        }
      }
    }

    /// <summary>
    /// Remove a transaction from the map of sources and queues for tasks.
    /// </summary>
    /// <param name="transaction">the transaction to be removed</param>
    internal static void RemoveTransaction(Transaction transaction)
    {
      Queue<ManualResetEvent> queue;
      ManualResetEvent sign;
      lock (StaticGate)
      {
        foreach (var pair in transaction.Items)
        {
          if (Sources.TryGetValue(pair._source, out queue) && queue.Count > 0)
          {
            sign = queue.Dequeue();
            if (ReferenceEquals(sign, pair._waiter))
            {
              if (queue.Count > 0)
              {
                queue.Peek().Set();
              }
            }
          }
        }
      }
    }


    /// <summary>
    /// Method returns a command to start the transaction.
    /// </summary>
    internal static Command StartTransaction(ref Transaction transaction)
    {
      if (transaction == null)
      {
        transaction = new Transaction();
      }

      return new CmdStartTransaction() { Transaction = transaction };
    }

    /// <summary>
    /// Method returns a command to fulfill the transaction.
    /// </summary>
    internal static Command EndTransaction(Transaction transaction)
    {
      return new CmdTransactionFinished() { Transaction = transaction };
    }
  }

  /// <summary>
  /// Storage for the pari of a ITransactionSource and a manual reset anchor.
  /// </summary>
  [ComVisibleAttribute(false)]
  internal class Transaction
  {
    internal Transaction()
    {
      Items = new List<Pair>();
    }

    internal Transaction(ITransactionSource source)
      : this()
    {
      if (source != null)
      {
        Items.Add(new Pair(source));
      }
    }

    internal Transaction(IEnumerable<ITransactionSource> sources)
      : this()
    {
      if (sources != null)
      {
        sources.Execute(source => Items.Add(new Pair(source)));
      }
    }

    internal List<Pair> Items { get; private set; }

    public void WaitAll()
    {
      if (Items.None())
      {
        return;
      }

      WaitHandle.WaitAll(
        Items.Select(item => item._waiter)
          .ToArray(), -1, true);
    }

    /// <summary>
    /// Defines a key value pair structure which is a storage for a ITransactionSource and a ManualResetEvent.
    /// </summary>
    internal struct Pair
    {
      /// <summary>
      /// Constructor for a new value structure.
      /// </summary>
      /// <param name="source">the transaction source</param>
      internal Pair(ITransactionSource source)
      {
        _source = source;
        _waiter = new ManualResetEvent(false);
      }

      /// <summary>
      /// Defines a reference to an instance archiving system.
      /// </summary>
      internal readonly ITransactionSource _source;

      /// <summary>
      /// Defines the instance of updating mechanism for a archiving system.
      /// </summary>
      internal readonly ManualResetEvent _waiter;
    }
  }
}
