using System;
using Solnolia.Common.Contracts.Workspace;

namespace Solnolia.JVWorkspace
{
    /// <summary>
    /// Names the workspace item a view should update or give an icon for, and how to update it.
    /// </summary>
    public class WorkspaceItemEventArgs : EventArgs
    {
        public WorkspaceItemEventArgs(JVItemBase item, ViewUpdateHint hint)
        {
            Item = item;
            Hint = hint;
        }

        public JVItemBase Item { get; private set; }

        public ViewUpdateHint Hint { get; private set; }
    }
}
