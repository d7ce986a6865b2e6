/*
 * A DialogData subclass with no settings: initialization does nothing, and XML import and export
 * both report success.
 */
using System.Windows.Forms;
using System.Xml;

namespace JVDeviceManager
{
	public class DialogDataSaveRestore : JVDeviceManager.DialogData
	{

		public override void InitializeProperties()
		{

		}
		public override bool ImportConfigFromXML(XmlNode dataNode)
		{
			return true;
		}

		public override bool ExportConfigToXML(XmlTextWriter writer)
		{
			return true;
		}

	}
}
