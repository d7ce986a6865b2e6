/*
 * Holds the project's object pool as one static XML document and answers lookups from a model path
 * to a page ID. Load must run before GetPageIDFromPath. It replaces the shared document, and when
 * the file is missing or fails to parse it installs an empty JetView-ObjectPool root, so later
 * queries find nothing rather than fail.
 */
using System;
using System.Xml;
using System.IO;
using Solnolia.Common.Components.Xml;
using Solnolia.Common.Components.Conversion;
using Solnolia.JVERCompilerDotNet.Singletons;
using System.Diagnostics;
using Solnolia.Common.DataTypes.JetViewSystem;

namespace Solnolia.JVERCompilerDotNet
{
    public class ObjectPoolMgr
    {
        protected static XmlDocument m_xmlDoc = new XmlDocument();
        protected static XmlElement m_xmlRoot = null;

        public ObjectPoolMgr()
        {
        }

        static public void Load(ProjectMgr PMgr)
        {
            m_xmlDoc = new XmlDocument();
            m_xmlRoot = null;
            string sFileName = PMgr.ObjectPoolFile;
            if (File.Exists(sFileName))
            {
                try
                {
                    m_xmlDoc.Load(sFileName);
                    m_xmlRoot = m_xmlDoc.DocumentElement;
                }
                catch (Exception e)
                {
                    // A parse failure is logged with code 2101 and the file name, then falls
                    // through to the empty root below.
                    ErrorLogger.Log(2101, 0, sFileName);
                    System.Diagnostics.Trace.TraceError(e.Message);
                }
            }
            if (m_xmlRoot == null)
            {
                m_xmlDoc.LoadXml("<JetView-ObjectPool></JetView-ObjectPool>");
                m_xmlRoot = m_xmlDoc.DocumentElement;
            }
        }

        static public bool IsValid
        {
            get
            {
                return m_xmlDoc != null && m_xmlRoot != null;
            }
        }

        static public int GetPageIDFromPath(string sPath)
        {
            if (m_xmlRoot == null)
            {
                return 0;
            }
            // Only mask objects (Class CDataMask) are searched. sPath must already be lowercase,
            // because only the stored model path is lowercased before comparing.
            XmlNodeList listModels = m_xmlRoot.SelectNodes("Objects/Object[@Class='CDataMask']");
            foreach (XmlNode maskNode in listModels)
            {
                string sModelPath = XmlUtils.GetXmlProperty(maskNode, "PropertySheet[@Name='Model']/", "Path");
                if (!string.IsNullOrEmpty(sModelPath) && sModelPath.ToLower() == sPath)
                {
                    // The first matching mask wins; its JVS-ID attribute is converted to int.
                    return JVConvert.toInt(XmlUtils.GetXmlNodeAttribute(maskNode, "JVS-ID"));
                }
            }
            return 0;
        }
    }
}
