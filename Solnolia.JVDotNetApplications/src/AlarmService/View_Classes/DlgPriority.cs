/*
 * Modal dialog that edits one priority of a priority list: its number, name and description. OK
 * writes the values into the priority, but only for a name that is not empty and a number that no
 * other priority of the list has; otherwise the dialog stays open and says why.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.AlarmService;

namespace Solnolia.JVDotNetApplications.AlarmService.View_Classes
{
	/// <summary>
	/// Changes the Priority passed in directly, but only on an accepted OK, so Cancel or a rejected
	/// OK leave the object as it was.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class DlgPriority : Form
	{
		/// <summary>
		/// The list the priority belongs to, used only for the duplicate check. If it is null, any
		/// number is accepted.
		/// </summary>
		private readonly List<Priority> _priorities;
		/// <summary>
		/// List items are compared to this by reference, so the edited priority never clashes with
		/// its own number.
		/// </summary>
		private readonly Priority _priority;
		/// <summary>
		/// The upper bound of uint.MaxValue and the default minimum of 0 keep the value in range
		/// for the uint cast in ButtonOkClick.
		/// </summary>
		internal readonly NumericUpDown numericUpDownPrio = new NumericUpDown { Location = new Point(100, 12), Width = 100, Maximum = uint.MaxValue };
		internal readonly TextBox textBoxName = new TextBox { Location = new Point(100, 40), Width = 260 };
		internal readonly TextBox textBoxDescription = new TextBox { Location = new Point(100, 68), Width = 260 };
		private readonly Label labelError = new Label { AutoSize = true, Location = new Point(12, 98), ForeColor = Color.Red };
		internal readonly Button buttonOk = new Button { Text = "OK", Location = new Point(204, 120) };
		internal readonly Button buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(285, 120) };

		public DlgPriority(List<Priority> priorities, Priority priority)
		{
			this._priorities = priorities;
			this._priority = priority;
			this.Text = "Priority";
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.StartPosition = FormStartPosition.CenterParent;
			this.MinimizeBox = this.MaximizeBox = this.ShowInTaskbar = false;
			this.ClientSize = new Size(372, 155);
			this.Controls.AddRange(new Control[]
				{
					new Label { Text = "&Priority:", AutoSize = true, Location = new Point(12, 14) }, this.numericUpDownPrio,
					new Label { Text = "&Name:", AutoSize = true, Location = new Point(12, 42) }, this.textBoxName,
					new Label { Text = "&Description:", AutoSize = true, Location = new Point(12, 70) }, this.textBoxDescription,
					this.labelError, this.buttonOk, this.buttonCancel
				});
			this.AcceptButton = this.buttonOk;
			this.CancelButton = this.buttonCancel;
			this.buttonOk.Click += this.ButtonOkClick;

			// The priority must not be null, because its fields are read here to fill the
			// controls.
			this.numericUpDownPrio.Value = priority.Prio;
			this.textBoxName.Text = priority.Name;
			this.textBoxDescription.Text = priority.Description;
		}

		private void ButtonOkClick(object sender, EventArgs e)
		{
			var prio = (uint)this.numericUpDownPrio.Value;
			// A name of only whitespace is rejected. The name that is stored is trimmed below, but
			// the description is not.
			if (string.IsNullOrWhiteSpace(this.textBoxName.Text))
			{
				this.labelError.Text = "Please enter a name.";
				return;
			}

			// Example: a list holds priorities 1 and 2 and the dialog edits the one with 2.
			// Keeping 2 passes, because the only match is the edited object itself, while choosing
			// 1 is refused.
			if (this._priorities != null && this._priorities.Any(other => !ReferenceEquals(other, this._priority) && other.Prio == prio))
			{
				this.labelError.Text = "The priority " + prio + " is already used.";
				return;
			}

			// The values are written only after both checks pass, so a refused OK never leaves the
			// priority partly changed.
			this._priority.Prio = prio;
			this._priority.Name = this.textBoxName.Text.Trim();
			this._priority.Description = this.textBoxDescription.Text;
			// Setting DialogResult is what closes the modal dialog with OK. The early returns
			// above skip it, which keeps the dialog open.
			this.DialogResult = DialogResult.OK;
		}
	}
}
