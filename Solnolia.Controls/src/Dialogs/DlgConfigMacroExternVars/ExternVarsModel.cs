/*
 * Presents a flat list of name/value variables to the tree view as an ITreeModel, where every
 * variable is a child of the root and none has children of its own. ExternVar holds one variable's
 * name and value, and SetVars replaces the whole list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Solnolia.Controls.TreeListView.Tree;

namespace Solnolia.Controls.Dialogs.DlgConfigMacroExternVars
{
    public class ExternVarsModel : ITreeModel
    {
        private TreeViewAdv _treeView;

        public List<ExternVar> Variables { get; private set; }
        
        public void SetVars(List<ExternVar> variables)
        {
            Variables = variables;
        }

        public TreeViewAdv TreeView
        {
            get { return _treeView; }
        }

        public ExternVarsModel(TreeViewAdv treeView)
        {
            _treeView = treeView;
        }

        /// <summary>
        /// Returns the same whole list for any path, so only IsLeaf separates the root from the
        /// items; yields nothing until SetVars has given a list.
        /// </summary>
        public IEnumerable GetChildren(TreePath treePath)
        {
            if (Variables != null)
            {
                foreach (ExternVar ExVar in Variables)
                {
                    yield return ExVar;
                }
            }
        }

        /// <summary>
        /// A null path with a list set is the only non-leaf case, so each variable is a leaf; with
        /// no list, everything is a leaf.
        /// </summary>
        public bool IsLeaf(TreePath treePath)
        {
            if (Variables == null)
                return true;

            if (treePath == null)
                return false;
            return true;
        }

        public event EventHandler<TreeModelEventArgs> NodesChanged;
        public event EventHandler<TreeModelEventArgs> NodesInserted;
        public event EventHandler<TreeModelEventArgs> NodesRemoved;
        public event EventHandler<TreePathEventArgs> StructureChanged;
    }

    public class ExternVar
    {
        public string Name { get; set; }
        public string Value { get; set; }

        public ExternVar(string sName, string sValue)
        {
            Name = sName;
            Value = sValue;
        }
    }
}
