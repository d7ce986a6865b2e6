using System.Runtime.InteropServices;

namespace Solnolia.Common.Components.CommandTaskHandler
{
  /// <summary>
  /// Marks an object whose transactions run one after another: TransactionHandler keeps one queue
  /// of waiting transactions per source.
  /// </summary>
  [ComVisible(false)]
  public interface ITransactionSource
  {
  }
}
