using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;

using Solnolia.Common.Components.Generics;
using Solnolia.JVDotNetApplications.CommonViewClasses;
using Solnolia.JVDotNetApplications.ProjectMgr.Base;
using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses;
using Solnolia.JVDotNetApplications.ProjectMgr.Templates.STXTemplate.DataTypes;
using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.JDEFile;
using Solnolia.JVDotNetApplications.ProjectMgr.GuiInvoker;


namespace Solnolia.JVDotNetApplications.JetTagDB.ViewClasses
{
	#region The TagDba View

	/// ----------------------------------------------------------------------
	/// <summary>
	/// A user control which shall only be used as view of the TagDB-Database 
	/// tool window. Never add an instance of it manually as a part of the
	/// UI control tree. All times it is internal managed automatically.
	/// </summary>
	/// ----------------------------------------------------------------------
	[ComVisible(false)]
	public sealed class JvTagDbView : UserControl
	{
		#region Added Delegate

		/// <summary>
		/// A delegate handler for the workspace item created event.
		/// </summary>
		private Action<WorkspaceGuiInvoker> _WorkspaceCreatedDelegate;

		/// <summary>
		/// A delegate handler for the item disposed event.
		/// </summary>
		private Action<BaseItemGuiInvoker> _ItemDisposedDelegate;

		/// <summary>
		/// A delegate handler for the after child added event.
		/// </summary>
		private EventHandler<BaseItemEventArgs> _AfterChildAddedDelegate;

		/// <summary>
		/// A delegate handler for the after active project changed event.
		/// </summary>
		private EventHandler<BaseItemEventArgs> _AfterActiveProjectChangedDelegate;

		/// <summary>
		/// A delegate handler for the item selected event.
		/// </summary>
		private Action<BaseItem> _ItemSelectedDelegate;

		#endregion

		#region Private Members

		/// <summary>
		/// A member indicating, if this object was disposed or not.
		/// </summary>
		private bool _disposed;

		/// <summary>
		/// A reference to project TagDBFile file, on which the keyword 
		/// text fragment search was called before the last time.
		/// This value is used to decide, when the keyword search item list
		/// must be called new.
		/// </summary>
		TagDBFile _lastUsedJdeFileForSearching;

		/// <summary>
		/// A control instance, which is used for keyword text fragment search.
		/// </summary>
		JvTextFragmentSearcher<StxBaseItem> _textSearcher;

		/// <summary>
		/// Loader instance for the surrounding docking container.
		/// </summary>
		private JvTagDbLoader _jvTagDbLoader;

		/// <summary>
		/// An observer connection to the PrjMgr.
		/// </summary>
		private ProjectMgrConnector _projectConnector;

		/// <summary>
		/// A fixed object for synchronize purposes.
		/// </summary>
		private object _SyncObject = new object();

		#endregion

		#region Designer Members

		/// <summary>
		/// The container of the designer components.
		/// </summary>
		private IContainer components;

		/// <summary>
		/// The tab control holding one tab page per project.
		/// </summary>
		private TabControl tabControlKeywordSets;

		/// <summary>
		/// The panel hosting the project tab control.
		/// </summary>
		private Panel panelData;

		/// <summary>
		/// The text box for the keyword text fragment search.
		/// </summary>
		public RichTextBox richTextBoxSearchText;

		#endregion

        #region InitProjectMgrConnection

		/// ------------------------------------------------------------------
		/// <summary>
		/// Creates the project connection and attaches to its events
		/// </summary>
		/// ------------------------------------------------------------------
		private void InitProjectMgrConnection()
		{
			if (_projectConnector != null)
			{
				lock (_SyncObject)
				{
					AttachToProjectMgrEvents();
					_projectConnector.GuiControl = this;
					ProjectConnector_WorkspaceCreated(_projectConnector);
				}
			}
		}

		#endregion

		#region DisposePrjConnection

		/// ------------------------------------------------------------------
		/// <summary>
		/// Handles the detaching from PrjMgr
		/// </summary>
		/// ------------------------------------------------------------------
		private void DisposePrjMgrEventMembers()
		{
			lock (_SyncObject)
			{
				if (_projectConnector != null)
				{
					DetachFromProjectMgrEvents();
					_projectConnector.Dispose();
					_projectConnector = null;
				}
			}
		}

