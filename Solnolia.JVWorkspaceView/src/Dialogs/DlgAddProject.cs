/*
 * Lets the user either create a new project from a display template or pick an existing .jvp file,
 * then reports the choice through read-only properties. On load it fills the tile list with
 * display templates and proposes a unique folder name. With a workspace open it numbers project
 * folders; without one it numbers workspace folders. Selecting a tile refreshes the platform combo
 * box. OK and Add Existing each validate, fill the result fields and then set DialogResult.OK, so
 * those fields describe the choice once the dialog returns OK. Hovering a tile starts a timer, and
 * its tick shows that template's description if the mouse is still over the same tile.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Solnolia.Controls.Configuration;
using Solnolia.Common;
using Solnolia.Common.JetViewSystem;
using Solnolia.Common.JetViewSystem.Display;
using Solnolia.Common.JetViewSystem.Platforms;
using Solnolia.Controls.UserControls.DisplayTemplates;
using Solnolia.JVWorkspace;

using Solnolia.Common.DataTypes;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Common.Components.FileUtils;

namespace Solnolia.JVWorkspaceView.Dialogs
{
	public class DlgAddProject : StorableForm, IDlgAddProject
	{
		#region Constants

		/// <summary>
		/// Timer interval in milliseconds, so the mouse must rest on a tile for one full tick
		/// before its tooltip appears.
		/// </summary>
		private const int TooltipReshowDelayInterval = 1500;
		/// <summary>
		/// How long in milliseconds a shown tooltip stays visible; passed to ToolTip.Show.
		/// </summary>
		private const int TooltipDisplayInterval = 5000;
		#endregion Constants

		#region Applicationdata
		/// <summary>
		/// Template chosen when OK was clicked; Add Existing resets it to null.
		/// </summary>
		protected JVDisplayTemplate m_DisplayTemplate;
		#endregion Applicationdata

		#region Controls
		protected bool m_AddToCurrentWorkspace;
		protected bool m_AddExisting;
		protected string m_sWorkspacePath = "";
		protected string m_sProjectPath = "";
        private ToolTip m_JVItemToolTip;
		private Timer m_TooltipTimer;
		/// <summary>
		/// Tile that was under the mouse when the hover timer was last started. The tick handler
		/// clears it once the tooltip is shown, so the tooltip appears once per hover.
		/// </summary>
		private Common.JVListViewItem m_TooltipItem;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.Panel panelControls;
		private System.Windows.Forms.RadioButton radioButtonCurrentWorkspace;
		private System.Windows.Forms.RadioButton radioButtonNewWorkspace;
		private System.Windows.Forms.TextBox textBoxWorkspaceName;
		private System.Windows.Forms.TextBox textBoxDisplayName;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox comboBoxPlatforms;
		private System.Windows.Forms.Button buttonBrowseLocation;
		private System.Windows.Forms.TextBox textBoxLocation;
		private System.Windows.Forms.Label labelPlatforms;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox textBoxProjectName;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Panel panelButton;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.Button btnAddExisting;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ColumnHeader columnHeader4;
		private System.Windows.Forms.ListView listViewDisplays;
		private System.Windows.Forms.Label labelSelectedDisplay;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.CheckBox checkBoxCreateSolutionFolder;
		#endregion Controls

		#region Construction & Destruction
		public DlgAddProject()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            
		}
		#endregion

		#region Implementation

		#region Event handlers
		private void DlgAddProject_Load(object sender, System.EventArgs e)
		{
		    //display1 is the default name because of the way the displayManager sets the default displayName.  
		    //It checks if display1 already exists when setting the displayname.  this causes when you hit ok first time to become display2
		    //because the displayManager initially has the display1 name saved to it.  
		    DisplayName = "Display1";
		    textBoxDisplayName.Text = DisplayName;

			// Tiles take their icons from the image list shared by all JVListViewItem instances.
			listViewDisplays.LargeImageList = Common.JVListViewItem.m_ImageList;

			//Add all displays to the listview
			foreach (JVDisplayTemplate displayTemplate in JVDisplayTemplates.Items)
			{
				Common.JVListViewItem item = Common.JVListViewItem.CreateJVListViewItem(displayTemplate);
				listViewDisplays.Items.Add(item);
			}

			// Called with null because no display is selected yet; selecting a tile calls it again
			// with that template.
			LoadPlatformComboBox(null);
						
			//Init project name and location
			string sSugestedLocation;
			// Suggests a project inside the open workspace's folder, or a new workspace in the
			// default project folder if none is open.
			if (JVWorkspace.Model.Instance.WorkspaceItem != null)
			{
				//We have a workspace, so the sugested location is the workspace-location
				sSugestedLocation = Path.GetDirectoryName(JVWorkspace.Model.Instance.WorkspaceItem.ItemPath);

				//Add "MyProjectN" to the path to make a unique name
				int index = 1;
				string sTestPath = sSugestedLocation + "\\MyProject";
				// Only existing directories count. If MyProject1 and MyProject2 exist, the loop
				// stops at 3 and suggests MyProject3.
				while (Directory.Exists(sTestPath + index))
				{
					index++;
				}

				textBoxProjectName.Text = "MyProject" + index;
				textBoxLocation.Text = sSugestedLocation;
				textBoxWorkspaceName.Text = "";

				radioButtonCurrentWorkspace.Checked = true;
				radioButtonCurrentWorkspace.Enabled = true;
			}
			else
			{
				//No workspace open, so the sugested location is the JV-default path
				sSugestedLocation = JetFileUtils.JVGetPath(FolderID.DEFAULT_PROJECTFOLDER);

				//Add "MyWorkspaceN" to the path to make a unique name
				int index = 1;
				string sTestPath = sSugestedLocation + "\\MyWorkspace";
				// Same numbering for workspace folders; the project name stays a fixed
				// "MyProject".
				while (Directory.Exists(sTestPath + index))
				{
					index++;
				}

				textBoxWorkspaceName.Text = "MyWorkspace" + index;
				textBoxProjectName.Text = "MyProject";
				textBoxLocation.Text = sSugestedLocation;

				radioButtonNewWorkspace.Checked = true;
				// With no open workspace there is nothing to add to, so that option is disabled.
				radioButtonCurrentWorkspace.Enabled = false;
			}

			//Create the tooltip
			m_JVItemToolTip = new ToolTip(components);
			m_JVItemToolTip.Active = true;

			// Tooltip and timer are added to components, so Dispose releases them along with the
			// designer controls.
			m_TooltipTimer = new Timer(components);
			m_TooltipTimer.Interval = DlgAddProject.TooltipReshowDelayInterval;
			m_TooltipTimer.Tick += new EventHandler(OnTooltipTimer_Tick);

			// These hover handlers drive m_TooltipItem and the timer; the radio handler call below
			// then syncs the workspace controls with the selected radio button.
			listViewDisplays.MouseMove += new MouseEventHandler(listViewDisplays_MouseMove);
			listViewDisplays.MouseLeave += new EventHandler(listViewDisplays_MouseLeave);

			//Init the state of some radiobutton-dependent controls
			radioButtonNewWorkspace_CheckedChanged(this, EventArgs.Empty);
		}

		// fills the platform combo box with the supported platforms
		private void LoadPlatformComboBox(JVDisplayTemplate display)
		{
			PlatformTypesForDisplayComboboxHelper.RefreshPlatforms(display, comboBoxPlatforms, labelPlatforms, labelSelectedDisplay);
		}

		private void buttonBrowseLocation_Click(object sender, System.EventArgs e)
		{
			using (FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog())
			{
				folderBrowserDialog.Description = "Location";
				folderBrowserDialog.SelectedPath = textBoxLocation.Text;

				DialogResult drResult = folderBrowserDialog.ShowDialog(this);
				if (drResult == DialogResult.OK)
				{
					textBoxLocation.Text = folderBrowserDialog.SelectedPath;
				}
			}
		}

		/// <summary>
		/// Adds a project file as it is, with no display template or platform.
		/// </summary>
		private void btnAddExisting_Click(object sender, System.EventArgs e)
		{
			using (OpenFileDialog openFileDialog = new OpenFileDialog())
			{
				openFileDialog.Title = "Add Project";
				openFileDialog.Filter = "JetView Project Files (*.jvp)|*.jvp|All Files (*.*)|*.*";
				openFileDialog.InitialDirectory = JetFileUtils.JVGetPath(FolderID.DEFAULT_PROJECTFOLDER);
				openFileDialog.CheckPathExists = true;
				openFileDialog.CheckFileExists = true;
				openFileDialog.AddExtension = true;
				openFileDialog.DefaultExt = ".jvp";

				// Cancel clicked
				DialogResult drResult = openFileDialog.ShowDialog(this);
				if(drResult != DialogResult.OK)
				{
					return;
				}

				// The chosen folder is stored even if the project is rejected below.
				JVEnvironment.ActualFolder = Path.GetDirectoryName(openFileDialog.FileName);

				// The name checked is the file name without extension, e.g. C:\P\Foo.jvp gives
				// "Foo".
				if(!JVWorkspace.Model.Instance.CanAddProject(Path.GetFileNameWithoutExtension(openFileDialog.FileName), openFileDialog.FileName))
				{
					MessageBox.Show("A project with the same name or location exists already!",
						JVEnvironment.AppName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return;
				}

				m_sProjectPath = openFileDialog.FileName;
			
				// An existing project carries no display template, so the template and the
				// platform list are cleared.
				m_DisplayTemplate = null;
				comboBoxPlatforms.Items.Clear();

				m_AddToCurrentWorkspace = radioButtonCurrentWorkspace.Checked;
				m_AddExisting = true;

				DialogResult = DialogResult.OK;
				Close();
			}
		}

		/// <summary>
		/// MultiSelect is off, so only the first selected item matters. When the selection becomes
		/// empty, the combo box and label keep their last values.
		/// </summary>
		private void listViewDisplays_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (listViewDisplays.SelectedItems.Count > 0)
			{
				Common.JVListViewItem item = listViewDisplays.SelectedItems[0] as Common.JVListViewItem;
				if (item != null)
				{
					// changes the platforms combobox content
					LoadPlatformComboBox(item.DisplayTemplate);

					// changes selected display text
					labelSelectedDisplay.Text = item.DisplayTemplate.Name;
				}
			}
		}

		private void OnTooltipTimer_Tick(object sender, EventArgs e)
		{
			try
			{
				// Null means the hover was cancelled or its tooltip was already shown, so the
				// timer is stopped.
				if (m_TooltipItem == null)
				{
					m_TooltipTimer.Stop();
					m_JVItemToolTip.Hide(listViewDisplays);
					return;
				}

				Point mouseRelPosition = listViewDisplays.PointToClient(Control.MousePosition);
				ListViewItem currentItem = listViewDisplays.GetItemAt(mouseRelPosition.X, mouseRelPosition.Y);
				// If the mouse has moved to another tile or the description is empty, nothing
				// happens and the running timer retries on its next tick.
				if (currentItem != null && currentItem.Equals(m_TooltipItem) && !string.IsNullOrEmpty(m_TooltipItem.DisplayTemplate.Description))
				{
					// Places the tooltip below and right of the cursor: a 32x32 cursor at (100,50)
					// gives (127,77).
					Point toolTipLocation = new	Point(mouseRelPosition.X + this.Cursor.Size.Width - 5, mouseRelPosition.Y + this.Cursor.Size.Height - 5);
					string scheckString = m_TooltipItem.DisplayTemplate.Description;

					m_JVItemToolTip.ToolTipTitle = m_TooltipItem.DisplayTemplate.Name;
					m_TooltipTimer.Stop();
					// Stopping the timer and clearing the item keeps the tooltip from being shown
					// again until the next mouse move.
					m_TooltipItem = null;
					m_JVItemToolTip.Show(scheckString, listViewDisplays, toolTipLocation, DlgAddProject.TooltipDisplayInterval);
				}
			}
			catch (System.Exception)
			{
				// Any failure ends the hover quietly instead of propagating out of the timer
				// event.
				m_TooltipTimer.Stop();
				m_JVItemToolTip.Hide(listViewDisplays);
			}
		}

		private void listViewDisplays_MouseLeave(object sender, EventArgs e)
		{
			m_TooltipTimer.Stop();
			m_TooltipItem = null;
			m_JVItemToolTip.Hide(listViewDisplays);
		}

		private void listViewDisplays_MouseMove(object sender, MouseEventArgs e)
		{
			ListViewItem item = listViewDisplays.GetItemAt(e.X, e.Y);
			// Exact type comparison: items of any other type, subclasses included, end the hover.
			if (item == null || !(item.GetType().Equals(typeof(Common.JVListViewItem))))
			{
				m_TooltipTimer.Stop();
				m_TooltipItem = null;
				m_JVItemToolTip.Hide(listViewDisplays);
				return;
			}
	
			Common.JVListViewItem jvItem = (Common.JVListViewItem)item;
			if (jvItem.DisplayTemplate == null)
			{
				m_TooltipTimer.Stop();
				m_TooltipItem = null;
				m_JVItemToolTip.Hide(listViewDisplays);
				return;
			}
			m_TooltipItem = jvItem;
			m_TooltipTimer.Start();
		}
		#endregion Event handlers

		#region Public properties
		/// <summary>
		/// Reads and writes the text box directly, so the value is whatever is currently typed.
		/// </summary>
		public string DisplayName
		{
			set {this.textBoxDisplayName.Text = value;}
			get {return this.textBoxDisplayName.Text;}
		}

		/// <summary>
		/// Assigned by ValidateSettings as an out parameter, so even a failed validation overwrites
		/// it; Add Existing leaves it unchanged.
		/// </summary>
		public string WorkspacePath
		{
			get {return m_sWorkspacePath;}
		}

		/// <summary>
		/// The chosen .jvp file for Add Existing, otherwise the path produced by ValidateSettings.
		/// </summary>
		public string ProjectPath
		{
			get {return m_sProjectPath;}
		}

		public JVDisplayTemplate DisplayTemplate
		{
			get{return m_DisplayTemplate;}
		}

		/// <summary>
		/// Derived from the combo box text each time it is read. It returns pfNone when no platform
		/// template has that name.
		/// </summary>
		public PlatformType PlatformType
		{
			get
			{
				JVPlatformTemplate platformtemplate = JVPlatformMgr.FindPlatformTemplateByName(comboBoxPlatforms.Text);
				if(null != platformtemplate)
				{
					return platformtemplate.PlatformType;
				}
           	
				return PlatformType.pfNone;
			}
		}

		public bool AddToCurrentWorkspace
		{
			get {return m_AddToCurrentWorkspace;}			
		}

		public bool AddExisting
		{
			get {return m_AddExisting;}
		}

		#endregion Public properties

		#region Button OnClick
		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			// With nothing selected, m_DisplayTemplate keeps its earlier value: null at first, or
			// the template from a previous OK click.
			Common.JVListViewItem item = (listViewDisplays.SelectedItems.Count > 0) ? listViewDisplays.SelectedItems[0] as Common.JVListViewItem : null;
			if (item != null)
			{
				m_DisplayTemplate = item.DisplayTemplate;
			}

			// The location box is passed both as project and as workspace location. On failure the
			// dialog stays open so the user can correct the input.
			if (!NewProjectHelper.ValidateSettings(this.textBoxDisplayName.Text, this.DisplayTemplate, this.textBoxProjectName.Text,
				this.textBoxLocation.Text, this.radioButtonCurrentWorkspace.Checked, this.checkBoxCreateSolutionFolder.Checked,
				this.textBoxWorkspaceName.Text, this.textBoxLocation.Text, PlatformType, out m_sProjectPath, out m_sWorkspacePath))
			{
				return;
			}

			m_AddToCurrentWorkspace = radioButtonCurrentWorkspace.Checked;
			m_AddExisting = false;

			DialogResult = DialogResult.OK;
			Close();
		}
		#endregion Button OnClick

		#region My methods
		/// <summary>
		/// Case-insensitive suffix removal that keeps the original casing. For example, ("Foo.JVP",
		/// ".jvp") gives "Foo", and ("Foo.txt", ".jvp") returns the path unchanged. A null or empty
		/// argument returns sPath as given.
		/// </summary>
		protected static string StripExtension(string sPath, string sExt)
		{
			if(sPath == null || sPath.Length <= 0 || sExt == null || sExt.Length <= 0)
			{
				return sPath;
			}

			string sTempPath = sPath;
			sExt = sExt.ToLower();
			sPath = sPath.ToLower();
			if(sPath.EndsWith(sExt))
			{
				sTempPath = sTempPath.Substring(0, sPath.Length - sExt.Length);
			}

			return sTempPath;
		}
		#endregion My methods

		#endregion Implementation
		/// <summary>
		/// Both radio buttons raise this handler. The workspace name and folder checkbox are
		/// enabled only when a new workspace is chosen.
		/// </summary>
		private void radioButtonNewWorkspace_CheckedChanged(object sender, EventArgs e)
		{
			checkBoxCreateSolutionFolder.Enabled = radioButtonNewWorkspace.Checked;
			textBoxWorkspaceName.Enabled = radioButtonNewWorkspace.Checked;
		}

		#region Dispose

		/// <summary>
		/// components owns the designer tooltip plus the tooltip and timer created in Load.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion Dispose

		#region Windows Form Designer generated code
		/// <summary>
		/// The list is a single-select tile view. btnAdd is the AcceptButton, and btnClose is the
		/// CancelButton with DialogResult.Cancel, so Enter triggers validation and Esc closes
		/// without setting any result field.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgAddProject));
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.comboBoxPlatforms = new System.Windows.Forms.ComboBox();
			this.textBoxLocation = new System.Windows.Forms.TextBox();
			this.textBoxProjectName = new System.Windows.Forms.TextBox();
			this.textBoxWorkspaceName = new System.Windows.Forms.TextBox();
			this.btnAddExisting = new System.Windows.Forms.Button();
			this.panelControls = new System.Windows.Forms.Panel();
			this.checkBoxCreateSolutionFolder = new System.Windows.Forms.CheckBox();
			this.labelSelectedDisplay = new System.Windows.Forms.Label();
			this.radioButtonCurrentWorkspace = new System.Windows.Forms.RadioButton();
			this.radioButtonNewWorkspace = new System.Windows.Forms.RadioButton();
			this.textBoxDisplayName = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.buttonBrowseLocation = new System.Windows.Forms.Button();
			this.labelPlatforms = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.panelButton = new System.Windows.Forms.Panel();
			this.btnAdd = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.label4 = new System.Windows.Forms.Label();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
			this.listViewDisplays = new System.Windows.Forms.ListView();
			this.panelControls.SuspendLayout();
			this.panelButton.SuspendLayout();
			this.SuspendLayout();
			// 
			// comboBoxPlatforms
			// 
			this.comboBoxPlatforms.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.comboBoxPlatforms.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxPlatforms.FormattingEnabled = true;
			this.comboBoxPlatforms.Location = new System.Drawing.Point(512, 38);
			this.comboBoxPlatforms.Name = "comboBoxPlatforms";
			this.comboBoxPlatforms.Size = new System.Drawing.Size(142, 21);
			this.comboBoxPlatforms.TabIndex = 22;
			this.toolTip1.SetToolTip(this.comboBoxPlatforms, "Please choose one of the available platforms for the selected display.");
			// 
			// textBoxLocation
			// 
			this.textBoxLocation.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.textBoxLocation.Location = new System.Drawing.Point(100, 91);
			this.textBoxLocation.Name = "textBoxLocation";
			this.textBoxLocation.Size = new System.Drawing.Size(518, 20);
			this.textBoxLocation.TabIndex = 19;
			this.toolTip1.SetToolTip(this.textBoxLocation, "Please choose a location for the project.");
			// 
			// textBoxProjectName
			// 
			this.textBoxProjectName.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.textBoxProjectName.Location = new System.Drawing.Point(100, 65);
			this.textBoxProjectName.Name = "textBoxProjectName";
			this.textBoxProjectName.Size = new System.Drawing.Size(554, 20);
			this.textBoxProjectName.TabIndex = 17;
			this.toolTip1.SetToolTip(this.textBoxProjectName, "Please choose a name for the project.");
			// 
			// textBoxWorkspaceName
			// 
			this.textBoxWorkspaceName.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.textBoxWorkspaceName.Location = new System.Drawing.Point(340, 129);
			this.textBoxWorkspaceName.Name = "textBoxWorkspaceName";
			this.textBoxWorkspaceName.Size = new System.Drawing.Size(314, 20);
			this.textBoxWorkspaceName.TabIndex = 24;
			this.toolTip1.SetToolTip(this.textBoxWorkspaceName, "Workspace name");
			// 
			// btnAddExisting
			// 
			this.btnAddExisting.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.btnAddExisting.BackColor = System.Drawing.SystemColors.Control;
			this.btnAddExisting.Location = new System.Drawing.Point(15, 7);
			this.btnAddExisting.Name = "btnAddExisting";
			this.btnAddExisting.Size = new System.Drawing.Size(90, 25);
			this.btnAddExisting.TabIndex = 17;
			this.btnAddExisting.Text = "Add E&xisting...";
			this.toolTip1.SetToolTip(this.btnAddExisting, "Add an existing project by selecting the project-file.");
			this.btnAddExisting.UseVisualStyleBackColor = true;
			this.btnAddExisting.Click += new System.EventHandler(this.btnAddExisting_Click);
			// 
			// panelControls
			// 
			this.panelControls.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.panelControls.BackColor = System.Drawing.Color.FromArgb(188, 199, 216);
			this.panelControls.Controls.Add(this.checkBoxCreateSolutionFolder);
			this.panelControls.Controls.Add(this.labelSelectedDisplay);
			this.panelControls.Controls.Add(this.radioButtonCurrentWorkspace);
			this.panelControls.Controls.Add(this.radioButtonNewWorkspace);
			this.panelControls.Controls.Add(this.textBoxWorkspaceName);
			this.panelControls.Controls.Add(this.textBoxDisplayName);
			this.panelControls.Controls.Add(this.label5);
			this.panelControls.Controls.Add(this.label3);
			this.panelControls.Controls.Add(this.comboBoxPlatforms);
			this.panelControls.Controls.Add(this.buttonBrowseLocation);
			this.panelControls.Controls.Add(this.textBoxLocation);
			this.panelControls.Controls.Add(this.labelPlatforms);
			this.panelControls.Controls.Add(this.label2);
			this.panelControls.Controls.Add(this.textBoxProjectName);
			this.panelControls.Controls.Add(this.label1);
			this.panelControls.Location = new System.Drawing.Point(0, 396);
			this.panelControls.Name = "panelControls";
			this.panelControls.Padding = new System.Windows.Forms.Padding(10, 5, 10, 5);
			this.panelControls.Size = new System.Drawing.Size(667, 184);
			this.panelControls.TabIndex = 17;
			// 
			// checkBoxCreateSolutionFolder
			// 
			this.checkBoxCreateSolutionFolder.AutoSize = true;
			this.checkBoxCreateSolutionFolder.Checked = true;
			this.checkBoxCreateSolutionFolder.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxCreateSolutionFolder.Location = new System.Drawing.Point(205, 153);
			this.checkBoxCreateSolutionFolder.Name = "checkBoxCreateSolutionFolder";
			this.checkBoxCreateSolutionFolder.Size = new System.Drawing.Size(156, 17);
			this.checkBoxCreateSolutionFolder.TabIndex = 28;
			this.checkBoxCreateSolutionFolder.Text = "Create folder for workspace";
			this.checkBoxCreateSolutionFolder.UseVisualStyleBackColor = true;
			// 
			// labelSelectedDisplay
			// 
			this.labelSelectedDisplay.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.labelSelectedDisplay.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labelSelectedDisplay.Location = new System.Drawing.Point(100, 12);
			this.labelSelectedDisplay.Name = "labelSelectedDisplay";
			this.labelSelectedDisplay.Size = new System.Drawing.Size(554, 20);
			this.labelSelectedDisplay.TabIndex = 27;
			this.labelSelectedDisplay.Text = "<none selected>";
			this.labelSelectedDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// radioButtonCurrentWorkspace
			// 
			this.radioButtonCurrentWorkspace.AutoSize = true;
			this.radioButtonCurrentWorkspace.Checked = true;
			this.radioButtonCurrentWorkspace.Location = new System.Drawing.Point(13, 130);
			this.radioButtonCurrentWorkspace.Name = "radioButtonCurrentWorkspace";
			this.radioButtonCurrentWorkspace.Size = new System.Drawing.Size(147, 17);
			this.radioButtonCurrentWorkspace.TabIndex = 26;
			this.radioButtonCurrentWorkspace.TabStop = true;
			this.radioButtonCurrentWorkspace.Text = "&Add to current workspace";
			this.radioButtonCurrentWorkspace.UseVisualStyleBackColor = true;
			this.radioButtonCurrentWorkspace.CheckedChanged += new System.EventHandler(this.radioButtonNewWorkspace_CheckedChanged);
			// 
			// radioButtonNewWorkspace
			// 
			this.radioButtonNewWorkspace.AutoSize = true;
			this.radioButtonNewWorkspace.Location = new System.Drawing.Point(205, 130);
			this.radioButtonNewWorkspace.Name = "radioButtonNewWorkspace";
			this.radioButtonNewWorkspace.Size = new System.Drawing.Size(134, 17);
			this.radioButtonNewWorkspace.TabIndex = 25;
			this.radioButtonNewWorkspace.Text = "Create &new workspace";
			this.radioButtonNewWorkspace.UseVisualStyleBackColor = true;
			this.radioButtonNewWorkspace.CheckedChanged += new System.EventHandler(this.radioButtonNewWorkspace_CheckedChanged);
			// 
			// textBoxDisplayName
			// 
			this.textBoxDisplayName.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.textBoxDisplayName.Location = new System.Drawing.Point(99, 39);
			this.textBoxDisplayName.Name = "textBoxDisplayName";
			this.textBoxDisplayName.Size = new System.Drawing.Size(360, 20);
			this.textBoxDisplayName.TabIndex = 15;
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(10, 16);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(87, 13);
			this.label5.TabIndex = 14;
			this.label5.Text = "&Selected display:";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(10, 42);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(73, 13);
			this.label3.TabIndex = 14;
			this.label3.Text = "&Display name:";
			// 
			// buttonBrowseLocation
			// 
			this.buttonBrowseLocation.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.buttonBrowseLocation.BackColor = System.Drawing.SystemColors.Control;
			this.buttonBrowseLocation.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.buttonBrowseLocation.Location = new System.Drawing.Point(625, 90);
			this.buttonBrowseLocation.Name = "buttonBrowseLocation";
			this.buttonBrowseLocation.Size = new System.Drawing.Size(31, 22);
			this.buttonBrowseLocation.TabIndex = 20;
			this.buttonBrowseLocation.Text = "...";
			this.buttonBrowseLocation.UseVisualStyleBackColor = true;
			this.buttonBrowseLocation.Click += new System.EventHandler(this.buttonBrowseLocation_Click);
			// 
			// labelPlatforms
			// 
			this.labelPlatforms.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.labelPlatforms.AutoSize = true;
			this.labelPlatforms.Location = new System.Drawing.Point(465, 42);
			this.labelPlatforms.Name = "labelPlatforms";
			this.labelPlatforms.Size = new System.Drawing.Size(48, 13);
			this.labelPlatforms.TabIndex = 21;
			this.labelPlatforms.Text = "&Platform:";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(10, 94);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(51, 13);
			this.label2.TabIndex = 18;
			this.label2.Text = "&Location:";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(10, 68);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(72, 13);
			this.label1.TabIndex = 16;
			this.label1.Text = "&Project name:";
			// 
			// panelButton
			// 
			this.panelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.panelButton.BackColor = System.Drawing.Color.FromArgb(68, 88, 124);
			this.panelButton.Controls.Add(this.btnAdd);
			this.panelButton.Controls.Add(this.btnAddExisting);
			this.panelButton.Controls.Add(this.btnClose);
			this.panelButton.Location = new System.Drawing.Point(-1, 579);
			this.panelButton.Name = "panelButton";
			this.panelButton.Size = new System.Drawing.Size(667, 40);
			this.panelButton.TabIndex = 18;
			// 
			// btnAdd
			// 
			this.btnAdd.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnAdd.BackColor = System.Drawing.SystemColors.Control;
			this.btnAdd.Location = new System.Drawing.Point(469, 7);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(91, 25);
			this.btnAdd.TabIndex = 19;
			this.btnAdd.Text = "OK";
			this.btnAdd.UseVisualStyleBackColor = true;
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// btnClose
			// 
			this.btnClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnClose.BackColor = System.Drawing.SystemColors.Control;
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(566, 7);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(91, 25);
			this.btnClose.TabIndex = 18;
			this.btnClose.Text = "Cancel";
			this.btnClose.UseVisualStyleBackColor = true;
			// 
			// label4
			// 
			this.label4.BackColor = System.Drawing.Color.Transparent;
			this.label4.Location = new System.Drawing.Point(7, 0);
			this.label4.Margin = new System.Windows.Forms.Padding(0);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(500, 20);
			this.label4.TabIndex = 1;
			this.label4.Text = "Please choose a display:";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// listViewDisplays
			// 
			this.listViewDisplays.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.listViewDisplays.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.columnHeader1,
				this.columnHeader2,
				this.columnHeader3,
				this.columnHeader4});
			this.listViewDisplays.HideSelection = false;
			this.listViewDisplays.Location = new System.Drawing.Point(10, 23);
			this.listViewDisplays.MultiSelect = false;
			this.listViewDisplays.Name = "listViewDisplays";
			this.listViewDisplays.ShowGroups = false;
			this.listViewDisplays.Size = new System.Drawing.Size(647, 361);
			this.listViewDisplays.TabIndex = 2;
			this.listViewDisplays.TileSize = new System.Drawing.Size(150, 70);
			this.listViewDisplays.UseCompatibleStateImageBehavior = false;
			this.listViewDisplays.View = System.Windows.Forms.View.Tile;
			this.listViewDisplays.SelectedIndexChanged += new System.EventHandler(this.listViewDisplays_SelectedIndexChanged);
			// 
			// DlgAddProject
			// 
			this.AcceptButton = this.btnAdd;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(666, 620);
			this.Controls.Add(this.panelButton);
			this.Controls.Add(this.panelControls);
			this.Controls.Add(this.listViewDisplays);
			this.Controls.Add(this.label4);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(450, 375);
			this.Name = "DlgAddProject";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Add project";
			this.Load += new System.EventHandler(this.DlgAddProject_Load);
			this.panelControls.ResumeLayout(false);
			this.panelControls.PerformLayout();
			this.panelButton.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

        #region IDlgAddProject Members

        /// <summary>
        /// Explicit interface implementation that forwards to Form.ShowDialog, so callers holding
        /// only IDlgAddProject can show the dialog modally.
        /// </summary>
        DialogResult IDlgAddProject.ShowDialog(IWin32Window owner)
        {
            return ShowDialog(owner);
        }

        #endregion
    }
}
