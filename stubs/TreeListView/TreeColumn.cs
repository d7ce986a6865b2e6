/*
 * Stand-in for the tree-list library's column (the library itself is not served here): one column
 * of a TreeViewAdv with its header text, width limits, visibility, alignment, sort state and
 * header tooltip; and the arguments of the tree's ColumnClicked event.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Solnolia.Controls.TreeListView.Tree
{
    [ComVisible(false)]
    [ToolboxItem(false), DesignTimeVisible(false)]
    public class TreeColumn : Component
    {
        internal TreeViewAdv Owner;
        private string _header = string.Empty;
        private int _width = 50;
        private bool _isVisible = true;
        private SortOrder _sortOrder;
        private HorizontalAlignment _textAlign;

        public string Header
        {
            get { return _header; }
            set { _header = value; Changed(); }
        }

        public string TooltipText { get; set; }

        public int MinColumnWidth { get; set; }

        /// <summary>
        /// Zero means no upper limit.
        /// </summary>
        public int MaxColumnWidth { get; set; }

        public int Width
        {
            get { return _width; }
            set
            {
                int width = Math.Max(value, MinColumnWidth);
                if (MaxColumnWidth > 0)
                    width = Math.Min(width, MaxColumnWidth);
                _width = Math.Max(width, 0);
                Changed();
            }
        }

        public bool IsVisible
        {
            get { return _isVisible; }
            set { _isVisible = value; Changed(); }
        }

        public SortOrder SortOrder
        {
            get { return _sortOrder; }
            set { _sortOrder = value; Changed(); }
        }

        /// <summary>
        /// A left click on the header of a sortable column turns its SortOrder before the tree
        /// raises ColumnClicked.
        /// </summary>
        public bool Sortable { get; set; }

        public HorizontalAlignment TextAlign
        {
            get { return _textAlign; }
            set { _textAlign = value; Changed(); }
        }

        private void Changed()
        {
            if (Owner != null)
                Owner.FullUpdate();
        }
    }

    [ComVisible(false)]
    public class TreeColumnClickedEventArgs : EventArgs
    {
        public TreeColumnClickedEventArgs(TreeColumn column, TreeNodeAdvMouseEventArgs mouseArgs)
        {
            Column = column;
            MouseArgs = mouseArgs;
        }

        public TreeColumn Column { get; private set; }

        public TreeNodeAdvMouseEventArgs MouseArgs { get; private set; }
    }
}