        #endregion

		#region Attach an Detach to/from PrjMgr event handlers 

		/// <summary>
		/// Attaches to project manager events.
		/// </summary>
		private void AttachToProjectMgrEvents()
		{
			if (_projectConnector != null)
			{
				if (_WorkspaceCreatedDelegate == null)
				{
					_WorkspaceCreatedDelegate = ProjectConnector_WorkspaceCreated;
					_projectConnector.WorkspaceCreated += _WorkspaceCreatedDelegate;
				}

				if (_ItemDisposedDelegate == null)
				{
					_ItemDisposedDelegate = JVSWorkspace_ItemDisposed;
					_projectConnector.ItemDisposed += _ItemDisposedDelegate;
				}

				if (_AfterChildAddedDelegate == null)
				{
					_AfterChildAddedDelegate = JVSWorkspace_AfterChildAdded;
					_projectConnector.AfterChildAdded += _AfterChildAddedDelegate;
				}

				if (_AfterActiveProjectChangedDelegate == null)
				{
					_AfterActiveProjectChangedDelegate = JVSWorkspace_AfterActiveProjectChanged;
					_projectConnector.AfterActiveProjectChanged += _AfterActiveProjectChangedDelegate;
				}

				if (_ItemSelectedDelegate == null)
				{
					_ItemSelectedDelegate = ProjectConnector_ItemSelected;
					_projectConnector.ItemSelected += _ItemSelectedDelegate;
				}
			}
		}

		/// <summary>
		/// Detaches from project manager events.
		/// </summary>
		private void DetachFromProjectMgrEvents()
		{
			if (_projectConnector != null)
			{
				if (_WorkspaceCreatedDelegate != null)
				{
					_projectConnector.WorkspaceCreated -= _WorkspaceCreatedDelegate;
					_WorkspaceCreatedDelegate = null;
				}

				if (_ItemDisposedDelegate != null)
				{
					_projectConnector.ItemDisposed -= _ItemDisposedDelegate;
					_ItemDisposedDelegate = null;
				}

				if (_AfterChildAddedDelegate != null)
				{
					_projectConnector.AfterChildAdded -= _AfterChildAddedDelegate;
					_AfterChildAddedDelegate = null;
				}

				if (_AfterActiveProjectChangedDelegate != null)
				{
					_projectConnector.AfterActiveProjectChanged -= _AfterActiveProjectChangedDelegate;
					_AfterActiveProjectChangedDelegate = null;
				}

				if (_ItemSelectedDelegate != null)
				{
					_projectConnector.ItemSelected -= _ItemSelectedDelegate;
					_ItemSelectedDelegate = null;
				}
			}
		}

		#endregion

		#region View Initializations

		/// <summary>
		/// Initializes the TagDB-view based on its registered JVSWorkspace.
		/// If there is no currently loaded project / workspace, a warning 
		/// message is displayed.
		/// </summary>
		private void InitTagDBView()
		{
			if (_projectConnector != null && _projectConnector.ObservedItem != null)
			{
				SplashScreenControl.RemoveSplashScreenCtrl(panelData);
				Project[] JVSprojectArray = _projectConnector.ObservedItem.ProjectArray;

				if (JVSprojectArray == null || JVSprojectArray.Length < 1)
				{
					SplashScreenControl.CreateSplashScreen(panelData, String.Empty, "No Projects available", null);
				}
				else
				{
					foreach (Project jvsProject in JVSprojectArray)
					{
						AddJvsProject(jvsProject);
					}
				}
				SelectedProjectOrJdeFile(_projectConnector.ObservedItem.ActiveProject, null);
			}
		}
		
		#endregion

		#region External PrjMgr event handlers 

		/// <summary>
		/// Handles the ProjectManager's WorkspaceCreated event.
		/// </summary>
		/// <param name="ws">The workspace which was created.</param>
		void ProjectConnector_WorkspaceCreated(WorkspaceGuiInvoker ws)
		{
			if (ws == _projectConnector)
			{
				InitTagDBView();
			}
		}

