using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Solnolia.Common.Components.AbortableThreadPool
{
    /// <summary>
    /// This command is used to executed in the trim command. 
    /// the method Execute(), execute the command to trim the specified item in the linked list.
    /// It returns a enumaration item.
    /// </summary>
    /// <typeparam name="TType"> only works with class </typeparam>
    [ComVisible(false)]
    public interface IEnumerableCommand<out TType> where TType:class
    {
        /// <summary>
        /// Execute the command to trim the specified item in the linked list. It returns a enumaration item.
        /// </summary>
        IEnumerable<TType> Execute();
    }
}
