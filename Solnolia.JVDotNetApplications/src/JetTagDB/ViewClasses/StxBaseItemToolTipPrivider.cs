/*
 * Supplies tree node tooltips. For a node whose Tag is an StxBaseItem it returns that item's full
 * tree path name, and for any other node it returns an empty string.
 */
using Solnolia.Controls.TreeListView.Tree;
using Solnolia.Controls.TreeListView.Tree.NodeControls;

namespace Solnolia.JVDotNetApplications.JetTagDB.ViewClasses
{
    /// <summary>
    /// This class implements a provider for the Node Controls.
    /// The object instance provides the tool tip for the node controls of the description column
    /// of the TreeListView in class <see cref="Solnolia.JVDotNetApplications.JetTagDB.QueryView"/>
    /// if the property ShowNodeToolTips of the TreeViewAdv-Class is set to true.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class StxBaseItemToolTipPrivider : IToolTipProvider
    {
        /// <summary>
        /// Interface Implementation
        /// </summary>
        /// <param name="node"></param>
        /// <param name="nodeControl"></param>
        /// <returns></returns>
        public string GetToolTip(TreeNodeAdv node, NodeControl nodeControl)
        {
            if (node != null && node.Tag != null)
            {
                if(node.Tag is Solnolia.JVDotNetApplications.ProjectMgr.Templates.STXTemplate.DataTypes.StxBaseItem )
                {
                    Solnolia.JVDotNetApplications.ProjectMgr.Templates.STXTemplate.DataTypes.StxBaseItem stxItem = node.Tag 
                        as Solnolia.JVDotNetApplications.ProjectMgr.Templates.STXTemplate.DataTypes.StxBaseItem;
                    if (stxItem != null)
                    {
                        // The path comes from GetFullTreePathName called with true.
                        return stxItem.GetFullTreePathName(true);
                    }
                }
            }
            // Null nodes, untagged nodes and nodes tagged with other types all get an empty
            // string.
            return string.Empty;
        }

    }
}