		/// <summary>
		/// Handles the ProjectManager's ItemDisposed event.
		/// Actually we are interested only in the Workspae disposed event and 
		/// process this because we need to clear the TagDB Tool Window then.
		/// </summary>
		private void JVSWorkspace_ItemDisposed(BaseItemGuiInvoker obj)
		{
			if (obj == _projectConnector)
			{
				WorkspaceClosed();
			}
		}
        
		/// <summary>
		/// Handles the PrjMgr ProjectMgr's AddChildEvent.
		/// </summary>
		/// <param name="sender">The sender of this event.</param>
		/// <param name="e">The parameter object.</param>
		void JVSWorkspace_AfterChildAdded(object sender, BaseItemEventArgs e)
		{
			if (e == null || e.Item == null)
				return;

			// We are only interested in the AddProject event. All other add events
			// does not referr to the TagDB Tool Window.
			Project JVSProject = e.Item as Project;
			if (JVSProject != null)
			{
				SplashScreenControl.RemoveSplashScreenCtrl(panelData);
				AddJvsProject(JVSProject);
			}
		}

		/// <summary>
		/// Handles the AfterActiveProjectChanged event of JVSWorkspace.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="Solnolia.JVDotNetApplications.ProjectMgr.Base.BaseItemEventArgs"/> instance containing the event data.</param>
		void JVSWorkspace_AfterActiveProjectChanged(object sender, BaseItemEventArgs e)
		{
			if (e == null || e.Item == null)
				return;

			// We are only interested in the if the active project has changed.
			// All other events does not referr to the TagDB Tool Window.
			SelectedProjectOrJdeFile(e.Item as Project, null);
		}

		/// <summary>
		/// Handles the ItemSelected event of watched ProjectManger instance.
		/// </summary>
		/// <param name="item">The item which was selected.</param>
		private void ProjectConnector_ItemSelected(BaseItem item)
		{
			TagDBFile JDEFile = item as TagDBFile;
			if (JDEFile != null && JDEFile.Project != null)
			{
				SplashScreenControl.RemoveSplashScreenCtrl(panelData);
				AddJvsProject(JDEFile.Project);
				SelectedProjectOrJdeFile(JDEFile.Project, JDEFile);
			}
		}

		#endregion

		#region ctor, Dispose, Init

		/// ------------------------------------------------------------------
		/// <summary>
		/// Default constructor
		/// </summary>
		/// ------------------------------------------------------------------
		internal JvTagDbView(ProjectMgrConnector projectConnector, JvTagDbLoader jvTagDbLoader)
		{
			InitializeComponent();
			_jvTagDbLoader = jvTagDbLoader;
			if (_jvTagDbLoader!=null)
			{
				_jvTagDbLoader.WindowDocking+=JvTagDbLoaderWindowDocking;
				_jvTagDbLoader.WindowFloating+=JvTagDbLoaderWindowFloating;
			}
			_projectConnector=projectConnector;
			richTextBoxSearchText.TextChanged += RichTextBoxSearchTextTextChanged;
			tabControlKeywordSets.Selected+=TabControlKeywordSetsSelected;
		}

		/// ------------------------------------------------------------------
		/// <summary>
		/// Use the WindowFloating Event to catch this simulated Event
		/// </summary>
		/// ------------------------------------------------------------------
		public event Action WindowFloating;
		private void JvTagDbLoaderWindowFloating()
		{
			if (WindowFloating != null)
			{
				WindowFloating();
			}
		}

		/// ------------------------------------------------------------------
		/// <summary>
		/// Use the WindowDocking Event to catch this simulated Event
		/// </summary>
		/// ------------------------------------------------------------------
		public event Action WindowDocking;
		private void JvTagDbLoaderWindowDocking()
		{
			if (WindowDocking != null)
			{
				WindowDocking();
			}
		}

		/// ------------------------------------------------------------------
		/// <summary>
		/// Raises the OnLoad event and connects to the PrjMgr.
		/// </summary>
		/// <param name="e">The parameter object.</param>
		/// ------------------------------------------------------------------
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			if (ParentForm != null)
			{
				this.ParentForm.FormClosing += ParentFormClosing;
			}
			InitProjectMgrConnection();
			Solnolia.Controls.GuiThread.ControlEventObserver.AttachControl(this);
			
