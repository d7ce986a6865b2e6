/*
 * Stand-in for the tree-list library's combo cells (the library itself is not served here):
 * NodeComboBox draws the node's value (DefaultObj where it has none) and edits it in a drop-down
 * list of DropDownItems, or of what DropDownItemsNeeded returns for the node. An optional empty
 * entry writes back null, and an optional last entry named EditObjectListDescription asks the
 * EditObjectList handler for the value. NodeEditableComboBox also takes typed text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Solnolia.Controls.TreeListView.Tree.NodeControls
{
    [ComVisible(false)]
    public class NodeComboBox : EditableControl
    {
        public delegate bool EditObjectListDelegate(NodeComboBox sender, out object selectedObject);

        /// <summary>
        /// A fixed entry of the editor's list, shown with its text.
        /// </summary>
        private class SpecialEntry
        {
            private readonly string _text;

            public SpecialEntry(string text)
            {
                _text = text;
            }

            public override string ToString()
            {
                return _text;
            }
        }

        private readonly SpecialEntry _emptyEntry = new SpecialEntry(string.Empty);
        private SpecialEntry _editListEntry;
        private IList _dropDownItems = new List<object>();

        public IList DropDownItems
        {
            get { return _dropDownItems; }
            set { _dropDownItems = value; }
        }

        /// <summary>
        /// Shown, and preselected in the editor, for a node without a value.
        /// </summary>
        public object DefaultObj { get; set; }

        public string EditObjectListDescription { get; set; }

        public bool AddEmptyObjectEntry { get; set; }

        public event EditObjectListDelegate EditObjectList;

        /// <summary>
        /// Where set, gives the editor's items for the node instead of DropDownItems.
        /// </summary>
        public event Func<TreeNodeAdv, IEnumerable> DropDownItemsNeeded;

        protected virtual ComboBoxStyle EditorStyle
        {
            get { return ComboBoxStyle.DropDownList; }
        }

        private string GetLabel(TreeNodeAdv node)
        {
            object value = GetValue(node) ?? DefaultObj;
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
            ComboBox comboBox = new ComboBox();
            comboBox.DropDownStyle = EditorStyle;
            if (AddEmptyObjectEntry)
                comboBox.Items.Add(_emptyEntry);
            IEnumerable items = DropDownItemsNeeded != null ? DropDownItemsNeeded(node) : DropDownItems;
            if (items != null)
                foreach (object item in items)
                    comboBox.Items.Add(item);
            _editListEntry = EditObjectListDescription != null ? new SpecialEntry(EditObjectListDescription) : null;
            if (_editListEntry != null)
                comboBox.Items.Add(_editListEntry);

            object value = GetValue(node) ?? DefaultObj;
            string label = value == null ? string.Empty : value.ToString();
            foreach (object item in comboBox.Items)
                if (item != _editListEntry && (Equals(item, value) || item.ToString() == label))
                {
                    comboBox.SelectedItem = item;
                    break;
                }
            if (comboBox.SelectedIndex < 0 && EditorStyle != ComboBoxStyle.DropDownList)
                comboBox.Text = label;
            comboBox.SelectionChangeCommitted += OnSelectionChangeCommitted;
            return comboBox;
        }

        /// <summary>
        /// Choosing from the list ends the edit at once; the edit-list entry asks EditObjectList.
        /// </summary>
        private void OnSelectionChangeCommitted(object sender, EventArgs e)
        {
            ComboBox comboBox = (ComboBox)sender;
            if (comboBox.SelectedItem != _editListEntry)
            {
                EndEdit(true);
                return;
            }
            object selected;
            if (EditObjectList != null && EditObjectList(this, out selected))
                SetValue(EditNode, selected);
            HideEditor(comboBox);
        }

        protected override void DoApplyChanges(TreeNodeAdv node, Control editor)
        {
            ComboBox comboBox = (ComboBox)editor;
            object value = comboBox.SelectedItem;
            if (value == _editListEntry && value != null)
                return;
            if (EditorStyle != ComboBoxStyle.DropDownList && (value == null || value.ToString() != comboBox.Text))
                value = comboBox.Text;
            else if (value == null)
                return;
            SetValue(node, value == _emptyEntry ? null : value);
        }
    }

    [ComVisible(false)]
    public class NodeEditableComboBox : NodeComboBox
    {
        protected override ComboBoxStyle EditorStyle
        {
            get { return ComboBoxStyle.DropDown; }
        }
    }
}
