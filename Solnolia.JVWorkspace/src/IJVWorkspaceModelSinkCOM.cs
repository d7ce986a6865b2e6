/*
 * Declares the COM-visible callback interface that extends IJVWorkspaceModelSink with calls for
 * workspace open and close, creation of pools, masks and documents, saving, compiling, deploying,
 * removal, renaming, reordering and display handling. Many calls return a bool, and several rename
 * or ID calls also hand back an error text through an out parameter. Objects and events are passed
 * as raw IntPtr values rather than as typed references. The file also declares JVOpenResult, which
 * is hidden from COM.
 */
using System;
using System.Runtime.InteropServices;
using Solnolia.Common;
using DataTypes = Solnolia.Common.DataTypes;
using Solnolia.Common.Contracts.Workspace;

namespace Solnolia.JVWorkspace
{
    /// <summary>
    /// The fixed Guid is the interface identity COM clients bind to, and the dual type lets them
    /// call through the vtable or through IDispatch late binding.
    /// </summary>
    [Guid("A1FB3193-D33A-4135-BE1D-B5E9D2B0C40F")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IJVWorkspaceModelSinkCOM : IJVWorkspaceModelSink
    {
        /// <summary>
        /// Both results come back through out parameters, so a late-bound caller must supply
        /// by-reference arguments for the name and object ID.
        /// </summary>
        void GetNewMaskInfo(Guid guidProject, DataTypes.JetViewSystem.MaskType maskType, out string sNewMaskName, out int nNewMaskObjectID);

        void OnProjectModifiedChanged(Guid guidProject, bool bModifiedFlag);

        void OnAfterOpenWorkspace(string sWorkspaceFile, bool bForceRefreshViews);
        void OnAfterCloseWorkspace();

        bool OnCreateNewObjectPool(Guid guidProject);

        /// <summary>
        /// The caller passes the full file path and the Guid already picked for the new mask,
        /// together with its display and object names and object ID.
        /// </summary>
        bool OnCreateNewMaskFile(
            Guid guidProject,
            string fullFileName,
            DataTypes.JetViewSystem.MaskType maskType,
            string displayName,
            string objectName,
            int objectID,
            Guid newMaskGuid);

        void OnCreateNewDocument(Guid guidProject, string documentFile);

        bool OnSaveObjectPoolAndMasks(Guid guidProject, bool silent);

        // Änderungen der Masken
        bool OnActiveMaskChanged(Guid guidProject, Guid guidActiveMask);
        void OnActiveProjectChanged(Guid guidActiveProject);

        void OnCompile(Guid guidProject, bool rebuild);
        void OnDeploy(Guid guidProject);

        void OnImportISOObjectPool(Guid guidProject, string ISOOObjectpoolFullFileName);

        /// <summary>
        /// The object is passed as a bare IntPtr, so its lifetime and type are not stated by this
        /// signature.
        /// </summary>
        bool OnObjectItemCanAddEvents(Guid guidProject, IntPtr objectPointer);
        bool OnMaskCanAddEvents(Guid guidProject, Guid guidMask);

        void OnRemoveObjectPool(Guid guidProject, bool removeFromDisk);
        void OnCloseDocument(string filePath);
        void OnRemoveMaskFromPool(Guid guidProject, string maskFileName);

        void OnRemoveEventFromObjectItem(Guid guidProject, IntPtr objectPrt, IntPtr eventPtr);
        void OnRemoveEventFromMaskItem(Guid guidProject, Guid guidMask, IntPtr eventPtr);
        bool OnRemoveMacroFromEvent(Guid guidProject, IntPtr objectPtr, IntPtr eventPtr, int macroIdx);
        bool OnRemoveObjectFromParentItem(IntPtr parentPtr, IntPtr proxyPtr); // DataOjbectSchema

        void GetDragDropInfoXML(Guid guidProject, IntPtr objectPtr, out string dragDropXML, out int bitmapHandle);
        string GetResourceLanguageInfoXML(Guid guidProject);

        /// <summary>
        /// Alongside the bool result, errorMessage carries a text back to the caller.
        /// </summary>
        bool SetObjectName(Guid guidProject, IntPtr objectPtr, string newObjectName, out string errorMessage);
        bool SetObjectID(Guid guidProject, IntPtr objectPtr, uint newObjectID, out string errorMessage);

        bool SetMaskName(Guid guidProject, Guid guidMask, string newObjectName, out string errorMessage);
        bool SetMaskID(Guid guidProject, Guid guidMask, uint newObjectID, out string errorMessage);

        void NewDisplayAdded(Guid guidProject, string serviceID_RelativePath, string newDisplayName);
        void SetActiveDisplay(Guid guidProject, string activeDisplayName);
        void DeleteDisplay(Guid guidProject, string deletedDisplayName);
        void SaveDisplays(Guid guidProject);
        bool SetDisplayName(Guid guidProject, string oldName, string newName, out string errorMessage);

        bool ChangeObjectZOrder(Guid guidProject, IntPtr proxyPtr /*previously object_pool_item_Ptr*/, int newZOrderIdx);

        /// <summary>
        /// The old and new holder, event and index arguments give the source and target positions
        /// of the macro.
        /// </summary>
        bool ChangeMacroOrder(Guid guidProject, IntPtr oldEventHolderPtr, IntPtr oldEventPtr, int oldMacroIdx, IntPtr newEventHolderPtr, IntPtr newEventPtr, int newMacroIdx);

        void AddLibMgrControl(System.Guid guidProject, System.Guid guidMask, string controlXml, int newZOrderIdx);
    }

    //
    // Enums und structs
    //
    [ComVisible(false)]
    public enum JVOpenResult
    {
        /// <summary>
        /// Error is -1, leaving zero for Succeeded and positive values for Cancel and Convert.
        /// </summary>
        Error = -1,
        Succeeded = 0,
        Cancel = 1,
        Convert = 2
    }
}
