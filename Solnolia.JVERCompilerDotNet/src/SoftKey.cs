/*
 * Compiles a soft key. The constructor collects the proxies that the key's child object entries
 * refer to by ID. Save writes a framed record: background color as a color reference, key code,
 * the proxy collection, the event collection, and the user level when one exists.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Drawing;
using System.IO;

using Solnolia.Common.Components.Xml;
using Solnolia.Common.Components.Conversion;
using Solnolia.Common.Components.FileUtils;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.JVERCompilerDotNet.Singletons;
using Solnolia.JVERCompilerDotNet.Utils;

namespace Solnolia.JVERCompilerDotNet
{
    public class SoftKey : Object
    {
        /// <summary>
        /// Holds only Proxy objects, added by CreateChildProxies and only when valid.
        /// </summary>
        protected List<ISerialize> m_listProxies = new List<ISerialize>();

        public SoftKey(XmlNode xmlNode)
            : base(xmlNode)
        {
            m_nVersion = 1;
            CreateChildProxies();
        }

        public override void Save(StreamWriter writer)
        {
            // Opened first and closed last, so everything written in between belongs to this
            // object's record.
            ObjectWriter sksw = new ObjectWriter(writer, this, m_nVersion);

            writer.Write(JVConvert.toColorRef(BackColor));
            writer.Write(KeyCode);

            CollectionWriter listWriter = new CollectionWriter(writer);
            listWriter.WriteItems(m_listProxies, CollectionType.Proxies);
            listWriter.WriteItems(EventSerializeItems, CollectionType.Events);

            // User level is written only when present, so the record has no placeholder for it.
            if (m_UserLevel != null)
                m_UserLevel.Save(writer);

            sksw.Close();
        }

        /// <summary>
        /// Builds a new list with each stored item cast to Proxy; Save uses m_listProxies directly.
        /// </summary>
        protected List<ISerialize> ProxySerializeItems
        {
            get
            {
                List<ISerialize> serializeItems = new List<ISerialize>();

                foreach (Proxy proxy in m_listProxies)
                {
                    serializeItems.Add(proxy);
                }

                return serializeItems;
            }
        }

        protected int KeyCode
        {
            get
            {
                return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='SoftKey']/", "KeyCode"));
            }
        }

        public Color BackColor
        {
            get
            {
                return JVConvert.toColor(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='SoftKey']/", "BackColor"));
            }
        }

        protected void CreateChildProxies()
        {
            if (IsValid == false)
                return;

            // in m_xmlNode sind die Proxyids aufgelistet, in m_xmlNode.ParentNode... geht
            // es weiter => dort suchen
            XmlNodeList nodeList = m_xmlNode.SelectNodes("Objects/Object");
            foreach (XmlNode scanNode in nodeList)
            {
                int proxyID = JVConvert.toInt(XmlUtils.GetXmlNodeAttribute(scanNode, "JVS-ID"));
                // Negative IDs are skipped; ID 0 is accepted.
                if ((proxyID >= 0) && (m_xmlNode.ParentNode != null))
                {
                    // The ID is unquoted in the XPath, so it is compared as a number.
                    XmlNode proxyNode = m_xmlNode.ParentNode.SelectSingleNode("Object[@JVS-ID=" + proxyID + "]");
                    if (proxyNode != null)
                    {
                        Proxy proxy = new Proxy(this, proxyNode);

                        // Proxies that fail their own validation are dropped.
                        if (proxy.IsValid)
                        {
                            m_listProxies.Add(proxy);
                        }
                    }
                }
            }
        }
    }
}
