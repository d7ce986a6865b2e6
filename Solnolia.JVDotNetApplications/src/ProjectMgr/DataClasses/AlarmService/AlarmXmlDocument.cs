#region Using directives

using System;
using System.IO;
using System.Xml;
using System.Drawing;
using System.Diagnostics;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Solnolia.Common.Components.Conversion;
using Solnolia.Common.Components.Configuration;

#endregion

namespace Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.AlarmService
{
    /// <summary>
    /// Class for reading/storing event service xml files
    /// </summary>
    [ComVisible(false)]
    public class AlarmXmlDocument : System.Xml.XmlDocument
    {
        /// <summary>
        /// xml-element name for a Description element
        /// </summary>
        public const string XmlDescriptionElement = "Description";

        /// <summary>
        /// contains param for ID of dialog box
        /// </summary>
        public const string XmlIDAttribute = "Id";

        /// <summary>
        /// xml-attribute name for element NAME
        /// </summary>
        public const string XmlNameAttribute = "Name";

        /// <summary>
        /// xml-attribute name for element ResourceID
        /// </summary>
        public const string XmlResourceIDAttribute = "ResourceID";

        /// <summary>
        /// xml-element definition TextSource
        /// </summary>
        public const string XmlTextSourceElement = "TextSource";

        /// <summary>
        /// Gets or sets the XmlActivatedAttribute.
        /// </summary>
        public const string XmlActivatedAttribute = "Activated";

        /// <summary>
        /// xml-element  name for a Type
        /// </summary>
        public const string XmlElementTypeAttribute = "Type";

        /// <summary>
        /// xml-element text value
        /// </summary>
        public const string XmlTextElementValueName = "Value";

        /// <summary>
        /// xml-element priority value
        /// </summary>
        public const string XmlPriorityElementName = "Priority";

        /// <summary>
        /// xml-element acknowledge level  value
        /// </summary>
        public const string XmlAckUserLevelAttribute = "AckUserLevel";

        /// <summary>
        /// xml-attribute dialog mode
        /// </summary>
        public const string XmlEventDialogModeAttribute = "DialogMode";

        /// <summary>
        /// xml-attribute log to file
        /// </summary>
        public const string XmlLogToFileAttribute = "LogToFile";

        /// <summary>
        /// xml-attribute must event acknowledged
        /// </summary>
        public const string XmlMustAckAttribute = "MustAck";

        /// <summary>
        /// xml-attribute active color
        /// </summary>
        public const string XmlActiveColorAttribute = "ActiveColor";

        /// <summary>
        /// xml-attribute ack color
        /// </summary>
        public const string XmlAckColorAttribute = "AckColor";

        /// <summary>
        /// xml-attribute inactive color
        /// </summary>
        public const string XmlInactiveColorAttribute = "InactiveColor";

        #region event control values

        /// <summary>
        /// xml-element trigger value of event control
        /// </summary>
        public const string XmlTriggerValueElement = "TriggerValue";

        /// <summary>
        /// xml-element source value of event control
        /// </summary>
        public const string XmlSourceValueElement = "SourceValue";

        /// <summary>
        /// xml-attribute comperar value of event control
        /// </summary>
        public const string XmlComparerElement = "Comparer";

        /// <summary>
        /// xml-attribute reset value of event control
        /// </summary>
        public const string XmlResetValueElement = "ResetValue";

        /// <summary>
        /// xml-attribute auto reset value of event control
        /// </summary>
        public const string XmlAutoResetAttribute = "AutoReset";

        /// <summary>
        /// xml-attribute reset userlevel value of event control
        /// </summary>
        public const string XmlResetUserLevelAttribute = "ResetLevel";

        /// <summary>
        /// xml-attribute poll frequency value of event control
        /// </summary>
        public const string XmlControllerPollingFreqAttribute = "PollingFreq";

        /// <summary>
        /// xml-attribute callback port value of event control
        /// </summary>
        public const string XmlControllerCallbackPortAttribute = "CallbackPort";
        /// <summary>
        /// xml-element hardware name of event control
        /// </summary>
        public const string XmlControllerHardwareName = "HardwareName";

        /// <summary>
        /// xml-element name of id of the active macro command set
        /// </summary>
        public const string XmlActiveMacroAttribute = "ActiveMacroId";

        /// <summary>
        /// xml-element name of id of the inactive macro command set
        /// </summary>
        public const string XmlInactiveMacroAttribute = "InactiveMacroId";

        /// <summary>
        /// xml-element name of id of the ack macro command set
        /// </summary>
        public const string XmlAckMacroAttribute = "AckMacroId";

        #endregion

        /// <summary>
        /// normal root element name
        /// </summary>
        public const string XmlEventRootElementName = "EventHandling";

