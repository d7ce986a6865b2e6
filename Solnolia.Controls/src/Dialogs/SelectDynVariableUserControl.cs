/*
 * Lets the user pick a tag or variable from a tree that TagView builds from a project and a mask
 * item, and reports the choice through RetDialogParam and two events. Init stores the inputs and
 * hooks Load, where the TagView is created, given the current tag or object id, and populated
 * before AfterSelect is attached. Selection changes update the label and the pending return value.
 * Double-click or Enter on a tag or variable node confirms, raising OKAction then UserTakenAction;
 * Escape, Cancel, Ctrl+Pause or Enter elsewhere clears the value and raises only UserTakenAction.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using System.Security.Policy;
using System.Resources;
using System.Windows.Forms;
using System.ComponentModel;

using Solnolia.JVWorkspace;
using Solnolia.Controls.DataClasses;
using Solnolia.Common.Components.CommunicationService;

namespace Solnolia.Controls.Dialogs
{
    [System.Runtime.InteropServices.ComVisible(false)]
	public partial class SelectDynVariableUserControl : System.Windows.Forms.UserControl
	{
        //
        // Members
        private Solnolia.JVWorkspace.JVProjectItem m_ProjectItem;
        protected Solnolia.JVWorkspace.JVFileItem m_MaskItem;
        protected string m_sCurrentTag = "";
        protected TagView       m_TagView;
        //
        // Variables
        protected Dictionary<string,string>           m_dictCSToMasks         = new Dictionary<string,string>();
        protected Dictionary<string,List<string>>     m_dictMasksToCS         = new Dictionary<string, List<string>>();
        protected TreeNode    m_TreeNodeSelected;
        /// <summary>
        /// Stays 0 unless the current tag is an object-id string, in which case OnLoadControl
        /// parses the id into it before handing it to the TagView.
        /// </summary>
        protected int   m_nCurrentObjectID;

        // event handler for notifying dialog that something happend
        private EventHandler OKFinish;
        private EventHandler UserFinish;

        /// <summary>
        /// Holds the result for the host: the chosen node's return value after a confirm or
        /// selection change, empty after a cancel, and null before either.
        /// </summary>
        public string RetDialogParam { get; private set; }

        // Definiere ein Event, das aufgerufen wird, sobald der Anwender etwas verändert
        public event EventHandler UserTakenAction
        {
            // Lock-free subscribe: the combined delegate is stored only if the field still holds
            // the value it was built from, otherwise the loop retries with the newer value. The
            // remove accessor and both OKAction accessors follow the same pattern.
            add
            {
                EventHandler handler = UserFinish;
                EventHandler previous;
                do
                {
                    previous = handler;
                    EventHandler newHandler = (EventHandler)Delegate.Combine(
                      previous, value);
                    handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref UserFinish, newHandler, previous);
                }
                while (handler != previous);
            }
            remove
            {
                EventHandler handler = UserFinish;
                EventHandler previous;
                do
                {
                    previous = handler;
                    EventHandler newHandler = (EventHandler)Delegate.Remove(
                      previous, value);
                    handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref UserFinish, newHandler, previous);
                }
                while (handler != previous);
            }
        }

        // Definiere eine Event Methode, um dieses Event auszulösen
        private void OnUserTakenAction()
        {
            // Copying the field to a local means a handler removed after the null check cannot
            // cause a null invocation.
            EventHandler handler = UserFinish;
            if (handler != null)
               handler(this, new EventArgs());
        }

        // Definiere ein Event, das aufgerufen wird, sobald der Anwender etwas übernehmen möchte
        public event EventHandler OKAction 
        {
            add
            {
                EventHandler handler = OKFinish;
                EventHandler previous;
                do
                {
                    previous = handler;
                    EventHandler newHandler = (EventHandler)Delegate.Combine(
                      previous, value);
                    handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref OKFinish, newHandler, previous);
                }
                while (handler != previous);
            }
            // Le remove est nécessaire afin de permettre la destruction du Publisher
            remove
            {
                EventHandler handler = OKFinish;
                EventHandler previous;
                do
                {
                    previous = handler;
                    EventHandler newHandler = (EventHandler)Delegate.Remove(
                      previous, value);
                    handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref OKFinish, newHandler, previous);
                }
                while (handler != previous);
            }
        }

        private void OnOKAction()
        {
            EventHandler handler = OKFinish;
            if (handler != null)
               handler(this, new EventArgs());
        }

        /// <summary>
        /// RetDialogParam is set before either event fires so subscribers can read it; OKAction is
        /// raised first, and only confirms raise it.
        /// </summary>
        private void DoFinalOKAction(TreeNode node)
        {
            RetDialogParam = CreateReturnValue(node);
            OnOKAction();
            OnUserTakenAction();
        }

        /// <summary>
        /// Subscribers tell a cancel from a confirm by the missing OKAction and the empty
        /// RetDialogParam.
        /// </summary>
        private void DoFinalCancelAction()
        {
            RetDialogParam = string.Empty;
            OnUserTakenAction();
        }
        #region Constructors
        //
        // =============================================================================
        public SelectDynVariableUserControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		//
		// =============================================================================
		public SelectDynVariableUserControl(Solnolia.JVWorkspace.JVProjectItem project, Solnolia.JVWorkspace.JVFileItem mask, string currentTag, bool bHideEditControl)
		{
			InitializeComponent();
			Init(project,mask,currentTag, bHideEditControl);
		}
		//
       // =============================================================================

        public void Init(Solnolia.JVWorkspace.JVProjectItem project, Solnolia.JVWorkspace.JVFileItem mask, string currentTag, bool bHideEditControl)
        {
            m_ProjectItem = project;
            m_MaskItem    = mask;
            m_sCurrentTag = currentTag;
            // The tree moves up into the label's place and grows by the same gap; with the
            // designer layout, label Top 0 and tree Top 29 give nDelta 29, so the tree ends at Top
            // 0 with height 221 + 29 = 250.
            if (bHideEditControl)
            {
                labelSelection.Visible = false;
                int nDelta = MyTreeView.Top - labelSelection.Top;
                MyTreeView.Top = labelSelection.Top;
                MyTreeView.Height += nDelta;
            }

            // The tree is built only on Load, so Init must run before the control is first shown;
            // the parameterless constructor leaves that to the caller, and each call of Init
            // attaches another Load handler.
            this.Load += new EventHandler(OnLoadControl);
        }

        protected void OnLoadControl(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            m_TagView = new TagView(MyTreeView, m_ProjectItem, m_MaskItem, true);
            if (JVCSUtils.IsObjectIDString(m_sCurrentTag))
            {
                //looking for objectid / searching for objectid
                m_nCurrentObjectID = JVCSUtils.GetObjectIDFromTagString(m_sCurrentTag);
            }

            // The current tag and object id are handed to the TagView before PopulateTree runs.
            m_TagView.CurrentTag = m_sCurrentTag;
            m_TagView.CurrentObjectID = m_nCurrentObjectID;
            m_TagView.PopulateTree();
            // Attached after population, so any selection made while the tree is filled does not
            // touch the label or RetDialogParam.
            MyTreeView.AfterSelect += new TreeViewEventHandler(MyTreeView_AfterSelect);
            this.Cursor = Cursors.Default;
        }

        #endregion

        /// <summary>
        /// A tag yields its name and a variable yields "ObjectID - Name", so a variable with
        /// ObjectID 42 named Speed yields "42 - Speed"; anything else, including a null node,
        /// yields an empty string.
        /// </summary>
        protected string CreateReturnValue(TreeNode node)
        {
            if (node != null && node.Tag != null)
            {
                JVTag tag = node.Tag as JVTag;
                if (tag != null)
                    return tag.Name;
                else
                {
                    JVOPVariable variable = node.Tag as JVOPVariable;
                    if (variable != null)
                        return variable.ObjectID.ToString() + " - " + variable.Name;
                }
            }
            return string.Empty;
        }

        [System.Runtime.InteropServices.ComVisible(false)]
        protected enum NodeType
        {
            Unknown,
            Var,         // Ovariable
            Tag,         // JVTag
            CSFile,
        }

        private void MyTreeView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Uses the selected node, not the point clicked; double-clicking a node that is
            // neither tag nor variable does nothing.
            TreeNode node = MyTreeView.SelectedNode;
            if (TagView.IsTagOrVariable(node))
            {       
                DoFinalOKAction(node);
                 }
        }

        private void MyTreeView_OnKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                // Enter confirms a tag or variable node and cancels on any other node.
                case Keys.Return:
                    TreeNode node = MyTreeView.SelectedNode;
                    if (TagView.IsTagOrVariable(node))
                    {       
                        DoFinalOKAction(node);
                    }
                    else
                    {
                        DoFinalCancelAction();
                    }
                    break;

                case Keys.Cancel :
                    RetDialogParam = string.Empty;
                    DoFinalCancelAction();
                    break;

                case Keys.Escape :
                    RetDialogParam = string.Empty;
                    DoFinalCancelAction();
                    break;
                // Pause cancels only while Ctrl is held; all other keys are left alone.
                case Keys.Pause :
                    if (e.Control == true)
                    {
                      RetDialogParam = string.Empty;
                      DoFinalCancelAction();
                    }
                    break;            
            }
        }

        private void MyTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Cleared first so a node that is neither tag nor variable shows an empty selection.
            labelSelection.Text = string.Empty;
            // Selections before the TagView reports its init complete are ignored and leave
            // RetDialogParam unchanged.
            if (!m_TagView.IsInitCompleted)
                return;
            if (e.Node != null && e.Node.Tag != null)
            {
                JVTag tag = e.Node.Tag as JVTag;
                if (tag != null)
                    labelSelection.Text = tag.Name;
                else
                {
                    JVOPVariable variable = e.Node.Tag as JVOPVariable;
                    if (variable != null)
                        labelSelection.Text = variable.Name;
                }
                // The label shows only the variable's name while RetDialogParam gets the full
                // form; a node with a null Tag keeps the previous RetDialogParam.
                RetDialogParam = CreateReturnValue(e.Node);
            }
        }
	}

}