			richTextBoxSearchText.Hide();
		}

		/// ------------------------------------------------------------------
		/// <summary>
		/// Raises the OnTabIndexChanged event and lets the selected project
		/// tab page add its JDE tab pages.
		/// </summary>
		/// <param name="e">The parameter object.</param>
		/// ------------------------------------------------------------------
		protected override void OnTabIndexChanged(EventArgs e)
		{
			base.OnTabIndexChanged(e);
			JVTagDBProjectTabPage tabpage = tabControlKeywordSets.SelectedTab as JVTagDBProjectTabPage;
			if (tabpage!=null) tabpage.TryAddJDETabPages();
		}

		void ParentFormClosing(object sender, FormClosingEventArgs e)
		{
			if (this.ParentForm != null)
			{
				this.ParentForm.FormClosing -= ParentFormClosing;
			}
		}

		/// ------------------------------------------------------------------
		/// <summary>
		/// This is for the IDispose Pattern: releases the resources, detaches
		/// from the PrjMgr events and disposes the project tab pages.
		/// </summary>
		/// <param name="disposing">Indicating, if unreferenced objects shall 
		/// be cleaned up or not.</param>
		/// ------------------------------------------------------------------
		protected override void Dispose(bool disposing)
		{
			if (_disposed == false)
			{
				_disposed = true;

				// Clean up all managed ressources references
				Solnolia.Controls.GuiThread.ControlEventObserver.DetachControl(this);
				if (_jvTagDbLoader != null)
				{
					_jvTagDbLoader.WindowDocking-=JvTagDbLoaderWindowDocking;
					_jvTagDbLoader.WindowFloating-=JvTagDbLoaderWindowFloating;
					_jvTagDbLoader = null;
				}

				DisposePrjMgrEventMembers();
				DisposeAllProjectTabPages();
				
				if (disposing && (components != null))
					components.Dispose();
				
				base.Dispose(disposing);
			}
		}

		/// <summary>
		/// Disposes all project tab pages.
		/// </summary>
		private void DisposeAllProjectTabPages()
		{
			if (tabControlKeywordSets != null && tabControlKeywordSets.TabPages.Count > 0)
			{
				foreach (TabPage projectTabPage in tabControlKeywordSets.TabPages)
				{
					projectTabPage.Dispose();
				}
			}
		}

		/// --------------------------------------------------------------------
		/// <summary>
		/// We need this method to avoid time outs on remote serviers
		/// </summary>
		/// <returns>a null pointer - the object will live forever</returns>
		/// --------------------------------------------------------------------
		public override object InitializeLifetimeService()
		{
			return null;
		}

		#endregion

		#region Text Fragment Searching

		/// <summary>
		/// Indend method processing the keyword text fragment text search.
		/// </summary>
		/// <param name="text">The text which shall be searched.</param>
		/// <param name="startPos">The starting point for the search.
		/// E.g. current file / current selection etc.</param>
		/// <param name="nextSearchItemvalidator">
		/// A search item validator for the start search item. Accepts NULL 
		/// for not having a start item validation.
		/// </param>
		private void SearchForTextFragment(
			string text, 
			NextStartIndex startPos, 
			Func<StxBaseItem, StxBaseItem, bool> nextSearchItemvalidator)
		{
			if (string.IsNullOrEmpty(text))
				return;

			TagDBFile JdeFile = GetSelectedTagDbFile();
			if (JdeFile == null)
				return;

			if (!InitTextFragmentSearcher(JdeFile))
				return;

			bool searchFromIndexOne = false;
			SearchNextMatchDirection searchDirection = SearchNextMatchDirection.Ascending;

			StxBaseItem searchStartItem = null;
			JdeItemView JdeView = GetSelectedJdeFileView() as JdeItemView;
			if (JdeView != null && JdeView.JDEItemTreeView != null && 
				JdeView.JDEItemTreeView.SelectedNode != null)
			{
				searchStartItem = JdeView.JDEItemTreeView.SelectedNode.Tag as StxBaseItem;
			}

			if (JdeFile.CanUseJDEItems())
			{
				switch (startPos)
				{
					case NextStartIndex.First:
						searchStartItem = JdeFile.ScopeRoot;
						searchFromIndexOne = true;
						break;

					case NextStartIndex.Previous:
						searchDirection = SearchNextMatchDirection.Descending;
						break;

					case NextStartIndex.Selected:
						searchFromIndexOne = true;
						break;

					case NextStartIndex.Next:
						break;

					default:
						return;
				}

				string scopeName = GetSelectedJdeScopeName();
				if (String.IsNullOrEmpty(scopeName))
					scopeName = GetFirstJdeScopeName();

				if (!text.StartsWith(scopeName, StringComparison.OrdinalIgnoreCase))
					text = scopeName + "." + text; // e.g. 'IODE.[IODE]'

				_textSearcher.SearchNextItemAsync(text, searchStartItem, searchDirection,
					true, searchFromIndexOne, GetSelectedJdeFileView(), nextSearchItemvalidator);
			}
		}

