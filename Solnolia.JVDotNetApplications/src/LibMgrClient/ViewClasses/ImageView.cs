/*
 * Lists the components of one folder, or of one keyword search below it, as large icons with a
 * status bar and a progress bar. The library manager hands in a whole evaluated set through
 * SetComponents, and single changes through InsertComponent, RemoveComponent, UpdateComponent and
 * RenameComponent. These keep the list in the set's sorting order, behind the optional up item.
 * Data holds the current set and is shared by the membership check, the status text, the drop
 * target and the menu. Drag events go straight to the manager's drag and drop handler, and menu
 * commands act on the selection without the up item.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Solnolia.JVDotNetApplications.LibMgrClient.Classes;
using Solnolia.JVDotNetApplications.Properties;
using Solnolia.JetUtilityServer.LibraryManager.Classes;
using Solnolia.JetUtilityServer.LibraryManager.DataClasses;
using Control = Solnolia.JetUtilityServer.LibraryManager.DataClasses.Control;

namespace Solnolia.JVDotNetApplications.LibMgrClient.ViewClasses
{
    #region Class ImageView

    /// <summary>
    /// The grid of the components that the selected folder and the keyword give: folders, controls
    /// with their pictures and, without a keyword, the way up to the parent folder.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    internal sealed class ImageView : UserControl
    {
        #region Const

        /// <summary>
        /// Pixel size of every icon. The three keys name fixed images, while control pictures are
        /// keyed by component id.
        /// </summary>
        private const int ImageSize = 64;
        private const string FolderKey = "folder";
        private const string FolderUpKey = "folderUp";
        private const string NoImageKey = "noImage";

        #endregion

        #region Instance fields

        internal ListView list;
        private ImageList _images;
        private StatusStrip _status;
        private ToolStripStatusLabel _statusLabel;
        private ToolStripProgressBar _progressBar;

        #endregion

        #region Construction and destruction

        private LibraryClientView LibraryView { get; set; }

        private ClientLibraryManager LibraryManager { get; set; }

        /// <summary>
        /// The set shown last. It is null until SetComponents runs, so readers check it for null
        /// or, like InsertComponent, pass IsShown first.
        /// </summary>
        private ListViewData Data { get; set; }

        private JvContextMenuImageView JvContextMenuStrip { get; set; }

        internal ImageView(LibraryClientView parent)
        {
            LibraryView = parent;
            LibraryManager = parent.LibraryManager;

            // The 32-bit depth keeps the pictures' transparency. The fixed images are added before
            // any item can refer to their keys.
            _images = new ImageList { ImageSize = new Size(ImageSize, ImageSize), ColorDepth = ColorDepth.Depth32Bit };
            _images.Images.Add(FolderKey, Resources.folder64);
            _images.Images.Add(FolderUpKey, Resources.folderUp64);
            _images.Images.Add(NoImageKey, Resources.JVNoImage);

            // LabelEdit allows renaming in place. HideSelection false keeps the selection visible
            // when the focus moves elsewhere.
            list = new ListView
                {
                    Dock = DockStyle.Fill,
                    View = View.LargeIcon,
                    LargeImageList = _images,
                    LabelEdit = true,
                    AllowDrop = true,
                    HideSelection = false,
                    ShowItemToolTips = true,
                    Name = "list"
                };
            list.ItemActivate += ListItemActivate;
            list.BeforeLabelEdit += ListBeforeLabelEdit;
            list.AfterLabelEdit += ListAfterLabelEdit;
            list.KeyDown += ListKeyDown;
            list.ItemDrag += ListItemDrag;
            list.DragEnter += ListDragEnter;
            list.DragOver += ListDragOver;
            list.DragLeave += ListDragLeave;
            list.DragDrop += ListDragDrop;
            list.QueryContinueDrag += ListQueryContinueDrag;

            _statusLabel = new ToolStripStatusLabel { Spring = true, TextAlign = ContentAlignment.MiddleLeft, Text = Resources.JvImageViewStatusDefaultText };
            _progressBar = new ToolStripProgressBar { Visible = false };
            _status = new StatusStrip { SizingGrip = false, Dock = DockStyle.Bottom };
            _status.Items.AddRange(new ToolStripItem[] { _statusLabel, _progressBar });

            // The list goes in before the status strip. Docking runs from the last added control,
            // so the strip takes the bottom first and the list fills what is left.
            Controls.Add(list);
            Controls.Add(_status);
            // Keeps the status strip plus a 25-pixel band of the list visible.
            MinimumSize = new Size(60, _status.Height + 25);

            JvContextMenuStrip = new JvContextMenuImageView(this);
            // Menu item states are worked out afresh each time the menu opens.
            JvContextMenuStrip.Opening += (sender, e) => CalculateContextMenuStrip();
            list.ContextMenuStrip = JvContextMenuStrip;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (JvContextMenuStrip != null)
                {
                    JvContextMenuStrip.Dispose();
                    JvContextMenuStrip = null;
                }
                // Disposes the image list together with the control pictures it holds. The child
                // controls go with base.Dispose.
                _images.Dispose();
                Data = null;
                LibraryView = null;
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Showing the components

        /// <summary>
        /// SetComponents and UpdateProgressBar do nothing without a handle, so this must run before
        /// the first set is shown. It also applies the configured shortcut keys.
        /// </summary>
        internal void InitImageView()
        {
            if (!IsHandleCreated)
            {
                CreateHandle();
            }
            SetConfigParameters();
        }

        private void SetConfigParameters()
        {
            // Without a client state, the menu keeps its current shortcuts.
            var state = LibraryManager.ClientState;
            if (state == null || JvContextMenuStrip == null)
            {
                return;
            }
            JvContextMenuStrip.DeleteToolStripMenuItem.ShortcutKeys = state.DeleteKey.GetKeys();
            JvContextMenuStrip.ControlConfigToolStripMenuItem.ShortcutKeys = state.ControlConfigurationKey.GetKeys();
            JvContextMenuStrip.ViewSelectionToolStripMenuItem.ShortcutKeys = state.ViewSelectionKey.GetKeys();
            JvContextMenuStrip.CutToolStripMenuItem.ShortcutKeys = state.CutKey.GetKeys();
            JvContextMenuStrip.CopyToolStripMenuItem.ShortcutKeys = state.CopyKey.GetKeys();
            JvContextMenuStrip.PasteToolStripMenuItem.ShortcutKeys = state.PasteKey.GetKeys();
        }

        /// <summary>Shows the progress of an evaluation in percent; 0 hides the bar.</summary>
        internal void UpdateProgressBar(int percent)
        {
            if (!IsHandleCreated)
            {
                return;
            }
            // BeginInvoke posts the update without waiting, so a worker thread reporting progress
            // isn't held up.
            if (InvokeRequired)
            {
                BeginInvoke(new Action<int>(UpdateProgressBar), percent);
                return;
            }
            // Example with the default range of 0 to 100: 150 shows a full bar, while 0 or -5 hide
            // the bar and set its value to 0.
            _progressBar.Visible = percent > 0;
            _progressBar.Value = Math.Max(_progressBar.Minimum, Math.Min(_progressBar.Maximum, percent));
        }

        /// <summary>Shows the components of an evaluated keyword set.</summary>
        internal void SetComponents(ListViewData data)
        {
            if (!IsHandleCreated)
            {
                return;
            }
            if (InvokeRequired)
            {
                // Invoke waits, unlike the progress update, so the list is filled before the
                // calling thread goes on.
                Invoke(new Action<ListViewData>(SetComponents), data);
                return;
            }

            Data = data;
            // BeginUpdate stops redrawing while all the items are replaced. The finally block ends
            // it even if building an item throws.
            list.BeginUpdate();
            try
            {
                list.Items.Clear();
                // The up item always comes first and carries the parent folder as its tag.
                if (data.HasFolderUpItem)
                {
                    list.Items.Add(new ListViewItem("..", FolderUpKey) { Tag = data.FolderupItem, ToolTipText = data.FolderupItem.Path.GetFullPath() });
                }
                foreach (var component in data.ComponentList)
                {
                    list.Items.Add(CreateItem(component));
                }
            }
            finally
            {
                list.EndUpdate();
            }
            UpdateStatusText();
        }

        private ListViewItem CreateItem(Component component)
        {
            // The item's Name is the component id, the same key UpdateItem uses for the picture.
            var item = new ListViewItem(component.Name) { Tag = component, Name = component.Id.ToString() };
            UpdateItem(item, component);
            return item;
        }

        private void UpdateItem(ListViewItem item, Component component)
        {
            item.Text = component.Name;
            // The tooltip shows the full path, plus the description on a second line when there is
            // one.
            item.ToolTipText = string.IsNullOrEmpty(component.Description)
                ? component.Path.GetFullPath()
                : component.Path.GetFullPath() + Environment.NewLine + component.Description;

            var control = component as Control;
            // Anything that isn't a control shows the folder icon.
            if (control == null)
            {
                item.ImageKey = FolderKey;
                return;
            }

            var key = component.Id.ToString();
            // The old picture under this id is dropped first, so an updated control shows its new
            // picture and the list keeps at most one picture per component.
            if (_images.Images.ContainsKey(key))
            {
                _images.Images.RemoveByKey(key);
            }
            var picture = control.Picture;
            if (picture == null)
            {
                // Without a picture, the placeholder is shown. The old picture has already been
                // removed above.
                item.ImageKey = NoImageKey;
                return;
            }
            _images.Images.Add(key, picture);
            item.ImageKey = key;
        }

        private void UpdateStatusText()
        {
            // The up item isn't counted as a component. Example: 6 items including an up item give
            // "5 component(s)". When none are left, the default text returns.
            int count = list.Items.Count - (Data == null ? 0 : Data.FolderUpItemsCount);
            _statusLabel.Text = count > 0
                ? string.Format("{0} component(s), {1} selected", count, SelectedComponents.Count())
                : Resources.JvImageViewStatusDefaultText;
        }

        private ListViewItem FindItem(Component component)
        {
            // Matches through the component's Equals, called on the given component, rather than
            // by reference.
            return list.Items.Cast<ListViewItem>().FirstOrDefault(item => component.Equals(item.Tag));
        }

        /// <summary>True when the component belongs into the shown list.</summary>
        private bool IsShown(Component component)
        {
            if (Data == null || Data.Root == null || Data.KeywordSet == null)
            {
                return false;
            }
            // With no keywords, only the root's direct children belong. With keywords, any
            // descendant of the root that matches belongs.
            return Data.KeywordSet.Empty
                ? Data.Root.Equals(component.Parent)
                : component.IsDescendantOfComponent(Data.Root) && Data.KeywordSet.IsMatch(component);
        }

        internal void InsertComponent(Component component)
        {
            // IsShown also guarantees that Data is set, which the rest of the method relies on. A
            // component already listed is ignored.
            if (!IsShown(component) || FindItem(component) != null)
            {
                return;
            }
            // Rebuilds the sorted order of the shown components to find the new one's place.
            // Example: with an up item and A, C shown, inserting B sorts to A, B, C. Its index 1
            // plus 1 for the up item puts B right after A.
            var components = list.Items.Cast<ListViewItem>().Select(item => item.Tag).OfType<Component>()
                .Where(other => !other.Equals(Data.FolderupItem)).ToList();
            components.Add(component);
            components.Sort(Data.SortingOrder);
            list.Items.Insert(components.IndexOf(component) + Data.FolderUpItemsCount, CreateItem(component));
            UpdateStatusText();
        }

        internal void RemoveComponent(Component component)
        {
            var item = FindItem(component);
            if (item != null)
            {
                list.Items.Remove(item);
                UpdateStatusText();
            }
        }

        internal void UpdateComponent(Component component)
        {
            var item = FindItem(component);
            if (item == null)
            {
                // An unlisted component is inserted only if it now belongs. InsertComponent checks
                // that itself.
                InsertComponent(component);
            }
            else if (!IsShown(component))
            {
                // A listed component that no longer belongs is taken out.
                RemoveComponent(component);
            }
            else
            {
                UpdateItem(item, component);
            }
        }

        internal void RenameComponent(Component component)
        {
            // Removing and inserting again moves the item to the place where its new name sorts.
            RemoveComponent(component);
            InsertComponent(component);
        }

        private IEnumerable<Component> SelectedComponents
        {
            get
            {
                // The up item is left out, so menu commands, dragging and the selected count never
                // act on it. ToList fixes the selection at the time of the call.
                return list.SelectedItems.Cast<ListViewItem>()
                    .Where(item => Data == null || !ReferenceEquals(item.Tag, Data.FolderupItem))
                    .Select(item => item.Tag).OfType<Component>().ToList();
            }
        }

        #endregion

        #region List events

        private void ListItemActivate(object sender, EventArgs e)
        {
            if (list.SelectedItems.Count != 1)
            {
                return;
            }
            // Activating a folder, the up item included, opens it in the tree and in this view.
            // Activating a control opens its configuration.
            var composite = list.SelectedItems[0].Tag as Composite;
            if (composite != null)
            {
                LibraryView.Select(composite);
                LibraryManager.CreateImageViewSelection(composite);
                return;
            }
            var control = list.SelectedItems[0].Tag as Control;
            if (control != null)
            {
                LibraryManager.ShowControlConfiguration(control);
            }
        }

        private void ListBeforeLabelEdit(object sender, LabelEditEventArgs e)
        {
            var component = list.Items[e.Item].Tag as Component;
            // Libraries and the up item can't be renamed.
            if (component == null || component is Library || (Data != null && ReferenceEquals(component, Data.FolderupItem)))
            {
                e.CancelEdit = true;
                return;
            }
            // Menu shortcuts are switched off while a name is being typed. ListAfterLabelEdit
            // switches them on again.
            JvContextMenuStrip.DisableCmdKeys();
        }

        private void ListAfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            JvContextMenuStrip.EnableCmdKeys();
            var component = list.Items[e.Item].Tag as Component;
            // A blank, unchanged or invalid name cancels the edit, so the old text stays.
            // Otherwise the manager renames the component.
            if (component == null || string.IsNullOrWhiteSpace(e.Label) || e.Label.Equals(component.Name)
                || !ComponentNameHandler.IsValidComponentName(e.Label))
            {
                e.CancelEdit = true;
                return;
            }
            LibraryManager.ChangeComponentName(component, e.Label);
        }

        private void ListKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.F2 && list.SelectedItems.Count == 1)
            {
                list.SelectedItems[0].BeginEdit();
            }
            else if (e.KeyData == Keys.Back && Data != null && Data.HasFolderUpItem)
            {
                LibraryView.Select(Data.FolderupItem);
                LibraryManager.CreateImageViewSelection(Data.FolderupItem);
            }
        }

        private Composite DropTarget(DragEventArgs e)
        {
            // Over a folder item, the drop goes into that folder. Over a control or empty space,
            // it goes into the folder being shown.
            var item = list.GetItemAt(list.PointToClient(new Point(e.X, e.Y)).X, list.PointToClient(new Point(e.X, e.Y)).Y);
            var composite = item == null ? null : item.Tag as Composite;
            return composite ?? (Data == null ? null : Data.Root);
        }

        private void ListItemDrag(object sender, ItemDragEventArgs e)
        {
            // The whole selection is handed on, not only the item the drag started on.
            if (!LibraryManager.DnDHandler.HandleItemDrag(sender, e, SelectedComponents))
            {
                Trace.WriteLine("ImageView: Cannot handle ItemDragEvent!!");
            }
        }

        private void ListDragEnter(object sender, DragEventArgs e)
        {
            LibraryManager.DnDHandler.HandleDragEnter(sender, e);
        }

        private void ListDragOver(object sender, DragEventArgs e)
        {
            LibraryManager.DnDHandler.HandleDragOver(sender, e, DropTarget(e));
        }

        private void ListDragLeave(object sender, EventArgs e)
        {
            LibraryManager.DnDHandler.HandleDragLeave(sender, e);
        }

        private void ListDragDrop(object sender, DragEventArgs e)
        {
            if (!LibraryManager.DnDHandler.HandleDragDrop(sender, ref e, DropTarget(e)))
            {
                Trace.WriteLine("ImageView: Cannot handle DragDrop-Event!!");
            }
        }

        private void ListQueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            LibraryManager.DnDHandler.HandleQueryContinueDrag(sender, e);
        }

        #endregion

        #region Context menu

        private void CalculateContextMenuStrip()
        {
            var selected = SelectedComponents.ToList();
            JvContextMenuStrip.DeleteToolStripMenuItem.Enabled = selected.Count > 0;
            JvContextMenuStrip.CutToolStripMenuItem.Enabled = selected.Count > 0;
            JvContextMenuStrip.CopyToolStripMenuItem.Enabled = selected.Count > 0;
            // Control configuration needs exactly one selected item, and it must be a control.
            JvContextMenuStrip.ControlConfigToolStripMenuItem.Enabled = selected.Count == 1 && selected[0] is Control;
            JvContextMenuStrip.ViewSelectionToolStripMenuItem.Enabled = Data != null && Data.KeywordSet != null;
            // Paste needs a shown folder, since that is where pasted components go.
            JvContextMenuStrip.PasteToolStripMenuItem.Enabled = Data != null && Data.Root != null;
        }

        /// <summary>
        /// A shortcut of the list's menu acts on the list's selection while the list has the focus. A key typed into the
        /// name being renamed stays the box's: Mono hands a key on to any menu of the form whose shortcut it is.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            return !(FromHandle(msg.HWnd) is TextBoxBase)
                && (JvContextMenuStrip.PerformShortcut(keyData, CalculateContextMenuStrip) || base.ProcessCmdKey(ref msg, keyData));
        }

        internal void DeleteToolStripMenuItemClick(object sender, EventArgs e)
        {
            LibraryManager.Remove(SelectedComponents);
        }

        internal void ControlConfigToolStripMenuItemClick(object sender, EventArgs e)
        {
            var control = SelectedComponents.OfType<Control>().FirstOrDefault();
            if (control != null)
            {
                LibraryManager.ShowControlConfiguration(control);
            }
        }

        internal void ViewSelectionToolStripMenuItemClick(object sender, EventArgs e)
        {
            if (Data != null)
            {
                LibraryManager.ShowKeywordSet(Data, SelectedComponents.FirstOrDefault());
            }
        }

        internal void CutToolStripMenuItemClick(object sender, EventArgs e)
        {
            // The second argument tells a cut (true) from a copy (false).
            LibraryManager.ClipboardHandler.SetClipboardDataObject(SelectedComponents, true);
        }

        internal void CopyToolStripMenuItemClick(object sender, EventArgs e)
        {
            LibraryManager.ClipboardHandler.SetClipboardDataObject(SelectedComponents, false);
        }

        internal void PasteToolStripMenuItemClick(object sender, EventArgs e)
        {
            // Pasting always goes into the shown folder. Without one, nothing happens.
            if (Data == null || Data.Root == null)
            {
                return;
            }
            Component[] pasted;
            LibraryManager.ClipboardHandler.GetClipboardDataObject(Data.Root, out pasted);
        }

        #endregion
    }

    #endregion
}
