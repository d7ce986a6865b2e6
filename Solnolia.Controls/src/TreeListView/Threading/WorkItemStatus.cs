/*
 * States of a work item. Completed comes first, so it is zero and the default.
 */
using System.Runtime.InteropServices;

namespace Solnolia.Controls.TreeListView.Threading
{
    [ComVisible(false)]
    public enum WorkItemStatus
    {
        Completed,
        Queued,
        Executing,
        Aborted
    }

}
