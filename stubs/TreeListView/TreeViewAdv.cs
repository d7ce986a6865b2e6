/*
 * Stand-in for the tree-list library's tree view (the library itself is not served here): an
 * owner-drawn tree with columns that reads its nodes from an ITreeModel, children when a node is
 * first expanded (or all at once unless LoadOnDemand), and follows the model's events. This part
 * holds the nodes, the model and the selection; TreeViewAdv.Draw.cs lays out and paints rows and
 * TreeViewAdv.Input.cs handles mouse, keys, dragging and tooltips.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Solnolia.Controls.TreeListView.Tree.NodeControls;

namespace Solnolia.Controls.TreeListView.Tree
{
    [ComVisible(false)]
    public partial class TreeViewAdv : Control
    {
        /// <summary>
        /// A collection that tells its owner about every item put in or taken out.
        /// </summary>
        private class OwnedCollection<T> : Collection<T>
        {
            private readonly Action<T, bool> _attach;

            public OwnedCollection(Action<T, bool> attach)
            {
                _attach = attach;
            }

            protected override void InsertItem(int index, T item)
            {
                base.InsertItem(index, item);
                _attach(item, true);
            }

            protected override void RemoveItem(int index)
            {
                _attach(this[index], false);
                base.RemoveItem(index);
            }

            protected override void ClearItems()
            {
                foreach (T item in this)
                    _attach(item, false);
                base.ClearItems();
            }
        }

        private readonly OwnedCollection<TreeColumn> _columns;
        private readonly OwnedCollection<NodeControl> _nodeControls;
        private readonly List<TreeNodeAdv> _selection = new List<TreeNodeAdv>();
        private readonly NodePlusMinus _plusMinus = new NodePlusMinus();
        private readonly NodeBookmark _nodeBookmark = new NodeBookmark();
        private ITreeModel _model;
        private TreeNodeAdv _root;
        private TreeNodeAdv _currentNode;
        private TreeNodeAdv _selectionAnchor;
        private int _updateCount;

        public TreeViewAdv()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw |
                ControlStyles.Selectable | ControlStyles.UserPaint, true);
            BackColor = SystemColors.Window;
            _columns = new OwnedCollection<TreeColumn>(delegate(TreeColumn column, bool added)
            {
                column.Owner = added ? this : null;
                FullUpdate();
            });
            _nodeControls = new OwnedCollection<NodeControl>(delegate(NodeControl control, bool added)
            {
                control.Parent = added ? this : null;
                FullUpdate();
            });
            _plusMinus.Parent = this;
            _nodeBookmark.Parent = this;
            _nodeBookmark.ValueNeeded += delegate(object sender, NodeControlValueEventArgs e) { e.Value = e.Node != null && e.Node.IsBookmarked; };
            _nodeBookmark.ValuePushed += delegate(object sender, NodeControlValueEventArgs e)
            {
                if (e.Node != null)
                    e.Node.IsBookmarked = e.Value != null && Convert.ToBoolean(e.Value);
            };
            ShowLines = true;
            ShowPlusMinus = true;
            Indent = 19;
            LineColor = SystemColors.ControlDark;
            DragDropMarkColor = Color.Black;
            DragDropMarkWidth = 3;
            HighlightDropPosition = true;
            KeepNodesExpanded = true;
            CreateRoot();
            InitializeScrollBars();
            InitializeInput();
        }

        #region Settings

        public Collection<TreeColumn> Columns
        {
            get { return _columns; }
        }

        public Collection<NodeControl> NodeControls
        {
            get { return _nodeControls; }
        }

        /// <summary>
        /// Holds the bookmark of every node; drawn at the left of each row when ShowBookmarks.
        /// </summary>
        public NodeBookmark NodeBookmark
        {
            get { return _nodeBookmark; }
        }

        public IToolTipProvider DefaultToolTipProvider { get; set; }

        private bool _useColumns;
        public bool UseColumns
        {
            get { return _useColumns; }
            set { _useColumns = value; FullUpdate(); }
        }

        private bool _showBookmarks;
        public bool ShowBookmarks
        {
            get { return _showBookmarks; }
            set { _showBookmarks = value; FullUpdate(); }
        }

        public bool ShowLines { get; set; }

        public bool ShowPlusMinus { get; set; }

        public bool ShowNodeToolTips { get; set; }

        public bool FullRowSelect { get; set; }

        public bool HideSelection { get; set; }

        public int Indent { get; set; }

        public Color LineColor { get; set; }

        public GridLineStyle GridLineStyle { get; set; }

        /// <summary>
        /// Reading the children of a node also reads those of its descendants unless this is set.
        /// </summary>
        public bool LoadOnDemand { get; set; }

        /// <summary>
        /// Nodes that are read again from the model keep their expanded state.
        /// </summary>
        public bool KeepNodesExpanded { get; set; }

        public TreeSelectionMode SelectionMode { get; set; }

        public Color DragDropMarkColor { get; set; }

        public float DragDropMarkWidth { get; set; }

        public bool HighlightDropPosition { get; set; }

        public bool DisplayDraggingNodes { get; set; }

        public bool AllowColumnReorder { get; set; }

        private BorderStyle _borderStyle = BorderStyle.Fixed3D;
        public BorderStyle BorderStyle
        {
            get { return _borderStyle; }
            set
            {
                _borderStyle = value;
                UpdateStyles();
            }
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams createParams = base.CreateParams;
                if (_borderStyle == BorderStyle.FixedSingle)
                    createParams.Style |= 0x00800000;       // WS_BORDER
                else if (_borderStyle == BorderStyle.Fixed3D)
                    createParams.ExStyle |= 0x00000200;     // WS_EX_CLIENTEDGE
                return createParams;
            }
        }

        #endregion

        #region Model

        public event EventHandler<TreeViewAdvEventArgs> BeforeModelChanged;

        public event EventHandler<TreeViewAdvEventArgs> AfterModelChanged;

        /// <summary>
        /// Asked for the Tag of the hidden root whenever the tree is read anew; a root with a Tag
        /// is the first element of every path.
        /// </summary>
        public event Func<TreeViewAdv, object> RootNodeTagCreation;

        public ITreeModel Model
        {
            get { return _model; }
            set
            {
                if (_model == value)
                    return;
                TreeViewAdvEventArgs args = new TreeViewAdvEventArgs(_model, value);
                if (BeforeModelChanged != null)
                    BeforeModelChanged(this, args);
                if (_model != null)
                {
                    _model.NodesChanged -= OnModelNodesChanged;
                    _model.NodesInserted -= OnModelNodesInserted;
                    _model.NodesRemoved -= OnModelNodesRemoved;
                    _model.StructureChanged -= OnModelStructureChanged;
                }
                _model = value;
                if (_model != null)
                {
                    _model.NodesChanged += OnModelNodesChanged;
                    _model.NodesInserted += OnModelNodesInserted;
                    _model.NodesRemoved += OnModelNodesRemoved;
                    _model.StructureChanged += OnModelStructureChanged;
                }
                CreateRoot();
                if (AfterModelChanged != null)
                    AfterModelChanged(this, args);
            }
        }

        public TreeNodeAdv Root
        {
            get { return _root; }
        }

        private void CreateRoot()
        {
            EndEdit();
            _root = new TreeNodeAdv(this, RootNodeTagCreation != null ? RootNodeTagCreation(this) : null);
            _root.Expanded = true;
            bool hadSelection = _selection.Count > 0;
            _selection.Clear();
            _currentNode = null;
            _selectionAnchor = null;
            if (_model != null)
                ReadChildren(_root);
            RowsChanged();
            if (hadSelection)
                OnSelectionChanged();
        }

        /// <summary>
        /// Reads the whole tree from the model again, keeping the state of nodes whose tags
        /// come back.
        /// </summary>
        public void ReloadTree()
        {
            if (RootNodeTagCreation != null)
                _root.Tag = RootNodeTagCreation(this);
            ReadChildren(_root);
        }

        public void ReloadChildren(TreeNodeAdv node)
        {
            ReadChildren(node);
        }

        /// <summary>
        /// Reads the node's children from the model. Children whose tags are still there keep
        /// their node, selection and bookmark, and are read again themselves where they had been
        /// read; others are dropped.
        /// </summary>
        public void ReadChildren(TreeNodeAdv node)
        {
            if (node == null)
                return;
            if (node != _root && _model != null)
                node.IsLeaf = _model.IsLeaf(GetPath(node));
            List<TreeNodeAdv> old = new List<TreeNodeAdv>(node.Nodes);
            node.Nodes.Clear();
            System.Collections.IEnumerable items = _model == null ? null : _model.GetChildren(GetPath(node));
            if (items != null)
            {
                foreach (object tag in items)
                {
                    TreeNodeAdv child = TakeNode(old, tag, node.Nodes.Count) ?? new TreeNodeAdv(this, tag);
                    child.Tag = tag;
                    child.Parent = node;
                    node.Nodes.Add(child);
                    child.IsLeaf = _model.IsLeaf(GetPath(child));
                    if (child.IsLeaf || !KeepNodesExpanded)
                        child.Expanded = false;
                    if (!child.IsLeaf && (child.IsExpandedOnce || !LoadOnDemand))
                        ReadChildren(child);
                }
            }
            node.IsExpandedOnce = true;
            foreach (TreeNodeAdv gone in old)
                Forget(gone);
            RowsChanged();
        }

        /// <summary>
        /// Takes the node for tag out of nodes, looking first where it stood before.
        /// </summary>
        private static TreeNodeAdv TakeNode(List<TreeNodeAdv> nodes, object tag, int position)
        {
            int index = position >= 0 && position < nodes.Count && Equals(nodes[position].Tag, tag) ? position : FindIndex(nodes, tag);
            if (index < 0)
                return null;
            TreeNodeAdv node = nodes[index];
            nodes.RemoveAt(index);
            return node;
        }

        /// <summary>
        /// The same object first, else an equal one; -1 if none.
        /// </summary>
        private static int FindIndex(List<TreeNodeAdv> nodes, object tag)
        {
            for (int i = 0; i < nodes.Count; i++)
                if (ReferenceEquals(nodes[i].Tag, tag))
                    return i;
            for (int i = 0; i < nodes.Count; i++)
                if (Equals(nodes[i].Tag, tag))
                    return i;
            return -1;
        }

        /// <summary>
        /// Drops a node that left the tree from the selection, the current node and the editor.
        /// </summary>
        private void Forget(TreeNodeAdv node)
        {
            if (CurrentEditorOwner != null && CurrentEditorOwner.EditNode == node)
                EndEdit();
            if (node.Selected)
            {
                node.Selected = false;
                _selection.Remove(node);
                OnSelectionChanged();
            }
            if (_currentNode == node)
                _currentNode = null;
            if (_selectionAnchor == node)
                _selectionAnchor = null;
            foreach (TreeNodeAdv child in node.Nodes)
                Forget(child);
        }

        /// <summary>
        /// In this stub a change to nodes only repaints the control. The library's tree view also
        /// drops the cached sizes of the changed nodes, so that their rows are measured again.
        /// </summary>
        private void OnModelNodesChanged(object sender, TreeModelEventArgs e)
        {
            Invalidate();
        }

        private void OnModelNodesInserted(object sender, TreeModelEventArgs e)
        {
            TreeNodeAdv parent = FindNode(e.Path, false);
            if (parent == null)
                return;
            if (parent != _root)
                parent.IsLeaf = _model.IsLeaf(e.Path);
            if (!parent.IsExpandedOnce)
                return;
            for (int i = 0; i < e.Children.Length; i++)
            {
                int index = e.Indices != null ? e.Indices[i] : IndexInModel(e.Path, e.Children[i]);
                TreeNodeAdv node = new TreeNodeAdv(this, e.Children[i]);
                node.Parent = parent;
                node.IsLeaf = _model.IsLeaf(GetPath(node));
                parent.Nodes.Insert(index < 0 || index > parent.Nodes.Count ? parent.Nodes.Count : index, node);
            }
            RowsChanged();
        }

        private int IndexInModel(TreePath path, object child)
        {
            int index = 0;
            foreach (object item in _model.GetChildren(path))
            {
                if (Equals(item, child))
                    return index;
                index++;
            }
            return -1;
        }

        private void OnModelNodesRemoved(object sender, TreeModelEventArgs e)
        {
            TreeNodeAdv parent = FindNode(e.Path, false);
            if (parent == null)
                return;
            List<TreeNodeAdv> removed = new List<TreeNodeAdv>();
            if (e.Indices != null)
            {
                foreach (int index in e.Indices)
                    if (index >= 0 && index < parent.Nodes.Count)
                        removed.Add(parent.Nodes[index]);
            }
            else
            {
                List<TreeNodeAdv> candidates = new List<TreeNodeAdv>(parent.Nodes);
                foreach (object child in e.Children)
                {
                    TreeNodeAdv node = TakeNode(candidates, child, -1);
                    if (node != null)
                        removed.Add(node);
                }
            }
            foreach (TreeNodeAdv node in removed)
            {
                parent.Nodes.Remove(node);
                Forget(node);
            }
            if (parent != _root)
                parent.IsLeaf = _model.IsLeaf(e.Path);
            RowsChanged();
        }

        private void OnModelStructureChanged(object sender, TreePathEventArgs e)
        {
            TreeNodeAdv node = FindNode(e.Path, false);
            if (node == null)
                return;
            if (node != _root)
                node.IsLeaf = _model.IsLeaf(e.Path);
            if (node.IsExpandedOnce)
                ReadChildren(node);
            else
                RowsChanged();
        }

        #endregion

        #region Nodes and paths

        /// <summary>
        /// The tags from the top down to node; the root's own Tag is the first where it has one.
        /// </summary>
        public TreePath GetPath(TreeNodeAdv node)
        {
            List<object> path = new List<object>();
            for (TreeNodeAdv n = node; n != null; n = n.Parent)
                if (n.Parent != null || n.Tag != null)
                    path.Add(n.Tag);
            if (path.Count == 0)
                return TreePath.Empty;
            path.Reverse();
            return new TreePath(path.ToArray());
        }

        /// <summary>
        /// With readChildren, nodes along the path whose children have not been read yet are
        /// read; otherwise such a path gives null.
        /// </summary>
        public TreeNodeAdv FindNode(TreePath path, bool readChildren)
        {
            TreeNodeAdv node = _root;
            object[] tags = path == null ? new object[0] : path.FullPath;
            int start = tags.Length > 0 && _root.Tag != null && Equals(tags[0], _root.Tag) ? 1 : 0;
            for (int i = start; i < tags.Length; i++)
            {
                if (!node.IsExpandedOnce)
                {
                    if (!readChildren)
                        return null;
                    ReadChildren(node);
                }
                int index = FindIndex(node.Nodes, tags[i]);
                if (index < 0)
                    return null;
                node = node.Nodes[index];
            }
            return node;
        }

        /// <summary>
        /// Every node read so far, parents before their children.
        /// </summary>
        public IEnumerable<TreeNodeAdv> AllNodes
        {
            get
            {
                Stack<TreeNodeAdv> stack = new Stack<TreeNodeAdv>();
                stack.Push(_root);
                while (stack.Count > 0)
                {
                    TreeNodeAdv node = stack.Pop();
                    if (node != _root)
                        yield return node;
                    for (int i = node.Nodes.Count - 1; i >= 0; i--)
                        stack.Push(node.Nodes[i]);
                }
            }
        }

        public List<TreeNodeAdv> FindNodesByTag(object tag)
        {
            List<TreeNodeAdv> found = new List<TreeNodeAdv>();
            foreach (TreeNodeAdv node in AllNodes)
                if (Equals(node.Tag, tag))
                    found.Add(node);
            return found;
        }

        public TreeNodeAdv FindNodeByTag(object tag)
        {
            foreach (TreeNodeAdv node in AllNodes)
                if (Equals(node.Tag, tag))
                    return node;
            return null;
        }

        internal void SetExpanded(TreeNodeAdv node, bool value, bool all)
        {
            if (value && !node.IsLeaf && !node.IsExpandedOnce)
                ReadChildren(node);
            if (node != _root)
                node.Expanded = value && !node.IsLeaf;
            if (all)
                foreach (TreeNodeAdv child in node.Nodes)
                    SetExpanded(child, value, true);
            RowsChanged();
        }

        public void ExpandAll()
        {
            SetExpanded(_root, true, true);
        }

        public void CollapseAll()
        {
            SetExpanded(_root, false, true);
        }

        /// <summary>
        /// A node shows an expander while it is no leaf and, once read, has children.
        /// </summary>
        internal static bool HasExpander(TreeNodeAdv node)
        {
            return !node.IsLeaf && (!node.IsExpandedOnce || node.Nodes.Count > 0);
        }

        #endregion

        #region Selection

        public event EventHandler SelectionChanged;

        private void OnSelectionChanged()
        {
            Invalidate();
            if (SelectionChanged != null)
                SelectionChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// The node that has the keyboard focus: the last one clicked, selected or edited.
        /// </summary>
        public TreeNodeAdv CurrentNode
        {
            get { return _currentNode; }
            internal set { _currentNode = value; Invalidate(); }
        }

        /// <summary>
        /// The first selected node in tree order.
        /// </summary>
        public TreeNodeAdv SelectedNode
        {
            get
            {
                if (_selection.Count < 2)
                    return _selection.Count == 0 ? null : _selection[0];
                return SelectedNodes[0];
            }
            set
            {
                if (value == null && _selection.Count == 0)
                    return;
                ClearSelectionSilently();
                if (value != null)
                {
                    value.Selected = true;
                    _selection.Add(value);
                }
                if (value != null)
                    _currentNode = value;
                _selectionAnchor = value;
                OnSelectionChanged();
            }
        }

        /// <summary>
        /// The selected nodes in tree order.
        /// </summary>
        public ReadOnlyCollection<TreeNodeAdv> SelectedNodes
        {
            get
            {
                List<TreeNodeAdv> nodes = new List<TreeNodeAdv>(_selection.Count);
                if (_selection.Count < 2)
                    nodes.AddRange(_selection);
                else
                    foreach (TreeNodeAdv node in AllNodes)
                        if (node.Selected)
                            nodes.Add(node);
                return nodes.AsReadOnly();
            }
        }

        public void ClearSelection()
        {
            if (_selection.Count == 0)
                return;
            ClearSelectionSilently();
            OnSelectionChanged();
        }

        private void ClearSelectionSilently()
        {
            foreach (TreeNodeAdv node in _selection)
                node.Selected = false;
            _selection.Clear();
        }

        internal void SetSelected(TreeNodeAdv node, bool value)
        {
            if (node.Selected == value || node == _root)
                return;
            if (value && SelectionMode == TreeSelectionMode.Single)
                ClearSelectionSilently();
            node.Selected = value;
            if (value)
            {
                _selection.Add(node);
                _currentNode = node;
            }
            else
                _selection.Remove(node);
            OnSelectionChanged();
        }

        /// <summary>
        /// Selects the visible rows from the anchor to node; single selection, or an anchor under
        /// another parent in MultiSameParent mode, selects node alone.
        /// </summary>
        private void SelectRange(TreeNodeAdv node)
        {
            TreeNodeAdv anchor = _selectionAnchor;
            if (anchor == null || anchor.Row < 0 || SelectionMode == TreeSelectionMode.Single ||
                (SelectionMode == TreeSelectionMode.MultiSameParent && anchor.Parent != node.Parent))
            {
                SelectedNode = node;
                return;
            }
            ClearSelectionSilently();
            int from = Math.Min(anchor.Row, node.Row), to = Math.Max(anchor.Row, node.Row);
            for (int row = from; row <= to; row++)
            {
                TreeNodeAdv rowNode = Rows[row];
                if (SelectionMode == TreeSelectionMode.MultiSameParent && rowNode.Parent != node.Parent)
                    continue;
                rowNode.Selected = true;
                _selection.Add(rowNode);
            }
            _currentNode = node;
            OnSelectionChanged();
        }

        /// <summary>
        /// Adds node to the selection or takes it out; outside multi selection it selects node
        /// alone.
        /// </summary>
        private void ToggleSelection(TreeNodeAdv node)
        {
            TreeNodeAdv anchor = _selectionAnchor;
            if (SelectionMode == TreeSelectionMode.Single ||
                (SelectionMode == TreeSelectionMode.MultiSameParent && anchor != null && anchor.Parent != node.Parent))
            {
                SelectedNode = node;
                return;
            }
            SetSelected(node, !node.Selected);
            _currentNode = node;
            _selectionAnchor = node;
        }

        #endregion

        #region Updates and editing

        public void BeginUpdate()
        {
            _updateCount++;
        }

        public void EndUpdate()
        {
            if (_updateCount > 0 && --_updateCount == 0)
                FullUpdate();
        }

        /// <summary>
        /// The control whose editor is open, or null.
        /// </summary>
        public EditableControl CurrentEditorOwner { get; internal set; }

        private void EndEdit()
        {
            if (CurrentEditorOwner != null)
                CurrentEditorOwner.EndEdit(true);
        }

        public void RedrawNode(TreeNodeAdv node)
        {
            Invalidate();
        }

        #endregion
    }
}
