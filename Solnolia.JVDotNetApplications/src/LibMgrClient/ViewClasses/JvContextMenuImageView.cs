/*
 * Builds the fixed right-click menu of an image view: six command items split into three groups by
 * two separators. Each command's Click goes straight to a handler on the ImageView given to the
 * constructor, so the menu has no command logic of its own. The constructor creates all items
 * first, then InitandCreateContextMenu lays them out and binds the handlers. If no parent is
 * given, that step reports failure and construction throws. OnContextMenuItemClicked finds an item
 * by its Name and calls PerformClick on it, so that route reaches the same parent handler as a
 * direct click.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Solnolia.JVDotNetApplications.LibMgrClient.ViewClasses
{
    #region Class JvContextMenuImageView

    [ComVisible(false)]
    internal sealed class JvContextMenuImageView : Solnolia.Controls.ViewClasses.JVContextMenuStrip.JvContextMenuStrip
    {
        /// <summary>
        /// Receives every command click; the handlers are bound from it during initialisation, so
        /// it has to be set before Initialize runs.
        /// </summary>
        private ImageView ParentControl { get; set; }
        /// <summary>
        /// The items are public so callers can read or enable them, but only Initialize assigns
        /// them.
        /// </summary>
        public ToolStripMenuItem ControlConfigToolStripMenuItem { get; private set; }
        public ToolStripMenuItem ViewSelectionToolStripMenuItem { get; private set; }
        public ToolStripMenuItem DeleteToolStripMenuItem { get; private set; }
        public ToolStripMenuItem CutToolStripMenuItem { get; private set; }
        public ToolStripMenuItem CopyToolStripMenuItem { get; private set; }
        public ToolStripMenuItem PasteToolStripMenuItem { get; private set; }
        public ToolStripSeparator ToolStripSeparator1 { get; private set; }
        public ToolStripSeparator ToolStripSeparator2 { get; private set; }

        /// <summary>
        /// The parent is stored first because Initialize reads it when it binds the Click handlers.
        /// </summary>
        public JvContextMenuImageView(ImageView parentControl)
        {
            this.ParentControl = parentControl;
            Initialize();
        }

        /// <summary>
        /// The items must exist before InitandCreateContextMenu adds them to Items and configures
        /// them. A false result becomes an ApplicationException, so a menu with no parent cannot be
        /// constructed.
        /// </summary>
        private void Initialize()
        {
            this.DeleteToolStripMenuItem = new ToolStripMenuItem();
            this.ControlConfigToolStripMenuItem = new ToolStripMenuItem();
            this.ToolStripSeparator1 = new ToolStripSeparator();
            this.ViewSelectionToolStripMenuItem = new ToolStripMenuItem();
            this.ToolStripSeparator2 = new ToolStripSeparator();
            this.CutToolStripMenuItem = new ToolStripMenuItem();
            this.CopyToolStripMenuItem = new ToolStripMenuItem();
            this.PasteToolStripMenuItem = new ToolStripMenuItem();
            if (!InitandCreateContextMenu())
            {
                throw new ApplicationException("Cannot create and Initialize JVContextMenu_ImageView");
            }
        }

        /// <summary>
        /// Inits and create context menu
        /// </summary>
        private bool InitandCreateContextMenu()
        {
            // Checked before anything is changed, so on failure nothing has been added to Items
            // and no handler is bound.
            if (this.ParentControl == null)
            {
                return (false);
            }
            this.AllowMerge = false;
            this.BackgroundImageLayout = ImageLayout.None;
            // A zero image size and the hidden image and check margins below leave each row with
            // just its text and shortcut.
            this.ImageScalingSize = new Size(0, 0);
            // The array order is the on-screen order: Delete and Control Configuration, separator,
            // KeywordSet Overview, separator, then Cut, Copy and Paste.
            this.Items.AddRange(new ToolStripItem[]    
            {
                this.DeleteToolStripMenuItem, 
                this.ControlConfigToolStripMenuItem, 
                this.ToolStripSeparator1,
                this.ViewSelectionToolStripMenuItem, 
                this.ToolStripSeparator2, 
                this.CutToolStripMenuItem, 
                this.CopyToolStripMenuItem, 
                this.PasteToolStripMenuItem
            });
            this.Name = "JVContextMenu_ImageView";
            this.RenderMode = ToolStripRenderMode.System;
            this.ShowImageMargin = false;
            this.ShowCheckMargin = false;
            this.ShowItemToolTips = false;
            this.Size = new Size(233, 170);
            this.DeleteToolStripMenuItem.Name = "DeleteToolStripMenuItem";
            this.DeleteToolStripMenuItem.ShortcutKeys = ((Keys.Delete));
            this.DeleteToolStripMenuItem.Size = new Size(232, 22);
            this.DeleteToolStripMenuItem.Text = "Delete";
            // Binds directly to the parent's method, so ImageView must expose this handler with an
            // EventHandler signature.
            this.DeleteToolStripMenuItem.Click += ParentControl.DeleteToolStripMenuItemClick;
            this.ControlConfigToolStripMenuItem.Name = "ControlConfigToolStripMenuItem";
            // Ctrl+Shift+C here and Ctrl+Shift+V for the overview item differ from Copy (Ctrl+C)
            // and Paste (Ctrl+V) only by Shift.
            this.ControlConfigToolStripMenuItem.ShortcutKeys = ((Keys)(((Keys.C | Keys.Shift) | Keys.Control)));
            this.ControlConfigToolStripMenuItem.Size = new Size(232, 22);
            this.ControlConfigToolStripMenuItem.Text = "Control Configuration";
            this.ControlConfigToolStripMenuItem.Click += ParentControl.ControlConfigToolStripMenuItemClick;
            this.ToolStripSeparator1.Name = "toolStripSeparator1";
            this.ToolStripSeparator1.Size = new Size(229, 6);
            this.ViewSelectionToolStripMenuItem.Name = "ViewSelectionToolStripMenuItem";
            this.ViewSelectionToolStripMenuItem.ShortcutKeys = ((Keys)(((Keys.V | Keys.Shift) | Keys.Control)));
            this.ViewSelectionToolStripMenuItem.Size = new Size(232, 22);
            this.ViewSelectionToolStripMenuItem.Text = "KeywordSet Overview";
            this.ViewSelectionToolStripMenuItem.Click += ParentControl.ViewSelectionToolStripMenuItemClick;
            this.ToolStripSeparator2.Name = "toolStripSeparator2";
            this.ToolStripSeparator2.Size = new Size(229, 6);
            // The Cut, Copy and Paste names start in lower case. OnContextMenuItemClicked compares
            // names with case-sensitive string.Equals, so a clicked item's Name must match these
            // exactly.
            this.CutToolStripMenuItem.Name = "cutToolStripMenuItem";
            this.CutToolStripMenuItem.ShortcutKeys = ((Keys)(((Keys.X | Keys.Control))));
            this.CutToolStripMenuItem.Size = new Size(232, 22);
            this.CutToolStripMenuItem.Text = "Cut";
            this.CutToolStripMenuItem.Click += ParentControl.CutToolStripMenuItemClick;
            this.CopyToolStripMenuItem.Name = "copyToolStripMenuItem";
            this.CopyToolStripMenuItem.ShortcutKeys = ((Keys)(((Keys.C | Keys.Control))));
            this.CopyToolStripMenuItem.Size = new Size(232, 22);
            this.CopyToolStripMenuItem.Text = "Copy";
            this.CopyToolStripMenuItem.Click += ParentControl.CopyToolStripMenuItemClick;
            this.PasteToolStripMenuItem.Name = "pasteToolStripMenuItem";
            this.PasteToolStripMenuItem.ShortcutKeys = ((Keys)(((Keys.V | Keys.Control))));
            this.PasteToolStripMenuItem.Size = new Size(232, 22);
            this.PasteToolStripMenuItem.Text = "Paste";
            this.PasteToolStripMenuItem.Click += ParentControl.PasteToolStripMenuItemClick;
            return (true);
        }

        /// <summary>
        /// Ignores any sender that is not a MenuItem or that has a blank Name. Otherwise the first
        /// item whose Name equals it is clicked through PerformClick, which raises the same Click
        /// event as a direct click. For example, a sender named "copyToolStripMenuItem" ends in
        /// ParentControl.CopyToolStripMenuItemClick. A name that matches no item does nothing.
        /// </summary>
        protected override void OnContextMenuItemClicked(object sender, EventArgs args)
        {
            MenuItem item = sender as MenuItem;
            if (item == null)
            {
                return;
            }
            // A blank name is rejected before the comparisons, so it never falls through to the
            // matching below.
            if (string.IsNullOrWhiteSpace(item.Name))
            {
                return;
            }
            if (ControlConfigToolStripMenuItem.Name.Equals(item.Name))
            {
                ControlConfigToolStripMenuItem.PerformClick();
                return;
            }
            if (ViewSelectionToolStripMenuItem.Name.Equals(item.Name))
            {
                ViewSelectionToolStripMenuItem.PerformClick();
                return;
            }
            if (DeleteToolStripMenuItem.Name.Equals(item.Name))
            {
                DeleteToolStripMenuItem.PerformClick();
                return;
            }
            if (CutToolStripMenuItem.Name.Equals(item.Name))
            {
                CutToolStripMenuItem.PerformClick();
                return;
            }
            if (CopyToolStripMenuItem.Name.Equals(item.Name))
            {
                CopyToolStripMenuItem.PerformClick();
                return;
            }
            if (PasteToolStripMenuItem.Name.Equals(item.Name))
            {
                PasteToolStripMenuItem.PerformClick();
                return;
            }
        }
    }
    #endregion
}
