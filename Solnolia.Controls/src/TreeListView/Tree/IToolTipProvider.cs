/*
 * Supplies the tooltip text for one tree node as drawn by one node control.
 */
using System.Runtime.InteropServices;
using Solnolia.Controls.TreeListView.Tree.NodeControls;

namespace Solnolia.Controls.TreeListView.Tree
{
    [ComVisible(false)]
    public interface IToolTipProvider
    {
        string GetToolTip(TreeNodeAdv node, NodeControl nodeControl);
    }
}
