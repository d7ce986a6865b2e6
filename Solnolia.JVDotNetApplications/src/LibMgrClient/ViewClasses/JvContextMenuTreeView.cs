/*
 * Builds the right-click menu for the library TreeView. It holds nine commands: creating a library
 * or directory, delete, export to a new library, import, export, cut, copy and paste, with two
 * separators between groups. Each command's Click is wired straight to a handler on the TreeView
 * passed to the constructor. InitandCreateContextMenu returns false for a null TreeView, and
 * Initialize turns that into an ApplicationException. OnContextMenuItemClicked maps a clicked menu
 * item back to the matching ToolStripMenuItem by Name and fires its click, so both routes end in
 * the same TreeView handler.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using Solnolia.Controls.ViewClasses.JVContextMenuStrip;

namespace Solnolia.JVDotNetApplications.LibMgrClient.ViewClasses
{
    /// <summary>
    /// ComVisible(false) keeps this menu out of COM type registration.
    /// </summary>
    [ComVisible(false)]
    internal sealed class JvContextMenuTreeView : JvContextMenuStrip
    {
        #region Properties

        /// <summary>
        /// TreeView whose handlers receive every command's click; assigned once, in the
        /// constructor.
        /// </summary>
        private TreeView ParentControl { get; set; }

        #region Context menu items

        /// <summary>
        /// Public getters let other code reach the items, while only Initialize assigns them.
        /// </summary>
        public System.Windows.Forms.ToolStripMenuItem NewLibrary { get; private set; }

        public System.Windows.Forms.ToolStripMenuItem NewDirectory { get; private set; }

        public System.Windows.Forms.ToolStripMenuItem Delete { get; private set; }

        public System.Windows.Forms.ToolStripMenuItem Cut { get; private set; }

        public System.Windows.Forms.ToolStripMenuItem Copy { get; private set; }

        public System.Windows.Forms.ToolStripMenuItem Paste { get; private set; }

        public System.Windows.Forms.ToolStripMenuItem ExportLib { get; private set; }

        public System.Windows.Forms.ToolStripMenuItem ImportLib { get; private set; }

        public System.Windows.Forms.ToolStripMenuItem ExportToNewLib { get; private set; }

        public System.Windows.Forms.ToolStripSeparator ToolStripSeparator2 { get; private set; }

        public System.Windows.Forms.ToolStripSeparator ToolStripSeparator3 { get; private set; }

        #endregion

        #endregion

        #region Constructors

        /// <summary>
        /// Constructs the JVContextMenuTreeView
        /// </summary>
        /// <param name="parentControl"></param>
        public JvContextMenuTreeView(TreeView parentControl)
        {
            // ParentControl must be set before Initialize, because wiring the items reads its
            // handlers.
            ParentControl = parentControl;
            Initialize();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Initialize the JVContextMenuTreeView_ContextMenu
        /// </summary>
        private void Initialize()
        {
            // Every item is created before InitandCreateContextMenu, which adds them all to Items
            // and then sets their names, shortcuts, sizes, texts and handlers.
            NewLibrary = new System.Windows.Forms.ToolStripMenuItem();
            NewDirectory = new System.Windows.Forms.ToolStripMenuItem();
            Delete = new System.Windows.Forms.ToolStripMenuItem();
            ExportToNewLib = new System.Windows.Forms.ToolStripMenuItem();
            ToolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            ImportLib = new System.Windows.Forms.ToolStripMenuItem();
            ExportLib = new System.Windows.Forms.ToolStripMenuItem();
            ToolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            Cut = new System.Windows.Forms.ToolStripMenuItem();
            Copy = new System.Windows.Forms.ToolStripMenuItem();
            Paste = new System.Windows.Forms.ToolStripMenuItem();
            if (!InitandCreateContextMenu())
            {
                throw new ApplicationException("Cannot create and Initialize JVContextMenu_TreeView");
            }
        }

        /// <summary>
        /// Instantiates and Inits the ContextMenu  to show if RightClick is performed on TreeView
        /// </summary>
        private bool InitandCreateContextMenu()
        {
            // A null parent returns before any item is added or wired, so Initialize throws and no
            // half-built menu is returned.
            if (ParentControl == null)
            {
                return false;
            }

            BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            ImageScalingSize = new Size(-1, -1);
            // New
            Items.AddRange(new System.Windows.Forms.ToolStripItem[]
            {
                NewLibrary,NewDirectory,Delete,ExportToNewLib,ToolStripSeparator3,
                ImportLib,ExportLib,ToolStripSeparator2,
                Cut,Copy,Paste
            });
            Name = "TVcontextMenuStrip";

            RenderMode = System.Windows.Forms.ToolStripRenderMode.System;

            // With neither an image nor a check margin, item text starts at the left edge.
            ShowImageMargin = false;
            ShowCheckMargin = false;

            Size = new Size(236, 236);


            //
            // newLibrary
            //
            NewLibrary.Name = "newLibrary";
            // Ctrl+Shift+L is bound to this item and shown beside its text.
            NewLibrary.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift)
                                                                    | System.Windows.Forms.Keys.L)));
            NewLibrary.Size = new Size(235, 22);
            NewLibrary.Text = "Create new Library";
            // Click goes directly to a handler on ParentControl; the menu itself holds no command
            // logic, and the other items follow the same pattern.
            NewLibrary.Click += ParentControl.NewLibraryClick;

            //
            // newDirectory
            //
            NewDirectory.Name = "newDirectory";
            NewDirectory.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift)
                                                                      | System.Windows.Forms.Keys.D)));
            NewDirectory.Size = new Size(235, 22);
            NewDirectory.Text = "Create new Directory";
            NewDirectory.Click += ParentControl.NewDirectoryClick;

            //
            // Delete
            //
            Delete.Name = "Delete";
            // The plain Delete key, with no modifier, is bound to this item.
            Delete.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            Delete.Size = new Size(235, 22);
            Delete.Text = "Delete ";
            Delete.Click += ParentControl.DeleteClick;

            //
            // ExportToNewLib
            //
            ExportToNewLib.Name = "ExportToNewLib";
            ExportToNewLib.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift)
                                                                        | System.Windows.Forms.Keys.B)));
            ExportToNewLib.Size = new Size(235, 22);
            ExportToNewLib.Text = "Export To New Library";
            ExportToNewLib.Click += ParentControl.ExportToNewLibClick;

            //
            // toolStripSeparator3
            //
            ToolStripSeparator3.Name = "toolStripSeparator3";
            ToolStripSeparator3.Size = new Size(232, 6);

            //
            // ImportLib
            //
            ImportLib.Name = "ImportLib";
            // Ctrl+Shift+Alt+A is bound to this item.
            ImportLib.ShortcutKeys = ((System.Windows.Forms.Keys)(((((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift)
                                                                     | System.Windows.Forms.Keys.Alt)
                                                                    | System.Windows.Forms.Keys.A))));
            ImportLib.Size = new Size(235, 22);
            ImportLib.Text = "Import Library";
            ImportLib.Click += ParentControl.ImportLibClick;

            //
            // ExportLib
            //
            ExportLib.Name = "ExportLib";
            ExportLib.ShortcutKeys = ((System.Windows.Forms.Keys)((((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift)
                                                                     | System.Windows.Forms.Keys.Space) | System.Windows.Forms.Keys.RButton | System.Windows.Forms.Keys.ShiftKey))); ;
            ExportLib.Size = new Size(235, 22);
            ExportLib.Text = "Export Library";
            ExportLib.Click += ParentControl.ExportLibClick;

            //
            // toolStripSeparator2
            //
            ToolStripSeparator2.Name = "toolStripSeparator2";
            ToolStripSeparator2.Size = new Size(232, 6);

            //
            // cut
            //
            Cut.Name = "cut";
            // Cut, Copy and Paste use the usual Ctrl+X, Ctrl+C and Ctrl+V bindings.
            Cut.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.X)));
            Cut.Size = new Size(235, 22);
            Cut.Text = "Cut";
            Cut.Click += ParentControl.CutClick;

            //
            // copy
            //
            Copy.Name = "copy";
            Copy.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            Copy.Size = new Size(235, 22);
            Copy.Text = "Copy";
            Copy.Click += ParentControl.CopyClick;

            //
            // paste
            //
            Paste.Name = "paste";
            Paste.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V)));
            Paste.Size = new Size(235, 22);
            Paste.Text = "Paste";
            Paste.Click += ParentControl.PasteClick;

            // Reached only with a non-null ParentControl, after all items have been configured and
            // wired.
            return true;
        }

        /// <summary>
        /// Contextmenu is handled by ParentControl_TreeView
        /// </summary>
        /// <param name="sender">sender is ToolStripMenuItem which invokes the Method (should be)</param>
        /// <param name="args">EventArgs</param>
        protected override void OnContextMenuItemClicked(object sender, EventArgs args)
        {
            //TreeView Element was clicked!!
            var menuItemSender = sender as System.Windows.Forms.MenuItem;
            // Only a System.Windows.Forms.MenuItem sender is handled; any other sender, including
            // null, is ignored.
            if (menuItemSender == null)
                return;

            // A blank name cannot match any item, so it returns early.
            if (string.IsNullOrWhiteSpace(menuItemSender.Name))
            {
                return;
            }

            // Names are compared exactly, ordinal and case-sensitive, with each item's Name, and
            // the first match wins, e.g. a sender named "copy" fires Copy. PerformClick raises
            // that item's Click, reaching the same ParentControl handler as a direct click.
            if (NewLibrary.Name.Equals(menuItemSender.Name))
            {
                NewLibrary.PerformClick();
                return;
            }

            if (NewDirectory.Name.Equals(menuItemSender.Name))
            {
                NewDirectory.PerformClick();
                return;
            }

            if (Delete.Name.Equals(menuItemSender.Name))
            {
                Delete.PerformClick();
                return;
            }

            if (Cut.Name.Equals(menuItemSender.Name))
            {
                Cut.PerformClick();
                return;
            }

            if (Copy.Name.Equals(menuItemSender.Name))
            {
                Copy.PerformClick();
                return;
            }

            if (Paste.Name.Equals(menuItemSender.Name))
            {
                Paste.PerformClick();
                return;
            }

            if (ExportLib.Name.Equals(menuItemSender.Name))
            {
                ExportLib.PerformClick();
                return;
            }

            if (ImportLib.Name.Equals(menuItemSender.Name))
            {
                ImportLib.PerformClick();
                return;
            }

            // An unmatched name, such as a separator's, falls through and nothing happens.
            if (ExportToNewLib.Name.Equals(menuItemSender.Name))
            {
                ExportToNewLib.PerformClick();
                return;
            }
        }

        #endregion
    }
}
