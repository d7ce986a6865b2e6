/*
 * Opens modal edit dialogs for alarm-service tree items and picks the dialog from the item's
 * runtime type. Category and event items get a name dialog, trigger items get a trigger dialog,
 * and any other type is returned unchanged. TryEditItem forwards to TryEditNewItem, passing the
 * item's own parent as the future parent. TryEditNewItem moves work onto the UI thread of the
 * stored control when needed, and afterwards gives focus back to a control chosen by the caller.
 * On OK the caller gets the edited item, on cancel null, and with no usable control the original
 * item.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Solnolia.JVDotNetApplications.AlarmService.View_Classes;

namespace Solnolia.JVDotNetApplications.AlarmService
{
    [ComVisible(false)]
    class EditItemDlgHandler
    {
        #region Private Properties
        /// <summary>
        /// Control whose UI thread shows the dialogs; if it is null or has no handle yet,
        /// TryEditNewItem returns the item without editing it.
        /// </summary>
        private Control Control { get; set; }
        #endregion

        #region Public Properties
        /// <summary>
        /// Given to DlgTrigger for trigger edits; it can be set from outside after construction but
        /// only read inside this class.
        /// </summary>
        public JVDotNetApplications.ProjectMgr.DataClasses.AlarmService.AlarmServiceFile AlarmServiceFile
        {
            private get;
            set;
        }

        #endregion

        #region Constructor
        public EditItemDlgHandler(Control control, ProjectMgr.DataClasses.AlarmService.AlarmServiceFile alarmServiceFile)
        {
            Control = control;
            AlarmServiceFile = alarmServiceFile;
        }
        #endregion

        #region TreeBaseItem Editing
        /// <summary>
        /// Returns null for a null item or a cancelled dialog, the same item for an unknown type or
        /// no usable control, and otherwise the edited item; futureParent supplies the names that
        /// count as already used.
        /// </summary>
        public ProjectMgr.DataClasses.AlarmService.TreeNodeItems.TreeBaseItem TryEditNewItem(
            ProjectMgr.DataClasses.AlarmService.TreeNodeItems.TreeBaseItem item,
            ProjectMgr.DataClasses.AlarmService.TreeNodeItems.TreeCompositeBaseItem futureParent,
            Control focusedModelAfterEdit)
        {
            if (item == null)
            {
                return null;
            }
            // Control.Invoke throws when the control has no handle, so this check must come before
            // the InvokeRequired branch.
            if (Control == null || !Control.IsHandleCreated)
            {
                return item;
            }
            // On a worker thread the method runs itself again on the UI thread and blocks until
            // that call returns; it returns before reaching the try, so the focus step runs only
            // once, in the UI-thread call.
            if (Control.InvokeRequired)
            {
                return Control.Invoke(new Func<ProjectMgr.DataClasses.AlarmService.TreeNodeItems.TreeBaseItem, ProjectMgr.DataClasses.AlarmService.TreeNodeItems.TreeCompositeBaseItem, Control, ProjectMgr.DataClasses.AlarmService.TreeNodeItems.TreeBaseItem>(TryEditNewItem),
                                   new object[] { item, futureParent, focusedModelAfterEdit }) as ProjectMgr.DataClasses.AlarmService.TreeNodeItems.TreeBaseItem;
            }
            try
            {
                // Category and event items share the name dialog; the type argument limits used
                // names to siblings of the same type.
                if (item is ProjectMgr.DataClasses.AlarmService.TreeNodeItems.CategoryItem)
                {
                    return EditItemName<ProjectMgr.DataClasses.AlarmService.TreeNodeItems.CategoryItem>(item, futureParent);
                }
                if (item is ProjectMgr.DataClasses.AlarmService.TreeNodeItems.TriggerItem)
                {
                    return EditTriggerItem(item as ProjectMgr.DataClasses.AlarmService.TreeNodeItems.TriggerItem);
                }
                if (item is ProjectMgr.DataClasses.AlarmService.TreeNodeItems.EventItem)
                {
                    return EditItemName<ProjectMgr.DataClasses.AlarmService.TreeNodeItems.EventItem>(item, futureParent);
                }
                return item;
            }
            finally
            {
                // Runs after OK, cancel or an exception, so focus returns to the given control in
                // every case.
                if (focusedModelAfterEdit != null)
                {
                    focusedModelAfterEdit.Focus();
                }
            }
        }

        /// <summary>
        /// This method calls TryEditNewItem(item, item.Parent, focusedModelAfterEdit)
        /// </summary>
        public ProjectMgr.DataClasses.AlarmService.TreeNodeItems.TreeBaseItem TryEditItem(
            ProjectMgr.DataClasses.AlarmService.TreeNodeItems.TreeBaseItem item,
            Control focusedModelAfterEdit)
        {
            if (item == null)
            {
                return null;
            }

            // If item.Parent is null, EditItemName also falls back to item.Parent, so no used
            // names are set on the dialog.
            return TryEditNewItem(item, item.Parent, focusedModelAfterEdit);
        }
        #endregion

        #region Editing Methods
        private ProjectMgr.DataClasses.AlarmService.TreeNodeItems.TreeBaseItem EditTriggerItem(
            ProjectMgr.DataClasses.AlarmService.TreeNodeItems.TriggerItem trigger)
        {
            if (trigger == null)
            {
                return null;
            }

            // On OK the result is the dialog's Trigger property, not necessarily the trigger that
            // was passed in, so callers must use the return value.
            var dlg = new DlgTrigger(AlarmServiceFile, trigger);

            DialogResult dr = dlg.ShowDialog();

            if (dr == DialogResult.OK)
            {
                return dlg.Trigger;
            }
            return null;
        }

        private static ProjectMgr.DataClasses.AlarmService.TreeNodeItems.TreeBaseItem
            EditItemName<TItemType>(ProjectMgr.DataClasses.AlarmService.TreeNodeItems.TreeBaseItem item,
                                    ProjectMgr.DataClasses.AlarmService.TreeNodeItems.TreeCompositeBaseItem futureParent)
            where TItemType : ProjectMgr.DataClasses.AlarmService.TreeNodeItems.TreeBaseItem
        {
            if (item == null)
            {
                return null;
            }
            var dlg = new DlgNewItem();

            string typeName = item.ItemTypeName;

            // The title depends on state and type; if typeName were "Category", an empty item
            // would give "New Category" and a filled one "Edit a Category".
            if (item.IsEmptyElement())
            {
                dlg.Text = "New " + typeName;
            }
            else if (item is ProjectMgr.DataClasses.AlarmService.TreeNodeItems.EventItem)
            {
                dlg.Text = "Edit an " + typeName;
            }
            else
            {
                dlg.Text = "Edit a " + typeName;
            }

            dlg.NewItemName = item.Name;
            dlg.NewItemLabelText = "&New " + typeName + "name:";
            // futureParent takes precedence over the current parent, so the name is checked
            // against the destination's existing names.
            if (futureParent != null)
            {
                dlg.UsedNames = futureParent.GetNamesFromTypedDescendands<TItemType>();
            }
            else if (item.Parent != null)
            {
                dlg.UsedNames = item.Parent.GetNamesFromTypedDescendands<TItemType>();
            }

            DialogResult dr = dlg.ShowDialog();

            if (dr == DialogResult.OK)
            {
                // The name is written into the item only on OK; on cancel the item keeps its old
                // name and the method returns null.
                item.Name = dlg.NewItemName;
                return item;
            }
            
            return null;
        }
        #endregion
    }
}
