/*
 * Mediates between the workspace model singleton and the tree views that show it, and runs the
 * commands users pick from those views' context menus. Views register through AddView. Model
 * events such as workspace close, item updates, icon lookup and missing files, and refresh
 * requests from the host, are passed on to every registered view. Before a menu opens,
 * AdjustContextMenu hides or disables entries by their string tags; OnCommand later dispatches the
 * chosen tag to a handler that shows dialogs, changes the model and then tells the views what was
 * added, removed or needs redrawing. Work done by the host, such as opening documents, CSV
 * resource transfer and object editing, goes out through the COM sink, and calls that may arrive
 * off the UI thread are re-posted to the GUI thread or the workspace view before any dialog
 * appears.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Xml;
using System.Threading.Tasks;


using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Common.DataTypes.Resources;
using Solnolia.Common.DataTypes.JetViewSystem.SystemStressFlag;

using Solnolia.Common;
using Solnolia.Common.JetViewSystem;
using Solnolia.Common.JetViewSystem.Hardware;
using Solnolia.Common.JetViewSystem.Display;
using Solnolia.Common.JetViewSystem.Platforms;
using Solnolia.Common.JetViewSystem.Deployment;
using Solnolia.Common.COM;
using Solnolia.Common.Contracts.Workspace;

using Solnolia.Common.Components.Conversion;
using Solnolia.Common.Components.Xml;
using Solnolia.Common.Components.JetViewSystem;
using Solnolia.Common.Components.FileUtils;

using Solnolia.JVWorkspace;

using Solnolia.JVWorkspaceView.Dialogs;
using Solnolia.JVWorkspaceView.Dialogs.FindObject;
using Solnolia.JVWorkspaceView.WorkspaceController;

using Solnolia.Controls.GuiThread;
using Solnolia.Controls.Dialogs;
using Solnolia.Controls.Dialogs.DlgExportResourceToCSV;
using Solnolia.Controls.Dialogs.DlgAddNewCommunicationService;
using Solnolia.Controls.JetUITypeEditor;

using Solnolia.JVDotNetApplications.Dialogs.Properties;

using Solnolia.JVDotNetPropertyGrid.PropertyGrid;

using Solnolia.JVERProjectConverterDotNet;

namespace Solnolia.JVWorkspaceView.Controller
{
	/// <summary>
	/// COM-visible with no generated class interface, so COM clients reach it only through the
	/// interfaces it implements; the fixed Guid is its COM class identity.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	[Guid("FE89E513-7C30-4126-844C-FDB9EC3E4961")]
	public class JVWorkspaceController : ComObjectLoader, IJVWorkspaceControllerCOM, IJVWorkspaceController
	{
		/// <summary>
		/// Every registered view in registration order; the broadcast methods loop over all of
		/// them, and GetView returns the first one whose type matches.
		/// </summary>
		protected List<IJVView> m_listViews = new List<IJVView>();
		/// <summary>
		/// Created on first use by the Find command and reused until disposed; CloseDialogs closes
		/// it when the workspace closes.
		/// </summary>
		protected DlgFindObjectByName m_dlgFindObjectByName;
		/// <summary>
		/// Created on first use by the GotoObject command and reused until disposed; closed
		/// together with the find dialog when the workspace closes.
		/// </summary>
		protected DlgGotoObjectID m_dlgGotoObjectID;
		/// <summary>
		/// Last time the compatibility dialog was shown, per project Guid; used to suppress a
		/// second showing within five seconds.
		/// </summary>
		protected Dictionary<Guid, DateTime> m_dictShowCompatibilityInfoHistory = new Dictionary<Guid, DateTime>();

		/// <summary>
		/// Assigned by every constructor call, so Instance returns the most recently created
		/// controller, and null before any exists.
		/// </summary>
		protected static JVWorkspaceController m_Instance;
		public static JVWorkspaceController Instance
		{
			get
			{
				return m_Instance;
			}
		}

		/// <summary>
		/// Hooks the model singleton's events. The model keeps references to these handlers, so
		/// this controller stays reachable as long as the model does.
		/// </summary>
		public JVWorkspaceController()
		{
			m_Instance = this;
			Model.Instance.OnCloseWorkspace += new System.EventHandler(OnCloseWorkspace);
			Model.Instance.OnNeedItemUpdate += new Model.OnNeedItemUpdateHandler(OnNeedItemUpdate);
			Model.Instance.OnGetIcon += OnGetTreeViewIcon;
			Model.Instance.OnShowNotExistingFiles += OnShowNotExistingFiles;
		}
		
		/// <summary>
		/// Can be raised from any thread: off the GUI thread it posts itself asynchronously and
		/// returns, so the messages window is opened and the warning shown on the GUI thread.
		/// </summary>
		protected void OnShowNotExistingFiles(object sender, EventArgs e)
		{
			if (GuiThread.Instance.InvokeRequired)
			{
				GuiThread.Instance.BeginInvoke(new Action<object, EventArgs>(OnShowNotExistingFiles), sender, e);
				return;
			}

			ShowDockWnd(DockWndType.MessageLogger, true);
			MessageBox.Show("Some file(s) couldn't be loaded! For more details have a look at the Messages window.", JVEnvironment.AppName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

		}
		
		/// <summary>
		/// Supplies tree icons to the model on request by delegating to TreeViewIconMgr.
		/// </summary>
		private Image OnGetTreeViewIcon(object sender, WorkspaceItemEventArgs e)
		{
			return TreeViewIconMgr.GetIcon(e.Item);
		}

		/// <summary>
		/// A RefreshChildren request for a workspace item goes to every view by Guid so it can
		/// rebuild that node's children; any other hint, or an item that is not a workspace item,
		/// falls through to UpdateItem, which redraws.
		/// </summary>
		protected void OnNeedItemUpdate(object sender, WorkspaceItemEventArgs e)
		{
			if( e.Hint == ViewUpdateHint.RefreshChildren)
			{
				JVWorkspaceItemBase item = e.Item as JVWorkspaceItemBase;
				if(item != null)
				{
					foreach (IJVView view in m_listViews)
					{
						view.RefreshObject2(item.Guid, e.Hint);
					}
					return;
				}
			}
			UpdateItem(e.Item);
		}

		/// <summary>
		/// Views are told first that the workspace closed, then the find and goto dialogs are
		/// closed.
		/// </summary>
		protected void OnCloseWorkspace(object sender, System.EventArgs e)
		{
			UpdateViews(ViewUpdateHint.WorkspaceClosed);
			CloseDialogs();
		}

		/// <summary>
		/// Marshals to the GUI thread before touching the forms; a dialog that was never created or
		/// is already disposed is skipped.
		/// </summary>
		protected void CloseDialogs()
		{
			if (GuiThread.Instance.InvokeRequired)
			{
				GuiThread.Instance.BeginInvoke(new Action(CloseDialogs));
				return;
			}

			if(m_dlgGotoObjectID != null && !m_dlgGotoObjectID.IsDisposed)
			{
				m_dlgGotoObjectID.Close();
			}
			if(m_dlgFindObjectByName != null && !m_dlgFindObjectByName.IsDisposed)
			{
				m_dlgFindObjectByName.Close();
			}
		}

		#region "IJVWorkspaceController"
		/// <summary>
		/// The inherited _comSink cast to the controller's sink interface; it is null when no sink
		/// is set or the sink has another type, so several callers test it before use.
		/// </summary>
		public IJVWorkspaceControllerSinkCOM ComSink
		{
			get
			{
				return _comSink as IJVWorkspaceControllerSinkCOM;
			}
		}
		
		/// <summary>
		/// Runs before a tree node's menu opens: first shows or hides tagged commands by platform,
		/// then sets AddEvent from the model, then enables entries by the exact runtime type of
		/// node.Tag. GetType() equality is used, so a subclass of one of these item types matches
		/// none of the branches.
		/// </summary>
		public void AdjustContextMenu(ContextMenuStrip menu, Solnolia.Controls.TreeListView.Tree.TreeNodeAdv node)
		{
			if(menu == null || node == null || node.Tag == null)
			{
				return;
			}

			HideUnsupportedCommands(menu, node);
			
			JVItemBase item = node.Tag as JVItemBase;

			SetToolStripItemEnabled(menu, "AddEvent", Model.Instance.ItemCanAddEvents( item ));			
			
			// Workspace and visual folder items need nothing beyond command hiding and AddEvent;
			// project items fall through the empty branch with the same result.
			if(item.GetType() == typeof(Solnolia.JVWorkspace.JVWorkspaceItem))
			{
				return;
			}
			else if(item.GetType() == typeof(Solnolia.JVWorkspace.JVProjectItem))
			{
			}
			else if (item.GetType() == typeof(Solnolia.JVWorkspace.JVVisuFolderItem))
			{
				return;
			}
			else if (item.GetType() == typeof(Solnolia.JVWorkspace.JVFileItem))
			{
				AdjustContextMenu_JVFileItem(menu, node);
			}
			else if (item.GetType() == typeof(Solnolia.JVWorkspace.JVDisplayItem))
			{
				// The active display can neither be made active again nor deleted, so both entries
				// are disabled for it and enabled for every other display.
				JVDisplayListItem dlItem = item.Parent as JVDisplayListItem;
				bool bActiveItem = dlItem.ActiveDisplay == item;
				SetToolStripItemEnabled(menu, "SetActiveDisplay", !bActiveItem);
				SetToolStripItemEnabled(menu, "DeleteDisplay", !bActiveItem);
			}
			else if (item.GetType() == typeof(Solnolia.JVWorkspace.JVHardwareItem))
			{
				// AddResource is enabled only while the hardware item has no resource item yet.
				JVHardwareItem hwItem = item as JVHardwareItem;
				SetToolStripItemEnabled(menu, "AddResource", !hwItem.HasResourceItem());
			}
			else if(item.GetType() == typeof(Solnolia.JVWorkspace.JVObjectItem))
			{
				// An object may sit under an Objects grouping node, so one such level is skipped
				// to reach the owner. Example: Page > Objects > object and Page > object both
				// enable RemoveObject; an object whose owner is not a Page gets it disabled.
				JVObjectItem objectItem = node.Tag as JVObjectItem;
				JVWorkspaceItemBase itemBase = objectItem.Parent as JVWorkspaceItemBase;
				if (itemBase != null && itemBase.ItemType == WorkspaceItemType.Objects)
				{
					itemBase = itemBase.Parent as JVWorkspaceItemBase;
				}

				bool isVisu = itemBase != null && itemBase.ItemType == WorkspaceItemType.Page;
				SetToolStripItemEnabled(menu, "RemoveObject", isVisu);
			}
		}
		
		/// <summary>
		/// Same rules as the ContextMenuStrip overload, for the MenuItem-based ContextMenu; a
		/// change to one overload does not reach the other.
		/// </summary>
		public void AdjustContextMenu(ContextMenu menu, Solnolia.Controls.TreeListView.Tree.TreeNodeAdv node)
		{
			if(menu == null || node == null || node.Tag == null)
			{
				return;
			}
			
			HideUnsupportedCommands(menu, node);
			
			JVItemBase item = node.Tag as JVItemBase;

			SetToolStripItemEnabled(menu, "AddEvent", Model.Instance.ItemCanAddEvents( item ));			
			
			if(item.GetType() == typeof(Solnolia.JVWorkspace.JVWorkspaceItem))
			{
				return;
			}
			else if(item.GetType() == typeof(Solnolia.JVWorkspace.JVProjectItem))
			{
			}
			else if (item.GetType() == typeof(Solnolia.JVWorkspace.JVVisuFolderItem))
			{
				return;
			}
			else if (item.GetType() == typeof(Solnolia.JVWorkspace.JVFileItem))
			{
				AdjustContextMenu_JVFileItem(menu, node);
			}
			else if (item.GetType() == typeof(Solnolia.JVWorkspace.JVDisplayItem))
			{
				JVDisplayListItem dlItem = item.Parent as JVDisplayListItem;
				bool bActiveItem = dlItem.ActiveDisplay == item;
				SetToolStripItemEnabled(menu, "SetActiveDisplay", !bActiveItem);
				SetToolStripItemEnabled(menu, "DeleteDisplay", !bActiveItem);
			}
			else if (item.GetType() == typeof(Solnolia.JVWorkspace.JVHardwareItem))
			{
				JVHardwareItem hwItem = item as JVHardwareItem;
				SetToolStripItemEnabled(menu, "AddResource", !hwItem.HasResourceItem());
			}
			else if(item.GetType() == typeof(Solnolia.JVWorkspace.JVObjectItem))
			{
				JVObjectItem objectItem = node.Tag as JVObjectItem;
				JVWorkspaceItemBase itemBase = objectItem.Parent as JVWorkspaceItemBase;
				if (itemBase != null && itemBase.ItemType == WorkspaceItemType.Objects)
				{
					itemBase = itemBase.Parent as JVWorkspaceItemBase;
				}

				bool isVisu = itemBase != null && itemBase.ItemType == WorkspaceItemType.Page;
				SetToolStripItemEnabled(menu, "RemoveObject", isVisu);
			}
		}

		/// <summary>
		/// Only top-level Items are searched and only the first item whose Tag text equals tag is
		/// changed; an unknown tag leaves the menu untouched.
		/// </summary>
		private void SetToolStripItemEnabled(ContextMenuStrip menu, string tag, bool enabled)
		{
			foreach(ToolStripItem item in menu.Items)
			{
				if(item.Tag != null && item.Tag.ToString() == tag)
				{
					item.Enabled = enabled;
					return;
				}
			}
		}

		/// <summary>
		/// MenuItem counterpart: first matching top-level entry only, nothing happens for an
		/// unknown tag.
		/// </summary>
		private void SetToolStripItemEnabled(ContextMenu menu, string tag, bool enabled)
		{
			foreach(MenuItem item in menu.MenuItems)
			{
				if(item.Tag != null && item.Tag.ToString() == tag)
				{
					item.Enabled = enabled;
					return;
				}
			}
		}

		/// <summary>
		/// Sets visibility for every top-level entry from the node's project platform. jverProject
		/// starts true, so a tag that is neither a workspace item nor an object item keeps the
		/// controller and tag-database commands visible, while an item without a project hides
		/// them.
		/// </summary>
		internal void HideUnsupportedCommands(ContextMenuStrip contextMenuCleaned, Solnolia.Controls.TreeListView.Tree.TreeNodeAdv node)
		{
			if(contextMenuCleaned == null)
			{
				return;
			}
			bool jverProject = true;
			bool isISOPlatform = false;
			
			JVWorkspaceItemBase jwsItem = node.Tag as JVWorkspaceItemBase;
			
			if (jwsItem != null)
			{
				JVProjectItem project = jwsItem.Project;
				jverProject = project != null ? JVPlatformMgr.IsJVER(project.Platform) : false;
				isISOPlatform = project != null ? PlatformIdentification.IsISOPlatform(project.Platform, true) : false;
			}
			else
			{
				JVObjectItem objectItem = node.Tag as JVObjectItem;
				if (objectItem != null)
				{
					JVProjectItem project = objectItem.Project;
					jverProject = project != null ? JVPlatformMgr.IsJVER(project.Platform) : false;
					isISOPlatform = project != null ? PlatformIdentification.IsISOPlatform(project.Platform, true) : false;
				}
			}
			
			//Special Case: If we in ISO-Designer, then always hide
			if (JVEnvironment.IsISODesigner)
			{
				jverProject = false;
			}
			
			// Every entry is assigned explicitly, so entries not named below become visible again
			// even if an earlier call hid them.
			foreach(ToolStripItem item in contextMenuCleaned.Items)
			{
				var tag = item.Tag as string;
				if (tag == "AddController" || tag == "DeleteController" || tag == "SetActiveCommService" || 
					tag == "AddCommService" || tag == "AddTagDB" || tag == "Project.AddTagDB" || tag == "AddFolder")
				{
					item.Visible = jverProject;
				}
				else if (tag == "AddMacro")
				{
					item.Visible = isISOPlatform;
				}
				else if (tag == "RemoveMacro")
				{
                    // RemoveMacro shows only on ISO platforms and only when the parent object's
                    // object pool item has at least two child objects; with 0 or 1 children it
                    // stays hidden.
                    if (!isISOPlatform)
                    {
					    item.Visible = false;
                    }
                    else
                    {
                        item.Visible = true;
                        JVItemBase jitem = node.Tag as JVItemBase;
                        if (jitem != null && jitem.Parent is JVObjectItem)
                        {
                            var obj = jitem.Parent as JVObjectItem;
                            if (Model.Instance.GetChildObjects(obj.NativeObjectPoolItem).Count < 2)
                            {
                                item.Visible = false;
                            }
                        }
                    }
				}
				else
				{
					item.Visible = true;
				}
			}
		}

		/// <summary>
		/// Same rules with two differences: for a tag that is not a workspace item the project
		/// comes from the nearest workspace ancestor and only isISOPlatform is taken from it,
		/// leaving jverProject true; and RemoveMacro is hidden when the node's own item has fewer
		/// than two child items.
		/// </summary>
		internal void HideUnsupportedCommands(ContextMenu contextMenuCleaned, Solnolia.Controls.TreeListView.Tree.TreeNodeAdv node)
		{
			if(contextMenuCleaned == null)
			{
				return;
			}
			bool jverProject = true;
			bool isISOPlatform = false;
			
			JVWorkspaceItemBase jwsItem = node.Tag as JVWorkspaceItemBase;
			
			if (jwsItem != null)
			{
				JVProjectItem project = jwsItem.Project;
				jverProject = project != null ? JVPlatformMgr.IsJVER(project.Platform) : false;
				isISOPlatform = project != null ? PlatformIdentification.IsISOPlatform(project.Platform, true) : false;
			}
			else
			{
				JVItemBase item = node.Tag as JVItemBase;
				JVItemBase current = item.Parent;
				// Climbs Parent links until a workspace item or the root; if none is found
				// isISOPlatform stays false.
				while (!(current is JVWorkspaceItemBase) && current != null)
				{
					current = current.Parent;
				}
				JVWorkspaceItemBase parentWs = current as JVWorkspaceItemBase;
				if (parentWs != null)
				{
					JVProjectItem project = parentWs.Project;
					isISOPlatform = project != null ? PlatformIdentification.IsISOPlatform(project.Platform, true) : false;
				}
			}
			
			//Special Case: If we in ISO-Designer, then always hide
			if (JVEnvironment.IsISODesigner)
			{
				jverProject = false;
			}
			
			foreach(MenuItem item in contextMenuCleaned.MenuItems)
			{
				var tag = item.Tag as string;
				if (tag == "AddController" || tag == "DeleteController" || tag == "SetActiveCommService" || 
					tag == "AddCommService" || tag == "AddTagDB" || tag == "Project.AddTagDB" || tag == "AddFolder")
				{
					item.Visible = jverProject;
				}
				else if (tag == "AddMacro" || tag == "RemoveMacro")
				{
					item.Visible = isISOPlatform;
					if (tag == "RemoveMacro" && item.Visible)
					{
						JVItemBase jitem = node.Tag as JVItemBase;
						if (jitem != null && jitem.Items.Count < 2)
						{
	                        item.Visible = false;
						}
					}
				}
				else
				{
					item.Visible = true;
				}
			}
		}

		
		/// <summary>
		/// Enables or disables entries for file items by their ItemType; item types other than
		/// Page, Folder and Resource leave the menu unchanged.
		/// </summary>
		private void AdjustContextMenu_JVFileItem(ContextMenuStrip menu, Solnolia.Controls.TreeListView.Tree.TreeNodeAdv node)
		{
			if(menu == null || node == null || node.Tag == null)
			{
				return;
			}
			
			JVFileItem item = node.Tag as JVFileItem;
			if(item != null)
			{
				switch(item.ItemType)
				{
					case WorkspaceItemType.Page:
						bool isStartPage = item.IsStartPage;
						foreach(ToolStripItem menuItem in menu.Items)
						{
							if(menuItem.Tag != null)
							{
								if(menuItem.Tag.ToString() == "SetActiveMask")
								{
									// Startpage darf nicht Startpage werden
									if(Model.Instance.IsAllowedAsStartPage(item))
									{
										// SetActiveMask is enabled only for a page the model
										// accepts as start page and that is not already the start
										// page.
										menuItem.Enabled = !isStartPage;
									}
									else
									{
										menuItem.Enabled = false;
									}
								}
								else if(menuItem.Tag.ToString() == "Delete")
								{
									// Delete is disabled for the start page, and also for any page
									// whose mask type the platform template marks MustExist, even
									// when it is not the start page.
									menuItem.Enabled = !isStartPage;

									// MaskTypen im Platform Template mit 'MaskInfo.MustExist' dürfen nicht gelöscht werden
									JVPlatformTemplate platformTemplate = JVPlatformMgr.GetPlatformTemplate(item.PlatformType);
									MaskInfo maskInfo = null;
									if(platformTemplate.TryGetMaskInfo(item.MaskType, out maskInfo))
									{
										if(maskInfo.MustExist)
										{
											menuItem.Enabled = false;
										}
									}
								}
							}
						}
						break;

					case WorkspaceItemType.Folder:
						// Im Explorer kann man nur leere Folder löschen
						bool folderEmpty = false;
						// Emptiness means no files and no subdirectories. Example: a folder with
						// one file disables Delete and sets the tooltip; an empty one enables it
						// and clears the tooltip.
						if(Directory.Exists(item.ItemPath))
						{
							DirectoryInfo folder = new DirectoryInfo(item.ItemPath);
							folderEmpty = folder.GetFiles().Length < 1 && folder.GetDirectories().Length < 1;
						}
						else
						{
							folderEmpty = true; // existiert der Folder auf dem Filesystem nicht, dann hat man "nichts"
						}
						foreach(ToolStripItem menuItem in menu.Items)
						{
							if(menuItem.Tag != null && menuItem.Tag.ToString() == "Delete")
							{
								menuItem.Enabled = folderEmpty;
								if (!folderEmpty)
								{
									menuItem.ToolTipText = "Cannot delete, because the folder is not empty!";
								}
								else
								{
									menuItem.ToolTipText = "";
								}
							}
						}	
						break;

					case WorkspaceItemType.Resource:
						// When IsResource is true, both SetActiveResource and Delete are disabled;
						// otherwise both are enabled.
						bool isResource = item.IsResource;
						foreach (ToolStripItem menuItem in menu.Items)
						{
							if (menuItem.Tag != null)
							{
								if (menuItem.Tag.ToString() == "SetActiveResource")
								{
									menuItem.Enabled = !isResource;
								}
								else if (menuItem.Tag.ToString() == "Delete")
								{
									menuItem.Enabled = !isResource;
								}
							}
						}
						break;
				}
			}
		}

		/// <summary>
		/// MenuItem counterpart; in the folder case only Enabled is set, since MenuItem has no
		/// tooltip to explain it.
		/// </summary>
		private void AdjustContextMenu_JVFileItem(ContextMenu menu, Solnolia.Controls.TreeListView.Tree.TreeNodeAdv node)
		{
			if(menu == null || node == null || node.Tag == null)
			{
				return;
			}
			
			JVFileItem item = node.Tag as JVFileItem;
			if(item != null)
			{
				switch(item.ItemType)
				{
					case WorkspaceItemType.Page:
						bool isStartPage = item.IsStartPage;
						foreach(MenuItem menuItem in menu.MenuItems)
						{
							if(menuItem.Tag != null)
							{
								if(menuItem.Tag.ToString() == "SetActiveMask")
								{
									// Startpage darf nicht Startpage werden
									if(Model.Instance.IsAllowedAsStartPage(item))
									{
										menuItem.Enabled = !isStartPage;
									}
									else
									{
										menuItem.Enabled = false;
									}
								}
								else if(menuItem.Tag.ToString() == "Delete")
								{
									menuItem.Enabled = !isStartPage;

									// MaskTypen im Platform Template mit 'MaskInfo.MustExist' dürfen nicht gelöscht werden
									JVPlatformTemplate platformTemplate = JVPlatformMgr.GetPlatformTemplate(item.PlatformType);
									MaskInfo maskInfo = null;
									if(platformTemplate.TryGetMaskInfo(item.MaskType, out maskInfo))
									{
										if(maskInfo.MustExist)
										{
											menuItem.Enabled = false;
										}
									}
								}
							}
						}
						break;

					case WorkspaceItemType.Folder:
						// Im Explorer kann man nur leere Folder löschen
						bool folderEmpty = false;
						if(Directory.Exists(item.ItemPath))
						{
							DirectoryInfo folder = new DirectoryInfo(item.ItemPath);
							folderEmpty = folder.GetFiles().Length < 1 && folder.GetDirectories().Length < 1;
						}
						else
						{
							folderEmpty = true; // existiert der Folder auf dem Filesystem nicht, dann hat man "nichts"
						}
						foreach(MenuItem menuItem in menu.MenuItems)
						{
							if(menuItem.Tag != null && menuItem.Tag.ToString() == "Delete")
							{
								menuItem.Enabled = folderEmpty;
							}
						}	
						break;

					case WorkspaceItemType.Resource:
						bool isResource = item.IsResource;
						foreach (MenuItem menuItem in menu.MenuItems)
						{
							if (menuItem.Tag != null)
							{
								if (menuItem.Tag.ToString() == "SetActiveResource")
								{
									menuItem.Enabled = !isResource;
								}
								else if (menuItem.Tag.ToString() == "Delete")
								{
									menuItem.Enabled = !isResource;
								}
							}
						}
						break;
				}
			}
		}

		/// <summary>
		/// Dispatches a menu tag string to its handler. The tags are the same Tag values the menu
		/// adjustment looks for; unknown tags are ignored, and AddTagDB and Project.AddTagDB share
		/// one handler.
		/// </summary>
		public void OnCommand(IJVView view, JVItemBase item, string sCommand)
		{
			System.Diagnostics.Trace.Write("JVWorkspaceController::OnContextMenuCommand(sCommand=" + sCommand+")\n");

			switch(sCommand)
			{
			case "AddProject":
				AddProject(view, item);
				break;
			case "ImportISOFile":
				ImportISOFile(view, item);
				break;
			case "SetActiveProject":
				SetActiveProject(view, item);
				break;
			case "SetActiveMask":
				SetActiveMask(view, item);
				break;
			case "SetActiveResource":
				SetActiveResource(view, item);
				break;
			case "SetActiveCommService":
				SetActiveCommService(view, item);
				break;
			case "SelectDeployLanguages":
				SelectDeployLanguages(view, item);
				break;
			case "ExportResourceToCSV":
				ExportResourceToCSV(view, item);
				break;
			case "ImportResourceFromCSV":
				ImportResourceFromCSV(view, item);
				break;
			case "AddMask":
				AddMask(view, item);
				break;
			case "AddFolder":
				AddFolder(view, item);
				break;
			case "AddCommService":
				AddCommService(view, item);
				break;
			case "AddResource":
				AddResource(view, item);
				break;
			case "AddTagDB":
			case "Project.AddTagDB":
				AddTagDB(view, item);
				break;
			case "AddFile":
				AddFile(view, item);
				break;
			case "AddEvent":
				AddEvent(view, item);
				break;
			case "RemoveEvent":
				RemoveEvent(view, item);
				break;
			case "Build":
				Build(view, item);
				break;
			case "CleanOutput":
				CleanOutput(view, item);
				break;
			case "Deploy":
				Deploy(view, item);
				break;
			case "Copy":
				Copy(view, item);
				break;
			case "Edit":
				Edit(view, item);
				break;
			case "Open":
				Open(view, item);
				break;
			case "Delete":
				Delete(view, item);
				break;
			case "Save":
				Save(view, item);
				break;
			case "OpenFolder":
				OpenFolder(view, item);
				break;
			case "Properties":
				Properties(view, item);
				break;
			case "Find":
				FindObjectByNameData(view, item);
				break;
			case "GotoObject":
				GotoObjectByID(view, item);
				break;
			case "AddController":
				AddController(view, item);
				break;
			case "DeleteController":
				DeleteController(view, item);
				break;
			case "DeleteDisplay":
				DeleteDisplay(view, item);
				break;
			case "AddDisplay":
				AddDisplay(view, item);
				break;
			case "SetActiveDisplay":
				SetActiveDisplay(view, item);
				break;
			case "AddMacro":
				AddMacro(view, item);
				break;
			case "RemoveMacro":
				RemoveMacro(view, item);
				break;
			case "RemoveObject":
				RemoveObject(view, item);
				break;
			case "BookmarkToggle":
				BookmarkToggle(view);
				break;
			case "BookmarkNext":
				BookmarkNext(view);
				break;
			case "BookmarkPrevious":
				BookmarkPrevious(view);
				break;
			case "BookmarkClear":
				BookmarkClear(view);
				break;
			case "EnableTooltips":
				ToggleShowTooltip(view);
				break;
			case "CollapseAll":
				CollapseAll(view, item);
				break;
			case "CollapseAllButThis":
				CollapseAllButThis(view, item);
				break;
			}
		}

		/// <summary>
		/// Null views are ignored; the same view added twice would receive every broadcast twice.
		/// </summary>
		public void AddView(IJVView view)
		{
			if(view != null)
			{
				m_listViews.Add (view);
			}
		}

		/// <summary>
		/// Returns the first registered view of that type, or null when no such window has
		/// registered, which callers must handle.
		/// </summary>
		public IJVView GetView(ViewType vt)
		{
			foreach (IJVView view in m_listViews)
			{
				if(view.GetViewType() == vt)
				{
					return view;
				}
			}
			return null;
		}

		public void UpdateViews(ViewUpdateHint hint)
		{
			foreach (IJVView view in m_listViews)
			{
				view.UpdateView(hint);
			}
		}

		/// <summary>
		/// A null item or a project item makes every view redraw fully; any other item redraws only
		/// its own node.
		/// </summary>
		public void UpdateItem(IJVItemBase item)
		{
			foreach (IJVView view in m_listViews)
			{
				if(item == null || item.GetType() == typeof(Solnolia.JVWorkspace.JVProjectItem))
				{
					view.Redraw();
				}
				else
				{
					view.RedrawItem (item);
				}
			}
		}

		/// <summary>
		/// The workspace model performs the insert; views are notified only when it returns an
		/// item, and nothing happens without a loaded workspace.
		/// </summary>
		public void InsertItem(Guid guidProject, long nParentTreeItemIdentifier, string sChildItemPath)
		{
			if(Model.Instance.WorkspaceItem != null)
			{
				JVItemBase item = Model.Instance.WorkspaceItem.InsertItem(
                                                guidProject,
						                        nParentTreeItemIdentifier,
						                        sChildItemPath);

				if(item != null)
				{
					foreach (IJVView view in m_listViews)
					{
						view.OnItemAdded(item);
					}
				}
			}
		}

		public void SelectItem(JVItemBase item)
		{
			foreach (IJVView view in m_listViews)
			{
				view.SelectItem(item);
			}
		}

		/// <summary>
		/// A pointer of 0 makes every view run a full update with the hint instead of refreshing a
		/// single object.
		/// </summary>
		public void RefreshViewItem(int ptrObject, ViewUpdateHint hint)
		{
			if(ptrObject == 0)
			{
				UpdateViews(hint);
				return;
			}
			foreach (IJVView view in m_listViews)
			{
				view.RefreshObject(ptrObject, hint);
			}
		}

		public void RefreshViewItem2(Guid guidObject, ViewUpdateHint hint)
		{
			//Guid == Guid.Empty means refresh all
			if (guidObject == Guid.Empty)
			{
				UpdateViews(hint);
				return;
			}
			foreach (IJVView view in m_listViews)
			{
				view.RefreshObject2(guidObject, hint);
			}
		}

		public void RefreshViewEventItem(int ptrObject, int nEventID)
		{
		}

		#endregion

		
		#region "Publically callable methods - NOT Marshalled to Host applications"
		/// <summary>
		/// Only tests that the model singleton exists, not that a workspace is loaded.
		/// </summary>
		public bool CanCreateNewWorkspace()
		{
			return Model.Instance != null;
		}

		/// <summary>
		/// Needs the workspace view: without it nothing happens, and called off its thread it
		/// re-posts itself to that view and returns. The workspace is loaded only if creating it
		/// succeeded.
		/// </summary>
		public void CreateNewWorkspace()
		{
			if(!CanCreateNewWorkspace())
			{
				return;
			}

			JVWorkspaceView view = GetView(ViewType.Workspace) as JVWorkspaceView;
			if(view == null)
			{// Fenster noch nicht offen!
				return;
			}

			if (view.InvokeRequired)
			{
				view.BeginInvoke(new Action(CreateNewWorkspace));
				return;
			}
			
			DlgCreateWorkspace dlg = new DlgCreateWorkspace();
			
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				if(Model.Instance.CreateNewWorkspace(dlg.FullPath))
				{
					Model.Instance.LoadWorkspace(dlg.FullPath, true);
				}
			}
		}

		public bool CanAddNewProject()
		{
			// Falls noch kein gültiger Workspace erzeugt ist, dann kann man auch keine neues Projekt erzeugen
			return Model.Instance != null;
		}

		/// <summary>
		/// Routes the import through the GUI thread with no owner view, so the dialog is shown
		/// without an owner window.
		/// </summary>
		public void ImportISOObjectFile(string ISOObjectFile)
		{
			GuiThread.Instance.ExecuteRequest(new Action<IJVView, string>(ImportISOObjectFile), null, ISOObjectFile);
		}

		/// <summary>
		/// After the dialog either a new workspace is created and loaded or the current one is
		/// kept; if no workspace item exists afterwards the import stops. The project is added
		/// without the masks a new project normally gets, and the host then fills it from the
		/// object pool file through the sink.
		/// </summary>
		private void ImportISOObjectFile(IJVView view, string ISOObjectFile)
		{
			DlgImportISOObjectPool importISOISOObjectPool = new DlgImportISOObjectPool();
			importISOISOObjectPool.ISOObjectpoolFullFileName = ISOObjectFile;
			
			if (importISOISOObjectPool.ShowDialog(view) == DialogResult.OK)
			{
				if (!importISOISOObjectPool.AddToCurrentWorkspace)
				{
					if (Model.Instance.CreateNewWorkspace(importISOISOObjectPool.WorkspacePath))
					{
						Model.Instance.LoadWorkspace(importISOISOObjectPool.WorkspacePath, true);
					}
				}

				//WorkspaceItem needs to be created
				if(Model.Instance.WorkspaceItem == null)
				{
					return;
				}

				bool addNeededMasks = false;
				JVProjectItem projectItem = Model.Instance.WorkspaceItem.AddProject(importISOISOObjectPool.ProjectPath, importISOISOObjectPool.PlatformType, importISOISOObjectPool.DisplayTemplate, importISOISOObjectPool.DisplayName, importISOISOObjectPool.AddExisting, addNeededMasks);
				if(projectItem == null)
				{
					return;
				}		
				Model.Instance.ComSink.OnImportISOObjectPool(projectItem.Guid, importISOISOObjectPool.ISOObjectpoolFullFileName);
			}
		}
		
		/// <summary>
		/// Same thread and window checks as CreateNewWorkspace, then the regular add-project
		/// command runs on the workspace item.
		/// </summary>
		public void AddNewProject()
		{
			if(!CanAddNewProject())
			{
				return;
			}

			JVWorkspaceView workspaceView = GetView(ViewType.Workspace) as JVWorkspaceView;
			if(workspaceView == null)
			{// Fenster noch nicht offen, so what!
				return;
			}

			if (workspaceView.InvokeRequired)
			{
				workspaceView.BeginInvoke(new Action(AddNewProject));
				return;
			}
			
			AddProject(workspaceView, Model.Instance.WorkspaceItem);
		}

		/// <summary>
		/// After the model opens the project, the host is told to load the active project's object
		/// pool, provided a sink exists and the workspace is valid.
		/// </summary>
		public void ShellOpenProject(string sNewProjectName)
		{
			Model.Instance.ShellOpenProject(sNewProjectName);
			if( ComSink != null && Model.Instance.IsValidWorkspace() &&
				Model.Instance.WorkspaceItem.ActiveProject != null)
			{
				ComSink.OnLoadObjectPool(Model.Instance.WorkspaceItem.ActiveProject.Guid, ViewUpdateHint.WorkspaceLoaded);
			}
		}

		/// <summary>
		/// Forwarded to the host; with no sink set the call does nothing.
		/// </summary>
		public void ShowDockWnd(DockWndType type, bool bShow)
		{
			if( ComSink != null)
			{
				ComSink.OnShowDockingWindow( type, bShow);
			}
		}

		/// <summary>
		/// The folder is created next to the parent's file, in Path.GetDirectoryName of its
		/// ItemPath, which must exist on disk. The new folder is taken to be the parent's last
		/// child after Model.AddFolder and is announced to the given view, or to the workspace view
		/// when none is given.
		/// </summary>
		public void AddFolder(IJVView view, JVItemBase item)
		{
			if (GuiThread.Instance.InvokeRequired)
			{
				GuiThread.Instance.BeginInvoke(new Action<IJVView, JVItemBase>(AddFolder), view, item);
				return;
			}
			
			JVWorkspaceItemBase parentItem = item as JVWorkspaceItemBase;
			if(parentItem == null)
			{
				return;
			}

			// the parentItem is at least a project item, so the project always exists !
			string path = Path.GetDirectoryName(parentItem.ItemPath);
			if(!Directory.Exists(path))
			{
				return;
			}
			
			DlgAddFolder dlg = new DlgAddFolder(item);
			if(dlg.ShowDialog() == DialogResult.Cancel)
			{
				return;
			}

			Model.Instance.AddFolder(parentItem, dlg.FolderName);
			(view ?? GetView(ViewType.Workspace))?.OnItemAdded(parentItem.Items[parentItem.Items.Count - 1]);
		}

		/// <summary>
		/// Host entry point: finds the parent file item by Guid and reuses the menu handler with a
		/// null view.
		/// </summary>
		public void AddFolder(Guid guidParent)
		{
			if (GuiThread.Instance.InvokeRequired)
			{
				GuiThread.Instance.BeginInvoke(new Action<Guid>(AddFolder), guidParent);
				return;
			}
			
			JVFileItem parentFileItem = Model.Instance.GetFileItemFromGuid(guidParent);
			if(parentFileItem == null)
			{
				return;
			}		
			
			AddFolder(null, parentFileItem);
		}

		public void AddFile(Guid guidProject)
		{
		}

		/// <summary>
		/// Adds a mask beneath the parent found by Guid, with the workspace view as dialog owner,
		/// then inserts and selects it there; a missing parent or view means no action.
		/// </summary>
		public void AddPage(Guid guidParent)
		{
			if (GuiThread.Instance.InvokeRequired)
			{
				GuiThread.Instance.BeginInvoke(new Action<Guid>(AddPage), guidParent);
				return;
			}

			JVWorkspaceItemBase parentItem = Model.Instance.GetItemFromGuid(guidParent);
			if(parentItem == null)
			{
				return;
			}
			IJVView workspaceView = GetView(ViewType.Workspace);
			if(workspaceView == null)
			{
				return;
			}
			
			JVFileItem addedItem;
			if(AddMaskWithDialog(workspaceView, parentItem, out addedItem) == DialogResult.OK)
			{
				workspaceView.OnItemAdded(addedItem);
				workspaceView.SelectItem(addedItem);
			}
		}

		public void RemoveFile(Guid guidFileItem)
		{
		}

		/// <summary>
		/// Moves a file node to another parent and optionally moves the file on disk; refused while
		/// the project has unsaved changes.
		/// </summary>
		public void MoveFile(JVFileItem fileItem, JVWorkspaceItemBase targetItem)
		{
			if(fileItem == null || targetItem == null)
			{
				return;
			}

			JVWorkspaceItemBase parentItem = fileItem.Parent as JVWorkspaceItemBase;
			if(parentItem == null)
			{
				return;
			}

			if(fileItem.Project.IsModified)
			{
				MessageBox.Show("Cannot move file,because the project was modified. Please save the project and try it again.", "Move File", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			// Paths are compared in forward-slash form with one trailing slash and ignoring case.
			// Example: C:\ws\p\a.x gives C:/ws/p/, a target folder C:\WS\P gives C:/WS/P/; these
			// count as equal, so no prompt appears and only the tree position changes.
			string sourcePath = Path.GetDirectoryName(fileItem.ItemPath).Replace('\\', '/');
			if(!sourcePath.EndsWith("/")) { sourcePath += "/"; }
			string targetPath = "";
			// A folder target is itself the destination; for any other target, such as a mask
			// file, its containing directory is.
			if(targetItem.ItemType == WorkspaceItemType.Folder)
			{
				targetPath = targetItem.ItemPath.Replace('\\', '/'); // targetItem ist ein Folder
			}
			else
			{
				targetPath = Path.GetDirectoryName(targetItem.ItemPath).Replace('\\', '/'); // zB Maskdatei oder anderes 
			}
			if(!targetPath.EndsWith("/")) { targetPath += "/"; }

			bool moveFirstTry = false;
			if(!sourcePath.Equals(targetPath, StringComparison.OrdinalIgnoreCase))
			{
				// Yes moves the file on disk, No keeps it in place and only re-parents the node as
				// a link, and Cancel returns before anything changes.
				DialogResult res = MessageBox.Show("Do You want to move the file to the new location? \n\nClick Yes to move, click No to create a link or click Cancel to abort the operation.", "Move file", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
				switch(res)
				{
					case DialogResult.Yes:
						moveFirstTry = true;
						break;
					case DialogResult.No:
						moveFirstTry = false;
						break;
					default:
						return;
				}
			}
			
			if(moveFirstTry)
			{
				string sourceFileName = fileItem.ItemPath;
				string targetFileName = targetPath + Path.GetFileName( fileItem.ItemPath );

				// An existing target file is never overwritten. If the source file is already
				// gone, File.Move is skipped and the item is simply repointed at the target name.
				if(File.Exists(targetFileName) && File.Exists(sourceFileName))
				{
					MessageBox.Show("Cannot move file, because a file with the same name exists already at the target location!", "Error: Move File", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}

				try
				{					
					if(!File.Exists(targetFileName) && File.Exists(sourceFileName))
					{
						File.Move(sourceFileName, targetFileName);
					}
				}
				catch(Exception ex)
				{
					MessageBox.Show("Move operation failed!", "Error: Move File", MessageBoxButtons.OK, MessageBoxIcon.Error);
					System.Diagnostics.Trace.TraceError(ex.Message);
					return;
				}
				
				// Set only after the move succeeded, so a failed move leaves the item's path
				// unchanged.
				fileItem.ItemPath = targetFileName;

				if (fileItem.ItemType == WorkspaceItemType.Page)
				{
					// Pages get their related object pool recalculated for the new location.
					Model.Instance.RecalcMaskRelatedObjectPool(fileItem);
				}
				
				if(ComSink != null)
				{
					ComSink.OnFileMoved(fileItem.Project.Guid, sourceFileName, targetFileName);
				}
			}

			// Re-parenting happens for both the move and the link case; icons are cleared so they
			// are looked up again for the new position.
			parentItem.RemoveChild(fileItem, false);
			targetItem.Items.Add(fileItem);
			fileItem.Parent = targetItem;

			switch(fileItem.ItemType)
			{
				case WorkspaceItemType.Page:
					fileItem.Icon = null;
					if(fileItem.CommServiceFile != null)
					{
						fileItem.CommServiceFile.RecalcIsLink();
						fileItem.CommServiceFile.Icon = null;
					}
					break;
				case WorkspaceItemType.CommServices:
					targetItem.ResetCommServiceIcons();
					parentItem.ResetCommServiceIcons();
					break;
				default:
					fileItem.Icon = null;
					break;
			}

			// Uses the workspace view without a null check; both old and new parents rebuild their
			// children before the moved node is selected.
			GetView(ViewType.Workspace).RefreshObject2(parentItem.Guid, ViewUpdateHint.RefreshChildren);
			GetView(ViewType.Workspace).RefreshObject2(targetItem.Guid, ViewUpdateHint.RefreshChildren);
			GetView(ViewType.Workspace).SelectItem(fileItem);

			// Pages and communication services are saved with the second flag set, other files
			// with it cleared.
			if(fileItem.ItemType == WorkspaceItemType.Page || fileItem.ItemType == WorkspaceItemType.CommServices)
			{
				fileItem.Project.Save(true, true);
			}
			else
			{
				fileItem.Project.Save(true, false);
			}
			GetView(ViewType.Workspace).Redraw();
		}

		/// <summary>
		/// Looks the item up in the workspace cache, with Guid.Empty falling back to the workspace
		/// item itself; every registered workspace view is asked to show its properties dialog.
		/// </summary>
		public void ShowProperties(Guid guidItem)
		{
			if(Model.Instance.WorkspaceItem == null) return;

			JVWorkspaceItemBase item = Model.Instance.WorkspaceItem.GetFromItemCache(guidItem);
			if(item == null)
			{
				if(guidItem == System.Guid.Empty)
				{
					item = Model.Instance.WorkspaceItem;
				}
				
				if(item == null)
					return;
			}

			JVWorkspaceView view = null;
			foreach (IJVView iview in m_listViews)
			{
				view = iview as JVWorkspaceView;
				if(view != null)
				{
					view.ShowPropertiesDlg(item);
				}
			}
		}
		
		public void SetActiveProject(Guid guidProject)
		{
		}
		
		/// <summary>
		/// True when any view of the requested type, or any view for ViewType.Any, has a project
		/// item selected; other selections do not count.
		/// </summary>
		public bool CheckFileSaveEnabled(ViewType vt)
		{
			foreach (IJVView view in m_listViews)
			{
				if(vt == ViewType.Any || view.GetViewType() == vt)
				{
					JVWorkspaceItemBase item = view.GetSelectedItem() as JVWorkspaceItemBase;
					if(item != null && item.GetType() == typeof(Solnolia.JVWorkspace.JVProjectItem))
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Returns the Guid of the first selected project item among matching views; other
		/// selections are skipped and Guid.Empty means none was found.
		/// </summary>
		public Guid GetSelectedFileItem(ViewType vt)
		{
			foreach (IJVView view in m_listViews)
			{
				if(vt == ViewType.Any || view.GetViewType() == vt)
				{
					JVWorkspaceItemBase item = view.GetSelectedItem() as JVWorkspaceItemBase;
					if(item != null && item.GetType() == typeof(Solnolia.JVWorkspace.JVProjectItem))
					{
						return item.Guid;
					}
				}
			}
			return System.Guid.Empty;
		}

		/// <summary>
		/// Native pointer of the first selected object item among matching views, IntPtr.Zero when
		/// there is none.
		/// </summary>
		public IntPtr GetSelectedObjectItem(ViewType vt)
		{
			foreach (IJVView view in m_listViews)
			{
				if (vt == ViewType.Any || view.GetViewType() == vt)
				{
					JVObjectItem item = view.GetSelectedItem() as JVObjectItem;
					if (item != null)
					{
						return item.RawObjectPtr;						
					}
				}
			}
			return IntPtr.Zero;			
		}


		/// <summary>
		/// Marshals to the GUI thread, then saves each selected project in matching views; a
		/// failing selection lookup is traced and that view is skipped.
		/// </summary>
		public void SaveSelectedFileItem(ViewType vt)
		{
			if (GuiThread.Instance.InvokeRequired)
			{
				GuiThread.Instance.BeginInvoke(new Action<ViewType>(SaveSelectedFileItem), vt);
				return;
			}
			
			foreach (IJVView view in m_listViews)
			{
				if(vt == ViewType.Any || view.GetViewType() == vt)
				{
					JVWorkspaceItemBase item = null;
					try
					{
						item = view.GetSelectedItem() as JVWorkspaceItemBase;
					}
					catch(Exception exc)
					{
						Solnolia.JVWorkspace.Model.Instance.TraceEvent(JVTraceEventType.Error, 0,
							"Save failed: Cannot find selected Item. \n" + exc.Message);
					}
					bool all = true;
					if(item is JVProjectItem)
					{
						((JVProjectItem)item).SaveToFile(all);
					}
				}
			}
		}

		/// <summary>
		/// LanguageList has no dock window, so a LanguageList query returns false at the first
		/// hidden view. Otherwise the result is true if any matching view is visible. Example:
		/// Workspace visible and Resource hidden gives false for LanguageList and true for
		/// Workspace.
		/// </summary>
		public bool IsViewVisible(ViewType vt)
		{
			bool bIsVisible = false;
			foreach (IJVView view in m_listViews)
			{
				if(vt == ViewType.LanguageList && !view.IsVisible())
				{ // es gibt kein Dock Fenster für ViewType.LanguageList
					return false;
				}
				
				if(view.GetViewType() == vt || vt == ViewType.Any)
				{
					bIsVisible = bIsVisible || view.IsVisible();
				}
			}
			return bIsVisible;
		}
		#endregion
		
		#region "Privacy"
		
		/// <summary>
		/// Shows the dialog for a project with recorded compatibility items at most once per five
		/// seconds. Example: with no entry lastShow is an hour ago, so the dialog shows and now is
		/// stored; a second call 2 s later finds 2 s &lt; 5 s and returns.
		/// </summary>
		public void ShowDocumentCompatibilityInfo(Guid guidItem)
		{
			JVProjectItem jvProject = Model.Instance.GetProjectFromGuid(guidItem);
			if (jvProject == null || !jvProject.CompatibilityHandler.HasItems)
			{
				return;
			}

			if (!jvProject.CompatibilityHandler.HasItems)
			{
				return;
			}
			
			// Verhindert das doppelte anzeigen des Dialogs beim Start
			DateTime lastShow = DateTime.Now.AddHours(-1);
			if (m_dictShowCompatibilityInfoHistory.ContainsKey(jvProject.Guid))
			{
				lastShow = m_dictShowCompatibilityInfoHistory[jvProject.Guid];
			}
			
			if (DateTime.Now - lastShow < new TimeSpan(0,0,5))
			{
				return;
			}
			
			m_dictShowCompatibilityInfoHistory[jvProject.Guid] = DateTime.Now;
			
			Solnolia.JVWorkspaceView.Dialogs.DlgShowCompatibilityInfo dlg = new Solnolia.JVWorkspaceView.Dialogs.DlgShowCompatibilityInfo(jvProject);
			dlg.ShowDialog();
		}
		
		/// <summary>
		/// Only the first registered workspace view is asked.
		/// </summary>
		public bool HasBookmarks()
		{
			foreach (IJVView view in m_listViews)
			{
				if(view is JVWorkspaceView)
				{
					return (view as JVWorkspaceView).HasBookmarks();
				}
			}
			return false;
		}

		/// <summary>
		/// The toggle, next and delete-all helpers act on every registered workspace view, unlike
		/// HasBookmarks.
		/// </summary>
		public void DoBookmarkToggle()
		{
			foreach (IJVView view in m_listViews)
			{
				if(view is JVWorkspaceView)
				{
					(view as JVWorkspaceView).DoBookmarkToggle();
				}
			}
		}

		public void DoBookmarkNext(bool bDown)
		{
			foreach (IJVView view in m_listViews)
			{
				if(view is JVWorkspaceView)
				{
					(view as JVWorkspaceView).DoBookmarkNext(bDown);
				}
			}
		}

		public void DoDeleteAllBookmarks()
		{
			foreach (IJVView view in m_listViews)
			{
				if(view is JVWorkspaceView)
				{
					(view as JVWorkspaceView).DoDeleteAllBookmarks();
				}
			}
		}

		/// <summary>
		/// Flips the view's tooltip flag; a view throwing NotImplementedException is ignored
		/// silently, any other error is traced.
		/// </summary>
		internal void ToggleShowTooltip(IJVView view)
		{
			try
			{
				view.SetShowTooltip(!view.GetShowTooltip());
			}
			catch (Exception exc)
			{
				if(exc.GetType() != typeof(NotImplementedException))
				{
					Model.Instance.TraceEvent(JVTraceEventType.Error, 0, "cannot change tooltip flag " + exc.Message);
				}
			}
		}

		public void SetShowTooltip(ViewType vt, bool value)
		{
			IJVView view = GetView(vt);
			if(view != null)
			{
				view.SetShowTooltip(value);
			}
		}

		/// <summary>
		/// false when no view of that type is registered.
		/// </summary>
		public bool GetShowTooltip(ViewType vt)
		{
			IJVView view = GetView(vt);
			if(view != null)
			{
				return view.GetShowTooltip();
			}
			return false;
		}

		/// <summary>
		/// The host passes native object pointers as ints; each is widened to IntPtr to form the
		/// context path that the workspace view selects within the project.
		/// </summary>
		public void SelectObjectContext(Guid guiProject, int[] context)
		{
			List<IntPtr> c = new List<IntPtr>();
			for (int i = 0; i < context.Length; ++i)
			{
				c.Add((System.IntPtr)context[i]);
			}

			JVWorkspaceView view = GetView(ViewType.Workspace) as JVWorkspaceView;
			if (view == null)
			{
				return;
			}

			JVProjectItem project = Model.Instance.WorkspaceItem.GetProjectFromGuid(guiProject);

			view.SelectObjectContext(project, c);
		}
		#endregion


		#region "Command Handler"
		/// <summary>
		/// Adds a project through a dialog whose kind depends on ISO designer mode. When the dialog
		/// asks for a new workspace it is created and loaded first, and a failed creation ends the
		/// command.
		/// </summary>
		private void AddProject(IJVView view, JVItemBase item)
		{
			ConversionType conversionType = default(ConversionType);
			IDlgAddProject dlg;
			if(JVEnvironment.IsISODesigner)
			{
				dlg = new DlgAddISOProject();
			}
			else
			{
				dlg = new DlgAddProject();
			}
			if(dlg.ShowDialog(view) == DialogResult.OK)
			{
				JVProjectItem projectItem = null;
				if (!dlg.AddToCurrentWorkspace)
				{
					if (Model.Instance.CreateNewWorkspace(dlg.WorkspacePath))
					{
						Model.Instance.LoadWorkspace(dlg.WorkspacePath, false, true);
					}
					else
					{
						return;
					}
				}

				//WorkspaceItem needs to be created
				if(Model.Instance.WorkspaceItem == null)
				{
					return;
				}

				// Masks are generated only for a brand-new project; an existing one already has
				// its own.
				bool addNeededMasks = !dlg.AddExisting;
				try
				{
					string projectFileName = dlg.ProjectPath;
					if (dlg.AddExisting)
					{
						CJVERProjectConverter converter = new CJVERProjectConverter();

						// An existing project that needs conversion is first converted into a
						// user-chosen folder, and the converted project is added instead of the
						// original.
						bool needConversion = converter.IsConversionNeeded(dlg.ProjectPath, out conversionType);
						if (needConversion)
						{
							//Frage den User, das Projekt zu konvertieren
							string sMsg = converter.GetResourceString("CONVERSION_MESSAGE");
							string sCaption = converter.GetResourceString("CONVERSION_CAPTION");
							
							if (DialogResult.OK != MessageBox.Show(view, sMsg, sCaption, MessageBoxButtons.OKCancel, MessageBoxIcon.Question))
							{
								return;
							}
							
							//Wenn OK, dann erstelle konvertiertes Projekt in ein Zielverzeichnis
							FolderBrowserDialog browseFolder = new FolderBrowserDialog();
							browseFolder.Description = converter.GetResourceString("SELECT_CONVERSION_FOLDER");
							browseFolder.ShowNewFolderButton = true;
							if (DialogResult.OK != browseFolder.ShowDialog(view))
							{
								return;
							}
							
							string targetPath = browseFolder.SelectedPath;

							
							// The conversion target must exist and be completely empty; for
							// example a folder holding one leftover file is refused.
							DirectoryInfo di = new DirectoryInfo(targetPath);
							if(!di.Exists)
							{
								sMsg = "Directory does not exist \nConversion stopped";
								MessageBox.Show(view, sMsg, sCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
								return;
							}
							if(di.GetFiles().Length != 0 || di.GetDirectories().Length != 0)
							{
								sMsg = converter.GetResourceString("CONVERSION_FOLDER_NOT_EMPTY");
								MessageBox.Show(view, sMsg, sCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
								return;
							}

							// do the conversion
							bool bconvertResult = converter.DoConvert(false, dlg.ProjectPath, ref targetPath, conversionType | ConversionType.conversionDialog);
							converter.ShowConversionLog(targetPath, bconvertResult);
							if(!bconvertResult)
							{
								return;
							}

							projectFileName = targetPath;
						}
					}

					projectItem = Model.Instance.WorkspaceItem.AddProject(projectFileName, dlg.PlatformType,
						                                              dlg.DisplayTemplate, dlg.DisplayName, dlg.AddExisting, addNeededMasks);
				}
				catch (Exception exc)
				{
					// Joins the whole inner-exception chain into one text, e.g. outer A with inner
					// B gives "A \nB"; the trace gets it with line breaks replaced by spaces, the
					// message box keeps them.
					string msg = exc.Message;
					while (exc.InnerException != null)
					{
						msg += " \n" + exc.InnerException.Message;
						exc = exc.InnerException;
					}
					Model.Instance.traceSource.TraceEvent(TraceEventType.Error, 0,
						"Error adding a new project:" + msg.Replace('\n', ' '));

					MessageBox.Show(view, msg, "Error adding a new project", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				
				if(projectItem == null)
				{
					MessageBox.Show(view, "Cannot add project", "Error adding a new project", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}

				// item tracks what gets selected at the end: the project, then its visual folder,
				// then the last page opened.
				item = projectItem;

				var workspaceController = GetView(ViewType.Workspace);
				var resourceView = GetView(ViewType.Resource);			//this view is set invisible, when available see WJVWorkspaceView

				//Only add mask files immediately when a new project is added to the current workspace
				if (dlg.AddToCurrentWorkspace && !dlg.AddExisting)
				{
					// For a new project in the current workspace, nodes are inserted one by one
					// into the workspace, resource and hardware views instead of rebuilding the
					// views.
					workspaceController.OnItemAdded(projectItem);
					resourceView?.OnItemAdded(projectItem);
					GetView(ViewType.Hardware)?.OnItemAdded(projectItem);
					if(projectItem.VisuFolderItem != null)
					{
						workspaceController.OnItemAdded(projectItem.VisuFolderItem);
						item = projectItem.VisuFolderItem;
					}
					var pListItems = new List<JVWorkspaceItemBase>();
					projectItem.FindChildItems(WorkspaceItemType.Page, true, pListItems);
					foreach(var pItem in pListItems)
					{
						workspaceController.OnItemAdded(pItem);
						var fileItem = pItem as JVFileItem;
						// Every page is opened except Generics masks on a JVER platform.
						if(fileItem == null || fileItem.MaskType != MaskType.Generics ||
							  !PlatformIdentification.IsJVERPlatform(projectItem.Platform, false))
						{
							Open(workspaceController, pItem);
							item = pItem;
						}
					}
					workspaceController.SelectItem(item);
				}
				else if(dlg.AddExisting)
				{
					if(ComSink != null)
					{
						// An existing project only needs the host to load its object pool.
						ComSink.OnLoadObjectPool(projectItem.Guid, ViewUpdateHint.WorkspaceLoaded);
					}
				}
				else	//Only when creating a new project add mask files
				{
					UpdateViews( ViewUpdateHint.WorkspaceLoaded ); //UpdateViews will crash if view item count differs
					var pListItems = new List<JVWorkspaceItemBase>();
					projectItem.FindChildItems(WorkspaceItemType.Page, true, pListItems);
					foreach(var pItem in pListItems)
					{
						workspaceController.OnItemAdded(pItem);
						var fileItem = pItem as JVFileItem;
						if(fileItem == null || fileItem.MaskType != MaskType.Generics ||
							 !PlatformIdentification.IsJVERPlatform(projectItem.Platform, false))
						{
							Open(workspaceController, pItem);
							item = pItem;
						}
					}
					workspaceController.SelectItem(item);
				}

				// Finally a new project gets one more mask dialog; if a mask is added it is
				// opened, the project is saved with all and enforce set, and the mask is selected.
				workspaceController.Expand(projectItem, true);
				JVFileItem newMask;
				if (!dlg.AddExisting && AddMaskWithDialog(workspaceController, projectItem, out newMask) == DialogResult.OK)
				{
					workspaceController.OnItemAdded(newMask);
					Open(workspaceController, newMask);
					const bool all = true;
					const bool enforce = true;
					projectItem.Save(all, enforce);
					workspaceController.SelectItem(newMask);
				}
			}
		}

		private void ImportISOFile(IJVView view, JVItemBase item)
		{
			// Passes an empty file name so the import dialog starts without a preset object pool
			// file.
			ImportISOObjectFile( view, "");
		}

		/// <summary>
		/// Only a project that is not already active and whose parent is the workspace item is
		/// switched; the view is redrawn afterwards.
		/// </summary>
		private void SetActiveProject(IJVView view, JVItemBase item)
		{
			if(item == null)
			{
				return;
			}

			JVProjectItem projectItem = item as JVProjectItem;
			if(projectItem == null)
			{
				return;
			}

			if(projectItem.IsActiveProject)
			{
				return;
			}
			
			JVWorkspaceItem wsItem = projectItem.Parent as JVWorkspaceItem;
			if(wsItem == null)
			{
				return;
			}

			wsItem.ActiveProject = projectItem;
			if(view!=null)
			{
				view.Redraw();
			}
		}

		/// <summary>
		/// With the system stress flag set, the active mask switches 1000 times back and forth
		/// between this page and the project's start page; the real switch always follows.
		/// </summary>
		private void SetActiveMask(IJVView view, JVItemBase item)
		{
			if(item == null)
			{
				return;
			}
			
			JVFileItem fileItem = item as JVFileItem;
			if(fileItem == null)
			{
				return;
			}

			JVSystemStressFlag stressTestFlag = new JVSystemStressFlag();
			if(stressTestFlag.GetStressFlag())
			{
				JVFileItem startPage = fileItem.Project.StartPage;
				for(int i = 0; i < 1000; ++i)
				{
					Model.Instance.SetActiveMask(fileItem);
					Model.Instance.SetActiveMask(startPage);
				}
			}
			
			Model.Instance.SetActiveMask(fileItem);

			if(view!=null)
			{
				view.Redraw();
			}
		}

		/// <summary>
		/// Only resource items are accepted; the project's resource file is replaced and all of the
		/// project's resource icons are reset before the redraw.
		/// </summary>
		private void SetActiveResource(IJVView view, JVItemBase item)
		{
			if(item == null)
			{
				return;
			}
			
			JVFileItem fileItem = item as JVFileItem;
			if(fileItem == null)
			{
				return;
			}
			
			if (fileItem.ItemType != WorkspaceItemType.Resource)
			{// Eigentlich dürfte dies garnicht vorkommen, dann man für andere Items
			 // das Context Menu auf "Set as Resource File" nicht stellen
				return;
			}

			JVResourceItem ri = fileItem as JVResourceItem;
			if(ri == null)
			{
				return;
			}
			
			fileItem.Project.ResourceFile = ri;
			Model.Instance.ResetResourceIcons(fileItem.Project);
			if(view != null)
			{
				view.Redraw();
			}
		}

		/// <summary>
		/// The previous comm service is read before the switch so that the old node, the new node
		/// and the project are all redrawn afterwards; a model exception shows a message and skips
		/// the redraw.
		/// </summary>
		private void SetActiveCommService(IJVView view, JVItemBase item)
		{
			JVFileItem fileItem = item as JVFileItem;
			if(fileItem == null)
			{
				MessageBox.Show(view, "Wrong item in SetActiveCommService");
				return;
			}
			
			if (fileItem.ItemType != WorkspaceItemType.CommServices)
			{
				MessageBox.Show(view, "Wrong item in SetActiveCommService, it's not a Communication Service");
				return;
			}

			JVWorkspaceItemBase parent = fileItem.Parent as JVWorkspaceItemBase;
			JVFileItem previous = parent != null ? parent.CommServiceFile : null;

			try
			{
				Model.Instance.SetActiceCommService(fileItem);
			}
			catch (Exception ex)
			{
				MessageBox.Show(view, ex.Message, "Set Active Comm Service failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			
			UpdateItem(previous);
			UpdateItem(fileItem);
			UpdateItem(fileItem.Project);
		}

		/// <summary>
		/// Offers the host's resource languages; the model is changed only when the returned
		/// excluded-language string differs from the stored one.
		/// </summary>
		private void SelectDeployLanguages(IJVView view, JVItemBase item)
		{
			JVWorkspaceItemBase wsItem = item as JVWorkspaceItemBase;
			if(wsItem == null)
			{
				return;
			}
			JVProjectItem projectItem = wsItem.Project;

			if(projectItem != null)
			{
				ProjectUserOptions uo = projectItem.ProjectUserOptions;
				if(uo != null)
				{
					DeploymentOptions deployOptions = uo.DeploymentOptions;
					if(deployOptions != null)
					{
						string ResLanguages = Model.Instance.ComSink.GetResourceLanguageInfoXML(projectItem.Guid);

						DlgLanguagesToDeploy dlgDeploy = new DlgLanguagesToDeploy(ResLanguages, deployOptions.GetLanguagesNotToDeploy());
						if(dlgDeploy.ShowDialog(view) == DialogResult.OK)
						{
							string newLangNotToDeploy = dlgDeploy.GetLanguagesNotToDeploy();
							if(deployOptions.GetLanguagesNotToDeploy() != newLangNotToDeploy)
							{
								Model.Instance.SetLanguagesNotToDeploy(projectItem.Guid, newLangNotToDeploy);
							}
						}
					}
				}
			}
		}

		private void ExportResourceToCSV(IJVView view, JVItemBase item)
		{
			JVResourceItem res =  item as JVResourceItem;
			if(res == null || res.Project == null)
			{
				MessageBox.Show(view, "Please select a valid resource-file.", Solnolia.JVWorkspaceView.Properties.Resources.Text_ExportResourceToCSV, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			
			// bGoThroughWinComponent is true only when the file is the project's hardware resource
			// item and the platform is ISO.
			bool bGoThroughWinComponent = false;
			if(res == res.Project.HardwareItem.ResourceItem)
			{
				bGoThroughWinComponent = PlatformIdentification.IsISOPlatform(res.Project.Platform, true);
			}
			DlgExportResourceToCSV macroDlg = new DlgExportResourceToCSV(res.Languages);
			if(macroDlg.ShowDialog() == DialogResult.OK)
			{
				List<JVResourceLanguageSelectionItem> LanguageSelection = macroDlg.LanguageSelection;
				// The language choice is sent as XML: a Languages root with one Language element
				// per entry holding Name, LocaleID and Selected as "1" or "0".
				XmlDocument xmldoc = new XmlDocument();
				XmlNode languages = xmldoc.CreateElement("Languages");
				xmldoc.AppendChild(languages);
				foreach(JVResourceLanguageSelectionItem lang in LanguageSelection)
				{
					XmlNode languageNode = xmldoc.CreateElement("Language");
					languages.AppendChild(languageNode);
					XmlUtils.CreateAndAppendProperty(languageNode, "Name", lang.Name, false);
					XmlUtils.CreateAndAppendProperty(languageNode, "LocaleID", JVConvert.toString(lang.LocaleID), false);
					XmlUtils.CreateAndAppendProperty(languageNode, "Selected", lang.Selected ? "1" : "0", false);
				}
				string ResLanguages = xmldoc.InnerXml;

				// Exact string comparison of the chosen CSV path against the resource file path.
				if(macroDlg.CSVFileName == res.ItemPath)
				{
					MessageBox.Show(view, "The CSV-File must not have the same name as the resource-file", "Error in " + Solnolia.JVWorkspaceView.Properties.Resources.Text_ExportResourceToCSV, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}

				// The sink call runs on a pool task while this thread waits for it. The reply is
				// XML whose first child carries MessageText and MessageType; MessageType becomes
				// the message box icon, with Information as the default given to the conversion.
				System.Threading.Tasks.Task<string> taskResult = System.Threading.Tasks.Task<string>.Factory.StartNew (ExportResource, new object[] {res.ItemPath, macroDlg.CSVFileName, ResLanguages, bGoThroughWinComponent});
				taskResult.Wait();
				
				XmlDocument xmlResultdoc = new XmlDocument();
				xmlResultdoc.LoadXml(taskResult.Result);
				string text = XmlUtils.GetXmlProperty(xmlResultdoc.FirstChild, "MessageText");
				MessageBoxIcon icon = (MessageBoxIcon)JVConvert.toInt(XmlUtils.GetXmlProperty(xmlResultdoc.FirstChild, "MessageType"), (int)MessageBoxIcon.Information);
				MessageBox.Show(view, text, Solnolia.JVWorkspaceView.Properties.Resources.Text_ExportResourceToCSV, MessageBoxButtons.OK, icon);
			}
		}

		/// <summary>
		/// Runs on the task; the array order must match the one built in ExportResourceToCSV:
		/// resource path, CSV path, language XML, routing flag.
		/// </summary>
		private string ExportResource (object state)
		{
			var array = state as object[];
			var resFileName = (string) array[0];
			var csvFileName = (string) array[1];
			var resLanguages = (string) array[2];
			var bGoThroughWinComponent = (bool) array[3];
			return ComSink.OnExportResourceToCSV( resFileName, csvFileName, resLanguages, bGoThroughWinComponent);
		}

		/// <summary>
		/// Import counterpart: the chosen CSV's folder is remembered for the next dialog, the host
		/// call runs on an awaited task, and its XML reply is shown the same way as for export.
		/// </summary>
		private void ImportResourceFromCSV(IJVView view, JVItemBase item)
		{
			JVResourceItem res =  item as JVResourceItem;
			if(res == null || res.Project == null)
			{
				MessageBox.Show(view, "Please select a valid resource-file.", Solnolia.JVWorkspaceView.Properties.Resources.Text_ExportResourceToCSV, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			bool bGoThroughWinComponent = false;
			if(res == res.Project.HardwareItem.ResourceItem)
			{
				bGoThroughWinComponent = PlatformIdentification.IsISOPlatform(res.Project.Platform, true);
			}

			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.AddExtension = true;
			openFileDialog.Filter = "CSV-File (*.csv)|*.csv|All files (*.*)|*.*";
			openFileDialog.Title = "Import Resource from CSV-File";
			openFileDialog.CheckFileExists = true;
			openFileDialog.InitialDirectory = JVEnvironment.ActualFolder;

			if (openFileDialog.ShowDialog() == DialogResult.OK)
			{
				JVEnvironment.ActualFolder = Path.GetDirectoryName(openFileDialog.FileName);
				Task<string> taskResult = Task<string>.Factory.StartNew (ImportResource,
				                                                          new object[]{
					                                                          res.Project.Guid,
                                                                             res.ItemPath,
                                                                             openFileDialog.FileName,
                                                                             bGoThroughWinComponent});
				taskResult.Wait();
				XmlDocument xmlResultdoc = new XmlDocument();
				xmlResultdoc.LoadXml(taskResult.Result);
				string text = XmlUtils.GetXmlProperty(xmlResultdoc.FirstChild, "MessageText");
				MessageBoxIcon icon = (MessageBoxIcon)JVConvert.toInt(XmlUtils.GetXmlProperty(xmlResultdoc.FirstChild, "MessageType"), (int)MessageBoxIcon.Information);
				MessageBox.Show(view, text, Solnolia.JVWorkspaceView.Properties.Resources.Text_ImportResourceToCSV, MessageBoxButtons.OK, icon);
			}
		}
		
		/// <summary>
		/// Array order: project Guid, resource path, CSV path, routing flag.
		/// </summary>
		private string ImportResource(object state)
		{
			var array = state as object[];
			var projectGuid = (Guid) array[0];
			var resFile = (string) array[1];
			var csvFile = (string) array[2];
			var bGoThroughWinComponent = (bool) array[3];
			return ComSink.OnImportResourceFromCSV(projectGuid, resFile, csvFile, bGoThroughWinComponent);
		}
		
		/// <summary>
		/// The new mask is inserted and selected in the calling view only when the dialog
		/// completed.
		/// </summary>
		private void AddMask(IJVView view, JVItemBase item)
		{
			JVFileItem newMask;
			if(AddMaskWithDialog(view, item, out newMask) == DialogResult.OK)
			{
				view.OnItemAdded(newMask);
				view.SelectItem(newMask);
			}
		}

		/// <summary>
		/// Resolves where the new mask file goes: a project uses its visual folder node if present,
		/// otherwise itself, with the project file's directory; a visual folder uses its own file's
		/// directory; a Folder file item uses its own path. Any other item, or an empty folder,
		/// returns Cancel with newMask null.
		/// </summary>
		private DialogResult AddMaskWithDialog(IJVView view, JVItemBase item, out JVFileItem newMask)
		{
			newMask = null;
			DlgAddMask dlg = new DlgAddMask(item);

			if(dlg.ShowDialog(view) == DialogResult.OK)
			{
				// 1. Add File-Name
				string folder = "";
				JVWorkspaceItemBase baseItem = null;
				JVProjectItem projItem = item as JVProjectItem;
				if (projItem != null) // Masken Folder fehlt im Projekt-Template wegen Kompatibilität
				{
					if (projItem.VisuFolderItem != null)
					{
						baseItem = projItem.VisuFolderItem;
					}
					else
					{
						baseItem = projItem;
					}
					folder = Path.GetDirectoryName(projItem.ItemPath);
				}
				if(baseItem == null)
				{
					JVVisuFolderItem visuFolderItem = item as JVVisuFolderItem;
					if(visuFolderItem != null)
					{
						baseItem = visuFolderItem;
						folder = Path.GetDirectoryName(visuFolderItem.ItemPath);
					}
				}
				if(baseItem == null)
				{
					JVFileItem fileItem = item as JVFileItem;
					if(fileItem != null && fileItem.ItemType == WorkspaceItemType.Folder)
					{
						baseItem = fileItem;
						folder = fileItem.ItemPath;
					}
				}
				if(baseItem == null || string.IsNullOrEmpty(folder))
				{
					return DialogResult.Cancel;
				}
				// Normalized to the platform separator with exactly one trailing separator, e.g. a
				// project in /ws/p and mask name Main give /ws/p/Main plus the EXT_JVI extension.
				folder = folder.Replace('/', Path.DirectorySeparatorChar);
				if(!folder.EndsWith(Path.DirectorySeparatorChar.ToString())) { folder += Path.DirectorySeparatorChar; }
				
				projItem = baseItem.Project;
				string newMaskName = folder + dlg.MaskName + ResFile.EXT_JVI;
				newMask = Model.Instance.AddNewMask(projItem, baseItem, newMaskName, 
                                                    dlg.MaskType, dlg.MaskName, dlg.ObjectID);
				// The mask becomes the start page when the dialog asked for it, and is opened
				// before OK is returned.
				if(dlg.IsSetAsStartPage)
				{
					Model.Instance.SetActiveMask(newMask);
				}
				Open(view, newMask);

				return DialogResult.OK;
			}

			return DialogResult.Cancel;
		}

		/// <summary>
		/// Host entry point: resolves the parent by Guid and runs the dialog on the GUI thread with
		/// the first workspace view as owner; without a workspace view nothing happens.
		/// </summary>
		public void AddCommService(Guid guidParent)
		{
			JVItemBase item = Model.Instance.WorkspaceItem.FindItemFromGuid(guidParent);
			if(item == null)
			{
				Model.Instance.traceSource.TraceEvent(TraceEventType.Error, 0, "Project not found. Cannot add communication service");
				return;
			}

			JVWorkspaceView view;
			foreach (IJVView iview in m_listViews)
			{
				view = iview as JVWorkspaceView;
				if (view != null)
				{
					GuiThread.Instance.ExecuteRequest(new Action<IJVView, JVItemBase>(AddCommService), view, item);
					break;
				}
			}
		}
		
		private void AddCommService(IJVView view, JVItemBase item)
		{
			JetJet32TestConnectionUITypeEditor x = new JetJet32TestConnectionUITypeEditor();
			
			JVWorkspaceItemBase wsItem = item as JVWorkspaceItemBase;
			if(wsItem == null)
			{
				return;
			}

			// Requires a project with hardware and a controller list; controllers without
			// ControllerData are not offered in the dialog.
			JVProjectItem project = wsItem.Project;
			if(project == null || project.HardwareItem == null)
			{
				return;
			}

			JVHardwareItem hardwareItem = project.HardwareItem;
			if(hardwareItem.ControllerListItem == null)
			{
				return;
			}

			// Zero controllers ends with a hint instead of the dialog.
			if(hardwareItem.ControllerListItem.Items.Count < 1)
			{
				MessageBox.Show("There are no controllers defined. Please add at least one controller, before adding a communication service.", "Add Communication Service", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			
			List<ControllerSelection> ControllerList = new List<ControllerSelection>();
			foreach(JVControllerItem controllerItem in hardwareItem.ControllerListItem.Items)
			{
				if(controllerItem.ControllerData != null)
				{
					ControllerSelection cs = new ControllerSelection();
					cs.Controller = controllerItem.ControllerData;
					ControllerList.Add(cs);
				}
			}
			
			DlgAddNewCommunicationService commServiceDlg = new DlgAddNewCommunicationService(wsItem);
			commServiceDlg.Selection = ControllerList;
			
			if(commServiceDlg.ShowDialog(view) == DialogResult.OK)
			{
				JVFileItem commServiceItem = null;
				// An existing file is placed under the item's path by file name only; a node
				// already at that path is refused, and the file is copied with overwrite unless it
				// already is that same file.
				if (commServiceDlg.ShouldAddExistingFile)
				{
					string fileName = Path.GetFileName(commServiceDlg.ExistingFilePath);
					string src = JetFileUtils.MakeAbsolutePath(wsItem.ItemPath, fileName, false);
					if (wsItem.FindByPath(src) != null)
					{
						MessageBox.Show(view, "Cannot add Communication Service, because a Service with the FilePath exits already!", "Error adding an existing Communication Service", MessageBoxButtons.OK, MessageBoxIcon.Information);
						return;
					}

					if (JVConvert.ToCompareablePath(commServiceDlg.ExistingFilePath) != JVConvert.ToCompareablePath(src))
					{
						FileInfo fileInfo = new FileInfo(commServiceDlg.ExistingFilePath);
						try
						{
							fileInfo.CopyTo(src, true);
						}
						catch(Exception exc)
						{
							Model.Instance.traceSource.TraceEvent(TraceEventType.Error, 0, "Cannot add existing Communication Service: " + exc.Message);
							MessageBox.Show(view, "Cannot add existing Communication Service", "Error creating or loading file", MessageBoxButtons.OK, MessageBoxIcon.Error);
							return;
						}
					}
					commServiceItem = Model.Instance.AddNewCommunicationService(wsItem, src);
				}
				else
				{
					// A new service gets the controllers ticked in the dialog.
					var selectedControllerList = new List<JVControllerData>();
					foreach(var controllerSelection in commServiceDlg.Selection)
					{
						if(controllerSelection.Selected)
						{
							selectedControllerList.Add(controllerSelection.Controller);
						}
					}
					commServiceItem = Model.Instance.AddNewCommunicationService(wsItem, commServiceDlg.CommServiceFullFileName, selectedControllerList);
				}
				// The service node is inserted, the project redrawn and the service file opened in
				// the host.
				view.OnItemAdded(commServiceItem);
				UpdateItem(project);
				ComSink.OnOpenDocument(project.Guid, commServiceItem.ItemPath);
			}
		}
		
		/// <summary>
		/// Same pattern as AddCommService(Guid): first workspace view as owner, GUI thread via
		/// ExecuteRequest.
		/// </summary>
		public void AddResource(Guid guidProject)
		{
			JVItemBase item = Model.Instance.WorkspaceItem.FindItemFromGuid(guidProject);
			if(item == null)
			{
				Model.Instance.traceSource.TraceEvent(TraceEventType.Error, 0, "Project not found. Cannot add resource");
				return;
			}

			JVWorkspaceView view;
			foreach (IJVView iview in m_listViews)
			{
				view = iview as JVWorkspaceView;
				if (view != null)
				{
					GuiThread.Instance.ExecuteRequest(new Action<IJVView, JVItemBase>(AddResource), view, item);
					break;
				}
			}
		}
		
		private void AddResource(IJVView view, JVItemBase item)
		{
			JVHardwareItem hardwareItem = item as JVHardwareItem;
			// A hardware item without a resource file makes the host create one at the hardware's
			// ResourceFileName, skipping the dialog.
			if(hardwareItem != null) // bevor man zum Default Handling geht!
			{// wenn man von außen als Item die HardwareItem übergibt
				// dann bedeutet dies, dass man noch keine Resource-Datei hat!
				if(!hardwareItem.HasResourceItem())
				{
					Model.Instance.ComSink.OnCreateNewDocument(hardwareItem.Project.Guid, hardwareItem.ResourceFileName);
					return;
				}
			}
			
			JVWorkspaceItemBase targetItem = item as JVWorkspaceItemBase;
			if(targetItem == null)
			{
				return;
			}

			if(targetItem.Project == null)
			{
				return;
			}

			DlgAddResource dlg = new DlgAddResource(targetItem);
			if(dlg.ShowDialog(view) == DialogResult.OK)
			{
				// The dialog's name is resolved against the project path, and the extension check
				// decides whether ReplaceFileExtension sets jrc.
				string fullPath = JetFileUtils.MakeAbsolutePath(targetItem.Project.ProjectPath, dlg.newFileName, false);

				// correct the given extension to miminize confusion
				FileInfo fileInfo = new FileInfo(fullPath);
				if (string.Compare(fileInfo.Extension, "jrc", true) != 0)
				{
					fullPath = JetFileUtils.ReplaceFileExtension(fullPath, "jrc");
				}

				fileInfo = new FileInfo(fullPath);

				// The node is added before the host call so that a failure can remove it again and
				// leave the tree as it was; an existing file is opened, a missing one created.
				JVResourceItem resourceItem = new JVResourceItem(targetItem, fullPath);
				resourceItem.SetStandardLanguages();
				
				targetItem.Items.Add(resourceItem);
				try
				{
					if(fileInfo.Exists)
					{
						ComSink.OnOpenDocument(targetItem.Project.Guid, fullPath);
					}
					else
					{
						Model.Instance.ComSink.OnCreateNewDocument(targetItem.Project.Guid, fullPath);
					}
				}
				catch(Exception ex)
				{
					Model.Instance.traceSource.TraceEvent(TraceEventType.Error, 0, "Cannot create or load resource-file: " + ex.Message);
					targetItem.Items.Remove(resourceItem);
					MessageBox.Show(view, "Cannot create or load resource-file", "Error creating or loading file", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				
				// Becomes the resource file only when added directly to a project that has none
				// yet.
				if(targetItem == targetItem.Project && targetItem.ResourceFile == null)
				{
					targetItem.ResourceFile = resourceItem;
				}
				view.OnItemAdded(resourceItem);
			}
		}
		
		private void AddFile( IJVView view, JVItemBase item)
		{
			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.Filter = "All files (*.*)|*.*";
			openFileDialog.Title = "Open File";
			openFileDialog.Multiselect = false;
			openFileDialog.CheckFileExists = true;
			openFileDialog.InitialDirectory = Model.Instance.GetActualFolder();

			if (openFileDialog.ShowDialog(view) == DialogResult.OK)
			{
				// The chosen folder is remembered before the target is checked, so even a rejected
				// add updates it.
				Model.Instance.SetActualFolder(Path.GetDirectoryName(openFileDialog.FileName));

				JVWorkspaceItemBase targetItem = item as JVWorkspaceItemBase;
				if (targetItem == null)
				{
					Model.Instance.traceSource.TraceEvent(TraceEventType.Error, 0, "Add File: ", "Cannot add a file to this item");
					MessageBox.Show(view, "Cannot add a file to this item.", "Add File", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				
				try
				{
					// check if file already exists in list
					string newfileName = Path.GetFileName(openFileDialog.FileName);
					// Only direct children of the target are compared, by file name ignoring case.
					foreach(JVWorkspaceItemBase file in targetItem.Items)
					{
						JVFileItem fileInItem = file as JVFileItem;
						if(fileInItem != null)
						{
							if(fileInItem.Name.Equals(newfileName, StringComparison.InvariantCultureIgnoreCase))
							{
								MessageBox.Show(view, "A file with the same name already exists", "Cannot add file", MessageBoxButtons.OK, MessageBoxIcon.Information);
								return;
							}
						}
					}
					// The answer becomes the copy flag passed to Model.AddFile.
					bool copyFile = DialogResult.Yes == MessageBox.Show(view, "Copy to project folder?", "Add File", MessageBoxButtons.YesNo, MessageBoxIcon.Question,  MessageBoxDefaultButton.Button1);
					
					var added = Model.Instance.AddFile(targetItem, openFileDialog.FileName, copyFile);
					if (added != null)
					{
						view.OnItemAdded(added);
						UpdateItem(added.Project);
					}
				}
				catch (Exception exc)
				{
					Model.Instance.traceSource.TraceEvent(TraceEventType.Error, 0, "Add File: ", exc.Message.ToString());
					MessageBox.Show(view, exc.Message.ToString(), "Add File", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		private void AddTagDB(IJVView view, JVItemBase item)
		{
			OpenFileDialog openFileDialog = new OpenFileDialog ();

			string ext;
			// The file filter uses the extension that the type table gives for tag database files.
			JVTypes.TryGetExtensionFromWorkspaceItemType (WorkspaceItemType.TagDBFile, out ext);
			openFileDialog.Filter = string.Format ("TagDB Files(*{0})|*{0}|All files (*.*)|*.*", ext);
			openFileDialog.Title = "Open TagDB File";
			openFileDialog.Multiselect = false;
			openFileDialog.CheckFileExists = true;
			openFileDialog.InitialDirectory = JVEnvironment.ActualFolder;

			if (openFileDialog.ShowDialog (view) == DialogResult.OK)
			{
				JVEnvironment.ActualFolder = Path.GetDirectoryName (openFileDialog.FileName);
				string sourceFileName = openFileDialog.FileName;
				
				JVWorkspaceItemBase targetItem = item as JVWorkspaceItemBase;
				if (targetItem == null)
				{
					Model.Instance.traceSource.TraceEvent(TraceEventType.Error, 0, "Add TagDB: ", "This item cannot get a TagDB File");
					MessageBox.Show(view, "This item cannot get a TagDB File", "Add TagDB File", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				try
				{
					FileInfo sourceFileInfo = new FileInfo(sourceFileName);
					FileInfo targetFileInfo = new FileInfo(targetItem.Project.ProjectPath);
					bool copyFile = true;
					
					// A file already in the project file's folder is never copied; otherwise the
					// user decides.
					if (sourceFileInfo.DirectoryName == targetFileInfo.DirectoryName)
					{
						copyFile = false;
					}
					else
					{
						copyFile = DialogResult.Yes == MessageBox.Show(view, "Copy to project folder?", "Add TagDB File", MessageBoxButtons.YesNo, MessageBoxIcon.Question,  MessageBoxDefaultButton.Button1);
					}

                    // Add the TagDB File
                    var added = Model.Instance.AddTagDBFile(targetItem, sourceFileName, copyFile);
					if (added != null)
					{
						view.OnItemAdded(added);
						UpdateItem(added.Project);
					}
				}
				catch (Exception exc)
				{
					Model.Instance.traceSource.TraceEvent(TraceEventType.Error, 0, "Add TagDB: ", exc.Message.ToString());
					MessageBox.Show(view, exc.Message.ToString(), "Add TagDB File", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}
		
		/// <summary>
		/// Non-event objects and pages can both receive an event through the host; objects are
		/// addressed by native pointer, pages by their Guid.
		/// </summary>
		private void AddEvent(IJVView view, JVItemBase item)
		{
			JVObjectItem objectItem = item as JVObjectItem;
			JVFileItem fileItem = item as JVFileItem;
			
			if(objectItem != null && objectItem.Project != null && objectItem.ObjectType != JVObjectItem.NativeObjectType.Event)
			{
				IntPtr ptr = objectItem.RawObjectPtr;
				ComSink.OnAddEventToObjectItem(objectItem.Project.Guid, objectItem.RawObjectPtr);
			}
			else if (fileItem != null && fileItem.ItemType == WorkspaceItemType.Page && fileItem.Project != null)
			{
                ComSink.OnAddEventToMaskItem(fileItem.Project.Guid, fileItem.Guid);
			}
		}

		/// <summary>
		/// Only event objects are removed. Under an object, the parent's and the event's pointers
		/// go to the host; otherwise the owning file item is found through an Objects node or
		/// directly, and only a Page owner is handled.
		/// </summary>
		private void RemoveEvent(IJVView view, JVItemBase item)
		{
			JVObjectItem objectItem = item as JVObjectItem;
			if (objectItem == null || objectItem.ObjectType != JVObjectItem.NativeObjectType.Event)
			{ // nur Events dürfen entfernt werden
				return;
			}
			
			if (objectItem != null && objectItem.Project != null)
			{
				IntPtr ptr = objectItem.RawObjectPtr;
				JVObjectItem eventObjItem = objectItem.Parent as JVObjectItem;
				if (eventObjItem != null)
				{
					Model.Instance.ComSink.OnRemoveEventFromObjectItem(objectItem.Project.Guid, eventObjItem.RawObjectPtr, objectItem.RawObjectPtr);
				}
				else
				{
					JVObjectsItem eventObjsItem = objectItem.Parent as JVObjectsItem;
					JVFileItem fileItem = null;
					if (eventObjsItem != null)
					{
						fileItem = eventObjsItem.Parent as JVFileItem;
					}
					else
					{
						fileItem = objectItem.Parent as JVFileItem;
					}
					
					if (fileItem.ItemType == WorkspaceItemType.Page)
					{
						Model.Instance.ComSink.OnRemoveEventFromMaskItem(objectItem.Project.Guid, fileItem.Guid, objectItem.RawObjectPtr);
					}
				}
			}
		}
		
		/// <summary>
		/// The last two entries of the event's context path are the owner (mask or object pool
		/// object) and the event itself; fewer than two means the event is not attached, and the
		/// command is refused.
		/// </summary>
		private void AddMacro(IJVView view, JVItemBase item)
		{
			JVObjectItem objectItem = item as JVObjectItem;
			if (objectItem == null || objectItem.ObjectType != JVObjectItem.NativeObjectType.Event || objectItem.Project == null)
			{
				return;
			}
			ArrayList context = objectItem.ContextWithMask;
			if (context.Count < 2)
			{
				MessageBox.Show(view, "Cannot Add Macro, the event must be assigned to a mask or objectpool-object", "Error add macro", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			
			IntPtr maskOp = (IntPtr) context[context.Count -2];
			IntPtr eventOP = (IntPtr) context[context.Count -1];
			ComSink.OnAddMacroToEvent(objectItem.Project.Guid, maskOp, eventOP);
		}
		
		/// <summary>
		/// Needs a workspace view, since the macro is identified by its node index in that view's
		/// selection together with the object item.
		/// </summary>
		private void RemoveMacro(IJVView view, JVItemBase item)
		{
			JVObjectItem objectItem = item as JVObjectItem;
			JVWorkspaceView jvWsPage = view as JVWorkspaceView;
			if (jvWsPage == null)
			{
				return;
			}
			
			int listItemPos = jvWsPage.GetSelectItemNodeIndex();
			
			if (objectItem != null && objectItem.ObjectType == JVObjectItem.NativeObjectType.Macro && objectItem.Project != null)
			{
				if (!Model.Instance.RemoveMacroFomEvent(objectItem, listItemPos))
				{
					MessageBox.Show(view, "Cannot remove Macro", "Error removing macro", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}
		
		/// <summary>
		/// Model errors are shown in a message box instead of being propagated.
		/// </summary>
		private void RemoveObject(IJVView view, JVItemBase item)
		{
			JVObjectItem objectItem = item as JVObjectItem;
			
			try
			{
				Model.Instance.RemoveObjectFromParentItem(objectItem);
			}
			catch(Exception exc)
			{
				MessageBox.Show(view, exc.Message, "Error removing object", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		
		/// <summary>
		/// Build, CleanOutput and Deploy share this project lookup: workspace items and object
		/// items lead to their project, other items do nothing.
		/// </summary>
		private void Build(IJVView view, JVItemBase item)
		{
			JVProjectItem project = null;
			if(item is JVWorkspaceItemBase)
			{
				project = (item as JVWorkspaceItemBase).Project;
			}
			else if (item is JVObjectItem)
			{
				project = (item as JVObjectItem).Project;
			}
			
			if(project == null)
			{
				return;
			}
			
			Model.Instance.Compile(project);
		}
		
		private void CleanOutput(IJVView view, JVItemBase item)
		{
			JVProjectItem project = null;
			if(item is JVWorkspaceItemBase)
			{
				project = (item as JVWorkspaceItemBase).Project;
			}
			else if (item is JVObjectItem)
			{
				project = (item as JVObjectItem).Project;
			}
			
			if(project == null)
			{
				return;
			}
			
			Model.Instance.CleanOutput(project);
		}
		
		private void Deploy(IJVView view, JVItemBase item)
		{
			JVProjectItem project = null;
			if(item is JVWorkspaceItemBase)
			{
				project = (item as JVWorkspaceItemBase).Project;
			}
			else if (item is JVObjectItem)
			{
				project = (item as JVObjectItem).Project;
			}
			
			if(project == null)
			{
				return;
			}
			
			Model.Instance.Deploy(project);
		}

		private void Copy(IJVView view, JVItemBase item)
		{
			// Nothing reaches the clipboard when no data object can be built.
			DataObject dataObject = PrepareDataObject(item);
			if( dataObject == null)
			{
				return;
			}
			Clipboard.SetDataObject(dataObject);
		}
		
		/// <summary>
		/// Builds the copy payload: object items of the supported kinds carry the host's drag XML
		/// under two custom formats and as text, the item itself under the workspace item format,
		/// and a bitmap when the host supplies one; file items carry only the item reference.
		/// </summary>
		public DataObject PrepareDataObject(JVItemBase item)
		{
			if ( item == null)
			{
				return null;
			}
			JVObjectItem objItem = item as JVObjectItem;
			if ( objItem != null)
			{
				switch(objItem.ObjectType)
				{
					case Solnolia.JVWorkspace.JVObjectItem.NativeObjectType.DrawingSurface:
					case Solnolia.JVWorkspace.JVObjectItem.NativeObjectType.Window:
					case Solnolia.JVWorkspace.JVObjectItem.NativeObjectType.Mask:
					case Solnolia.JVWorkspace.JVObjectItem.NativeObjectType.VirtualMask:
					case Solnolia.JVWorkspace.JVObjectItem.NativeObjectType.VisuObjectPool:
					case Solnolia.JVWorkspace.JVObjectItem.NativeObjectType.ObjectPoolObject:
					case Solnolia.JVWorkspace.JVObjectItem.NativeObjectType.Function:
						break;
					default:
						return null;	// Macro, Event und andere Objekte werden nicht mit Copy unterstützt
				}
				
				string sDragInfoXML = "";
				// Durch das empfangene Objekt kann man Copy unterstützen
				DataObject dataObject = new DataObject();				
				int pPicture = 0;
				try
				{
					// A host failure is logged as information and yields null, so the copy does
					// nothing.
					Model.Instance.ComSink.GetDragDropInfoXML(objItem.Project.Guid, objItem.NativeObjectPoolItem.RawObjectPtr, out sDragInfoXML, out pPicture);
				}
				catch(Exception exc)
				{
					Model.Instance.traceSource.TraceEvent(TraceEventType.Information, 0, "Exception during drag/drop", exc.Message);
					return null;
				}
				var formatXML =			DataFormats.GetFormat("JetViewSoft-DragInfo-XML");
				var formatmXML =		DataFormats.GetFormat("JetViewSoft-DragInfo-Managed-XML");
				var formatPointer =		DataFormats.GetFormat("JetViewSoft-DragInfo-Workspace-ItemBase");
				dataObject.SetData( formatmXML.Name, string.Copy(sDragInfoXML));
				dataObject.SetData( formatXML.Name, string.Copy(sDragInfoXML));
				dataObject.SetText( string.Copy(sDragInfoXML));
				dataObject.SetData( formatPointer.Name, objItem);	
				// a bitmap handle of 64-bit Mono does not fit the int the IDE hands, so it may be none here
				if (pPicture != 0)
				{
					// The bitmap handle is wrapped in an Image and a clone of it is placed in the
					// data object.
					Image image = Image.FromHbitmap((IntPtr)pPicture);
					dataObject.SetImage( (Image) image.Clone());
				}
				
				return dataObject;
			}
			JVFileItem fileItem = item as JVFileItem;
			if(fileItem != null)
			{
				DataObject dataObject = new DataObject();				
				var formatPointer =		DataFormats.GetFormat("JetViewSoft-DragInfo-Workspace-ItemBase");
				dataObject.SetData( formatPointer.Name, fileItem);
				return dataObject;
			}
			
			return null;
		}
		
		/// <summary>
		/// Other files open through the desktop opener; objects other than events are edited in the
		/// host, with Guid.Empty sent for a missing project or mask.
		/// </summary>
		private void Edit(IJVView view, JVItemBase item)
		{
			JVFileItem fileItem = item as JVFileItem;
			if(fileItem != null && fileItem.ItemType == WorkspaceItemType.Other)
			{
				ShellExecute(IntPtr.Zero, "edit", fileItem.ItemPath, "", "", ShowCommands.SW_SHOWNOACTIVATE);
				return;
			}
			
			JVObjectItem objItem = item as JVObjectItem;
			if (objItem != null)
			{
				if (objItem.ObjectType == JVObjectItem.NativeObjectType.Event)
					return;
				
				ComSink.OnEditObjectItem((objItem.Project != null) ? objItem.Project.Guid : Guid.Empty, 
										 (objItem.Mask != null) ? objItem.Mask.Guid : Guid.Empty ,
										 objItem.Context.GetEnumerator());
			}
		}

		/// <summary>
		/// Order matters: the hardware resource item opens through the hardware's ResourceFileName
		/// before the generic file handling; Other files go to the desktop opener and every other
		/// file item to the host.
		/// </summary>
		private void Open(IJVView view, JVItemBase item)
		{
			JVWorkspaceItemBase objItem = item as JVWorkspaceItemBase;
			if (objItem == null)
			{
				return;
			}

			if(objItem.Project.HardwareItem.HasResourceItem() && objItem.Project.HardwareItem.ResourceItem == item)
			{
				ComSink.OnOpenDocument(objItem.Project.Guid, objItem.Project.HardwareItem.ResourceFileName);
				return;
			}

			JVFileItem fileItem = item as JVFileItem;
			if (fileItem != null)
			{
				if(fileItem.ItemType == WorkspaceItemType.Other)
				{
					ShellExecute(IntPtr.Zero, "open", fileItem.ItemPath, "", "", ShowCommands.SW_SHOWNOACTIVATE);
					return;
				}
				ComSink.OnOpenDocument(fileItem.Project.Guid, fileItem.ItemPath);
				return;
			}

			MessageBox.Show("Not implemented yet!");
			
		}
		
		/// <summary>
		/// Projects are confirmed through a dialog that can also remove them from disk; unsaved
		/// changes are saved first unless the files are being removed, and every view selects the
		/// workspace node before the project goes.
		/// </summary>
		private void Delete(IJVView view, JVItemBase item)
		{
			if(item is JVProjectItem)
			{// ProjectItems are handled immediately and not via idle time like JVItemBase stuff
				JVProjectItem projectItem = item  as JVProjectItem;
				DlgDeleteItem dlg = new DlgDeleteItem("Remove: " + projectItem.Name, "Do You really want to delete the selected project ?", true);
				if(dlg.ShowDialog() == DialogResult.Cancel)
				{
					return;
				}

				if(projectItem.IsModified && !dlg.RemoveFromDisk)
				{ // Pending changes need to be saved first before the project removal
					bool all = true;
					bool enforce = true;
					projectItem.Save(all, enforce);
				}

				foreach (IJVView workspaceView in m_listViews)
				{
					workspaceView.SelectItem(Model.Instance.WorkspaceItem);
				}
				Model.Instance.RemoveProject(projectItem, dlg.RemoveFromDisk);
			}
			else
			{
				JVFileItem fileItem = item as JVFileItem;
				if(fileItem != null)
				{
					if(fileItem.ItemType == WorkspaceItemType.Page)
					{
						var projectItem = fileItem.Project;
						if (projectItem == null)
						{
							Model.Instance.TraceEvent(Solnolia.Common.DataTypes.JetViewSystem.JVTraceEventType.Error, 0, string.Format("Cannot delete {0}, it doesn't belong to a project",fileItem.Name));
							return;
						}

					    // A page may be deleted unless its mask type is unique in the platform
					    // template or it is the start page; a refused deletion ends without any
					    // message.
					    bool deletionOfMaskIsAllowed = true;

					    var platformTemplate = JVPlatformMgr.GetPlatformTemplate(projectItem.Platform);
					    
					    foreach(var maskInfo in platformTemplate.MaskInfoList)
					    {
					        if(maskInfo.MaskType == fileItem.MaskType)
					        {
					            deletionOfMaskIsAllowed = ! maskInfo.IsUnique;
					            break;
					        }
					    }

						if(fileItem == fileItem.Project.StartPage)
						{
							deletionOfMaskIsAllowed = false;
						}

						if(deletionOfMaskIsAllowed)
						{
							if(MessageBox.Show("Do You really want to delete '" + Path.GetFileName(fileItem.ItemPath) + "'?", JVEnvironment.AppName,  MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
							{
								return;
							}
						}

						// Delete the mask directly (without modeless Dialog)
						if (deletionOfMaskIsAllowed && projectItem.IsModified)
						{
							// A modified project must be saved first; after the save prompt the
							// command ends either way, and the user has to delete again.
							if(MessageBox.Show(string.Format("You must save your changes before deleting a mask \nSave project '{0}' now?", projectItem.Name.Trim(new[] {('*')})),
								JVEnvironment.AppName, MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
							{
								bool all = true;
								bool enforce = true;
								projectItem.Save(all, enforce);
							}
							return;
						}
						
                        if (deletionOfMaskIsAllowed)
						{
							// After the model removes the mask the project is saved; the log entry
							// is written only when that save reports success.
							if (Model.Instance.RemoveMask(fileItem.Project, fileItem))
							{
								bool all = true;
								bool enforce = true;

								// project modify flag must be set back to false
								if (projectItem.Save(all, enforce))
								{
							        projectItem.Save(all, enforce);
									Model.Instance.TraceEvent(JVTraceEventType.Information, 0, string.Format("Mask {0} deleted from project {1}", fileItem.Name, projectItem.Name.Trim(new[] {('*')})));
								}
							}
						}
					}
					else if(fileItem.ItemType == WorkspaceItemType.Folder)
					{
						// Folders are removed through the model after confirmation; a false result
						// is reported to the user.
						if(MessageBox.Show("Do You really want to delete the folder '" + fileItem.Name + "'?", JVEnvironment.AppName, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
						{
							if(Model.Instance.RemoveFolder(fileItem) == false)
							{
								MessageBox.Show("Error: The folder could not be removed!", JVEnvironment.AppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
							}
						}
					}
					else // alles nur kein ProjektItem und kein Maske
					{
						// Any other file uses the remove dialog, whose choice decides whether the
						// file is also removed from disk.
						DlgDeleteItem dlg = new DlgDeleteItem("Remove: " + fileItem.Name, "Do You really want to delete the selected file ?", true);
						if(dlg.ShowDialog() == DialogResult.OK)
						{
							Model.Instance.RemoveFile (fileItem, dlg.RemoveFromDisk);
						}
					}
				}
				else
				{
					MessageBox.Show("Not implemented yet!");
				}
			}
		}

		private void Save(IJVView view, JVItemBase item)
		{
			JVProjectItem projItem = item as JVProjectItem;
			if(projItem != null)
			{
				bool all = true;
				projItem.Save(false, all);
				// The project node is redrawn after saving.
				UpdateItem(projItem);
			}
			else
			{
				MessageBox.Show(view, "Project not found!");
			}
		}

		private void OpenFolder(IJVView view, JVItemBase item)
		{
			JVWorkspaceItemBase workspaceItem = item as JVWorkspaceItemBase;
			if(workspaceItem == null)
			{
				return;
			}

			string folder = workspaceItem.ItemPath;
			if (workspaceItem is JVFileItem && (workspaceItem as JVFileItem).ItemType == WorkspaceItemType.Folder && (!folder.EndsWith("/") && !folder.EndsWith("\\")))
			{
				folder += "\\"; // "c:\Pfad\Ordnername" ist KEINE gültiger Folder, erst "c:\Pfad\Ordner\" wird als Folder erkannt
			}

			// "Explorer /n,/select,folder" würde den Namen "Pfad"!!! selektieren
			JetFileUtils.OpenFolder(folder);
		}

		/// <summary>
		/// Goes through ShowProperties so the menu and the host share the same Guid lookup.
		/// </summary>
		private void Properties(IJVView view, JVItemBase item)
		{
			JVWorkspaceItemBase wsItem = item as JVWorkspaceItemBase;
			if(wsItem != null)
			{
				ShowProperties(wsItem.Guid);
			}
		}
		
		private void CollapseAll(IJVView view, JVItemBase item)
		{
			if(view != null)
			{
				view.OnCollapseAll();
			}
		}

		private void CollapseAllButThis(IJVView view, JVItemBase item)
		{
			if(view != null)
			{
				view.OnCollapseAllButThis(item);
			}
		}

		/// <summary>
		/// Marshals to the GUI thread, then creates the find dialog once and reuses it until
		/// disposed; FindNext is subscribed only when a new dialog is made, so each click runs one
		/// handler.
		/// </summary>
		private void FindObjectByNameData(IJVView view, JVItemBase item)
		{
			if (GuiThread.Instance.InvokeRequired)
			{
				GuiThread.Instance.BeginInvoke(new Action<IJVView, JVItemBase>(FindObjectByNameData), view, item);
				return;
			}
			
			if(m_dlgFindObjectByName == null || m_dlgFindObjectByName.IsDisposed)
			{
				m_dlgFindObjectByName = new DlgFindObjectByName();
				m_dlgFindObjectByName.FindNext += new EventHandler(OnFindNextByName);
			}

			JVWorkspaceView jvWsPage = view as JVWorkspaceView;
			if(jvWsPage == null)
			{
				return;
			}
			
			jvWsPage.ShowFindObjectByName(m_dlgFindObjectByName);
		}

		/// <summary>
		/// Every workspace view searches with the dialog's current input.
		/// </summary>
		private void OnFindNextByName(object sender, EventArgs e)
		{
			foreach (IJVView view in m_listViews)
			{
				JVWorkspaceView jvWsPage = view as JVWorkspaceView;
				if(jvWsPage != null)
				{
					jvWsPage.FindObjectByName(m_dlgFindObjectByName);
				}
			}
		}

		/// <summary>
		/// Same lazy dialog pattern as the find command, for going to an object by ID.
		/// </summary>
		private void GotoObjectByID(IJVView view, JVItemBase item)
		{
			if (GuiThread.Instance.InvokeRequired)
			{
				GuiThread.Instance.BeginInvoke(new Action<IJVView, JVItemBase>(GotoObjectByID), view, item);
				return;
			}
			
			if(m_dlgGotoObjectID == null || m_dlgGotoObjectID.IsDisposed)
			{
				m_dlgGotoObjectID = new DlgGotoObjectID();
				m_dlgGotoObjectID.FindNext += new EventHandler(OnGotoObjectID);
			}

			JVWorkspaceView jvWsPage = view as JVWorkspaceView;
			if(jvWsPage == null)
			{
				return;
			}
			
			jvWsPage.ShowGotoObject(m_dlgGotoObjectID);
		}

		/// <summary>
		/// Every workspace view performs the jump with the dialog's current ID.
		/// </summary>
		private void OnGotoObjectID(object sender, EventArgs e)
		{
			foreach (IJVView view in m_listViews)
			{
				JVWorkspaceView jvWsPage = view as JVWorkspaceView;
				if(jvWsPage != null)
				{
					jvWsPage.GotoObjectID(m_dlgGotoObjectID);
				}
			}
		}

		/// <summary>
		/// Like the other Guid entry points, except that the first hardware view, not the workspace
		/// view, becomes the dialog owner.
		/// </summary>
		public void AddController(Guid guidParent)
		{
			JVItemBase item = Model.Instance.WorkspaceItem.FindItemFromGuid(guidParent);
			if(item == null)
			{
				Model.Instance.traceSource.TraceEvent(TraceEventType.Error, 0, "Project not found. Cannot add hardware controller");
				return;
			}

			JVHardwareView view;
			foreach (IJVView iview in m_listViews)
			{
				view = iview as JVHardwareView;
				if (view != null)
				{
					GuiThread.Instance.ExecuteRequest(new Action<IJVView, JVItemBase>(AddController), view, item);
					break;
				}
			}
		}
		/// <summary>
		/// Existing controller names are passed to the dialog; any exception from dialog or model
		/// ends in an error message.
		/// </summary>
		private void AddController(IJVView view, JVItemBase item)
		{
			// route item to project
			JVWorkspaceItemBase wsItem = item as JVWorkspaceItemBase;
			if(wsItem == null)
			{
				return;
			}

			JVProjectItem project = wsItem.Project;
			if(project == null)
			{
				return;
			}
			
			if(	project.HardwareItem == null ||
				project.HardwareItem.ControllerListItem == null)
			{
				return;
			}

			JVControllerListItem controllerList = project.HardwareItem.ControllerListItem;
			
			try
			{
				List<string> controllers = new List<string>();
				foreach(JVItemBase itemBase in controllerList.Items)
				{
					controllers.Add(itemBase.Name);
				}
				DlgAddNewHardwareController dlg = new DlgAddNewHardwareController(controllers);
				if(dlg.ShowDialog(view) == DialogResult.OK)
				{
					string sName;
					JVCommServiceTemplate commService;
					if(dlg.TryGetNewController(out sName, out commService))
					{
						JVControllerItem newItem = Model.Instance.AddHardwareController(project, sName, commService);
						view.OnItemAdded(newItem);
						UpdateItem(project);
					}
				}
			}
			catch(Exception exc)
			{
				MessageBox.Show(string.Format("Cannot add new Controller:\n{0}", exc.Message), JVEnvironment.AppName + " - Add Controller Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void DeleteController(IJVView view, JVItemBase item)
		{
			JVControllerItem controllerItem = item as JVControllerItem;
			if (controllerItem != null)
			{
				if(MessageBox.Show("Do You really want to delete the selected Controller ?", JVEnvironment.AppName + " - Delete Controller: " + controllerItem.Name, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
				{
					return;
				}
				try
				{
					JVControllerListItem controllerList = controllerItem.Parent as JVControllerListItem;
					// The list is read before deletion so the view can be told which list lost a
					// child; the first remaining controller, or null for an empty list, becomes
					// the item to select, and the property grid is cleared and hidden.
					Model.Instance.DeleteHardwareController(controllerItem);
					if(controllerList != null)
					{
						JVItemBase itemToSelect = null;
						if(controllerList.Items.Count > 0)
						{
							itemToSelect = controllerList.Items[0];
						}
						view.OnItemRemoved(controllerList, itemToSelect);
						UpdateItem(controllerList);
	
						JVPropertyGridView propView = PropertyGridLoader.PropGridView;
						propView.PropGridSetObject(null);
						propView.PropGridShow(false);
					}
				}
				catch(Exception exc)
				{
					MessageBox.Show(string.Format("Cannot delete Controller '{1}':\n{0}", exc.Message, controllerItem.Name), JVEnvironment.AppName + " - Delete Controller Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		private void AddDisplay(IJVView view, JVItemBase item)
		{
			// route item to project
			JVWorkspaceItemBase wsItem = item as JVWorkspaceItemBase;
			if(wsItem == null)
			{
				return;
			}

			JVProjectItem project = wsItem.Project;
			if(project == null)
			{
				return;
			}
			
			if(	project.HardwareItem == null ||
				project.HardwareItem.DisplayListItem == null)
			{
				return;
			}

			JVDisplayListItem displayList = project.HardwareItem.DisplayListItem;
			
			try
			{
				List<string> displays = new List<string>();
				foreach(JVItemBase itemBase in displayList.Items)
				{
					displays.Add(itemBase.Name);
				}
				// The dialog gets the existing names and the project platform; the view is cast to
				// UserControl as owner, which is null if it is not one.
				DlgAddNewHardwareDisplay dlg = new DlgAddNewHardwareDisplay(displays, project.Platform);

				UserControl userControl = view as UserControl;
				if(dlg.ShowDialog(userControl) == DialogResult.OK )
				{
					string sName = "";
					JVDisplayTemplate displayTemplate = default(JVDisplayTemplate);
					
					if(dlg.TryGetNewDisplay(ref sName, ref displayTemplate))
					{
						JVDisplayItem newItem = null;

						// TEST: Wir fügen 100 Displays hinzu!
						JVSystemStressFlag stressTestFlag = new JVSystemStressFlag();
						// With the stress flag set, 100 extra displays named test_d0 to test_d99
						// are added before the requested one.
						if(stressTestFlag.GetStressFlag())
						{
							string testDisplayName = "test_d";
							for(int i = 0; i < 100; ++i)
							{
								string cyclicDisplayName = testDisplayName + i.ToString();
								Model.Instance.AddNewDisplay(project, displayTemplate, cyclicDisplayName, out newItem);
							}
						}
						// Das ist unser regulärer Fall	
						Model.Instance.AddNewDisplay(project, displayTemplate, sName, out newItem);
						if(newItem != null)
						{
							view.OnItemAdded(newItem);
						}
						// Selection goes to all views even when the model returned no item.
						SelectItem(newItem);
					}
				}
			} 
			catch(Exception exc)
			{
				MessageBox.Show(string.Format("Cannot add new Display:\n{0}", exc.Message), JVEnvironment.AppName + " - Add Display Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void DeleteDisplay(IJVView view, JVItemBase item)
		{
			JVDisplayItem displayItem = item as JVDisplayItem;
			if(displayItem == null)
			{
				return;
			}
			
			if(MessageBox.Show("Do You really want to delete the selected Display ?", JVEnvironment.AppName + " - Delete Display: " + displayItem.Name, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
			{
				return;
			}
			Model.Instance.DeleteDisplay(displayItem);
			// Deleting a display refreshes all views instead of removing a single node.
			UpdateViews(ViewUpdateHint.Refresh);
		}

		private void SetActiveDisplay(IJVView view, JVItemBase item)
		{
			JVDisplayItem displayItem = item as JVDisplayItem;
			if(displayItem == null)
			{
				return;
			}

			// A failing switch is only traced; the view is redrawn only after success.
			try
			{
				Model.Instance.SetActiveDisplay(displayItem);
			}
			catch(Exception exc)
			{
				Model.Instance.TraceEvent(JVTraceEventType.Error, 0, "Cannot change the active display " + exc.Message);
				return;
			}
			
			if(view != null)
			{
				view.Redraw();
			}
		}
		#endregion
		

		#region "Bookmark stuff"
		/// <summary>
		/// Bookmark commands act only on a workspace view; other views ignore them.
		/// </summary>
		private void BookmarkToggle(IJVView view)
		{
			JVWorkspaceView jvWsPage = view as JVWorkspaceView;
			if(jvWsPage != null)
			{
				jvWsPage.OnBookmarkToggle();
			}
		}
		
		private void BookmarkNext(IJVView view)
		{
			JVWorkspaceView jvWsPage = view as JVWorkspaceView;
			if(jvWsPage != null)
			{
				jvWsPage.OnBookmarkNext();
			}
		}
		
		private void BookmarkPrevious(IJVView view)
		{
			JVWorkspaceView jvWsPage = view as JVWorkspaceView;
			if(jvWsPage != null)
			{
				jvWsPage.OnBookmarkPrevious();
			}
		}
		
		private void BookmarkClear(IJVView view)
		{
			JVWorkspaceView jvWsPage = view as JVWorkspaceView;
			if(jvWsPage != null)
			{
				jvWsPage.OnBookmarkClear();
			}
		}
		#endregion
		
		#region "ShellExecute"
		/// <summary>
		/// Values mirror the Win32 ShowWindow constants; aliases share values, e.g. SW_NORMAL and
		/// SW_SHOWNORMAL are both 1.
		/// </summary>
		public enum ShowCommands : int{
			SW_HIDE = 0,
			SW_SHOWNORMAL = 1,
			SW_NORMAL = 1,
			SW_SHOWMINIMIZED = 2,
			SW_SHOWMAXIMIZED = 3,
			SW_MAXIMIZE = 3,
			SW_SHOWNOACTIVATE = 4,
			SW_SHOW = 5,
			SW_MINIMIZE = 6,
			SW_SHOWMINNOACTIVE = 7,
			SW_SHOWNA = 8,
			SW_RESTORE = 9,
			SW_SHOWDEFAULT = 10,
			SW_FORCEMINIMIZE = 11,
			SW_MAX = 11
		}

		// shell32 is Windows-only: the desktop's opener (xdg-open) opens the file with its program here
		private static void ShellExecute(
			IntPtr		hwnd,
			string	lpOperation,
			string	lpFile,
			string	lpParameters,
			string	lpDirectory,
		ShowCommands	nShowCmd
			)
		{
			// The path is quoted so one containing spaces reaches xdg-open as a single argument; a
			// Win32Exception, as when the program cannot be started, is traced instead of thrown,
			// while other exceptions propagate.
			try
			{
				Process.Start(new ProcessStartInfo("xdg-open", "\"" + lpFile + "\"") { UseShellExecute = false });
			}
			catch (Win32Exception exc)
			{
				Model.Instance.TraceEvent(JVTraceEventType.Error, 0, "Cannot " + lpOperation + " " + lpFile + ": " + exc.Message);
			}
		}

		#endregion

	}
}
