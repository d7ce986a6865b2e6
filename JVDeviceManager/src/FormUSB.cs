/*
 * Tabbed USB keyboard form with key, LED and controller pages, backed by DialogDataUSB and listed
 * only when the device configuration enables feature 6.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace JVDeviceManager
{
	public class FormUSB : FormTabBase
	{

		#region Constructors
		public FormUSB() : base()
		{
			InitializeComponent();
			InternalInitializeComponent();
		}

		#endregion

		#region Overwrites
		public override DialogData CreateDialogData()
		{
			return new DialogDataUSB();
		}


		#endregion
		#region Designer generated code
		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.ClientSize = new System.Drawing.Size(318, 215);
			this.Name = "FormUSB";
			this.Text = "USB-Keyboard";
			this.ResumeLayout(false);
		}
		#endregion

		#region Basic
		private void InternalInitializeComponent()
		{
			this.SuspendLayout();

			TabPageUSBKey key = new TabPageUSBKey();
			TabPageLEDs leds = new TabPageUSBLEDs();
			TabPageController controller = new TabPageUSBController();

			this.AddTabPage(key);
			this.AddTabPage(leds);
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
					// Index is compared as text, so only exactly "6" matches. The first match
					// whose Enabled parses to 1 sets VisibleInList; otherwise the flag is left
					// unchanged. A non-numeric Enabled throws FormatException.
					if (node.Attributes["Index"].InnerText == "6" 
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
