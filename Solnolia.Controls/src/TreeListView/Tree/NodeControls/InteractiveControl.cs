/*
 * Base for row cells that can be edited, combining a column-wide EditEnabled switch with a per-row
 * IsEditEnabledValueNeeded event.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Solnolia.Controls.TreeListView.Tree.NodeControls
{
    [ComVisible(false)]
    public abstract class InteractiveControl : BindableControl
    {
        private bool _editEnabled = true;

        [System.ComponentModel.DefaultValue(true)]
        public bool EditEnabled
        {
            get { return _editEnabled; }
            set { _editEnabled = value; }
        }

        /// <summary>
        /// Returns false without raising the event when EditEnabled is off. Otherwise the value
        /// starts as true and subscribers may replace it, so with no subscriber every row is
        /// editable. A null value from a handler converts to false.
        /// </summary>
        protected bool IsEditEnabled(TreeNodeAdv node)
        {
            if (!EditEnabled)
                return false;

            NodeControlValueEventArgs args = new NodeControlValueEventArgs(node);
            args.Value = true;
            OnIsEditEnabledValueNeeded(args);
            return Convert.ToBoolean(args.Value);
        }

        public event EventHandler<NodeControlValueEventArgs> IsEditEnabledValueNeeded;

        private void OnIsEditEnabledValueNeeded(NodeControlValueEventArgs args)
        {
            if (IsEditEnabledValueNeeded != null)
                IsEditEnabledValueNeeded(this, args);
        }
    }
}
