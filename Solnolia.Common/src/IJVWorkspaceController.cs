/*
 * Declares the workspace controller that the host drives through COM. It repeats the loader's
 * setup and disposal, then offers operations to refresh views, add and remove workspace items
 * addressed by GUID, query selection and visibility per view type, manage bookmarks and switch
 * tooltips.
 */
using System;
using Solnolia.Common.Contracts.Workspace;
using Solnolia.Common.COM;

namespace Solnolia.Common
{
	public interface IJVWorkspaceController : IComObjectLoader
	{
		/// <summary>
		/// These three repeat members already inherited from IComObjectLoader and IDisposable, so
		/// one public method in the implementer satisfies each pair.
		/// </summary>
		void Initialize();
		void SetComSink(IntPtr/*(IUnknown*)*/ iUnknownSinkPtr);
		void Dispose();

		// workspace interface
        void UpdateViews(ViewUpdateHint hint);
        void UpdateItem(IJVItemBase item); //UpdateContents
        /// <summary>
        /// The parent tree node is given as a 64-bit integer and the new child by its path, inside
        /// the project named by GUID.
        /// </summary>
        void InsertItem(Guid guidProject, Int64/*HTREEITEM*/ nParentTreeItemIdentifier, string sChildItemPath);
        void RefreshViewItem(Int32/*(IUnknown*)*/ ptrObject, ViewUpdateHint hint);
        void RefreshViewItem2(Guid guidObject, ViewUpdateHint hint); //RefreshControllers, similar to RefreshViewItem
		void RefreshViewEventItem(Int32/*(IUnknown*)*/ ptrObject, int nEventID); // RefreshEvents
		/// <summary>
		/// Each Can query pairs with the action after it, so a caller can check availability before
		/// invoking the command.
		/// </summary>
		bool CanCreateNewWorkspace();
		void CreateNewWorkspace(); //NewWorkspace
		bool CanAddNewProject();
        void AddNewProject();
		void ImportISOObjectFile(string ISOObjectFile);
        void ShellOpenProject(string sNewProjectName); //AddExistingProject
		void AddFolder(Guid guidParent);
		void AddResource(Guid guidProject);
        void AddCommService(Guid guidParent);
		void AddController(Guid guidParent);
		void AddFile(Guid guidProject);
		void AddPage(Guid guidParent);
		void RemoveFile(Guid guidFileItem);
		void ShowProperties(Guid guidItem);
        void SetActiveProject(Guid guidProject);
        /// <summary>
        /// Each of these selection and save calls works on one view, chosen by the ViewType
        /// argument.
        /// </summary>
        bool CheckFileSaveEnabled(ViewType vt);
        Guid GetSelectedFileItem(ViewType vt);
        void SaveSelectedFileItem(ViewType vt);
        IntPtr/*(IUnknown*)*/ GetSelectedObjectItem(ViewType vt);
        bool IsViewVisible(ViewType vt);
		void ShowDocumentCompatibilityInfo(Guid guidProject);

		// bookmarks
		bool HasBookmarks();
		void DoBookmarkToggle();
		void DoBookmarkNext(bool bDown);
		void DoDeleteAllBookmarks();

		#region Options

		void SetShowTooltip(ViewType vt, bool value);
		bool GetShowTooltip(ViewType vt);

		#endregion

        /// <summary>
        /// Sets the context selection of the specified project.
        /// </summary>
        /// <param name="guiProject"></param>
        /// <param name="context"></param>
        void SelectObjectContext(Guid guiProject, int[] context);
    }
}
