/*
 * Supplies a two-level tree to TreeViewAdv, with one JVDynIOItem per DynIOItems/DynIOItem element
 * at the top and each item's rows beneath it. The constructor builds all items at once and
 * measures every row's caption and value with the tree's font. WidthColName and WidthColValue are
 * then ready for the caller to size the columns and the dialog. The list is never changed after
 * construction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using Solnolia.Controls.TreeListView.Tree;

namespace Solnolia.Controls.Dialogs.DlgSelectDynVariable
{
    public class JVInfoTreeModel : ITreeModel, IDisposable
    {
        protected List<JVDynIOItem> m_listItems = new List<JVDynIOItem>();
        protected XmlElement m_Root;
        private bool _disposed;

        public int WidthColName { get; private set; }

        public int WidthColValue { get; private set; }

        public JVInfoTreeModel(XmlElement root, TreeViewAdv tree)
        {
            m_Root = root;
            TreeView = tree;

            if (m_Root != null)
            {
                // Only DynIOItem elements under a direct DynIOItems child of the root are read, in
                // document order; a null root gives an empty list.
                XmlNodeList nodeList = m_Root.SelectNodes("DynIOItems/DynIOItem");
                foreach (XmlNode node in nodeList)
                {
                    XmlElement element = node as XmlElement;
                    m_listItems.Add(new JVDynIOItem(element));
                }
            }

            // Widths start at the columns' current widths and only grow, so a column is never made
            // narrower than it already is. For example, a value measured at 180.6 pixels against a
            // 100-pixel column gives 180. The tree needs at least two columns here.
            WidthColValue = TreeView.Columns[1].Width;
            WidthColName = TreeView.Columns[0].Width;
            using (Graphics gr = TreeView.CreateGraphics())
            {
                foreach (JVDynIOItem item in m_listItems)
                {
                    foreach (JVDynIOItemProperty property in item.Properties)
                    {
                        SizeF size = gr.MeasureString(property.Value, TreeView.Font);
                        if (WidthColValue < size.Width)
                            WidthColValue = (int)size.Width;

                        size = gr.MeasureString(property.Name, TreeView.Font);
                        if (WidthColName < size.Width)
                            WidthColName = (int)size.Width;
                    }
                }
            }
        }

        /// <summary>
        /// A null path gives null and the empty path (the root) gives the items. An item gives its
        /// rows, and a row gives null because rows have no children.
        /// </summary>
        public IEnumerable GetChildren(TreePath treePath)
        {
            if (treePath == null)
                return null;
            if (treePath.IsEmpty())
                return m_listItems;
            else
            {
                JVDynIOItem item = treePath.LastNode as JVDynIOItem;
                if (item != null)
                    return item.Properties;
                else
                    return null;
            }
        }

        /// <summary>
        /// An item with no rows and every row count as leaves; every other path returns false.
        /// </summary>
        public bool IsLeaf(TreePath treePath)
        {
            if (treePath != null)
            {
                JVDynIOItem item = treePath.LastNode as JVDynIOItem;
                if (item != null)
                    return !item.HasProperties;
                if (treePath.LastNode is JVDynIOItemProperty)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Only drops the tree reference, and calling it again does nothing.
        /// </summary>
        public void Dispose()
        {
            if (!_disposed)
            {
                _disposed = true;
                TreeView = null;
            }
        }

        #region ITreeModel Members

        /// <summary>
        /// Required by ITreeModel; nothing in this class raises these events.
        /// </summary>
        public event EventHandler<TreeModelEventArgs> NodesChanged;

        public event EventHandler<TreeModelEventArgs> NodesInserted;

        public event EventHandler<TreeModelEventArgs> NodesRemoved;

        public event EventHandler<TreePathEventArgs> StructureChanged;

        #endregion

        public TreeViewAdv TreeView { get; private set; }
    }
}
