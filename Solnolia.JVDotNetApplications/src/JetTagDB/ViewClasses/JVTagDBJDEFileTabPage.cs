/*
 * Shows one tag DB file as a tab page whose content follows the file's load state, as reported by
 * a BaseItemGuiInvoker. Load events build a JdeItemView once a handle exists and the file is
 * initialized. Invalid events show a splash message and drop the view. Update events reload the
 * tree and then restore the selected nodes and the top visible node. When the item is disposed,
 * the page is disposed too. The page Name and ToolTipText hold the file path, which the enclosing
 * project page uses to find duplicate and removable tabs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Solnolia.JVDotNetApplications.CommonViewClasses;
using Solnolia.JVDotNetApplications.ProjectMgr.Base;
using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses;
using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.JDEFile;
using Solnolia.Controls.TreeListView.Tree;
using Solnolia.JVDotNetApplications.ProjectMgr.GuiInvoker;
using Solnolia.JVDotNetApplications.ProjectMgr.Templates.STXTemplate.DataTypes;

namespace Solnolia.JVDotNetApplications.JetTagDB.ViewClasses {
    [ComVisible(false)]
    public sealed class JVTagDBJDEFileTabPage : TabPage {
        private JdeItemView _jdeFileView;
        private bool _disposed;
        private BaseItemGuiInvoker _jdeFileInvoker;
        private JvTagDbView JvTagDbView { get; set; }

        /// <summary>
        /// With a null file the page stays blank: no invoker is created, so no events arrive and
        /// both file properties return null.
        /// </summary>
        public JVTagDBJDEFileTabPage(TagDBFile file,JvTagDbView jvTagDbView) {
            JvTagDbView = jvTagDbView;
            if (file != null) {
                Name = file.FilePath;
                Text = file.Name;
                ToolTipText = file.FilePath;
                Margin = new Padding(0);
                Padding = new Padding(0);

                _jdeFileInvoker = new BaseItemGuiInvoker(file, null, true) { InvokerName = "JVTagDBJDEFileTabPage" };
                _jdeFileInvoker.ItemDisposed += _JDEFileInvoker_ItemDisposed;
                _jdeFileInvoker.AfterItemLoaded += _JDEFileInvoker_AfterItemLoaded;
                _jdeFileInvoker.AfterItemInvalid += _JDEFileInvoker_AfterItemInvalid;
                _jdeFileInvoker.AfterItemUpdated += _JDEFileInvoker_AfterItemUpdated;
                _jdeFileInvoker.StartItemLoading += _JDEFileInvoker_StartItemLoading;

            }
        }

        protected override void OnHandleCreated(EventArgs e) {
            base.OnHandleCreated(e);
            if (_jdeFileInvoker != null) {
                // The invoker gets this page as its GUI control only once a handle exists. The
                // current state is then replayed directly, because the file may already have
                // loaded or gone missing before any handler could reach the page.
                _jdeFileInvoker.GuiControl = this;
                if (_jdeFileInvoker.ObservedItem.Exists())
                    _JDEFileInvoker_AfterItemLoaded(_jdeFileInvoker);
                else
                    _JDEFileInvoker_AfterItemInvalid(_jdeFileInvoker);
            }
        }

        private void _JDEFileInvoker_AfterItemLoaded(BaseItemGuiInvoker obj) {
            // Builds the view at most once. A second load event, an event from another invoker, or
            // a missing file leaves things as they are. The view is created only when the file
            // reports it is initialized and can use JDE items; otherwise any splash screen stays.
            if (_jdeFileView == null && _jdeFileInvoker == obj && obj.ObservedItem != null && obj.ObservedItem.Exists()) {
                var tagDbFile = obj.ObservedItem as TagDBFile;
                if (tagDbFile == null)
                    return;

                if (tagDbFile.IsInitialized(0) && tagDbFile.CanUseJDEItems()) {
                    _jdeFileView = new JdeItemView(tagDbFile, JvTagDbView);
                    Controls.Add(_jdeFileView);
                    _jdeFileView.Dock = DockStyle.Fill;
                    SplashScreenControl.RemoveSplashScreenCtrl(this);
                }
            }
        }

        /// <summary>
        /// Reloading the tree replaces its nodes, so the state is recorded as item paths first and
        /// matched back to the rebuilt nodes afterwards.
        /// </summary>
        private void _JDEFileInvoker_AfterItemUpdated(BaseItemGuiInvoker obj) {
            if (_jdeFileView != null && _jdeFileView.JDEItemTreeView != null) {

                //Zwischenspeichern
                var tree = _jdeFileView.JDEItemTreeView.Model;

                var nodes = tree.TreeView.SelectedNodes;
                var selectedNodePaths = new List<TreePath>();
                foreach (var node in nodes) {
                    var path = tree.TreeView.GetPath(node);
                    if (!path.IsEmpty())
                        selectedNodePaths.Add(path);
                }

                // The node under point (2,2) is the top visible row. Its path is kept as a scroll
                // anchor and is restored with EnsureVisible rather than by selection.
                var rootCurrentNode = tree.TreeView.GetNodeAt(new Point(2,2));
                var selectedNodePath = tree.TreeView.GetPath(rootCurrentNode);

                if (!selectedNodePath.IsEmpty())
                    selectedNodePaths.Add(selectedNodePath);

                _jdeFileView.JDEItemTreeView.ReloadTree();

                tree = _jdeFileView.JDEItemTreeView.Model;
                foreach (var nodePath in selectedNodePaths) {
                    // The first path element is the tree root, where FindNode starts, so it is
                    // skipped. For example, a path [root, A, B] has upper bound 2 and yields [A,
                    // B].
                    var destParams = new object[nodePath.FullPath.GetUpperBound(0)];
                    Array.Copy((Array)nodePath.FullPath, 1, (Array)destParams, 0, destParams.Length);
                    var newNode = FindNode(tree.TreeView.Root, new TreePath(destParams),0, true);

                    if (newNode != null) {
                        // Every ancestor is expanded so the found node is reachable before it is
                        // selected or scrolled to.
                        var temp = newNode.Parent;
                        while (temp != null) {
                            temp.Expand();
                            temp = temp.Parent;
                        }
                        // Compares against the anchor path recorded above: the anchor is only
                        // scrolled into view, and every other recorded path is selected again.
                        if (nodePath != selectedNodePath)
                            newNode.IsSelected = true;
                        else
                            tree.TreeView.EnsureVisible(newNode);                                                        
                    }
                }
            }
        }

        /// <summary>
        /// Walks one path level per recursion, reading the children of never-expanded nodes when
        /// readChilds is set. A child matches on the same Tag reference, or, for StxBaseItem tags,
        /// on an equal DisplayName, so a different object with the same name still matches. Returns
        /// the node at the last level, or null as soon as a level has no match; at each level the
        /// first match wins.
        /// </summary>
        private TreeNodeAdv FindNode(TreeNodeAdv root, TreePath path, int level, bool readChilds) {
            if (!root.IsExpandedOnce) {
                if (readChilds)
                _jdeFileView.JDEItemTreeView.Model.TreeView.ReadChildren(root);
            }
            for (var i = 0; i < root.Children.Count; i++) {
                var checkNode = root.Children[i];
                var match = false;                                
                if (checkNode.Tag == path.FullPath[level])
                    match = true;
                else
                    if (checkNode.Tag is StxBaseItem && path.FullPath[level] is StxBaseItem) {
                        var cn = checkNode.Tag as StxBaseItem;
                        var pn = path.FullPath[level] as StxBaseItem;
                        if (cn.DisplayName == pn.DisplayName)
                            match = true;
                    }

                if (match) {
                    if (level == path.FullPath.Length - 1)
                        return checkNode;
                    return FindNode(checkNode, path, level + 1, readChilds);
                }
            }
            return null;
        }        

        private void _JDEFileInvoker_AfterItemInvalid(BaseItemGuiInvoker obj) {
            SplashScreenControl.CreateSplashScreen(this, "File does not exist",
                                                         "Cannot load file!", null);
            // Setting the field to null lets a later load event build a fresh view.
            if(_jdeFileView != null) {
                _jdeFileView.Dispose();
                _jdeFileView = null;
            }
        }

        private void _JDEFileInvoker_ItemDisposed(BaseItemGuiInvoker obj) {
            // When the observed file is disposed, the whole page is disposed, which also detaches
            // these handlers.
            Dispose(true);
        }

        private void _JDEFileInvoker_StartItemLoading(BaseItemGuiInvoker arg1, bool arg2) {
            // Only an existing tree is marked busy; before the first view exists, nothing shows
            // the loading.
            if (_jdeFileView != null && _jdeFileView.JDEItemTreeView != null)
                _jdeFileView.JDEItemTreeView.UseWaitCursor = true;
        }
        protected override void Dispose(bool disposing) {
            // The _disposed flag makes repeated calls do nothing. Handlers are removed before the
            // invoker itself is disposed.
            if (!_disposed) {
                _disposed = true;
                _jdeFileView = null;
                JvTagDbView = null;
                base.Dispose(disposing);
                if (_jdeFileInvoker != null) {
                    _jdeFileInvoker.ItemDisposed -= _JDEFileInvoker_ItemDisposed;
                    _jdeFileInvoker.AfterItemLoaded -= _JDEFileInvoker_AfterItemLoaded;
                    _jdeFileInvoker.AfterItemInvalid -= _JDEFileInvoker_AfterItemInvalid;
                    _jdeFileInvoker.AfterItemUpdated -= _JDEFileInvoker_AfterItemUpdated;
                    _jdeFileInvoker.StartItemLoading -= _JDEFileInvoker_StartItemLoading;
                    _jdeFileInvoker.Dispose();
                    _jdeFileInvoker = null;
                }
            }
        }

        public string JDEFileFullPathName {
            get { return _jdeFileInvoker != null && _jdeFileInvoker.ObservedItem is TagDBFile ? ((TagDBFile)_jdeFileInvoker.ObservedItem).FilePath : null; }
        }

        public TagDBFile TagDBFile {
            get { return _jdeFileInvoker != null ? _jdeFileInvoker.ObservedItem as TagDBFile : null; }
        }

        public Control JDEFileView {
            get { return _jdeFileView; }
        }

        internal void GetActualState(JVTagDBViewState state) {
        }

        public string GetFirstJDEScopeName() {
            // Both scope queries return null until the file view has been built.
            if (_jdeFileView != null) {
                var jdeItemView = _jdeFileView;
                if (jdeItemView != null)
                    return jdeItemView.GetFirstJdeScopeName();
            }
            return null;
        }

        public string GetSelectedJDEScopeName() {
            if (_jdeFileView != null) {
                var jdeItemView = _jdeFileView;
                if (jdeItemView != null)
                    return jdeItemView.GetSelectedJdeScopeName();
            }
            return null;
        }
    }
}
