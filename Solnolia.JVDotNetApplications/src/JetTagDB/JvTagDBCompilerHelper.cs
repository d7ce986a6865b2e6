/*
 * Exposes tag source lookups for one active project at a time. SetActiveProject finds the project
 * and starts a ProjectCollection for it, and GetTagSource then asks that collection. All access to
 * the active collection goes through the Gate lock, so switching projects and looking up tags do
 * not interleave.
 */
using System;
using System.Runtime.InteropServices;
using Solnolia.JVDotNetApplications.ProjectMgr.ControllerClasses;
using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses;
using System.Diagnostics;
using Solnolia.JVDotNetApplications.JetTagDB.CompilerHelper;

namespace Solnolia.JVDotNetApplications.JetTagDB
{
    [Guid("BB370C6B-8D32-4e9e-B52B-3C57587B9AC0")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class JvTagDbCompilerHelper : IJVTagDBCompilerHelper
    {
        public JvTagDbCompilerHelper()
        {
            Gate = new object();
        }

        private object Gate { get; set; }

        public LogDelegate Error { get; set; }

        public LogDelegate Warning { get; set; }

        private ProjectCollection ActiveProjectCollection { get; set; }

        #region IJVTagDBCompilerHelper Members

        public string GetActiveProject()
        {
            lock (Gate)
            {
                return ActiveProjectCollection != null ? ActiveProjectCollection.Project.FilePath : null;
            }
        }

        public void SetActiveProject(string projectFullPathName)
        {
            Project project = JvSingletonHandler.FindProject(projectFullPathName);
            // The project lookup happens outside the lock. A project that cannot be found clears
            // the active collection, so later lookups return null.
            lock (Gate)
            {
                if (project == null)
                {
                    ActiveProjectCollection = null;
                    Trace.WriteLine("Cannot find " + projectFullPathName);
                    return;
                }
                // Selecting the project that is already active keeps the running collection
                // instead of starting it again.
                if ((ActiveProjectCollection != null) && project.Equals(ActiveProjectCollection.Project))
                {
                    Trace.WriteLine("Suppress starting collection of project " + projectFullPathName);
                    return;
                }
                // Error and Warning are copied into the new collection, so changing them later
                // affects only collections created afterwards.
                ActiveProjectCollection = new ProjectCollection {Error = Error, Warning = Warning, Project = project};
                ActiveProjectCollection.StartCollection();
            }
        }

        public string GetTagSource(string tagDef, string projectFullPathName)
        {
            // The lock is held across both calls so no other thread can switch projects between
            // them. The nested locks are allowed because Monitor locks are reentrant on the same
            // thread.
            lock (Gate)
            {
                SetActiveProject(projectFullPathName);
                return GetTagSource(tagDef);
            }
        }

        public string GetTagSource(string tagDef)
        {
            lock (Gate)
            {
                return ActiveProjectCollection != null ? ActiveProjectCollection.GetTagSource(tagDef) : null;
            }
        }

        #endregion
    }
}
