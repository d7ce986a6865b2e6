/*
 * Binds one alarm service file to this control. SetEventService installs an EventViewModel as the
 * tree's model, subscribes to file, project and object-pool events, and copies the file's service
 * settings into the Service Properties tab. Virtual tree cells cast each node's Tag to its item
 * type in ValueNeeded and ValuePushed handlers, and the tab inputs write straight into the file's
 * Service object. Menu actions, cut, copy, paste and drag and drop end in EventViewModel calls,
 * after GetLocalItemTags maps the nodes to local items. Handlers raised by the file or project
 * re-queue themselves on the UI thread and do nothing before the handle exists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using Solnolia.Common.Components.Conversion;
using Solnolia.Common.Components.Extensions;
using Solnolia.Common.Components.FileUtils.FileWatcher;

using Solnolia.Controls;
using Solnolia.Controls.GuiThread;
using Solnolia.Controls.Dialogs;
using Solnolia.Controls.TreeListView.Tree;

using Solnolia.Common.Components.Reflection;
using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses;
using Solnolia.JVDotNetApplications.ProjectMgr.GuiInvoker;
using Solnolia.Controls.TreeListView.Tree.NodeControls;

using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.AlarmService;
using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.Hardware;
using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.AlarmService.TreeNodeItems;

using Solnolia.JetComponentFactory.Managed;

using Solnolia.JetUserManagementDotNet;
using Solnolia.JVDotNetApplications.ProjectMgr.Base;

using System.Diagnostics;
using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.AlarmService.Dialogs;
using Solnolia.JVDotNetApplications.Dialogs.SelectParameterDialog;

namespace Solnolia.JVDotNetApplications.AlarmService.View_Classes
{
   [ComVisible(false)]
   public partial class EventView
   {
      /// <summary>
      /// KeyState bit that DragEventArgs sets while Ctrl is held. TreeListViewEventViewDragOver
      /// tests it to choose Copy over Move. Example: left button plus Ctrl gives KeyState 9, and 9
      /// &amp; 8 == 8, so the effect is Copy.
      /// </summary>
      private const int DND_CONTROL_KEY_DOWN = 8;
      /// <summary>
      /// KeyState bit for the left mouse button. When QueryContinueDrag finds this bit cleared, the
      /// drag ends with a drop.
      /// </summary>
      private const int DND_LEFT_MOUSEBUTTON_DOWN = 1;

      /// <summary>
      /// Makes Dispose run its unhooking only once. Later calls skip everything, including
      /// base.Dispose.
      /// </summary>
      private bool _disposed;
      /// <summary>
      /// The file currently shown. It is set by the connector constructor and by SetEventService,
      /// and cleared by ClearMembers. Every service-tab handler returns early while it is null.
      /// </summary>
      private AlarmServiceFile _eventService;
      private readonly ASProjectMgrConnector _projectMgrConnector;
      /// <summary>
      /// Level list from the project's user management. It stays null until
      /// ProjectUserManagementAfterItemChanged finds one, and NodeComboBoxUserLevelValueNeeded
      /// shows nothing while it is null.
      /// </summary>
      private IJetLevelList _userLeveList;

      private readonly System.Threading.ManualResetEvent _viewInitialized = new System.Threading.ManualResetEvent(false);

      /// <summary>
      /// True when the nodes in _nodesToPaste came from Cut. Paste then hands the original items to
      /// the model instead of clones. Copy sets it back to false.
      /// </summary>
      private bool _lastNodesCutted;
      /// <summary>
      /// Nodes captured by Cut or Copy. The nodes themselves are stored, not their items, so paste
      /// reads each Tag at paste time.
      /// </summary>
      private List<TreeNodeAdv> _nodesToPaste;

      /// <summary>
      /// Drives hover-to-expand during a drag. HandleExpandingNodeTimer starts it, its Tick only
      /// raises _dndExpandingNodeTimerElapsed, and the expansion itself happens on the next
      /// DragOver.
      /// </summary>
      private readonly Timer _dndExpandNodeTimer;
      private bool _dndExpandingNodeTimerElapsed;
      /// <summary>
      /// The node whose expand glyph the timer is currently measuring. It is reset to null once
      /// that node has been expanded.
      /// </summary>
      private TreeNodeAdv _lastDndDropNode;

      internal EventView()
      {
         // InitializeComponent must run first, because InitializeEventViewTapPage configures the
         // node controls it creates.
         InitializeComponent();
         InitializeEventViewTapPage();
         _dndExpandNodeTimer = new Timer();
         _dndExpandNodeTimer.Tick += DndExpandNodeTimerTick;
         // Interval in milliseconds: the pointer must rest over a node's expand glyph for 2000 ms,
         // and the node then expands at the next DragOver.
         _dndExpandNodeTimer.Interval = 2000;
         
         // The designer leaves these delegates null. All three color columns share one color
         // lookup and one text lookup.
         nodeEventActiveColor.RetrieveColor = GetItemColor;
         nodeEventActiveColor.RetrieveText = GetItemText;
         nodeEventInactiveColor.RetrieveColor = GetItemColor;
         nodeEventInactiveColor.RetrieveText = GetItemText;
         nodeEventAckColor.RetrieveColor = GetItemColor;
         nodeEventAckColor.RetrieveText = GetItemText;
      }

      /// <summary>
      /// Returns the fill style's color, or the tree's background color for any other value
      /// including null, so unset color cells blend into the row.
      /// </summary>
      private Color GetItemColor(object obj)
      {
         FillStyleItem item = obj as FillStyleItem;
         if (item != null)
         {
            return item.Color;
         }
         return treeListViewEventView.BackColor;
      }

      /// <summary>
      /// Text shown on a color button: the pool item's Name, or an empty string for null or any
      /// other object.
      /// </summary>
      private static string GetItemText(object obj)
      {
         ObjectPoolItem item = obj as ObjectPoolItem;
         if (item != null)
         {
            return item.Name;
         }
         return string.Empty;
      }

      /// <summary>
      /// Chains to the parameterless constructor so the designer layout exists before events are
      /// hooked. Both subscriptions made here are removed again in Dispose.
      /// </summary>
      internal EventView(ASProjectMgrConnector projectMgrConnector, AlarmCreatorLoader alarmCreatorLoader)
         : this()
      {
         AlarmCreatorLoader = alarmCreatorLoader;
         if(AlarmCreatorLoader != null)
         {
            alarmCreatorLoader.WindowDocking += AlarmCreatorLoaderWindowDocking;
            alarmCreatorLoader.WindowFloating += AlarmCreatorLoaderWindowFloating;
         }
         _projectMgrConnector = projectMgrConnector;
         if (_projectMgrConnector != null)
         {
            projectMgrConnector.ItemDisposed += WorkspaceDisposed;
            // Only the file reference is taken here. The model and the event subscriptions are set
            // up later by SetEventService.
            _eventService = _projectMgrConnector.ActiveAlarmServiceFile;
         }
      }

      private void WorkspaceDisposed(BaseItemGuiInvoker obj)
      {
         // When the connector reports a disposed item, every child control is hidden. The tree's
         // model and the file reference are left as they are.
         HideControl();
      }

      private void InitializeEventViewTapPage()
      {
         // The comparer drop-down lists the enum names. NodeComboBoxTriggerComparerValuePushed
         // turns a pushed choice back into a TriggerComparerType.
         nodeComboBoxTriggerComparer.DropDownItems = Enum.GetNames(typeof(TriggerComparerType));
         nodeComboBoxTriggerComparer.DefaultObj = TriggerComparerType.Equals;

         // Define the valid dialog modes
         nodeComboBoxDialogMode.DropDownItems = new[]
            {
               AlarmServiceConstantValues.DialogMode.No.ToDescription(),
               AlarmServiceConstantValues.DialogMode.Modal.ToDescription(),
               AlarmServiceConstantValues.DialogMode.NotModal.ToDescription()
            };
         
         // DefaultObj values are what the combo controls fall back to when a node has no value of
         // its own.
         nodeComboBoxDialogMode.DefaultObj = AlarmServiceConstantValues.DialogMode.Modal;
         
         nodeComboBoxPriority.DefaultObj = Priority.EmptyPriority;
         
         nodeComboBoxControllerList.DefaultObj = "No Hardware selected";
         
         // Use the same tool tip class for all columns
         treeListViewEventView.DefaultToolTipProvider = new EventViewItemToolTipPrivider();
         // Enable the sharing of the hardreadout list across different hardware items
         treeListViewEventView.RootNodeTagCreation += TreeListViewEventViewRootNodeTagCreation;

         // Handle special priority editing (Editlistdialog) and list restoration
         nodeComboBoxPriority.EditorShowing += NodeComboBoxPriorityEditorShowing;
         // EditObjectList opens the priority configuration dialog from the combo's "Edit list ..."
         // entry.
         nodeComboBoxPriority.EditObjectList += NodeComboBoxPriorityEditObjectList;
         // Alt plus left click on a name cell starts renaming; see NodeTextBoxNameAfterMouseDown.
         nodeTextBoxName.AfterMouseDown += NodeTextBoxNameAfterMouseDown;

         // The ack user level combo is virtual. Its value is read and written through these
         // handlers rather than through a bound property, and it is shown on event rows only.
         nodeComboBoxAckUserLevel.IsVisibleValueNeeded += NodeComboBoxUserLevelIsVisibleValueNeeded;
         nodeComboBoxAckUserLevel.ValueNeeded += NodeComboBoxUserLevelValueNeeded;
         nodeComboBoxAckUserLevel.ValuePushed += NodeComboBoxUserLevelValuePushed;

         // Comparer and autoreset
         nodeComboBoxTriggerComparer.ValueNeeded += NodeComboBoxTriggerComparerValueNeeded;
         nodeComboBoxTriggerComparer.ValuePushed += NodeComboBoxTriggerComparerValuePushed;
         // The "Case sensitive" column reads and writes CaseSensitiveComparing on the trigger's
         // comparer.
         nodeCheckBoxTriggerCompareNoCase.ValueNeeded += NodeCheckBoxTriggerCompareNoCaseValueNeeded;
         nodeCheckBoxTriggerCompareNoCase.ValuePushed += NodeCheckBoxTriggerCompareNoCaseValuePushed;
         nodeCheckBoxTriggerAutoReset.ValueNeeded += NodeCheckBoxTriggerAutoResetValueNeeded;
         nodeCheckBoxTriggerAutoReset.ValuePushed += NodeCheckBoxTriggerAutoResetValuePushed;
      }

      protected override void Dispose(bool disposing)
      {
         if (!_disposed)
         {
            _disposed = true;
            // Pairs with the AttachControl call in OnLoad.
            ControlEventObserver.DetachControl(this);

            // ClearMembers runs before the loader and menu cleanup. This way the tree drops its
            // model and the file events are unhooked while _eventService still names the file they
            // were attached to.
            ClearMembers();

            if (_projectMgrConnector != null)
            {
               _projectMgrConnector.ItemDisposed -= WorkspaceDisposed;
            }

            if (this.AlarmCreatorLoader != null)
            {
               this.AlarmCreatorLoader.WindowDocking -= AlarmCreatorLoaderWindowDocking;
               this.AlarmCreatorLoader.WindowFloating -= AlarmCreatorLoaderWindowFloating;
               this.AlarmCreatorLoader = null;
            }

            // TreeContextMenu is built in OnLoad and TreeContextMenuStrip is taken from the tree
            // there. Both are disposed here and set to null.
            if (TreeContextMenu != null)
            {
               TreeContextMenu.Dispose();
               TreeContextMenu = null;
            }

            if (TreeContextMenuStrip != null)
            {
               TreeContextMenuStrip.Dispose();
               TreeContextMenuStrip = null;
            }

            // base.Dispose is called for both values of disposing, after all the unhooking above.
            if (disposing && (components != null))
            {
               components.Dispose();
            }
            base.Dispose(disposing);
         }
      }

      private void ClearMembers()
      {
         // The drop-down lists are released first. NodeComboBoxPriorityEditorShowing and
         // SetEventService fill the priority and controller lists again.
         nodeComboBoxPriority.DropDownItems = null;
         nodeComboBoxControllerList.DropDownItems = null;

         if (TreeListView != null)
         {
            // Detaches the model from the tree. The Model property is nulled separately below,
            // because several handlers test it.
            TreeListView.Model = null;
         }
         // Must run before _eventService is nulled, since it unhooks from the object stored in
         // that field.
         DetachFromEventServiceEvents();
         _eventService = null;

         Model = null;

         _userLeveList = null;

         if (_viewInitialized != null)
         {
            _viewInitialized.Reset();
         }
      }

      /// <summary>
      /// Classic menu used while the window floats. SetContextMenuVisibility rebuilds its items
      /// from TreeContextMenuStrip, and TreeContextMenuClicked routes its clicks back to the strip.
      /// </summary>
      private ContextMenu TreeContextMenu { get; set; }

      /// <summary>
      /// The designer's strip, captured in OnLoad and used while the window is docked.
      /// </summary>
      internal ContextMenuStrip TreeContextMenuStrip { get; private set; }

      private AlarmCreatorLoader AlarmCreatorLoader
      {
         get; 
         set;
      }
      
      /// <summary>
      /// The loader's floating and docking notifications swap which kind of menu the tree shows.
      /// Both rely on OnLoad having captured the menus; before that, both properties are null.
      /// </summary>
      private void AlarmCreatorLoaderWindowFloating()
      {
         TreeListView.ContextMenu = TreeContextMenu;
         TreeListView.ContextMenuStrip = null;
      }

      private void AlarmCreatorLoaderWindowDocking()
      {
         TreeListView.ContextMenu = null;
         TreeListView.ContextMenuStrip = TreeContextMenuStrip;
      }

      /// <summary>
      /// Lets the model decide which strip items apply to the node, or to no node when null. It
      /// then copies the result into the classic menu, so both menus offer the same items.
      /// </summary>
      private void SetContextMenuVisibility(TreeNodeAdv node)
      {
         // Casts the tree's model rather than using Model, so it does nothing while the tree holds
         // no EventViewModel.
         EventViewModel model = treeListViewEventView.Model as EventViewModel;
         if (model == null)
         {
            return;
         }

         if (node == null)
         {
            model.SetContextMenuVisibility(null);
         }
         else
         {
            model.SetContextMenuVisibility(node.Tag as TreeBaseItem);
         }

         ContextMenuHelper.UpdateContextMenuFromStrip(TreeContextMenu, TreeContextMenuStrip, TreeContextMenuClicked,null);
      }

      /// <summary>
      /// Click handler for the classic menu copies. Each item is matched to its strip counterpart
      /// by display text, and PerformClick runs the strip handler. Each strip item must therefore
      /// keep a distinct Text, and the comparison is case-sensitive.
      /// </summary>
      private void TreeContextMenuClicked(object sender, EventArgs args)
      {
         MenuItem menuItem = sender as MenuItem;
         if (menuItem == null)
         {
            return;
         }
         // Separators and entries without text are ignored.
         if (string.IsNullOrWhiteSpace(menuItem.Text))
         {
            return;
         }

         if (menuItem.Text.Equals(ToolStripMenuItemAddCategory.Text))
         {
            ToolStripMenuItemAddCategory.PerformClick();
            return;
         }
         if (menuItem.Text.Equals(ToolStripMenuItemAddDirectory.Text))
         {
            ToolStripMenuItemAddDirectory.PerformClick();
            return;
         }
         if (menuItem.Text.Equals(ToolStripMenuItemAddEvent.Text))
         {
            ToolStripMenuItemAddEvent.PerformClick();
            return;
         }
         if (menuItem.Text.Equals(ToolStripMenuItemAddTrigger.Text))
         {
            ToolStripMenuItemAddTrigger.PerformClick();
            return;
         }
         if (menuItem.Text.Equals(ToolStripMenuItemEditDescription.Text))
         {
            ToolStripMenuItemEditDescription.PerformClick();
            return;
         }
         if (menuItem.Text.Equals(ToolStripMenuItemCut.Text))
         {
            ToolStripMenuItemCut.PerformClick();
            return;
         }
         if (menuItem.Text.Equals(ToolStripMenuItemCopy.Text))
         {
            ToolStripMenuItemCopy.PerformClick();
            return;
         }
         if (menuItem.Text.Equals(ToolStripMenuItemPaste.Text))
         {
            ToolStripMenuItemPaste.PerformClick();
            return;
         }
         if (menuItem.Text.Equals(ToolStripMenuItemRemove.Text))
         {
            ToolStripMenuItemRemove.PerformClick();
            return;
         }
         if (menuItem.Text.Equals(ToolStripMenuItemTraceEventTree.Text))
         {
            ToolStripMenuItemTraceEventTree.PerformClick();
            return;
         }
         if (menuItem.Text.Equals(ToolStripMenuItemTraceFileSystemWatcher.Text))
         {
            ToolStripMenuItemTraceFileSystemWatcher.PerformClick();
            return;
         }
      }

      private TreeItemIcons IconHandler
      {
         get; 
         set;
      }

      protected override void OnLoad(EventArgs e)
      {
         base.OnLoad(e);

         // Created on each load with the control's background color. NodeIconValueNeeded uses it
         // for every row icon.
         IconHandler = new TreeItemIcons
                              {
                                 BackColor = this.BackColor
                              };

         // Keeps the designer-assigned strip so AlarmCreatorLoaderWindowDocking can put it back
         // after a floating phase.
         TreeContextMenuStrip = TreeListView.ContextMenuStrip;
         TreeContextMenu = new ContextMenu();
         
         // Set the color dialogs of the event view
         nodeEventActiveColor.ButtonPressed += NodeEventColorButtonPressed;
         nodeEventAckColor.ButtonPressed += NodeEventColorButtonPressed;
         nodeEventInactiveColor.ButtonPressed += NodeEventColorButtonPressed;
         ControlEventObserver.AttachControl(this);

         // The tabs stay hidden until SetEventService shows them for a file.
         HideControl();
      }

      private void HideControl()
      {
         // Hides only the direct children (the tab control); the user control itself stays
         // visible.
         Controls.OfType<Control>().Execute(ctrl => ctrl.Hide());
      }

      private void ShowControl()
      {
         Controls.OfType<Control>().Execute(ctrl => ctrl.Show());
      }

      /// <summary>
      /// Shared by the three color columns. The dialog lists all fill styles in the project's
      /// object pool and preselects the cell's current value. Only on OK is the chosen item written
      /// to e.NewValue; otherwise the cell keeps its value.
      /// </summary>
      private void NodeEventColorButtonPressed(object sender, ButtonEventArgs e)
      {
         SelectFromList<FillStyleItem> dlg = new SelectFromList<FillStyleItem>
                                                   {
                                                      ColumnNames = new[] { "ObjectID", "Name", "Color" },
                                                      Items = Model.AlarmFile.Project.ObjectPool.GetAllFillStyles().Cast<FillStyleItem>(),
                                                      RetrieveColumnData = item => new object[]
                                                                                      {
                                                                                         item.ObjectId,
                                                                                         item.Name,
                                                                                         item.Color
                                                                                      },
                                                      SelectedItem = e.OldValue as FillStyleItem
                                                   };
         DialogResult result = dlg.ShowDialog();
         if (result == DialogResult.OK)
         {
            e.NewValue = dlg.SelectedItem;
         }
         dlg.Dispose();
      }

      private EventViewModel Model { get; set; }
      internal TreeViewAdv TreeListView
      {
         get
         {
            return treeListViewEventView;
         }
      }

      /// <summary>
      /// Asks the model to show only the columns that apply to the node's item. A null node hands
      /// the model no item.
      /// </summary>
      private void SetColumnsVisibility(TreeNodeAdv node)
      {
         if (Model == null)
         {
            return;
         }

         if (node == null)
         {
            Model.SetColumnVisibility(null);
            return;
         }

         Model.SetColumnVisibility(node.Tag as TreeBaseItem);
      }

      /// <summary>
      /// From the selected nodes, keeps those for which the type's priority is greater than the
      /// node item's priority; see GetSelectedNodesWithPrio.
      /// </summary>
      private List<TreeNodeAdv> GetSelectedNodesWithPrioGreaterThen<TItemType>()
      {
         return GetSelectedNodesWithPrio<TItemType>(true, false);
      }

      /// <summary>
      /// From the selected nodes, keeps those whose item priority equals the type's priority.
      /// </summary>
      private List<TreeNodeAdv> GetSelectedNodesWithPrioEqualsTo<TItemType>()
      {
         return GetSelectedNodesWithPrio<TItemType>(null, true);
      }

      /// <summary>
      /// Maps the flags to a comparer. If greater is null, equals picks == or !=. If greater is
      /// true, it gives &gt;= or &gt;; if false, it gives &lt;= or &lt;.
      /// </summary>
      private static Func<int, int, bool> GetPrioEvaluator(bool? greater, bool equals)
      {
         if (greater == null)
         {
            if (equals)
            {
               return PrioEquals;
            }
            return PrioNotEquals;
         }

         if(greater.Value)
         {
            if (equals)
            {
               return PrioGreaterEquals;
            }
            return PrioGreater;
         }

         if (equals)
         {
            return PrioSmallerEquals;
         }
         return PrioSmaller;
      }

      private static bool PrioEquals(int firstPrio, int secondPrio)
      {
         return (firstPrio == secondPrio);
      }

      private static bool PrioNotEquals(int firstPrio, int secondPrio)
      {
         return (firstPrio != secondPrio);
      }

      private static bool PrioGreater(int firstPrio, int secondPrio)
      {
         return (firstPrio > secondPrio);
      }

      private static bool PrioSmaller(int firstPrio, int secondPrio)
      {
         return (firstPrio < secondPrio);
      }

      private static bool PrioGreaterEquals(int firstPrio, int secondPrio)
      {
         return (firstPrio >= secondPrio);
      }

      private static bool PrioSmallerEquals(int firstPrio, int secondPrio)
      {
         return (firstPrio <= secondPrio);
      }

      /// <summary>
      /// Returns null when nothing is selected or the type has a negative priority; otherwise a
      /// list, possibly empty. The evaluator gets the type priority first. With greater true and
      /// equals false, a type priority of 3 keeps a node whose item priority is 2 (3 &gt; 2) and
      /// drops one at 3. Nodes whose Tag is not a TreeBaseItem are always dropped.
      /// </summary>
      private List<TreeNodeAdv> GetSelectedNodesWithPrio<TItemType>(bool? greater, bool equals)
      {
         ReadOnlyCollection<TreeNodeAdv> nodes = TreeListView.SelectedNodes;
         if ((nodes == null) || (nodes.Count < 1))
         {
            return null;
         }

         List<TreeNodeAdv> tmpNodes =
             new List<TreeNodeAdv>(nodes.Count);
         
         int selectedTypePrio = TreeBaseItem.GetPrioFromType(typeof(TItemType));
         if (selectedTypePrio < 0)
         {
            return null;
         }

         var evaluator = GetPrioEvaluator(greater, equals);
         if(evaluator == null)
         {
            return null;
         }

         // The kept nodes stay in selection order.
         tmpNodes.AddRange(from node in nodes let item = node.Tag as TreeBaseItem where item != null where evaluator(selectedTypePrio, item.ItemPriority) select node);
         return tmpNodes;
      }

      /// <summary>
      /// Marks the file as changed after paste, drop and priority-list edits. Does nothing when no
      /// file is set.
      /// </summary>
      private void SetAlarmServiceFileModified()
      {
         if (_eventService != null)
         {
            _eventService.Modified = true;
         }
      }
      /// <summary>
      /// Switches the view to another file, or clears and hides it when given null. A model passed
      /// in is reused; otherwise a new one is built on the file.
      /// </summary>
      internal void SetEventService(AlarmServiceFile eventService, EventViewModel model)
      {

         // Control is not loaded right now
         // Exit successfully
         if (!IsHandleCreated)
         {
            // Before the handle exists the call is dropped, not deferred, so the caller must call
            // again once the control is shown.
            return;
         }

         // control is loaded right now
         // Only the creator thread is allowed to modify
         // Synchronize to Creator thread
         if (InvokeRequired)
         {
            // Re-queues the same call on the UI thread. BeginInvoke returns at once, so the switch
            // happens after this method has returned.
            BeginInvoke(new Action<AlarmServiceFile, EventViewModel>(SetEventService), eventService, model);
            return;
         }

         try
         {
            if (eventService == null)
            {
               // A null file clears the model, the events and the level list, and hides the tabs.
               ClearMembers();
               HideControl();
               return;
            }


            if (_eventService != null)
            {
               // Unhooks the old file first, so calling this twice never leaves two subscriptions
               // on one file.
               DetachFromEventServiceEvents();
            }
            ShowControl();

            _eventService = eventService;
            if (_eventService.WaitForInitialization() == false)
            {
               // If the wait fails, the method stops here. _eventService already refers to the new
               // file, but no model is installed and no events are attached to it.
               return;
            }

            
            // Loads the hardware names offered in the Controller column. ProjectAfterChildUpdated
            // reloads them when the project's hardware list changes.
            nodeComboBoxControllerList.DropDownItems = _eventService.GetHardwareNameList();

            Model = model ?? new EventViewModel(this, _eventService);
            treeListViewEventView.Model = Model;

            // Attached after the model is set; the load handler reloads the tree through that
            // model.
            AttachToEventServiceEvents();
            if ((_eventService.Project.UserManagement != null) &&
                (_eventService.Project.UserManagement.IsInitialized(0) != false))
            {
               // Loads the level list at once when user management is already initialized, since
               // AfterItemChanged would only arrive with the next change.
               ProjectUserManagementAfterItemChanged(_eventService.Project.UserManagement);
            }

            UpdateServiceView();


            // Column and menu visibility follow whichever node is still selected, or the no-node
            // state.
            SetColumnsVisibility(treeListViewEventView.SelectedNode);
            SetContextMenuVisibility(treeListViewEventView.SelectedNode);
         }
         catch (Exception ex)
         {
            // Errors are only traced, so the view may be left partly switched.
            Trace.WriteLine(ex.ToString());
         }
      }

      /// <summary>
      /// Repaints every row when a pool item is disposed, because the color and macro cells show
      /// pool items looked up at paint time. Same handshake as SetEventService: without a handle
      /// nothing happens, and calls from other threads are re-queued.
      /// </summary>
      private void ObjectPoolItemDisposed(ObjectPoolItem obj)
      {
         if (!this.IsHandleCreated)
         {
            return;
         }

         if (InvokeRequired)
         {
            BeginInvoke(new Action<ObjectPoolItem>(ObjectPoolItemDisposed), obj);
            return;
         }

         treeListViewEventView.Invalidate(true);
      }
      
      /// <summary>
      /// Repaints every row when a pool item changes, using the same handshake as above.
      /// </summary>
      private void ObjectPoolItemChanged(ObjectPoolItem obj)
      {
         if (!this.IsHandleCreated)
         {
            return;
         }

         if (InvokeRequired)
         {
            BeginInvoke(new Action<ObjectPoolItem>(ObjectPoolItemChanged), obj);
            return;
         }
         treeListViewEventView.Invalidate(true);
      }
      
      /// <summary>
      /// Subscribes to the file, then to its project's user management, child updates and object
      /// pool. DetachFromEventServiceEvents removes exactly these, so the two methods must change
      /// together.
      /// </summary>
      private void AttachToEventServiceEvents()
      {
         if (_eventService == null)
         {
            return;
         }

         _eventService.AfterItemLoaded += ActiveAlarmServiceFileAfterItemLoaded;
         _eventService.BeforeSave += EventServiceBeforeSave;

         // Without a project, only the file-level handlers are attached.
         if (_eventService.Project == null)
         {
            return;
         }

         if (_eventService.Project.UserManagement != null)
         {
            _eventService.Project.UserManagement.AfterItemChanged += ProjectUserManagementAfterItemChanged;
         }

         _eventService.Project.AfterChildUpdated += ProjectAfterChildUpdated;
         _eventService.Project.ObjectPool.ItemChanged += ObjectPoolItemChanged;
         _eventService.Project.ObjectPool.ItemDisposed += ObjectPoolItemDisposed;
      }

      /// <summary>
      /// Mirror of AttachToEventServiceEvents. It must run while _eventService is still the
      /// attached file, which is why callers run it before replacing or nulling the field.
      /// </summary>
      private void DetachFromEventServiceEvents()
      {
         if (_eventService == null)
         {
            return;
         }

         _eventService.AfterItemLoaded -= ActiveAlarmServiceFileAfterItemLoaded;
         _eventService.BeforeSave -= EventServiceBeforeSave;

         if (_eventService.Project == null)
         {
            return;
         }

         if (_eventService.Project.UserManagement != null)
         {
            _eventService.Project.UserManagement.AfterItemChanged -= ProjectUserManagementAfterItemChanged;
         }

         _eventService.Project.AfterChildUpdated -= ProjectAfterChildUpdated;
         if (_eventService.Project.ObjectPool != null)
         {
            _eventService.Project.ObjectPool.ItemChanged -= ObjectPoolItemChanged;
            _eventService.Project.ObjectPool.ItemDisposed -= ObjectPoolItemDisposed;
         }
      }

      /// <summary>
      /// Reloads the whole tree from the model once the file has finished loading.
      /// </summary>
      private void ActiveAlarmServiceFileAfterItemLoaded(BaseItem obj)
      {
         // control is not loaded right now
         // exit successfully
         if (!IsHandleCreated)
         {
            return;
         }

         // control is loaded
         // now synchronize with creator thread
         if (InvokeRequired)
         {
            BeginInvoke(new Action<BaseItem>(ActiveAlarmServiceFileAfterItemLoaded), obj);
            return;
         }
         treeListViewEventView.ReloadTree();
      }

      /// <summary>
      /// Copies the Service Properties tab into the file's Service before it is saved. Off the UI
      /// thread, the copy is queued with BeginInvoke, which does not wait for it.
      /// </summary>
      private void EventServiceBeforeSave(BaseItem baseItem)
      {
         // Control is not loaded right now
         // Exit successfully
         if (!IsHandleCreated)
         {
            return;
         }
         // control is loaded right now
         // Only the creator thread is allowed to modify
         // Syncronisize to Creator thread
         if (InvokeRequired)
         {
            BeginInvoke(new Action<BaseItem>(EventServiceBeforeSave), baseItem);
            return;
         }

         GetValuesFromServiceView();
      }

      /// <summary>
      /// Installs the project's level list as the ack-user-level choices. Without a usable
      /// JetUserManagement, only the field is cleared, so NodeComboBoxUserLevelValueNeeded shows no
      /// level; the combo's list is left unchanged.
      /// </summary>
      private void ProjectUserManagementAfterItemChanged(BaseItem obj)
      {
         // control is not loaded right now
         // exit successfully
         if (!IsHandleCreated)
         {
            return;
         }

         // control is loaded
         // now synchronize with creator thread
         if (InvokeRequired)
         {
            BeginInvoke(new Action<BaseItem>(ProjectUserManagementAfterItemChanged), obj);
            return;
         }

         UserManagement userManagement = obj as UserManagement;
         if ((userManagement == null) ||
             (userManagement.JetUserManagement == null))
         {
            _userLeveList = null;
            return;
         }

         _userLeveList = userManagement.JetUserManagement.JetLevelList;
         nodeComboBoxAckUserLevel.DropDownItems = _userLeveList.LevelList;
      }

      /// <summary>
      /// Runs for each updated project child. User management reloads the level list, and a
      /// hardware list reloads the Controller choices; other item types are ignored.
      /// </summary>
      private void ProjectAfterChildUpdated(object sender, BaseItemEventArgs e)
      {
         // no instance to compare
         if (e == null)
         {
            return;
         }

         // control is not loaded right now
         // exit successfully
         if (!IsHandleCreated)
         {
            return;
         }

         // control is loaded
         // now synchronize with creator thread
         if (InvokeRequired)
         {
            BeginInvoke(new EventHandler<BaseItemEventArgs>(ProjectAfterChildUpdated), sender, e);
            return;
         }


         // usermanagement has changed
         if (e.Item is UserManagement)
         {
            ProjectUserManagementAfterItemChanged(e.Item);
         }

         // hardwaretemplatenames has changed
         if(e.Item is HardwareList)
         {
            nodeComboBoxControllerList.DropDownItems = _eventService.GetHardwareNameList();
         }
      }

      /// <summary>
      /// Fills the Service Properties tab from the file. Each checkbox assignment is followed by an
      /// explicit call of its handler, because CheckedChanged does not fire when the value is
      /// unchanged. That handler is what enables or disables the matching input, and it also writes
      /// the value straight back into Service.
      /// </summary>
      private void UpdateServiceView()
      {
         if (_eventService == null)
         {
            return;
         }

         // ALARM LIST
         checkBoxFixedInternalBuffer.Checked = _eventService.Service.UseFixedInternalBufferSize;
         // Setting Value also fires the ValueChanged handler, which stores the same number back. A
         // stored value outside the control's Minimum..Maximum makes NumericUpDown throw
         // ArgumentOutOfRangeException, which SetEventService catches and traces.
         numericUpDownInternalBufferSize.Value = _eventService.Service.FixedInternalBufferSize;
         CheckBoxFixedInternalBufferCheckedChanged(null, null);


         // LOG FILE
         checkBoxLogEvents.Checked = _eventService.Service.LogEvents;
         // The path box is filled before the handler below enables or disables it together with
         // the log columns button.
         textBoxEventFilePath.Text = _eventService.Service.EventLoggingFilePath;
         CheckBoxLogEventsCheckedChanged(null,null);
         checkBoxUseWriteBuffer.Checked = _eventService.Service.UseWriteBufferSize;
         numericUpDownWriteBufferSize.Value = _eventService.Service.WriteBufferSize;

         CheckBoxUseWriteBufferCheckedChanged(null, null);
         checkBoxTimeInterval.Checked = _eventService.Service.UseTimeInterval;
         numericUpDownTimeInterval.Value = _eventService.Service.TimeInterval;

         CheckBoxTimeIntervalCheckedChanged(null, null);
         checkBoxMaxFilesize.Checked = _eventService.Service.UseMaxFileSize;
         numericUpDownMaxFileSize.Value = _eventService.Service.MaxFileSize;

         CheckBoxMaxFilesizeCheckedChanged(null, null);
         // Its enabled state was set by CheckBoxMaxFilesizeCheckedChanged above.
         checkBoxAllowMultipleFiles.Checked = _eventService.Service.AllowMultipleLogFiles;
      }

      /// <summary>
      /// Counterpart of UpdateServiceView: copies every service input back into the file and is
      /// called before each save.
      /// </summary>
      private void GetValuesFromServiceView()
      {
         if (_eventService == null)
         {
            return;
         }

         // ALARM LIST
         _eventService.Service.UseFixedInternalBufferSize = checkBoxFixedInternalBuffer.Checked;
         // NumericUpDown values are decimal and are converted to the unsigned properties with
         // Convert.ToUInt32.
         _eventService.Service.FixedInternalBufferSize = Convert.ToUInt32(numericUpDownInternalBufferSize.Value);

         // LOG FILE
         _eventService.Service.LogEvents = checkBoxLogEvents.Checked;
         _eventService.Service.EventLoggingFilePath = textBoxEventFilePath.Text;
         _eventService.Service.UseMaxFileSize = checkBoxMaxFilesize.Checked;
         _eventService.Service.MaxFileSize = Convert.ToUInt32(numericUpDownMaxFileSize.Value);
         _eventService.Service.UseWriteBufferSize = checkBoxUseWriteBuffer.Checked;
         _eventService.Service.WriteBufferSize = Convert.ToUInt32(numericUpDownWriteBufferSize.Value);
         _eventService.Service.AllowMultipleLogFiles = checkBoxAllowMultipleFiles.Checked;
         _eventService.Service.UseTimeInterval = checkBoxTimeInterval.Checked;
         _eventService.Service.TimeInterval = Convert.ToUInt32(numericUpDownTimeInterval.Value);
      }


      /// <summary>
      /// Macro list for the three macro columns, taken from the project's object pool. Any missing
      /// link in the chain from model to file, project and pool returns null.
      /// </summary>
      private IEnumerable<ObjectPoolItem> CollectMacros()
      {
         if (Model == null)
         {
            return null;
         }
         if (Model.AlarmFile == null)
         {
            return null;
         }
         if (Model.AlarmFile.Project == null)
         {
            return null;
         }

         ObjectPool objectPool = Model.AlarmFile.Project.ObjectPool;
         return objectPool == null ? null : objectPool.GetAllMacros();
      }

      /// <summary>
      /// Debug entry that traces the alarm tree of the current file.
      /// </summary>
      private void TraceEventTreeToolStripMenuItemClick(object sender, EventArgs e)
      {
         if (_eventService != null)
         {
            _eventService.TraceAlarmFile();
         }
      }

      /// <summary>
      /// Debug entry that traces the process-wide file watcher list.
      /// </summary>
      private void ToolStripMenuItemTraceFileSystemWatcher_Click(object sender, EventArgs e)
      {
         FileSystemWatcherHandler.TraceFileWatcherListFromSingleton();
      }


      /// <summary>
      /// Cut is Copy plus the flag. Nothing is removed until paste, when the original items are
      /// handed over instead of clones.
      /// </summary>
      private void CutToolStripMenuItemClick(object sender, EventArgs e)
      {
         if (!ControlIsActiveContextMenuShortcutWorkaround(treeListViewEventView))
         {
            return;
         }

         CopyToolStripMenuItemClick(sender,e);
         // Set after Copy, because Copy clears it.
         _lastNodesCutted = true;
      }

      /// <summary>
      /// Stores the selected nodes, replacing any earlier cut or copy.
      /// </summary>
      private void CopyToolStripMenuItemClick(object sender, EventArgs e)
      {
         if (!ControlIsActiveContextMenuShortcutWorkaround(treeListViewEventView))
         {
            return;
         }

         ReadOnlyCollection<TreeNodeAdv> selectedNodes = treeListViewEventView.SelectedNodes;
         if ((selectedNodes == null) || (selectedNodes.Count < 1))
         {
            return;
         }
         _nodesToPaste = new List<TreeNodeAdv>(selectedNodes);
         _lastNodesCutted = false;
      }

      /// <summary>
      /// Pastes the stored nodes under the selected node, or under the root if none is selected.
      /// After a copy the items are cloned; after a cut the original items go to the model with the
      /// cut flag. The stored nodes and the flag remain afterwards, so pasting again repeats with
      /// the same nodes.
      /// </summary>
      private void PasteToolStripMenuItemClick(object sender, EventArgs e)
      {
         if ((_nodesToPaste == null) ||
             (_nodesToPaste.Count < 1))
         {
            return;
         }

         if (!ControlIsActiveContextMenuShortcutWorkaround(treeListViewEventView))
         {
            return;
         }

         try
         {
            // The outer BeginUpdate is balanced by the finally block and the inner pair around the
            // model call is balanced in place, so an early return still ends exactly one update
            // level.
            treeListViewEventView.BeginUpdate();

            List<TreeBaseItem> localNodeTags = new List<TreeBaseItem>(_nodesToPaste.Count);
            // Replaces the stored list with the local nodes and fills localNodeTags with the items
            // to insert. The third argument asks for clones unless the nodes were cut.
            _nodesToPaste = GetLocalItemTags(_nodesToPaste, ref localNodeTags, (_lastNodesCutted == false));
            if (_nodesToPaste == null)
            {
               return;
            }

            TreeNodeAdv dropNode = treeListViewEventView.SelectedNode ?? treeListViewEventView.Root;
            if (dropNode != null)
            {
               // Sorted with the items' default ordering before the model inserts them.
               localNodeTags.Sort();

               treeListViewEventView.BeginUpdate();

               Model.OnPasteNodes(dropNode, _lastNodesCutted, localNodeTags, _nodesToPaste);

               treeListViewEventView.EndUpdate();

               SetAlarmServiceFileModified();
            }
         }
         finally
         {
            treeListViewEventView.EndUpdate();
         }
      }

      /// <summary>
      /// Only left-button drags start drag and drop. The tree packs the selected nodes, which
      /// GetDndDataNodes reads back as a List&lt;TreeNodeAdv&gt;.
      /// </summary>
      private void TreeListViewEventViewItemDrag(object sender, ItemDragEventArgs e)
      {
         if (e.Button == MouseButtons.Left)
         {
            treeListViewEventView.DoDragDropSelectedNodes(DragDropEffects.Copy | DragDropEffects.Move);
         }
      }

      /// <summary>
      /// Drops the dragged nodes into the node resolved from the drop position, or into the root.
      /// Move removes the dragged nodes from the model and then inserts their items; Copy only
      /// inserts clones.
      /// </summary>
      private void TreeListViewEventViewDragDrop(object sender, DragEventArgs e)
      {
         if ((Model == null) ||
             ((int) e.Effect == (int) DragDropEffects.None))
         {
            return;
         }

         TreeNodeAdv tmpNode = GetDropPositionDependendNode();
         if (tmpNode == null)
         {
            tmpNode = treeListViewEventView.Root;
         }
         if (tmpNode == null)
         {
            return;
         }

         // Data in any other format yields null and ends the drop.
         List<TreeNodeAdv> dragedNodes = GetDndDataNodes(e.Data);
         if ((dragedNodes == null) ||
             (dragedNodes.Count < 1))
         {
            return;
         }
           
         try
         {
            treeListViewEventView.BeginUpdate();

            List<TreeBaseItem> copyNodesTags = new List<TreeBaseItem>(dragedNodes.Count);
            // For Copy the items are cloned. For nodes from another tree, the returned list holds
            // only those matched in this tree, so a Move removes just those.
            dragedNodes = GetLocalItemTags(dragedNodes, ref copyNodesTags,
                                           (e.Effect == DragDropEffects.Copy));
            if (dragedNodes == null)
            {
               return;
            }

            treeListViewEventView.BeginUpdate();
            if (e.Effect == DragDropEffects.Move)
            {
               // Removal happens before the items are inserted into tmpNode.
               Model.OnNodeListRemoved(new List<TreeNodeAdv>(dragedNodes));
            }
            Model.OnNodeListInserted(tmpNode, copyNodesTags, false);

            treeListViewEventView.EndUpdate();

            SetAlarmServiceFileModified();
         }
         finally
         {
            treeListViewEventView.EndUpdate();
         }
      }

      /// <summary>
      /// Decides the effect while dragging. The effect is None unless the data is a node list and
      /// the target item is a composite that accepts every dragged item's type. Otherwise Ctrl
      /// selects Copy and plain dragging selects Move.
      /// </summary>
      private void TreeListViewEventViewDragOver(object sender, DragEventArgs e)
      {
         List<TreeNodeAdv> dndDataNodes = GetDndDataNodes(e.Data);
         if (dndDataNodes == null)
         {
            e.Effect = DragDropEffects.None;
            return;
         }

         // Runs before the target checks, so hovering expands nodes even over targets that refuse
         // the drop.
         HandleExpandingNodeTimer(e);
         
         TreeNodeAdv dragOverNode = GetDropPositionDependendNode();
         if (dragOverNode == null)
         {
            dragOverNode = treeListViewEventView.Root;
         }
         if ((dragOverNode == null) ||
             (dragOverNode.Tag == null))
         {
            e.Effect = DragDropEffects.None;
            return;
         }

         TreeCompositeBaseItem dragOverItem = dragOverNode.Tag as TreeCompositeBaseItem;
         if (dragOverItem == null)
         {
            e.Effect = DragDropEffects.None;
            return;
         }

         // A single refused type blocks the whole drop. Every dragged node must carry a Tag for
         // GetType to be called.
         if (dndDataNodes.Any(node => !dragOverItem.IsInsertionAllowed(node.Tag.GetType())))
         {
            e.Effect = DragDropEffects.None;
            return;
         }


         if ((e.KeyState & DND_CONTROL_KEY_DOWN) == DND_CONTROL_KEY_DOWN)
         {
            e.Effect = DragDropEffects.Copy;
         }
         else
         {
            e.Effect = DragDropEffects.Move;
         }
      }

      /// <summary>
      /// Turns the tree's drop position into the container node. A mark Before or After a node
      /// means its parent; any other position means the node itself. Returns null when no node is
      /// under the pointer.
      /// </summary>
      private TreeNodeAdv GetDropPositionDependendNode()
      {
         if (treeListViewEventView == null)
         {
            return null;
         }

            TreeNodeAdv node = treeListViewEventView.DropPosition.Node;
         if (node == null)
         {
            return null;
         }

         switch (treeListViewEventView.DropPosition.Position)
         {
            case NodePosition.After:
            case NodePosition.Before:
               node = node.Parent;
               break;
            default:
               break;
         }

         return node;
      }

      /// <summary>
      /// Hover-to-expand counts only a node's expand glyph. The first DragOver on a new glyph
      /// restarts the timer; a later DragOver on the same glyph expands the node once the timer has
      /// ticked. Example: the pointer enters node A's glyph at 0 ms, the timer ticks at 2000 ms,
      /// and the next DragOver expands A and clears the state.
      /// </summary>
      private void HandleExpandingNodeTimer(DragEventArgs e)
      {
         if(e == null)
         {
            return;
         }

         NodeControlInfo info = treeListViewEventView.GetNodeControlInfoAt(treeListViewEventView.PointToClient(new Point(e.X, e.Y)));
         // Over anything other than a glyph, the method returns without stopping the timer. Coming
         // back to the same glyph later can therefore still expand it.
         if(!(info.Control is NodePlusMinus))
         {
            return;
         }

         if (info.Node == null)
         {
            return;
         }

         if (_lastDndDropNode == info.Node)
         {
            if (_dndExpandingNodeTimerElapsed)
            {
               _dndExpandNodeTimer.Stop();
               _lastDndDropNode = null;
               _dndExpandingNodeTimerElapsed = false;
               info.Node.Expand();
            }
            return;
         }

         _dndExpandNodeTimer.Stop();
         _dndExpandingNodeTimerElapsed = false;
         _lastDndDropNode = info.Node;
         _dndExpandNodeTimer.Start();
      }

      /// <summary>
      /// Only sets the flag; the timer keeps running until HandleExpandingNodeTimer stops it.
      /// </summary>
      private void DndExpandNodeTimerTick(object sender, EventArgs e)
      {
         _dndExpandingNodeTimerElapsed = true;
      }

      private static List<TreeNodeAdv> GetDndDataNodes(IDataObject dataObj)
      {
         if (dataObj == null)
         {
            return null;
         }

         if (dataObj.GetDataPresent(typeof(List<TreeNodeAdv>)))
         {
            return dataObj.GetData(typeof(List<TreeNodeAdv>)) as List<TreeNodeAdv>;
         }
         return null;
      }

      /// <summary>
      /// Escape cancels the drag, releasing the left button drops, and anything else continues.
      /// </summary>
      private void TreeListViewEventViewQueryContinueDrag(object sender, QueryContinueDragEventArgs e)
      {
         if (e.EscapePressed)
         {
            e.Action = DragAction.Cancel;
            return;
         }
         
         if ((e.KeyState & DND_LEFT_MOUSEBUTTON_DOWN) != DND_LEFT_MOUSEBUTTON_DOWN)
         {
            e.Action = DragAction.Drop;
            return;
         }
         
         e.Action = DragAction.Continue;
      }

      /// <summary>
      /// Turns nodes into nodes of this tree plus the items to insert. Nodes for which
      /// Marshal.IsComObject is false are taken as they are, with items cloned when
      /// copyLocalTagItems is true. Other nodes are matched by name and type in this tree. A match
      /// adds its node and item (cloned when copying); no match adds only a newly created item. The
      /// returned list can therefore be shorter than tagList, and the two are not index-aligned.
      /// </summary>
      private List<TreeNodeAdv> GetLocalItemTags(List<TreeNodeAdv> nodes, ref List<TreeBaseItem> tagList, bool copyLocalTagItems)
      {
         if (nodes == null)
         {
            return null;
         }

         // A null tagList gets a new list and a given one is cleared, so the ref list holds only
         // this call's items.
         if (tagList == null)
         {
            tagList = new List<TreeBaseItem>(nodes.Count);
         }
         else
         {
            tagList.Clear();
         }

         List<TreeNodeAdv> localNodes = new List<TreeNodeAdv>(nodes.Count);
         foreach (TreeNodeAdv node in nodes)
         {
            if (!Marshal.IsComObject(node))
            {
               // the draged node is local so add the node itself and a copy of its tag..
               localNodes.Add(node);
               TreeBaseItem tag = node.Tag as TreeBaseItem;
               if (tag != null)
               {
                  if (copyLocalTagItems)
                  {
                     tag = tag.Clone(true);
                  }
               }

               if (tag != null)
               {
                  tagList.Add(tag);
               }
            }
            else
            {
               // the draged node isn't local so search the node in this tree with the same name and same type..
               // if we find the node here, we insert a copy of the tag stored in the found node of this tree
               // otherwise we create a new item a copy the stored values from the draged node tag..
               TreeBaseItem nodeTag = node.Tag as TreeBaseItem;
               if (nodeTag != null)
               {
                  string itemName = nodeTag.Name;
                  string itemTypeName = nodeTag.ItemTypeName;

                  TreeNodeAdv tmpNode = SearchNodeInTree(node, itemName, itemTypeName);
                  if (tmpNode == null)
                  {
                     // there is no node that is similar to the draged one (compare itemName and typename)
                     // so simply create a new local copy of the tag item (this will produce a new id).
                     TreeBaseItem tagItem =
                             TreeBaseItem.CreateItemFromTypeName(itemTypeName, _projectMgrConnector.ActiveAlarmServiceFile);
                     // CreateItemFromTypeName uses the connector's active file, not _eventService.
                     tagItem = tagItem.CopyMembersFrom(nodeTag, true);
                     if (tagItem != null)
                     {
                        tagList.Add(tagItem);
                     }
                  }
                  else
                  {
                     // we have found a similar node so add the node and a copy of the found node tag item..
                     TreeBaseItem tagItem = tmpNode.Tag as TreeBaseItem;
                     if (tagItem != null)
                     {
                        if(copyLocalTagItems)
                        {
                           tagItem = tagItem.Clone(true);
                        }
                     }
                     
                     if(tagItem != null)
                     {
                        tagList.Add(tagItem);
                        localNodes.Add(tmpNode);
                     }
                  }
               }
            }
         }
         return localNodes;
      }

      /// <summary>
      /// Finds the first node whose item has the given type name and name, ignoring case. It checks
      /// the root first, then each top-level child and its subtree depth-first. The node parameter
      /// is only checked for null.
      /// </summary>
      private TreeNodeAdv SearchNodeInTree(TreeNodeAdv node, string itemName, string itemTypeName)
      {
         if (node == null)
         {
            return null;
         }

         // Loads the root's children if the tree has never expanded the root, so the loop below
         // has nodes to visit.
         if (treeListViewEventView.Root.IsExpandedOnce == false)
         {
             treeListViewEventView.ReadChildren(treeListViewEventView.Root);
         }

         if (IsNodeEqualsTo(treeListViewEventView.Root.Tag as TreeBaseItem, itemName, itemTypeName))
         {
            return treeListViewEventView.Root;
         }

         TreeNodeAdv tmpNode;
         foreach (TreeNodeAdv rootNode in treeListViewEventView.Root.Children)
         {
             if (IsNodeEqualsTo(rootNode.Tag as TreeBaseItem, itemName, itemTypeName))
            {
               return rootNode;
            }

            tmpNode = SearchChildNodes(rootNode, itemName, itemTypeName);
            if(tmpNode == null)
            {
               continue;
            }

            return tmpNode;
         }
         return null;
      }

      /// <summary>
      /// Recursive depth-first walk over already populated Children; the first match ends the
      /// search.
      /// </summary>
      private TreeNodeAdv SearchChildNodes(TreeNodeAdv parent, string itemName, string itemTypeName)
      {
         foreach (TreeNodeAdv child in parent.Children)
         {
            if (IsNodeEqualsTo(child.Tag as TreeBaseItem, itemName, itemTypeName))
            {
               return child;
            }

            TreeNodeAdv found = SearchChildNodes(child, itemName, itemTypeName);
            if (found != null)
            {
               return found;
            }
         }
         return null;
      }

      /// <summary>
      /// A null item never matches. Both comparisons are ordinal and case-insensitive, so "Pump"
      /// and "PUMP" count as the same name.
      /// </summary>
      private static bool IsNodeEqualsTo(TreeBaseItem treeBaseItem, string itemName, string itemTypeName)
      {
         if (treeBaseItem == null)
         {
            return false;
         }

         return (treeBaseItem.ItemTypeName.Equals(itemTypeName, StringComparison.OrdinalIgnoreCase) &&
                 treeBaseItem.Name.Equals(itemName, StringComparison.OrdinalIgnoreCase));
      }

      /// <summary>
      /// Marks the file modified before opening the dialog, whether or not a priority is picked.
      /// Returns true, with the chosen priority, only when the dialog returned one.
      /// </summary>
      private bool NodeComboBoxPriorityEditObjectList(NodeComboBox nodeComboBox, out object selectedObject)
      {
         selectedObject = null;
         if (nodeComboBox == null)
         {
            return false;
         }

         SetAlarmServiceFileModified();
         if (_eventService != null)
         {
            selectedObject = _eventService.Root.PriorityList.ShowConfigListDlg();
         }
         return (selectedObject != null);
      }

      /// <summary>
      /// Cancels the editor on rows without a TreeBaseItem. Otherwise it refills the drop-down with
      /// a fresh list copy of the file's priorities, so edits made in the list dialog appear.
      /// </summary>
      private void NodeComboBoxPriorityEditorShowing(object sender, CancelEventArgs e)
      {
         TreeNodeAdv currentNode = treeListViewEventView.CurrentNode;
         if (currentNode == null)
         {
            nodeComboBoxPriority.DropDownItems = null;
            e.Cancel = true;
            return;
         }

         TreeBaseItem item = currentNode.Tag as TreeBaseItem;
         if (item == null)
         {
            nodeComboBoxPriority.DropDownItems = null;
            e.Cancel = true;
            return;
         }

         if (_eventService != null)
         {
            nodeComboBoxPriority.DropDownItems = ((IEnumerable<Priority>)_eventService.Root.PriorityList).ToList();
         }
      }

      /// <summary>
      /// Alt plus left click on a name cell starts editing it and marks the event handled.
      /// </summary>
      private void NodeTextBoxNameAfterMouseDown(object sender, TreeNodeAdvMouseEventArgs e)
      {
         if (e.ModifierKeys.HasFlag(Keys.Alt) && (e.Button == MouseButtons.Left))
         {
            nodeTextBoxName.BeginEdit(e.Node, true);
            e.Handled = true;
         }
      }

      /// <summary>
      /// Icon chosen by IconHandler from the row's item; IconHandler exists once OnLoad has run.
      /// </summary>
      private void NodeIconValueNeeded(object sender, NodeControlValueEventArgs e)
      {
         e.Value = IconHandler.GetImage(e.Node.Tag as TreeBaseItem);
      }

      /// <summary>
      /// The trigger handlers below only touch rows whose Tag is a TriggerItem, and each push marks
      /// the trigger modified.
      /// </summary>
      private static void NodeCheckBoxTriggerCompareNoCaseValuePushed(object sender, NodeControlValueEventArgs e)
      {
         TriggerItem item = e.Node.Tag as TriggerItem;
         if (item == null)
         {
            return;
         }
         item.Comparer.CaseSensitiveComparing = Convert.ToBoolean(e.Value);
         item.Modified = true;
      }

      private static void NodeCheckBoxTriggerCompareNoCaseValueNeeded(object sender, NodeControlValueEventArgs e)
      {
         TriggerItem item = e.Node.Tag as TriggerItem;
         if (item == null)
         {
            return;
         }
         e.Value = item.Comparer.CaseSensitiveComparing;
      }

      private static void NodeCheckBoxTriggerAutoResetValuePushed(object sender, NodeControlValueEventArgs e)
      {
         TriggerItem item = e.Node.Tag as TriggerItem;
         if (item == null)
         {
            return;
         }
         item.AutoReset = Convert.ToBoolean(e.Value);
         item.Modified = true;
      }

      private static void NodeCheckBoxTriggerAutoResetValueNeeded(object sender, NodeControlValueEventArgs e)
      {
         TriggerItem item = e.Node.Tag as TriggerItem;
         if (item == null)
         {
            return;
         }
         e.Value = item.AutoReset;
      }

      private static void NodeComboBoxTriggerComparerValuePushed(object sender, NodeControlValueEventArgs e)
      {
         TriggerItem item = e.Node.Tag as TriggerItem;
         if (item == null)
         {
            return;
         }
         // The pushed value goes through its string form back to the enum.
         item.Comparer.Type = JVConvert.GetEnumFromString<TriggerComparerType>(e.Value.ToString());
         item.Modified = true;
      }

      private static void NodeComboBoxTriggerComparerValueNeeded(object sender, NodeControlValueEventArgs e)
      {
         TriggerItem item = e.Node.Tag as TriggerItem;
         if (item == null)
         {
            return;
         }
         // Shown as the enum's description text.
         e.Value = item.Comparer.Type.ToDescription();
      }

      /// <summary>
      /// Shared user-level handler. Only pushes from the ack combo are applied, storing the
      /// JetLevel's Level number; values that are not a JetLevel are ignored.
      /// </summary>
      private void NodeComboBoxUserLevelValuePushed(object sender, NodeControlValueEventArgs e)
      {
         EventItem item = e.Node.Tag as EventItem;
         if (item == null)
         {
            return;
         }

         JetLevel level = e.Value as JetLevel;
         if ((level != null) && (sender == nodeComboBoxAckUserLevel))
         {
            item.AckUserLevel = level.Level;
         }
      }

      /// <summary>
      /// Looks the item's ack level up in the level list. A level not in the list, or a lookup that
      /// throws, shows an empty cell.
      /// </summary>
      private void NodeComboBoxUserLevelValueNeeded(object sender, NodeControlValueEventArgs e)
      {
         if (_userLeveList == null)
         {
            return;
         }

         EventItem item = e.Node.Tag as EventItem;
         if (item == null)
         {
            return;
         }

         uint? userLevel = null;
         if (sender == nodeComboBoxAckUserLevel)
         {
            userLevel = item.AckUserLevel;
         }

         if (!userLevel.HasValue)
         {
            return;
         }

         try
         {
            JetLevel level;
            if (_userLeveList.GetLevel(userLevel.Value, out level))
            {
               e.Value = level;
            }
            else
            {
               e.Value = null;
            }
         }
         catch (Exception ex)
         {
            Trace.WriteLine(ex.ToString());
            e.Value = null;
         }
      }

      /// <summary>
      /// The ack level combo appears only on event rows.
      /// </summary>
      private static void NodeComboBoxUserLevelIsVisibleValueNeeded(object sender, NodeControlValueEventArgs e)
      {
         e.Value = (e.Node.Tag is EventItem);
      }

      /// <summary>
      /// All three macro columns list the same macros from CollectMacros and are visible on every
      /// row. They read and write values only on event rows.
      /// </summary>
      private IEnumerable NodeComboBoxAckMacroDropDownItemsNeeded(TreeNodeAdv arg)
      {
         return CollectMacros();
      }

      private void NodeComboBoxAckMacroIsVisibleValueNeeded(object sender, NodeControlValueEventArgs e)
      {
         e.Value = true;
      }

      private void NodeComboBoxAckMacroValueNeeded(object sender, NodeControlValueEventArgs e)
      {
         if ((e.Node == null) || (e.Node.Tag == null))
         {
            return;
         }

         EventItem item = e.Node.Tag as EventItem;
         if (item == null)
         {
            return;
         }
         e.Value = item.AckMacro;
      }

      private void NodeComboBoxAckMacroValuePushed(object sender, NodeControlValueEventArgs e)
      {
         if ((e.Node == null) || (e.Node.Tag == null))
         {
            return;
         }

         EventItem item = e.Node.Tag as EventItem;
         if (item == null)
         {
            return;
         }
         // Anything that is not a MacroItem stores null, which clears the macro.
         item.AckMacro = e.Value as MacroItem;
      }

      private void NodeComboBoxActiveMacroValuePushed(object sender, NodeControlValueEventArgs e)
      {
         if ((e.Node == null) || (e.Node.Tag == null))
         {
            return;
         }

         EventItem item = e.Node.Tag as EventItem;
         if (item == null)
         {
            return;
         }
         item.ActiveMacro = e.Value as MacroItem;
      }

      private void NodeComboBoxActiveMacroValueNeeded(object sender, NodeControlValueEventArgs e)
      {
         if ((e.Node == null) || (e.Node.Tag == null))
         {
            return;
         }

         EventItem item = e.Node.Tag as EventItem;
         if (item == null)
         {
            return;
         }
         e.Value = item.ActiveMacro;
      }

      private void NodeComboBoxActiveMacroIsVisibleValueNeeded(object sender, NodeControlValueEventArgs e)
      {
         e.Value = true;
      }

      private IEnumerable NodeComboBoxActiveMacroDropDownItemsNeeded(TreeNodeAdv arg)
      {
         return CollectMacros();
      }

      private IEnumerable NodeComboBoxInactiveMacroDropDownItemsNeeded(TreeNodeAdv arg)
      {
         return CollectMacros();
      }

      private void NodeComboBoxInactiveMacroIsVisibleValueNeeded(object sender, NodeControlValueEventArgs e)
      {
         e.Value = true;
      }

      private void NodeComboBoxInactiveMacroValueNeeded(object sender, NodeControlValueEventArgs e)
      {
         if ((e.Node == null) || (e.Node.Tag == null))
         {
            return;
         }

         EventItem item = e.Node.Tag as EventItem;
         if (item == null)
         {
            return;
         }
         e.Value = item.InactiveMacro;
      }

      private void NodeComboBoxInactiveMacroValuePushed(object sender, NodeControlValueEventArgs e)
      {
         if ((e.Node == null) || (e.Node.Tag == null))
         {
            return;
         }

         EventItem item = e.Node.Tag as EventItem;
         if (item == null)
         {
            return;
         }
         item.InactiveMacro = e.Value as MacroItem;
      }

      /// <summary>
      /// Supplies the root item the tree shows: the file's root, or null when no file is set.
      /// </summary>
      private object TreeListViewEventViewRootNodeTagCreation(TreeViewAdv treeView)
      {
         if (_eventService == null)
         {
            return null;
         }
         return _eventService.Root;
      }

      private void treeListViewEventView_SelectionChanged(object sender, EventArgs e)
      {
         SetColumnsVisibility(treeListViewEventView.SelectedNode);
         SetContextMenuVisibility(treeListViewEventView.SelectedNode);
      }

      private void TreeListViewEventViewNodeMouseClick(object sender, TreeNodeAdvMouseEventArgs e)
      {
      }

      private void TreeListViewEventViewBeyondTreeMouseClick(object sender, TreeNodeAdvMouseEventArgs e)
      {
      }

      /// <summary>
      /// A left click on a header resets column visibility to the no-node state; a right click
      /// prepares the context menu for no node.
      /// </summary>
      private void TreeListViewEventViewColumnClicked(object sender, TreeColumnClickedEventArgs e)
      {
         if (e.MouseArgs.Button == MouseButtons.Left)
         {
            SetColumnsVisibility(null);
         }
         if (e.MouseArgs.Button == MouseButtons.Right)
         {
            SetContextMenuVisibility(null);
         }
      }

      /// <summary>
      /// A double click hands the node to the model's editor and marks the click as handled.
      /// </summary>
      private void TreeListViewEventViewNodeMouseDoubleClick(object sender, TreeNodeAdvMouseEventArgs e)
      {
         if (e == null)
         {
            return;
         }

         EventViewModel model = treeListViewEventView.Model as EventViewModel;
         if (model == null)
         {
            return;
         }

         e.Handled = true;
         model.EditItem(e.Node);
      }

      /// <summary>
      /// Acts only when the tree is the focused child and a node is selected. F2 without modifiers
      /// renames; Return without modifiers edits through the model.
      /// </summary>
      private void TreeListViewEventViewKeyDown(object sender, KeyEventArgs e)
      {
         if (!ControlIsActiveContextMenuShortcutWorkaround(treeListViewEventView))
         {
            return;
         }

         if (treeListViewEventView.SelectedNode == null)
         {
            return;
         }

         if ((e.KeyCode == Keys.F2) && !e.Alt && !e.Control && !e.Shift)
         {
            if (treeListViewEventView == null)
            {
               return;
            }
            if (nodeTextBoxName == null)
            {
               return;
            }
            nodeTextBoxName.BeginEdit(treeListViewEventView.SelectedNode, true);
            e.Handled = true;
         }
         else if ((e.KeyCode == Keys.Return) && !e.Alt && !e.Control && !e.Shift)
         {
            if (treeListViewEventView == null)
            {
               return;
            }
            EventViewModel model = treeListViewEventView.Model as EventViewModel;
            if (model != null)
            {
               model.EditItem(treeListViewEventView.SelectedNode);
            }
         }

         // Up and Down update column and menu visibility for the neighbouring node the key moves
         // to. If there is no such node, nothing changes.
         if (e.KeyCode == Keys.Down)
         {
            TreeNodeAdv nextNode = treeListViewEventView.SelectedNode.NextNode;
            if (nextNode != null)
            {
               SetColumnsVisibility(nextNode);
               SetContextMenuVisibility(nextNode);
            }
         }
         else if (e.KeyCode == Keys.Up)
         {
            TreeNodeAdv previousNode = treeListViewEventView.SelectedNode.PrevoiusNode;
            if (previousNode != null)
            {
               SetColumnsVisibility(previousNode);
               SetContextMenuVisibility(previousNode);
            }
         }
      }

      private void TreeListViewEventViewKeyUp(object sender, KeyEventArgs e)
      {
      }

      /// <summary>
      /// Strip shortcuts such as Ctrl+C or Delete reach these handlers even when another child of
      /// this control has focus. Every menu action therefore first checks that the tree is the
      /// ActiveControl.
      /// </summary>
      private bool ControlIsActiveContextMenuShortcutWorkaround(Control control)
      {
         return (this.ActiveControl == control);
      }

      /// <summary>
      /// A new category goes under each selected node that passes
      /// GetSelectedNodesWithPrioGreaterThen, or under the root when that returns null. If nodes
      /// are selected but none passes, an empty list is passed and the root is not used.
      /// </summary>
      private void AddCategoryToolStripMenuItemClick(object sender, EventArgs e)
      {
         if (!ControlIsActiveContextMenuShortcutWorkaround(treeListViewEventView))
         {
            return;
         }

         EventViewModel model = treeListViewEventView.Model as EventViewModel;
         if (model != null)
         {
            List<TreeNodeAdv> parentNodes = GetSelectedNodesWithPrioGreaterThen<CategoryItem>() ??
                                            new List<TreeNodeAdv> { TreeListView.Root };
            model.AddNewItemTo(parentNodes, new CategoryItem(_eventService));
         }
      }

      private void AddDirectoryToolStripMenuItemClick(object sender, EventArgs e)
      {
         if (!ControlIsActiveContextMenuShortcutWorkaround(treeListViewEventView))
         {
            return;
         }

         EventViewModel model = treeListViewEventView.Model as EventViewModel;
         if (model != null)
         {
            // Directories use the trigger type's priority to filter the parents.
            List<TreeNodeAdv> parentNodes = GetSelectedNodesWithPrioGreaterThen<TriggerItem>() ??
                                            new List<TreeNodeAdv> { TreeListView.Root };
            model.AddNewItemTo(parentNodes, new DirectoryItem(_eventService));
         }
      }

      private void AddTriggerToolStripMenuItemClick(object sender, EventArgs e)
      {
         if (!ControlIsActiveContextMenuShortcutWorkaround(treeListViewEventView))
         {
            return;
         }

         EventViewModel model = treeListViewEventView.Model as EventViewModel;
         if (model != null)
         {
            // Unlike categories and directories, there is no root fallback; a null list from the
            // filter goes to the model as it is.
            model.AddNewItemTo(GetSelectedNodesWithPrioGreaterThen<TriggerItem>(), new TriggerItem(_eventService));
         }
      }

      private void AddEventToolStripMenuItemClick(object sender, EventArgs e)
      {
         if (!ControlIsActiveContextMenuShortcutWorkaround(treeListViewEventView))
         {
            return;
         }

         EventViewModel model = treeListViewEventView.Model as EventViewModel;
         if (model != null)
         {
            model.AddNewItemTo(GetSelectedNodesWithPrioGreaterThen<EventItem>(), new EventItem(_eventService));
         }
      }

      private void RemoveSelectedItemsToolStripMenuItemClick(object sender, EventArgs e)
      {
         if (!ControlIsActiveContextMenuShortcutWorkaround(treeListViewEventView))
         {
            return;
         }

         EventViewModel model = treeListViewEventView.Model as EventViewModel;
         if (model != null)
         {
            model.RemoveItems(treeListViewEventView.SelectedNodes.ToArray());
         }
      }

      /// <summary>
      /// Keeps the strip closed while the tree is not the active control.
      /// </summary>
      private void ContextMenuStripEventViewOpening(object sender, CancelEventArgs e)
      {
         e.Cancel = !ControlIsActiveContextMenuShortcutWorkaround(treeListViewEventView);
      }

      private void CreateDescriptionToolStripMenuItemClick(object sender, EventArgs e)
      {
         if (!ControlIsActiveContextMenuShortcutWorkaround(treeListViewEventView))
         {
            return;
         }

         EventViewModel model = treeListViewEventView.Model as EventViewModel;
         if (model == null)
         {
            return;
         }

         // Only nodes whose item priority equals the event type's priority get descriptions.
         model.CreateDescription(GetSelectedNodesWithPrioEqualsTo<EventItem>());
      }

      /// <summary>
      /// The service-tab handlers below share one pattern. They do nothing without a file, write
      /// the input straight into the file's Service, and enable or disable dependent inputs. They
      /// also run from UpdateServiceView.
      /// </summary>
      private void CheckBoxFixedInternalBufferCheckedChanged(object sender, EventArgs e)
      {
         if (_eventService == null)
         {
            return;
         }

         _eventService.Service.UseFixedInternalBufferSize = checkBoxFixedInternalBuffer.Checked;
         numericUpDownInternalBufferSize.Enabled = checkBoxFixedInternalBuffer.Checked;
      }

      private void NumericUpDownInternalBufferSizeValueChanged(object sender, EventArgs e)
      {
         if (_eventService == null)
         {
            return;
         }

         _eventService.Service.FixedInternalBufferSize = Convert.ToUInt32(numericUpDownInternalBufferSize.Value);
      }

      private void CheckBoxLogEventsCheckedChanged(object sender, EventArgs e)
      {
         if (_eventService == null)
         {
            return;
         }

         _eventService.Service.LogEvents = checkBoxLogEvents.Checked;
         textBoxEventFilePath.Enabled = checkBoxLogEvents.Checked;
         buttonLogColumns.Enabled = checkBoxLogEvents.Checked;
      }

      private void TextBoxEventFilePathTextChanged(object sender, EventArgs e)
      {
         if (_eventService == null)
         {
            return;
         }

         _eventService.Service.EventLoggingFilePath = textBoxEventFilePath.Text;
      }

      /// <summary>
      /// No null check here; the button is only enabled after CheckBoxLogEventsCheckedChanged has
      /// run with a file set. Missing default columns are added first, and the dialog edits clones,
      /// so cancelling leaves the stored columns untouched.
      /// </summary>
      private void ButtonLogColumnsClick(object sender, EventArgs e)
      {
         _eventService.Service.LogEventProperties.ExtendListWithDefaultColumns();
         DlgEventListColumns dlg = new DlgEventListColumns
                                      {
                                         ObjectPool = _eventService.Project.ObjectPool,
                                         Columns = _eventService.Service.LogEventProperties.EnumerateColumns.Select(col => col.Clone()).ToList(),
                                         HideHAlignColumn = true,
                                         HideWidthColumn = true
                                      };
         if (dlg.ShowDialog() == DialogResult.OK)
         {
            _eventService.Service.LogEventProperties.SetColumns(dlg.Columns);
         }
         dlg.Dispose();
      }

      private void CheckBoxUseWriteBufferCheckedChanged(object sender, EventArgs e)
      {
         if (_eventService == null)
         {
            return;
         }

         _eventService.Service.UseWriteBufferSize = checkBoxUseWriteBuffer.Checked;
         numericUpDownWriteBufferSize.Enabled = checkBoxUseWriteBuffer.Checked;
      }

      private void NumericUpDownWriteBufferSizeValueChanged(object sender, EventArgs e)
      {
         if (_eventService == null)
         {
            return;
         }

         _eventService.Service.WriteBufferSize = Convert.ToUInt32(numericUpDownWriteBufferSize.Value);
      }

      private void CheckBoxTimeIntervalCheckedChanged(object sender, EventArgs e)
      {
         if (_eventService == null)
         {
            return;
         }

         _eventService.Service.UseTimeInterval = checkBoxTimeInterval.Checked;
         numericUpDownTimeInterval.Enabled = checkBoxTimeInterval.Checked;
      }

      private void NumericUpDownTimeIntervalValueChanged(object sender, EventArgs e)
      {
         if (_eventService == null)
         {
            return;
         }

         _eventService.Service.TimeInterval = Convert.ToUInt32(numericUpDownTimeInterval.Value);
      }

      private void CheckBoxMaxFilesizeCheckedChanged(object sender, EventArgs e)
      {
         if (_eventService == null)
         {
            return;
         }

         _eventService.Service.UseMaxFileSize = checkBoxMaxFilesize.Checked;
         numericUpDownMaxFileSize.Enabled = checkBoxMaxFilesize.Checked;
         // Multiple log files are only offered while a maximum file size is used.
         checkBoxAllowMultipleFiles.Enabled = checkBoxMaxFilesize.Checked;
      }

      private void NumericUpDownMaxFileSizeValueChanged(object sender, EventArgs e)
      {
         if (_eventService == null)
         {
            return;
         }

         _eventService.Service.MaxFileSize = Convert.ToUInt32(numericUpDownMaxFileSize.Value);
      }

      private void CheckBoxAllowMultipleFilesCheckedChanged(object sender, EventArgs e)
      {
         if (_eventService == null)
         {
            return;
         }

         _eventService.Service.AllowMultipleLogFiles = checkBoxAllowMultipleFiles.Checked;
      }

      /// <summary>
      /// The first visit selects the first dialog, which fires
      /// ComboBoxEventListSelectedIndexChanged and fills the page.
      /// </summary>
      private void TabPageEventDialogEnter(object sender, EventArgs e)
      {
         if (comboBoxEventList.SelectedIndex < 0)
         {
            comboBoxEventList.SelectedIndex = 0;
         }
      }

      private void ButtonSelectColumnsClick(object sender, EventArgs e)
      {
         EventListControl eventList = GetDialogFromIndex(comboBoxEventList.SelectedIndex);
         if (eventList == null)
         {
            return;
         }

         eventList.ShowColumnsDialog();
      }

      /// <summary>
      /// Index 0 is the modal list and index 1 the non-modal list. Index 2 (the information dialog)
      /// and any other index return null, as does a missing model or file. Callers test index 2
      /// separately.
      /// </summary>
      private EventListControl GetDialogFromIndex(int selectedComboBoxDlgIndex)
      {
         if ((Model == null) || (Model.AlarmFile == null))
         {
            return null;
         }

         switch (selectedComboBoxDlgIndex)
         {
            case 0:
               return Model.AlarmFile.ModalEventList;
            case 1:
               return Model.AlarmFile.NonModalEventList;
            default:
               return null;
         }
      }

      /// <summary>
      /// Loads the page for the chosen dialog. For the information dialog only the size group
      /// stays, showing EventInformationSize; for an unknown index the panel is disabled. Assigning
      /// the controls fires their own change handlers, which write the same values back.
      /// </summary>
      private void ComboBoxEventListSelectedIndexChanged(object sender, EventArgs e)
      {
         EventListControl eventList = GetDialogFromIndex(comboBoxEventList.SelectedIndex);
         if (eventList == null)
         {
            if (comboBoxEventList.SelectedIndex == 2)
            {
               groupBoxListHandling.Hide();
               // A stored size outside 10..10000 makes NumericUpDown throw
               // ArgumentOutOfRangeException.
               numericUpDownWidth.Value = Model.AlarmFile.EventInformationSize.Width;
               numericUpDownHeigth.Value = Model.AlarmFile.EventInformationSize.Height;
               return;
            }
            panelListOptions.Enabled = false;
            return;
         }

         panelListOptions.Enabled = true;
         groupBoxListHandling.Show();

         // Checking one radio button clears the other, and only the state button has a
         // CheckedChanged handler. That event fires in both directions, so one handler covers both
         // choices.
         switch (eventList.ListType)
         {
            case EventListType.History:
               radioButtonHistoryList.Checked = true;
               radioButtonStateList.Checked = false;
               break;
            case EventListType.State:
               radioButtonHistoryList.Checked = false;
               radioButtonStateList.Checked = true;
               break;
         }

         checkBoxShowInactiveEvents.Checked = eventList.ShowInactiveEvents;

         // Only list controls that are also EventControlProperties carry a size.
         EventControlProperties properties = eventList as EventControlProperties;
         if (properties != null)
         {
            numericUpDownWidth.Value = properties.Size.Width;
            numericUpDownHeigth.Value = properties.Size.Height;
         }
      }

      /// <summary>
      /// Runs for both radio buttons (see above) and writes State or History.
      /// </summary>
      private void RadioButtonStateListCheckedChanged(object sender, EventArgs e)
      {
         EventListControl eventList = GetDialogFromIndex(comboBoxEventList.SelectedIndex);
         if (eventList == null)
         {
            return;
         }

         if (radioButtonStateList.Checked)
         {
            eventList.ListType = EventListType.State;
            return;
         }

         if (radioButtonHistoryList.Checked)
         {
            eventList.ListType = EventListType.History;
         }
      }

      private void CheckBoxShowInactiveEventsCheckedChanged(object sender, EventArgs e)
      {
         EventListControl eventList = GetDialogFromIndex(comboBoxEventList.SelectedIndex);
         if (eventList == null)
         {
            return;
         }

         eventList.ShowInactiveEvents = checkBoxShowInactiveEvents.Checked;
      }

      /// <summary>
      /// Replaces the width and keeps the height. With a size of 320 x 240 and a new width of 400,
      /// the result is 400 x 240. Index 2 updates the information dialog's size instead.
      /// </summary>
      private void NumericUpDownWidthValueChanged(object sender, EventArgs e)
      {
         EventListControl eventList = GetDialogFromIndex(comboBoxEventList.SelectedIndex);
         if (eventList == null)
         {
            if (comboBoxEventList.SelectedIndex == 2)
            {
               Model.AlarmFile.EventInformationSize = new Size((int)numericUpDownWidth.Value, Model.AlarmFile.EventInformationSize.Height);
            }
            return;
         }

         EventControlProperties properties = eventList as EventControlProperties;
         if (properties != null)
         {
            properties.Size = new Size((int)numericUpDownWidth.Value, properties.Size.Height);
         }
      }

      /// <summary>
      /// Same as the width handler, with the roles of width and height swapped.
      /// </summary>
      private void NumericUpDownHeigthValueChanged(object sender, EventArgs e)
      {
         EventListControl eventList = GetDialogFromIndex(comboBoxEventList.SelectedIndex);
         if (eventList == null)
         {
            if (comboBoxEventList.SelectedIndex == 2)
            {
               Model.AlarmFile.EventInformationSize = new Size(Model.AlarmFile.EventInformationSize.Width, (int)numericUpDownHeigth.Value);
            }
            return;
         }

         EventControlProperties properties = eventList as EventControlProperties;
         if (properties != null)
         {
            properties.Size = new Size(properties.Size.Width, (int)numericUpDownHeigth.Value);
         }
      }
   }
}
