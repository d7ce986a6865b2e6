/*
 * Tabbed LED form with an LED page and a controller page, backed by DialogDataLEDs and listed only
 * when feature 12 is enabled.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace JVDeviceManager
{
	public class FormLEDs : FormTabBase
	{

		#region Constructors
		public FormLEDs() : base()
		{
			InitializeComponent();
			InternalInitializeComponent();
		}

		#endregion

		#region Overwrites
		public override DialogData CreateDialogData()
		{
			return new DialogDataLEDs();
		}


		#endregion
		#region Designer generated code
		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.ClientSize = new System.Drawing.Size(318, 215);
			this.Name = "FormLEDs";
			this.Text = "LEDs";
			this.ResumeLayout(false);
		}
		#endregion

		#region Basic
		private void InternalInitializeComponent()
		{
			this.SuspendLayout();

			TabPageLEDs l = new TabPageLEDLEDs();
			TabPageController controller = new TabPageLEDController();

			this.AddTabPage(l);
			this.AddTabPage(controller);

			this.ResumeLayout(false);		
		}

		public override bool SetVisibilityInApp(XmlDocument configDoc)
		{
			XmlNodeList nodes = configDoc.SelectNodes("JVDeviceInfo/Features/Feature");

			if (nodes != null) 
			{
				foreach (XmlNode node in nodes) 
				{
					// A node with Index="12" and Enabled="1" makes the form visible and stops the
					// scan. A Feature node without an Index or Enabled attribute throws
					// NullReferenceException here.
					if (node.Attributes["Index"].InnerText == "12" 
						&& Int32.Parse(node.Attributes["Enabled"].InnerText) == 1)
					{ 
						this.VisibleInList = true;
						break;
					}
				}
			}

			return base.SetVisibilityInApp (configDoc);
		}

		#endregion
	}
}
