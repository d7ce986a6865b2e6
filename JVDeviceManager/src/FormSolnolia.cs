/*
 * Tabbed form that hosts only the register page and supplies DialogDataSolnolia as its data
 * object.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;

namespace JVDeviceManager
{
	public class FormSolnolia : FormTabBase
	{
		#region Constructors
		public FormSolnolia() : base()
		{
			InitializeComponent();
			InternalInitializeComponent();
		}

		#endregion

		#region Designer generated code
		private void InternalInitializeComponent()
		{
			TabPageSolnoliaRegister reg = new TabPageSolnoliaRegister();
			TabPageSolnoliaDevices dev = new TabPageSolnoliaDevices();

			this.AddTabPage(reg);
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.Name = "FormSolnolia";
			this.Text = "Solnolia";
			this.ResumeLayout(false);

		}
		#endregion

		#region Overwrites

		public override DialogData CreateDialogData()
		{
			return new DialogDataSolnolia();
		}

		public override bool SetVisibilityInApp(XmlDocument configDoc)
		{
			// Forced hidden before the base check runs; the config document is not read here.
			this.VisibleInList = false;

			return base.SetVisibilityInApp (configDoc);
		}

		#endregion
	}
}
