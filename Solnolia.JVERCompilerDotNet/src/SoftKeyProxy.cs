/*
 * Reads a soft key proxy component: its name, tab index and designator number come from property
 * sheets. Its RID is the JVS-ID of the single Objects/Object child, and the already compiled
 * object with that ID becomes its only child. Save writes the child's RID, the tab index and the
 * designator. A missing child node or unknown object ID is logged against the parent and sets the
 * RID to 0.
 */
using System;
using System.Xml;

using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Common.Components.Xml;
using Solnolia.Common.Components.Conversion;
using Solnolia.JVERCompilerDotNet.Singletons;
using Solnolia.JVERCompilerDotNet.Utils;
using System.IO;

namespace Solnolia.JVERCompilerDotNet
{
    public class SoftKeyProxy : Object
    {
        protected string m_sName = "";
        /// <summary>
        /// These -1 defaults are always overwritten by the constructor reads.
        /// </summary>
        protected int m_nTabIndex = -1;
        protected int m_nDesignator = -1;

        /// <summary>
        /// The parent is used only to report errors.
        /// </summary>
        public SoftKeyProxy(Object parent, XmlNode node)
            : base(node)
        {
            m_Type = ObjectType.SoftKeyProxy;

            m_sName = XmlUtils.GetXmlNodeAttribute(m_xmlNode, "Name");
            m_nTabIndex = JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheets/PropertySheet[@Name='General']/", "TabIndex"));
            m_nDesignator = JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheets/PropertySheet[@Name='Proxy']/", "SoftkeymaskDesignatorNo"));

            // SK-Proxy haben nur ein Komponente mit Proxy-ID
            XmlNode proxyChildNode = node.SelectSingleNode("Objects/Object");

            if (proxyChildNode == null)
            {
                ErrorLogger.Log(2503, parent.RID);
                m_nRID = 0; // Objekt ungültig
                return;
            }

            // The proxy takes the child's ID as its own RID, so the first value Save writes equals
            // m_nRID.
            m_nRID = JVConvert.toInt(XmlUtils.GetXmlNodeAttribute(proxyChildNode, "JVS-ID"));
            Object childObject = ObjectCompiler.This.GetObjectByID(m_nRID);
            if (childObject == null)
            {
                ErrorLogger.Log(2504, parent.RID, m_nRID);
                m_nRID = 0; // Objekt ungültig
                return;
            }
            m_listChilds.Add(childObject);
        }

        public override void Save(StreamWriter writer)
        {
            ObjectWriter ptbw = new ObjectWriter(writer, this, m_nVersion);

            // A child exists only when construction succeeded; SoftKeyMask keeps only valid
            // proxies.
            writer.Write(m_listChilds[0].RID);
            writer.Write(m_nTabIndex);
            writer.Write(m_nDesignator);

            ptbw.Close();
        }
    }
}
