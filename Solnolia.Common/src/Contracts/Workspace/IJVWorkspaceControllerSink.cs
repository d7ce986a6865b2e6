using System;
using System.Collections.Generic;
using System.Collections;
using Solnolia.Common.DataTypes.JetViewSystem;
using System.Runtime.InteropServices;

namespace Solnolia.Common.Contracts.Workspace
{
    /// <summary>
    /// This enumeration defines Docking Window types used by pre delivered docking factories used with Jet
    /// in order to select what kind of docking window should be shown or hidden.
    /// </summary>
    [ComVisible(true)]
    public enum DockWndType
    {
        /// <summary>
        /// Docking Window is of undefined type.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Docking Window will be shown/hidden is message logger type.
        /// </summary>
        MessageLogger = 1,
    };

    public interface IJVWorkspaceControllerSink
    {
        // call backs from view
        void OnDisplaySelected(Guid guidProject, string selecteDisplayName);

        void OnOpenDocument(Guid guidProject, string documentFile);

        string OnExportResourceToCSV(string resourceFullFileName, string CSVFileName, string languagesXML, bool isSystemResource);

        string OnImportResourceFromCSV(Guid guidProject, string resourceFullFileName, string CSVFileName, bool isSystemResource);

        void OnAddNewProject(string projectFullFileName, string sDisplayTemplate, int platformID, bool bCreateNewWorkspace);


        void OnObjectSelectionChanged(Guid guidProject, Guid guidMask, System.Collections.IEnumerator context);

        void OnEditObjectItem(Guid guidProject, Guid guidMask, System.Collections.IEnumerator context);

        void OnAddEventToObjectItem(Guid guidProject, IntPtr objectPrt);

        void OnAddEventToMaskItem(Guid guidProject, Guid guidMask);

        void OnAddMacroToEvent(Guid guidProject, IntPtr objectPtr, IntPtr eventPtr);

        void OnLoadObjectPool(Guid guidProject, ViewUpdateHint hint);

        IntPtr GetTooltipRawImage(Guid guidProject, IntPtr objectPtr);

        void OnShowDockingWindow(DockWndType DockWndType, bool bShow);

        void OnMouseOverObjectItem(Guid guidProject, IntPtr objectPtr);

        bool IsViewDocked(ViewType vt);

        void OnFileMoved(Guid projectGuid, string SourceFilePath, string TargetFilePath);

    
    }
}
