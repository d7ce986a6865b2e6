/*
 * Modal dialog that edits an alarm trigger: its name, the source value that is watched, the
 * comparer and the trigger value it is compared with, the reset value, auto reset and the user
 * level needed to reset. The values are picked with the SelectValue comboboxes. OK needs a name and
 * a source value; it leaves the edited trigger untouched and gives a copy with the new values in
 * Trigger, which the caller puts in place of the old one.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Solnolia.Common.Components.Reflection;
using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses;
using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.AlarmService;
using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.AlarmService.TreeNodeItems;
using Solnolia.JVDotNetApplications.ProjectMgr.ValueItems;
using Solnolia.JVDotNetApplications.ProjectMgr.ValueItems.Dlgs;

namespace Solnolia.JVDotNetApplications.AlarmService.View_Classes
{
	/// <summary>
	/// The dialog works on a clone, so the TriggerItem it is given is never written and Cancel
	/// needs no undo.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class DlgTrigger : Form
	{
		/// <summary>
		/// The project of the alarm file, or null when no file is given. It is passed to
		/// SelectValue and ValueItem.Create so they can resolve values.
		/// </summary>
		private readonly Project _project;
		private readonly TriggerItem _trigger;
		internal readonly TextBox textBoxName = new TextBox { Location = new Point(110, 12), Width = 300 };
		internal readonly ComboBox comboBoxSource = new ComboBox { Location = new Point(110, 40), Width = 300 };
		/// <summary>
		/// DropDownList lets SelectedItem hold only one of the description strings added in the
		/// constructor, which ButtonOkClick maps back to an enum value.
		/// </summary>
		internal readonly ComboBox comboBoxComparer = new ComboBox { Location = new Point(110, 68), Width = 80, DropDownStyle = ComboBoxStyle.DropDownList };
		internal readonly CheckBox checkBoxNoCase = new CheckBox { Text = "Ignore &case", AutoSize = true, Location = new Point(200, 70) };
		internal readonly ComboBox comboBoxTrigger = new ComboBox { Location = new Point(110, 96), Width = 300 };
		internal readonly ComboBox comboBoxReset = new ComboBox { Location = new Point(110, 124), Width = 300 };
		internal readonly CheckBox checkBoxAutoReset = new CheckBox { Text = "&Auto reset", AutoSize = true, Location = new Point(110, 152) };
		/// <summary>
		/// The upper bound of uint.MaxValue keeps the value in range for the uint cast of
		/// ResetUserLevel in ButtonOkClick.
		/// </summary>
		internal readonly NumericUpDown numericUpDownResetLevel = new NumericUpDown { Location = new Point(110, 178), Width = 80, Maximum = uint.MaxValue };
		private readonly Label labelError = new Label { AutoSize = true, Location = new Point(12, 208), ForeColor = Color.Red };
		internal readonly Button buttonOk = new Button { Text = "OK", Location = new Point(254, 230) };
		internal readonly Button buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(335, 230) };

		/// <summary>
		/// alarmServiceFile may be null. The trigger must not be null, because its fields are read
		/// below and it is cloned on OK.
		/// </summary>
		public DlgTrigger(AlarmServiceFile alarmServiceFile, TriggerItem trigger)
		{
			this._trigger = trigger;
			this._project = alarmServiceFile == null ? null : alarmServiceFile.Project;
			this.Text = "Trigger";
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.StartPosition = FormStartPosition.CenterParent;
			this.MinimizeBox = this.MaximizeBox = this.ShowInTaskbar = false;
			this.ClientSize = new Size(422, 265);
			this.Controls.AddRange(new Control[]
				{
					new Label { Text = "&Name:", AutoSize = true, Location = new Point(12, 15) }, this.textBoxName,
					new Label { Text = "&Source:", AutoSize = true, Location = new Point(12, 43) }, this.comboBoxSource,
					new Label { Text = "C&omparer:", AutoSize = true, Location = new Point(12, 71) }, this.comboBoxComparer, this.checkBoxNoCase,
					new Label { Text = "&Trigger value:", AutoSize = true, Location = new Point(12, 99) }, this.comboBoxTrigger,
					new Label { Text = "&Reset value:", AutoSize = true, Location = new Point(12, 127) }, this.comboBoxReset,
					this.checkBoxAutoReset,
					new Label { Text = "Reset &level:", AutoSize = true, Location = new Point(12, 180) }, this.numericUpDownResetLevel,
					this.labelError, this.buttonOk, this.buttonCancel
				});
			this.AcceptButton = this.buttonOk;
			this.CancelButton = this.buttonCancel;
			this.buttonOk.Click += this.ButtonOkClick;

			SelectValue.InitCombobox(this.comboBoxSource, this._project, SelectValueOptions.Tag);
			SelectValue.InitCombobox(this.comboBoxTrigger, this._project, SelectValueOptions.AllWithoutResource);
			SelectValue.InitCombobox(this.comboBoxReset, this._project, SelectValueOptions.AllWithoutResource);
			// None is left out of the list, and the items are the descriptions of the types rather
			// than the enum values themselves.
			this.comboBoxComparer.Items.AddRange(Enum.GetValues(typeof(TriggerComparerType)).Cast<TriggerComparerType>()
				.Where(type => type != TriggerComparerType.None).Select(type => (object)type.ToDescription()).ToArray());

			this.textBoxName.Text = trigger.Name;
			SelectValue.SetComboboxValue(this.comboBoxSource, trigger.Source);
			SelectValue.SetComboboxValue(this.comboBoxTrigger, trigger.Trigger);
			SelectValue.SetComboboxValue(this.comboBoxReset, trigger.Reset);
			// A trigger with no comparer, or with a None comparer, shows Equals. With no comparer,
			// the checkbox takes its state from a new TriggerComparer.
			var comparer = trigger.Comparer ?? new TriggerComparer();
			this.comboBoxComparer.SelectedItem = (comparer.Type == TriggerComparerType.None ? TriggerComparerType.Equals : comparer.Type).ToDescription();
			// The checkbox asks to ignore case, so it shows the inverse of CaseSensitiveComparing.
			this.checkBoxNoCase.Checked = !comparer.CaseSensitiveComparing;
			this.checkBoxAutoReset.Checked = trigger.AutoReset;
			this.numericUpDownResetLevel.Value = trigger.ResetUserLevel;
		}

		/// <summary>
		/// Gets the edited copy of the trigger after OK.
		/// </summary>
		public TriggerItem Trigger { get; private set; }

		private ValueItem GetValue(ComboBox comboBox)
		{
			// An item picked from the list is used as it is, and typed text goes through
			// ValueItem.Create. The result may be null, which ButtonOkClick refuses only for the
			// source; the trigger and reset values are taken as they come.
			return comboBox.SelectedItem as ValueItem ?? ValueItem.Create(comboBox.Text, this._project);
		}

		private void ButtonOkClick(object sender, EventArgs e)
		{
			var source = this.GetValue(this.comboBoxSource);
			// A name of only whitespace is refused, and the name that is stored is trimmed.
			if (string.IsNullOrWhiteSpace(this.textBoxName.Text) || source == null)
			{
				this.labelError.Text = "A trigger needs a name and a source value.";
				return;
			}

			// The copy keeps every field this dialog does not edit from the original trigger.
			var trigger = (TriggerItem)this._trigger.Clone(true);
			trigger.Name = this.textBoxName.Text.Trim();
			trigger.Source = source;
			trigger.Trigger = this.GetValue(this.comboBoxTrigger);
			trigger.Reset = this.GetValue(this.comboBoxReset);
			// The chosen description is mapped back to its enum value by comparing descriptions.
			// If two types shared a description, the first in enum order would be taken.
			trigger.Comparer = new TriggerComparer(
				Enum.GetValues(typeof(TriggerComparerType)).Cast<TriggerComparerType>().First(type => type.ToDescription() == (string)this.comboBoxComparer.SelectedItem),
				this.checkBoxNoCase.Checked);
			trigger.AutoReset = this.checkBoxAutoReset.Checked;
			trigger.ResetUserLevel = (uint)this.numericUpDownResetLevel.Value;
			// Trigger stays null unless OK passes the checks, so callers should read it only after
			// DialogResult.OK.
			this.Trigger = trigger;
			this.DialogResult = DialogResult.OK;
		}
	}
}
