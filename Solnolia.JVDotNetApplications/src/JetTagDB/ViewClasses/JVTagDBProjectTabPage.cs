/*
 * Shows one project as a tab page that holds an inner tab control with one JVTagDBJDEFileTabPage
 * per tag DB file of the project. A CompositeBaseItemGuiInvoker on the project keeps the page
 * title current, adds files as child items load, and disposes the page together with the project.
 * Files are gathered in _JDEFileList, and TryAddJDETabPages and TryRemoveJDETabPage bring the tabs
 * in line with that list on the GUI thread, showing a splash message when no file is left. Tabs
 * are matched to files by the file path stored in each tab's Name.
 */
#define TRACE

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Solnolia.JVDotNetApplications.CommonViewClasses;
using Solnolia.JVDotNetApplications.ProjectMgr.Base;
using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses;
using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.JDEFile;
using Solnolia.JVDotNetApplications.ProjectMgr.GuiInvoker;
using Solnolia.JVDotNetApplications.ProjectMgr.Templates.STXTemplate.DataTypes;
using Solnolia.Controls.TreeListView.Tree;

namespace Solnolia.JVDotNetApplications.JetTagDB.ViewClasses {
    [ComVisible(false)]
    public sealed class JVTagDBProjectTabPage : TabPage {
        /// <summary>
        /// Invoker to control the Project and its items
        /// </summary>
        private CompositeBaseItemGuiInvoker _ProjectGuiInvoker;

        /// <summary>
        /// Project to edit
        /// </summary>
        private Project _Project;

        private TabControl m_tcJDEFiles;

        private bool m_Disposed;

        private JvTagDbView JvTagDbView { get; set; }

        /// <summary>
        /// Guards the file list, the tab control and the project. Monitor locks are re-entrant, so
        /// the nested locks taken when these methods call each other on one thread do not block.
        /// </summary>
        private object m_SyncObj = new object();

        /// <summary>
        /// Files that should have a tab. The list can run ahead of the tab control, because tabs
        /// are only built once a handle exists.
        /// </summary>
        private List<TagDBFile> _JDEFileList = new List<TagDBFile>();

        public JVTagDBProjectTabPage(Project project, JvTagDbView jvTagDbView) {
            // A null project leaves the page empty and without a handle.
            if (project == null)
                return;
            JvTagDbView = jvTagDbView;
            if (!project.IsDisposed())
                AttachProject(project);
            // the project's invoker hands its events on through this page's handle, also before the page is shown
            CreateHandle();
        }

        protected override void OnCreateControl() {
            base.OnCreateControl();
            // Builds the tabs for files collected while no handle existed. Earlier calls of
            // TryAddJDETabPages, such as the one made by AttachProject from the constructor, do
            // nothing.
            TryAddJDETabPages();
        }

        /// <summary>
        ///  returns the project
        /// </summary>
        public Project Project {
            get { return _Project; }
        }

        /// <summary>
        /// Returns the selected JDE-File
        /// </summary>
        /// <returns></returns>
        public TagDBFile GetSelectedTagDBFile() {
            // All selection queries return null when the tab control does not exist yet, when no
            // tab is selected, or when the selected tab is not a file page.
            if (m_tcJDEFiles != null && m_tcJDEFiles.SelectedTab != null) {
                var tabPage = m_tcJDEFiles.SelectedTab as JVTagDBJDEFileTabPage;
                if (tabPage != null)
                    return tabPage.TagDBFile;
            }
            return null;
        }

        /// <summary>
        /// Returns the FileView of the selected JDE-File
        /// </summary>
        public Control GetSelectedJDEFileView() {
            if (m_tcJDEFiles != null && m_tcJDEFiles.SelectedTab != null) {
                var tabPage = m_tcJDEFiles.SelectedTab as JVTagDBJDEFileTabPage;
                if (tabPage != null)
                    return tabPage.JDEFileView;
            }
            return null;
        }

        /// <summary>
        /// Get the name of the first scope of the actual selected JDE-File-TabPage
        /// </summary>
        public string GetFirstJDEScopeName() {
            if (m_tcJDEFiles != null && m_tcJDEFiles.SelectedTab != null) {
                var tabPage = m_tcJDEFiles.SelectedTab as JVTagDBJDEFileTabPage;
                if (tabPage != null)
                    return tabPage.GetFirstJDEScopeName();
            }
            return null;
        }

