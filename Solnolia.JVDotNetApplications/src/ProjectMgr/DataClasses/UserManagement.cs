/*
 * Binds a composite item to files with the jsr extension: the item keeps a file-watcher
 * registration in step with its path. It also builds a fresh JetUserManagement from that path
 * whenever it is loaded or changed.
 */
using System.Runtime.InteropServices;
using Solnolia.Common.Components.FileUtils.FileWatcher;
using Solnolia.JetUserManagementDotNet;
using Solnolia.JVDotNetApplications.ProjectMgr.Base;
using Solnolia.JVDotNetApplications.ProjectMgr.Base.Loader;

namespace Solnolia.JVDotNetApplications.ProjectMgr.DataClasses
{
    [ComVisible(false)]
    [JvsFileSerializable(AsyncLoading = false, DefaultFileModifikation = FilesModification.YesToAll)]
    [FileSystemWatcherAttribute(ConstFileExtension)]
    public class UserManagement : CompositeBaseItem
    {
        #region Consts
        public const string ConstFileExtension = "jsr";
        #endregion

        #region Getter/Setter
        public override string FileExtension
        {
            get { return ConstFileExtension; }
        }

        /// <summary>
        /// The watcher for the old path is removed before the path changes, and one for the new
        /// path is added after. An empty or whitespace path leaves no watcher registered.
        /// </summary>
        public override string FilePath
        {            
            set
            {
                if (!string.IsNullOrWhiteSpace(_filePath))
                    FileSystemWatcherHandler.RemoveFileWatcherFromSingleton(this);

                base.FilePath = value;
                
                if (!string.IsNullOrWhiteSpace(_filePath))
                    FileSystemWatcherHandler.AddFileWatcherToSingleton(this, ControllerClasses.JvSingletonHandler.GetFileEventHandler());
            }
        }

        #endregion
        public JetUserManagement JetUserManagement { get; private set; }

        /// <summary>
        /// Replaces the instance instead of refreshing it. The property stays null until the first
        /// load or change.
        /// </summary>
        private void ReloadUserManagement()
        {
            JetUserManagement = new JetUserManagementDotNet.JetUserManagement(FilePath);
            JetUserManagement.LoadData();
        }
        /// <summary>
        /// The data is reloaded before the base handling runs.
        /// </summary>
        protected override void OnItemLoaded()
        {
            ReloadUserManagement();
            base.OnItemLoaded();
        }
        protected override void OnItemChanged()
        {
            ReloadUserManagement();
            base.OnItemChanged();
        }
    }
}
