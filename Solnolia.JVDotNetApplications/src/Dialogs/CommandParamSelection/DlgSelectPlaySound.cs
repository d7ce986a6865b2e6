/*
 * Lets the user pick a sound file from the project, plus a loop count or duration, for a
 * play-sound command, and passes both back as one parameter string. OnLoad reads the incoming
 * parameters from m_CallbackSink: local variable names, allowed file extensions, the current value
 * and the loop setting. It then builds a tree of visualisation folders, folders and files with an
 * allowed extension, and preselects the file matching the current value. Selecting a sound node
 * copies its folder path into the combo box, and the OK click writes the value and a signed loop
 * count through SetDlgParam.
 */
namespace Solnolia.JVDotNetApplications.Dialogs.CommandParamSelection
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Collections.Generic;
	using Solnolia.Common.Components;
	using Solnolia.Common.DataTypes;
	using Solnolia.Common.DataTypes.JetViewSystem;
	using Solnolia.JVWorkspace;
	using Solnolia.JVDotNetApplications.Dialogs.Base;
	using Solnolia.Common.Components.Conversion;

	/// <summary>
	/// dialog to select a sound file and its loops or duration
	/// </summary>
	public class DlgSelectPlaySound : DlgUserControlBase
	{
		private System.Windows.Forms.CheckBox checkBoxDuration;
		private System.Windows.Forms.TextBox textBoxLoops;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox comboBoxValue;
		private System.Windows.Forms.TreeView treeViewItems;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.ImageList imageListTree;
		private JVProjectItem m_ProjectItem = null;
		private string m_DialogTitle = "PlaySound";
		private Guid m_guidProject = Guid.Empty;
		private JVParamString m_Params = null;

		string m_sPrevValue = "";
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Lowercased extensions from the FileExtensions parameter; IsSoundFileItem tests file
        /// extensions against this list.
        /// </summary>
        List<string> m_listValidSoundExtensions = new List<string>();

		/// <summary>
		/// CTOR of DlgSelectPlaySound
		/// </summary>
		/// <param name="guidProject">the project guid needed</param>
		public DlgSelectPlaySound(Guid guidProject)
		{
			m_guidProject = guidProject;
			// Looked up once; OnLoad uses it as the tree root.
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

        #region Designer generated code
        /// <summary>
        /// Creates and lays out the controls and wires the OK click and tree selection handlers;
        /// OnLoad fills the image list later.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.checkBoxDuration = new System.Windows.Forms.CheckBox();
            this.textBoxLoops = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBoxValue = new System.Windows.Forms.ComboBox();
            this.treeViewItems = new System.Windows.Forms.TreeView();
            this.imageListTree = new System.Windows.Forms.ImageList(this.components);
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOk = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // checkBoxDuration
            // 
            this.checkBoxDuration.AutoSize = true;
            this.checkBoxDuration.Location = new System.Drawing.Point(341, 132);
            this.checkBoxDuration.Name = "checkBoxDuration";
            this.checkBoxDuration.Size = new System.Drawing.Size(86, 17);
            this.checkBoxDuration.TabIndex = 18;
            this.checkBoxDuration.Text = "use Duration";
            this.checkBoxDuration.UseVisualStyleBackColor = true;
            // 
            // textBoxLoops
            // 
            this.textBoxLoops.Location = new System.Drawing.Point(341, 105);
            this.textBoxLoops.Name = "textBoxLoops";
            this.textBoxLoops.Size = new System.Drawing.Size(81, 20);
            this.textBoxLoops.TabIndex = 17;
            this.textBoxLoops.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(338, 88);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(84, 13);
            this.label1.TabIndex = 16;
            this.label1.Text = "Loops/Duration:";
            // 
            // comboBoxValue
            // 
            this.comboBoxValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxValue.FormattingEnabled = true;
            this.comboBoxValue.Location = new System.Drawing.Point(7, 14);
            this.comboBoxValue.Name = "comboBoxValue";
            this.comboBoxValue.Size = new System.Drawing.Size(324, 21);
            this.comboBoxValue.TabIndex = 12;
            // 
            // treeViewItems
            // 
            this.treeViewItems.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.treeViewItems.HideSelection = false;
            this.treeViewItems.ImageIndex = 0;
            this.treeViewItems.ImageList = this.imageListTree;
            this.treeViewItems.Location = new System.Drawing.Point(7, 43);
            this.treeViewItems.Name = "treeViewItems";
            this.treeViewItems.SelectedImageIndex = 0;
            this.treeViewItems.Size = new System.Drawing.Size(324, 149);
            this.treeViewItems.TabIndex = 13;
            this.treeViewItems.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewItems_AfterSelect);
            // 
            // imageListTree
            // 
            this.imageListTree.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageListTree.ImageSize = new System.Drawing.Size(16, 16);
            this.imageListTree.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(337, 43);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(85, 23);
            this.buttonCancel.TabIndex = 15;
            this.buttonCancel.Text = "&Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOk
            // 
            this.buttonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Location = new System.Drawing.Point(337, 14);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(85, 23);
            this.buttonOk.TabIndex = 14;
            this.buttonOk.Text = "&Ok";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // DlgSelectPlaySound
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.checkBoxDuration);
            this.Controls.Add(this.textBoxLoops);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.comboBoxValue);
            this.Controls.Add(this.treeViewItems);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.Name = "DlgSelectPlaySound";
            this.Size = new System.Drawing.Size(435, 207);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion Designer generated code

		#region Form code

		/// <summary>
		/// prepare the dialog after load
		/// </summary>
		/// <param name="e"></param>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Without a callback sink nothing is read, and the combo box and tree stay empty.
			if (m_CallbackSink == null)
				return;

			this.Cursor = Cursors.WaitCursor;

			// get string from property window
			m_Params = new JVParamString(m_CallbackSink.GetDlgParam());
			string[] stringarray = m_Params["LocalVarList"].Split(',');
			m_sPrevValue = m_Params["CurrentValue"];
			// Must be filled before AddTreeNode runs, because the tree filter depends on it.
			// Entries are only lowercased, so they match only when given without the dot, e.g.
			// wav,mp3.
			string[] sendings = m_Params["FileExtensions"].Split(',');
			foreach (string s in sendings) 
			{
				m_listValidSoundExtensions.Add(s.ToLower());
			}
			foreach (string s in stringarray){
				comboBoxValue.Items.Add(s);
			}
			comboBoxValue.Text = m_sPrevValue;
			comboBoxValue.Text = comboBoxValue.Text.Trim('\"');
			// A negative value means duration: the check box is set and the magnitude shown, e.g.
			// -5 shows 5 with use Duration checked. A value of 0 becomes 1.
			int nLoops = JVConvert.toInt(m_Params["Loops"]);
			if (nLoops < 0)
			{
				checkBoxDuration.Checked = true;
				nLoops *= -1;
			}
			if (nLoops == 0)
				nLoops = 1;
			this.textBoxLoops.Text = nLoops.ToString();
			// load the images
            imageListTree.Images.Add("project", JVDotNetApplications.Properties.Resources.Project);
            imageListTree.Images.Add("visufolder", JVDotNetApplications.Properties.Resources.Visualisation);
            imageListTree.Images.Add("folderopened", JVDotNetApplications.Properties.Resources.openfolder16);
            imageListTree.Images.Add("otherfile", JVDotNetApplications.Properties.Resources.OtherFile);
			
			// fill the tree with the project items
			treeViewItems.BeginUpdate();
			TreeNode projectTreeNode = new TreeNode(m_ProjectItem.Name);
			projectTreeNode.ImageKey = "project";
			treeViewItems.Nodes.Add(projectTreeNode);
			foreach (JVItemBase item in m_ProjectItem.Items)
			{
				AddTreeNode(treeViewItems, item, projectTreeNode);
			}
			treeViewItems.ExpandAll();
			// Selecting the found node raises AfterSelect, which writes its full path back into
			// the combo box in the tree's letter case.
			TreeNode tn = FindNodeByText(treeViewItems.Nodes, comboBoxValue.Text);
			if (tn != null)
			{
				treeViewItems.SelectedNode = tn;
			}
			treeViewItems.EndUpdate();

			if (m_CallbackSink != null)
				m_CallbackSink.SetDlgParam("");
			this.Cursor = Cursors.Default;
			
		}

		/// <summary>
		/// Depth-first search for the first sound file node whose full path equals sText, ignoring
		/// case. Returns null for empty text or no match.
		/// </summary>
		private TreeNode FindNodeByText(TreeNodeCollection nodes, string sText)
		{
			if (nodes == null || String.IsNullOrEmpty(sText))
				return null;
			foreach (TreeNode tn in nodes){
				if (IsSoundFileItem(tn.Tag as JVItemBase))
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
			// Returns the new node, or null for items that are not folders or allowed sound files;
			// such items are skipped with everything below them. Only the two folder kinds are
			// recursed into.
			TreeNode tn = null;
			bool btraverseChildNodes = false;
			if (item as JVVisuFolderItem != null) 
			{
				tn = new TreeNode(item.Name);
				tn.ImageKey = "visufolder";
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
                    else if (IsSoundFileItem(childFileItem))
                    {
                        tn = new TreeNode(item.Name);
                        tn.ImageKey = "otherfile";
                        tn.Tag = childFileItem;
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
						AddTreeNode(treeViewItems, childItem, tn );
					}
				}
                // The state and selected icons follow the normal icon, so selection does not
                // change the picture.
                tn.StateImageKey = tn.ImageKey;
                tn.SelectedImageKey = tn.ImageKey;
			}			
			return tn;
		}

		/// <summary>
		/// Only items of type Other qualify. The extension comes from ItemPath, lowercased with its
		/// dot removed, so Alarm.WAV gives wav, which must be in the list.
		/// </summary>
		bool IsSoundFileItem(JVItemBase item) 
		{
			if (item == null)
				return false;
			JVFileItem fileItem = item as JVFileItem;
			if (fileItem != null)
			{
				if (fileItem.ItemType == WorkspaceItemType.Other)
				{
					string sExt = System.IO.Path.GetExtension(fileItem.ItemPath).ToLower().TrimStart('.');
					return m_listValidSoundExtensions.Contains(sExt);
				}
			}
			return false;
		}

		/// <summary>
		/// write the result to the property window
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonOk_Click(object sender, System.EventArgs e)
		{
			// An exact, case-sensitive match with a local variable gives Value:@name; anything
			// else is quoted, e.g. Value:"Sounds/beep.wav".
			string sTargetParam = "";
			string sTarget = this.comboBoxValue.Text;
			foreach (object o in this.comboBoxValue.Items)
			{
				if (sTarget == o.ToString())
				{
					sTargetParam = "Value:@" + o.ToString();
					break;
				}
			}
			if (sTargetParam == "")
				sTargetParam = @"Value:""" + sTarget + @"""";

			// The count is negated when use Duration is checked, the reverse of OnLoad: 3 with the
			// box checked appends ;Loops:-3.
			int nLoops = JVConvert.toInt(textBoxLoops.Text);
			if (checkBoxDuration.Checked)
				nLoops *= -1;
			sTargetParam += ";Loops:" + nLoops.ToString();
			if (m_CallbackSink != null)
				m_CallbackSink.SetDlgParam(sTargetParam);
			buttonOk.DialogResult = DialogResult.OK;
		}
		#endregion

		private void treeViewItems_AfterSelect(object sender, TreeViewEventArgs e)
		{
			// Only sound file nodes change the combo text; folders and the project keep what was
			// typed.
			if (e != null && e.Node != null && IsSoundFileItem(e.Node.Tag as JVItemBase))
			{
				comboBoxValue.Text = GetNodeFullName(e.Node);
			}
		}

        /// <summary>
        /// Prefixes the file name with its enclosing folder names up to the first non-folder
        /// parent. Beep.wav in folder Sounds gives Sounds/Beep.wav; a non-sound node gives an empty
        /// string.
        /// </summary>
        private string GetNodeFullName(TreeNode node)
        {
            if (node == null || IsSoundFileItem(node.Tag as JVItemBase) == false)
                return "";
            JVItemBase item = node.Tag as JVItemBase;
            string name = item.Name;
            for (JVItemBase parent = item.Parent; parent != null; parent = parent.Parent)
            {
                JVFileItem folderItem = parent as JVFileItem;
                if (folderItem == null || folderItem.ItemType != WorkspaceItemType.Folder)
                    break;
                name = folderItem.Name + "/" + name;
            }
            return name;
        }
	}
}
