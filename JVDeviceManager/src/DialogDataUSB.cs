/*
 * Holds the USB service's key register range, a start and a count, alongside the LED settings kept
 * by DialogDataLEDsBase. It moves that range between the device configuration file and an
 * import/export XML fragment. InitializeProperties must run first because it sets the defaults and
 * the XPath locations the other methods select with. Loading from the device and importing both go
 * through LoadKeysNodeFromXML. Export writes the same Service/Keys shape that Import reads back.
 */
using System.Xml;

namespace JVDeviceManager
{
    public class DialogDataUSB : JVDeviceManager.DialogDataLEDsBase 
    {
        public int m_keyStartRegister;
        public int m_keyCountRegister;

        protected string m_keysNode;

        public override void InitializeProperties()
        {
            base.InitializeProperties();

            // These defaults survive whenever the Keys node lacks a StartRegister or Count
            // attribute.
            m_keyStartRegister = 200;
            m_keyCountRegister = 6;

            m_configFile = Common.DevicePath.Map("\\Flash\\Solnolia\\USB\\JHIConf.xml");
            m_serviceNode = "JHIUSBConfiguration/Services/Service";
            m_ledsNode = "JHIUSBConfiguration/Services/Service/LEDs";
            // The keys path sits beside the LED path under the same Service element of the device
            // file.
            m_keysNode = "JHIUSBConfiguration/Services/Service/Keys";
        }

        public override bool LoadConfigFromXML(XmlDocument configDoc)
        {
            // The document is not read at all; the LED count is fixed at 64 whatever it contains.
            m_ledCount = 64;

            return true;
        }

        protected override bool LoadXMLConfigFromDevice(XmlDocument configDoc)
        {
            if (configDoc != null)
            {
                XmlNode keysNode = configDoc.SelectSingleNode(m_keysNode);

                // A document without the Keys node makes this return false and leaves both
                // register values unchanged.
                return LoadKeysNodeFromXML(keysNode);

            }
            return false;
        }

        private bool LoadKeysNodeFromXML(XmlNode keys)
        {
            if (keys != null)
            {
                // Each attribute is optional and overwrites only its own value; for example, Keys
                // with only Count="8" keeps start 200 and sets the count to 8. Non-integer text
                // makes int.Parse throw.
                XmlAttribute attr = keys.Attributes["StartRegister"];
                if (attr != null)
                {
                    m_keyStartRegister = int.Parse(attr.Value);
                }

                attr = keys.Attributes["Count"];
                if (attr != null)
                {
                    m_keyCountRegister = int.Parse(attr.Value);
                }

                return true;
            }
            return false;

        }


        /// <summary>
        /// Only attributes already present are rewritten, and none are added. A Keys node with
        /// neither attribute still returns true with nothing changed.
        /// </summary>
        protected override bool SaveXMLConfigToDevice(XmlDocument configDoc)
        {
            if (configDoc != null)
            {
                XmlNode keysNode = configDoc.SelectSingleNode(m_keysNode);
                if (keysNode != null)
                {
                    XmlAttribute attr = keysNode.Attributes["StartRegister"];
                    if (attr != null)
                    {
                        attr.Value = m_keyStartRegister.ToString();
                    }

                    attr = keysNode.Attributes["Count"];
                    if (attr != null)
                    {
                        attr.Value = m_keyCountRegister.ToString();
                    }
                    return true;
                }
            }
            return false;
        }


        public override bool ImportConfigFromXML(XmlNode dataNode)
        {
            if (dataNode != null)
            {
                XmlNode serviceNode = dataNode.SelectSingleNode("Service");
                if (serviceNode != null)
                {
                    // The base class gets the Service element, while the keys lookup goes from
                    // dataNode through "Service/Keys", the same element. The results of both calls
                    // are ignored, so IsModified is set whenever a Service element exists.
                    base.ImportConfigFromXML(serviceNode);

                    XmlNode keysNode = dataNode.SelectSingleNode("Service/Keys");
                    if (keysNode != null)
                    {
                        LoadKeysNodeFromXML(keysNode);
                    }

                    IsModified = true;
                    return true;
                }
            }
            return false;
        }
        public override bool ExportConfigToXML(XmlTextWriter writer)
        {
            if (writer != null)
            {
                writer.WriteStartElement("Service");

                // The base output is written inside Service before Keys, so Import finds it under
                // Service.
                base.ExportConfigToXML(writer);

                writer.WriteStartElement("Keys");

                writer.WriteAttributeString("StartRegister", m_keyStartRegister.ToString());
                writer.WriteAttributeString("Count", m_keyCountRegister.ToString());

                writer.WriteEndElement(); // end keys node

                writer.WriteEndElement(); // end service node
                return true;
            }
            return false;

        }

    }
}