		/// <summary>
		/// A validator processing the next search item for text fragment 
		/// searching purposes. A next item can not be selected if it is NULL.
		/// And the next item must have the same tree depth as the start item.
		/// </summary>
		/// <param name="startItem">The start item object to validate.</param>
		/// <param name="nextItem">The start item object to validate.</param>
		/// <returns>True if the items are okay, false otherwise.</returns>
		private static bool NextSearchItemValidator(StxBaseItem startItem, StxBaseItem nextItem)
		{
			if (nextItem == null)
				return false;

			if (startItem == null)
				return true;

			return (startItem.TreePath.FullPath.Length == nextItem.TreePath.FullPath.Length);
		}

		/// ------------------------------------------------------------------
		/// <summary>
		/// Initializes the TextFragmentSearcher instance. If already an object
		/// exists, it is reused. And the search list is only re-initialize on
		/// the object if the project/Jdefile has changed.
		/// </summary>
		/// <param name="file">The JDE file on which to start the text search.</param>
		/// <returns>True is Initialized, else False</returns>
		/// ------------------------------------------------------------------
		private bool InitTextFragmentSearcher(TagDBFile file)
		{
            if (file==null)
                return false;

			if (_textSearcher == null)
			{
				_textSearcher =
					new JvTextFragmentSearcher<StxBaseItem>(
					10000, // Delay for items search after text changed
					null,  // Composite for all items (for UI, fields etc.) 
					-1,    // Selected index must be -1 for search purposes
					false);// Do not perform folding after search list init

				_textSearcher.TextFragmentSearchDone += TextSearcherTextFragmentSearchDone;
			}

			// If the project has changed, reinitialize the search
			if (!file.Equals(_lastUsedJdeFileForSearching))
			{
				if (file.CanUseJDEItems())
				{
					var root = file.ScopeRoot;
					if (root != null)
					{
						// Indicate, that we are searching in another file now
						_lastUsedJdeFileForSearching = file;
						_textSearcher.StartCollectingData(root, -1);
					}
				}
			}
			return true;
		}
		
		/// ------------------------------------------------------------------
		/// <summary>
		/// Indicates that something in the searchbox has changed.
		/// </summary>
		/// ------------------------------------------------------------------
		private void RichTextBoxSearchTextTextChanged(object sender, EventArgs e)
		{
			SearchForTextFragment(richTextBoxSearchText.Text, NextStartIndex.Selected, null);
		}

		/// ------------------------------------------------------------------
		/// <summary>
		/// Processes F3 and Ctrl+F3 keys for text fragment search within the
		/// IODE nodes with or without modifiers.
		/// </summary>
		/// <param name="msg">The message object.</param>
		/// <param name="keyData">The key which shall be processed.</param>
		/// <returns>True if the key was processed here, otherwise the result
		/// of the base's implementation.</returns>
		/// ------------------------------------------------------------------
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			switch (keyData)
			{
				case Keys.Return:
					Control JdeView = GetSelectedJdeFileView();
					if (JdeView != null)
					{
						JdeView.Focus();
					}
					return true;

				case Keys.F3:
					SearchForTextFragment(richTextBoxSearchText.Text, NextStartIndex.Next, NextSearchItemValidator);
					return true;

				case Keys.Shift | Keys.F3:
					SearchForTextFragment(richTextBoxSearchText.Text, NextStartIndex.Previous, NextSearchItemValidator);
					return true;

				case Keys.F3 | Keys.Control:
					SearchForTextFragment(richTextBoxSearchText.Text, NextStartIndex.First, null);
					return true;
			}

