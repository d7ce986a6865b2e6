/*
 * Collects trace messages into a flat, one-level list that a tree view shows live. The constructor
 * subscribes OnAddItem to the global trace listener, and to workspace close when a workspace model
 * exists. Each non-system trace item is moved to the GUI thread, appended under _lockObject and
 * announced through NodesInserted at the root path. On workspace close, the list is emptied and a
 * snapshot of its items is sent through NodesRemoved. The view reads the list through GetChildren, and every item is a
 * leaf.
 */
using System;
using System.Collections.Generic;
using Solnolia.Controls.TreeListView.Tree;

namespace Solnolia.Controls.ViewClasses.Tracing
{
    internal class TraceLoggerModel : ITreeModel
    {
        /// <summary>
        /// Shared between the trace listener's thread and the GUI thread, so every read and write
        /// takes _lockObject.
        /// </summary>
        private List<TraceLoggerControlItem> TraceLoggerControlItems { get; set; }
        private readonly Object _lockObject = new Object();
        public TraceLoggerModel()
        {
            TraceLoggerControlItems = new List<TraceLoggerControlItem>();

            Common.Components.Tracing.TraceLoggerListener.Instance.OnAddItemHandler += new Common.Components.Tracing.TraceLoggerListener.AddItemEventHandler(OnAddItem);

            // This is checked only once, at construction, so a workspace model created later never
            // reaches OnCloseWorkspace.
            _workspaceModel = JVWorkspace.Model.Instance;
            if (_workspaceModel != null)
            {
                _workspaceModel.OnCloseWorkspace += new EventHandler(OnCloseWorkspace);
            }
        }

        private readonly JVWorkspace.Model _workspaceModel;

        /// <summary>
        /// Stops listening to the trace and the workspace, when the view goes away.
        /// </summary>
        public void Detach()
        {
            Common.Components.Tracing.TraceLoggerListener.Instance.OnAddItemHandler -= OnAddItem;
            if (_workspaceModel != null)
            {
                _workspaceModel.OnCloseWorkspace -= OnCloseWorkspace;
            }
        }

        private void OnCloseWorkspace(object sender, EventArgs e)
        {
            object[] deletedItems = null;
            lock (_lockObject)
            {
                // An empty list returns before any event is raised, so handlers never see a
                // removal with zero items.
                if (TraceLoggerControlItems.Count == 0)
                {
                    return;
                }
                // The snapshot is raised after the lock is released, so the handlers do not run
                // while the lock is held. TreeView must already be set here, because the root path
                // is taken from it.
                deletedItems = TraceLoggerControlItems.ToArray();
                TraceLoggerControlItems.Clear();
            }
            if (deletedItems != null && _nodesRemoved != null)
            {
                _nodesRemoved(this, new TreeModelEventArgs(TreeView.GetPath(TreeView.Root), deletedItems));
            }
        }

        private void OnAddItem(object sender, object o)
        {
            var item = o as Common.Components.Tracing.TraceItem;
            // A payload that is not a TraceItem, or a system trace, is dropped here, before any
            // thread switch.
            if (item == null) return;
            if (!IsTraceableItem(item)) return;

            // When called off the GUI thread, the method posts itself back with the same sender
            // and payload and returns at once. The second pass repeats the filter and then does
            // the work.
            if (GuiThread.GuiThread.Instance.InvokeRequired)
            {
                GuiThread.GuiThread.Instance.BeginInvoke(new Action<object, object>(OnAddItem), new object[] { sender, o });
                return;
            }

            TraceLoggerControlItem newItem = null;

            lock (_lockObject)
            {
                // The count before Add is the new item's zero-based position: with two items
                // already held, the new one gets 2.
                newItem = new TraceLoggerControlItem(item, TraceLoggerControlItems.Count);
                TraceLoggerControlItems.Add(newItem);
            }

            // The event is raised outside the lock with the root path and the single new item.
            // TreeView must be assigned before the first trace arrives.
            var e = new TreeModelEventArgs(TreeView.GetPath(TreeView.Root), new object[] { newItem });
            if (_nodesInserted != null) _nodesInserted(this, e);
        }

        /// <summary>
        /// Only items flagged IsSystemTrace are refused. A null item would fail here, but OnAddItem
        /// filters nulls first.
        /// </summary>
        public bool IsTraceableItem(Common.Components.Tracing.TraceItem item)
        {
            if (item.IsSystemTrace) return false;
            return true;
        }




        #region ITreeModel Members

        /// <summary>
        /// The path is ignored, so every path yields the whole list. The lock is taken on the first
        /// MoveNext and held until enumeration ends or is disposed, and additions from other
        /// threads wait during that time.
        /// </summary>
        public System.Collections.IEnumerable GetChildren(TreePath treePath)
        {
            lock (_lockObject)
            {
                foreach (var item in TraceLoggerControlItems)
                {
                    yield return item;
                }
            }
        }


        /// <summary>
        /// The root is not a TraceLoggerControlItem, so it returns false and can expand, while
        /// every item returns true. A null path also gives false.
        /// </summary>
        public bool IsLeaf(TreePath treePath)
        {
            if (treePath == null) return false;
            var item = treePath.LastNode as TraceLoggerControlItem;
            if (item != null) return true;
            return false;
        }

        public Solnolia.Controls.TreeListView.Tree.TreeViewAdv TreeView { get; set; }

        #endregion

        #region ITreeModel Members

        /// <summary>
        /// Explicit accessors store handlers in private fields so the class can invoke them. Within
        /// this class, only _nodesInserted and _nodesRemoved are invoked.
        /// </summary>
        public event EventHandler<TreeModelEventArgs> NodesChanged
        {
            add { this._nodesChanged += value; }
            remove { this._nodesChanged -= value; }
        }
        private EventHandler<TreeModelEventArgs> _nodesChanged;
        public event EventHandler<TreeModelEventArgs> NodesInserted
        {
            add { this._nodesInserted += value; }
            remove { this._nodesInserted -= value; }
        }
        private EventHandler<TreeModelEventArgs> _nodesInserted;
        public event EventHandler<TreeModelEventArgs> NodesRemoved
        {
            add { this._nodesRemoved += value; }
            remove { this._nodesRemoved -= value; }
        }
        private EventHandler<TreeModelEventArgs> _nodesRemoved;
        public event EventHandler<TreePathEventArgs> StructureChanged
        {
            add { this._structureChanged += value; }
            remove { this._structureChanged -= value; }
        }
        private EventHandler<TreePathEventArgs> _structureChanged;

        #endregion
    }
}
