using Solnolia.Common.Components.AbortableThreadPool;
using System.Runtime.InteropServices;

namespace Solnolia.Common.Components.AsyncService
{
    /// <summary>
    /// This enumaration represents the type of the Basic Service. 
    /// </summary>
    [ComVisible(false)]
    public enum BasicServiceType
    {
        /// <summary>
        /// Command is undefined (an not valid). 
        /// </summary>
        None,
        /// <summary>
        /// Command will do initalization if any (restore the version of the current queue to version 1).
        /// </summary>
        Init,
        /// <summary>
        /// Command will trim the current linked list to the size specified in the property EntriesMaxSize of the service.
        /// </summary>
        TrimQueueToSize,
        /// <summary>
        /// Will cause termination so hardley stopping with loss of data.
        /// </summary>
        Terminate
    }
}
