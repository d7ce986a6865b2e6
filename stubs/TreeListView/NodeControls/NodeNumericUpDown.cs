/*
 * Stand-in for the tree-list library's numeric cell (the library itself is not served here):
 * draws the node's value as text and edits it in a NumericUpDown limited by Minimum, Maximum and
 * Increment. With AllowEmptyValue an emptied editor writes back an empty string.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Solnolia.Controls.TreeListView.Tree.NodeControls
{
    [ComVisible(false)]
    public class NodeNumericUpDown : EditableControl
    {
        private decimal _increment = 1;
        private decimal _maximum = 100;

        public decimal Increment
        {
            get { return _increment; }
            set { _increment = value; }
        }

        public decimal Minimum { get; set; }

        public decimal Maximum
        {
            get { return _maximum; }
            set { _maximum = value; }
        }

        public bool AllowEmptyValue { get; set; }

        /// <summary>
        /// Raised when the editor's value changes.
        /// </summary>
        public event EventHandler ValueChanged;

        /// <summary>
        /// The editor while a cell is being edited, otherwise null.
        /// </summary>
        public NumericUpDown EditorNumericUpDown
        {
            get { return CurrentEditor as NumericUpDown; }
        }

        private string GetLabel(TreeNodeAdv node)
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
            DrawLabel(context, GetLabel(node), context.Font, LabelColor(context));
        }

        protected override Control CreateEditor(TreeNodeAdv node)
        {
            NumericUpDown editor = new NumericUpDown();
            editor.Minimum = Minimum;
            editor.Maximum = Maximum;
            editor.Increment = Increment;
            editor.TextAlign = TextAlign;
            string label = GetLabel(node);
            decimal value;
            if (decimal.TryParse(label, out value))
                editor.Value = Math.Min(Maximum, Math.Max(Minimum, value));
            else if (AllowEmptyValue)
                editor.Text = string.Empty;
            editor.ValueChanged += delegate(object sender, EventArgs e)
            {
                if (ValueChanged != null)
                    ValueChanged(this, e);
            };
            return editor;
        }

        protected override void DoApplyChanges(TreeNodeAdv node, Control editor)
        {
            NumericUpDown numeric = (NumericUpDown)editor;
            if (AllowEmptyValue && numeric.Text.Length == 0)
                SetValue(node, string.Empty);
            else
                SetValue(node, numeric.Value);
        }
    }
}
