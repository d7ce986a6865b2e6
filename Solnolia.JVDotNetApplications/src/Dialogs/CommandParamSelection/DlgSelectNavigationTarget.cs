/*
 * Lets the user pick the mask that a navigation command should go to, and passes the choice back
 * as a parameter string. OnLoad reads the incoming parameters from m_CallbackSink and fills the
 * combo box with local variable names. It then builds a tree of visualisation folders, folders and
 * data or window masks, and preselects the node whose slash-separated path matches the current
 * value. Selecting a mask node copies its path into the combo box, and the OK click turns the
 * combo text into a variable reference or a quoted literal and sends it through SetDlgParam.
 */
namespace Solnolia.JVDotNetApplications.Dialogs.CommandParamSelection
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using Solnolia.Common.Components;
	using Solnolia.Common.DataTypes;
	using Solnolia.Common.DataTypes.JetViewSystem;
	using Solnolia.JVWorkspace;
	using Solnolia.JVDotNetApplications.Dialogs.Base;
	using Solnolia.Common.Components.Conversion;

	/// <summary>
	/// dialog to select the target mask of a navigation
	/// </summary>
	public class DlgSelectNavigationTarget : DlgUserControlBase
	{
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.TreeView treeViewMasks;
		private System.Windows.Forms.ComboBox comboBoxValue;
		private System.Windows.Forms.ImageList imageListTree;
		private JVProjectItem m_ProjectItem = null;
		private string m_DialogTitle = "Navigate";
		private Guid m_guidProject = Guid.Empty;
		/// <summary>
		/// Read from the MaskGuid parameter; AddTreeNode leaves the mask with this guid out of the
		/// tree, so it cannot be picked.
		/// </summary>
		private Guid m_guidMask = Guid.Empty;
		private JVParamString m_Params = null;
        private System.ComponentModel.IContainer components;

		/// <summary>
		/// Current value as received; it may still have surrounding double quotes, which the combo
		/// box shows removed.
		/// </summary>
		string m_sPrevValue = "";

		/// <summary>
		/// CTOR of DlgSelectNavigationTarget
		/// </summary>
		/// <param name="guidProject">the project guid needed</param>
		public DlgSelectNavigationTarget(Guid guidProject)
		{
			m_guidProject = guidProject;
			// Looked up once; OnLoad uses it as the tree root, and AddTreeNode uses it to mark the
			// start page.
			m_ProjectItem = Model.Instance.GetProjectFromGuid(guidProject);
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		#region properties
		/// <summary>
		/// the dialog's title
		/// </summary>  
		public override string Text
		{
			get
			{
				return m_DialogTitle;
			}
		}


		/// <summary>
		/// target of cancel button -> Escape pressed
		/// </summary>
		public override IButtonControl CancelButton
		{
			get
			{
				return buttonCancel;
			}
		}

		/// <summary>
		/// target of ok button -> Enter pressed
		/// </summary>
		public override IButtonControl OKButton
		{
			get
			{
				return buttonOk;
			}
		}
		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Form code

		/// <summary>
		/// prepare the dialog after load
		/// </summary>
		/// <param name="e"></param>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Without a callback sink there are no parameters to read, so the combo box and tree
			// stay empty.
			if (m_CallbackSink == null)
				return;

			this.Cursor = Cursors.WaitCursor;

			// get string from property window
			m_Params = new JVParamString(m_CallbackSink.GetDlgParam());
			m_guidMask = m_Params.GetAsGuid("MaskGuid");			
			// LocalVarList is comma-separated, and each piece becomes one combo entry, e.g. x,y
			// gives x and y.
			string[] stringarray = m_Params["LocalVarList"].Split(',');
			m_sPrevValue = m_Params["CurrentValue"];
			foreach (string sLocalVar in stringarray){
				comboBoxValue.Items.Add(sLocalVar);
			}
			comboBoxValue.Text = m_sPrevValue;
			// A literal comes in wrapped in double quotes, e.g. "Main" shows as Main, so it can be
			// compared with tree paths and list entries.
			comboBoxValue.Text = comboBoxValue.Text.Trim('\"');

			// load the images
            imageListTree.Images.Add("project", JVDotNetApplications.Properties.Resources.Project);
            imageListTree.Images.Add("visufolder", JVDotNetApplications.Properties.Resources.Visualisation);
            imageListTree.Images.Add("mask", JVDotNetApplications.Properties.Resources.Mask);
            imageListTree.Images.Add("maskactive", JVDotNetApplications.Properties.Resources.MaskActive);
            imageListTree.Images.Add("folderopened", JVDotNetApplications.Properties.Resources.openfolder16);
            imageListTree.Images.Add("folderclosed", JVDotNetApplications.Properties.Resources.closedfolder16);
			
			// fill the tree with the project items
			treeViewMasks.BeginUpdate();
			TreeNode projectTreeNode = new TreeNode(m_ProjectItem.Name);
			projectTreeNode.ImageKey = "project";
			treeViewMasks.Nodes.Add(projectTreeNode);
			foreach (JVItemBase item in m_ProjectItem.Items) 
			{
				AddTreeNode(treeViewMasks, item, projectTreeNode );
			}
			treeViewMasks.ExpandAll();
			// Runs after the whole tree is built; selecting the found node raises AfterSelect,
			// which writes the node's full path into the combo box in the tree's own letter case.
			TreeNode tn = FindNodeByText(treeViewMasks.Nodes, comboBoxValue.Text);
			if (tn != null)
			{
				treeViewMasks.SelectedNode = tn;
			}
			treeViewMasks.EndUpdate();

			if (m_CallbackSink != null)
				m_CallbackSink.SetDlgParam("");
			this.Cursor = Cursors.Default;
			
		}

		/// <summary>
		/// Depth-first search for the first mask node whose full path equals sText, ignoring case;
		/// other nodes are not matched, but their children are searched. Returns null for empty
		/// text or no match.
		/// </summary>
		private TreeNode FindNodeByText(TreeNodeCollection nodes, string sText)
		{
			if (nodes == null || String.IsNullOrEmpty(sText))
				return null;
			foreach (TreeNode tn in nodes){
				if (IsMaskItem(tn.Tag as JVWorkspaceItemBase))
				{
					string text = GetNodeFullName(tn);
					if (sText.Equals(text, StringComparison.OrdinalIgnoreCase))
					{
						return tn;
					}
				}
				TreeNode tn2 = FindNodeByText(tn.Nodes, sText);
				if (tn2 != null)
					return tn2;
			}
			return null;
		}

		/// <summary>
		/// recursive to show all project items in the tree
		/// </summary>
		/// <param name="treeView"></param>
		/// <param name="item"></param>
		/// <param name="nodeParent"></param>
		/// <returns></returns>
		private TreeNode AddTreeNode(TreeView treeView, JVItemBase item, TreeNode nodeParent)
		{
			// Returns the new node, or null when the item is not a visualisation folder, folder or
			// mask; such items are skipped along with everything below them. Only the two folder
			// kinds are recursed into.
			TreeNode tn = null;
			bool btraverseChildNodes = false;
			if (item as JVVisuFolderItem != null) 
			{
				tn = new TreeNode(item.Name, 0, 0);
				tn.Tag = item as JVVisuFolderItem;
                btraverseChildNodes = true;
			}
            else
            {
                JVFileItem childFileItem = item as JVFileItem;
                if (childFileItem != null)
                {
                    if (childFileItem.ItemType == WorkspaceItemType.Folder)
                    {
                        tn = new TreeNode(item.Name);
                        tn.ImageKey = "folderopened";
                        tn.Tag = childFileItem;
                        btraverseChildNodes = true;
                    }
                    else if (IsMaskItem(childFileItem))
                    {
                        // Skips the mask named by MaskGuid; the project's start page gets the
                        // maskactive icon instead of mask.
                        if (((JVFileItem)item).Guid != m_guidMask)
                        {
                            tn = new TreeNode(item.Name, 0, 0);
                            tn.ImageKey = "mask";
                            tn.Tag = childFileItem;
                            if (this.m_ProjectItem.StartPage == childFileItem)
                                tn.ImageKey = "maskactive";
                        }
                    }
                }
            }
			if (tn != null)
			{
				nodeParent.Nodes.Add(tn);
				if (btraverseChildNodes)
				{
					foreach (JVItemBase childItem in item.Items) 
					{ 
						// do it recursive
						AddTreeNode(treeViewMasks, childItem, tn );
					}
				}
                // The state and selected icons follow the normal icon, so a node's picture stays
                // the same when it is selected.
                tn.StateImageKey = tn.ImageKey;
                tn.SelectedImageKey = tn.ImageKey;
			}			
			return tn;
		}

        /// <summary>
        /// Only pages whose MaskType is DataMask or WindowMask count as targets; null or any other
        /// item gives false.
        /// </summary>
        private bool IsMaskItem(JVWorkspaceItemBase item)
        {
            if (item == null)
                return false;
            JVFileItem fileItem = item as JVFileItem;
            if (fileItem != null)
            {
                if (fileItem.ItemType == WorkspaceItemType.Page)
                {
                    if (fileItem.MaskType == MaskType.DataMask || fileItem.MaskType == MaskType.WindowMask)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

		/// <summary>
		/// write the result to the property window
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            // An exact, case-sensitive match with a local variable gives a reference, e.g. x gives
            // Value:@x; any other text becomes a quoted literal, e.g. Folder/Main gives
            // Value:"Folder/Main".
            string sTargetParam = "";
            string sTarget = comboBoxValue.Text;
            foreach (object o in comboBoxValue.Items)
            {
                if (sTarget == o.ToString())
                {
                    sTargetParam = "Value:@" + o.ToString();
                    break;
                }
            }
            if (sTargetParam == "")
                sTargetParam = @"Value:""" + sTarget + @"""";

            if (m_CallbackSink != null)
                m_CallbackSink.SetDlgParam(sTargetParam);
            buttonOk.DialogResult = DialogResult.OK;
        }
		#endregion

        private void treeViewMasks_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Only mask nodes change the combo text; clicking the project or a folder keeps what
            // was typed.
            if ((e.Node != null) && e.Node.Tag != null)
            {
                JVWorkspaceItemBase wsi = e.Node.Tag as JVWorkspaceItemBase;
                if (IsMaskItem(wsi))
                {
                    comboBoxValue.Text = GetNodeFullName(e.Node);
                }
            }
        }

        /// <summary>
        /// Prefixes the mask name with its enclosing folder names and stops at the first parent
        /// that is not a folder, such as a visualisation folder or the project. Mask Main in folder
        /// Sub inside folder Top gives Top/Sub/Main; a non-mask node gives an empty string.
        /// </summary>
        private string GetNodeFullName(TreeNode node)
        {
            if (node == null || IsMaskItem(node.Tag as JVWorkspaceItemBase)==false)
                return "";
            JVItemBase item = node.Tag as JVItemBase;
            string name = item.Name;
            for (JVItemBase parent = item.Parent; parent!=null; parent = parent.Parent )
            {
                JVFileItem folderItem = parent as JVFileItem;
                if (folderItem == null || folderItem.ItemType != WorkspaceItemType.Folder)
                    break;
                name = folderItem.Name + "/" + name;
            }
            return name;
        }

        /// <summary>
        /// Creates and lays out the controls and wires the OK click and tree selection handlers;
        /// the image list stays empty until OnLoad fills it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOk = new System.Windows.Forms.Button();
            this.treeViewMasks = new System.Windows.Forms.TreeView();
            this.imageListTree = new System.Windows.Forms.ImageList(this.components);
            this.comboBoxValue = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(342, 44);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 4;
            this.buttonCancel.Text = "&Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOk
            // 
            this.buttonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Location = new System.Drawing.Point(342, 15);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 23);
            this.buttonOk.TabIndex = 3;
            this.buttonOk.Text = "&Ok";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // treeViewMasks
            // 
            this.treeViewMasks.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.treeViewMasks.HideSelection = false;
            this.treeViewMasks.ImageIndex = 0;
            this.treeViewMasks.ImageList = this.imageListTree;
            this.treeViewMasks.Location = new System.Drawing.Point(12, 44);
            this.treeViewMasks.Name = "treeViewMasks";
            this.treeViewMasks.SelectedImageIndex = 0;
            this.treeViewMasks.Size = new System.Drawing.Size(324, 149);
            this.treeViewMasks.TabIndex = 2;
            this.treeViewMasks.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewMasks_AfterSelect);
            // 
            // imageListTree
            // 
            this.imageListTree.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageListTree.ImageSize = new System.Drawing.Size(16, 16);
            this.imageListTree.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // comboBoxValue
            // 
            this.comboBoxValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxValue.FormattingEnabled = true;
            this.comboBoxValue.Location = new System.Drawing.Point(12, 15);
            this.comboBoxValue.Name = "comboBoxValue";
            this.comboBoxValue.Size = new System.Drawing.Size(324, 21);
            this.comboBoxValue.TabIndex = 1;
            // 
            // DlgSelectNavigationTarget
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.comboBoxValue);
            this.Controls.Add(this.treeViewMasks);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.Name = "DlgSelectNavigationTarget";
            this.Size = new System.Drawing.Size(431, 207);
            this.ResumeLayout(false);

        }
    }
}