        /// <summary>
        /// Get the name of the selected Jobscope, if nothing is selected the name of first scope is returned
        /// </summary>
        public string GetSelectedJDEScopeName() {
            if (m_tcJDEFiles != null && m_tcJDEFiles.SelectedTab != null) {
                var tabPage = m_tcJDEFiles.SelectedTab as JVTagDBJDEFileTabPage;
                if (tabPage != null)
                    return tabPage.GetSelectedJDEScopeName();
            }
            return null;
        }

        /// <summary>
        /// Select the Tab according to the specified file
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public bool SetSelectedTagDBFile(TagDBFile file) {
            // Returns true without changes when the file's tab is already selected, and false when
            // no tab holds a file equal to it.
            if (file == null || m_tcJDEFiles == null)
                return false;

            if (file.Equals(GetSelectedTagDBFile()))
                return true;

            var page = default(JVTagDBJDEFileTabPage);
            foreach (TabPage tabPage in m_tcJDEFiles.TabPages)
                if (tabPage != null) {
                    page = tabPage as JVTagDBJDEFileTabPage;
                    if (page == null)
                        continue;
                    if (!file.Equals(page.TagDBFile))
                        continue;
                    m_tcJDEFiles.SelectedTab = tabPage;
                    return true;
                }
            return false;
        }

        protected override void Dispose(bool disposing) {
            // Runs once, under the lock, and can also be started by the invoker's ItemDisposed
            // event. The inner tab control is disposed only when disposing is true, with its
            // ControlRemoved handler detached first.
            lock (m_SyncObj) {
                if (!m_Disposed) {
                    m_Disposed = true;

                    if (_ProjectGuiInvoker != null) {
                        _ProjectGuiInvoker.AfterItemUpdated -= _ProjectGuiInvoker_AfterItemUpdated;
                        _ProjectGuiInvoker.AfterItemLoaded -= _ProjectGuiInvoker_AfterItemUpdated;
                        _ProjectGuiInvoker.ItemDisposed -= _ProjectGuiInvoker_ItemDisposed;
                        _ProjectGuiInvoker.AfterChildLoaded -= _ProjectGuiInvoker_AfterChildLoaded;
                        _ProjectGuiInvoker.Dispose();
                        _ProjectGuiInvoker = null;
                    }

                    // free managed ressources
                    JvTagDbView = null;
                    _Project = null;
                    if (disposing && m_tcJDEFiles != null) {
                        m_tcJDEFiles.ControlRemoved -= m_tcJDEFiles_ControlRemoved;
                        m_tcJDEFiles.Dispose();
                    }
                    m_tcJDEFiles = null;
                    Controls.Clear();
                    base.Dispose(disposing);
                }
            }
        }


        /// <summary>
        /// Attachs the Project to the JVTagDBProjectTabPage
        /// </summary>
        /// <returns></returns>
        public bool AttachProject(Project project) {
            // Only one project per page: a second call returns false and keeps the first project.
            if (project == null || _Project != null)
                return false;
            lock (m_SyncObj) {
                _Project = project;

                if (!_Project.IsDisposed()) {
                    // An existing invoker is reused by pointing it at the new project.
                    if (_ProjectGuiInvoker == null)
                        _ProjectGuiInvoker = new CompositeBaseItemGuiInvoker(project, this, true);
                    else
                        _ProjectGuiInvoker.ObservedItem = project;

                    _ProjectGuiInvoker.InvokerName = "TagDBProjectTabPage: " + project.Name;
                    _ProjectGuiInvoker.AfterItemUpdated += _ProjectGuiInvoker_AfterItemUpdated;
                    // Both loading and updating the project refresh the names shown.
                    _ProjectGuiInvoker.AfterItemLoaded += _ProjectGuiInvoker_AfterItemUpdated;
                    _ProjectGuiInvoker.ItemDisposed += _ProjectGuiInvoker_ItemDisposed;
                    _ProjectGuiInvoker.AfterChildLoaded += _ProjectGuiInvoker_AfterChildLoaded;
                }

                // Name and ToolTipText carry the project path, and Text carries its name.
                Name = _Project.FilePath;
                Text = _Project.Name;
                ToolTipText = _Project.FilePath;
                Margin = new Padding(0);
                Padding = new Padding(0);
                Controls.Clear();

                lock (m_SyncObj) {
                    // Erst jetzt um Doppelbesetzungen zu vermeiden
                    var files = _Project.GetDescendantsWithType<TagDBFile>(false);
                    if (files != null && files.Count > 0)
                        _JDEFileList.AddRange(files);
                }
                // Does nothing here while no handle exists; OnCreateControl adds the tabs later.
                TryAddJDETabPages();
                return true;
            }
        }
        /// <summary>
        /// Creates a Tabpage for this JVJobscopesView
        /// </summary>
        public void CreateProjectTabPage() {
            lock (m_SyncObj) {
                // The inner tab control is created only once. Its name follows the page text, and
                // later title updates rename it too.
                if (m_tcJDEFiles == null) {
                    m_tcJDEFiles = new TabControl();
                    m_tcJDEFiles.Alignment = TabAlignment.Bottom;
                    m_tcJDEFiles.ShowToolTips = true;
                    m_tcJDEFiles.Margin = new Padding(0);
                    m_tcJDEFiles.Multiline = true;
                    // ControlRemoved keeps _JDEFileList in step when a tab leaves the control.
                    m_tcJDEFiles.ControlRemoved += m_tcJDEFiles_ControlRemoved;
                    Controls.Add(m_tcJDEFiles);
                    m_tcJDEFiles.Dock = DockStyle.Fill;
                    m_tcJDEFiles.Name = "tc_" + Text;
                }
            }
        }