        /// <summary>
        /// EventStateList element name
        /// </summary>
        public const string XmlEventStateListElementName = "EventStateList";

        /// <summary>
        /// Event State element name
        /// </summary>
        public const string XmlEventStateElementName = "EventState";

        #region properties

        public AlarmServiceFile EventServiceFile { get; private set; }

        #endregion

        #region API functions

        public AlarmXmlDocument()
            : base()
        {
        }

        public AlarmXmlDocument(AlarmServiceFile alarmService)
            : base()
        {
            EventServiceFile = alarmService;
        }

        /// <summary>
        /// call before to reading xml file
        /// </summary>
        /// <param name="reader"></param>
        public override void Load(XmlReader reader)
        {
            base.Load(reader);

            InternalLoad();
        }

        /// <summary>
        /// call before to write xml file
        /// </summary>
        /// <param name="writer"></param>
        public override void Save(XmlWriter writer)
        {
            InternalSave();
            base.Save(writer);
        }

        /// <summary>
        /// call before to write xml file
        /// </summary>
        /// <param name="writer"></param>
        public override void Save(System.IO.TextWriter writer)
        {
            InternalSave();
            base.Save(writer);
        }

        #endregion

        #region XmlFunctions

        public XmlElement CreateRootElement()
        {
            return CreateRootElement(XmlEventRootElementName);
        }

        public XmlElement CreateRootElement(string rootElementName)
        {
            XmlDeclaration xmlDeclaration = CreateXmlDeclaration("1.0", "utf-8", null);
            this.AppendChild(xmlDeclaration);
            XmlElement pRoot = CreateElement(rootElementName);
            return (AppendChild(pRoot)) as XmlElement;
        }

        bool InternalLoad()
        {
            try
            {
                if (DocumentElement == null)
                {
                    CreateRootElement();
                }
                else
                {
                    ReadEventServiceNode();

                    ReadEventControlNode();


                    ReadEventDlgNode();
                }

                return true;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
                return false;
            }
        }

        bool InternalSave()
        {
            try
            {
                // create EventHandling node
                if (DocumentElement == null)
                {
                    CreateRootElement();
                }

                WriteEventServiceNode();

                WriteEventControlNode();

                // write modal/nonmodal dlg
                WriteEventDlgNode();

                return true;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
                throw;
            }
        }

        void ReadEventDlgNode()
        {
            if (EventServiceFile == null)
                return;

            // may be multiple levels deep for backward compatibility
            XmlElement xmlNode = DocumentElement.SelectSingleNode("descendant::ModalEventDialog") as XmlElement;
            if (xmlNode != null)
            {
                // just get first child element
                EventServiceFile.ModalEventList.ReadFromXml(this, xmlNode.FirstChild);
            }

            // may be multiple levels deep for backward compatibility
            xmlNode = DocumentElement.SelectSingleNode("descendant::NonModalEventDialog") as XmlElement;
            if (xmlNode != null)
            {
                // just get first child element
                EventServiceFile.NonModalEventList.ReadFromXml(this, xmlNode.FirstChild);
            }

            xmlNode = DocumentElement.SelectSingleNode("descendant::EventInformationDialog") as XmlElement;
            if (xmlNode == null)
                return;

            XmlNode sizeNode = xmlNode.SelectSingleNode("child::Size");
            if (sizeNode != null)
            {
                // convert string to size
                EventServiceFile.EventInformationSize
                    = XmlConfig.XmlDeserialize<Size>(sizeNode.InnerXml);
            }
        }

        void WriteEventDlgNode()
        {
            if (EventServiceFile == null)
                return;

            // << Modal event >>
            XmlElement pModal = CreateElement("ModalEventDialog");
            if (EventServiceFile.ModalEventList.WriteToXml(this, pModal, false) != null )
            {
                // find ModalDlg node

                XmlNode m_XmlNodeModalDlg;
                // may be multiple levels deep for backward compatibility
                m_XmlNodeModalDlg = DocumentElement.SelectSingleNode("descendant::ModalEventDialog");
                if (m_XmlNodeModalDlg != null)
                {
                    m_XmlNodeModalDlg.ParentNode.RemoveChild(m_XmlNodeModalDlg);
                }

                DocumentElement.AppendChild(pModal);
            }


            // << NonModal event >>
            XmlElement pNonModal = CreateElement("NonModalEventDialog");
            if (EventServiceFile.NonModalEventList.WriteToXml(this, pNonModal, false) != null)
            {
                // find NonModalDlg node
                XmlNode m_XmlNodeNonModalDlg;
                // may be multiple levels deep for backward compatibility
                m_XmlNodeNonModalDlg = DocumentElement.SelectSingleNode("descendant::NonModalEventDialog");
                if (m_XmlNodeNonModalDlg != null)
                {
                    m_XmlNodeNonModalDlg.ParentNode.RemoveChild(m_XmlNodeNonModalDlg);
                }
                DocumentElement.AppendChild(pNonModal);
            }


            XmlNode node = DocumentElement.SelectSingleNode("descendant::EventInformationDialog");
            if (node == null)
            {
                // Add EventInformationDialog Element
                node = DocumentElement.AppendChild(CreateElement("EventInformationDialog"));
            }

            // delete all child nodes
            node.RemoveAll();

            // << Event Information >>
            node.AppendChild(CreateElement("Size")).InnerXml
                = XmlConfig.XmlSerialize(EventServiceFile.EventInformationSize);
        }

