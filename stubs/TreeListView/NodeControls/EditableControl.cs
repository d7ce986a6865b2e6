/*
 * Stand-in for the tree-list library's editable node control (the library itself is not served
 * here): puts an editor control over one cell, writes its value back through the control's
 * binding on Enter or when the editor loses focus, and drops it on Escape. Editing starts from
 * BeginEdit, or from a click on the cell when EditOnClick is set or the row was already current.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Solnolia.Controls.TreeListView.Tree.NodeControls
{
    [ComVisible(false)]
    public abstract class EditableControl : InteractiveControl
    {
        private Control _editor;
        private TreeNodeAdv _editNode;

        public bool EditOnClick { get; set; }

        /// <summary>
        /// The least width of the editor; a wider cell gives a wider editor.
        /// </summary>
        public int EditorWidth { get; set; }

        public TreeNodeAdv EditNode
        {
            get { return _editNode; }
        }

        protected Control CurrentEditor
        {
            get { return _editor; }
        }

        public event CancelEventHandler EditorShowing;

        protected abstract Control CreateEditor(TreeNodeAdv node);

        protected abstract void DoApplyChanges(TreeNodeAdv node, Control editor);

        protected virtual Size CalculateEditorSize(EditorContext context)
        {
            return new Size(Math.Max(context.Bounds.Width, EditorWidth), context.Bounds.Height);
        }

        /// <summary>
        /// force edits even where EditEnabled or IsEditEnabledValueNeeded refuse it.
        /// </summary>
        public void BeginEdit(TreeNodeAdv node, bool force)
        {
            TreeViewAdv tree = Parent;
            if (tree == null || node == null || (!force && !IsEditEnabled(node)))
                return;
            if (tree.CurrentEditorOwner != null)
                tree.CurrentEditorOwner.EndEdit(true);
            tree.EnsureVisible(node);
            Rectangle? cell = tree.GetCellBounds(node, this);
            if (cell == null)
                return;
            tree.CurrentNode = node;
            CancelEventArgs showing = new CancelEventArgs();
            if (EditorShowing != null)
                EditorShowing(this, showing);
            if (showing.Cancel)
                return;

            _editNode = node;
            Control editor = CreateEditor(node);
            _editor = editor;
            EditorContext context = new EditorContext();
            context.Bounds = cell.Value;
            context.CurrentNode = node;
            editor.Bounds = new Rectangle(cell.Value.Location, CalculateEditorSize(context));
            editor.Font = GetFont();
            editor.KeyDown += OnEditorKeyDown;
            editor.Leave += delegate { if (editor == _editor) EndEdit(true); };
            tree.CurrentEditorOwner = this;
            tree.Controls.Add(editor);
            editor.Focus();
        }

        /// <summary>
        /// Closes the editor, first writing its value back when apply is set.
        /// </summary>
        internal void EndEdit(bool apply)
        {
            Control editor = _editor;
            if (editor == null)
                return;
            _editor = null;
            if (apply)
                DoApplyChanges(_editNode, editor);
            CloseEditor(editor);
        }

        /// <summary>
        /// Closes the editor without writing its value back.
        /// </summary>
        protected void HideEditor(Control editor)
        {
            if (editor == null || editor != _editor)
                return;
            _editor = null;
            CloseEditor(editor);
        }

        private void CloseEditor(Control editor)
        {
            _editNode = null;
            TreeViewAdv tree = Parent;
            if (tree != null)
            {
                tree.CurrentEditorOwner = null;
                tree.Controls.Remove(editor);
                tree.Focus();
                tree.Invalidate();
            }
            editor.Dispose();
        }

        private void OnEditorKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
                EndEdit(true);
            else if (e.KeyCode == Keys.Escape)
                HideEditor(_editor);
            else
                return;
            e.Handled = true;
            e.SuppressKeyPress = true;
        }

        public override void OnAfterMouseUp(TreeNodeAdvMouseEventArgs args)
        {
            base.OnAfterMouseUp(args);
            if (!args.Handled && args.Button == MouseButtons.Left && Parent != null && (EditOnClick || Parent.ClickedCurrentNode))
                BeginEdit(args.Node, false);
        }
    }
}
