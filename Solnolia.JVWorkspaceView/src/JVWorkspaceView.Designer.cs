namespace Solnolia.JVWorkspaceView
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	public partial class JVWorkspaceView : UserControl, IJVWorkspaceView, Solnolia.Common.Contracts.Workspace.IJVView
	{
		private void InitializeComponent()
		{
			contextMSWorkspace = new ContextMenuStrip();
			contextWorkspaceAddProject = new ToolStripMenuItem();
			contextWorkspaceImportISOFile = new ToolStripMenuItem();
			contextWorkspaceOpenFolder = new ToolStripMenuItem();
			toolStripSeparator1 = new ToolStripSeparator();
			contextWorkspaceProperties = new ToolStripMenuItem();
			toolStripSeparator33 = new ToolStripSeparator();
			findToolStripMenuItem = new ToolStripMenuItem();
			gotoObjectToolStripMenuItem = new ToolStripMenuItem();
			toolStripSeparator2 = new ToolStripSeparator();
			toolStripMenuItem101 = new ToolStripMenuItem();
			contextMSBookmark = new ContextMenuStrip();
			toggleBookmarkToolStripMenuItem = new ToolStripMenuItem();
			nextBookmarkToolStripMenuItem = new ToolStripMenuItem();
			previousBookmarkToolStripMenuItem = new ToolStripMenuItem();
			clearBookmarksToolStripMenuItem = new ToolStripMenuItem();
			toolStripSeparator52 = new ToolStripSeparator();
			showTooltipsToolStripMenuItem = new ToolStripMenuItem();
			toolStripSeparator67 = new ToolStripSeparator();
			contextWorkspaceCollapseAll = new ToolStripMenuItem();
			contextWorkspaceCollapseAllButThis = new ToolStripMenuItem();
			toolStripMenuItem106 = new ToolStripMenuItem();
			toolStripMenuItem107 = new ToolStripMenuItem();
			bookmarksToolStripMenuItem = new ToolStripMenuItem();
			toolStripMenuItem148 = new ToolStripMenuItem();
			toolStripMenuItem108 = new ToolStripMenuItem();
			toolStripMenuItem109 = new ToolStripMenuItem();
			toolStripMenuItem121 = new ToolStripMenuItem();
			toolStripMenuItem110 = new ToolStripMenuItem();
			toolStripMenuItem102 = new ToolStripMenuItem();
			toolStripMenuItem104 = new ToolStripMenuItem();
			toolStripMenuItem103 = new ToolStripMenuItem();
			toolStripMenuItem105 = new ToolStripMenuItem();
			toolStripMenuItem100 = new ToolStripMenuItem();
			contextMSProject = new ContextMenuStrip();
			contextProjectSetActiveProject = new ToolStripMenuItem();
			contextProjectDeleteProject = new ToolStripMenuItem();
			contextProjectSaveProject = new ToolStripMenuItem();
			contextProjectOpenFolder = new ToolStripMenuItem();
			toolStripSeparator3 = new ToolStripSeparator();
			contextProjectAddMask = new ToolStripMenuItem();
			contextProjectAddCommService = new ToolStripMenuItem();
			contextProjectResource = new ToolStripMenuItem();
			contextProjectAddTagDB = new ToolStripMenuItem();
			toolStripMenuItem112 = new ToolStripMenuItem();
			toolStripSeparator6 = new ToolStripSeparator();
			contextProjectBuild = new ToolStripMenuItem();
			contextProjectCleanOutput = new ToolStripMenuItem();
			toolStripSeparator5 = new ToolStripSeparator();
			contextProjectDeploy = new ToolStripMenuItem();
			toolStripSeparator7 = new ToolStripSeparator();
			contextProjectProperties = new ToolStripMenuItem();
			toolStripSeparator68 = new ToolStripSeparator();
			toolStripMenuItem125 = new ToolStripMenuItem();
			toolStripSeparator4 = new ToolStripSeparator();
			toolStripMenuItem75 = new ToolStripMenuItem();
			toolStripMenuItem48 = new ToolStripMenuItem();
			toolStripSeparator35 = new ToolStripSeparator();
			toolStripSeparator53 = new ToolStripSeparator();
			contextProjectCollapseAll = new ToolStripMenuItem();
			contextProjectCollapseAllButThis = new ToolStripMenuItem();
			contextMSVisualization = new ContextMenuStrip();
			toolStripMenuItem5 = new ToolStripMenuItem();
			toolStripMenuItem6 = new ToolStripMenuItem();
			toolStripMenuItem8 = new ToolStripMenuItem();
			toolStripMenuItem111 = new ToolStripMenuItem();
			toolStripSeparator9 = new ToolStripSeparator();
			toolStripMenuItem13 = new ToolStripMenuItem();
			toolStripSeparator39 = new ToolStripSeparator();
			toolStripMenuItem81 = new ToolStripMenuItem();
			toolStripMenuItem78 = new ToolStripMenuItem();
			toolStripSeparator12 = new ToolStripSeparator();
			toolStripSeparator69 = new ToolStripSeparator();
			toolStripMenuItem126 = new ToolStripMenuItem();
			toolStripSeparator54 = new ToolStripSeparator();
			toolStripMenuItem14 = new ToolStripMenuItem();
			toolStripMenuItem15 = new ToolStripMenuItem();
			contextMSResource = new ContextMenuStrip();
			toolStripMenuItem1 = new ToolStripMenuItem();
			toolStripSeparator15 = new ToolStripSeparator();
			toolStripMenuItem23 = new ToolStripMenuItem();
			toolStripMenuItem2 = new ToolStripMenuItem();
			toolStripMenuItem3 = new ToolStripMenuItem();
			toolStripMenuItem4 = new ToolStripMenuItem();
			toolStripMenuItem24 = new ToolStripMenuItem();
			toolStripSeparator8 = new ToolStripSeparator();
			toolStripMenuItem20 = new ToolStripMenuItem();
			toolStripSeparator14 = new ToolStripSeparator();
			toolStripMenuItem82 = new ToolStripMenuItem();
			toolStripMenuItem83 = new ToolStripMenuItem();
			toolStripSeparator41 = new ToolStripSeparator();
			toolStripSeparator70 = new ToolStripSeparator();
			toolStripMenuItem127 = new ToolStripMenuItem();
			toolStripSeparator55 = new ToolStripSeparator();
			toolStripMenuItem21 = new ToolStripMenuItem();
			toolStripMenuItem22 = new ToolStripMenuItem();
			contextMSSystemResource = new ContextMenuStrip();
			toolStripMenuItem10 = new ToolStripMenuItem();
			toolStripMenuItem12 = new ToolStripMenuItem();
			toolStripMenuItem16 = new ToolStripMenuItem();
			toolStripMenuItem17 = new ToolStripMenuItem();
			toolStripSeparator11 = new ToolStripSeparator();
			toolStripMenuItem18 = new ToolStripMenuItem();
			toolStripSeparator13 = new ToolStripSeparator();
			toolStripMenuItem84 = new ToolStripMenuItem();
			toolStripMenuItem85 = new ToolStripMenuItem();
			toolStripSeparator42 = new ToolStripSeparator();
			toolStripSeparator71 = new ToolStripSeparator();
			toolStripMenuItem128 = new ToolStripMenuItem();
			toolStripSeparator56 = new ToolStripSeparator();
			toolStripMenuItem19 = new ToolStripMenuItem();
			toolStripMenuItem25 = new ToolStripMenuItem();
			contextMSMask = new ContextMenuStrip();
			toolStripMenuItem27 = new ToolStripMenuItem();
			toolStripMenuItem9 = new ToolStripMenuItem();
			toolStripMenuItem35 = new ToolStripMenuItem();
			toolStripSeparator10 = new ToolStripSeparator();
			toolStripMenuItem29 = new ToolStripMenuItem();
			toolStripMenuItem11 = new ToolStripMenuItem();
			toolStripSeparator18 = new ToolStripSeparator();
			toolStripMenuItem33 = new ToolStripMenuItem();
			toolStripMenuItem34 = new ToolStripMenuItem();
			toolStripSeparator17 = new ToolStripSeparator();
			toolStripMenuItem141 = new ToolStripMenuItem();
			toolStripSeparator83 = new ToolStripSeparator();
			toolStripMenuItem36 = new ToolStripMenuItem();
			toolStripSeparator19 = new ToolStripSeparator();
			toolStripMenuItem86 = new ToolStripMenuItem();
			toolStripMenuItem87 = new ToolStripMenuItem();
			toolStripSeparator43 = new ToolStripSeparator();
			toolStripSeparator72 = new ToolStripSeparator();
			toolStripMenuItem129 = new ToolStripMenuItem();
			toolStripSeparator51 = new ToolStripSeparator();
			toolStripMenuItem37 = new ToolStripMenuItem();
			toolStripMenuItem38 = new ToolStripMenuItem();
			contextMSCommService = new ContextMenuStrip();
			toolStripMenuItem28 = new ToolStripMenuItem();
			toolStripSeparator20 = new ToolStripSeparator();
			toolStripMenuItem26 = new ToolStripMenuItem();
			setActiveToolStripMenuItem = new ToolStripMenuItem();
			deleteToolStripMenuItem = new ToolStripMenuItem();
			toolStripSeparator24 = new ToolStripSeparator();
			toolStripMenuItem40 = new ToolStripMenuItem();
			toolStripMenuItem41 = new ToolStripMenuItem();
			toolStripSeparator22 = new ToolStripSeparator();
			toolStripMenuItem42 = new ToolStripMenuItem();
			toolStripSeparator23 = new ToolStripSeparator();
			toolStripMenuItem43 = new ToolStripMenuItem();
			toolStripSeparator21 = new ToolStripSeparator();
			toolStripMenuItem88 = new ToolStripMenuItem();
			toolStripMenuItem89 = new ToolStripMenuItem();
			toolStripSeparator57 = new ToolStripSeparator();
			toolStripSeparator73 = new ToolStripSeparator();
			toolStripMenuItem130 = new ToolStripMenuItem();
			toolStripSeparator44 = new ToolStripSeparator();
			toolStripMenuItem30 = new ToolStripMenuItem();
			toolStripMenuItem31 = new ToolStripMenuItem();
			contextMSTagDB = new ContextMenuStrip();
			toolStripMenuItem44 = new ToolStripMenuItem();
			toolStripSeparator25 = new ToolStripSeparator();
			toolStripMenuItem45 = new ToolStripMenuItem();
			toolStripMenuItem47 = new ToolStripMenuItem();
			toolStripSeparator26 = new ToolStripSeparator();
			toolStripMenuItem49 = new ToolStripMenuItem();
			toolStripMenuItem50 = new ToolStripMenuItem();
			toolStripSeparator28 = new ToolStripSeparator();
			toolStripMenuItem51 = new ToolStripMenuItem();
			toolStripMenuItem52 = new ToolStripMenuItem();
			toolStripSeparator29 = new ToolStripSeparator();
			toolStripMenuItem90 = new ToolStripMenuItem();
			toolStripMenuItem91 = new ToolStripMenuItem();
			toolStripSeparator58 = new ToolStripSeparator();
			toolStripSeparator74 = new ToolStripSeparator();
			toolStripMenuItem131 = new ToolStripMenuItem();
			toolStripSeparator45 = new ToolStripSeparator();
			toolStripMenuItem53 = new ToolStripMenuItem();
			toolStripMenuItem54 = new ToolStripMenuItem();
			contextMSObject = new ContextMenuStrip();
			toolStripMenuItem32 = new ToolStripMenuItem();
			toolStripMenuItemEditObject = new ToolStripMenuItem();
			toolStripMenuItem46 = new ToolStripMenuItem();
			toolStripMenuItem57 = new ToolStripMenuItem();
			toolStripSeparator30 = new ToolStripSeparator();
			toolStripMenuItem55 = new ToolStripMenuItem();
			toolStripMenuItem56 = new ToolStripMenuItem();
			toolStripSeparator32 = new ToolStripSeparator();
			toolStripMenuItem137 = new ToolStripMenuItem();
			toolStripSeparator16 = new ToolStripSeparator();
			toolStripMenuItem92 = new ToolStripMenuItem();
			toolStripMenuItem93 = new ToolStripMenuItem();
			toolStripSeparator46 = new ToolStripSeparator();
			toolStripSeparator75 = new ToolStripSeparator();
			toolStripMenuItem132 = new ToolStripMenuItem();
			toolStripSeparator50 = new ToolStripSeparator();
			toolStripMenuItem60 = new ToolStripMenuItem();
			toolStripMenuItem59 = new ToolStripMenuItem();
			contextMSEvent = new ContextMenuStrip();
			addMacroToolStripMenuItem = new ToolStripMenuItem();
			toolStripMenuItem61 = new ToolStripMenuItem();
			toolStripSeparator31 = new ToolStripSeparator();
			toolStripMenuItem62 = new ToolStripMenuItem();
			toolStripMenuItem63 = new ToolStripMenuItem();
			toolStripSeparator36 = new ToolStripSeparator();
			toolStripMenuItem138 = new ToolStripMenuItem();
			toolStripSeparator80 = new ToolStripSeparator();
			toolStripMenuItem94 = new ToolStripMenuItem();
			toolStripMenuItem95 = new ToolStripMenuItem();
			toolStripSeparator59 = new ToolStripSeparator();
			toolStripSeparator76 = new ToolStripSeparator();
			toolStripMenuItem133 = new ToolStripMenuItem();
			toolStripSeparator47 = new ToolStripSeparator();
			toolStripMenuItem65 = new ToolStripMenuItem();
			toolStripMenuItem66 = new ToolStripMenuItem();
			contextMSMacro = new ContextMenuStrip();
			toolStripMenuItem64 = new ToolStripMenuItem();
			toolStripMenuItemEditMacro = new ToolStripMenuItem();
			toolStripMenuItem71 = new ToolStripMenuItem();
			toolStripSeparator34 = new ToolStripSeparator();
			toolStripMenuItem69 = new ToolStripMenuItem();
			toolStripMenuItem70 = new ToolStripMenuItem();
			toolStripSeparator37 = new ToolStripSeparator();
			toolStripMenuItem96 = new ToolStripMenuItem();
			toolStripMenuItem97 = new ToolStripMenuItem();
			toolStripSeparator60 = new ToolStripSeparator();
			toolStripMenuItem139 = new ToolStripMenuItem();
			toolStripSeparator81 = new ToolStripSeparator();
			toolStripSeparator77 = new ToolStripSeparator();
			toolStripMenuItem134 = new ToolStripMenuItem();
			toolStripSeparator48 = new ToolStripSeparator();
			toolStripMenuItem72 = new ToolStripMenuItem();
			toolStripMenuItem73 = new ToolStripMenuItem();
			contextMSAttributes = new ContextMenuStrip();
			toolStripMenuItem68 = new ToolStripMenuItem();
			toolStripMenuItemEditAttribute = new ToolStripMenuItem();
			toolStripMenuItem58 = new ToolStripMenuItem();
			toolStripMenuItem74 = new ToolStripMenuItem();
			toolStripSeparator38 = new ToolStripSeparator();
			toolStripMenuItem76 = new ToolStripMenuItem();
			toolStripMenuItem77 = new ToolStripMenuItem();
			toolStripSeparator40 = new ToolStripSeparator();
			toolStripMenuItem140 = new ToolStripMenuItem();
			toolStripSeparator82 = new ToolStripSeparator();
			toolStripMenuItem98 = new ToolStripMenuItem();
			toolStripMenuItem99 = new ToolStripMenuItem();
			toolStripSeparator61 = new ToolStripSeparator();
			toolStripSeparator78 = new ToolStripSeparator();
			toolStripMenuItem135 = new ToolStripMenuItem();
			toolStripSeparator49 = new ToolStripSeparator();
			toolStripMenuItem79 = new ToolStripMenuItem();
			toolStripMenuItem80 = new ToolStripMenuItem();
			contextMSFolder = new ContextMenuStrip();
			toolStripMenuItem113 = new ToolStripMenuItem();
			toolStripMenuItem114 = new ToolStripMenuItem();
			toolStripMenuItem116 = new ToolStripMenuItem();
			toolStripMenuItem7 = new ToolStripMenuItem();
			toolStripMenuItem117 = new ToolStripMenuItem();
			toolStripSeparator66 = new ToolStripSeparator();
			toolStripMenuItem124 = new ToolStripMenuItem();
			toolStripSeparator62 = new ToolStripSeparator();
			toolStripMenuItem118 = new ToolStripMenuItem();
			toolStripSeparator63 = new ToolStripSeparator();
			toolStripMenuItem119 = new ToolStripMenuItem();
			toolStripMenuItem120 = new ToolStripMenuItem();
			toolStripSeparator64 = new ToolStripSeparator();
			toolStripSeparator79 = new ToolStripSeparator();
			toolStripMenuItem136 = new ToolStripMenuItem();
			toolStripSeparator65 = new ToolStripSeparator();
			toolStripMenuItem122 = new ToolStripMenuItem();
			toolStripMenuItem123 = new ToolStripMenuItem();
			_toolTipNativeObject = new ToolTip();
			m_TreeView = new Controls.TreeListView.Tree.TreeViewAdv();
			treeColumnType = new Controls.TreeListView.Tree.TreeColumn();
			treeColumnName = new Controls.TreeListView.Tree.TreeColumn();
			treeColumnObjectID = new Controls.TreeListView.Tree.TreeColumn();
			treeColumnSize = new Controls.TreeListView.Tree.TreeColumn();
			treeColumnPosition = new Controls.TreeListView.Tree.TreeColumn();
			m_NodeImage = new Controls.TreeListView.Tree.NodeControls.NodeStateIcon();
			m_NodeType = new Controls.TreeListView.Tree.NodeControls.NodeTextBox();
			m_NodeName = new Controls.TreeListView.Tree.NodeControls.NodeTextBox();
			m_NodeObjectID = new Controls.TreeListView.Tree.NodeControls.NodeIntegerTextBox();
			m_NodeSize = new Controls.TreeListView.Tree.NodeControls.NodeTextBox();
			m_NodePosition = new Controls.TreeListView.Tree.NodeControls.NodeTextBox();
			contextMSOtherFile = new ContextMenuStrip();
			toolStripMenuItem67 = new ToolStripMenuItem();
			toolStripMenuItem150 = new ToolStripMenuItem();
			toolStripMenuItem115 = new ToolStripMenuItem();
			toolStripSeparator85 = new ToolStripSeparator();
			toolStripMenuItem142 = new ToolStripMenuItem();
			toolStripMenuItem143 = new ToolStripMenuItem();
			toolStripSeparator87 = new ToolStripSeparator();
			toolStripMenuItem144 = new ToolStripMenuItem();
			toolStripMenuItem145 = new ToolStripMenuItem();
			toolStripSeparator88 = new ToolStripSeparator();
			toolStripMenuItem146 = new ToolStripMenuItem();
			toolStripMenuItem147 = new ToolStripMenuItem();
			toolStripSeparator89 = new ToolStripSeparator();
			toolStripSeparator90 = new ToolStripSeparator();
			toolStripMenuItem149 = new ToolStripMenuItem();
			contextMSImageFile = new ContextMenuStrip();
			toolStripMenuItem152 = new ToolStripMenuItem();
			toolStripSeparator27 = new ToolStripSeparator();
			toolStripMenuItem153 = new ToolStripMenuItem();
			toolStripMenuItem154 = new ToolStripMenuItem();
			toolStripSeparator84 = new ToolStripSeparator();
			toolStripMenuItem155 = new ToolStripMenuItem();
			toolStripMenuItem156 = new ToolStripMenuItem();
			toolStripSeparator86 = new ToolStripSeparator();
			toolStripMenuItem157 = new ToolStripMenuItem();
			toolStripMenuItem158 = new ToolStripMenuItem();
			toolStripSeparator91 = new ToolStripSeparator();
			toolStripMenuItem159 = new ToolStripMenuItem();
			toolStripSeparator92 = new ToolStripSeparator();
			toolStripMenuItem160 = new ToolStripMenuItem();
			contextMSWorkspace.SuspendLayout();
			contextMSBookmark.SuspendLayout();
			contextMSProject.SuspendLayout();
			contextMSVisualization.SuspendLayout();
			contextMSResource.SuspendLayout();
			contextMSSystemResource.SuspendLayout();
			contextMSMask.SuspendLayout();
			contextMSCommService.SuspendLayout();
			contextMSTagDB.SuspendLayout();
			contextMSObject.SuspendLayout();
			contextMSEvent.SuspendLayout();
			contextMSMacro.SuspendLayout();
			contextMSAttributes.SuspendLayout();
			contextMSFolder.SuspendLayout();
			contextMSOtherFile.SuspendLayout();
			contextMSImageFile.SuspendLayout();
			SuspendLayout();
			// 
			// contextMSWorkspace
			// 
			contextMSWorkspace.Items.AddRange(new ToolStripItem[] { contextWorkspaceAddProject, contextWorkspaceImportISOFile, contextWorkspaceOpenFolder, toolStripSeparator1, contextWorkspaceProperties, toolStripSeparator33, findToolStripMenuItem, gotoObjectToolStripMenuItem, toolStripSeparator2, toolStripMenuItem101, toolStripSeparator52, showTooltipsToolStripMenuItem, toolStripSeparator67, contextWorkspaceCollapseAll, contextWorkspaceCollapseAllButThis });
			contextMSWorkspace.Name = "contextTreeMenuStrip";
			contextMSWorkspace.Size = new Size(203, 254);
			contextMSWorkspace.Opening += OnContextMenuOpening;
			// 
			// contextWorkspaceAddProject
			// 
			contextWorkspaceAddProject.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.AddProject;
			contextWorkspaceAddProject.Name = "contextWorkspaceAddProject";
			contextWorkspaceAddProject.Size = new Size(202, 22);
			contextWorkspaceAddProject.Tag = "AddProject";
			contextWorkspaceAddProject.Text = "&Add Project...";
			contextWorkspaceAddProject.Click += OnContextMenu_Click;
			// 
			// contextWorkspaceImportISOFile
			// 
			contextWorkspaceImportISOFile.Name = "contextWorkspaceImportISOFile";
			contextWorkspaceImportISOFile.Size = new Size(202, 22);
			contextWorkspaceImportISOFile.Tag = "ImportISOFile";
			contextWorkspaceImportISOFile.Text = "&Import ISO-File...";
			contextWorkspaceImportISOFile.Click += OnContextMenu_Click;
			// 
			// contextWorkspaceOpenFolder
			// 
			contextWorkspaceOpenFolder.Name = "contextWorkspaceOpenFolder";
			contextWorkspaceOpenFolder.Size = new Size(202, 22);
			contextWorkspaceOpenFolder.Tag = "OpenFolder";
			contextWorkspaceOpenFolder.Text = "&Open Workspace-Folder";
			contextWorkspaceOpenFolder.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator1
			// 
			toolStripSeparator1.Name = "toolStripSeparator1";
			toolStripSeparator1.Size = new Size(199, 6);
			// 
			// contextWorkspaceProperties
			// 
			contextWorkspaceProperties.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.Properties;
			contextWorkspaceProperties.Name = "contextWorkspaceProperties";
			contextWorkspaceProperties.Size = new Size(202, 22);
			contextWorkspaceProperties.Tag = "Properties";
			contextWorkspaceProperties.Text = "&Properties";
			contextWorkspaceProperties.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator33
			// 
			toolStripSeparator33.Name = "toolStripSeparator33";
			toolStripSeparator33.Size = new Size(199, 6);
			// 
			// findToolStripMenuItem
			// 
			findToolStripMenuItem.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.Find;
			findToolStripMenuItem.Name = "findToolStripMenuItem";
			findToolStripMenuItem.ShortcutKeys = Keys.F | Keys.Control;
			findToolStripMenuItem.Size = new Size(202, 22);
			findToolStripMenuItem.Tag = "Find";
			findToolStripMenuItem.Text = "&Find";
			findToolStripMenuItem.Click += OnContextMenu_Click;
			// 
			// gotoObjectToolStripMenuItem
			// 
			gotoObjectToolStripMenuItem.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.GotoObject;
			gotoObjectToolStripMenuItem.Name = "gotoObjectToolStripMenuItem";
			gotoObjectToolStripMenuItem.ShortcutKeys = Keys.G | Keys.Control;
			gotoObjectToolStripMenuItem.Size = new Size(202, 22);
			gotoObjectToolStripMenuItem.Tag = "GotoObject";
			gotoObjectToolStripMenuItem.Text = "&Goto Object";
			gotoObjectToolStripMenuItem.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator2
			// 
			toolStripSeparator2.Name = "toolStripSeparator2";
			toolStripSeparator2.Size = new Size(199, 6);
			// 
			// toolStripMenuItem101
			// 
			toolStripMenuItem101.DropDown = contextMSBookmark;
			toolStripMenuItem101.Name = "toolStripMenuItem101";
			toolStripMenuItem101.Size = new Size(202, 22);
			toolStripMenuItem101.Text = "&Bookmarks...";
			// 
			// contextMSBookmark
			// 
			contextMSBookmark.Items.AddRange(new ToolStripItem[] { toggleBookmarkToolStripMenuItem, nextBookmarkToolStripMenuItem, previousBookmarkToolStripMenuItem, clearBookmarksToolStripMenuItem });
			contextMSBookmark.Name = "contextMSBookmark";
			contextMSBookmark.OwnerItem = toolStripMenuItem159;
			contextMSBookmark.Size = new Size(242, 92);
			// 
			// toggleBookmarkToolStripMenuItem
			// 
			toggleBookmarkToolStripMenuItem.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.BookmarkToggle;
			toggleBookmarkToolStripMenuItem.ImageTransparentColor = Color.Silver;
			toggleBookmarkToolStripMenuItem.Name = "toggleBookmarkToolStripMenuItem";
			toggleBookmarkToolStripMenuItem.ShortcutKeys = Keys.F2 | Keys.Control;
			toggleBookmarkToolStripMenuItem.Size = new Size(241, 22);
			toggleBookmarkToolStripMenuItem.Tag = "BookmarkToggle";
			toggleBookmarkToolStripMenuItem.Text = "&Toggle Bookmark";
			toggleBookmarkToolStripMenuItem.Click += OnContextMenu_Click;
			// 
			// nextBookmarkToolStripMenuItem
			// 
			nextBookmarkToolStripMenuItem.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.BookmarkNext;
			nextBookmarkToolStripMenuItem.ImageTransparentColor = Color.Silver;
			nextBookmarkToolStripMenuItem.Name = "nextBookmarkToolStripMenuItem";
			nextBookmarkToolStripMenuItem.ShortcutKeys = Keys.F2 | Keys.Alt;
			nextBookmarkToolStripMenuItem.Size = new Size(241, 22);
			nextBookmarkToolStripMenuItem.Tag = "BookmarkNext";
			nextBookmarkToolStripMenuItem.Text = "&Next Bookmark";
			nextBookmarkToolStripMenuItem.Click += OnContextMenu_Click;
			// 
			// previousBookmarkToolStripMenuItem
			// 
			previousBookmarkToolStripMenuItem.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.BookmarkPrevious;
			previousBookmarkToolStripMenuItem.ImageTransparentColor = Color.Silver;
			previousBookmarkToolStripMenuItem.Name = "previousBookmarkToolStripMenuItem";
			previousBookmarkToolStripMenuItem.ShortcutKeys = Keys.F2 | Keys.Shift;
			previousBookmarkToolStripMenuItem.Size = new Size(241, 22);
			previousBookmarkToolStripMenuItem.Tag = "BookmarkPrevious";
			previousBookmarkToolStripMenuItem.Text = "&Previous Bookmark";
			previousBookmarkToolStripMenuItem.Click += OnContextMenu_Click;
			// 
			// clearBookmarksToolStripMenuItem
			// 
			clearBookmarksToolStripMenuItem.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.BookmarkClear;
			clearBookmarksToolStripMenuItem.ImageTransparentColor = Color.Silver;
			clearBookmarksToolStripMenuItem.Name = "clearBookmarksToolStripMenuItem";
			clearBookmarksToolStripMenuItem.ShortcutKeys = Keys.F2 | Keys.Shift | Keys.Control;
			clearBookmarksToolStripMenuItem.Size = new Size(241, 22);
			clearBookmarksToolStripMenuItem.Tag = "BookmarkClear";
			clearBookmarksToolStripMenuItem.Text = "&Clear Bookmarks";
			clearBookmarksToolStripMenuItem.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator52
			// 
			toolStripSeparator52.Name = "toolStripSeparator52";
			toolStripSeparator52.Size = new Size(199, 6);
			// 
			// showTooltipsToolStripMenuItem
			// 
			showTooltipsToolStripMenuItem.Checked = true;
			showTooltipsToolStripMenuItem.CheckState = CheckState.Checked;
			showTooltipsToolStripMenuItem.Name = "showTooltipsToolStripMenuItem";
			showTooltipsToolStripMenuItem.Size = new Size(202, 22);
			showTooltipsToolStripMenuItem.Tag = "EnableTooltips";
			showTooltipsToolStripMenuItem.Text = "&Enable Tooltips";
			showTooltipsToolStripMenuItem.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator67
			// 
			toolStripSeparator67.Name = "toolStripSeparator67";
			toolStripSeparator67.Size = new Size(199, 6);
			// 
			// contextWorkspaceCollapseAll
			// 
			contextWorkspaceCollapseAll.Name = "contextWorkspaceCollapseAll";
			contextWorkspaceCollapseAll.Size = new Size(202, 22);
			contextWorkspaceCollapseAll.Tag = "CollapseAll";
			contextWorkspaceCollapseAll.Text = "&Collapse all";
			contextWorkspaceCollapseAll.Click += OnContextMenu_Click;
			// 
			// contextWorkspaceCollapseAllButThis
			// 
			contextWorkspaceCollapseAllButThis.Name = "contextWorkspaceCollapseAllButThis";
			contextWorkspaceCollapseAllButThis.Size = new Size(202, 22);
			contextWorkspaceCollapseAllButThis.Tag = "CollapseAllButThis";
			contextWorkspaceCollapseAllButThis.Text = "Collapse all but &this";
			contextWorkspaceCollapseAllButThis.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem106
			// 
			toolStripMenuItem106.DropDown = contextMSBookmark;
			toolStripMenuItem106.Name = "toolStripMenuItem106";
			toolStripMenuItem106.Size = new Size(270, 22);
			toolStripMenuItem106.Text = "Bookmarks...";
			// 
			// toolStripMenuItem107
			// 
			toolStripMenuItem107.DropDown = contextMSBookmark;
			toolStripMenuItem107.Name = "toolStripMenuItem107";
			toolStripMenuItem107.Size = new Size(197, 22);
			toolStripMenuItem107.Text = "Bookmarks...";
			// 
			// bookmarksToolStripMenuItem
			// 
			bookmarksToolStripMenuItem.DropDown = contextMSBookmark;
			bookmarksToolStripMenuItem.Name = "bookmarksToolStripMenuItem";
			bookmarksToolStripMenuItem.Size = new Size(197, 22);
			bookmarksToolStripMenuItem.Text = "Bookmarks...";
			// 
			// toolStripMenuItem148
			// 
			toolStripMenuItem148.DropDown = contextMSBookmark;
			toolStripMenuItem148.Name = "toolStripMenuItem148";
			toolStripMenuItem148.Size = new Size(197, 22);
			toolStripMenuItem148.Text = "Bookmarks...";
			// 
			// toolStripMenuItem108
			// 
			toolStripMenuItem108.DropDown = contextMSBookmark;
			toolStripMenuItem108.Name = "toolStripMenuItem108";
			toolStripMenuItem108.Size = new Size(197, 22);
			toolStripMenuItem108.Text = "Bookmarks...";
			// 
			// toolStripMenuItem109
			// 
			toolStripMenuItem109.DropDown = contextMSBookmark;
			toolStripMenuItem109.Name = "toolStripMenuItem109";
			toolStripMenuItem109.Size = new Size(197, 22);
			toolStripMenuItem109.Text = "Bookmarks...";
			// 
			// toolStripMenuItem121
			// 
			toolStripMenuItem121.DropDown = contextMSBookmark;
			toolStripMenuItem121.Name = "toolStripMenuItem121";
			toolStripMenuItem121.Size = new Size(235, 22);
			toolStripMenuItem121.Text = "Bookmarks...";
			toolStripMenuItem121.DisplayStyleChanged += OnContextMenu_Click;
			// 
			// toolStripMenuItem110
			// 
			toolStripMenuItem110.DropDown = contextMSBookmark;
			toolStripMenuItem110.Name = "toolStripMenuItem110";
			toolStripMenuItem110.Size = new Size(197, 22);
			toolStripMenuItem110.Text = "Bookmarks...";
			// 
			// toolStripMenuItem102
			// 
			toolStripMenuItem102.DropDown = contextMSBookmark;
			toolStripMenuItem102.Name = "toolStripMenuItem102";
			toolStripMenuItem102.Size = new Size(235, 22);
			toolStripMenuItem102.Text = "&Bookmarks...";
			// 
			// toolStripMenuItem104
			// 
			toolStripMenuItem104.DropDown = contextMSBookmark;
			toolStripMenuItem104.Name = "toolStripMenuItem104";
			toolStripMenuItem104.Size = new Size(214, 22);
			toolStripMenuItem104.Text = "Bookmarks...";
			// 
			// toolStripMenuItem103
			// 
			toolStripMenuItem103.DropDown = contextMSBookmark;
			toolStripMenuItem103.Name = "toolStripMenuItem103";
			toolStripMenuItem103.Size = new Size(235, 22);
			toolStripMenuItem103.Text = "Bookmarks...";
			// 
			// toolStripMenuItem105
			// 
			toolStripMenuItem105.DropDown = contextMSBookmark;
			toolStripMenuItem105.Name = "toolStripMenuItem105";
			toolStripMenuItem105.Size = new Size(214, 22);
			toolStripMenuItem105.Text = "Bookmarks...";
			// 
			// toolStripMenuItem100
			// 
			toolStripMenuItem100.DropDown = contextMSBookmark;
			toolStripMenuItem100.Name = "toolStripMenuItem100";
			toolStripMenuItem100.Size = new Size(235, 22);
			toolStripMenuItem100.Text = "Bookmarks...";
			// 
			// contextMSProject
			// 
			contextMSProject.Items.AddRange(new ToolStripItem[] {
				contextProjectSetActiveProject,
				contextProjectDeleteProject,
				contextProjectSaveProject,
				contextProjectOpenFolder,
				toolStripSeparator3,
				contextProjectAddMask,
				contextProjectAddCommService,
				contextProjectResource,
				contextProjectAddTagDB,
				toolStripMenuItem112,
				toolStripSeparator6,
				contextProjectBuild,
				contextProjectCleanOutput,
				toolStripSeparator5,
				contextProjectDeploy,
				toolStripSeparator7,
				contextProjectProperties,
				toolStripSeparator68,
				toolStripMenuItem125,
				toolStripSeparator4,
				toolStripMenuItem75,
				toolStripMenuItem48,
				toolStripSeparator35,
				toolStripMenuItem102,
				toolStripSeparator53,
				contextProjectCollapseAll,
				contextProjectCollapseAllButThis
			});
			contextMSProject.Name = "contextTreeMenuStrip";
			contextMSProject.Size = new Size(236, 470);
			contextMSProject.Opening += OnContextMenuOpening;

			// 
			// contextProjectSetActiveProject
			// 
			contextProjectSetActiveProject.Name = "contextProjectSetActiveProject";
			contextProjectSetActiveProject.Size = new Size(235, 22);
			contextProjectSetActiveProject.Tag = "SetActiveProject";
			contextProjectSetActiveProject.Text = "Set as Active Project";
			contextProjectSetActiveProject.Click += OnContextMenu_Click;
			// 
			// contextProjectDeleteProject
			// 
			contextProjectDeleteProject.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.DeleteProject;
			contextProjectDeleteProject.ImageTransparentColor = Color.Silver;
			contextProjectDeleteProject.Name = "contextProjectDeleteProject";
			contextProjectDeleteProject.ShortcutKeys = Keys.Delete;
			contextProjectDeleteProject.Size = new Size(235, 22);
			contextProjectDeleteProject.Tag = "Delete";
			contextProjectDeleteProject.Text = "Delete Project";
			contextProjectDeleteProject.Click += OnContextMenu_Click;
			// 
			// contextProjectSaveProject
			// 
			contextProjectSaveProject.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.SaveProject;
			contextProjectSaveProject.Name = "contextProjectSaveProject";
			contextProjectSaveProject.ShortcutKeys = Keys.S | Keys.Control;
			contextProjectSaveProject.Size = new Size(235, 22);
			contextProjectSaveProject.Tag = "Save";
			contextProjectSaveProject.Text = "&Save Project";
			contextProjectSaveProject.Click += OnContextMenu_Click;
			// 
			// contextProjectOpenFolder
			// 
			contextProjectOpenFolder.Name = "contextProjectOpenFolder";
			contextProjectOpenFolder.ShortcutKeys = Keys.O | Keys.Control;
			contextProjectOpenFolder.Size = new Size(235, 22);
			contextProjectOpenFolder.Tag = "OpenFolder";
			contextProjectOpenFolder.Text = "&Open Project-Folder";
			contextProjectOpenFolder.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator3
			// 
			toolStripSeparator3.Name = "toolStripSeparator3";
			toolStripSeparator3.Size = new Size(232, 6);
			// 
			// contextProjectAddMask
			// 
			contextProjectAddMask.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.AddNewMask;
			contextProjectAddMask.Name = "contextProjectAddMask";
			contextProjectAddMask.Size = new Size(235, 22);
			contextProjectAddMask.Tag = "AddMask";
			contextProjectAddMask.Text = "Add Mask...";
			contextProjectAddMask.Click += OnContextMenu_Click;
			// 
			// contextProjectAddCommService
			// 
			contextProjectAddCommService.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.AddNewCommService;
			contextProjectAddCommService.Name = "contextProjectAddCommService";
			contextProjectAddCommService.Size = new Size(235, 22);
			contextProjectAddCommService.Tag = "AddCommService";
			contextProjectAddCommService.Text = "Add Communication Service...";
			contextProjectAddCommService.Click += OnContextMenu_Click;
			// 
			// contextProjectResource
			// 
			contextProjectResource.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.AddNewResource;
			contextProjectResource.Name = "contextProjectResource";
			contextProjectResource.Size = new Size(235, 22);
			contextProjectResource.Tag = "AddResource";
			contextProjectResource.Text = "Add Resource...";
			contextProjectResource.Click += OnContextMenu_Click;
			// 
			// contextProjectAddTagDB
			// 
			contextProjectAddTagDB.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.AddTagDBFile;
			contextProjectAddTagDB.Name = "contextProjectAddTagDB";
			contextProjectAddTagDB.Size = new Size(235, 22);
			contextProjectAddTagDB.Tag = "AddTagDB";
			contextProjectAddTagDB.Text = "Add TagDB-File...";
			contextProjectAddTagDB.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem112
			// 
			toolStripMenuItem112.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.AddNewFolder;
			toolStripMenuItem112.Name = "toolStripMenuItem112";
			toolStripMenuItem112.Size = new Size(235, 22);
			toolStripMenuItem112.Tag = "AddFolder";
			toolStripMenuItem112.Text = "Add Folder...";
			toolStripMenuItem112.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator6
			// 
			toolStripSeparator6.Name = "toolStripSeparator6";
			toolStripSeparator6.Size = new Size(232, 6);
			// 
			// contextProjectBuild
			// 
			contextProjectBuild.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.BuildProject;
			contextProjectBuild.Name = "contextProjectBuild";
			contextProjectBuild.ShortcutKeys = Keys.F7;
			contextProjectBuild.Size = new Size(235, 22);
			contextProjectBuild.Tag = "Build";
			contextProjectBuild.Text = "Build project";
			contextProjectBuild.Click += OnContextMenu_Click;
			// 
			// contextProjectCleanOutput
			// 
			contextProjectCleanOutput.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.Brush;
			contextProjectCleanOutput.ImageTransparentColor = Color.Silver;
			contextProjectCleanOutput.Name = "contextProjectCleanOutput";
			contextProjectCleanOutput.Size = new Size(235, 22);
			contextProjectCleanOutput.Tag = "CleanOutput";
			contextProjectCleanOutput.Text = "&Clean Output";
			contextProjectCleanOutput.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator5
			// 
			toolStripSeparator5.Name = "toolStripSeparator5";
			toolStripSeparator5.Size = new Size(232, 6);
			// 
			// contextProjectDeploy
			// 
			contextProjectDeploy.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.DeployProject;
			contextProjectDeploy.Name = "contextProjectDeploy";
			contextProjectDeploy.ShortcutKeys = Keys.F5 | Keys.Control;
			contextProjectDeploy.Size = new Size(235, 22);
			contextProjectDeploy.Tag = "Deploy";
			contextProjectDeploy.Text = "&Deploy project";
			contextProjectDeploy.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator7
			// 
			toolStripSeparator7.Name = "toolStripSeparator7";
			toolStripSeparator7.Size = new Size(232, 6);
			// 
			// contextProjectProperties
			// 
			contextProjectProperties.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.Properties;
			contextProjectProperties.Name = "contextProjectProperties";
			contextProjectProperties.Size = new Size(235, 22);
			contextProjectProperties.Tag = "Properties";
			contextProjectProperties.Text = "&Properties";
			contextProjectProperties.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator68
			// 
			toolStripSeparator68.Name = "toolStripSeparator68";
			toolStripSeparator68.Size = new Size(232, 6);
			toolStripSeparator68.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem125
			// 
			toolStripMenuItem125.Checked = true;
			toolStripMenuItem125.CheckState = CheckState.Checked;
			toolStripMenuItem125.Name = "toolStripMenuItem125";
			toolStripMenuItem125.Size = new Size(235, 22);
			toolStripMenuItem125.Tag = "EnableTooltips";
			toolStripMenuItem125.Text = "&Enable Tooltips";
			toolStripMenuItem125.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator4
			// 
			toolStripSeparator4.Name = "toolStripSeparator4";
			toolStripSeparator4.Size = new Size(232, 6);
			// 
			// toolStripMenuItem75
			// 
			toolStripMenuItem75.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.Find;
			toolStripMenuItem75.Name = "toolStripMenuItem75";
			toolStripMenuItem75.ShortcutKeys = Keys.F | Keys.Control;
			toolStripMenuItem75.Size = new Size(235, 22);
			toolStripMenuItem75.Tag = "Find";
			toolStripMenuItem75.Text = "&Find";
			toolStripMenuItem75.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem48
			// 
			toolStripMenuItem48.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.GotoObject;
			toolStripMenuItem48.Name = "toolStripMenuItem48";
			toolStripMenuItem48.ShortcutKeys = Keys.G | Keys.Control;
			toolStripMenuItem48.Size = new Size(235, 22);
			toolStripMenuItem48.Tag = "GotoObject";
			toolStripMenuItem48.Text = "&Goto Object";
			toolStripMenuItem48.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator35
			// 
			toolStripSeparator35.Name = "toolStripSeparator35";
			toolStripSeparator35.Size = new Size(232, 6);
			// 
			// toolStripSeparator53
			// 
			toolStripSeparator53.Name = "toolStripSeparator53";
			toolStripSeparator53.Size = new Size(232, 6);
			// 
			// contextProjectCollapseAll
			// 
			contextProjectCollapseAll.Name = "contextProjectCollapseAll";
			contextProjectCollapseAll.Size = new Size(235, 22);
			contextProjectCollapseAll.Tag = "CollapseAll";
			contextProjectCollapseAll.Text = "&Collapse all";
			contextProjectCollapseAll.Click += OnContextMenu_Click;
			// 
			// contextProjectCollapseAllButThis
			// 
			contextProjectCollapseAllButThis.Name = "contextProjectCollapseAllButThis";
			contextProjectCollapseAllButThis.Size = new Size(235, 22);
			contextProjectCollapseAllButThis.Tag = "CollapseAllButThis";
			contextProjectCollapseAllButThis.Text = "Collapse all &but this";
			contextProjectCollapseAllButThis.Click += OnContextMenu_Click;
			// 
			// contextMSVisualization
			// 
			contextMSVisualization.Items.AddRange(new ToolStripItem[] { toolStripMenuItem5, toolStripMenuItem6, toolStripMenuItem8, toolStripMenuItem111, toolStripSeparator9, toolStripMenuItem13, toolStripSeparator39, toolStripMenuItem81, toolStripMenuItem78, toolStripSeparator12, toolStripMenuItem103, toolStripSeparator69, toolStripMenuItem126, toolStripSeparator54, toolStripMenuItem14, toolStripMenuItem15 });
			contextMSVisualization.Name = "contextTreeMenuStrip";
			contextMSVisualization.Size = new Size(236, 276);
			contextMSVisualization.Opening += OnContextMenuOpening;
			// 
			// toolStripMenuItem5
			// 
			toolStripMenuItem5.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.AddNewMask;
			toolStripMenuItem5.Name = "toolStripMenuItem5";
			toolStripMenuItem5.Size = new Size(235, 22);
			toolStripMenuItem5.Tag = "AddMask";
			toolStripMenuItem5.Text = "Add Mask...";
			toolStripMenuItem5.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem6
			// 
			toolStripMenuItem6.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.AddNewCommService;
			toolStripMenuItem6.Name = "toolStripMenuItem6";
			toolStripMenuItem6.Size = new Size(235, 22);
			toolStripMenuItem6.Tag = "AddCommService";
			toolStripMenuItem6.Text = "Add Communication Service...";
			toolStripMenuItem6.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem8
			// 
			toolStripMenuItem8.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.AddTagDBFile;
			toolStripMenuItem8.Name = "toolStripMenuItem8";
			toolStripMenuItem8.Size = new Size(235, 22);
			toolStripMenuItem8.Tag = "Project.AddTagDB";
			toolStripMenuItem8.Text = "Add TagDB-File (*.jde)...";
			toolStripMenuItem8.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem111
			// 
			toolStripMenuItem111.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.AddNewFolder;
			toolStripMenuItem111.Name = "toolStripMenuItem111";
			toolStripMenuItem111.Size = new Size(235, 22);
			toolStripMenuItem111.Tag = "AddFolder";
			toolStripMenuItem111.Text = "Add Folder...";
			toolStripMenuItem111.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator9
			// 
			toolStripSeparator9.Name = "toolStripSeparator9";
			toolStripSeparator9.Size = new Size(232, 6);
			// 
			// toolStripMenuItem13
			// 
			toolStripMenuItem13.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.Properties;
			toolStripMenuItem13.Name = "toolStripMenuItem13";
			toolStripMenuItem13.Size = new Size(235, 22);
			toolStripMenuItem13.Tag = "Properties";
			toolStripMenuItem13.Text = "Properties";
			toolStripMenuItem13.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator39
			// 
			toolStripSeparator39.Name = "toolStripSeparator39";
			toolStripSeparator39.Size = new Size(232, 6);
			// 
			// toolStripMenuItem81
			// 
			toolStripMenuItem81.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.Find;
			toolStripMenuItem81.Name = "toolStripMenuItem81";
			toolStripMenuItem81.ShortcutKeys = Keys.F | Keys.Control;
			toolStripMenuItem81.Size = new Size(235, 22);
			toolStripMenuItem81.Tag = "Find";
			toolStripMenuItem81.Text = "Find";
			toolStripMenuItem81.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem78
			// 
			toolStripMenuItem78.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.GotoObject;
			toolStripMenuItem78.Name = "toolStripMenuItem78";
			toolStripMenuItem78.ShortcutKeys = Keys.G | Keys.Control;
			toolStripMenuItem78.Size = new Size(235, 22);
			toolStripMenuItem78.Tag = "GotoObject";
			toolStripMenuItem78.Text = "Goto Object";
			toolStripMenuItem78.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator12
			// 
			toolStripSeparator12.Name = "toolStripSeparator12";
			toolStripSeparator12.Size = new Size(232, 6);
			// 
			// toolStripSeparator69
			// 
			toolStripSeparator69.Name = "toolStripSeparator69";
			toolStripSeparator69.Size = new Size(232, 6);
			toolStripSeparator69.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem126
			// 
			toolStripMenuItem126.Checked = true;
			toolStripMenuItem126.CheckState = CheckState.Checked;
			toolStripMenuItem126.Name = "toolStripMenuItem126";
			toolStripMenuItem126.Size = new Size(235, 22);
			toolStripMenuItem126.Tag = "EnableTooltips";
			toolStripMenuItem126.Text = "Enable Tooltips";
			toolStripMenuItem126.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator54
			// 
			toolStripSeparator54.Name = "toolStripSeparator54";
			toolStripSeparator54.Size = new Size(232, 6);
			// 
			// toolStripMenuItem14
			// 
			toolStripMenuItem14.Name = "toolStripMenuItem14";
			toolStripMenuItem14.Size = new Size(235, 22);
			toolStripMenuItem14.Tag = "CollapseAll";
			toolStripMenuItem14.Text = "Collapse all";
			toolStripMenuItem14.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem15
			// 
			toolStripMenuItem15.Name = "toolStripMenuItem15";
			toolStripMenuItem15.Size = new Size(235, 22);
			toolStripMenuItem15.Tag = "CollapseAllButThis";
			toolStripMenuItem15.Text = "Collapse all but this";
			toolStripMenuItem15.Click += OnContextMenu_Click;
			// 
			// contextMSResource
			// 
			contextMSResource.Items.AddRange(new ToolStripItem[] { toolStripMenuItem1, toolStripSeparator15, toolStripMenuItem23, toolStripMenuItem2, toolStripMenuItem3, toolStripMenuItem4, toolStripMenuItem24, toolStripSeparator8, toolStripMenuItem20, toolStripSeparator14, toolStripMenuItem82, toolStripMenuItem83, toolStripSeparator41, toolStripMenuItem104, toolStripSeparator70, toolStripMenuItem127, toolStripSeparator55, toolStripMenuItem21, toolStripMenuItem22 });
			contextMSResource.Name = "contextTreeMenuStrip";
			contextMSResource.Size = new Size(215, 326);
			contextMSResource.Opening += OnContextMenuOpening;
			// 
			// toolStripMenuItem1
			// 
			toolStripMenuItem1.Name = "toolStripMenuItem1";
			toolStripMenuItem1.Size = new Size(214, 22);
			toolStripMenuItem1.Tag = "SetActiveResource";
			toolStripMenuItem1.Text = "Set as Active Resource";
			toolStripMenuItem1.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator15
			// 
			toolStripSeparator15.Name = "toolStripSeparator15";
			toolStripSeparator15.Size = new Size(211, 6);
			// 
			// toolStripMenuItem23
			// 
			toolStripMenuItem23.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.OpenResource;
			toolStripMenuItem23.ImageTransparentColor = Color.Silver;
			toolStripMenuItem23.Name = "toolStripMenuItem23";
			toolStripMenuItem23.ShortcutKeys = Keys.O | Keys.Control;
			toolStripMenuItem23.Size = new Size(214, 22);
			toolStripMenuItem23.Tag = "Open";
			toolStripMenuItem23.Text = "Open";
			toolStripMenuItem23.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem2
			// 
			toolStripMenuItem2.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.Delete;
			toolStripMenuItem2.Name = "toolStripMenuItem2";
			toolStripMenuItem2.ShortcutKeys = Keys.Delete;
			toolStripMenuItem2.Size = new Size(214, 22);
			toolStripMenuItem2.Tag = "Delete";
			toolStripMenuItem2.Text = "Delete";
			toolStripMenuItem2.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem3
			// 
			toolStripMenuItem3.Name = "toolStripMenuItem3";
			toolStripMenuItem3.Size = new Size(214, 22);
			toolStripMenuItem3.Tag = "SelectDeployLanguages";
			toolStripMenuItem3.Text = "Select Deploy Languages";
			toolStripMenuItem3.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem4
			// 
			toolStripMenuItem4.Name = "toolStripMenuItem4";
			toolStripMenuItem4.Size = new Size(214, 22);
			toolStripMenuItem4.Tag = "ExportResourceToCSV";
			toolStripMenuItem4.Text = "Export Resource to CSV";
			toolStripMenuItem4.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem24
			// 
			toolStripMenuItem24.Name = "toolStripMenuItem24";
			toolStripMenuItem24.Size = new Size(214, 22);
			toolStripMenuItem24.Tag = "ImportResourceFromCSV";
			toolStripMenuItem24.Text = "Import Resource from CSV";
			toolStripMenuItem24.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator8
			// 
			toolStripSeparator8.Name = "toolStripSeparator8";
			toolStripSeparator8.Size = new Size(211, 6);
			// 
			// toolStripMenuItem20
			// 
			toolStripMenuItem20.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.Properties;
			toolStripMenuItem20.Name = "toolStripMenuItem20";
			toolStripMenuItem20.Size = new Size(214, 22);
			toolStripMenuItem20.Tag = "Properties";
			toolStripMenuItem20.Text = "Properties";
			toolStripMenuItem20.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator14
			// 
			toolStripSeparator14.Name = "toolStripSeparator14";
			toolStripSeparator14.Size = new Size(211, 6);
			// 
			// toolStripMenuItem82
			// 
			toolStripMenuItem82.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.Find;
			toolStripMenuItem82.Name = "toolStripMenuItem82";
			toolStripMenuItem82.ShortcutKeys = Keys.F | Keys.Control;
			toolStripMenuItem82.Size = new Size(214, 22);
			toolStripMenuItem82.Tag = "Find";
			toolStripMenuItem82.Text = "Find";
			toolStripMenuItem82.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem83
			// 
			toolStripMenuItem83.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.GotoObject;
			toolStripMenuItem83.Name = "toolStripMenuItem83";
			toolStripMenuItem83.ShortcutKeys = Keys.G | Keys.Control;
			toolStripMenuItem83.Size = new Size(214, 22);
			toolStripMenuItem83.Tag = "GotoObject";
			toolStripMenuItem83.Text = "Goto Object";
			toolStripMenuItem83.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator41
			// 
			toolStripSeparator41.Name = "toolStripSeparator41";
			toolStripSeparator41.Size = new Size(211, 6);
			// 
			// toolStripSeparator70
			// 
			toolStripSeparator70.Name = "toolStripSeparator70";
			toolStripSeparator70.Size = new Size(211, 6);
			toolStripSeparator70.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem127
			// 
			toolStripMenuItem127.Checked = true;
			toolStripMenuItem127.CheckState = CheckState.Checked;
			toolStripMenuItem127.Name = "toolStripMenuItem127";
			toolStripMenuItem127.Size = new Size(214, 22);
			toolStripMenuItem127.Tag = "EnableTooltips";
			toolStripMenuItem127.Text = "Enable Tooltips";
			toolStripMenuItem127.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator55
			// 
			toolStripSeparator55.Name = "toolStripSeparator55";
			toolStripSeparator55.Size = new Size(211, 6);
			// 
			// toolStripMenuItem21
			// 
			toolStripMenuItem21.Name = "toolStripMenuItem21";
			toolStripMenuItem21.Size = new Size(214, 22);
			toolStripMenuItem21.Tag = "CollapseAll";
			toolStripMenuItem21.Text = "Collapse all";
			toolStripMenuItem21.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem22
			// 
			toolStripMenuItem22.Name = "toolStripMenuItem22";
			toolStripMenuItem22.Size = new Size(214, 22);
			toolStripMenuItem22.Tag = "CollapseAllButThis";
			toolStripMenuItem22.Text = "Collapse all but this";
			toolStripMenuItem22.Click += OnContextMenu_Click;
			// 
			// contextMSSystemResource
			// 
			contextMSSystemResource.Items.AddRange(new ToolStripItem[] { toolStripMenuItem10, toolStripMenuItem12, toolStripMenuItem16, toolStripMenuItem17, toolStripSeparator11, toolStripMenuItem18, toolStripSeparator13, toolStripMenuItem84, toolStripMenuItem85, toolStripSeparator42, toolStripMenuItem105, toolStripSeparator71, toolStripMenuItem128, toolStripSeparator56, toolStripMenuItem19, toolStripMenuItem25 });
			contextMSSystemResource.Name = "contextTreeMenuStrip";
			contextMSSystemResource.Size = new Size(215, 276);
			contextMSSystemResource.Opening += OnContextMenuOpening;
			// 
			// toolStripMenuItem10
			// 
			toolStripMenuItem10.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.OpenSystemResource;
			toolStripMenuItem10.Name = "toolStripMenuItem10";
			toolStripMenuItem10.ShortcutKeys = Keys.O | Keys.Control;
			toolStripMenuItem10.Size = new Size(214, 22);
			toolStripMenuItem10.Tag = "Open";
			toolStripMenuItem10.Text = "Open";
			toolStripMenuItem10.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem12
			// 
			toolStripMenuItem12.Name = "toolStripMenuItem12";
			toolStripMenuItem12.Size = new Size(214, 22);
			toolStripMenuItem12.Tag = "SelectDeployLanguages";
			toolStripMenuItem12.Text = "Select Deploy Languages";
			toolStripMenuItem12.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem16
			// 
			toolStripMenuItem16.Name = "toolStripMenuItem16";
			toolStripMenuItem16.Size = new Size(214, 22);
			toolStripMenuItem16.Tag = "ExportResourceToCSV";
			toolStripMenuItem16.Text = "Export Resource to CSV";
			toolStripMenuItem16.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem17
			// 
			toolStripMenuItem17.Name = "toolStripMenuItem17";
			toolStripMenuItem17.Size = new Size(214, 22);
			toolStripMenuItem17.Tag = "ImportResourceFromCSV";
			toolStripMenuItem17.Text = "Import Resource from CSV";
			toolStripMenuItem17.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator11
			// 
			toolStripSeparator11.Name = "toolStripSeparator11";
			toolStripSeparator11.Size = new Size(211, 6);
			// 
			// toolStripMenuItem18
			// 
			toolStripMenuItem18.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.Properties;
			toolStripMenuItem18.Name = "toolStripMenuItem18";
			toolStripMenuItem18.Size = new Size(214, 22);
			toolStripMenuItem18.Tag = "Properties";
			toolStripMenuItem18.Text = "Properties";
			toolStripMenuItem18.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator13
			// 
			toolStripSeparator13.Name = "toolStripSeparator13";
			toolStripSeparator13.Size = new Size(211, 6);
			// 
			// toolStripMenuItem84
			// 
			toolStripMenuItem84.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.Find;
			toolStripMenuItem84.Name = "toolStripMenuItem84";
			toolStripMenuItem84.ShortcutKeys = Keys.F | Keys.Control;
			toolStripMenuItem84.Size = new Size(214, 22);
			toolStripMenuItem84.Tag = "Find";
			toolStripMenuItem84.Text = "Find";
			toolStripMenuItem84.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem85
			// 
			toolStripMenuItem85.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.GotoObject;
			toolStripMenuItem85.Name = "toolStripMenuItem85";
			toolStripMenuItem85.ShortcutKeys = Keys.G | Keys.Control;
			toolStripMenuItem85.Size = new Size(214, 22);
			toolStripMenuItem85.Tag = "GotoObject";
			toolStripMenuItem85.Text = "Goto Object";
			toolStripMenuItem85.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator42
			// 
			toolStripSeparator42.Name = "toolStripSeparator42";
			toolStripSeparator42.Size = new Size(211, 6);
			// 
			// toolStripSeparator71
			// 
			toolStripSeparator71.Name = "toolStripSeparator71";
			toolStripSeparator71.Size = new Size(211, 6);
			toolStripSeparator71.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem128
			// 
			toolStripMenuItem128.Checked = true;
			toolStripMenuItem128.CheckState = CheckState.Checked;
			toolStripMenuItem128.Name = "toolStripMenuItem128";
			toolStripMenuItem128.Size = new Size(214, 22);
			toolStripMenuItem128.Tag = "EnableTooltips";
			toolStripMenuItem128.Text = "Enable Tooltips";
			toolStripMenuItem128.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator56
			// 
			toolStripSeparator56.Name = "toolStripSeparator56";
			toolStripSeparator56.Size = new Size(211, 6);
			// 
			// toolStripMenuItem19
			// 
			toolStripMenuItem19.Name = "toolStripMenuItem19";
			toolStripMenuItem19.Size = new Size(214, 22);
			toolStripMenuItem19.Tag = "CollapseAll";
			toolStripMenuItem19.Text = "Collapse all";
			toolStripMenuItem19.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem25
			// 
			toolStripMenuItem25.Name = "toolStripMenuItem25";
			toolStripMenuItem25.Size = new Size(214, 22);
			toolStripMenuItem25.Tag = "CollapseAllButThis";
			toolStripMenuItem25.Text = "Collapse all but this";
			toolStripMenuItem25.Click += OnContextMenu_Click;
			// 
			// contextMSMask
			// 
			contextMSMask.Items.AddRange(new ToolStripItem[] { toolStripMenuItem27, toolStripMenuItem9, toolStripMenuItem35, toolStripSeparator10, toolStripMenuItem29, toolStripMenuItem11, toolStripSeparator18, toolStripMenuItem33, toolStripMenuItem34, toolStripSeparator17, toolStripMenuItem141, toolStripSeparator83, toolStripMenuItem36, toolStripSeparator19, toolStripMenuItem86, toolStripMenuItem87, toolStripSeparator43, toolStripMenuItem100, toolStripSeparator72, toolStripMenuItem129, toolStripSeparator51, toolStripMenuItem37, toolStripMenuItem38 });
			contextMSMask.Name = "contextTreeMenuStrip";
			contextMSMask.Size = new Size(236, 382);
			contextMSMask.Opening += OnContextMenuOpening;
			// 
			// toolStripMenuItem27
			// 
			toolStripMenuItem27.Name = "toolStripMenuItem27";
			toolStripMenuItem27.ShortcutKeys = Keys.O | Keys.Control;
			toolStripMenuItem27.Size = new Size(235, 22);
			toolStripMenuItem27.Tag = "Open";
			toolStripMenuItem27.Text = "Open";
			toolStripMenuItem27.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem9
			// 
			toolStripMenuItem9.Name = "toolStripMenuItem9";
			toolStripMenuItem9.Size = new Size(235, 22);
			toolStripMenuItem9.Tag = "SetActiveMask";
			toolStripMenuItem9.Text = "Set as Active Mask";
			toolStripMenuItem9.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem35
			// 
			toolStripMenuItem35.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.Delete;
			toolStripMenuItem35.Name = "toolStripMenuItem35";
			toolStripMenuItem35.ShortcutKeys = Keys.Delete;
			toolStripMenuItem35.Size = new Size(235, 22);
			toolStripMenuItem35.Tag = "Delete";
			toolStripMenuItem35.Text = "Delete Mask";
			toolStripMenuItem35.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator10
			// 
			toolStripSeparator10.Name = "toolStripSeparator10";
			toolStripSeparator10.Size = new Size(232, 6);
			// 
			// toolStripMenuItem29
			// 
			toolStripMenuItem29.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.AddNewCommService;
			toolStripMenuItem29.Name = "toolStripMenuItem29";
			toolStripMenuItem29.Size = new Size(235, 22);
			toolStripMenuItem29.Tag = "AddCommService";
			toolStripMenuItem29.Text = "Add Communication Service...";
			toolStripMenuItem29.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem11
			// 
			toolStripMenuItem11.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.AddEvent;
			toolStripMenuItem11.Name = "toolStripMenuItem11";
			toolStripMenuItem11.Size = new Size(235, 22);
			toolStripMenuItem11.Tag = "AddEvent";
			toolStripMenuItem11.Text = "Add Event";
			toolStripMenuItem11.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator18
			// 
			toolStripSeparator18.Name = "toolStripSeparator18";
			toolStripSeparator18.Size = new Size(232, 6);
			// 
			// toolStripMenuItem33
			// 
			toolStripMenuItem33.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.BuildProject;
			toolStripMenuItem33.Name = "toolStripMenuItem33";
			toolStripMenuItem33.ShortcutKeys = Keys.F7;
			toolStripMenuItem33.Size = new Size(235, 22);
			toolStripMenuItem33.Tag = "Build";
			toolStripMenuItem33.Text = "Build project";
			toolStripMenuItem33.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem34
			// 
			toolStripMenuItem34.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.Brush;
			toolStripMenuItem34.ImageTransparentColor = Color.Silver;
			toolStripMenuItem34.Name = "toolStripMenuItem34";
			toolStripMenuItem34.Size = new Size(235, 22);
			toolStripMenuItem34.Tag = "CleanOutput";
			toolStripMenuItem34.Text = "Clean Output";
			toolStripMenuItem34.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator17
			// 
			toolStripSeparator17.Name = "toolStripSeparator17";
			toolStripSeparator17.Size = new Size(232, 6);
			// 
			// toolStripMenuItem141
			// 
			toolStripMenuItem141.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.DeployProject;
			toolStripMenuItem141.Name = "toolStripMenuItem141";
			toolStripMenuItem141.ShortcutKeys = Keys.F5 | Keys.Control;
			toolStripMenuItem141.Size = new Size(235, 22);
			toolStripMenuItem141.Tag = "Deploy";
			toolStripMenuItem141.Text = "Deploy project";
			toolStripMenuItem141.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator83
			// 
			toolStripSeparator83.Name = "toolStripSeparator83";
			toolStripSeparator83.Size = new Size(232, 6);
			// 
			// toolStripMenuItem36
			// 
			toolStripMenuItem36.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.Properties;
			toolStripMenuItem36.Name = "toolStripMenuItem36";
			toolStripMenuItem36.Size = new Size(235, 22);
			toolStripMenuItem36.Tag = "Properties";
			toolStripMenuItem36.Text = "Properties";
			toolStripMenuItem36.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator19
			// 
			toolStripSeparator19.Name = "toolStripSeparator19";
			toolStripSeparator19.Size = new Size(232, 6);
			// 
			// toolStripMenuItem86
			// 
			toolStripMenuItem86.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.Find;
			toolStripMenuItem86.Name = "toolStripMenuItem86";
			toolStripMenuItem86.ShortcutKeys = Keys.F | Keys.Control;
			toolStripMenuItem86.Size = new Size(235, 22);
			toolStripMenuItem86.Tag = "Find";
			toolStripMenuItem86.Text = "Find";
			toolStripMenuItem86.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem87
			// 
			toolStripMenuItem87.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.GotoObject;
			toolStripMenuItem87.Name = "toolStripMenuItem87";
			toolStripMenuItem87.ShortcutKeys = Keys.G | Keys.Control;
			toolStripMenuItem87.Size = new Size(235, 22);
			toolStripMenuItem87.Tag = "GotoObject";
			toolStripMenuItem87.Text = "Goto Object";
			toolStripMenuItem87.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator43
			// 
			toolStripSeparator43.Name = "toolStripSeparator43";
			toolStripSeparator43.Size = new Size(232, 6);
			// 
			// toolStripSeparator72
			// 
			toolStripSeparator72.Name = "toolStripSeparator72";
			toolStripSeparator72.Size = new Size(232, 6);
			toolStripSeparator72.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem129
			// 
			toolStripMenuItem129.Checked = true;
			toolStripMenuItem129.CheckState = CheckState.Checked;
			toolStripMenuItem129.Name = "toolStripMenuItem129";
			toolStripMenuItem129.Size = new Size(235, 22);
			toolStripMenuItem129.Tag = "EnableTooltips";
			toolStripMenuItem129.Text = "Enable Tooltips";
			toolStripMenuItem129.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator51
			// 
			toolStripSeparator51.Name = "toolStripSeparator51";
			toolStripSeparator51.Size = new Size(232, 6);
			// 
			// toolStripMenuItem37
			// 
			toolStripMenuItem37.Name = "toolStripMenuItem37";
			toolStripMenuItem37.Size = new Size(235, 22);
			toolStripMenuItem37.Tag = "CollapseAll";
			toolStripMenuItem37.Text = "Collapse all";
			toolStripMenuItem37.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem38
			// 
			toolStripMenuItem38.Name = "toolStripMenuItem38";
			toolStripMenuItem38.Size = new Size(235, 22);
			toolStripMenuItem38.Tag = "CollapseAllButThis";
			toolStripMenuItem38.Text = "Collapse all but this";
			toolStripMenuItem38.Click += OnContextMenu_Click;
			// 
			// contextMSCommService
			// 
			contextMSCommService.Items.AddRange(new ToolStripItem[] { toolStripMenuItem28, toolStripSeparator20, toolStripMenuItem26, setActiveToolStripMenuItem, deleteToolStripMenuItem, toolStripSeparator24, toolStripMenuItem40, toolStripMenuItem41, toolStripSeparator22, toolStripMenuItem42, toolStripSeparator23, toolStripMenuItem43, toolStripSeparator21, toolStripMenuItem88, toolStripMenuItem89, toolStripSeparator57, toolStripMenuItem106, toolStripSeparator73, toolStripMenuItem130, toolStripSeparator44, toolStripMenuItem30, toolStripMenuItem31 });
			contextMSCommService.Name = "contextMSCommService";
			contextMSCommService.Size = new Size(271, 360);
			contextMSCommService.Tag = "";
			// 
			// toolStripMenuItem28
			// 
			toolStripMenuItem28.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.SaveProject;
			toolStripMenuItem28.Name = "toolStripMenuItem28";
			toolStripMenuItem28.Size = new Size(270, 22);
			toolStripMenuItem28.Tag = "Save";
			toolStripMenuItem28.Text = "Save Project";
			toolStripMenuItem28.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator20
			// 
			toolStripSeparator20.Name = "toolStripSeparator20";
			toolStripSeparator20.Size = new Size(267, 6);
			// 
			// toolStripMenuItem26
			// 
			toolStripMenuItem26.Name = "toolStripMenuItem26";
			toolStripMenuItem26.ShortcutKeys = Keys.O | Keys.Control;
			toolStripMenuItem26.Size = new Size(270, 22);
			toolStripMenuItem26.Tag = "Open";
			toolStripMenuItem26.Text = "Open";
			toolStripMenuItem26.Click += OnContextMenu_Click;
			// 
			// setActiveToolStripMenuItem
			// 
			setActiveToolStripMenuItem.Name = "setActiveToolStripMenuItem";
			setActiveToolStripMenuItem.Size = new Size(270, 22);
			setActiveToolStripMenuItem.Tag = "SetActiveCommService";
			setActiveToolStripMenuItem.Text = "Set as Active Communication Service";
			setActiveToolStripMenuItem.Click += OnContextMenu_Click;
			// 
			// deleteToolStripMenuItem
			// 
			deleteToolStripMenuItem.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.Delete;
			deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
			deleteToolStripMenuItem.ShortcutKeys = Keys.Delete;
			deleteToolStripMenuItem.Size = new Size(270, 22);
			deleteToolStripMenuItem.Tag = "Delete";
			deleteToolStripMenuItem.Text = "Delete";
			deleteToolStripMenuItem.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator24
			// 
			toolStripSeparator24.Name = "toolStripSeparator24";
			toolStripSeparator24.Size = new Size(267, 6);
			// 
			// toolStripMenuItem40
			// 
			toolStripMenuItem40.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.BuildProject;
			toolStripMenuItem40.Name = "toolStripMenuItem40";
			toolStripMenuItem40.ShortcutKeys = Keys.F7;
			toolStripMenuItem40.Size = new Size(270, 22);
			toolStripMenuItem40.Tag = "Build";
			toolStripMenuItem40.Text = "Build project";
			toolStripMenuItem40.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem41
			// 
			toolStripMenuItem41.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.Brush;
			toolStripMenuItem41.ImageTransparentColor = Color.Silver;
			toolStripMenuItem41.Name = "toolStripMenuItem41";
			toolStripMenuItem41.Size = new Size(270, 22);
			toolStripMenuItem41.Tag = "CleanOutput";
			toolStripMenuItem41.Text = "Clean Output";
			toolStripMenuItem41.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator22
			// 
			toolStripSeparator22.Name = "toolStripSeparator22";
			toolStripSeparator22.Size = new Size(267, 6);
			toolStripSeparator22.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem42
			// 
			toolStripMenuItem42.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.DeployProject;
			toolStripMenuItem42.Name = "toolStripMenuItem42";
			toolStripMenuItem42.ShortcutKeys = Keys.F5 | Keys.Control;
			toolStripMenuItem42.Size = new Size(270, 22);
			toolStripMenuItem42.Tag = "Deploy";
			toolStripMenuItem42.Text = "Deploy project";
			toolStripMenuItem42.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator23
			// 
			toolStripSeparator23.Name = "toolStripSeparator23";
			toolStripSeparator23.Size = new Size(267, 6);
			toolStripSeparator23.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem43
			// 
			toolStripMenuItem43.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.Properties;
			toolStripMenuItem43.Name = "toolStripMenuItem43";
			toolStripMenuItem43.Size = new Size(270, 22);
			toolStripMenuItem43.Tag = "Properties";
			toolStripMenuItem43.Text = "Properties";
			toolStripMenuItem43.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator21
			// 
			toolStripSeparator21.Name = "toolStripSeparator21";
			toolStripSeparator21.Size = new Size(267, 6);
			// 
			// toolStripMenuItem88
			// 
			toolStripMenuItem88.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.Find;
			toolStripMenuItem88.Name = "toolStripMenuItem88";
			toolStripMenuItem88.ShortcutKeys = Keys.F | Keys.Control;
			toolStripMenuItem88.Size = new Size(270, 22);
			toolStripMenuItem88.Tag = "Find";
			toolStripMenuItem88.Text = "Find";
			toolStripMenuItem88.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem89
			// 
			toolStripMenuItem89.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.GotoObject;
			toolStripMenuItem89.Name = "toolStripMenuItem89";
			toolStripMenuItem89.ShortcutKeys = Keys.G | Keys.Control;
			toolStripMenuItem89.Size = new Size(270, 22);
			toolStripMenuItem89.Tag = "GotoObject";
			toolStripMenuItem89.Text = "Goto Object";
			toolStripMenuItem89.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator57
			// 
			toolStripSeparator57.Name = "toolStripSeparator57";
			toolStripSeparator57.Size = new Size(267, 6);
			// 
			// toolStripSeparator73
			// 
			toolStripSeparator73.Name = "toolStripSeparator73";
			toolStripSeparator73.Size = new Size(267, 6);
			toolStripSeparator73.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem130
			// 
			toolStripMenuItem130.Checked = true;
			toolStripMenuItem130.CheckState = CheckState.Checked;
			toolStripMenuItem130.Name = "toolStripMenuItem130";
			toolStripMenuItem130.Size = new Size(270, 22);
			toolStripMenuItem130.Tag = "EnableTooltips";
			toolStripMenuItem130.Text = "Enable Tooltips";
			toolStripMenuItem130.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator44
			// 
			toolStripSeparator44.Name = "toolStripSeparator44";
			toolStripSeparator44.Size = new Size(267, 6);
			// 
			// toolStripMenuItem30
			// 
			toolStripMenuItem30.Name = "toolStripMenuItem30";
			toolStripMenuItem30.Size = new Size(270, 22);
			toolStripMenuItem30.Tag = "CollapseAll";
			toolStripMenuItem30.Text = "Collapse all";
			toolStripMenuItem30.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem31
			// 
			toolStripMenuItem31.Name = "toolStripMenuItem31";
			toolStripMenuItem31.Size = new Size(270, 22);
			toolStripMenuItem31.Tag = "CollapseAllButThis";
			toolStripMenuItem31.Text = "Collapse all but this";
			toolStripMenuItem31.Click += OnContextMenu_Click;
			// 
			// contextMSTagDB
			// 
			contextMSTagDB.Items.AddRange(new ToolStripItem[] { toolStripMenuItem44, toolStripSeparator25, toolStripMenuItem45, toolStripMenuItem47, toolStripSeparator26, toolStripMenuItem49, toolStripMenuItem50, toolStripSeparator28, toolStripMenuItem51, toolStripMenuItem52, toolStripSeparator29, toolStripMenuItem90, toolStripMenuItem91, toolStripSeparator58, toolStripMenuItem107, toolStripSeparator74, toolStripMenuItem131, toolStripSeparator45, toolStripMenuItem53, toolStripMenuItem54 });
			contextMSTagDB.Name = "contextMSCommService";
			contextMSTagDB.Size = new Size(198, 332);
			contextMSTagDB.Tag = "";
			contextMSTagDB.Opening += OnContextMenuOpening;
			// 
			// toolStripMenuItem44
			// 
			toolStripMenuItem44.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.SaveProject;
			toolStripMenuItem44.Name = "toolStripMenuItem44";
			toolStripMenuItem44.ShortcutKeys = Keys.O | Keys.Control;
			toolStripMenuItem44.Size = new Size(197, 22);
			toolStripMenuItem44.Tag = "Save";
			toolStripMenuItem44.Text = "Save Project";
			toolStripMenuItem44.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator25
			// 
			toolStripSeparator25.Name = "toolStripSeparator25";
			toolStripSeparator25.Size = new Size(194, 6);
			toolStripSeparator25.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem45
			// 
			toolStripMenuItem45.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.OpenTagDB;
			toolStripMenuItem45.ImageTransparentColor = Color.Silver;
			toolStripMenuItem45.Name = "toolStripMenuItem45";
			toolStripMenuItem45.ShortcutKeys = Keys.O | Keys.Control;
			toolStripMenuItem45.Size = new Size(197, 22);
			toolStripMenuItem45.Tag = "Open";
			toolStripMenuItem45.Text = "Open";
			toolStripMenuItem45.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem47
			// 
			toolStripMenuItem47.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.Delete;
			toolStripMenuItem47.Name = "toolStripMenuItem47";
			toolStripMenuItem47.ShortcutKeys = Keys.Delete;
			toolStripMenuItem47.Size = new Size(197, 22);
			toolStripMenuItem47.Tag = "Delete";
			toolStripMenuItem47.Text = "Delete";
			toolStripMenuItem47.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator26
			// 
			toolStripSeparator26.Name = "toolStripSeparator26";
			toolStripSeparator26.Size = new Size(194, 6);
			toolStripSeparator26.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem49
			// 
			toolStripMenuItem49.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.BuildProject;
			toolStripMenuItem49.Name = "toolStripMenuItem49";
			toolStripMenuItem49.ShortcutKeys = Keys.F7;
			toolStripMenuItem49.Size = new Size(197, 22);
			toolStripMenuItem49.Tag = "Build";
			toolStripMenuItem49.Text = "Build project";
			toolStripMenuItem49.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem50
			// 
			toolStripMenuItem50.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.Brush;
			toolStripMenuItem50.ImageTransparentColor = Color.Silver;
			toolStripMenuItem50.Name = "toolStripMenuItem50";
			toolStripMenuItem50.Size = new Size(197, 22);
			toolStripMenuItem50.Tag = "CleanOutput";
			toolStripMenuItem50.Text = "Clean Output";
			toolStripMenuItem50.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator28
			// 
			toolStripSeparator28.Name = "toolStripSeparator28";
			toolStripSeparator28.Size = new Size(194, 6);
			toolStripSeparator28.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem51
			// 
			toolStripMenuItem51.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.DeployProject;
			toolStripMenuItem51.Name = "toolStripMenuItem51";
			toolStripMenuItem51.ShortcutKeys = Keys.F5 | Keys.Control;
			toolStripMenuItem51.Size = new Size(197, 22);
			toolStripMenuItem51.Tag = "Deploy";
			toolStripMenuItem51.Text = "Deploy project";
			toolStripMenuItem51.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem52
			// 
			toolStripMenuItem52.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.Properties;
			toolStripMenuItem52.Name = "toolStripMenuItem52";
			toolStripMenuItem52.Size = new Size(197, 22);
			toolStripMenuItem52.Tag = "Properties";
			toolStripMenuItem52.Text = "Properties";
			toolStripMenuItem52.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator29
			// 
			toolStripSeparator29.Name = "toolStripSeparator29";
			toolStripSeparator29.Size = new Size(194, 6);
			// 
			// toolStripMenuItem90
			// 
			toolStripMenuItem90.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.Find;
			toolStripMenuItem90.Name = "toolStripMenuItem90";
			toolStripMenuItem90.ShortcutKeys = Keys.F | Keys.Control;
			toolStripMenuItem90.Size = new Size(197, 22);
			toolStripMenuItem90.Tag = "Find";
			toolStripMenuItem90.Text = "Find";
			toolStripMenuItem90.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem91
			// 
			toolStripMenuItem91.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.GotoObject;
			toolStripMenuItem91.Name = "toolStripMenuItem91";
			toolStripMenuItem91.ShortcutKeys = Keys.G | Keys.Control;
			toolStripMenuItem91.Size = new Size(197, 22);
			toolStripMenuItem91.Tag = "GotoObject";
			toolStripMenuItem91.Text = "Goto Object";
			toolStripMenuItem91.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator58
			// 
			toolStripSeparator58.Name = "toolStripSeparator58";
			toolStripSeparator58.Size = new Size(194, 6);
			// 
			// toolStripSeparator74
			// 
			toolStripSeparator74.Name = "toolStripSeparator74";
			toolStripSeparator74.Size = new Size(194, 6);
			toolStripSeparator74.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem131
			// 
			toolStripMenuItem131.Checked = true;
			toolStripMenuItem131.CheckState = CheckState.Checked;
			toolStripMenuItem131.Name = "toolStripMenuItem131";
			toolStripMenuItem131.Size = new Size(197, 22);
			toolStripMenuItem131.Tag = "EnableTooltips";
			toolStripMenuItem131.Text = "Enable Tooltips";
			toolStripMenuItem131.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator45
			// 
			toolStripSeparator45.Name = "toolStripSeparator45";
			toolStripSeparator45.Size = new Size(194, 6);
			toolStripSeparator45.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem53
			// 
			toolStripMenuItem53.Name = "toolStripMenuItem53";
			toolStripMenuItem53.Size = new Size(197, 22);
			toolStripMenuItem53.Tag = "CollapseAll";
			toolStripMenuItem53.Text = "Collapse all";
			toolStripMenuItem53.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem54
			// 
			toolStripMenuItem54.Name = "toolStripMenuItem54";
			toolStripMenuItem54.Size = new Size(197, 22);
			toolStripMenuItem54.Tag = "CollapseAllButThis";
			toolStripMenuItem54.Text = "Collapse all but this";
			toolStripMenuItem54.Click += OnContextMenu_Click;
			// 
			// contextMSObject
			// 
			contextMSObject.Items.AddRange(new ToolStripItem[] { toolStripMenuItem32, toolStripMenuItemEditObject, toolStripMenuItem46, toolStripMenuItem57, toolStripSeparator30, toolStripMenuItem55, toolStripMenuItem56, toolStripSeparator32, toolStripMenuItem137, toolStripSeparator16, toolStripMenuItem92, toolStripMenuItem93, toolStripSeparator46, bookmarksToolStripMenuItem, toolStripSeparator75, toolStripMenuItem132, toolStripSeparator50, toolStripMenuItem60, toolStripMenuItem59 });
			contextMSObject.Name = "contextTreeMenuStrip";
			contextMSObject.Size = new Size(198, 326);
			contextMSObject.Opening += OnContextMenuOpening;
			// 
			// toolStripMenuItem32
			// 
			toolStripMenuItem32.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.EditCopy;
			toolStripMenuItem32.Name = "toolStripMenuItem32";
			toolStripMenuItem32.ShortcutKeys = Keys.C | Keys.Control;
			toolStripMenuItem32.Size = new Size(197, 22);
			toolStripMenuItem32.Tag = "Copy";
			toolStripMenuItem32.Text = "Copy";
			toolStripMenuItem32.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItemEditObject
			// 
			toolStripMenuItemEditObject.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.Edit;
			toolStripMenuItemEditObject.ImageTransparentColor = Color.Silver;
			toolStripMenuItemEditObject.Name = "toolStripMenuItemEditObject";
			toolStripMenuItemEditObject.ShortcutKeyDisplayString = "Enter";
			toolStripMenuItemEditObject.Size = new Size(197, 22);
			toolStripMenuItemEditObject.Tag = "Edit";
			toolStripMenuItemEditObject.Text = "Edit";
			toolStripMenuItemEditObject.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem46
			// 
			toolStripMenuItem46.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.AddEvent;
			toolStripMenuItem46.Name = "toolStripMenuItem46";
			toolStripMenuItem46.Size = new Size(197, 22);
			toolStripMenuItem46.Tag = "AddEvent";
			toolStripMenuItem46.Text = "Add Event";
			toolStripMenuItem46.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem57
			// 
			toolStripMenuItem57.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.Delete;
			toolStripMenuItem57.Name = "toolStripMenuItem57";
			toolStripMenuItem57.ShortcutKeys = Keys.Delete;
			toolStripMenuItem57.Size = new Size(197, 22);
			toolStripMenuItem57.Tag = "RemoveObject";
			toolStripMenuItem57.Text = "Remove Object";
			toolStripMenuItem57.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator30
			// 
			toolStripSeparator30.Name = "toolStripSeparator30";
			toolStripSeparator30.Size = new Size(194, 6);
			// 
			// toolStripMenuItem55
			// 
			toolStripMenuItem55.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.BuildProject;
			toolStripMenuItem55.Name = "toolStripMenuItem55";
			toolStripMenuItem55.ShortcutKeys = Keys.F7;
			toolStripMenuItem55.Size = new Size(197, 22);
			toolStripMenuItem55.Tag = "Build";
			toolStripMenuItem55.Text = "Build project";
			toolStripMenuItem55.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem56
			// 
			toolStripMenuItem56.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.Brush;
			toolStripMenuItem56.ImageTransparentColor = Color.Silver;
			toolStripMenuItem56.Name = "toolStripMenuItem56";
			toolStripMenuItem56.Size = new Size(197, 22);
			toolStripMenuItem56.Tag = "CleanOutput";
			toolStripMenuItem56.Text = "Clean Output";
			toolStripMenuItem56.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator32
			// 
			toolStripSeparator32.Name = "toolStripSeparator32";
			toolStripSeparator32.Size = new Size(194, 6);
			// 
			// toolStripMenuItem137
			// 
			toolStripMenuItem137.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.DeployProject;
			toolStripMenuItem137.Name = "toolStripMenuItem137";
			toolStripMenuItem137.ShortcutKeys = Keys.F5 | Keys.Control;
			toolStripMenuItem137.Size = new Size(197, 22);
			toolStripMenuItem137.Tag = "Deploy";
			toolStripMenuItem137.Text = "Deploy project";
			toolStripMenuItem137.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator16
			// 
			toolStripSeparator16.Name = "toolStripSeparator16";
			toolStripSeparator16.Size = new Size(194, 6);
			// 
			// toolStripMenuItem92
			// 
			toolStripMenuItem92.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.Find;
			toolStripMenuItem92.Name = "toolStripMenuItem92";
			toolStripMenuItem92.ShortcutKeys = Keys.F | Keys.Control;
			toolStripMenuItem92.Size = new Size(197, 22);
			toolStripMenuItem92.Tag = "Find";
			toolStripMenuItem92.Text = "Find";
			toolStripMenuItem92.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem93
			// 
			toolStripMenuItem93.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.GotoObject;
			toolStripMenuItem93.Name = "toolStripMenuItem93";
			toolStripMenuItem93.ShortcutKeys = Keys.G | Keys.Control;
			toolStripMenuItem93.Size = new Size(197, 22);
			toolStripMenuItem93.Tag = "GotoObject";
			toolStripMenuItem93.Text = "Goto Object";
			toolStripMenuItem93.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator46
			// 
			toolStripSeparator46.Name = "toolStripSeparator46";
			toolStripSeparator46.Size = new Size(194, 6);
			// 
			// toolStripSeparator75
			// 
			toolStripSeparator75.Name = "toolStripSeparator75";
			toolStripSeparator75.Size = new Size(194, 6);
			toolStripSeparator75.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem132
			// 
			toolStripMenuItem132.Checked = true;
			toolStripMenuItem132.CheckState = CheckState.Checked;
			toolStripMenuItem132.Name = "toolStripMenuItem132";
			toolStripMenuItem132.Size = new Size(197, 22);
			toolStripMenuItem132.Tag = "EnableTooltips";
			toolStripMenuItem132.Text = "Enable Tooltips";
			toolStripMenuItem132.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator50
			// 
			toolStripSeparator50.Name = "toolStripSeparator50";
			toolStripSeparator50.Size = new Size(194, 6);
			// 
			// toolStripMenuItem60
			// 
			toolStripMenuItem60.Name = "toolStripMenuItem60";
			toolStripMenuItem60.Size = new Size(197, 22);
			toolStripMenuItem60.Tag = "CollapseAllButThis";
			toolStripMenuItem60.Text = "Collapse all but this";
			toolStripMenuItem60.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem59
			// 
			toolStripMenuItem59.Name = "toolStripMenuItem59";
			toolStripMenuItem59.Size = new Size(197, 22);
			toolStripMenuItem59.Tag = "CollapseAll";
			toolStripMenuItem59.Text = "Collapse all";
			toolStripMenuItem59.Click += OnContextMenu_Click;
			// 
			// contextMSEvent
			// 
			contextMSEvent.Items.AddRange(new ToolStripItem[] { addMacroToolStripMenuItem, toolStripMenuItem61, toolStripSeparator31, toolStripMenuItem62, toolStripMenuItem63, toolStripSeparator36, toolStripMenuItem138, toolStripSeparator80, toolStripMenuItem94, toolStripMenuItem95, toolStripSeparator59, toolStripMenuItem108, toolStripSeparator76, toolStripMenuItem133, toolStripSeparator47, toolStripMenuItem65, toolStripMenuItem66 });
			contextMSEvent.Name = "contextTreeMenuStrip";
			contextMSEvent.Size = new Size(198, 282);
			contextMSEvent.Opening += OnContextMenuOpening;
			// 
			// addMacroToolStripMenuItem
			// 
			addMacroToolStripMenuItem.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.AddMacro;
			addMacroToolStripMenuItem.Name = "addMacroToolStripMenuItem";
			addMacroToolStripMenuItem.Size = new Size(197, 22);
			addMacroToolStripMenuItem.Tag = "AddMacro";
			addMacroToolStripMenuItem.Text = "Add Macro";
			addMacroToolStripMenuItem.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem61
			// 
			toolStripMenuItem61.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.DeleteEvent;
			toolStripMenuItem61.Name = "toolStripMenuItem61";
			toolStripMenuItem61.ShortcutKeys = Keys.Delete;
			toolStripMenuItem61.Size = new Size(197, 22);
			toolStripMenuItem61.Tag = "RemoveEvent";
			toolStripMenuItem61.Text = "Remove Event";
			toolStripMenuItem61.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator31
			// 
			toolStripSeparator31.Name = "toolStripSeparator31";
			toolStripSeparator31.Size = new Size(194, 6);
			// 
			// toolStripMenuItem62
			// 
			toolStripMenuItem62.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.BuildProject;
			toolStripMenuItem62.Name = "toolStripMenuItem62";
			toolStripMenuItem62.ShortcutKeys = Keys.F7;
			toolStripMenuItem62.Size = new Size(197, 22);
			toolStripMenuItem62.Tag = "Build";
			toolStripMenuItem62.Text = "Build project";
			toolStripMenuItem62.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem63
			// 
			toolStripMenuItem63.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.Brush;
			toolStripMenuItem63.ImageTransparentColor = Color.Silver;
			toolStripMenuItem63.Name = "toolStripMenuItem63";
			toolStripMenuItem63.Size = new Size(197, 22);
			toolStripMenuItem63.Tag = "CleanOutput";
			toolStripMenuItem63.Text = "Clean Output";
			toolStripMenuItem63.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator36
			// 
			toolStripSeparator36.Name = "toolStripSeparator36";
			toolStripSeparator36.Size = new Size(194, 6);
			// 
			// toolStripMenuItem138
			// 
			toolStripMenuItem138.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.DeployProject;
			toolStripMenuItem138.Name = "toolStripMenuItem138";
			toolStripMenuItem138.ShortcutKeys = Keys.F5 | Keys.Control;
			toolStripMenuItem138.Size = new Size(197, 22);
			toolStripMenuItem138.Tag = "Deploy";
			toolStripMenuItem138.Text = "Deploy project";
			toolStripMenuItem138.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator80
			// 
			toolStripSeparator80.Name = "toolStripSeparator80";
			toolStripSeparator80.Size = new Size(194, 6);
			// 
			// toolStripMenuItem94
			// 
			toolStripMenuItem94.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.Find;
			toolStripMenuItem94.Name = "toolStripMenuItem94";
			toolStripMenuItem94.ShortcutKeys = Keys.F | Keys.Control;
			toolStripMenuItem94.Size = new Size(197, 22);
			toolStripMenuItem94.Tag = "Find";
			toolStripMenuItem94.Text = "Find";
			toolStripMenuItem94.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem95
			// 
			toolStripMenuItem95.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.GotoObject;
			toolStripMenuItem95.Name = "toolStripMenuItem95";
			toolStripMenuItem95.ShortcutKeys = Keys.G | Keys.Control;
			toolStripMenuItem95.Size = new Size(197, 22);
			toolStripMenuItem95.Tag = "GotoObject";
			toolStripMenuItem95.Text = "Goto Object";
			toolStripMenuItem95.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator59
			// 
			toolStripSeparator59.Name = "toolStripSeparator59";
			toolStripSeparator59.Size = new Size(194, 6);
			// 
			// toolStripSeparator76
			// 
			toolStripSeparator76.Name = "toolStripSeparator76";
			toolStripSeparator76.Size = new Size(194, 6);
			toolStripSeparator76.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem133
			// 
			toolStripMenuItem133.Checked = true;
			toolStripMenuItem133.CheckState = CheckState.Checked;
			toolStripMenuItem133.Name = "toolStripMenuItem133";
			toolStripMenuItem133.Size = new Size(197, 22);
			toolStripMenuItem133.Tag = "EnableTooltips";
			toolStripMenuItem133.Text = "Enable Tooltips";
			toolStripMenuItem133.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator47
			// 
			toolStripSeparator47.Name = "toolStripSeparator47";
			toolStripSeparator47.Size = new Size(194, 6);
			// 
			// toolStripMenuItem65
			// 
			toolStripMenuItem65.Name = "toolStripMenuItem65";
			toolStripMenuItem65.Size = new Size(197, 22);
			toolStripMenuItem65.Tag = "CollapseAllButThis";
			toolStripMenuItem65.Text = "Collapse all but this";
			toolStripMenuItem65.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem66
			// 
			toolStripMenuItem66.Name = "toolStripMenuItem66";
			toolStripMenuItem66.Size = new Size(197, 22);
			toolStripMenuItem66.Tag = "CollapseAll";
			toolStripMenuItem66.Text = "Collapse all";
			toolStripMenuItem66.Click += OnContextMenu_Click;
			// 
			// contextMSMacro
			// 
			contextMSMacro.Items.AddRange(new ToolStripItem[] { toolStripMenuItem64, toolStripMenuItemEditMacro, toolStripMenuItem71, toolStripSeparator34, toolStripMenuItem69, toolStripMenuItem70, toolStripSeparator37, toolStripMenuItem96, toolStripMenuItem97, toolStripSeparator60, toolStripMenuItem139, toolStripSeparator81, toolStripMenuItem109, toolStripSeparator77, toolStripMenuItem134, toolStripSeparator48, toolStripMenuItem72, toolStripMenuItem73 });
			contextMSMacro.Name = "contextTreeMenuStrip";
			contextMSMacro.Size = new Size(198, 304);
			contextMSMacro.Opening += OnContextMenuOpening;
			// 
			// toolStripMenuItem64
			// 
			toolStripMenuItem64.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.EditCopy;
			toolStripMenuItem64.Name = "toolStripMenuItem64";
			toolStripMenuItem64.Size = new Size(197, 22);
			toolStripMenuItem64.Tag = "Copy";
			toolStripMenuItem64.Text = "Copy";
			toolStripMenuItem64.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItemEditMacro
			// 
			toolStripMenuItemEditMacro.Name = "toolStripMenuItemEditMacro";
			toolStripMenuItemEditMacro.ShortcutKeyDisplayString = "Enter";
			toolStripMenuItemEditMacro.Size = new Size(197, 22);
			toolStripMenuItemEditMacro.Tag = "Edit";
			toolStripMenuItemEditMacro.Text = "Edit";
			toolStripMenuItemEditMacro.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem71
			// 
			toolStripMenuItem71.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.DeleteMacro;
			toolStripMenuItem71.Name = "toolStripMenuItem71";
			toolStripMenuItem71.ShortcutKeys = Keys.Delete;
			toolStripMenuItem71.Size = new Size(197, 22);
			toolStripMenuItem71.Tag = "RemoveMacro";
			toolStripMenuItem71.Text = "Remove Macro";
			toolStripMenuItem71.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator34
			// 
			toolStripSeparator34.Name = "toolStripSeparator34";
			toolStripSeparator34.Size = new Size(194, 6);
			// 
			// toolStripMenuItem69
			// 
			toolStripMenuItem69.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.BuildProject;
			toolStripMenuItem69.Name = "toolStripMenuItem69";
			toolStripMenuItem69.ShortcutKeys = Keys.F7;
			toolStripMenuItem69.Size = new Size(197, 22);
			toolStripMenuItem69.Tag = "Build";
			toolStripMenuItem69.Text = "Build project";
			toolStripMenuItem69.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem70
			// 
			toolStripMenuItem70.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.Brush;
			toolStripMenuItem70.ImageTransparentColor = Color.Silver;
			toolStripMenuItem70.Name = "toolStripMenuItem70";
			toolStripMenuItem70.Size = new Size(197, 22);
			toolStripMenuItem70.Tag = "CleanOutput";
			toolStripMenuItem70.Text = "Clean Output";
			toolStripMenuItem70.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator37
			// 
			toolStripSeparator37.Name = "toolStripSeparator37";
			toolStripSeparator37.Size = new Size(194, 6);
			// 
			// toolStripMenuItem96
			// 
			toolStripMenuItem96.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.Find;
			toolStripMenuItem96.Name = "toolStripMenuItem96";
			toolStripMenuItem96.ShortcutKeys = Keys.F | Keys.Control;
			toolStripMenuItem96.Size = new Size(197, 22);
			toolStripMenuItem96.Tag = "Find";
			toolStripMenuItem96.Text = "Find";
			toolStripMenuItem96.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem97
			// 
			toolStripMenuItem97.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.GotoObject;
			toolStripMenuItem97.Name = "toolStripMenuItem97";
			toolStripMenuItem97.ShortcutKeys = Keys.G | Keys.Control;
			toolStripMenuItem97.Size = new Size(197, 22);
			toolStripMenuItem97.Tag = "GotoObject";
			toolStripMenuItem97.Text = "Goto Object";
			toolStripMenuItem97.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator60
			// 
			toolStripSeparator60.Name = "toolStripSeparator60";
			toolStripSeparator60.Size = new Size(194, 6);
			// 
			// toolStripMenuItem139
			// 
			toolStripMenuItem139.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.DeployProject;
			toolStripMenuItem139.Name = "toolStripMenuItem139";
			toolStripMenuItem139.ShortcutKeys = Keys.F5 | Keys.Control;
			toolStripMenuItem139.Size = new Size(197, 22);
			toolStripMenuItem139.Tag = "Deploy";
			toolStripMenuItem139.Text = "Deploy project";
			toolStripMenuItem139.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator81
			// 
			toolStripSeparator81.Name = "toolStripSeparator81";
			toolStripSeparator81.Size = new Size(194, 6);
			// 
			// toolStripSeparator77
			// 
			toolStripSeparator77.Name = "toolStripSeparator77";
			toolStripSeparator77.Size = new Size(194, 6);
			toolStripSeparator77.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem134
			// 
			toolStripMenuItem134.Checked = true;
			toolStripMenuItem134.CheckState = CheckState.Checked;
			toolStripMenuItem134.Name = "toolStripMenuItem134";
			toolStripMenuItem134.Size = new Size(197, 22);
			toolStripMenuItem134.Tag = "EnableTooltips";
			toolStripMenuItem134.Text = "Enable Tooltips";
			toolStripMenuItem134.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator48
			// 
			toolStripSeparator48.Name = "toolStripSeparator48";
			toolStripSeparator48.Size = new Size(194, 6);
			// 
			// toolStripMenuItem72
			// 
			toolStripMenuItem72.Name = "toolStripMenuItem72";
			toolStripMenuItem72.Size = new Size(197, 22);
			toolStripMenuItem72.Tag = "CollapseAllButThis";
			toolStripMenuItem72.Text = "Collapse all but this";
			toolStripMenuItem72.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem73
			// 
			toolStripMenuItem73.Name = "toolStripMenuItem73";
			toolStripMenuItem73.Size = new Size(197, 22);
			toolStripMenuItem73.Tag = "CollapseAll";
			toolStripMenuItem73.Text = "Collapse all";
			toolStripMenuItem73.Click += OnContextMenu_Click;
			// 
			// contextMSAttributes
			// 
			contextMSAttributes.Items.AddRange(new ToolStripItem[] { toolStripMenuItem68, toolStripMenuItemEditAttribute, toolStripMenuItem58, toolStripMenuItem74, toolStripSeparator38, toolStripMenuItem76, toolStripMenuItem77, toolStripSeparator40, toolStripMenuItem140, toolStripSeparator82, toolStripMenuItem98, toolStripMenuItem99, toolStripSeparator61, toolStripMenuItem110, toolStripSeparator78, toolStripMenuItem135, toolStripSeparator49, toolStripMenuItem79, toolStripMenuItem80 });
			contextMSAttributes.Name = "contextTreeMenuStrip";
			contextMSAttributes.Size = new Size(198, 326);
			contextMSAttributes.Opening += OnContextMenuOpening;
			// 
			// toolStripMenuItem68
			// 
			toolStripMenuItem68.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.EditCopy;
			toolStripMenuItem68.Name = "toolStripMenuItem68";
			toolStripMenuItem68.Size = new Size(197, 22);
			toolStripMenuItem68.Tag = "Copy";
			toolStripMenuItem68.Text = "Copy";
			toolStripMenuItem68.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItemEditAttribute
			// 
			toolStripMenuItemEditAttribute.Name = "toolStripMenuItemEditAttribute";
			toolStripMenuItemEditAttribute.ShortcutKeyDisplayString = "Enter";
			toolStripMenuItemEditAttribute.Size = new Size(197, 22);
			toolStripMenuItemEditAttribute.Tag = "Edit";
			toolStripMenuItemEditAttribute.Text = "Edit";
			toolStripMenuItemEditAttribute.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem58
			// 
			toolStripMenuItem58.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.AddEvent;
			toolStripMenuItem58.Name = "toolStripMenuItem58";
			toolStripMenuItem58.Size = new Size(197, 22);
			toolStripMenuItem58.Tag = "AddEvent";
			toolStripMenuItem58.Text = "Add Event";
			toolStripMenuItem58.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem74
			// 
			toolStripMenuItem74.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.Delete;
			toolStripMenuItem74.Name = "toolStripMenuItem74";
			toolStripMenuItem74.ShortcutKeys = Keys.Delete;
			toolStripMenuItem74.Size = new Size(197, 22);
			toolStripMenuItem74.Tag = "RemoveObject";
			toolStripMenuItem74.Text = "Remove Object";
			toolStripMenuItem74.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator38
			// 
			toolStripSeparator38.Name = "toolStripSeparator38";
			toolStripSeparator38.Size = new Size(194, 6);
			// 
			// toolStripMenuItem76
			// 
			toolStripMenuItem76.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.BuildProject;
			toolStripMenuItem76.Name = "toolStripMenuItem76";
			toolStripMenuItem76.ShortcutKeys = Keys.F7;
			toolStripMenuItem76.Size = new Size(197, 22);
			toolStripMenuItem76.Tag = "Build";
			toolStripMenuItem76.Text = "Build project";
			toolStripMenuItem76.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem77
			// 
			toolStripMenuItem77.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.Brush;
			toolStripMenuItem77.ImageTransparentColor = Color.Silver;
			toolStripMenuItem77.Name = "toolStripMenuItem77";
			toolStripMenuItem77.Size = new Size(197, 22);
			toolStripMenuItem77.Tag = "CleanOutput";
			toolStripMenuItem77.Text = "Clean Output";
			toolStripMenuItem77.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator40
			// 
			toolStripSeparator40.Name = "toolStripSeparator40";
			toolStripSeparator40.Size = new Size(194, 6);
			// 
			// toolStripMenuItem140
			// 
			toolStripMenuItem140.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.DeployProject;
			toolStripMenuItem140.Name = "toolStripMenuItem140";
			toolStripMenuItem140.ShortcutKeys = Keys.F5 | Keys.Control;
			toolStripMenuItem140.Size = new Size(197, 22);
			toolStripMenuItem140.Tag = "Deploy";
			toolStripMenuItem140.Text = "Deploy project";
			toolStripMenuItem140.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator82
			// 
			toolStripSeparator82.Name = "toolStripSeparator82";
			toolStripSeparator82.Size = new Size(194, 6);
			// 
			// toolStripMenuItem98
			// 
			toolStripMenuItem98.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.Find;
			toolStripMenuItem98.Name = "toolStripMenuItem98";
			toolStripMenuItem98.ShortcutKeys = Keys.F | Keys.Control;
			toolStripMenuItem98.Size = new Size(197, 22);
			toolStripMenuItem98.Tag = "Find";
			toolStripMenuItem98.Text = "Find";
			toolStripMenuItem98.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem99
			// 
			toolStripMenuItem99.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.GotoObject;
			toolStripMenuItem99.Name = "toolStripMenuItem99";
			toolStripMenuItem99.ShortcutKeys = Keys.G | Keys.Control;
			toolStripMenuItem99.Size = new Size(197, 22);
			toolStripMenuItem99.Tag = "GotoObject";
			toolStripMenuItem99.Text = "Goto Object";
			toolStripMenuItem99.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator61
			// 
			toolStripSeparator61.Name = "toolStripSeparator61";
			toolStripSeparator61.Size = new Size(194, 6);
			// 
			// toolStripSeparator78
			// 
			toolStripSeparator78.Name = "toolStripSeparator78";
			toolStripSeparator78.Size = new Size(194, 6);
			toolStripSeparator78.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem135
			// 
			toolStripMenuItem135.Checked = true;
			toolStripMenuItem135.CheckState = CheckState.Checked;
			toolStripMenuItem135.Name = "toolStripMenuItem135";
			toolStripMenuItem135.Size = new Size(197, 22);
			toolStripMenuItem135.Tag = "EnableTooltips";
			toolStripMenuItem135.Text = "Enable Tooltips";
			toolStripMenuItem135.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator49
			// 
			toolStripSeparator49.Name = "toolStripSeparator49";
			toolStripSeparator49.Size = new Size(194, 6);
			// 
			// toolStripMenuItem79
			// 
			toolStripMenuItem79.Name = "toolStripMenuItem79";
			toolStripMenuItem79.Size = new Size(197, 22);
			toolStripMenuItem79.Tag = "CollapseAllButThis";
			toolStripMenuItem79.Text = "Collapse all but this";
			toolStripMenuItem79.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem80
			// 
			toolStripMenuItem80.Name = "toolStripMenuItem80";
			toolStripMenuItem80.Size = new Size(197, 22);
			toolStripMenuItem80.Tag = "CollapseAll";
			toolStripMenuItem80.Text = "Collapse all";
			toolStripMenuItem80.Click += OnContextMenu_Click;
			// 
			// contextMSFolder
			// 
			contextMSFolder.Items.AddRange(new ToolStripItem[] { toolStripMenuItem113, toolStripMenuItem114, toolStripMenuItem116, toolStripMenuItem7, toolStripMenuItem117, toolStripSeparator66, toolStripMenuItem124, toolStripSeparator62, toolStripMenuItem118, toolStripSeparator63, toolStripMenuItem119, toolStripMenuItem120, toolStripSeparator64, toolStripMenuItem121, toolStripSeparator79, toolStripMenuItem136, toolStripSeparator65, toolStripMenuItem122, toolStripMenuItem123 });
			contextMSFolder.Name = "contextTreeMenuStrip";
			contextMSFolder.Size = new Size(236, 326);
			contextMSFolder.Opening += OnContextMenuOpening;
			// 
			// toolStripMenuItem113
			// 
			toolStripMenuItem113.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.AddNewMask;
			toolStripMenuItem113.Name = "toolStripMenuItem113";
			toolStripMenuItem113.Size = new Size(235, 22);
			toolStripMenuItem113.Tag = "AddMask";
			toolStripMenuItem113.Text = "Add Mask...";
			toolStripMenuItem113.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem114
			// 
			toolStripMenuItem114.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.AddNewCommService;
			toolStripMenuItem114.Name = "toolStripMenuItem114";
			toolStripMenuItem114.Size = new Size(235, 22);
			toolStripMenuItem114.Tag = "AddCommService";
			toolStripMenuItem114.Text = "Add Communication Service...";
			toolStripMenuItem114.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem116
			// 
			toolStripMenuItem116.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.AddTagDBFile;
			toolStripMenuItem116.Name = "toolStripMenuItem116";
			toolStripMenuItem116.Size = new Size(235, 22);
			toolStripMenuItem116.Tag = "Project.AddTagDB";
			toolStripMenuItem116.Text = "Add TagDB-File (*.jde)...";
			toolStripMenuItem116.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem7
			// 
			toolStripMenuItem7.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.AddFile;
			toolStripMenuItem7.Name = "toolStripMenuItem7";
			toolStripMenuItem7.Size = new Size(235, 22);
			toolStripMenuItem7.Tag = "AddFile";
			toolStripMenuItem7.Text = "Add File...";
			toolStripMenuItem7.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem117
			// 
			toolStripMenuItem117.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.AddNewFolder;
			toolStripMenuItem117.Name = "toolStripMenuItem117";
			toolStripMenuItem117.Size = new Size(235, 22);
			toolStripMenuItem117.Tag = "AddFolder";
			toolStripMenuItem117.Text = "Add Folder...";
			toolStripMenuItem117.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator66
			// 
			toolStripSeparator66.Name = "toolStripSeparator66";
			toolStripSeparator66.Size = new Size(232, 6);
			// 
			// toolStripMenuItem124
			// 
			toolStripMenuItem124.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.Delete;
			toolStripMenuItem124.Name = "toolStripMenuItem124";
			toolStripMenuItem124.Size = new Size(235, 22);
			toolStripMenuItem124.Tag = "Delete";
			toolStripMenuItem124.Text = "Delete Folder";
			toolStripMenuItem124.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator62
			// 
			toolStripSeparator62.Name = "toolStripSeparator62";
			toolStripSeparator62.Size = new Size(232, 6);
			// 
			// toolStripMenuItem118
			// 
			toolStripMenuItem118.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.Properties;
			toolStripMenuItem118.Name = "toolStripMenuItem118";
			toolStripMenuItem118.Size = new Size(235, 22);
			toolStripMenuItem118.Tag = "Properties";
			toolStripMenuItem118.Text = "Properties";
			toolStripMenuItem118.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator63
			// 
			toolStripSeparator63.Name = "toolStripSeparator63";
			toolStripSeparator63.Size = new Size(232, 6);
			// 
			// toolStripMenuItem119
			// 
			toolStripMenuItem119.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.Find;
			toolStripMenuItem119.Name = "toolStripMenuItem119";
			toolStripMenuItem119.ShortcutKeys = Keys.F | Keys.Control;
			toolStripMenuItem119.Size = new Size(235, 22);
			toolStripMenuItem119.Tag = "Find";
			toolStripMenuItem119.Text = "Find";
			toolStripMenuItem119.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem120
			// 
			toolStripMenuItem120.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.GotoObject;
			toolStripMenuItem120.Name = "toolStripMenuItem120";
			toolStripMenuItem120.ShortcutKeys = Keys.G | Keys.Control;
			toolStripMenuItem120.Size = new Size(235, 22);
			toolStripMenuItem120.Tag = "GotoObject";
			toolStripMenuItem120.Text = "Goto Object";
			toolStripMenuItem120.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator64
			// 
			toolStripSeparator64.Name = "toolStripSeparator64";
			toolStripSeparator64.Size = new Size(232, 6);
			// 
			// toolStripSeparator79
			// 
			toolStripSeparator79.Name = "toolStripSeparator79";
			toolStripSeparator79.Size = new Size(232, 6);
			toolStripSeparator79.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem136
			// 
			toolStripMenuItem136.Checked = true;
			toolStripMenuItem136.CheckState = CheckState.Checked;
			toolStripMenuItem136.Name = "toolStripMenuItem136";
			toolStripMenuItem136.Size = new Size(235, 22);
			toolStripMenuItem136.Tag = "EnableTooltips";
			toolStripMenuItem136.Text = "Enable Tooltips";
			toolStripMenuItem136.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator65
			// 
			toolStripSeparator65.Name = "toolStripSeparator65";
			toolStripSeparator65.Size = new Size(232, 6);
			// 
			// toolStripMenuItem122
			// 
			toolStripMenuItem122.Name = "toolStripMenuItem122";
			toolStripMenuItem122.Size = new Size(235, 22);
			toolStripMenuItem122.Tag = "CollapseAll";
			toolStripMenuItem122.Text = "Collapse all";
			toolStripMenuItem122.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem123
			// 
			toolStripMenuItem123.Name = "toolStripMenuItem123";
			toolStripMenuItem123.Size = new Size(235, 22);
			toolStripMenuItem123.Tag = "CollapseAllButThis";
			toolStripMenuItem123.Text = "Collapse all but this";
			toolStripMenuItem123.Click += OnContextMenu_Click;
			// 
			// _toolTipNativeObject
			// 
			_toolTipNativeObject.OwnerDraw = true;
			_toolTipNativeObject.Draw += toolTipTree_Draw;
			_toolTipNativeObject.Popup += toolTipTree_Popup;
			// 
			// m_TreeView
			// 
			m_TreeView.AllowDrop = true;
			m_TreeView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			m_TreeView.BackColor = SystemColors.Window;
			m_TreeView.Columns.Add(treeColumnType);
			m_TreeView.Columns.Add(treeColumnName);
			m_TreeView.Columns.Add(treeColumnObjectID);
			m_TreeView.Columns.Add(treeColumnSize);
			m_TreeView.Columns.Add(treeColumnPosition);
			m_TreeView.DefaultToolTipProvider = null;
			m_TreeView.DragDropMarkColor = Color.Black;
			m_TreeView.FullRowSelect = true;
			m_TreeView.KeepNodesExpanded = true;
			m_TreeView.LineColor = SystemColors.ControlDark;
			m_TreeView.LoadOnDemand = true;
			m_TreeView.Location = new Point(0, 0);
			m_TreeView.Model = null;
			m_TreeView.Name = "m_TreeView";
			m_TreeView.NodeControls.Add(m_NodeImage);
			m_TreeView.NodeControls.Add(m_NodeType);
			m_TreeView.NodeControls.Add(m_NodeName);
			m_TreeView.NodeControls.Add(m_NodeObjectID);
			m_TreeView.NodeControls.Add(m_NodeSize);
			m_TreeView.NodeControls.Add(m_NodePosition);
			m_TreeView.ScrollPosition = new Point(0, 0);
			m_TreeView.SelectedNode = null;
			m_TreeView.ShowBookmarks = true;
			m_TreeView.Size = new Size(411, 282);
			m_TreeView.TabIndex = 0;
			_toolTipNativeObject.SetToolTip(m_TreeView, "toolTipTree");
			m_TreeView.UseColumns = true;
			m_TreeView.ItemDrag += OnItemDrag;
			m_TreeView.NodeMouseDoubleClick += TreeViewNodeMouseDoubleClick;
			m_TreeView.SelectionChanged += OnSelectionChanged;
			m_TreeView.DragDrop += OnDragDrop;
			m_TreeView.DragEnter += OnDragEnter;
			m_TreeView.DragOver += OnDragOver;
			m_TreeView.KeyPress += OnKeyPress;
			m_TreeView.MouseMove += OnMouseMove;
			// 
			// treeColumnType
			// 
			treeColumnType.Header = "Type";
			treeColumnType.SortOrder = SortOrder.None;
			treeColumnType.TooltipText = null;
			treeColumnType.Width = 200;
			// 
			// treeColumnName
			// 
			treeColumnName.Header = "Name";
			treeColumnName.SortOrder = SortOrder.None;
			treeColumnName.TooltipText = null;
			treeColumnName.Width = 100;
			// 
			// treeColumnObjectID
			// 
			treeColumnObjectID.Header = "ObjectID";
			treeColumnObjectID.SortOrder = SortOrder.None;
			treeColumnObjectID.TextAlign = HorizontalAlignment.Right;
			treeColumnObjectID.TooltipText = null;
			treeColumnObjectID.Width = 75;
			// 
			// treeColumnSize
			// 
			treeColumnSize.Header = "Size";
			treeColumnSize.SortOrder = SortOrder.None;
			treeColumnSize.TextAlign = HorizontalAlignment.Right;
			treeColumnSize.TooltipText = null;
			// 
			// treeColumnPosition
			// 
			treeColumnPosition.Header = "Position";
			treeColumnPosition.SortOrder = SortOrder.None;
			treeColumnPosition.TextAlign = HorizontalAlignment.Right;
			treeColumnPosition.TooltipText = null;
			// 
			// m_NodeImage
			// 
			m_NodeImage.DataPropertyName = "Icon";
			m_NodeImage.FixedSize = false;
			m_NodeImage.LeftMargin = 1;
			m_NodeImage.ParentColumn = treeColumnType;
			m_NodeImage.VirtualMode = true;
			// 
			// m_NodeType
			// 
			m_NodeType.DataPropertyName = "Name";
			m_NodeType.EditEnabled = false;
			m_NodeType.FixedSize = false;
			m_NodeType.IncrementalSearchEnabled = true;
			m_NodeType.LeftMargin = 3;
			m_NodeType.ParentColumn = treeColumnType;
			// 
			// m_NodeName
			// 
			m_NodeName.DataPropertyName = "ObjectName";
			m_NodeName.FixedSize = false;
			m_NodeName.IncrementalSearchEnabled = true;
			m_NodeName.LeftMargin = 3;
			m_NodeName.ParentColumn = treeColumnName;
			// 
			// m_NodeObjectID
			// 
			m_NodeObjectID.DataPropertyName = "ObjectID";
			m_NodeObjectID.FixedSize = false;
			m_NodeObjectID.IncrementalSearchEnabled = true;
			m_NodeObjectID.LeftMargin = 3;
			m_NodeObjectID.ParentColumn = treeColumnObjectID;
			m_NodeObjectID.TextAlign = HorizontalAlignment.Right;
			// 
			// m_NodeSize
			// 
			m_NodeSize.DataPropertyName = "ObjectSize";
			m_NodeSize.EditEnabled = false;
			m_NodeSize.FixedSize = false;
			m_NodeSize.IncrementalSearchEnabled = true;
			m_NodeSize.LeftMargin = 3;
			m_NodeSize.ParentColumn = treeColumnSize;
			m_NodeSize.TextAlign = HorizontalAlignment.Right;
			// 
			// m_NodePosition
			// 
			m_NodePosition.DataPropertyName = "ObjectPosition";
			m_NodePosition.EditEnabled = false;
			m_NodePosition.FixedSize = false;
			m_NodePosition.IncrementalSearchEnabled = true;
			m_NodePosition.LeftMargin = 3;
			m_NodePosition.ParentColumn = treeColumnPosition;
			m_NodePosition.TextAlign = HorizontalAlignment.Right;
			// 
			// contextMSOtherFile
			// 
			contextMSOtherFile.Items.AddRange(new ToolStripItem[] { toolStripMenuItem67, toolStripMenuItem150, toolStripMenuItem115, toolStripSeparator85, toolStripMenuItem142, toolStripMenuItem143, toolStripSeparator87, toolStripMenuItem144, toolStripMenuItem145, toolStripSeparator88, toolStripMenuItem146, toolStripMenuItem147, toolStripSeparator89, toolStripMenuItem148, toolStripSeparator90, toolStripMenuItem149 });
			contextMSOtherFile.Name = "contextMenuStrip1";
			contextMSOtherFile.Size = new Size(198, 276);
			contextMSOtherFile.Opening += OnContextMenuOpening;
			// 
			// toolStripMenuItem67
			// 
			toolStripMenuItem67.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.OpenTagDB;
			toolStripMenuItem67.ImageTransparentColor = Color.Silver;
			toolStripMenuItem67.Name = "toolStripMenuItem67";
			toolStripMenuItem67.ShortcutKeys = Keys.O | Keys.Control;
			toolStripMenuItem67.Size = new Size(197, 22);
			toolStripMenuItem67.Tag = "Open";
			toolStripMenuItem67.Text = "Open";
			toolStripMenuItem67.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem150
			// 
			toolStripMenuItem150.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.Edit;
			toolStripMenuItem150.ImageTransparentColor = Color.Silver;
			toolStripMenuItem150.Name = "toolStripMenuItem150";
			toolStripMenuItem150.ShortcutKeyDisplayString = "Enter";
			toolStripMenuItem150.Size = new Size(197, 22);
			toolStripMenuItem150.Tag = "Edit";
			toolStripMenuItem150.Text = "Edit";
			toolStripMenuItem150.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem115
			// 
			toolStripMenuItem115.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.Delete;
			toolStripMenuItem115.Name = "toolStripMenuItem115";
			toolStripMenuItem115.ShortcutKeys = Keys.Delete;
			toolStripMenuItem115.Size = new Size(197, 22);
			toolStripMenuItem115.Tag = "Delete";
			toolStripMenuItem115.Text = "Delete";
			toolStripMenuItem115.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator85
			// 
			toolStripSeparator85.Name = "toolStripSeparator85";
			toolStripSeparator85.Size = new Size(194, 6);
			// 
			// toolStripMenuItem142
			// 
			toolStripMenuItem142.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.BuildProject;
			toolStripMenuItem142.Name = "toolStripMenuItem142";
			toolStripMenuItem142.ShortcutKeys = Keys.F7;
			toolStripMenuItem142.Size = new Size(197, 22);
			toolStripMenuItem142.Tag = "Build";
			toolStripMenuItem142.Text = "Build project";
			toolStripMenuItem142.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem143
			// 
			toolStripMenuItem143.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.Brush;
			toolStripMenuItem143.ImageTransparentColor = Color.Silver;
			toolStripMenuItem143.Name = "toolStripMenuItem143";
			toolStripMenuItem143.Size = new Size(197, 22);
			toolStripMenuItem143.Tag = "CleanOutput";
			toolStripMenuItem143.Text = "Clean Output";
			toolStripMenuItem143.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator87
			// 
			toolStripSeparator87.Name = "toolStripSeparator87";
			toolStripSeparator87.Size = new Size(194, 6);
			// 
			// toolStripMenuItem144
			// 
			toolStripMenuItem144.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.DeployProject;
			toolStripMenuItem144.Name = "toolStripMenuItem144";
			toolStripMenuItem144.ShortcutKeys = Keys.F5 | Keys.Control;
			toolStripMenuItem144.Size = new Size(197, 22);
			toolStripMenuItem144.Tag = "Deploy";
			toolStripMenuItem144.Text = "Deploy project";
			toolStripMenuItem144.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem145
			// 
			toolStripMenuItem145.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.Properties;
			toolStripMenuItem145.Name = "toolStripMenuItem145";
			toolStripMenuItem145.Size = new Size(197, 22);
			toolStripMenuItem145.Tag = "Properties";
			toolStripMenuItem145.Text = "Properties";
			toolStripMenuItem145.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator88
			// 
			toolStripSeparator88.Name = "toolStripSeparator88";
			toolStripSeparator88.Size = new Size(194, 6);
			// 
			// toolStripMenuItem146
			// 
			toolStripMenuItem146.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.Find;
			toolStripMenuItem146.Name = "toolStripMenuItem146";
			toolStripMenuItem146.ShortcutKeys = Keys.F | Keys.Control;
			toolStripMenuItem146.Size = new Size(197, 22);
			toolStripMenuItem146.Tag = "Find";
			toolStripMenuItem146.Text = "Find";
			toolStripMenuItem146.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem147
			// 
			toolStripMenuItem147.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.GotoObject;
			toolStripMenuItem147.Name = "toolStripMenuItem147";
			toolStripMenuItem147.ShortcutKeys = Keys.G | Keys.Control;
			toolStripMenuItem147.Size = new Size(197, 22);
			toolStripMenuItem147.Tag = "GotoObject";
			toolStripMenuItem147.Text = "Goto Object";
			toolStripMenuItem147.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator89
			// 
			toolStripSeparator89.Name = "toolStripSeparator89";
			toolStripSeparator89.Size = new Size(194, 6);
			// 
			// toolStripSeparator90
			// 
			toolStripSeparator90.Name = "toolStripSeparator90";
			toolStripSeparator90.Size = new Size(194, 6);
			// 
			// toolStripMenuItem149
			// 
			toolStripMenuItem149.Checked = true;
			toolStripMenuItem149.CheckState = CheckState.Checked;
			toolStripMenuItem149.Name = "toolStripMenuItem149";
			toolStripMenuItem149.Size = new Size(197, 22);
			toolStripMenuItem149.Tag = "EnableTooltips";
			toolStripMenuItem149.Text = "Enable Tooltips";
			toolStripMenuItem149.Click += OnContextMenu_Click;
			// 
			// contextMSImageFile
			// 
			contextMSImageFile.Items.AddRange(new ToolStripItem[] { toolStripMenuItem152, toolStripSeparator27, toolStripMenuItem153, toolStripMenuItem154, toolStripSeparator84, toolStripMenuItem155, toolStripMenuItem156, toolStripSeparator86, toolStripMenuItem157, toolStripMenuItem158, toolStripSeparator91, toolStripMenuItem159, toolStripSeparator92, toolStripMenuItem160 });
			contextMSImageFile.Name = "contextMenuStrip1";
			contextMSImageFile.Size = new Size(198, 254);
			contextMSImageFile.Opening += OnContextMenuOpening;
			// 
			// toolStripMenuItem152
			// 
			toolStripMenuItem152.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.Delete;
			toolStripMenuItem152.Name = "toolStripMenuItem152";
			toolStripMenuItem152.ShortcutKeys = Keys.Delete;
			toolStripMenuItem152.Size = new Size(197, 22);
			toolStripMenuItem152.Tag = "Delete";
			toolStripMenuItem152.Text = "Delete";
			toolStripMenuItem152.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator27
			// 
			toolStripSeparator27.Name = "toolStripSeparator27";
			toolStripSeparator27.Size = new Size(194, 6);
			// 
			// toolStripMenuItem153
			// 
			toolStripMenuItem153.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.BuildProject;
			toolStripMenuItem153.Name = "toolStripMenuItem153";
			toolStripMenuItem153.ShortcutKeys = Keys.F7;
			toolStripMenuItem153.Size = new Size(197, 22);
			toolStripMenuItem153.Tag = "Build";
			toolStripMenuItem153.Text = "Build project";
			toolStripMenuItem153.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem154
			// 
			toolStripMenuItem154.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.Brush;
			toolStripMenuItem154.ImageTransparentColor = Color.Silver;
			toolStripMenuItem154.Name = "toolStripMenuItem154";
			toolStripMenuItem154.Size = new Size(197, 22);
			toolStripMenuItem154.Tag = "CleanOutput";
			toolStripMenuItem154.Text = "Clean Output";
			toolStripMenuItem154.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator84
			// 
			toolStripSeparator84.Name = "toolStripSeparator84";
			toolStripSeparator84.Size = new Size(194, 6);
			// 
			// toolStripMenuItem155
			// 
			toolStripMenuItem155.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.DeployProject;
			toolStripMenuItem155.Name = "toolStripMenuItem155";
			toolStripMenuItem155.ShortcutKeys = Keys.F5 | Keys.Control;
			toolStripMenuItem155.Size = new Size(197, 22);
			toolStripMenuItem155.Tag = "Deploy";
			toolStripMenuItem155.Text = "Deploy project";
			toolStripMenuItem155.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem156
			// 
			toolStripMenuItem156.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.Properties;
			toolStripMenuItem156.Name = "toolStripMenuItem156";
			toolStripMenuItem156.Size = new Size(197, 22);
			toolStripMenuItem156.Tag = "Properties";
			toolStripMenuItem156.Text = "Properties";
			toolStripMenuItem156.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator86
			// 
			toolStripSeparator86.Name = "toolStripSeparator86";
			toolStripSeparator86.Size = new Size(194, 6);
			// 
			// toolStripMenuItem157
			// 
			toolStripMenuItem157.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.Find;
			toolStripMenuItem157.Name = "toolStripMenuItem157";
			toolStripMenuItem157.ShortcutKeys = Keys.F | Keys.Control;
			toolStripMenuItem157.Size = new Size(197, 22);
			toolStripMenuItem157.Tag = "Find";
			toolStripMenuItem157.Text = "Find";
			toolStripMenuItem157.Click += OnContextMenu_Click;
			// 
			// toolStripMenuItem158
			// 
			toolStripMenuItem158.Image = global::Solnolia.JVWorkspaceView.Properties.Resources.GotoObject;
			toolStripMenuItem158.Name = "toolStripMenuItem158";
			toolStripMenuItem158.ShortcutKeys = Keys.G | Keys.Control;
			toolStripMenuItem158.Size = new Size(197, 22);
			toolStripMenuItem158.Tag = "GotoObject";
			toolStripMenuItem158.Text = "Goto Object";
			toolStripMenuItem158.Click += OnContextMenu_Click;
			// 
			// toolStripSeparator91
			// 
			toolStripSeparator91.Name = "toolStripSeparator91";
			toolStripSeparator91.Size = new Size(194, 6);
			// 
			// toolStripMenuItem159
			// 
			toolStripMenuItem159.DropDown = contextMSBookmark;
			toolStripMenuItem159.Name = "toolStripMenuItem159";
			toolStripMenuItem159.Size = new Size(197, 22);
			toolStripMenuItem159.Text = "Bookmarks...";
			// 
			// toolStripSeparator92
			// 
			toolStripSeparator92.Name = "toolStripSeparator92";
			toolStripSeparator92.Size = new Size(194, 6);
			// 
			// toolStripMenuItem160
			// 
			toolStripMenuItem160.Checked = true;
			toolStripMenuItem160.CheckState = CheckState.Checked;
			toolStripMenuItem160.Name = "toolStripMenuItem160";
			toolStripMenuItem160.Size = new Size(197, 22);
			toolStripMenuItem160.Tag = "EnableTooltips";
			toolStripMenuItem160.Text = "Enable Tooltips";
			toolStripMenuItem160.Click += OnContextMenu_Click;
			// 
			// JVWorkspaceView
			// 
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(m_TreeView);
			Name = "JVWorkspaceView";
			Size = new Size(411, 285);
			contextMSWorkspace.ResumeLayout(false);
			contextMSBookmark.ResumeLayout(false);
			contextMSProject.ResumeLayout(false);
			contextMSVisualization.ResumeLayout(false);
			contextMSResource.ResumeLayout(false);
			contextMSSystemResource.ResumeLayout(false);
			contextMSMask.ResumeLayout(false);
			contextMSCommService.ResumeLayout(false);
			contextMSTagDB.ResumeLayout(false);
			contextMSObject.ResumeLayout(false);
			contextMSEvent.ResumeLayout(false);
			contextMSMacro.ResumeLayout(false);
			contextMSAttributes.ResumeLayout(false);
			contextMSFolder.ResumeLayout(false);
			contextMSOtherFile.ResumeLayout(false);
			contextMSImageFile.ResumeLayout(false);
			ResumeLayout(false);
		}
	}
}
