/*
 * Collects the names of File entries in a device info document whose Reg attribute equals 1,
 * adding them to a list that InitializeProperties must create first. Import and export do nothing
 * and always return true.
 */
using System.Xml;
using System.Collections;

namespace JVDeviceManager
{
    public class DialogDataSolnolia : DialogData
    {

        public ArrayList m_files;

        public override void InitializeProperties()
        {
            m_files = new ArrayList();
        }
    

        public override bool ImportConfigFromXML(XmlNode dataNode)
        {
            return true;
        }

        public override bool ExportConfigToXML(XmlTextWriter writer)
        {
            return true;
        }

        public override bool LoadConfigFromXML(XmlDocument configDoc)
        {
            XmlNodeList pep_files = configDoc.SelectNodes("JVDeviceInfo/Files/File");
            if (pep_files != null)
            {
                foreach (XmlNode fileNode in pep_files)
                {
                    // A File element without a Reg attribute, or with a non-numeric Reg, throws
                    // here instead of being skipped.
                    int fileType = int.Parse(fileNode.Attributes.GetNamedItem("Reg").InnerText);
                    if (fileType == 1)
                    {
                        string node_name = fileNode.SelectSingleNode("Name").InnerText;

                        // Entries accumulate, so loading twice without reinitializing adds each
                        // name again.
                        m_files.Add(node_name);
                    }
                }
            }
            return true;
        }
    }
}
