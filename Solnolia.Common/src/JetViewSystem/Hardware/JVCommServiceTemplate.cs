/*
 * Parses one communication-service template XML file into property tables keyed by DISPID, with
 * one table per section (Service, Group, Tag). Construct it with a path and call Load once. Load
 * checks the file and its root element, fills one table per recognised child through
 * ReadAllProperties, and then takes InterfaceType from the Service section's ID_INTERFACE_TYP
 * property. Before Load runs, TryGetCommServiceTemplates finds nothing and InterfaceType is
 * ID_TYP_UNKNOWN.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using static Solnolia.Jet32DotNet.Jet32;
using Solnolia.Common.Components.Conversion;
using Solnolia.Common.Components.Xml;

namespace Solnolia.Common.JetViewSystem.Hardware
{
    public class JVCommServiceTemplate
    {
        /// <summary>
        /// Keys of the section table; each member matches one child element name that Load
        /// recognises.
        /// </summary>
        public enum eCSSubType
        {
            TypeService = 1,
            TypeGroup = 2,
            typeTag = 3
        }
        //----------------------------------------------------------------------------------------

        public bool TryGetCommServiceTemplates(eCSSubType CSSubType, out Dictionary<string, JVHardwareProperty> dictDispID2HardwareProps)
        {
            // Returns false with a null table when the section was absent from the file or Load
            // has not run yet.
            return _dictCSSubType2DictPropes.TryGetValue(CSSubType, out dictDispID2HardwareProps);
        }

        /// <summary>
        /// Stays ID_TYP_UNKNOWN unless Load finds an ID_INTERFACE_TYP property in the Service
        /// section.
        /// </summary>
        public JET32INTERFACEDotNet InterfaceType { get { return _jet32InterfaceType; } }

        //----------------------------------------------------------------------------------------
        #region Properties
        public string FullFileName { get { return _fullFileName; } }

        // relative path name from CommServices-dir
        public string RelativeFileName { get { return Solnolia.Common.Components.FileUtils.JetFileUtils.RelativePathTo(JVSpecialFolder.CommServicesPath, this.FullFileName); } }
        #endregion
        //----------------------------------------------------------------------------------------

        private Dictionary<eCSSubType, Dictionary<string, JVHardwareProperty>> _dictCSSubType2DictPropes = new Dictionary<eCSSubType, Dictionary<string, JVHardwareProperty>>();
        private string _fullFileName;
        private JET32INTERFACEDotNet _jet32InterfaceType = JET32INTERFACEDotNet.ID_TYP_UNKNOWN;
        //----------------------------------------------------------------------------------------
        #region c'tor
        public JVCommServiceTemplate(string FullFileName)
        {
            _fullFileName = FullFileName;
        }
        #endregion
        //----------------------------------------------------------------------------------------
        public void Load()
        {
            // Checked before parsing so that a missing file gets its own message instead of a
            // parser error.
            if (!File.Exists(_fullFileName))
                throw new ApplicationException(String.Format("Communication-Service Template File {0} doesn't exist", _fullFileName));

            XmlDocument xDoc = new XmlDocument();

            try
            {
                xDoc.Load(_fullFileName);
            }
            catch (Exception e)
            {
                // Any read or parse failure is rethrown with only its message appended; the caught
                // exception is not attached as the inner exception.
                throw new ApplicationException("Cannot load CS-Template XML-file " + _fullFileName + "\n" + e.Message);
            }

            XmlNode rootNode = xDoc.DocumentElement;

            // The root name comparison is exact and case-sensitive.
            if (rootNode.Name != "JetView-Communication-Service")
            {
                throw new ApplicationException(
                    String.Format("{0} is not an valid CommunicationService-Template", _fullFileName));
            };

            bool bUseCDATA = false;
            // Only direct children are examined and unknown element names are ignored. A second
            // Service, Group or Tag element makes Add throw ArgumentException, leaving earlier
            // sections stored. Calling Load a second time on the same object throws for the same
            // reason.
            foreach (XmlNode xmlChild in rootNode.ChildNodes)
            {
                switch (xmlChild.Name)
                {
                    case "Service":
                        _dictCSSubType2DictPropes.Add(eCSSubType.TypeService, ReadAllProperties(xmlChild, bUseCDATA));
                        break;
                    case "Group":
                        _dictCSSubType2DictPropes.Add(eCSSubType.TypeGroup, ReadAllProperties(xmlChild, bUseCDATA));
                        break;
                    case "Tag":
                        _dictCSSubType2DictPropes.Add(eCSSubType.typeTag, ReadAllProperties(xmlChild, bUseCDATA));
                        break;
                }
            }

            Dictionary<string, JVHardwareProperty> dictDispID2Prop;
            if (_dictCSSubType2DictPropes.TryGetValue(eCSSubType.TypeService, out dictDispID2Prop))
            {
                JVHardwareProperty serviceType;
                if (dictDispID2Prop.TryGetValue("ID_INTERFACE_TYP", out serviceType))
                {
                    // The property text is converted to an unsigned number and cast. For example,
                    // the value "3" becomes the enum member whose underlying value is 3.
                    _jet32InterfaceType = (JET32INTERFACEDotNet)JVConvert.ToUInt(serviceType.Value);
                }
            }
        }//Load()
        //----------------------------------------------------------------------------------------
        protected static Dictionary<string, JVHardwareProperty> ReadAllProperties(XmlNode xmlChild, bool bUseCDATA)
        {
            Dictionary<string, JVHardwareProperty> dictRet = new Dictionary<string, JVHardwareProperty>();
            // The relative path "Property" selects only direct Property children of the section
            // element, not deeper descendants.
            XmlNodeList xnlProperties = xmlChild.SelectNodes("Property");
            foreach (XmlNode nP in xnlProperties)
            {
                String strName = XmlUtils.ReadAttribute(nP, "Name");
                String DisplayId = XmlUtils.ReadAttribute(nP, "DISPID");
                // Stays empty when the Property has no Value element.
                String value = "";
                XmlNode xValue = nP.SelectSingleNode("Value");
                if (xValue != null)
                {
                    // In CDATA mode only the first child node's text is taken, such as a single
                    // CDATA section. Otherwise InnerText joins the text of all descendants.
                    if (bUseCDATA)
                    {
                        if(xValue.FirstChild!=null) value = xValue.FirstChild.InnerText;
                    }
                    else
                        value = xValue.InnerText;
                }

                // Read the same way as Value; it stays empty when no Default element exists.
                XmlNode dv = nP.SelectSingleNode("Default");
                String defaultValue = "";
                if (dv != null)
                {
                    if (bUseCDATA)
                    {
                        if (dv.FirstChild != null) defaultValue = dv.FirstChild.InnerText;
                    }
                    else
                        defaultValue = dv.InnerText;
                }

                bool bReadOnly = XmlUtils.ReadAttributeAsBool(nP, "ReadOnly", false);
                bool bHidden = XmlUtils.ReadAttributeAsBool(nP, "Hidden", false);
                string sChoiceList = XmlUtils.ReadAttribute(nP, "ChoiceList");
                string sPropType = XmlUtils.ReadAttribute(nP, "ValueType");
                JVHardwareProperty.eValueType nPropType;
                // The match is case-sensitive, and any unrecognised or empty ValueType falls back
                // to string. For example, "long" becomes ValTypeString.
                switch (sPropType)
                {
                    case "LONG": nPropType = JVHardwareProperty.eValueType.ValTypeLong; break;
                    case "BOOL": nPropType = JVHardwareProperty.eValueType.ValTypeBool; break;
                    case "IPADDRESS": nPropType = JVHardwareProperty.eValueType.ValTypeIPAddress; break;
                    case "INTEGER": nPropType = JVHardwareProperty.eValueType.ValTypeInteger; break;
                    default: nPropType = JVHardwareProperty.eValueType.ValTypeString; break;
                }
                // In CDATA mode, a property whose DISPID is IP_ADDRESS and that has no ValueType
                // attribute is typed as an IP address instead of a string.
                if (bUseCDATA && sPropType == "" && DisplayId == "IP_ADDRESS")
                {
                    nPropType = JVHardwareProperty.eValueType.ValTypeIPAddress;
                }

                // The first Property with a given DISPID wins; later duplicates in the same
                // section are dropped without error.
                if (!dictRet.ContainsKey(DisplayId))
                        dictRet.Add(DisplayId, new JVHardwareProperty(strName, DisplayId, value, defaultValue, nPropType, bReadOnly, bHidden, sChoiceList));
            }

            return dictRet;

        }//ReadAllProperties()
    }//class
}//namespace
