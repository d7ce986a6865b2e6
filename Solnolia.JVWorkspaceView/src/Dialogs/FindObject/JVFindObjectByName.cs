using System;
using Solnolia.Controls.TreeListView.Tree;
using Solnolia.JVWorkspace;

namespace Solnolia.JVWorkspaceView.Dialogs.FindObject
{
    /// <summary>
    /// Finds the nodes whose item has the given object name, whatever its case.
    /// </summary>
    public class JVFindObjectByName : JVFindObjectBase
    {
        public string ObjectName { get; set; }

        public override bool Compare(TreeNodeAdv node)
        {
            JVItemBase item = (node != null) ? node.Tag as JVItemBase : null;
            string name;
            return item != null && item.TryGetSearchName(out name) && string.Equals(name, ObjectName, StringComparison.OrdinalIgnoreCase);
        }
    }

    /// <summary>
    /// Finds the nodes whose item has the given object ID.
    /// </summary>
    public class JVFindObjectByID : JVFindObjectBase
    {
        public uint ObjectID { get; set; }

        public override bool Compare(TreeNodeAdv node)
        {
            JVItemBase item = (node != null) ? node.Tag as JVItemBase : null;
            uint id;
            return item != null && item.TryGetSearchID(out id) && id == ObjectID;
        }
    }
}
