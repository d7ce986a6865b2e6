/*
 * Defines the two COM contracts between the native host and the workspace controller: calls made
 * into the managed controller, and callbacks it makes back to the host through its sink. Both are
 * IUnknown-based, so the declared member order is the binary layout the native side must match.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;
using Solnolia.Common;
using Solnolia.Common.Contracts.Workspace;
using Solnolia.Common.COM;
using Solnolia.Common.JetViewSystem.Display;
using Solnolia.Controls.GuiThread;


namespace Solnolia.JVWorkspaceView.Controller
{
    /// <summary>
    /// Interface for workspace controller implementation used from COM
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("321F2EA6-424E-4177-9594-88F8A73D563D")]
    public interface IJVWorkspaceControllerCOM : IJVWorkspaceController, IComObjectLoader
    {
        /// <summary>
        /// The lifecycle and sink members are declared again because COM interop exposes only
        /// members declared directly on the interface.
        /// </summary>
        void Initialize();
        void SetComSink(IntPtr iUnknownSinkPtr);
        void Dispose();

        void UpdateViews(ViewUpdateHint hint);
        void UpdateItem(IJVItemBase item);
        /// <summary>
        /// The parent tree item is given by a 64-bit identifier and the new child by its path.
        /// </summary>
        void InsertItem(Guid guidProject, long nParentTreeItemIdentifier, string sChildItemPath);
        /// <summary>
        /// These refresh members identify an object by a 32-bit int, while the other object members
        /// use IntPtr or a Guid.
        /// </summary>
        void RefreshViewItem(int ptrObject, ViewUpdateHint hint);
        void RefreshViewItem2(Guid guidObject, ViewUpdateHint hint);
        void RefreshViewEventItem(int ptrObject, int nEventID);

        bool CanCreateNewWorkspace();
        void CreateNewWorkspace();
        bool CanAddNewProject();
        void AddNewProject();
        void ImportISOObjectFile(string ISOObjectFile);
        void ShellOpenProject(string sNewProjectName);
        void AddFolder(Guid guidParent);
        void AddResource(Guid guidProject);
        void AddCommService(Guid guidParent);
        void AddController(Guid guidParent);
        void AddFile(Guid guidProject);
        void AddPage(Guid guidParent);
        void RemoveFile(Guid guidFileItem);

        void ShowProperties(Guid guidItem);

        void SetActiveProject(Guid guidProject);

        bool CheckFileSaveEnabled(ViewType vt);
        Guid GetSelectedFileItem(ViewType vt);
        void SaveSelectedFileItem(ViewType vt);
        IntPtr GetSelectedObjectItem(ViewType vt);
        bool IsViewVisible(ViewType vt);
        void ShowDocumentCompatibilityInfo(Guid guidProject);
        bool HasBookmarks();
        void DoBookmarkToggle();
        void DoBookmarkNext(bool bDown);
        void DoDeleteAllBookmarks();
        void SetShowTooltip(ViewType vt, bool value);
        bool GetShowTooltip(ViewType vt);
        /// <summary>
        /// The context is a managed int array, converted by COM interop's default array marshaling.
        /// </summary>
        void SelectObjectContext(Guid guiProject, int[] context);
    }

    /// <summary>
    /// Interface for COM implementation
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("F4040099-BB50-4399-87EE-52FE0B5E4964")]
    public interface IJVWorkspaceControllerSinkCOM : IJVWorkspaceControllerSink
    {
        /// <summary>
        /// Sink members are called by the managed controller and implemented by the native host.
        /// </summary>
        void OnDisplaySelected(Guid guidProject, string selecteDisplayName);
        void OnOpenDocument(Guid guidProject, string documentFile);
        string OnExportResourceToCSV(string resourceFullFileName, string CSVFileName, string languagesXML, bool isSystemResource);
        string OnImportResourceFromCSV(Guid guidProject, string resourceFullFileName, string CSVFileName,bool isSystemResource);
        void OnAddNewProject(string projectFullFileName, string sDisplayTemplate, int platformID, bool bCreateNewWorkspace);
        /// <summary>
        /// The context is an enumerator, which COM interop exposes to the native side as
        /// IEnumVARIANT.
        /// </summary>
        void OnObjectSelectionChanged(Guid guidProject, Guid guidMask, System.Collections.IEnumerator context);
        void OnEditObjectItem(Guid guidProject, Guid guidMask, System.Collections.IEnumerator context);

        void OnAddEventToObjectItem(Guid guidProject, IntPtr objectPrt);
        void OnAddEventToMaskItem(Guid guidProject, Guid guidMask);
        void OnAddMacroToEvent(Guid guidProject, IntPtr objectPtr, IntPtr eventPtr);
        void OnLoadObjectPool(Guid guidProject, ViewUpdateHint hint);
		IntPtr GetTooltipRawImage(Guid guidProject, IntPtr objectPtr);
        void OnMouseOverObjectItem(Guid guidProject, IntPtr objectPtr);
        void OnShowDockingWindow(DockWndType DockWndType, bool bShow);
        bool IsViewDocked(ViewType vt);
        void OnFileMoved(Guid projectGuid, string SourceFilePath, string TargetFilePath);
    }
}
