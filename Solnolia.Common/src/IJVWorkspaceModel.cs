/*
 * Declares the workspace data model that sits behind the controller. It creates, loads, saves and
 * closes workspaces, maps projects and items between GUIDs and paths, reads and writes project
 * platform, start page, controller and deployment settings, adds files and masks, and records
 * trace and document-compatibility events.
 */
using System;
using System.Collections;
using Solnolia.Common.COM;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Common.JetViewSystem.Deployment;

namespace Solnolia.Common
{
	public interface IJVWorkspaceModel : IComObjectLoader
	{
		/// <summary>
		/// These three repeat members already inherited from IComObjectLoader and IDisposable, so
		/// one public method in the implementer satisfies each pair.
		/// </summary>
		void Initialize();
		void SetComSink(IntPtr/*(IUnknown*)*/ iUnknownSinkPtr);
		void Dispose();

		// workspace interface
		void CreateWorkspace(string sWorkspaceFile);
		bool LoadWorkspace(string sWorkspaceFile, bool bForceRefreshViews);
		void FireOnObjectPoolsLoaded();
		void CloseWorkspace();
		/// <summary>
		/// Both save calls take a silent flag, and SaveProject can also include native items.
		/// </summary>
		bool SaveWorkspace(bool bSaveAllProjects, bool bSilent);
		bool SaveProject(Guid guidProject, bool bSilent , bool saveNativeItems);
		void InitAllProjectMasks(Guid guidProject);
		string GetWorkspacePath();
        void ChangeDisplayName(string projectFullFileName, string oldName, string newName);
        void AddDisplay(string projectFullFileName, string newServiceID_RelativePath, string newDisplayName);
        void NewDocumentCreated(string projectFullFileName, string newDocumentFile);
		/// <summary>
		/// Enumerations come back as non-generic IEnumerator, so callers must cast each element
		/// themselves.
		/// </summary>
		IEnumerator GetAllProjectGuids();
		/// <summary>
		/// Many of the lookups below convert between a project path, the project GUID and the GUIDs
		/// of its child items.
		/// </summary>
		Guid GetGuidFromProjectPath(string sProjectPath);
		IEnumerator GetMasksFromProject(Guid guidProject);
		IEnumerator GetFileItemsFromProject(Guid guidProject, bool recursive);
		bool IsValidWorkspace();
		string GetProjectPath(Guid guidProject);
		PlatformType GetProjectPlatform(Guid guidProject);
		string GetProjectPlatformName(Guid guidProject);
		void SetProjectPlatform(Guid guidProject, PlatformType platform);
		Guid GetProjectResource(Guid guidProject);
		Guid GetActiveProjectGuid();
		Guid GetProjectGuidFromChildGuid(Guid guidChild);
		Guid GetVisuNodeGuid(Guid guidProject);
		void VerifySystemFiles(Guid guidProject);
		bool IsProjectModified(Guid guidProject);
		void SetProjectModified(Guid guidProject, bool bModified);
		Guid GetGuidFromPath(Guid guidProject, string sFilePath);
		string GetPathFromGuid(Guid guidItem);
		Guid GetStartPage(Guid guidProject);
		bool SetStartPage(Guid guidProject, Guid guidItem);
		bool HasChildren(Guid guidParent, WSPChildFlags flags);
		Guid GetMaskCommService(Guid guidMask, bool tryParentIfNotAvailable);
		string GetControllerXmlNode(Guid guidProject, string controllerName);
		string GetProjectOutputFolder(Guid guidProject);
		WorkspaceItemType GetItemType(Guid guidFile);
		MaskType GetMaskType(Guid guidFile);
		IEnumerator GetControllerNames(Guid guidProject, bool serviceMustBeEnabled);
		bool IsCommServiceOfControllerEnabled(Guid guidProject, string controllerName);
		string GetControllerServiceID(Guid guidProject, string controllerName);
		/// <summary>
		/// Deployment settings are returned through the IDeploymentOptions interface, and the
		/// languages to leave out of deployment are passed as a single string of IDs.
		/// </summary>
		IDeploymentOptions GetDeploymentSettings(Guid guidProject); //DEXIT
		bool SetLanguagesNotToDeploy(Guid guidProject, string languageIDsNotToDeploy); //DEXIT
		
		// file interface
		void CleanOutput(Guid guidProject);
		bool AddExistingMask(Guid guidParent, string filePath, MaskType mt);
		bool AddNewFile(Guid guidParent, string filePath, WorkspaceItemType ft);

		// trace interface
		void TraceEvent(JVTraceEventType eventType, int id, string message);
		void AddDocFormatCompatibilityInfo(Guid guidProject, string sFileName, int nKey, int nRelevance, string xPath);
		void ScanAllProjectFilesForCompatibilityInfo(Guid guidProject);
		void SaveTraceEventsToFile(String filePath);
	}
}
