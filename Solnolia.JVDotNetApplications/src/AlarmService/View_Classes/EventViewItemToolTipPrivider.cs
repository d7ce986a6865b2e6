/*
 * Supplies tree node tooltips of the alarm tree. For a node whose Tag is a TreeBaseItem it returns
 * that item's full path name, and for any other node it returns an empty string.
 */
using Solnolia.Controls.TreeListView.Tree;
using Solnolia.Controls.TreeListView.Tree.NodeControls;
using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.AlarmService.TreeNodeItems;

namespace Solnolia.JVDotNetApplications.AlarmService.View_Classes
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class EventViewItemToolTipPrivider : IToolTipProvider
    {
        public string GetToolTip(TreeNodeAdv node, NodeControl nodeControl)
        {
            var item = node == null ? null : node.Tag as TreeBaseItem;
            return item == null ? string.Empty : item.GetFullPathName(".");
        }
    }
}
