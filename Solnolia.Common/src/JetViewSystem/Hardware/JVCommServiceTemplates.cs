/*
 * Builds one process-wide catalog of communication-service templates from the XML files in each
 * direct subfolder of the CommServices folder. Every template is indexed by its Service section's
 * ID_TYPE value, and also by interface id when ID_INTERFACE_TYP is present. Each public member
 * first calls EnsureTemplatesLoaded, so the folder is scanned only on first use. Lookup by
 * interface id maps the id to a service name and then uses the name lookup.
 */
using System;
using System.IO;
using System.Collections.Generic;
using static Solnolia.Jet32DotNet.Jet32;
using Solnolia.Common.Components.Conversion;

namespace Solnolia.Common.JetViewSystem.Hardware
{
    public class JVCommServiceTemplates
    {
        /// <summary>
        /// Null means the catalog has not been built. It is assigned only after the whole scan
        /// finishes, so it marks completion.
        /// </summary>
        private static Dictionary<string, JVCommServiceTemplate> _dictServiceName2CSTemplate;
        /// <summary>
        /// Maps each interface id to the service name of the last scanned template that declared
        /// it.
        /// </summary>
        private static Dictionary<JET32INTERFACEDotNet, string> _dictJet32InterfaceID2ServiceName;

        public static List<JET32INTERFACEDotNet> InterfaceIDs
        {
            get
            {
                EnsureTemplatesLoaded();
                // A fresh copy is returned, so callers can modify it without touching the catalog.
                List<JET32INTERFACEDotNet> csTemplatesList = new List<JET32INTERFACEDotNet>();
                foreach(JET32INTERFACEDotNet id in _dictJet32InterfaceID2ServiceName.Keys)
                {
                    csTemplatesList.Add(id);
                }
                return csTemplatesList;
            }
        }

        private static void EnsureTemplatesLoaded()
        {
            if (_dictServiceName2CSTemplate != null)
            {
                return;
            }

            Dictionary<string, JVCommServiceTemplate> dictServiceName2CSTemplate = new Dictionary<string, JVCommServiceTemplate>();
            // This map is replaced at the start of every build attempt. If a scan throws before
            // completing, the next call starts again from an empty map.
            _dictJet32InterfaceID2ServiceName = new Dictionary<JET32INTERFACEDotNet, string>();

            string sCSPath = JVSpecialFolder.CommServicesPath;

            DirectoryInfo diCS = new DirectoryInfo(sCSPath);
            // Only direct subfolders are scanned. XML files lying directly in the CommServices
            // folder, or nested deeper, are not read. If the folder is missing, the exception
            // propagates and the catalog stays unbuilt.
            List<DirectoryInfo> subFolders = new List<DirectoryInfo>(diCS.GetDirectories());
            foreach(DirectoryInfo di in subFolders)
            {
                List<FileInfo> csTemplateFiles = new List<FileInfo>(di.GetFiles("*.xml"));
                foreach (FileInfo fi in csTemplateFiles)
                {
                    try
                    {
                        JVCommServiceTemplate cst = new JVCommServiceTemplate(fi.FullName);
                        cst.Load();
                        Dictionary<string, JVHardwareProperty> dictDispID2Prop = null;
                        if (cst.TryGetCommServiceTemplates(JVCommServiceTemplate.eCSSubType.TypeService, out dictDispID2Prop))
                        {
                            JVHardwareProperty csType;
                            // A file with no Service section or no ID_TYPE property is loaded but
                            // left out of both maps.
                            if (dictDispID2Prop.TryGetValue("ID_TYPE",out csType))
                            {
                                // A repeated service name makes Add throw, which is caught below,
                                // so the first file with that name stays in the catalog.
                                dictServiceName2CSTemplate.Add(csType.Value, cst);
                                JVHardwareProperty csInterfaceId;
                                if (dictDispID2Prop.TryGetValue("ID_INTERFACE_TYP", out csInterfaceId))
                                {
                                    // If this conversion throws, the template is already
                                    // registered by name, so it remains reachable only by name.
                                    JET32INTERFACEDotNet nInterfaceID = (JET32INTERFACEDotNet)JVConvert.ToUInt(csInterfaceId.Value);
                                    _dictJet32InterfaceID2ServiceName[nInterfaceID] = csType.Value;
                                }
                            }
                        }

                        
                    }
                    catch (Exception)
                    {

                    }
                }
            }//foreach
            _dictServiceName2CSTemplate = dictServiceName2CSTemplate;
        }

        public static bool GetCommunicationServiceTemplate(string serviceName,out JVCommServiceTemplate serviceTemplate)
        {
            EnsureTemplatesLoaded();
            return _dictServiceName2CSTemplate.TryGetValue(serviceName, out serviceTemplate);

        }
        public static bool GetCommunicationServiceTemplate(JET32INTERFACEDotNet interfaceID, out JVCommServiceTemplate serviceTemplate)
        {
            EnsureTemplatesLoaded();
            string strServiceName;
            // An unknown id yields false and a null template without consulting the name map.
            if (!_dictJet32InterfaceID2ServiceName.TryGetValue(interfaceID, out strServiceName))
            {
                serviceTemplate = null;
                return false;
            }
            
            return GetCommunicationServiceTemplate(strServiceName, out serviceTemplate);
        }
    } //class  
} //namespace