        bool ReadEventControlNode()
        {
            if (EventServiceFile == null)
                return false;

            return EventServiceFile.EventControls.ReadFromXml(this, DocumentElement.SelectSingleNode("child::EventControlList"));
        }

        bool WriteEventControlNode()
        {
            if (EventServiceFile == null)
                return false;

            // find EventController node
            XmlNode xmlNode = DocumentElement.SelectSingleNode("child::EventControlList");

            if (xmlNode != null)
            {
                DocumentElement.RemoveChild(xmlNode);
            }

            if ( EventServiceFile.EventControls.WriteToXml(this, DocumentElement, false) != null)
            {
                return true;
            }

            if (xmlNode == null)
                return false;

            // in case of error re-attach the old node
            // append new node if service element already exist
            return (DocumentElement.AppendChild(xmlNode) == null) ? false : true;
        }

        bool ReadEventServiceNode()
        {
            if (EventServiceFile == null
                || EventServiceFile.Root == null)
                return false;

            // get root EventHandling node
            if (DocumentElement == null)
                return false;

            XmlElement pEvtService = DocumentElement.SelectSingleNode("child::EventService") as XmlElement;
            if (pEvtService == null)
                return false;

            if (EventServiceFile.Service.FromXml(pEvtService) == false)
                return false;

            if (EventServiceFile.Root.ReadFromXml(this, pEvtService.SelectSingleNode("child::Root")) == false)
                return false;

            return true;
        }

        bool WriteEventServiceNode()
        {
            if (EventServiceFile == null
                || EventServiceFile.Root == null)
                return false;

            // << Description >>
            XmlElement pEvtService = EventServiceFile.Service.ToXml(CreateElement("EventService"));

            if (EventServiceFile.Root.WriteToXml(this, pEvtService, false) != null
                && DocumentElement != null)
            {
                // find Service node
                XmlElement pOldEvtService = DocumentElement.SelectSingleNode("child::EventService") as XmlElement;
                if (pOldEvtService != null)
                {
                    DocumentElement.RemoveChild(pOldEvtService);
                }

                // append new node if service element already exist
                return (DocumentElement.AppendChild(pEvtService) == null) ? false : true;
            }

            return false;
        }

        #endregion

        #region static methods

        /// <summary>
        /// returns value of attribute name an converts it to int.
        /// returns defaultValue specified if attribute is
        /// not found in node or is not convertible
        /// </summary>
        public static int GetAttributeValueAsInt(XmlNode node,
                                                string attributeName,
                                                int defaultValue)
        {
            if (node == null
                || attributeName == null
                || node.Attributes == null
                || node.Attributes.Count < 1)
            {
                return defaultValue;
            }

            // try to convert to int

            XmlNode attributeNode = node.Attributes.GetNamedItem(attributeName);
            if (attributeNode != null
                && attributeNode.Value != null)
            {
                int iResult = defaultValue;

                if (Int32.TryParse(attributeNode.Value, out iResult))
                    return iResult;
            }

            return defaultValue;      // return default value
        }

        /// <summary>
        /// returns value of attribute name an converts it into string
        /// </summary>
        public static string GetAttributeValueAsString(XmlNode node,
                                                        string attributeName,
                                                        string defaultValue)
        {
            if (node == null
                    || attributeName == null
                    || node.Attributes == null
                    || node.Attributes.Count < 1)
            {
                return defaultValue;
            }

            XmlNode attributeNode = node.Attributes.GetNamedItem(attributeName);
            if (attributeNode != null)
            {
                return attributeNode.Value;
            }

            return defaultValue;      // return default value
        }