			return base.ProcessCmdKey(ref msg, keyData);
		}

		/// <summary>
		/// Processes the syntax node selection if a text fragment was found.
		/// </summary>
		/// <param name="sender">Not used.</param>
		/// <param name="e">The result object of the TextFragmentSearcher.</param>
		private void TextSearcherTextFragmentSearchDone(object sender, JvTextFragmentSearcherEventArgs<StxBaseItem> e)
		{
			if (!IsHandleCreated)
				return;

			if (e == null || e.AsyncDataObject == null || e.Items == null)
				return;

			// We must be on the GUI Thread for updating UI element!
			if (InvokeRequired)
			{
				BeginInvoke(new EventHandler<JvTextFragmentSearcherEventArgs<StxBaseItem>>(
					TextSearcherTextFragmentSearchDone), new Object[] { sender, e });
				return;
			}

			// Wrong JDE view
			JdeItemView jdeView = e.AsyncDataObject as JdeItemView;
			if (jdeView == null)
				return;

			// Select all found nodes.
			jdeView.SelectNodes(e.Items);
		}

		#endregion

		#region Helpers

		/// <summary>
		/// Gets the selected tab page if it is already shown as control.
		/// </summary>
		/// <returns>Either NULL or the control itself.</returns>
		private Control GetSelectedJdeFileView()
		{
			if (tabControlKeywordSets != null && tabControlKeywordSets.SelectedTab != null)
			{
				JVTagDBProjectTabPage projectPage = tabControlKeywordSets.SelectedTab as JVTagDBProjectTabPage;
				if (projectPage != null)
				{
					return projectPage.GetSelectedJDEFileView();
				}
			}
			return null;
		}

		/// <summary>
		/// Gets the first JDE scope name.
		/// </summary>
		/// <returns></returns>
		private string GetFirstJdeScopeName()
		{
			if (tabControlKeywordSets != null && tabControlKeywordSets.SelectedTab != null)
			{
				JVTagDBProjectTabPage projectPage = tabControlKeywordSets.SelectedTab as JVTagDBProjectTabPage;
				if (projectPage != null)
				{
					return projectPage.GetFirstJDEScopeName();
				}
			}
			return null;
		}

		/// <summary>
		/// Gets the selected JDE scope name.
		/// </summary>
		/// <returns></returns>
		private string GetSelectedJdeScopeName()
		{
			if (tabControlKeywordSets != null && tabControlKeywordSets.SelectedTab != null)
			{
				JVTagDBProjectTabPage projectPage = tabControlKeywordSets.SelectedTab as JVTagDBProjectTabPage;
				if (projectPage != null)
				{
					return projectPage.GetSelectedJDEScopeName();
				}
			}
			return null;
		}

		/// <summary>
		/// Selects the project or JDE file.
		/// </summary>
		/// <param name="jvsProject">The JVS project.</param>
		/// <param name="jdeFile">The JDE file.</param>
		private void SelectedProjectOrJdeFile(Project jvsProject, TagDBFile jdeFile)
		{
			if (tabControlKeywordSets == null)
				return;

			if (jvsProject == null)
				jvsProject = _projectConnector.ObservedItem.ActiveProject;

			if (jvsProject == null)
				return;

			JVTagDBProjectTabPage projectTabPage = null;
			TabPage tabPage = tabControlKeywordSets.TabPages[jvsProject.FilePath];
			if (tabPage != null)
			{
				projectTabPage = tabPage as JVTagDBProjectTabPage;
				if (projectTabPage != null && projectTabPage.Project != null && 
					projectTabPage.Project.Equals(jvsProject))
				{
					tabControlKeywordSets.SelectedTab = tabPage;
				}
			}

			if (projectTabPage != null)
			{
				projectTabPage.SetSelectedTagDBFile(jdeFile);
			}
        }

		/// <summary>
		/// Gets the selected tag DB file.
		/// </summary>
		/// <returns></returns>
		private TagDBFile GetSelectedTagDbFile()
		{
			if (tabControlKeywordSets != null && tabControlKeywordSets.SelectedTab != null)
			{
				JVTagDBProjectTabPage projectPage = tabControlKeywordSets.SelectedTab as JVTagDBProjectTabPage;
				if (projectPage != null)
				{
					return projectPage.GetSelectedTagDBFile();
				}
			}
			return null;
		}
		
		/// <summary>
		/// Handles the closing of the current project before opening another one.
		/// </summary>
		private void WorkspaceClosed()
		{
			richTextBoxSearchText.Hide();
			DisposeAllProjectTabPages();
		}

		/// <summary>
		/// Adds a tab page for the project, if not already added.
		/// </summary>
		/// <param name="project">The project.</param>
		private void AddJvsProject(Project project)
		{
			if (project == null)
				return;

			try
			{
				richTextBoxSearchText.Show();
				foreach (TabPage tabPage in tabControlKeywordSets.TabPages)
				{
					if (tabPage != null)
					{
						JVTagDBProjectTabPage ptPage = tabPage as JVTagDBProjectTabPage;
						if (ptPage != null && ptPage.Project.Equals(project))
						{
							// Don't add the same project twice
							return;
						}
					}
				}

				JVTagDBProjectTabPage vTabPage = new JVTagDBProjectTabPage(project, this);
				tabControlKeywordSets.TabPages.Add(vTabPage);
			}
			catch (Exception msg)
			{
				Trace.WriteLine(msg.ToString());
			}
		}

		/// <summary>
		/// Handles the Selected event of the tabControlKeywordSets control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Windows.Forms.TabControlEventArgs"/> instance containing the event data.</param>
		static void TabControlKeywordSetsSelected(object sender, TabControlEventArgs e)
		{
			if (e.Action == TabControlAction.Selected)
			{
				var projectPage = e.TabPage as JVTagDBProjectTabPage;
				if (projectPage != null) projectPage.TryAddJDETabPages();
			}
		}

		#endregion

		#region Component Initialization

		/// <summary>
		/// Creates and lays out the child controls of this view.
		/// </summary>
		private void InitializeComponent()
		{
			tabControlKeywordSets = new TabControl();
			panelData = new Panel();
			richTextBoxSearchText = new RichTextBox();
			panelData.SuspendLayout();
			SuspendLayout();

			// tabControlKeywordSets
			tabControlKeywordSets.Appearance = TabAppearance.FlatButtons;
			tabControlKeywordSets.Dock = DockStyle.Fill;
			tabControlKeywordSets.Location = new Point(0, 0);
			tabControlKeywordSets.Margin = new Padding(0);
			tabControlKeywordSets.Name = "tabControlKeywordSets";
			tabControlKeywordSets.SelectedIndex = 0;
			tabControlKeywordSets.ShowToolTips = true;
			tabControlKeywordSets.Size = new Size(311, 164);
			tabControlKeywordSets.TabIndex = 0;

			// panelData
			panelData.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			panelData.Controls.Add(tabControlKeywordSets);
			panelData.Location = new Point(3, 33);
			panelData.Margin = new Padding(0);
			panelData.Name = "panelData";
			panelData.Size = new Size(311, 164);
			panelData.TabIndex = 4;

			// richTextBoxSearchText
			richTextBoxSearchText.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			richTextBoxSearchText.Location = new Point(5, 6);
			richTextBoxSearchText.Multiline = false;
			richTextBoxSearchText.Name = "richTextBoxSearchText";
			richTextBoxSearchText.Size = new Size(305, 20);
			richTextBoxSearchText.TabIndex = 0;
			richTextBoxSearchText.Text = "";

			// JvTagDbView
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(richTextBoxSearchText);
			Controls.Add(panelData);
			DoubleBuffered = true;
			Name = "JvTagDbView";
			Padding = new Padding(3);
			Size = new Size(317, 200);
			panelData.ResumeLayout(false);
			ResumeLayout(false);
		}

		#endregion

		[ComVisible(false)]
		enum NextStartIndex
		{
			Selected = 1,
			Next = 2,
			Previous = 3,
			First = 4,
		}
	}
	#endregion
}