        protected override void OnTabIndexChanged(EventArgs e) {
            base.OnTabIndexChanged(e);
        }

        private void m_tcJDEFiles_ControlRemoved(object sender, ControlEventArgs e) {
            // Acts only on events from this page's own tab control, while it still has tabs and
            // the removed page is still listed. In that case RemoveJDEFile drops the page's file
            // from the list and removes its tab.
            if (sender != null && m_tcJDEFiles == sender &&  m_tcJDEFiles.TabCount >= 1) {
                var file = e.Control as JVTagDBJDEFileTabPage;
                if (file != null && m_tcJDEFiles.TabPages.Contains(file))
                    RemoveJDEFile(file.TagDBFile);
            }
        }

        /// <summary>
        /// Returns the amount of tagfile tabpage
        /// </summary>
        /// <returns></returns>
        public int TagFileCounter() {
            // Returns -1 while the tab control does not exist, so callers can tell that case apart
            // from zero tabs.
            return m_tcJDEFiles != null ? m_tcJDEFiles.TabCount : -1;
        }

        /// <summary>
        /// Tries to set active JDEFile page
        /// </summary>
        /// <param name="JDEfileFullPathName">Full qualified name of the file.</param>
        /// <returns>True on success otherwise false</returns>
        public bool SetActiveJDEFileTab(string JDEfileFullPathName) {
            // Only paths with a .jde extension, in any letter case, are accepted. The tab is then
            // found by an exact, case-sensitive comparison with its ToolTipText, which holds the
            // file path.
            if (string.IsNullOrEmpty(JDEfileFullPathName) || !Path.GetExtension(JDEfileFullPathName).Equals(".jde", StringComparison.OrdinalIgnoreCase) || m_tcJDEFiles == null)
                return false;
            lock (m_SyncObj) {
                foreach (TabPage tabpage in m_tcJDEFiles.TabPages) {
                    if (tabpage.ToolTipText.Equals(JDEfileFullPathName)) {
                        m_tcJDEFiles.SelectedTab = tabpage;
                        return true;
                    }
                }
            }
            return false;
        }

        private void _ProjectGuiInvoker_ItemDisposed(BaseItemGuiInvoker obj) {
            if (_ProjectGuiInvoker == obj)
                Dispose(true);
        }

        private void _ProjectGuiInvoker_AfterItemUpdated(BaseItemGuiInvoker obj) {
            // Skipped until the tab control exists, so a title change before that point is only
            // picked up by the next update.
            if (_ProjectGuiInvoker == obj && m_tcJDEFiles != null && _Project != null) {
                lock (m_SyncObj) {
                    Name = _Project.FilePath;
                    Text = _Project.Name;
                    ToolTipText = _Project.FilePath;
                    m_tcJDEFiles.Name = "tc_" + Text;
                }
            }
        }

        private void _ProjectGuiInvoker_AfterChildLoaded(object sender, BaseItemEventArgs e) {
            // Only children of the project are considered. A child that is not a TagDBFile becomes
            // null and is ignored by AddJDEFile, and nothing is added before the tab control
            // exists.
            if (_ProjectGuiInvoker == sender) { // Projekt
                if (m_tcJDEFiles == null)
                    return;
                AddJDEFile(e.Item as TagDBFile);
            }
        }

