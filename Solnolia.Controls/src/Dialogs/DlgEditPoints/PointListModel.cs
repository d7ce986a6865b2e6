/*
 * Holds a list of points as a flat tree model for a TreeViewAdv, with every point shown as a child
 * of the tree's root. Callers edit the list through insert, add, append, move and remove methods.
 * Each of these changes the list first and then raises the matching ITreeModel event on the root
 * path so the view can refresh. MinSize and NormalizePoints shift all points so their smallest X
 * and Y become zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Solnolia.Controls.TreeListView.Tree;
using System.Drawing;

namespace Solnolia.Controls.Dialogs.DlgEditPoints
{
    public class PointListModel : ITreeModel
    {
        /// <summary>
        /// The list is taken by reference in SetPoints, so every edit made here changes the
        /// caller's list too.
        /// </summary>
        List<Point> _points;
        public List<Point> Points { get { return _points; } private set { _points = value; }}

        public void SetPoints(List<Point> points)
        {
            Points = points;
        }
        /// <summary>
        /// If this is set, then the list model will prevent deleting points when less or equal to this amount
        /// </summary>
        public int MinPointCount { get; set; }

        TreeViewAdv _treeView;
        public TreeViewAdv TreeView { get { return _treeView; } }

        /// <summary>
        /// The tree view is kept so that events can be built from the path of its root node.
        /// </summary>
        public PointListModel(TreeViewAdv treeView)
            : base()
		{
            _treeView = treeView;
        }

        /// <summary>
        /// This will insert a bunch of points at once, starting at the first position provided
        /// </summary>
        public bool TryInsertNodeAt(int insertAt, List<Point> newPoints)
        {
            // Equal to Count is allowed and appends at the end.
            if (insertAt < 0 || insertAt > Points.Count)
                return false;
            
            Points.InsertRange(insertAt, newPoints);

            List<object> args = new List<object>();
            List<int> argsInt = new List<int>();
            // The new items get consecutive indexes starting at insertAt. For example, inserting
            // three points at 2 reports indexes 2, 3 and 4.
            foreach (Point newPoint in newPoints)
            {
                args.Add(newPoint);
                argsInt.Add(insertAt);
                insertAt++;
            }

            if (NodesInserted != null)
                NodesInserted(this, new TreeModelEventArgs(_treeView.GetPath(_treeView.Root), argsInt.ToArray(), args.ToArray()));
            return true;
        }

        internal void MoveUp(TreeNodeAdv current)
        {
            if (current.Index == 0)
                return;

            int oldIndex = current.Index;
            Point value = Points[oldIndex];
            Points.RemoveAt(oldIndex);
            Points.Insert(oldIndex - 1, value);

            // The whole root is reported as changed rather than as a removal followed by an
            // insert.
            if (StructureChanged != null)
                StructureChanged(this, new TreePathEventArgs(_treeView.GetPath(_treeView.Root)));
        }

        internal void MoveDown(TreeNodeAdv current)
        {
            // The last node cannot move further down.
            if (current.Index + 1 >= Points.Count)
                return;

            int oldIndex = current.Index;
            Point value = Points[oldIndex];
            Points.RemoveAt(oldIndex);
            Points.Insert(oldIndex + 1, value);

            if (StructureChanged != null)
                StructureChanged(this, new TreePathEventArgs(_treeView.GetPath(_treeView.Root)));
        }

        internal void Remove(List<TreeNodeAdv> nodes)
        {
            // Nothing is removed once the list is already at or below the minimum.
            if (Points.Count <= MinPointCount)
                return;

            List<int> indexes = new List<int>();
            List<object> removedPoints = new List<object>();
            foreach (TreeNodeAdv node in nodes)
            {
                indexes.Add(node.Index);
                removedPoints.Add(Points[node.Index]);
                // Stops collecting once removing the next node would go below the minimum. For
                // example, with 5 points, a minimum of 3 and 4 selected nodes, only the first two
                // are removed.
                if (Points.Count - removedPoints.Count == MinPointCount)
                    break;              
            }

            // Removes from the end of the collected indexes backwards, so earlier removals do not
            // shift the positions still to be removed.
            for (int i = indexes.Count - 1; i >= 0; i--)
                Points.RemoveAt(indexes[i]);

            if (NodesRemoved != null)
                NodesRemoved(this, new TreeModelEventArgs(_treeView.GetPath(_treeView.Root), indexes.ToArray(), removedPoints.ToArray()));
        }

        internal void Add(int indexAddAt)
        {
            // Out-of-range positions are clamped to 0..Count instead of being rejected.
            if (indexAddAt < 0) indexAddAt = 0;
            if (indexAddAt > Points.Count) indexAddAt = Points.Count;
            Points.Insert(indexAddAt, new Point());

            if (NodesInserted != null)
                NodesInserted(this, new TreeModelEventArgs(_treeView.GetPath(_treeView.Root), new int[] {indexAddAt }, new object[] { new Point() }));
        }

        internal void Append()
        {
            Points.Add(new Point());
            if (NodesInserted != null)
                NodesInserted(this, new TreeModelEventArgs(_treeView.GetPath(_treeView.Root), new object[] { new Point() }));
        }
		
		
		internal Size MinSize
        {
            get
            {
                if (Points.Count == 0)
                    return new Size(0,0);

                // Starts from the first point, so the result is the per-axis minimum. It is not a
                // point that exists in the list.
                Size min = new Size(Points[0]);
                foreach (Point p in Points)
                {
                    if (min.Width > p.X)
                        min.Width = p.X;
                    if (min.Height > p.Y)
                        min.Height = p.Y;
                }
                return min;
            }
        }

        public bool NeedsNormalization
        {
            get
            {
                Size min = MinSize;
                // True when either axis has a nonzero minimum, including a negative one.
                if (min.Width != 0 || min.Height != 0)
                    return true;

                return false;
            }
        }

        /// <summary>
        /// Moves points, so that min point is at start of coordinates
        /// </summary>
        public void NormalizePoints()
        {
            Size min = MinSize;
            for (int i = 0; i < Points.Count; i++)
                Points[i] -= min;
        }


		#region ITreeModel Members

        public System.Collections.IEnumerable GetChildren(TreePath treePath)
        {
            // A model with no list yet yields no children instead of throwing.
            if (Points == null)
                yield break;
            foreach (Point part in Points)
                yield return part;
        }

        public bool IsLeaf(TreePath treePath)
        {
            // Returns false only for the null root path when a list is set. Every point node is a
            // leaf.
            if (Points == null) return true;
            if (treePath == null) return false;
            return true;
        }		

		public event EventHandler<Solnolia.Controls.TreeListView.Tree.TreeModelEventArgs> NodesChanged;
        public event EventHandler<Solnolia.Controls.TreeListView.Tree.TreeModelEventArgs> NodesInserted;
        public event EventHandler<Solnolia.Controls.TreeListView.Tree.TreeModelEventArgs> NodesRemoved;
        public event EventHandler<TreePathEventArgs> StructureChanged;
		#endregion
    }
}
