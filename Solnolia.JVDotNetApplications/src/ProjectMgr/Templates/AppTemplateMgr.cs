using System.IO;
using System.Runtime.InteropServices;
using Solnolia.Common.JetViewSystem;
using Solnolia.JVDotNetApplications.ProjectMgr.Templates.STXTemplate;

namespace Solnolia.JVDotNetApplications.ProjectMgr.Templates
{
    /// <summary>
    /// Holds the templates of the project manager that the program folder's Templates folder gives:
    /// the STX type definitions, loaded when the project worker starts and dropped when it ends.
    /// </summary>
    [ComVisible(false)]
    public static class AppTemplateMgr
    {
        private static readonly object SyncObject = new object();

        /// <summary>
        /// Gets the Templates folder beside the program folder.
        /// </summary>
        public static DirectoryInfo TemplateDirectoryInfo
        {
            get { return new DirectoryInfo(JVSpecialFolder.TemplatesPath); }
        }

        /// <summary>
        /// Gets the STX type definitions, or null before LoadAppTemplates.
        /// </summary>
        public static STXTemplate.STXTemplate STXTemplate { get; private set; }

        public static void LoadAppTemplates()
        {
            lock (SyncObject)
            {
                if (STXTemplate == null)
                {
                    STXTemplate = new STXTemplate.STXTemplate();
                }
            }
        }

        public static void DisposeTemplates()
        {
            lock (SyncObject)
            {
                if (STXTemplate != null)
                {
                    STXTemplate.Dispose();
                    STXTemplate = null;
                }
            }
        }
    }
}
