/*
 * Modal dialog that asks for the name of a new or renamed alarm tree item. OK is accepted only for
 * a name that is not empty and is either the name the dialog started with or none of UsedNames
 * (compared without case); otherwise the dialog stays open and says why.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace Solnolia.JVDotNetApplications.AlarmService.View_Classes
{
	[System.Runtime.InteropServices.ComVisible(false)]
	public class DlgNewItem : Form
	{
		private readonly Label labelName = new Label { AutoSize = true, Location = new System.Drawing.Point(12, 15) };
		private readonly TextBox textBoxName = new TextBox { Location = new System.Drawing.Point(12, 35), Width = 300 };
		private readonly Label labelError = new Label { AutoSize = true, Location = new System.Drawing.Point(12, 62), ForeColor = System.Drawing.Color.Red };
		internal readonly Button buttonOk = new Button { Text = "OK", Location = new System.Drawing.Point(156, 85) };
		internal readonly Button buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(237, 85) };
		private string _initialName;

		public DlgNewItem()
		{
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.StartPosition = FormStartPosition.CenterParent;
			this.MinimizeBox = this.MaximizeBox = this.ShowInTaskbar = false;
			this.ClientSize = new System.Drawing.Size(324, 120);
			this.Controls.AddRange(new Control[] { this.labelName, this.textBoxName, this.labelError, this.buttonOk, this.buttonCancel });
			this.AcceptButton = this.buttonOk;
			this.CancelButton = this.buttonCancel;
			this.buttonOk.Click += this.ButtonOkClick;
		}

		/// <summary>
		/// Gets or sets the name; the name set before showing counts as free.
		/// </summary>
		public string NewItemName
		{
			get { return this.textBoxName.Text.Trim(); }
			set { this.textBoxName.Text = this._initialName = value; }
		}

		public string NewItemLabelText
		{
			get { return this.labelName.Text; }
			set { this.labelName.Text = value; }
		}

		/// <summary>
		/// Gets or sets the names the new name must not take.
		/// </summary>
		public string[] UsedNames { get; set; }

		private void ButtonOkClick(object sender, EventArgs e)
		{
			var name = this.NewItemName;
			if (name.Length == 0)
			{
				this.labelError.Text = "Please enter a name.";
				return;
			}

			if (!string.Equals(name, this._initialName, StringComparison.OrdinalIgnoreCase) && this.UsedNames != null
			    && this.UsedNames.Any(used => string.Equals(used, name, StringComparison.OrdinalIgnoreCase)))
			{
				this.labelError.Text = "The name '" + name + "' is already used.";
				return;
			}

			this.DialogResult = DialogResult.OK;
		}
	}
}
