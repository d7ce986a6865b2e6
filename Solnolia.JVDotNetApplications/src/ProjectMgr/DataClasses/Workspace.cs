/*
 * Models the root of the project tree: an item saved in a .jvw XML file that lists project files
 * and names one of them as active. Reading runs in three steps. BeforeReadingFile clears the
 * project list and the active project. OnReadFile loads each listed project as a child and sets
 * the active one directly. AfterReadingFile then reassigns it through the ActiveProject property
 * so the change event fires. The child-added and child-removed overrides keep a sorted list of the
 * Project children in step with the base children, all under the shared _gate lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using Solnolia.Common.Components.FileUtils;
using Solnolia.JVDotNetApplications.ProjectMgr.Base;
using Solnolia.JVDotNetApplications.ProjectMgr.Base.Loader;
using Solnolia.JVDotNetApplications.ProjectMgr.GuiInvoker;

namespace Solnolia.JVDotNetApplications.ProjectMgr.DataClasses
{
    [ComVisible(false)]
    [JvsFileSerializable(AsyncLoading = false, DefaultFileModifikation = FilesModification.YesToAll)]
    public class Workspace : CompositeBaseItem
    {

        #region File handling
        public const string ConstFileExtension = "jvw";

        /// <summary>
        /// Returns the Filextension of this BaseItem instance.
        /// </summary>
        public override string FileExtension
        {
            get { return ConstFileExtension; }
        }

        #endregion

        #region " Shadow fields "

        /// <summary>
        /// Kept sorted by Project's default comparer so BinarySearch can locate entries;
        /// ProjectArray hands out copies of it.
        /// </summary>
        private List<Project> _projectList = new List<Project>();
        protected Project _activeProject;

        public override void Dispose()
        {
            lock (_gate)
            {
                // Base disposal runs first, still inside the lock, before the project list and
                // active project are released.
                base.Dispose();
                _activeProject = null;
                if (_projectList != null)
                {
                    _projectList.Clear();
                    _projectList = null;
                }
            }
        }

        #endregion


        protected override void AttachGuiInvokerEvents(BaseItemGuiInvoker observer)
        {
            if (observer != null)
            {
                base.AttachGuiInvokerEvents(observer);

                var wsObserver = observer as WorkspaceGuiInvoker;

                if (wsObserver != null)
                {
                    
                    // Only WorkspaceGuiInvoker observers get this extra subscription; other
                    // invokers receive just the base events.
                    AfterActiveProjectChanged += wsObserver.Invoke_OnActiveProjectChanged ;
                }
            }
        }

        protected override void DetachGuiInvokerEvents(BaseItemGuiInvoker observer)
        {
            if (observer != null)
            {
                base.DetachGuiInvokerEvents(observer);
                var wsObserver = observer as WorkspaceGuiInvoker;

                if (wsObserver != null)
                {
                   
                    AfterActiveProjectChanged -= wsObserver.Invoke_OnActiveProjectChanged;
                }
            }
        }

        protected override void OnChildAdded(object sender, BaseItemEventArgs args)
        {
            if ((args != null) && (args.Item != null))
            {
                lock (_gate)
                {
                    var adddedProject = args.Item as Project;
                    if (adddedProject != null)
                    {
                        if (_projectList != null)
                        {
                            // A negative result is the bitwise complement of the insertion point.
                            // Example: with [A, C], adding B makes BinarySearch return -2; ~(-2)
                            // is 1, so B lands between them. A project that is already found is
                            // not inserted twice.
                            var result = _projectList.BinarySearch(adddedProject);

                            if (result < 0) //Match not found!
                                _projectList.Insert(~result, adddedProject);
                        }
                    } // if (adddedProject != null)
                } // lock(_gate)
            } // if ((args != null) && (args.Item != null))

            base.OnChildAdded(sender,args);
        }

        protected override void OnChildRemoved(object sender, BaseItemEventArgs args)
        {
            if ((args != null) && (args.Item != null))
            {
                lock (_gate)
                {
                    var removedProject = args.Item as Project;
                    if (removedProject != null)
                    {
                        if (_projectList != null)
                        {
                            var result = _projectList.BinarySearch(removedProject);

                            // Removal depends on the comparer finding an equal entry; a project
                            // that is not in the list is ignored.
                            if (result >= 0)
                                //Match found!
                                _projectList.RemoveAt(result);
                        }
                    } // if (removedProject != null)
                } // lock(_gate)
            } // if ((args != null) && (args.Item != null))

            base.OnChildRemoved(sender, args);
        }

        public Project[] ProjectArray
        {
            get
            {
                Project[] projectArray;
                lock (_gate)
                {
                    // Returns a snapshot, so callers can enumerate it while children are added or
                    // removed.
                    projectArray = _projectList.ToArray();
                }
                return projectArray;
            }
        }

        public override ProjectPath Path
        {
            // The getter always yields the shared empty path, whatever the setter stored, so a
            // child project's path holds the workspace alone.
            get { return ProjectPath.Empty; }
            set { base.Path = value; }
        }

        public Project ActiveProject
        {
            // this is the Property, which is called for Invoking the Event
            // please call this property for setting the Active project!
            get { return _activeProject; }
            set
            {
                lock (_gate)
                {
                    // Without a child list, the call does nothing and raises no event.
                    if (_children == null)
                        return;

                    if (value == null)
                    {
                        _activeProject = null;
                        OnActiveProjectChanged(null);
                        return;
                    }

                    // IndexOf matches by Equals, and the stored child is used rather than the
                    // passed value. A value that is not among the children changes nothing and
                    // raises no event.
                    var index = _children.IndexOf(value);

                    if (index >= 0)
                    {
                        var child = _children[index];
                        // A child that is not a Project leaves the previous active project in
                        // place, yet the event below still fires with it.
                        if (child != null)
                            _activeProject = child as Project;

                        OnActiveProjectChanged(_activeProject);
                    }
                }
            }
        }

        public event EventHandler<BaseItemEventArgs> AfterActiveProjectChanged;

        /// <summary>
        /// This Method is Invoked AFTER the ActiveProject of the Workspace is Changed.
        /// </summary>
        /// <param name="project">the New ActiveProject</param>
        protected virtual void OnActiveProjectChanged(Project project)
        {
            // Copying the delegate first guards against an unsubscribe between the check and the
            // call. When raised from the setter, handlers run while _gate is held.
            var eh = AfterActiveProjectChanged;
            if (eh != null)
                eh(this, new BaseItemEventArgs(project));
        }

        public override bool BeforeReadingFile(bool beforeReloading)
        {
            _projectList?.Clear();
            _activeProject = null;

            return base.BeforeReadingFile(beforeReloading);
        }

        public override void AfterReadingFile(ReadingFileState state)
        {
            base.AfterReadingFile(state);
            // OnReadFile set the field directly without raising the event. Reassigning through the
            // property raises it and rechecks that the project is a child; other reading states
            // announce nothing.
            if (_activeProject == null)
                return;

            if ((state == ReadingFileState.Created) || (state == ReadingFileState.Success) || (state == ReadingFileState.Reloaded))
                ActiveProject = _activeProject;
            
        }

        public override void OnReadFile(Stream fReader, XmlReaderSettings settings)
        {
            // The passed settings are not used. The reader is built with DTD processing ignored
            // and no external resolver.
            XElement docElement = XElement.Load(XmlReader.Create(fReader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }));

            if (docElement == null)
                return;

            var rootPath = System.IO.Path.GetDirectoryName(FilePath);
            // Project paths are relative to the workspace file's folder; without a folder, no
            // projects are loaded.
            if (string.IsNullOrEmpty(rootPath))
            {
                return;
            }

            // use .Value to get name/pathname
            string elementValue = string.Empty;

            // The ActiveProject attribute holds the same relative path text as one Project
            // element's Path attribute.
            var activeProjectElement = docElement.Attribute("ActiveProject");

            if (activeProjectElement != null)
            {
                // setting activeproject with .Value = name !!
                elementValue = activeProjectElement.Value;
            }

            // getting all child projects:
            foreach (XElement projElement in docElement.Descendants("Project"))
            {
                // Descendants finds Project elements at any depth. Entries lacking a Path, or
                // pointing at missing files, are skipped.
                var childProj = projElement.Attribute("Path");

                if (childProj == null) continue;

                var fileInfo = new FileInfo(System.IO.Path.Combine(rootPath, childProj.Value));

                if (!fileInfo.Exists) continue;

                var project = new Project();
                project.FilePath = fileInfo.FullName;

                // A project that the workspace refuses as a child is disposed at once; an accepted
                // one is loaded after it is attached. The active match is an exact, case-sensitive
                // string comparison, and with several matches the last one wins.
                if (AddChild(project))
                {
                    project.Load();

                    // compare: .Value -> Name/Path with FilePath to find ActiveProject:
                    if (elementValue.Equals(childProj.Value))
                        _activeProject = project;
                }
                else
                    project.Dispose();
            } // foreach

            return;
        }

    }
}
