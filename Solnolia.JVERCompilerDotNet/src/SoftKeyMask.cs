/*
 * Represents a soft key mask defined by an external mask XML file; the file path is the Path
 * property of the project object, resolved against the project file. The constructor only resolves
 * the path. Create loads the file and builds the mask events, the soft key proxies and the active
 * tag list. Save writes proxies, events, background color and, when any exist, the active tag
 * RIDs. Failures log an error and set the RID to 0. Create must run before Save, or the lists are
 * empty and BackColor falls back to light gray.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Drawing;
using System.Diagnostics;
using System.IO;

using Solnolia.Common.Components.Xml;
using Solnolia.Common.Components.Conversion;
using Solnolia.Common.Components.FileUtils;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.JVERCompilerDotNet.Events;
using Solnolia.JVERCompilerDotNet.Singletons;
using Solnolia.JVERCompilerDotNet.Utils;

namespace Solnolia.JVERCompilerDotNet
{
    [DebuggerDisplay("RID={m_nRID}, Path={m_sFilePath}")]
    public class SoftKeyMask : Object
    {
        /// <summary>
        /// Null until Create loads the file.
        /// </summary>
        protected XmlElement m_xmlMaskRoot;
        protected string m_sFilePath = "";
        protected XmlDocument m_xmlMaskDoc = new XmlDocument();
        /// <summary>
        /// Holds valid SoftKeyProxy objects built from the mask's Components.
        /// </summary>
        protected List<ISerialize> m_listSoftKeyProxies = new List<ISerialize>();

        public SoftKeyMask(XmlNode xmlNode)
            : base(xmlNode)
        {
            // Maskenpfad auslesen
            XmlNode xmlValueNode = m_xmlNode.SelectSingleNode("PropertySheet/Property[@Name='Path']/Value");
            // A missing Path property is logged as 2301 with the current RID, which is then set to
            // 0.
            if (xmlValueNode == null)
            {
                ErrorLogger.Log(2301, RID);
                m_nRID = 0; // ungültig registrieren
                return;
            }

            string sFilePath = xmlValueNode.InnerText;
            if (sFilePath.Length < 1)
            {
                ErrorLogger.Log(2301, RID);
                m_nRID = 0; // ungültig registrieren
                return;
            }
            // A relative path is resolved against the directory of the project file.
            m_sFilePath = JetFileUtils.MakeAbsolutePath(ProjectMgr.This.ProjectFile, sFilePath, false);
        }

        public void Create() // mit diesem Aufruf können auch geloggt Fehler wegen öffenen XML - Fehlern o.ä. gemeldet werden.
        {
            // A missing file is logged as 2603.
            if (File.Exists(m_sFilePath) == false)
            {
                ErrorLogger.Log(2603, RID, m_sFilePath);     // Maskendatei nicht vorhanden!
                m_nRID = 0;                                 // ungültig registrieren
                return;
            }

            try
            {
                // Any load exception is logged as 2304.
                m_xmlMaskDoc.Load(m_sFilePath);
            }
            catch
            {
                ErrorLogger.Log(2304, RID, m_sFilePath);     // XML in Maske nicht les -bzw. ladbar
                m_nRID = 0;                                 // ungültig registrieren
                return;
            }
            m_xmlMaskRoot = m_xmlMaskDoc.DocumentElement;

            // Events and proxies read m_xmlMaskRoot, so they must follow the load. Both return
            // early when the object is invalid; CreateActiveTagList uses only the path.
            CreateMaskEvents();
            CreateSoftKeyProxyList();
            CreateActiveTagList();
        }

        public string FilePath
        {
            get
            {
                return m_sFilePath;
            }
        }

        public string FileName
        {
            get
            {
                return Path.GetFileName(m_sFilePath);
            }
        }

        // getter für globale Elemennte
        public Color BackColor
        {
            get
            {
                // Before a successful Create there is no mask document, so light gray is returned.
                if (m_xmlMaskRoot == null)
                    return Color.LightGray;

                return JVConvert.toColor(XmlUtils.GetXmlProperty(m_xmlMaskRoot, "PropertySheets/PropertySheet[@Name='General']/", "BackColor"));
            }
        }

        /// <summary>
        /// Left empty so the base's event creation does not run; events come from the mask file
        /// through CreateMaskEvents instead.
        /// </summary>
        protected override void CreateEvents() // Ereignisse der Maske können in der SKM nichts aufrufen => wir überschreiben
        {
        }

        protected void CreateMaskEvents()
        {
            if (IsValid == false) return;

            XmlNode xmlNode = m_xmlMaskRoot.SelectSingleNode("Events");
            if (xmlNode == null)
            {
                // A mask with no Events node is still valid.
                return; // Maske ohne Ereignisse gültig
            }

            // Every child of Events is tried, and only valid events are kept.
            foreach (XmlNode scanNode in xmlNode.ChildNodes)
            {
                Event maskEvent = new Event(scanNode, this);
                if (maskEvent.IsValid == true)
                {
                    m_listEvents.Add(maskEvent);
                }
            }
        }

        protected void CreateSoftKeyProxyList()
        {
            if (IsValid == false) return;

            // Each proxy constructor looks up its child object by ID in ObjectCompiler, so those
            // objects must already be compiled before Create.
            XmlNodeList xmlNodeList = m_xmlMaskRoot.SelectNodes("Components/Component");

            foreach (XmlNode scanNode in xmlNodeList)
            {
                SoftKeyProxy proxy = new SoftKeyProxy(this, scanNode);

                if (proxy.IsValid)
                {
                    m_listSoftKeyProxies.Add(proxy);
                }
            }
        }

        protected void CreateActiveTagList()
        {
            // Only tags whose State is True are kept. Keying by RID collapses duplicates.
            List<CSTag> tags = TagMgr.GetTagsForMask(m_sFilePath);

            foreach (CSTag item in tags)
            {
                if (item.State == CSTag.ActiveState.True)
                {
                    m_dictActiveTags[item.RID] = item;
                }
            }
        }

        public override void Save(StreamWriter writer)
        {
            // The version is fixed at 1.
            ObjectWriter smsw = new ObjectWriter(writer, this, 1); // SK-Masken heissen zwar 'Mask' sind es aber konzeptionell eigentlich nicht

            CollectionWriter listWriter = new CollectionWriter(writer);
            listWriter.WriteItems(m_listSoftKeyProxies, CollectionType.SoftKeyProxies);
            listWriter.WriteItems(EventSerializeItems, CollectionType.Events);
            writer.Write(JVConvert.toColorRef(BackColor));
            // The tag RID list is written only when it is non-empty, so a reader must allow for it
            // to be absent after the color.
            if (m_dictActiveTags.Count > 0)
            {
                List<int> tagIDs = new List<int>();
                foreach (int rid in m_dictActiveTags.Keys)
                {
                    tagIDs.Add(rid);
                }
                listWriter.WriteRIDList(tagIDs, CollectionType.TagItems, false);
            }

            smsw.Close();
        }
    }
}
