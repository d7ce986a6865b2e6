/*
 * Runs a single background worker that owns the currently open workspace and changes it in
 * response to queued requests. Project-manager, hardware-manager and file-system notifications are
 * wrapped in JvsProjectWorkerRequest objects and added to the base queue. OnServiceRequest later
 * takes each one on the worker thread and dispatches it by service type and event. Opening or
 * closing a workspace replaces _Workspace under _SyncObject, saving the old one with its children
 * first. _FileSytemWatcherRemoved gates file events between a workspace close and the next
 * workspace creation. Subscribers to AfterWorkspaceCreated are told about each newly loaded
 * workspace.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

using Solnolia.Common.Components.AsyncService;
using Solnolia.Common.Components.FileUtils.FileWatcher;
using Solnolia.JVDotNetApplications.ProjectMgr.Base;
using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses;
using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.Hardware;
using Solnolia.JVDotNetApplications.ProjectMgr.Templates;

namespace Solnolia.JVDotNetApplications.ProjectMgr.ControllerClasses
{
	[ComVisible(false)]
	public class JVSProjectWorker : AsyncServiceBase, IFileEventHandler
	{
		#region [Members]

		/// <summary>
		/// The open workspace, or null before the first open and after a close or disposal; every
		/// request handler checks it before use.
		/// </summary>
		private Workspace _Workspace;
		/// <summary>
		/// Taken while _Workspace is replaced by an open or cleared by a close, so those two steps
		/// do not interleave.
		/// </summary>
		private readonly object _SyncObject = new object();
		private Action<Workspace> _AfterWorkspaceCreated;
		/// <summary>
		/// Set true when a workspace is closed and false when one is created; while true, queued
		/// file-system requests are dropped in OnServiceRequest.
		/// </summary>
		protected bool _FileSytemWatcherRemoved;
		private readonly StringBuilder _strb = new StringBuilder();

		#endregion

		#region [Constructor / Destrcutor]

		/// <summary>
		/// The worker is named "ProjectMgrWorker" and runs with an infinite wait cycle in a
		/// multithreaded apartment.
		/// </summary>
		public JVSProjectWorker()
			: base(true, WaitCycle.Infinite, "ProjectMgrWorker", ApartmentState.MTA)
		{
			// Templates are loaded once per worker here and released again in OnDisposeThread.
			AppTemplateMgr.LoadAppTemplates();
		}

		/// <summary>
		/// Allows the thread to dispose its resources when the thread is being aborted or stopped for another reason.
		/// </summary>
		protected override void OnDisposeThread()
		{
			// Exceptions from saving or disposing are swallowed so that base.OnDisposeThread below
			// still runs.
			try
			{
				// Saves the open workspace and its children before disposal; OnSaveCompositeItem
				// ignores a null workspace, so this is also safe when none is open.
				OnWorkspaceClosed();

				if (_Workspace != null)
				{
					_Workspace.Dispose();
					_Workspace = null;
				}

				AppTemplateMgr.DisposeTemplates();
			}
			catch (Exception)
			{
			}
			base.OnDisposeThread();
		}

		#endregion

		#region [Main-Worker Inherited]

		protected override bool InitThreadObjects(object data)
		{
			// Returns false without repeating the base initialization when IsInitialized, given
			// the infinite wait cycle, already reports true.
			if (base.IsInitialized((int)WaitCycle.Infinite))
				return false;

			return base.InitThreadObjects(data);
		}

		protected override bool OnServiceRequest(AsyncServiceRequest args)
		{
			bool retVal = false;

			// Requests that arrive while the worker is disposing or disposed are not handled.
			if (base.IsDisposing() || base.IsDisposed())
				return false;

			// Any request that is not a JvsProjectWorkerRequest is ignored and reported as false.
			var pArgs = args as JvsProjectWorkerRequest;
			if (pArgs == null)
				return (retVal = false);

			try
			{
				switch (pArgs.GetServiceType)
				{
					case JvsProjectWorkerServiceType.ProcessHwMgrEvent:
						{
							ProcessHWMgrEvent(pArgs.HardwareEvent, pArgs.Args);
							retVal = true;
							break;
						}
					case JvsProjectWorkerServiceType.ProcessProjectMgrEvent:
						{
							ProcessProjectMgrEvent(pArgs.ProjectEvent, pArgs.Args);
							retVal = true;
							break;
						}
					case JvsProjectWorkerServiceType.OnSystemFileCreated:
						{
							// File events queued after a workspace close are skipped until
							// OnWorkspaceCreated clears the flag again.
							if (_FileSytemWatcherRemoved == false)
								OnSystemFileCreated(pArgs.Args);
						}
						break;
					case JvsProjectWorkerServiceType.OnSystemFileDeleted:
						{
							if (_FileSytemWatcherRemoved == false)
								OnSystemFileDeleted(pArgs.Args);
						}
						break;
					case JvsProjectWorkerServiceType.OnSystemFileRenamed:
						{
							if (_FileSytemWatcherRemoved == false)
								OnSystemFileRenamed(pArgs.Args);
						}
						break;
					case JvsProjectWorkerServiceType.OnSystemFileChanged:
						{
							if (_FileSytemWatcherRemoved == false)
								OnSystemFileChanged(pArgs.Args);
						}
						break;
				}
			}
			catch (Exception)
			{
				// An exception from any handler is swallowed and the request still counts as
				// handled. This covers the ArgumentNullException and MemberAccessException thrown
				// by the hardware handlers.
				retVal = true;
			}
			return retVal;
		}

		private void ProcessProjectMgrEvent(SupportedProjectEvent supportedProjectEvent, object args)
		{
			switch (supportedProjectEvent)
			{
				case SupportedProjectEvent.OnOpenWorkspace:
					if (args == null)
						return;

					bool gotLock = false;

					try
					{
						// The close of the old workspace and the load of the new one both happen
						// under the lock. If Load throws, finally releases the lock and
						// OnWorkspaceCreated is skipped.
						Monitor.Enter(_SyncObject, ref gotLock);

						if (_Workspace != null)
						{
							OnWorkspaceClosed();
							_Workspace.Dispose();
							_Workspace = null;
						}

						// The path comes from args as string, so a non-string argument gives a
						// workspace with a null FilePath.
						_Workspace = new Workspace
						{
							FilePath = args as string
						};
						_Workspace.Load();
					}
					finally
					{
						if (gotLock == true)
						{
							Monitor.Exit(_SyncObject);
						}
					}

					// Subscribers are notified after the lock is released, so a handler that calls
					// back into the worker does not run while the lock is held.
					OnWorkspaceCreated(_Workspace);
					break;

				case SupportedProjectEvent.OnCloseWorkspace:
					bool gotLockCloseWorkspace = false;
					try
					{
						Monitor.Enter(_SyncObject, ref gotLockCloseWorkspace);

						if (_Workspace != null)
						{
							OnWorkspaceClosed();
							_Workspace.Dispose();
							_Workspace = null;
						}
					}
					finally
					{
						if (gotLockCloseWorkspace)
							Monitor.Exit(_SyncObject);
					}
					break;

				case SupportedProjectEvent.OnChangeActiveProject:
					#region [Change Active Project]

					if (_Workspace == null)
						return;

					if (args == null)
						return;

					// When the requested project is not yet in the workspace, it is loaded and
					// added through OnAfterOpenProject before it becomes active. That call throws
					// if the workspace refuses the project.
					var currentActiveProject = _Workspace.FindChildAs<Project>(args as string);
					if (currentActiveProject == null)
					{
						currentActiveProject = new Project {FilePath = args as string};
						currentActiveProject.Load();
						OnAfterOpenProject(currentActiveProject);
					}

					OnChangeActiveProject(currentActiveProject);
					#endregion//Change Active Project
					break;

				case SupportedProjectEvent.OnAfterOpenProject:
					#region [Open project]

					if (_Workspace == null)
						return;

					if (args == null)
						return;

					// A project already present in the workspace is left as is; only an unknown
					// path is loaded and added.
					var existingProject = _Workspace.FindChildAs<Project>(args as string);

					if (existingProject == null)
					{
						/* project nonexistent in solution */
						var createdProject = new Project { FilePath = args as string };
						createdProject.Load();
						OnAfterOpenProject(createdProject);
					}

					#endregion//Open project
					break;

				case SupportedProjectEvent.OnDeleteProject:
					#region [Delete Project]

					if (_Workspace == null)
						return;

					if (args == null)
						return;

					var projectToDelete = _Workspace.FindChildAs<Project>(args as string);
					if (projectToDelete != null)
						OnDeleteProject(projectToDelete);

					#endregion//Delete Project
					break;

				case SupportedProjectEvent.OnAddFile:
					#region [Sub Project added]

					if (_Workspace == null)
						return;

					if (args == null)
						return;

					// For file add, remove and double-click requests, args is an object array of
					// the project path followed by the file path.
					var argAddFile = args as object[];
					var project = _Workspace.FindChildAs<Project>(argAddFile[0] as string);
					if (project != null)//only add file if project exists
						OnAddFile(argAddFile[1] as string, project);
					#endregion//Sub Project added
					break;

				case SupportedProjectEvent.OnRemoveFile:
					#region [Sub Project deleted]

					if (_Workspace == null)
						return;

					if (args == null)
						return;

					var argRemoveFile = args as object[];
					var projectFileDeleted = _Workspace.FindChildAs<Project>(argRemoveFile[0] as string);
					if (projectFileDeleted != null)//only delete file if project exists
						OnRemoveFile(argRemoveFile[1] as string, projectFileDeleted);
					#endregion//Sub Project deleted
					break;

				case SupportedProjectEvent.OnFileLButtonDblClk:
					#region [LButtonDblClk]

					if (_Workspace == null)
						return;

					if (args == null)
						return;
					var argDblClk = args as object[];
					var prj = _Workspace.FindChildAs<Project>(argDblClk[0] as string);
					if (prj != null)
					{
						var prjFile = prj.FindChild(argDblClk[1] as string);
						if (prjFile != null)
						{
							prjFile.SelectItem();
						}
					}
					#endregion//LButtonDblClk
					break;

				case SupportedProjectEvent.OnSave:
					#region [Save project items]

					if (_Workspace == null)
						return;

					//save all pending project items
					if (args == null)
					{
						// A null argument saves the whole workspace; otherwise only the item found
						// at the given path is saved, and nothing is saved if no item is found.
						OnSave(_Workspace);
					}
					else
					{
						OnSave(_Workspace.FindChild(args as string));
					}

					#endregion
					break;
			}
		}

		private void ProcessHWMgrEvent(SupportedHardwareEvent supportedHardwareEvent, object args)
		{
			switch (supportedHardwareEvent)
			{
				//sub hardware added
				case SupportedHardwareEvent.OnHardwareAdded:
					#region [Sub hardware added]

					if (_Workspace == null)
						return;

					if (args == null)
						throw new ArgumentNullException("args");

					// Hardware add, remove and rename requests pass an object array. It holds the
					// hardware list path, then the hardware name, and for a rename the new name
					// third.
					var argHWAdd = args as object[];
					if (argHWAdd == null)
						throw new ArgumentNullException("args", "Cannot convert argument or argument is null");

					// When the addressed hardware list is not found, the request ends silently.
					var hwList = _Workspace.FindChildAs<HardwareList>(argHWAdd[0] as string, true);
					if (hwList == null)
						return;

					//create new hardware entry
					var newHw = new Hardware();
					newHw.Name = argHWAdd[1] as string;
					// The new entry's file path is derived from its name by the hardware list, and
					// the remove and rename cases derive the same path to find it again.
					newHw.FilePath = hwList.CreateSubHardwareFilePath(argHWAdd[1] as string);
					hwList.AddChild(newHw);
					#endregion//Sub hardware added
					break;

				//sub hardware removed
				case SupportedHardwareEvent.OnHardwareRemoved:
					#region [Sub hardware removed]

					// Unlike the add case, which returns quietly, the remove, rename and modify
					// cases throw when no workspace is open; OnServiceRequest catches this.
					if (_Workspace == null)
						throw new MemberAccessException("Member _Workspace is null!");

					if (args == null)
						throw new ArgumentNullException("args");

					var argHWRemove = args as object[];
					if (argHWRemove == null)
						throw new ArgumentNullException("args", "Cannot convert argument or argument is null");

					var hwListRm = _Workspace.FindChildAs<HardwareList>(argHWRemove[0] as string, true);
					if (hwListRm == null)
						return;

					var hwFilePath = hwListRm.CreateSubHardwareFilePath(argHWRemove[1] as string);
					var hwToBeRemoved = hwListRm.FindChildAs<Hardware>(hwFilePath);

					if (hwToBeRemoved == null)
						return;

					// Only an item the list actually returns from RemoveChild is disposed.
					var hwRemoved = hwListRm.RemoveChild(hwToBeRemoved);
					if (hwRemoved == null)
						return;
					hwRemoved.Dispose();

					#endregion//Sub hardware removed
					break;

				//sub hardware renamed
				case SupportedHardwareEvent.OnHardwareNameChanged:
					#region [Sub hardware renamed]

					if (_Workspace == null)
						throw new MemberAccessException("Member _Workspace is null!");

					if (args == null)
						throw new ArgumentNullException("args");

					var argHWRename = args as object[];
					if (argHWRename == null)
						throw new ArgumentNullException("args", "Cannot convert argument or argument is null");

					var hwListRen = _Workspace.FindChildAs<HardwareList>(argHWRename[0] as string, true);
					if (hwListRen == null)
						return;

					var hwFilePathRen = hwListRen.CreateSubHardwareFilePath(argHWRename[1] as string);
					var hwToBeRenamed = hwListRen.FindChildAs<Hardware>(hwFilePathRen);
					if (hwToBeRenamed != null)
						hwToBeRenamed.Name = argHWRename[2] as string;

					#endregion//Sub hardware renamed
					break;

				//change modified
				case SupportedHardwareEvent.OnChangeModified:
					#region [Change hardware modified]

					if (_Workspace == null)
						throw new MemberAccessException("Member _Workspace is null!");

					if (args == null)
						throw new ArgumentNullException("args");

					// For this event args is the hardware list path itself, not an array.
					var hwListMod = _Workspace.FindChildAs<HardwareList>(args as string, true);
					if (hwListMod == null)
						return;

					//reload
					hwListMod.Reload();

					#endregion//Change hardware modified
					break;
			}
		}

		private void OnSystemFileChanged(object args)
		{
			#region [OnSystemFileChanged]
			if (args == null)
				return;

			var arr = args as object[];
			if (arr == null)
				return;

			// File-system requests carry an array of the watcher sender and the event args, so the
			// event args sit at index 1.
			var eArgs = arr[1] as FileSystemEventArgs;
			if (eArgs == null)
				return;

			var foundItem = _Workspace.FindChild(BaseItem.GetSearchItem(eArgs.FullPath));
			if (foundItem != null)
			{
				foundItem.Reload();
			}
			#endregion
		}

		private void OnSystemFileRenamed(object args)
		{
			#region [OnSystemFileRenamed]
			if (args == null)
				return;

			var arr = args as object[];
			if (arr == null)
				return;

			var eArgs = arr[1] as RenamedEventArgs;
			if (eArgs == null)
				return;

			// The item is located by its old path, then given the new path before it is reloaded.
			var foundItem = _Workspace.FindChild(BaseItem.GetSearchItem(eArgs.OldFullPath));
			if (foundItem != null)
			{
				foundItem.FilePath = eArgs.FullPath;
				foundItem.Reload();
			}
			#endregion
		}

		private void OnSystemFileDeleted(object args)
		{
			#region [OnSystemFileDeleted]
			if (args == null)
				return;

			var arr = args as object[];
			if (arr == null)
				return;

			var eArgs = arr[1] as FileSystemEventArgs;
			if (eArgs == null)
				return;

			// A deleted file disposes the matching workspace item.
			var foundItem = _Workspace.FindChild(BaseItem.GetSearchItem(eArgs.FullPath));
			if (foundItem != null)
			{
				foundItem.Dispose();
			}
			#endregion
		}

		private void OnSystemFileCreated(object args)
		{
			#region [OnSystemFileCreated]

			if (args == null)
				return;

			var arr = args as object[];
			if (arr == null)
				return;

			var eArgs = arr[1] as FileSystemEventArgs;
			if (eArgs == null)
				return;

			#endregion
		}

		#endregion

		#region [public events]

		/// <summary>
		/// Subscribers are added and removed without a lock: each loop combines or removes against
		/// a snapshot and retries when another thread changed the field in between.
		/// </summary>
		public event Action<Workspace> AfterWorkspaceCreated
		{
			add
			{
				Action<Workspace> a;
				Action<Workspace> b;
				do
				{
					a = _AfterWorkspaceCreated;
					b = (Action<Workspace>)Delegate.Combine(a, value);
				}
				while (Interlocked.CompareExchange(ref _AfterWorkspaceCreated, b, a) != a);
			}
			remove
			{
				Action<Workspace> a;
				Action<Workspace> b;
				do
				{
					a = _AfterWorkspaceCreated;
					b = (Action<Workspace>)Delegate.Remove(a, value);
				}
				while (Interlocked.CompareExchange(ref _AfterWorkspaceCreated, b, a) != a);
			}
		}

		#endregion

		#region [Handler]

		public virtual void OnWorkspaceCreated(Workspace ws)
		{
			_FileSytemWatcherRemoved = false;

			// The delegate is copied to a local first, so a concurrent unsubscribe cannot null it
			// between the check and the call.
			var handler = _AfterWorkspaceCreated;
			if (handler != null)
				handler(ws);
		}

		#endregion

		#region [Handler OnWorkspace/Project/IItem]

		protected virtual void OnWorkspaceClosed()
		{
			// The flag is set before saving, so file requests processed after this point are
			// dropped.
			_FileSytemWatcherRemoved = true;
			OnSaveCompositeItem(_Workspace, true);
		}

		protected virtual void OnChangeActiveProject(Project newActiveProject)
		{
			if (_Workspace != null)
				_Workspace.ActiveProject = newActiveProject;
		}

		protected virtual void OnAfterOpenProject(Project newProject)
		{
			if (_Workspace == null || newProject == null)
				return;

			// A project the workspace will not accept raises an ApplicationException naming its
			// file path.
			if (!_Workspace.AddChild(newProject))
				throw new ApplicationException("Cannot add JVSProject: " + newProject.FilePath);
		}

		protected virtual void OnDeleteProject(Project projectToDelete)
		{
			if (_Workspace != null && projectToDelete != null)
			{
				// Deleting the active project clears ActiveProject before the project is disposed.
				if (projectToDelete.Equals(_Workspace.ActiveProject))
					_Workspace.ActiveProject = null;

				projectToDelete.Dispose();
			}
		}

		protected virtual void OnAddFile(string filePath, Project projectToAdd)
		{
			if (string.IsNullOrEmpty(filePath) || projectToAdd == null)
				return;

			// Adding a path the project already contains does nothing.
			if (projectToAdd.ContainsChild(filePath))
				return;

			var item = BaseItem.CreateItemFromFileExtension(filePath);

			// An item the project rejects is disposed; FilePath is set and Load runs only once the
			// project has accepted the item.
			if (!projectToAdd.AddChild(item))
			{
				if (item != null)
					item.Dispose();
				return;
			}

			item.FilePath = filePath;
			item.Load();
		}

		protected void OnRemoveFile(string fileToRemove, Project project)
		{
			if (string.IsNullOrEmpty(fileToRemove) || project == null)
				return;

			var item = project.FindChild(fileToRemove);
			// RemoveChild returns the item it removed, and only that returned item is disposed.
			item = project.RemoveChild(item);

			if (item != null)
				item.Dispose();
		}

		private void OnSave(BaseItem item)
		{
			if (item != null)
				item.Save();
		}

		private void OnSaveCompositeItem(CompositeBaseItem compItem, bool saveChildren)
		{
			if (compItem != null)
				compItem.Save(saveChildren);
		}
		#endregion

		#region [Implementation of IFileChanged]

		public void AfterFileChanged(object sender, FileSystemEventArgs e)
		{
			// The file watcher callbacks only enqueue requests, so the actual workspace changes
			// run on the worker thread in queue order.
			base.Add(new JvsProjectWorkerRequest(JvsProjectWorkerServiceType.OnSystemFileChanged, sender, e));
		}

		public void AfterFileCreated(object sender, FileSystemEventArgs e)
		{
			base.Add(new JvsProjectWorkerRequest(JvsProjectWorkerServiceType.OnSystemFileCreated, sender, e));
		}

		public void AfterFileDeleted(object sender, FileSystemEventArgs e)
		{
			base.Add(new JvsProjectWorkerRequest(JvsProjectWorkerServiceType.OnSystemFileDeleted, sender, e));
		}

		public void AfterFileRenamed(object sender, RenamedEventArgs e)
		{
			base.Add(new JvsProjectWorkerRequest(JvsProjectWorkerServiceType.OnSystemFileRenamed, sender, e));
		}

		public void OnFileEventHandlerDisposed(object sender, EventArgs e)
		{

		}

		public void OnFileEventHandlerError(object sender, ErrorEventArgs e)
		{

		}
		#endregion
	}
}
