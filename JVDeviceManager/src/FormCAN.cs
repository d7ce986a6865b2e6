namespace JVDeviceManager
{
	using System;
	using System.Windows.Forms;
	using System.Xml;

	using Microsoft.Win32;

	/// <summary>
	/// Summary description for FormCAN.
	/// </summary>
	public class FormCAN : FormBase
	{
		public FormCAN()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			InternalInitializeComponent();
		}

		#region Windows Form Designer generated code

		private void InternalInitializeComponent()
		{
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// FormCAN
			// 
			this.Name = "FormCAN";
			this.Text = "CAN";
			this.ResumeLayout(false);

		}
		#endregion

		public override DialogData CreateDialogData()
		{
			return new DialogDataCAN() ;
		}

		public override bool SetVisibilityInApp(XmlDocument configDoc)
		{
			XmlNodeList features = configDoc.SelectNodes ("JVDeviceInfo/Features/Feature") ;
			if (features != null)
			{
				foreach (XmlNode feature in features)
				{
					if (feature.Attributes["Index"].InnerText == "13"
						&& Int32.Parse(feature.Attributes["Enabled"].InnerText) == 1)
					{
						this.VisibleInList = true ;
						break;
					}
				}
			}
			return base.SetVisibilityInApp(configDoc);
		}
	}
}
