/*
 * Stand-in for the tree-list library's text cells (the library itself is not served here):
 * NodeTextBox draws the node's value as text, lets DrawText handlers change font and colour, and
 * edits it in a TextBox whose changes are reported through TextChanged. NodeIntegerTextBox takes
 * digits only (and a leading minus sign where allowed) and writes back an integer.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Solnolia.Controls.TreeListView.Tree.NodeControls
{
    [ComVisible(false)]
    public class NodeTextBox : EditableControl
    {
        public event EventHandler<DrawEventArgs> DrawText;

        /// <summary>
        /// Raised for every change of the editor's text.
        /// </summary>
        public event EventHandler TextChanged;

        /// <summary>
        /// The editor while a cell is being edited, otherwise null.
        /// </summary>
        public TextBox EditorTextBox
        {
            get { return CurrentEditor as TextBox; }
        }

        internal string GetLabel(TreeNodeAdv node)
        {
            object value = GetValue(node);
            return value == null ? string.Empty : value.ToString();
        }

        public override Size MeasureSize(TreeNodeAdv node, DrawContext context)
        {
            return MeasureLabel(GetLabel(node), context.Font);
        }

        public override void Draw(TreeNodeAdv node, DrawContext context)
        {
            DrawEventArgs args = new DrawEventArgs(node, context.Font, LabelColor(context));
            if (DrawText != null)
                DrawText(this, args);
            DrawLabel(context, GetLabel(node), args.Font, args.TextColor);
        }

        protected override Control CreateEditor(TreeNodeAdv node)
        {
            TextBox textBox = new TextBox();
            textBox.BorderStyle = BorderStyle.FixedSingle;
            textBox.TextAlign = TextAlign;
            textBox.Text = GetLabel(node);
            textBox.TextChanged += delegate(object sender, EventArgs e)
            {
                if (TextChanged != null)
                    TextChanged(this, e);
            };
            return textBox;
        }

        protected override void DoApplyChanges(TreeNodeAdv node, Control editor)
        {
            SetValue(node, editor.Text);
        }
    }

    [ComVisible(false)]
    public class NodeIntegerTextBox : NodeTextBox
    {
        private bool _allowNegativeSign = true;

        public bool AllowNegativeSign
        {
            get { return _allowNegativeSign; }
            set { _allowNegativeSign = value; }
        }

        protected override Control CreateEditor(TreeNodeAdv node)
        {
            Control editor = base.CreateEditor(node);
            editor.KeyPress += delegate(object sender, KeyPressEventArgs e)
            {
                TextBox textBox = (TextBox)sender;
                bool sign = e.KeyChar == '-' && AllowNegativeSign && textBox.SelectionStart == 0 && !textBox.Text.Contains("-");
                if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar) && !sign)
                    e.Handled = true;
            };
            return editor;
        }

        /// <summary>
        /// Text that is no integer leaves the value as it was.
        /// </summary>
        protected override void DoApplyChanges(TreeNodeAdv node, Control editor)
        {
            int value;
            if (int.TryParse(editor.Text, out value))
                SetValue(node, value);
        }
    }
}
