/*
 * Builds a LibraryManager configuration panel with a Common tab and a Shortcuts tab, each holding
 * a JVConfigurationTLP of labelled rows filled from Settings.Default and the stored last client
 * state. Clicking a shortcut row's button opens one shared JVShortcutSelection popup under that
 * row, and its selected or aborted events write back to whichever text box
 * m_ShortCutSelectionTextBox is tracking. SaveConfiguration reads the rows back by control name,
 * folds them into Settings.Default and the client state, and saves once per instance. Disposal
 * work runs only through DisposeConfiguration, which briefly raises m_Disposed so the gated
 * Dispose overloads act.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;

using Solnolia.Controls;
using Solnolia.Controls.ViewClasses;
using Solnolia.Controls.ViewClasses.ShortCutSelection;
using Solnolia.JVDotNetApplications.LibMgrClient.Classes;
using Solnolia.JVDotNetApplications.Properties;


namespace Solnolia.JVDotNetApplications.LibMgrClientConfiguration
{
	#region default declarations

	/// <summary>
	/// This class defines the LibraryManager configuration view.
	/// </summary>
	[ComVisible(false)]
	public class JVLibMgrConfiguration : UserControl
	{
		#region private constants

		/// <summary>Identifier of Common property TLP tab</summary>
		private const string m_strOpenControlConfigAutomatically = "OpenControlConfigAutomatically";
		/// <summary>
		/// Each name here is given to a row control and matched in SaveCommonPopertyTLPTab's
		/// switch; for Author, Company and OpenControlConfigAutomatically the same string is also
		/// the Settings.Default property written through the indexer, so renaming one side breaks
		/// the save.
		/// </summary>
		private const string m_strUseLocalUserConfiguration = "UseLocalUserConfiguration";
		private const string m_strUseLastUsedUserSettings = "LibMgr_UseLastUsedUserSettings";
		private const string m_strAuthor = "Author";
		private const string m_strCompany = "Company";
		private const string m_strSearchForCounter = "SearchForCounter";
		private const string m_strCreateSelection = "CreateSelection";
		private const string m_strPathDelimiter = "PathDelimiter";
		private const string m_strCaseSensitiveSorting = "CaseSensitiveSorting";
		private const string m_strControlsInFrontOfFolders = "ControlsInFrontOfFolders";
		private const string m_strDescendingOrder = "DescendingOrder";
		/// <summary>Identifier of Shortcuts TLP tab</summary>
		private const string m_strClientDragDropCopyKey = "ClientDragDropCopyKey";
		/// <summary>
		/// SaveShortcutsTLPTab passes shortcut row names straight to the Settings.Default indexer,
		/// so each must name a settings property that accepts a JVShortcut.
		/// </summary>
		private const string m_strClientDragDropMoveKey = "ClientDragDropMoveKey";
		private const string m_strDeleteKey = "DeleteKey";
		private const string m_strCreateNewDirectoryKey = "CreateNewDirectoryKey";
		private const string m_strControlConfigurationKey = "ControlConfigurationKey";
		private const string m_strCreateNewLibraryKey = "CreateNewLibraryKey";
		private const string m_strExportLibraryKey = "ExportLibraryKey";
		private const string m_strExportToNewLibKey = "ExportToNewLibKey";
		private const string m_strImportLibraryKey = "ImportLibraryKey";
		private const string m_strViewSelectionKey = "ViewSelectionKey";
		/// <summary>Defines BringToFront interval in milliseconds</summary>
		private const int BringWindowToFrontInterval = 500;
		#endregion

		/// <summary>Containing all common property controls</summary>
		private JVConfigurationTLP m_CommonPopertyTLP;
		/// <summary>Containing all shortcut selection controls</summary>
		private JVConfigurationTLP m_ShortcutsTLP;

		/// <summary>
		/// One popup is reused for every shortcut row and is moved under whichever row's button was
		/// clicked.
		/// </summary>
		private JVShortcutSelection m_ShortCutSelection;
		/// <summary>
		/// The text box the popup is currently editing, or null when there is none; the selected
		/// and aborted handlers act only while it is set, and they clear it afterwards.
		/// </summary>
		private JVExtendedTextBox m_ShortCutSelectionTextBox;
		/// <summary>
		/// Working copy of Settings.Default.LastClientState read at construction; the Common tab
		/// rows take values from it, and SaveCommonPopertyTLPTab writes into it before storing it
		/// back.
		/// </summary>
		private JvClientState m_ActualClientState;

		//Timer used to bring the window to front asynchronously.
		private Timer m_BringWindowToFrontTimer;

		//Prevents from saving configuration twice
		private bool m_ConfigAlreadySaved;
		/// <summary>
		/// Gate for both Dispose overloads: they do work only while this is true, which
		/// DisposeConfiguration arranges for the length of one Dispose(true) call.
		/// </summary>
		private bool m_Disposed;

		private System.ComponentModel.IContainer components;
		private Button bDefaultConfig;
		private GroupBox ConfigBox;
		private TabControl ConfigTabControl;
		private TabPage CommonPropertyTab;
		private TabPage ShortcutsTab;

		#region constructor
		/// <summary>
		/// Initialize all used view controls.
		/// </summary>
		public JVLibMgrConfiguration(bool showConfigWindow)
		{
			// The tab control and tab pages used below are created here, so this must run first.
			InitializeComponent();
			Text = "LibraryManager";
			// Loaded before the Common tab is built, because its selection, delimiter and sorting
			// rows take their initial values from this state.
			m_ActualClientState = Settings.Default.LastClientState;

			ConfigTabControl.ShowToolTips = true;
			ShortcutsTab.ToolTipText = Resources.ShortcutsTabToolTipText;
			CommonPropertyTab.ToolTipText = Resources.CommonPropertyTabToolTipText;

			SuspendLayout();

			// Rows are sized from each tab's current client area, and OnSizeChanged keeps their
			// widths in step afterwards.
			CreateAndInitCommonPopertyTLP(CommonPropertyTab.ClientSize);
			CreateAndInitShortcutsTLP(ShortcutsTab.ClientSize);

			m_ShortCutSelection = new JVShortcutSelection();
			m_ShortCutSelection.Padding = Padding.Empty;
			// The popup is created here and kept hidden until a shortcut button is clicked.
			m_ShortCutSelection.CreateControl();
			m_ShortCutSelection.Visible = false;
			// The selected and aborted handlers apply their result to m_ShortCutSelectionTextBox,
			// while Deactivate only repaints this control.
			m_ShortCutSelection.ShortCutSelected += m_ShortCutSelection_ShortCutSelected;
			m_ShortCutSelection.ShortCutSelectionAborted += m_ShortCutSelection_ShortCutSelectionAborted;
			m_ShortCutSelection.Deactivate += m_ShortCutSelection_Deactivate;

			// Set view visibility according to showConfigWindow
			//
			Visible = showConfigWindow;

			ResumeLayout(true); // Perform layout change after initialization
		}

		void m_ShortCutSelection_Deactivate(object sender, EventArgs e)
		{
			Refresh();
		}

		/// <summary>
		/// Cleanup all controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Does nothing unless DisposeConfiguration has set m_Disposed, so a plain Dispose() or
			// disposal through a container leaves the components, timer and popup in place.
			if (m_Disposed)
			{
				if (disposing)
				{
					if (components != null)
					{
						components.Dispose();
					}
					// The timer is stopped before disposal and the field is cleared, so
					// BringWindowToFront_Async's null check sees it gone and a later
					// BringWindowToFront creates a new one.
					if (m_BringWindowToFrontTimer != null)
					{
						m_BringWindowToFrontTimer.Stop();
						m_BringWindowToFrontTimer.Dispose();
						m_BringWindowToFrontTimer = null;
					}
					// The popup is created in the constructor and not added to components, so it
					// is released here separately.
					if (m_ShortCutSelection != null)
					{
						m_ShortCutSelection.Dispose();
					}
				}
				base.Dispose(disposing);
			}
		}

		/// <summary>
		/// Hides Control.Dispose only for calls made through this type; like the override, it acts
		/// only while m_Disposed is true.
		/// </summary>
		public new void Dispose()
		{
			if (m_Disposed)
			{
				base.Dispose();
			}
		}

		#endregion

		/// <summary>
		/// Throws away both row tables and rebuilds them from the values now in Settings.Default
		/// and m_ActualClientState, which discards unsaved edits on either tab.
		/// </summary>
		private void bDefaultConfig_Click(object sender, EventArgs e)
		{
			// Both tabs are hidden while their tables are replaced, and only the selected one is
			// shown again afterwards.
			CommonPropertyTab.Hide();
			ShortcutsTab.Hide(); //Destroy and recreate configuration panel

			SuspendLayout();
			m_CommonPopertyTLP.Dispose();
			m_ShortcutsTLP.Dispose();
			CreateAndInitCommonPopertyTLP(CommonPropertyTab.ClientSize);
			CreateAndInitShortcutsTLP(ShortcutsTab.ClientSize);
			ConfigTabControl.SelectedTab.Show();
			ResumeLayout(false); // Perform layout change after initialization
		}

		/// <summary>
		/// Adds one shortcut row whose extended text box carries the JVShortcut as its text; a null
		/// setting becomes an empty JVShortcut so the box never starts from null.
		/// </summary>
		private void CreateShortCutRow(JVConfigurationTLP tlb, string name, JVShortcut defaultKey, string label, string tooltip)
		{
			if (defaultKey == null)
			{
				defaultKey = new JVShortcut();
			}
			var extendedTb = new JVExtendedTextBox(defaultKey);
			// The row's name, one of the shortcut constants, becomes its settings key on save.
			extendedTb.Name = name;

			extendedTb.Text = defaultKey.ToString();
			// Every shortcut box shares one click handler, which aims the shared popup at that
			// box.
			extendedTb.ButtonClicked += extendedTb_ButtonClicked;

			tlb.AddRow(SupportedRowControls.ExtendedTextBox, extendedTb, label, tooltip);
		}

		private void CreateAndInitShortcutsTLP(Size tlpSize)
		{
			var columnStyles = new[] { 
				new ColumnStyle(SizeType.Percent, 65), //Row label 
				new ColumnStyle(SizeType.Percent, 35) //All remaining controls		
		};

			m_ShortcutsTLP = new JVConfigurationTLP(tlpSize, columnStyles);
			ShortcutsTab.Controls.Add(m_ShortcutsTLP);

			// All eight shortcut rows below belong to this one group, which EndGroupRow closes.
			m_ShortcutsTLP.StartGroupRow(Resources.ShortcutsGroupDescription,
																	 Resources.ShortcutsTabToolTipText,
																	 Resources.ShortcutsGroupLabel);

			CreateShortCutRow(m_ShortcutsTLP, m_strDeleteKey, Settings.Default.DeleteKey,
																												Resources.DeleteKeyLabel,
																												Resources.DeleteKeyToolTip);
			CreateShortCutRow(m_ShortcutsTLP, m_strControlConfigurationKey, Settings.Default.ControlConfigurationKey,
																												Resources.ControlConfigurationKeyLabel,
																												Resources.ControlConfigurationKeyToolTip);

			CreateShortCutRow(m_ShortcutsTLP, m_strExportToNewLibKey, Settings.Default.ExportToNewLibKey,
																												Resources.ExportToNewLibKeyLabel,
																												Resources.ExportToNewLibKeyToolTip);
			CreateShortCutRow(m_ShortcutsTLP, m_strCreateNewLibraryKey, Settings.Default.CreateNewLibraryKey,
																												Resources.CreateNewLibraryKeyLabel,
																												Resources.CreateNewLibraryKeyToolTip);
			CreateShortCutRow(m_ShortcutsTLP, m_strCreateNewDirectoryKey, Settings.Default.CreateNewDirectoryKey,
																												Resources.CreateNewDirectoryKeyLabel,
																												Resources.CreateNewDirectoryKeyToolTip);
			CreateShortCutRow(m_ShortcutsTLP, m_strImportLibraryKey, Settings.Default.ImportLibraryKey,
																												Resources.ImportLibraryKeyLabel,
																												Resources.ImportLibraryKeyToolTip);
			CreateShortCutRow(m_ShortcutsTLP, m_strExportLibraryKey, Settings.Default.ExportLibraryKey,
																												Resources.ExportLibraryKeyLabel,
																												Resources.ExportLibraryKeyToolTip);
			CreateShortCutRow(m_ShortcutsTLP, m_strViewSelectionKey, Settings.Default.ViewSelectionKey,
																												Resources.ViewSelectionKeyLabel,
																												Resources.ViewSelectionKeyToolTip);

			m_ShortcutsTLP.EndGroupRow();

			m_ShortcutsTLP.Dock = DockStyle.Fill;
		}

		/// <summary>
		/// Restores the tracked box to the popup's default, which extendedTb_ButtonClicked set from
		/// that box's data when the popup opened.
		/// </summary>
		void m_ShortCutSelection_ShortCutSelectionAborted()
		{
			//Reset button keys to original values
			if (m_ShortCutSelectionTextBox != null)
			{
				var original = m_ShortCutSelection.GetDefaultShortcut();
				m_ShortCutSelectionTextBox.Text = original.ToString();
				m_ShortCutSelectionTextBox.OnButtonClickedData = original;
				m_ShortCutSelectionTextBox = null;
			}
		}

		/// <summary>
		/// Text and data are both replaced so that they agree, and clearing the field ends this
		/// editing session.
		/// </summary>
		void m_ShortCutSelection_ShortCutSelected()
		{
			//Apply the new shortcut to the edited text box
			if (m_ShortCutSelectionTextBox != null)
			{
				var newSelectedSc = m_ShortCutSelection.GetCreatedShortcut();
				m_ShortCutSelectionTextBox.Text = newSelectedSc.ToString();
				m_ShortCutSelectionTextBox.OnButtonClickedData = newSelectedSc;
				m_ShortCutSelectionTextBox = null;
			}
		}

		private void extendedTb_ButtonClicked(object sender, EventArgs e)
		{
			// Only the exact JVExtendedTextBox type is accepted: GetType().Equals rejects
			// subclasses as well as null senders.
			if ((sender == null) || (sender.GetType().Equals(typeof(JVExtendedTextBox)) == false))
			{
				return;
			}

			var extendedTb = (JVExtendedTextBox)sender;

			//Check if class is already handling another button, abort old
			if (m_ShortCutSelection.Visible)
			{
				//Disable cancellation
				m_ShortCutSelection.Hide();

				//Handle up old button
				if (m_ShortCutSelectionTextBox != null)
				{
					// Clicking the same box again acts as a toggle: the popup stays hidden and the
					// box keeps the data it already had.
					if (extendedTb.Equals(m_ShortCutSelectionTextBox))
					{
						//We are already handling the button, so exit
						m_ShortCutSelectionTextBox = null;
						return;
					}

					// When switching boxes, whatever the popup had built is committed to the
					// previous box before the popup is retargeted.
					var newSelectedSc = m_ShortCutSelection.GetCreatedShortcut();
					m_ShortCutSelectionTextBox.OnButtonClickedData = newSelectedSc;
					m_ShortCutSelectionTextBox.Text = newSelectedSc.ToString();
				}
			}

			//Handle up new button
			m_ShortCutSelectionTextBox = extendedTb;
			// The tracked box and the popup default are set before the visibility check below, so
			// they stay set even when the popup is not shown.
			m_ShortCutSelection.SetDefaultShortcut((JVShortcut)extendedTb.OnButtonClickedData);

			//Translate coordinates to DisplayPoint
			var windowPosition = extendedTb.Parent.PointToScreen(extendedTb.Location);

			//Check if the left top point will be at the lower right on the extendedButton
			var outerTopLeftPoint = PointToClient(windowPosition);
			// The box's top-left corner is converted from its parent's coordinates to screen
			// coordinates and then into this control's coordinates; if it falls outside the client
			// rectangle, the popup is not shown.
			if (ClientRectangle.Contains(outerTopLeftPoint) == false)
			{
				return;
			}

			//Calculate new window position
			var newWindowPosition = new Point(windowPosition.X + extendedTb.Width - m_ShortCutSelection.Width - 2, windowPosition.Y + extendedTb.Height + 1);

			//Show window
			m_ShortCutSelection.Location = newWindowPosition;
			// The popup is placed with its right edge 2 pixels inside the box's right edge and its
			// top 1 pixel below the box; for a box at screen (100, 200), 120 by 20, and a popup
			// 200 wide, that is (18, 221).
			m_ShortCutSelection.Show();
			m_ShortCutSelection.BringToFront();
			m_ShortCutSelection.Activate(); //Go into Modal state and wait for mouse or key events...
		}

		/// <summary>
		/// Builds the Common tab's three groups (general options, user details and sorting order),
		/// naming each row's control with the constant that SaveCommonPopertyTLPTab switches on.
		/// </summary>
		private void CreateAndInitCommonPopertyTLP(Size tlpSize)
		{
			// Define TLP layout and add it to common property TabPage control
			//
			ColumnStyle[] columnStyles = new[] { 
			new ColumnStyle(SizeType.Percent, 65), 
			new ColumnStyle(SizeType.Percent, 35) };
			m_CommonPopertyTLP = new JVConfigurationTLP(tlpSize, columnStyles);
			CommonPropertyTab.Controls.Add(m_CommonPopertyTLP);

			// Defines how the control should be resized if the container control is resized
			//
			m_CommonPopertyTLP.Dock = DockStyle.Fill;

			// Add common property control's
			//
			m_CommonPopertyTLP.StartGroupRow(Solnolia.JVDotNetApplications.Properties.Resources.CommonSettingsGroupLabel,
																			 Solnolia.JVDotNetApplications.Properties.Resources.CommonPropertyTabToolTipText,
																			 null);
			{
				var openControlConfigCkBox = new CheckBox();
				// Initial values come partly from Settings.Default and partly from
				// m_ActualClientState, and the save routine writes each one back to the same
				// place.
				openControlConfigCkBox.Checked = Settings.Default.OpenControlConfigAutomatically;
				openControlConfigCkBox.Name = m_strOpenControlConfigAutomatically;
				// The checkbox text stays empty because the row label supplies the caption.
				openControlConfigCkBox.Text = "";
				m_CommonPopertyTLP.AddRow(SupportedRowControls.CheckBoxRow, openControlConfigCkBox,
																	Resources.OpenControlConfigAutomaticallyLabel,
																	Resources.OpenControlConfigAutomaticallyToolTip);
			}

			{
				var createSelectionCkBox = new CheckBox();
				createSelectionCkBox.Checked = m_ActualClientState.CreateSelection;
				createSelectionCkBox.Name = m_strCreateSelection;
				createSelectionCkBox.Text = "";
				m_CommonPopertyTLP.AddRow(SupportedRowControls.CheckBoxRow, createSelectionCkBox,
																	Resources.state_CreateSelectionLabel,
																	Resources.state_CreateSelectionToolTip);
			}

			{
				var pathDelimiterTb = new TextBox();
				pathDelimiterTb.Name = m_strPathDelimiter;
				pathDelimiterTb.Text = m_ActualClientState.PathDelimiter;
				m_CommonPopertyTLP.AddRow(SupportedRowControls.TextBoxRow, pathDelimiterTb,
																	Resources.state_PathDelimiterLabel,
																	Resources.state_PathDelimiterToolTip);
			}

			{
				var searchForCounter = new TextBox();
				searchForCounter.Name = m_strSearchForCounter;
				// Shown as free text; the value is parsed and range-checked only in
				// SaveCommonPopertyTLPTab.
				searchForCounter.Text = Properties.Settings.Default.SearchForComboBoxItemsCounter.ToString();
				m_CommonPopertyTLP.AddRow(SupportedRowControls.TextBoxRow, searchForCounter,
																	Resources.SearchForComboBoxItemCounterLabel,
																	Resources.SearchForComboBoxItemCounterToolTip);
			}
			m_CommonPopertyTLP.EndGroupRow();

			m_CommonPopertyTLP.StartGroupRow(Resources.UserSettingsGroupLabel,
																			 Resources.UserSettingsGroupToolTip,
																			 null);
			{
				var authorTb = new TextBox();
				authorTb.Text = Settings.Default.Author;
				authorTb.Name = m_strAuthor;
				m_CommonPopertyTLP.AddRow(SupportedRowControls.TextBoxRow, authorTb,
																	Resources.AuthorLabel,
																	Resources.AuthorToolTip);
			}
			{
				var companyTb = new TextBox();
				companyTb.Text = Settings.Default.Company;
				companyTb.Name = m_strCompany;
				m_CommonPopertyTLP.AddRow(SupportedRowControls.TextBoxRow, companyTb,
																  Resources.CompanyLabel,
																  Resources.CompanyToolTip);
			}
			m_CommonPopertyTLP.EndGroupRow();

			m_CommonPopertyTLP.StartGroupRow(Resources.SortingOrderGroupLabel,
				 Resources.SortingOrderGroupToolTip,null);
			{
				var caseSenstiveSortingCkBox = new CheckBox();
				// The three sorting flags are shown as separate checkboxes but are saved together
				// as one new JVSortingOrder.
				caseSenstiveSortingCkBox.Checked = m_ActualClientState.SortingOrder.CaseSensitiveSorting;
				caseSenstiveSortingCkBox.Name = m_strCaseSensitiveSorting;
				caseSenstiveSortingCkBox.Text = "";
				m_CommonPopertyTLP.AddRow(SupportedRowControls.CheckBoxRow, caseSenstiveSortingCkBox, 
					Resources.state_SortingOrder_CaseSensitiveSortingLabel,
					Resources.state_SortingOrder_CaseSensitiveSortingToolTip);
			}
			{
				var controlsInFrontOfFoldersCkBox = new CheckBox();
				controlsInFrontOfFoldersCkBox.Checked = m_ActualClientState.SortingOrder.ControlsInFrontOfFolders;
				controlsInFrontOfFoldersCkBox.Name = m_strControlsInFrontOfFolders;
				controlsInFrontOfFoldersCkBox.Text = "";
				m_CommonPopertyTLP.AddRow(SupportedRowControls.CheckBoxRow, controlsInFrontOfFoldersCkBox, 
					Resources.state_SortingOrder_ControlsInFrontOfFoldersLabel,
					Resources.state_SortingOrder_ControlsInFrontOfFoldersToolTip);
			}
			{
				var descendingOrderCkBox = new CheckBox();
				descendingOrderCkBox.Checked = m_ActualClientState.SortingOrder.DescendingOrder;
				descendingOrderCkBox.Name = m_strDescendingOrder;
				descendingOrderCkBox.Text = "";
				m_CommonPopertyTLP.AddRow(SupportedRowControls.CheckBoxRow, descendingOrderCkBox, 
					Resources.state_SortingOrder_DescendingOrderLabel,
					Resources.state_SortingOrder_DescendingOrderToolTip);
			}
			m_CommonPopertyTLP.EndGroupRow();

			// Set common property control size
			//
			m_CommonPopertyTLP.Width = tlpSize.Width;

			// Enable auto scroll mode
			//
			CommonPropertyTab.AutoScroll = true;
		}

		/// <summary>
		/// This method will create the GUI.
		/// </summary>
		/// <param name="show">
		/// <i>true</i>: create a handle and show the GUI<br/>
		/// <i>false</i>: create only a handle for the GUI, but don't show it
		/// </param>
		/// <returns>HWND of this window. If no handle was created, it will be NULL.</returns>
		public IntPtr createHWND(bool show)
		{
			// A handle is created only when none exists yet, so repeated calls reuse the same
			// window and only change its visibility.
			if (IsHandleCreated == false)
			{
				if (show)
				{
					//show is used as a flag here to indicate if the window should be created at this time
					this.CreateControl();
				}
				else
				{
					// CreateHandle builds this control's window handle directly, without making it
					// visible.
					this.CreateHandle();
				}
			}

			Visible = show;

			// Checked again after the creation branch; if no handle exists, callers get
			// IntPtr.Zero.
			if (IsHandleCreated == false)
			{
				return IntPtr.Zero;
			}
			return Handle;

		}

		/// <summary>
		/// Runs Dispose(true) with the gate open and then closes it again, so a later call can
		/// repeat the teardown.
		/// </summary>
		public void DisposeConfiguration()
		{
			if (!m_Disposed)
			{
				m_Disposed = true;
				Dispose(true);

				//immediately reset, so the dispose function can be called again
				m_Disposed = false;
			}
		}

		/// <summary>
		/// OnSizeChange
		/// </summary>
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			// The null checks are needed because InitializeComponent sets Size, which raises this
			// event before the constructor has created either table.
			if(m_ShortcutsTLP != null)
				m_ShortcutsTLP.Width = ShortcutsTab.ClientSize.Width;
			if (m_CommonPopertyTLP != null)
				m_CommonPopertyTLP.Width = CommonPropertyTab.ClientSize.Width;
		}

		/// <summary>
		/// Brings window to front asynchronously.
		/// </summary>
		public void BringWindowToFront()
		{
			//Needed to get window in foreground
			if (m_BringWindowToFrontTimer == null)
			{
				// The timer is created once on first use and then reused; each call starts it and
				// the tick stops it, giving one delayed bring-to-front per call.
				m_BringWindowToFrontTimer = new Timer();
				m_BringWindowToFrontTimer.Interval = BringWindowToFrontInterval;
				m_BringWindowToFrontTimer.Tick += BringWindowToFront_Async;
			}
			m_BringWindowToFrontTimer.Start();
		}

		private void BringWindowToFront_Async(object sender, EventArgs e)
		{
			// Runs one interval (500 ms) after BringWindowToFront, then stops the timer so it does
			// not repeat.
			BringToFront();
			Show();
			if (m_BringWindowToFrontTimer != null)
			{
				m_BringWindowToFrontTimer.Stop();
			}
		}

		/// <summary>
		/// Immediate counterpart to BringWindowToFront; passing false only hides the control.
		/// </summary>
		public void ShowWindow(bool show)
		{
			if (show)
			{
				BringToFront();
				Show();
			}
			else
			{
				Hide();
			}
		}

	#region SaveConfiguration and its subfunctions
		public void SaveConfiguration()
		{
			// The flag is set before any work, so every later call does nothing, including one
			// that follows a failure or an exception.
			if (m_ConfigAlreadySaved == false)
			{
				//set first, because function may be called twice
				m_ConfigAlreadySaved = true;
				try
				{
					// A false result from either tab is only traced, and the settings are still
					// saved; an exception, such as a failed cast of a row value, skips
					// Settings.Default.Save and is only traced.
					if (SaveCommonPopertyTLPTab() == false)
					{
						Trace.WriteLine("SaveCommonPopertyTLPTab failed!");
					}
					if (SaveShortcutsTLPTab() == false)
					{
						Trace.WriteLine("SaveShortcutsTLPTab failed!");
					}
					Settings.Default.Save();
				}
				catch (Exception ex)
				{
					Trace.WriteLine("SaveConfiguration Error: " + ex.ToString());
				}
			}
		}

		/// <summary>
		/// Returns false when the table is missing or ReturnRows reports a negative count;
		/// otherwise it copies each row into Settings.Default or m_ActualClientState by name and
		/// returns true.
		/// </summary>
		private bool SaveCommonPopertyTLPTab()
		{
			if (m_CommonPopertyTLP == null)
			{
				return false;
			}

			string[] configNames = null;
			object[] configValues = null;
			int iNumConfigurations = -1;

			iNumConfigurations = m_CommonPopertyTLP.ReturnRows(out configNames, out configValues);

			if (iNumConfigurations < 0)
			{//no configurations in common property control
				return false;
			}

			// The sorting flags are gathered across the loop and default to false, so a missing
			// row saves that flag as false.
			bool caseSensitiveSorting = false;
			bool controlsInFrontOfFolders = false;
			bool descendingOrder = false;

			//Save all important common configurations
			for (int i = 0; i < iNumConfigurations; i++)
			{
				switch (configNames[i])
				{
					case m_strAuthor:
					case m_strCompany:
						// These case labels equal Settings property names, so the row name indexes
						// Settings.Default directly.
						Settings.Default[configNames[i]] = (string)configValues[i];
						break;
					case m_strOpenControlConfigAutomatically:
					case m_strUseLastUsedUserSettings:
						Settings.Default[configNames[i]] = (bool)configValues[i];
						break;
					case m_strCreateSelection :
						m_ActualClientState.CreateSelection = (bool)configValues[i];
						break;
					case m_strPathDelimiter:
						m_ActualClientState.PathDelimiter = (string)configValues[i];
						break;
					case m_strCaseSensitiveSorting:
						caseSensitiveSorting = (bool)configValues[i];
						break;
					case m_strControlsInFrontOfFolders:
						controlsInFrontOfFolders = (bool)configValues[i];
						break;
					case m_strDescendingOrder:
						descendingOrder = (bool)configValues[i];
						break;
					case m_strSearchForCounter:
						ushort cnt;
						// Only 1 to 100 is accepted, and anything else falls back to 10: "25"
						// saves 25, while "0", "250", "-3" or "abc" save 10.
						if (ushort.TryParse((string)configValues[i], out cnt) && (cnt > 0) && (cnt <= 100))
						{
							Settings.Default.SearchForComboBoxItemsCounter = cnt;
						}
						else
						{
							Settings.Default.SearchForComboBoxItemsCounter = 10;
						}
						break;
					default:
						// Rows with an empty name are skipped silently, and other unknown names
						// are only traced.
						if (!string.IsNullOrEmpty(configNames[i]))
						{
							Trace.WriteLine(string.Concat("SaveCommonPopertyTLPTab: Unknown control (Name: ", configNames[i], ") founded!!!"));
						}
						break;
				}
			}
			// The constructor arguments run case sensitivity, descending, then
			// controls-before-folders, which is not the checkbox order on the tab.
			m_ActualClientState.SortingOrder = new JVSortingOrder(caseSensitiveSorting, descendingOrder, controlsInFrontOfFolders);
			// The updated state goes into Settings.Default, but it is written to storage only by
			// the Save call in SaveConfiguration.
			Settings.Default.LastClientState = m_ActualClientState;
			return true;
		}

		private bool SaveShortcutsTLPTab()
		{
			if (m_ShortcutsTLP == null)
			{
				return false;
			}

			string[] configNames = null;
			object[] configValues = null;
			int iNumConfigurations = -1;

			iNumConfigurations = m_ShortcutsTLP.ReturnRows(out configNames, out configValues);

			if (iNumConfigurations < 0)
			{//no configurations in shortcuts control
				return false;
			}

			// Every row is treated as a shortcut: its name is the settings key, and its value must
			// cast to JVShortcut or the cast throws into SaveConfiguration's catch.
			for (int i = 0; i < iNumConfigurations; i++)
			{
				Settings.Default[configNames[i]] = (JVShortcut)configValues[i];
			}
			return true;
		}
	#endregion

		#region component designer generated code

		/// <summary>
		/// The Default button is anchored top-right inside the group box, above the tab control,
		/// which stretches with all four anchors; the whole control cannot shrink below 350 by 250.
		/// </summary>
		private void InitializeComponent()
		{
			this.bDefaultConfig = new System.Windows.Forms.Button();
			this.ConfigBox = new System.Windows.Forms.GroupBox();
			this.ConfigTabControl = new System.Windows.Forms.TabControl();
			this.CommonPropertyTab = new System.Windows.Forms.TabPage();
			this.ShortcutsTab = new System.Windows.Forms.TabPage();
			this.ConfigBox.SuspendLayout();
			this.ConfigTabControl.SuspendLayout();
			this.SuspendLayout();
			// 
			// bDefaultConfig
			// 
			this.bDefaultConfig.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.bDefaultConfig.Location = new System.Drawing.Point(357, 19);
			this.bDefaultConfig.Name = "bDefaultConfig";
			this.bDefaultConfig.Size = new System.Drawing.Size(76, 25);
			this.bDefaultConfig.TabIndex = 1;
			this.bDefaultConfig.Text = "&Default";
			this.bDefaultConfig.UseVisualStyleBackColor = true;
			this.bDefaultConfig.Click += new System.EventHandler(this.bDefaultConfig_Click);
			// 
			// ConfigBox
			// 
			this.ConfigBox.Controls.Add(this.bDefaultConfig);
			this.ConfigBox.Controls.Add(this.ConfigTabControl);
			this.ConfigBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ConfigBox.Location = new System.Drawing.Point(5, 5);
			this.ConfigBox.Margin = new System.Windows.Forms.Padding(0);
			this.ConfigBox.Name = "ConfigBox";
			this.ConfigBox.Size = new System.Drawing.Size(440, 293);
			this.ConfigBox.TabIndex = 0;
			this.ConfigBox.TabStop = false;
			this.ConfigBox.Text = "Configuration";
			// 
			// ConfigTabControl
			// 
			this.ConfigTabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.ConfigTabControl.Controls.Add(this.CommonPropertyTab);
			this.ConfigTabControl.Controls.Add(this.ShortcutsTab);
			this.ConfigTabControl.Location = new System.Drawing.Point(5, 33);
			this.ConfigTabControl.Name = "ConfigTabControl";
			this.ConfigTabControl.SelectedIndex = 0;
			this.ConfigTabControl.Size = new System.Drawing.Size(429, 254);
			this.ConfigTabControl.TabIndex = 0;
			// 
			// CommonPropertyTab
			// 
			this.CommonPropertyTab.BackColor = System.Drawing.SystemColors.Window;
			this.CommonPropertyTab.Location = new System.Drawing.Point(4, 22);
			this.CommonPropertyTab.Name = "CommonPropertyTab";
			this.CommonPropertyTab.Padding = new System.Windows.Forms.Padding(3);
			this.CommonPropertyTab.Size = new System.Drawing.Size(421, 228);
			this.CommonPropertyTab.TabIndex = 1;
			this.CommonPropertyTab.Text = "Common";
			// 
			// ShortcutsTab
			// 
			this.ShortcutsTab.BackColor = System.Drawing.SystemColors.Window;
			this.ShortcutsTab.Location = new System.Drawing.Point(4, 22);
			this.ShortcutsTab.Name = "ShortcutsTab";
			this.ShortcutsTab.Padding = new System.Windows.Forms.Padding(3);
			this.ShortcutsTab.Size = new System.Drawing.Size(421, 228);
			this.ShortcutsTab.TabIndex = 2;
			this.ShortcutsTab.Text = "Shortcuts";
			// 
			// JVLibMgrConfiguration
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.ConfigBox);
			this.DoubleBuffered = true;
			this.Margin = new System.Windows.Forms.Padding(0);
			this.MinimumSize = new System.Drawing.Size(350, 250);
			this.Name = "JVLibMgrConfiguration";
			this.Padding = new System.Windows.Forms.Padding(5);
			this.Size = new System.Drawing.Size(450, 303);
			this.ConfigBox.ResumeLayout(false);
			this.ConfigTabControl.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion
	}

	#endregion
}
