using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Solnolia.Controls.Configuration;
using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses;

namespace Solnolia.JVDotNetApplications.ProjectMgr.ValueItems.Dlgs
	{
	[System.Runtime.InteropServices.ComVisible(false)]
	public partial class DlgStringValue : StorableForm
		{
		#region Fields

		private readonly List<uint> _matchedIndexList = new List<uint>();

		private readonly Dictionary<uint, Panel> _dynamicMap = new Dictionary<uint, Panel>();

		private Font _boldFont;

		#endregion

		#region Properties

		public StringValue String
			{
			get;
			set;
			}

		public Project Project
			{
			get;
			set;
			}

		#endregion

		#region Construction

		/// <summary>
		/// Default constructor
		/// </summary>
		public DlgStringValue()
			{
			InitializeComponent();
			}

		#endregion

		#region Overriden Window methods

		protected override string GetXmlConfigName()
			{
			return "AlarmServiceDlgStringValue";
			}

		protected override void OnLoad(EventArgs e)
			{
			base.OnLoad(e);

			// handle the manual text changed event
			// so that the dynamics region is shown
			// when the comboboxes are visible
			richTextBoxString.TextChanged += TextBoxStringTextChanged;

			// Check on string
			if (String == null)
				return; // no string no show

			// Are there any nested values
			if (String.HasNestedDynamcis)
				{
				// Display all nested dynamic values
				foreach (var nestedDynamc in String.EnumerableNestedDynamcis())
					CreateDynamicControl(nestedDynamc.Key, nestedDynamc.Value);
				}

			richTextBoxString.Text = String.Text;
			}

		#endregion

		#region Event Handler

		private void TextBoxStringTextChanged(object sender, EventArgs e)
			{
			var dynamics = GetDynamicsInText();

			flowLayoutPanelDynamics.Controls.Clear();

			// no dynamics -> collapse dynamics view
			if (dynamics == null || dynamics.Count < 1)
				{
				splitContainer.Panel2Collapsed = true;
				return;
				}

			// sort for correct display
			dynamics.Sort();

			splitContainer.Panel2Collapsed = false;

			Panel dynamicPanel;

			// Create a control for each dynamic
			foreach (uint dynamic in dynamics)
				{
				dynamicPanel = CreateDynamicControl(dynamic, null);

				// resize container to width of flow lyout
				flowLayoutPanelDynamics.Controls.Add(dynamicPanel);
				dynamicPanel.Size = new Size(flowLayoutPanelDynamics.ClientSize.Width, dynamicPanel.Height);
				}
			}

		#endregion

		#region Processing Methods

		/// <summary>
		/// Extracts all containd Dynamic indizes in the current text
		/// <para>!! Searches only one nested level deep</para>
		/// </summary>
		/// <returns></returns>
		private List<uint> GetDynamicsInText()
			{
			string text = richTextBoxString.Text;

			// no text -> no dynamics
			if (string.IsNullOrWhiteSpace(text))
				return null;

			_matchedIndexList.Clear();

			richTextBoxString.SuspendLayout();

			// Store current cursor and select
			int selectionStart = richTextBoxString.SelectionStart;
			int selectionLength = richTextBoxString.SelectionLength;

			// Select all text
			richTextBoxString.SelectionStart = 0;
			richTextBoxString.SelectionLength = text.Length;
			richTextBoxString.SelectionColor = Color.Black;
			richTextBoxString.SelectionFont = richTextBoxString.Font;

			uint? index;

			// Get all nested value indices and colorize it
			foreach (Group nestedValueGroup in StringValue.EnumerableNestedValueGroup(text))
				{
				// Select dynamic index text
				richTextBoxString.SelectionStart = nestedValueGroup.Index;
				richTextBoxString.SelectionLength = nestedValueGroup.Length;

				// color it
				richTextBoxString.SelectionColor = Color.DarkRed;
				if (_boldFont == null)
					_boldFont = new Font(richTextBoxString.Font, FontStyle.Bold);
				richTextBoxString.SelectionFont = _boldFont;

				try
					{
					// Extract the nested value index
					if (!string.IsNullOrWhiteSpace(nestedValueGroup.Value))
						{
						index = StringValue.ExtractSingleIndexFromString(nestedValueGroup.Value);

						if (index.HasValue)
							_matchedIndexList.Add(index.Value);
						}
					}
				catch { Trace.WriteLine("Cannot extract index from value!"); }
				}

			// Restore the original cursor
			richTextBoxString.SelectionStart = selectionStart;
			richTextBoxString.SelectionLength = selectionLength;

			richTextBoxString.SelectionColor = Color.Black;
			richTextBoxString.SelectionFont = richTextBoxString.Font;

			richTextBoxString.ResumeLayout();

			return _matchedIndexList;
			}

		#endregion

		#region Control Creation

		/// <summary>
		/// Creates a Panel that contains a label
		/// with the overgiven number and a combobox
		/// with the possible dynamics
		/// </summary>
		/// <param name="dynamicIndex">Index number to be displayed</param>
		/// <param name="value">Value that should be displayed in the combocontrol</param>
		/// <returns>The newly created parent panel containing the newly created controls</returns>
		private Panel CreateDynamicControl(uint dynamicIndex, ValueItem value)
			{
			// Is a control already there for the overgiven number?
			Panel myPanel;
			if (_dynamicMap.TryGetValue(dynamicIndex, out myPanel))
				return myPanel; // if so return this control

			// A new control has to be created
			myPanel = new Panel();

			// Create label
			var myLabel = new Label
				              {
					              Text = dynamicIndex.ToString()
				              };

			// Create dynamic-combo
			var myCombobox = new ComboBox();

			// Init the tagvalue box
			SelectValue.InitCombobox(myCombobox, Project, SelectValueOptions.Resource | SelectValueOptions.AlarmValues);
			// Set the combobox value to overgiven  value
			// Hint: can be null too!
			SelectValue.SetComboboxValue(myCombobox, value);

			// Add the controls
			myPanel.Controls.Add(myLabel);
			myPanel.Controls.Add(myCombobox);

			// Set the Location
			myLabel.Location = new Point(0, 2);
			// This is important for the resizing -> update size after modifications
			using (Graphics labelGraphics = myLabel.CreateGraphics())
				myLabel.Size = new Size(
					(
						labelGraphics.MeasureString(myLabel.Text, myLabel.Font).ToSize().Width
						+ 15
					), // +15 Spacing in looks nicer ! ;)
					myCombobox.Height);

			myCombobox.Location = new Point(myLabel.Size.Width, 0);
			myCombobox.Size = new Size(flowLayoutPanelDynamics.ClientSize.Width - myLabel.Width, myCombobox.Height);

			// Set the panel size
			myPanel.Size = new Size(flowLayoutPanelDynamics.ClientSize.Width, myCombobox.Height);

			myCombobox.Anchor = AnchorStyles.Left | AnchorStyles.Right;

			myPanel.Margin = Padding.Empty;
			myPanel.Padding = Padding.Empty;

			_dynamicMap.Add(dynamicIndex, myPanel);

			return myPanel;
			}

		#endregion

		#region Resize

		protected override void OnResize(EventArgs e)
			{
			base.OnResize(e);

			foreach (Control item in flowLayoutPanelDynamics.Controls)
				{
				item.Size = new Size(flowLayoutPanelDynamics.ClientSize.Width, item.Height);
				}
			}

		#endregion

		#region Ok Pressed

		private void BOkClick(object sender, EventArgs e)
			{
			var nestedValues = new Dictionary<uint, ValueItem>();

			// are there any nested values in text?
			if (flowLayoutPanelDynamics.Controls.Count > 0 && !string.IsNullOrWhiteSpace(richTextBoxString.Text))
				{
				uint msgIndex;
				ComboBox msgIDValue;
				ValueItem valueItem;

				foreach (Control msgControl in flowLayoutPanelDynamics.Controls)
					{
					// Get index and value
					if (!uint.TryParse(msgControl.Controls[0].Text, out msgIndex))
						continue;

					msgIDValue = msgControl.Controls[1] as ComboBox;
					if (msgIDValue == null)
						continue;

					valueItem = msgIDValue.SelectedItem as ValueItem;

					if (valueItem == null)
						{
						// show an message box and cancel
						MessageBox.Show("Dynamic with the id: " + msgIndex + " has no value!");

						// stop closing this dlg
						DialogResult = DialogResult.None;
						return;
						}

					nestedValues[msgIndex] = valueItem;
					}
				}

			if (String == null)
				String = new StringValue();

			String.Text = richTextBoxString.Text.Replace("\n", Environment.NewLine);

			foreach (var nestedValue in nestedValues)
				String.SetNestedValue(nestedValue.Key, nestedValue.Value);

			// Close dlg with ok
			DialogResult = DialogResult.OK;
			}

		#endregion

		#region Help

		private void DlgStringValue_HelpButtonClicked(object sender, CancelEventArgs e)
			{
			MessageBox.Show("Please enter a string according to following formating rules:" + Environment.NewLine +
							"- Surround a index of a dynamic with {}" + Environment.NewLine +
							"- e.g. Set the dynamic in the window below to the correct resourceid");
			}
		#endregion
		}
	}
