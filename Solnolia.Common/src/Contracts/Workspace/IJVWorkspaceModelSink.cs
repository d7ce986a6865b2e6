/*
 * Callback contract through which the workspace side reports edits to projects, masks, object
 * pools, documents, displays and events, and asks for decisions and data. Projects and masks are
 * named by Guid, displays by name string, and objects, events and proxies by raw IntPtr handles,
 * which the receiver has to resolve itself. Methods that return bool let the receiver accept or
 * refuse an action. The Set methods also pass refusal text back through errorMessage. Out
 * parameters carry results that are more than a single value, such as a mask name plus its ID, or
 * drag XML plus a bitmap handle.
 */
using System;

using Solnolia.Common.DataTypes.JetViewSystem;
using System.Runtime.InteropServices;

namespace Solnolia.Common.Contracts.Workspace
{
    public interface IJVWorkspaceModelSink
    {
        // call backs to controller
        void GetNewMaskInfo(Guid guidProject, MaskType maskType, out string sNewMaskName, out int nNewMaskObjectID);

        void OnProjectModifiedChanged(Guid guidProject, bool bModifiedFlag);

        void OnAfterOpenWorkspace(string sWorkspacePath, bool bForceRefreshViews);

        void OnAfterCloseWorkspace();

        bool OnCreateNewObjectPool(Guid guidProject);

        bool OnCreateNewMaskFile(Guid guidProject, string fullFileName, MaskType maskType, string displayName, string objectName, int objectID, Guid newMaskGuid);

        void OnCreateNewDocument(Guid guidProject, string documentFile);

        bool OnSaveObjectPoolAndMasks(Guid guidProject, bool silent);

        bool OnActiveMaskChanged(Guid guidProject, Guid guidActiveMask);

        void OnActiveProjectChanged(Guid guidActiveProject);

        void OnCompile(Guid guidProject, bool rebuild);

        void OnDeploy(Guid guidProject);

        void OnImportISOObjectPool(Guid guidProject, string ISOOObjectpoolFullFileName);

        bool OnObjectItemCanAddEvents (Guid guidProject, IntPtr objectPointer);
        
        bool OnMaskCanAddEvents(Guid guidProject, Guid guidMask);

        void OnRemoveObjectPool(Guid guidProject, bool bRemoveFromDisk);

        void OnCloseDocument(string filePath);

        void OnRemoveMaskFromPool(Guid guidProject, string maskFileName);

        void OnRemoveEventFromObjectItem(Guid guidProject, IntPtr objectPrt, IntPtr eventPtr);

        void OnRemoveEventFromMaskItem(Guid guidProject, Guid guidMask, IntPtr eventPtr);

        /// <summary>
        /// Unlike events, the macro is addressed by an index next to the event handle rather than
        /// by a handle of its own.
        /// </summary>
        bool OnRemoveMacroFromEvent(Guid guidProject, IntPtr objectPtr, IntPtr eventPtr, int macroIdx);
        
        bool OnRemoveObjectFromParentItem(IntPtr parentPtr, IntPtr proxyPtr);

        /// <summary>
        /// Returns two values through out parameters: the drag-and-drop description as XML, and a
        /// bitmap handle as int.
        /// </summary>
        void GetDragDropInfoXML(Guid guidProject, IntPtr objectPtr, out string dragDropXML, out int bitmapHandle);

        string GetResourceLanguageInfoXML(Guid guidProject);

        /// <summary>
        /// The bool result says whether the rename was accepted. On refusal the reason comes back
        /// in errorMessage, as it does for the other Set methods.
        /// </summary>
        bool SetObjectName(Guid guidProject, IntPtr objectPtr, string newObjectName, out string errorMessage);

        bool SetObjectID(Guid guidProject, IntPtr objectPtr, UInt32 newObjectID, out string errorMessage);

        bool SetMaskName(Guid guidProject, Guid guidMask, string newObjectName, out string errorMessage);

        bool SetMaskID(Guid guidProject, Guid guidMask, UInt32 newObjectID, out string errorMessage);

        void NewDisplayAdded(Guid guidProject, string serviceID_RelativePath, string newDisplayName);

        void SetActiveDisplay(Guid guidProject, string activeDisplayName);

        void DeleteDisplay(Guid guidProject, string deletedDisplayName);

        void SaveDisplays(Guid guidProject);

        bool SetDisplayName(Guid guidProject, string oldName, string newName, out string errorMessage);

        bool ChangeObjectZOrder(Guid guiProject, IntPtr proxyPtr, int newZOrderIdx);

        /// <summary>
        /// Source and destination each give a holder, an event and an index, so a macro can move
        /// within one event or over to another event.
        /// </summary>
        bool ChangeMacroOrder(Guid guidProject, IntPtr oldEventHolderPtr, IntPtr oldEventPtr, int oldMacroIdx, IntPtr newEventHolderPtr, IntPtr newEventPtr, int newMacroIdx);

        /// <summary>
        /// The control arrives as XML text rather than as a handle, along with the z-order index it
        /// should take in the mask.
        /// </summary>
        void AddLibMgrControl(Guid guidProject, Guid guidMask, string controlXml, int newZOrderIdx);
    }
}
