/*
 * Reads one XML definition file into a list of services. The constructor loads the document and
 * reads the ProductVersion and Platform attributes from the root. It then builds a CSService for
 * each Service child, passing itself so each service can prefix its name with this file's name.
 */
using System.Collections.Generic;
using System.IO;
using Solnolia.Common.Components.Xml;
using Solnolia.Common.Components.FileUtils;
using System.Xml;
using Solnolia.Common.Components.Conversion;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.JVERCompilerDotNet.Singletons;

namespace Solnolia.JVERCompilerDotNet
{
    //---------------------------------------------------------------------------------------------------
    public class CSFile
    {
        //---------------------------------------------------------------------------------------------------
        // members
        protected PlatformType          m_nPlatform;                    // the platform as defined in the C#-file
        protected string                m_strProductVersion = "";       // the product version as defined in the C#-file
        protected List<CSService>       m_listServices = new List<CSService>();
        protected string                m_sFile = "";
        protected string                m_sName = "";

        //---------------------------------------------------------------------------------------------------
        // interface
        public CSFile(string sFile)
        {
            // Any early return below leaves m_strProductVersion empty, so IsValid is false and
            // TagMgr.LoadFile drops the object.
            if(string.IsNullOrEmpty(sFile) || !File.Exists(sFile))
            {
                return;
            }
            m_sFile = sFile;
            // open xml file
            XmlDocument csdoc = new XmlDocument();
            try
            {
                csdoc.Load(sFile);
            }
            catch
            {
                return;
            }
            if (csdoc.DocumentElement == null)
            {
                return;
            }
            // get attributes
            m_strProductVersion = csdoc.DocumentElement.GetXmlNodeAttribute("ProductVersion");
            m_nPlatform = (PlatformType)JVConvert.toInt(csdoc.DocumentElement.GetXmlNodeAttribute("Platform"));
            // Name must be set before the services are built, because CSService prefixes its own
            // name with parent.Name; for Plant.xml it is Plant.
            m_sName = Path.GetFileNameWithoutExtension(sFile);
            // load services
            XmlNodeList nodesServices = csdoc.DocumentElement.SelectNodes("Service");
            foreach(XmlNode nodeService in nodesServices)
            {
                // Lets a pending abort request interrupt loading between services.
                Compiler.This.StopOnAbortionRequest();
                CSService service = new CSService(nodeService, this);
                // Services with an unknown server label or an already used name report invalid and
                // are left out.
                if (service.IsValid)
                {
                    m_listServices.Add(service);
                }
            }          
        }
        public bool IsValid
        {
            // Depends only on the version attribute, so a file with no valid services still counts
            // as valid.
            get { return m_strProductVersion.Length > 0; }
        }
        public string Name
        {
            get { return m_sName; }
        }
        public string FileName
        {
            get { return Path.GetFileName(m_sFile); }
        }
        public string FullFileName
        {
            get { return m_sFile; }
        }
        
    }
}
