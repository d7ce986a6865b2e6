/*
 * Answers questions about project files and tag strings. It reads the product version from a
 * document's root attributes and checks whether a file is a workspace document by its extension
 * and root element name. Mask type and object ID questions are passed straight to shared helpers.
 * Failures become an "Error:" version string or a false result rather than exceptions.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.XPath;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Common.Components.CommunicationService;
using Solnolia.Common.Components.FileUtils;
using System.IO;
using Solnolia.Common.DataTypes.Resources;
using Solnolia.JVWorkspace;
using Microsoft.Win32;

namespace Solnolia.JVDotNetApplications.CommonUtilities
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("64D7CC4C-F234-4571-91F6-D73F00B79827")]
    public class JVXmlDocAnalyser : IJVXmlDocAnalyser
    {
        public JVXmlDocAnalyser()
        {
        }

        /// <summary>
        /// Streams through the file and stops at the first node named "JetView-Document", returning
        /// its ProductVersion attribute. That attribute is null if absent, and the result is empty
        /// if no such node appears. Any read or parse error is returned as text starting with
        /// "Error: ", so callers must check that prefix.
        /// </summary>
        public string GetProductVersionFromJVIDoc(string sXmlFile)
        {
            string sVersion = "";
            XmlTextReader oReader = null;
            try
            {
                // JV900117-13658
                oReader = new XmlTextReader(sXmlFile);
                oReader.XmlResolver = null;
                while (oReader.Read())
                {
                    // Is this the element we want?
                    if (oReader.Name == "JetView-Document")
                    {
                        // Yes...so retrieve it
                        sVersion = oReader.GetAttribute("ProductVersion");
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                sVersion = "Error: " + e.Message;
            }

            if (oReader != null)
            {
                // The reader is closed after both the success path and the error path.
                oReader.Close();
            }

            return sVersion;
        }

        public MaskType GetMaskTypeFromJVIDoc(string sXmlFile)
        {
            return JetFileUtils.GetMaskTypeFromJVIDoc(sXmlFile);
        }

        public int GetObjectIDFromTagString(string sTagString)
        {
            return JVCSUtils.GetObjectIDFromTagString(sTagString);
        }

        public bool IsObjectIDString(string sString)
        {
            return JVCSUtils.IsObjectIDString(sString);
        }

        public bool IsWorkspaceDoc(string sFilePath)
        {
            try
            {
                if (string.IsNullOrEmpty(sFilePath)) 
                    return false;

                if (!File.Exists(sFilePath)) 
                    return false;

                // The extension is compared case-insensitively, but the root name check below is
                // case-sensitive.
                if (!Path.GetExtension(sFilePath).Equals(Solnolia.Common.DataTypes.Resources.ResFile.EXT_JVW, StringComparison.OrdinalIgnoreCase)) 
                    return false;

                var doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(sFilePath);
                if (doc.DocumentElement == null)
                    return false;
                if (!doc.DocumentElement.Name.Equals("JetView-Workspace"))
                    return false;
            }
            catch (Exception e)
            {
                // Missing files, parse errors and access errors all end up logged here and
                // reported as false.
                Model.Instance.TraceEvent(JVTraceEventType.Error, 0, string.Format("Error while checking workspace doc '{0}' \n{1}", sFilePath, e.Message));
                return false;
            }
            return true;
        }
    }
}
