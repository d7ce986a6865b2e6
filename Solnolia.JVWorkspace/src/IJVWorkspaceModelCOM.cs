using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Collections;
using Solnolia.Common;
using DataTypes = Solnolia.Common.DataTypes;
using JetViewSystem = Solnolia.Common.JetViewSystem;

namespace Solnolia.JVWorkspace
{
    [Guid("A5D41F4F-DD90-41FB-ABB1-3DC4547DCD86")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IJVWorkspaceModelCOM : IJVWorkspaceModel, Solnolia.Common.COM.IComObjectLoader, IDisposable
    {
        #region ISolnolia.Common.COM.IComObjectLoader

        /// <summary>
        /// In dieser Methode können Dll-COM-Abhängigkeiten aufgelöst werden.
        /// Diese Methode wird nach dem Laden der Assemblies durch den IComObjectLoader aufgerufen. 
        /// </summary>
        /// <returns></returns>
        new void Initialize();

        #endregion

        /// <summary>
        /// Mit dieser Methode kann das Model sein Event einschalten.
        /// Erst ab dann versendet es Events.
        /// Bei COM-Objekten wird mit iUnknownSinkPtr über OLE-Automation eine Map geschaffen, mit der
        /// das Model Events an den Sink auslösen kann.
        /// </summary>
        /// <param name="iUnknownSinkPtr">Ptr auf IUnknown des Sink. Wird für OLE-Automation benötigt</param>
        void SetComSink(IntPtr iUnknownSinkPtr);

        new void Dispose();

        #region IJVWorkspaceModel
        // Für AURAWiz-Workspace
        void CreateWorkspace(string sWorkspaceFile);
        bool LoadWorkspace(string sWorkspaceFile, bool bForceRefreshViews);

        // Für JetViewProgs
        void FireOnObjectPoolsLoaded();
        void CloseWorkspace();
        bool SaveWorkspace(bool bSaveAllProjects, bool bSilent);
        bool SaveProject(Guid guidProject, bool bSilent, bool saveNativeItems);
        void InitAllProjectMasks(Guid guidProject);
        string GetWorkspacePath();
        void ChangeDisplayName(string projectFullFileName, string oldName, string newName);
        void AddDisplay(string projectFullFileName, string newServiceID_RelativePath, string newDisplayName);
        void NewDocumentCreated(string projectFullFileName, string newDocumentFile);
        IEnumerator GetAllProjectGuids();
        Guid GetGuidFromProjectPath(string sProjectPath);
        IEnumerator GetMasksFromProject(Guid guidProject);
        IEnumerator GetFileItemsFromProject(Guid guidProject, bool recursive);
        bool IsValidWorkspace();
        string GetProjectPath(Guid guidProject);
        DataTypes.JetViewSystem.PlatformType GetProjectPlatform(Guid guidProject);
        string GetProjectPlatformName(Guid guidProject);
        void SetProjectPlatform(Guid guidProject, DataTypes.JetViewSystem.PlatformType platform);
        Guid GetProjectResource(Guid guidProject);
        Guid GetActiveProjectGuid(); // new from workspace
        Guid GetProjectGuidFromChildGuid(Guid guidChild); // new from workspace
        Guid GetVisuNodeGuid(Guid guidProject); // new from workspace
        void VerifySystemFiles(Guid guidProject); // new from workspace
        bool IsProjectModified(Guid guidProject);
        void SetProjectModified(Guid guidProject, bool bModified);
        Guid GetGuidFromPath(Guid guidProject, string sFilePath); // new from workspace
        string GetPathFromGuid(Guid guidItem); // new from workspace
        Guid GetStartPage(Guid guidProject); // new from workspace
        bool SetStartPage(Guid guidProject, Guid guidItem); // new from workspace
        bool HasChildren(Guid guidParent, DataTypes.JetViewSystem.WSPChildFlags flags); // new from workspace
        Guid GetMaskCommService(Guid guidMask, bool tryParentIfNotAvailable);
        string GetControllerXmlNode(Guid guidProject, string controllerName);
        string GetProjectOutputFolder(Guid guidProject);
        DataTypes.JetViewSystem.WorkspaceItemType GetItemType(Guid guidFile);
        DataTypes.JetViewSystem.MaskType GetMaskType(Guid guidFile);
        IEnumerator GetControllerNames(Guid guidProject, [MarshalAs(UnmanagedType.Bool)] bool serviceMustBeEnabled);
        bool IsCommServiceOfControllerEnabled(Guid guidProject, string controllerName); // new from workspace
        string GetControllerServiceID(Guid guidProject, string controllerName); // new from workspace
        JetViewSystem.Deployment.IDeploymentOptions GetDeploymentSettings(Guid guidProject); // new from workspace
        bool SetLanguagesNotToDeploy(Guid guidProject, string languageIDsNotToDeploy); // new from workspace
        void CleanOutput(Guid guidProject); // new from workspace
        bool AddExistingMask(Guid guidParent, string filePath, DataTypes.JetViewSystem.MaskType mt);
        bool AddNewFile(Guid guidParent, string filePath, DataTypes.JetViewSystem.WorkspaceItemType ft);
        void TraceEvent(DataTypes.JetViewSystem.JVTraceEventType eventType, int id, string message);
        void AddDocFormatCompatibilityInfo(Guid guidProject, string sFileName, int nKey, int nRelevance, string xPath);
        void ScanAllProjectFilesForCompatibilityInfo(Guid guidProject);

        void SaveTraceEventsToFile(string filePath);

        #endregion

    } // interface IJVWorkspaceModel
}
