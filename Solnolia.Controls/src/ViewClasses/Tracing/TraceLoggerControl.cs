/*
 * Shows trace entries in a tree view bound to a TraceLoggerModel and keeps the selection following
 * the newest entry. OnLoad links model and view and subscribes to the shared TraceLoggerListener;
 * disposing undoes both. Each notification is moved onto the UI thread before the selection is
 * adjusted.
 */
using Solnolia.Common.Components.Tracing;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Solnolia.Controls.TreeListView.Tree;


namespace Solnolia.Controls.ViewClasses.Tracing
{
    public partial class TraceLoggerControl : UserControl
    {
        private TraceLoggerModel model = new TraceLoggerModel();

        public TraceLoggerControl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            treeViewAdv1.Model = model;
            model.TreeView = treeViewAdv1;
            TraceLoggerListener.Instance.OnAddItemHandler += Instance_OnAddItemHandler;
        }

        void Instance_OnAddItemHandler(object sender, object o)
        {
            // BeginInvoke reposts the same call to the UI thread without waiting for it.
            if (InvokeRequired)
            {
                BeginInvoke(new Action<object, object>(Instance_OnAddItemHandler), sender, o);
                return;
            }

            int count = treeViewAdv1.Root.Children.Count;
            int selIdx = treeViewAdv1.SelectedNode == null ? -1 : treeViewAdv1.SelectedNode.Index;

            // The new entry is taken to be the last child already, so count-2 is the row that was
            // last before it. Example: with 10 rows and index 8 selected, row 9 is selected and
            // scrolled into view.
            bool isAtEnd = selIdx == count - 2;

            if (count > 0)
            {
                if (selIdx < 0 || isAtEnd)
                {
                    treeViewAdv1.SelectedNode = treeViewAdv1.Root.Children[count - 1];
                    treeViewAdv1.EnsureVisible(treeViewAdv1.SelectedNode);
                }
                else if (selIdx > 0 && selIdx < count)
                {
                    treeViewAdv1.SelectedNode = treeViewAdv1.Root.Children[selIdx];
                }
            }

            treeViewAdv1.UpdateScrollBars();
        }

        /// <summary>
        /// Grows or shrinks the last visible column by the gap between the view width and the
        /// summed visible widths. Hidden columns such as Source are skipped. Example: width 800
        /// with columns 20+20+700 makes the message column 760.
        /// </summary>
        private void SizeLastColumnToFit()
        {
            int totalWidth = treeViewAdv1.DisplayRectangle.Width;

            if (treeViewAdv1.Columns.Count == 1)
            {
                treeViewAdv1.Columns[0].Width = totalWidth;
                return;
            }

            if (treeViewAdv1.Columns.Count > 1)
            {
                int usedWidth = 0;
                TreeColumn lastVisibleColumn = null;

                foreach (TreeColumn c in treeViewAdv1.Columns)
                {
                    if (c.IsVisible)
                    {
                        usedWidth += c.Width;
                        lastVisibleColumn = c;
                    }
                }

                if (usedWidth != totalWidth)
                {
                    if(lastVisibleColumn != null)
                    {
                        lastVisibleColumn.Width += (totalWidth - usedWidth);
                    }
                }
            }
        }

        private void OnSizeChanged(object sender, EventArgs e)
        {
            // Intentionally left empty;
        }
    }
}