        public void AddJDEFile(TagDBFile jdefile) {
            if (jdefile == null)
                return;

            lock (m_SyncObj) {
                // A file already listed is not added twice. TryAddJDETabPages still runs and skips
                // every file that already has a tab.
                if (!_JDEFileList.Contains(jdefile))
                    _JDEFileList.Add(jdefile);
                TryAddJDETabPages();
            }
        }

        public void RemoveJDEFile(TagDBFile jdefile) {
            if (jdefile == null)
                return;

            lock (m_SyncObj) {
                // Removing a file that is not in the list leaves the list unchanged, but a tab
                // with its path is still removed.
                _JDEFileList.Remove(jdefile);
                TryRemoveJDETabPage(jdefile);
            }
        }

        public void TryAddJDETabPages() {
            // When called off the GUI thread, the method queues itself on that thread. Without a
            // handle it does nothing, and the files wait in _JDEFileList.
            if (IsHandleCreated && InvokeRequired) {
                BeginInvoke(new VoidDelegate(TryAddJDETabPages));
                return;
            }

            if (IsHandleCreated && !InvokeRequired) {
                lock (m_SyncObj) {
                    if (m_tcJDEFiles == null)
                        CreateProjectTabPage();

                    // An empty list shows the splash message and leaves any existing tabs in
                    // place.
                    if (_JDEFileList.Count < 1) {
                        SplashScreenControl.CreateSplashScreen(this, "No JDE-Files available!",
                                                                     "", null);
                        return;
                    }
                    SplashScreenControl.RemoveSplashScreenCtrl(this);

                    foreach (var f in _JDEFileList) {
                        UseWaitCursor = false;
                        if (f == null || string.IsNullOrEmpty(f.FilePath))
                            continue;
                        var found = false;
                        // A file whose path equals a tab Name, ignoring case, already has a tab.
                        // For example, C:\A\x.jde and c:\a\X.JDE count as one.
                        foreach (TabPage tabPage in m_tcJDEFiles.TabPages) {
                            if (tabPage != null && !string.IsNullOrEmpty(tabPage.Name) &&
                            f.FilePath.Equals(tabPage.Name,StringComparison.OrdinalIgnoreCase))                         
                            {
                                found = true;
                                break;
                            }
                        }
                        if (found)
                            continue;

                        // The new page takes the file path as its Name, which later duplicate
                        // checks and removals compare against.
                        var jdeFileView = new JVTagDBJDEFileTabPage(f, JvTagDbView);
                        if (jdeFileView != null) {
                            m_tcJDEFiles.TabPages.Add(jdeFileView);
                        }
                    }
                }
                return;
            }
        }

        public void TryRemoveJDETabPage(TagDBFile jdeFile) {
            if (IsHandleCreated && InvokeRequired) {
                // Uses the same thread hand-off as TryAddJDETabPages, passing the file along.
                BeginInvoke(new Action<TagDBFile>(TryRemoveJDETabPage), jdeFile);
                return;
            }

            if (IsHandleCreated && !InvokeRequired) {
                lock (m_SyncObj) {
                    TabPage page = null;
                    // Only the first tab with a matching path, ignoring case, is removed and
                    // disposed.
                    for (var i = 0; i < m_tcJDEFiles.TabPages.Count; i++) {
                        page = m_tcJDEFiles.TabPages[i];
                        if (page != null && !string.IsNullOrEmpty(page.Name) &&
                        jdeFile.FilePath.Equals(page.Name, StringComparison.OrdinalIgnoreCase)) 
                        {
                            Trace.WriteLine("removing Tab from file " + jdeFile.FilePath);
                            m_tcJDEFiles.TabPages.Remove(page);
                            page.Dispose();  
                            break;                          
                        }                                                 
                    }
                    // Once the last tab is gone, the splash message takes its place.
                    if (m_tcJDEFiles.TabPages.Count < 1)
                        SplashScreenControl.CreateSplashScreen(this, "No JDE-Files available!",
                                                                    "", null);
                }
            }
        }

        internal void GetActualState(JVTagDBViewState state) {
            // Collects state from each file tab, and does nothing before the tab control exists.
            if (m_tcJDEFiles == null)
                return;
            var fileTabPage = default(JVTagDBJDEFileTabPage);
            foreach (TabPage tabPage in m_tcJDEFiles.TabPages) {
                if (tabPage == null)
                    continue;
                fileTabPage = tabPage as JVTagDBJDEFileTabPage;
                if (fileTabPage != null)
                    fileTabPage.GetActualState(state);
            }
        }

    }
}