        /// <summary>
        /// returns value of attribute name an converts it to bool.
        /// returns defaultValue specified if attribute is
        /// not found in node or is not convertible to bool.
        /// for acceptable boolean strings see JVConvert.ToBool
        /// </summary>
        public static bool GetAttributeValueAsBool(XmlNode node,
                                                         string attributeName,
                                                         bool defaultValue)
        {
            if (node == null
                || attributeName == null
                || node.Attributes == null
                || node.Attributes.Count < 1)
            {
                return defaultValue;
            }

            // try to convert to bool

            XmlNode attributeNode = node.Attributes.GetNamedItem(attributeName);

            if (attributeNode != null
                && attributeNode.Value != null)
            {
                if (attributeNode.Value != null)
                {
                    bool bResult = false;

                    if (JVConvert.ToBool(attributeNode.Value, out bResult) == true)
                        return bResult;
                }
            }

            return defaultValue;      // return default value
        }

        /// <summary>
        /// returns value of attribute name an converts it to bool.
        /// returns defaultValue specified if attribute is
        /// not found in node or is not convertible to bool.
        /// for acceptable boolean strings see JVConvert.ToBool
        /// </summary>
        public static bool? GetAttributeValueAsBool(XmlNode node,
                                                         string attributeName,
                                                         bool? defaultValue)
        {
            if (node == null
                || attributeName == null
                || node.Attributes == null
                || node.Attributes.Count < 1)
            {
                return defaultValue;
            }

            // try to convert to bool

            XmlNode attributeNode = node.Attributes.GetNamedItem(attributeName);

            if (attributeNode != null
                && attributeNode.Value != null)
            {
                if (attributeNode.Value != null)
                {
                    bool bResult = false;

                    if (JVConvert.ToBool(attributeNode.Value, out bResult) == true)
                        return bResult;
                }
            }

            return defaultValue;      // return default value
        }

        /// <summary>
        /// returns value of attribute name an converts it to uint.
        /// returns defaultValue specified if attribute is
        /// not found in node or is not convertible
        /// </summary>
        internal static uint GetAttributeValueAsUInt(XmlNode node,
                                                        string attributeName,
                                                        uint defaultValue)
        {
            if (node == null
                || attributeName == null
                || node.Attributes == null
                || node.Attributes.Count < 1)
            {
                return defaultValue;
            }

            // try to convert to uint

            XmlNode attributeNode = node.Attributes.GetNamedItem(attributeName);
            if (attributeNode != null
                && attributeNode.Value != null)
            {
                uint iResult = defaultValue;

                if (uint.TryParse(attributeNode.Value, out iResult))
                    return iResult;
            }

            return defaultValue;      // return default value
        }

        /// <summary>
        /// returns value of attribute name an converts it to uint.
        /// returns defaultValue specified if attribute is
        /// not found in node or is not convertible
        /// </summary>
        internal static uint? GetAttributeValueAsUInt(XmlNode node,
                                                        string attributeName,
                                                        uint? defaultValue)
        {
            if (node == null
                || attributeName == null
                || node.Attributes == null
                || node.Attributes.Count < 1)
            {
                return defaultValue;
            }

            // try to convert to uint

            XmlNode attributeNode = node.Attributes.GetNamedItem(attributeName);
            if (attributeNode != null
                && attributeNode.Value != null)
            {
                uint iResult = 0;

                if (uint.TryParse(attributeNode.Value, out iResult))
                    return iResult;
            }

            return defaultValue;      // return default value
        }

        /// <summary>
        /// returns inner text of first child element of node with name "nodeName".
        /// </summary>
        /// <param name="parent">parent element to look in subelements</param>
        /// <param name="nodeName">name of element to find</param>
        /// <returns>returns null if nodeName is not a child element</returns>
        internal static string GetChildWithTextNode(XmlNode parent,
                                                        string nodeName)
        {
            if (parent == null
                || nodeName == null)
            {
                return null;
            }

            XmlNode node = parent.SelectSingleNode("child::" + nodeName);
            if (node != null)
            {
                return node.InnerText;
            }

            return null;
        }

        /// <summary>
        /// sets child elements text with name "childNodeName" to "value".
        /// </summary>
        /// <param name="parent">parent element of child element</param>
        /// <param name="childNodeName">name of element to find</param>
        /// <returns>returns null if any argument is null</returns>
        internal static XmlElement WriteChildTextNode(XmlElement parent,
                                                        string childNodeName,
                                                        string value)
        {
            if (parent == null
                || childNodeName == null
                || value == null)
            {
                return null;
            }

            XmlElement pChildEventType = parent.OwnerDocument.CreateElement(childNodeName, parent.NamespaceURI);
            if (pChildEventType != null)
            {
                XmlText pChildEventTypeText = parent.OwnerDocument.CreateTextNode(value);
                pChildEventType.AppendChild(pChildEventTypeText);
                parent.AppendChild(pChildEventType);
            }

            return pChildEventType;
        }

        #endregion
    }
} // namespace Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.AlarmService
