using System.Runtime.InteropServices;

namespace Solnolia.Common.Components.AbortableThreadPool
{
    /// <summary>
    /// Interface to prepare command objects called by
    /// AbortableThreadPool
    /// </summary>
    [ComVisible(false)]
    public interface ICommand
    {
        object Context
        {
            get;
            set;
        }
        void Execute();
    }
}
