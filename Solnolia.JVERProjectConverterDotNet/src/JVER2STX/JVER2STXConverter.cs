/*
 * Upgrades a project for a target platform by rewriting its files in place. It first checks that
 * the project file and its event file exist; the event file has the same name with the EXT_JOP
 * extension. It then starts logging in the project folder, converts communication services and
 * stamps the platform ID onto the project root. Finally it rewrites event parameter types in the
 * event file and in every EXT_JVI file below the project folder. Each XML pass loads with no
 * resolver and saves back to the path it read, and a file that fails to load is traced and
 * skipped.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Xml;
using Solnolia.Common.Components.Xml;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Common.DataTypes.Resources;
using Solnolia.Common.JetViewSystem.Platforms;
using Solnolia.JVERProjectConverterDotNet.Singletons;

namespace Solnolia.JVERProjectConverterDotNet.JVER2STX
{
    internal class JVER2STXConverter
    {
        #region fields

        /// <summary>
        /// Taken from the logger singleton in the constructor; DoConvert opens and closes its
        /// logging session around all upgrade steps.
        /// </summary>
        private CJVConversionLogger _conversionLogger;

        #endregion

        #region properties

        private PlatformType Platform { get; set; }

        private string ProjectFullFileName { get; set; }

        #endregion

        #region constructors

        internal JVER2STXConverter(string strProjectFullFileName, PlatformType newPlatform)
        {
            ProjectFullFileName = strProjectFullFileName;
            Platform = newPlatform;
            _conversionLogger = CJVConversionLogger.Instance();
        }

        #endregion

        #region methods

        /// <summary>
        /// Returns false without touching anything when either input file is missing, and otherwise
        /// true once every step has run. Logging starts only after both checks pass.
        /// </summary>
        public bool DoConvert()
        {
            if (false == File.Exists(ProjectFullFileName))
                return false;

            var strEventNodeFullFileName = Path.ChangeExtension(ProjectFullFileName, ResFile.EXT_JOP);
            if (false == File.Exists(strEventNodeFullFileName))
                return false;

            _conversionLogger.StartLogging(Path.GetDirectoryName(ProjectFullFileName));

            UpgradeCommServices(ProjectFullFileName);
            UpgradeProjectFile(ProjectFullFileName);
            UpgradeEventNodes(strEventNodeFullFileName);
            UpgradeMaskFiles(Path.GetDirectoryName(ProjectFullFileName));

            _conversionLogger.StopLogging();
            return true;
        }

        private void UpgradeCommServices(string strProjectFullFileName)
        {
            var commServicesConverter = new CommServicesConverter(strProjectFullFileName);
            commServicesConverter.ConvertTags();
            commServicesConverter.Save();
        }

        /// <summary>
        /// Adds the platform attribute to the root element if it is absent and overwrites it
        /// otherwise, so a second run gives the same result. The value is the enum's numeric value
        /// as a decimal string, not its name.
        /// </summary>
        private void UpgradeProjectFile(string sFile)
        {
            // create xml document object
            var xmlDoc = new XmlDocument();
            // With a null resolver, Load does not fetch external DTDs or entities that the file
            // references.
            xmlDoc.XmlResolver = null;
            try
            {
                xmlDoc.Load(sFile);
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
                return;
            }

            var lPlatformID = (int)Platform;

            // do upgrade
            // Add platform attribute
            var xmlAttribute = xmlDoc.DocumentElement.Attributes.GetNamedItem(ResXML.PLATFORMID);
            if (xmlAttribute == null)
                XmlUtils.AddNodeAttribute(xmlDoc.DocumentElement, ResXML.PLATFORMID, lPlatformID.ToString());
            else
                xmlAttribute.Value = lPlatformID.ToString();
            
            // save xml file
            XmlUtils.SaveFormatted(xmlDoc, sFile);
        }

        /// <summary>
        /// Walks the folder tree depth-first, handling a folder's matching files before its
        /// subfolders, and runs each file through the same event-parameter pass as the event file.
        /// </summary>
        private void UpgradeMaskFiles(string sFolder)
        {
            var astrFileList = Directory.GetFiles(sFolder, "*" + ResFile.EXT_JVI);
            foreach (var strFile in astrFileList)
            {
                UpgradeEventNodes(strFile);
            }

            var astrFolderList = Directory.GetDirectories(sFolder);
            foreach (var strFolder in astrFolderList)
            {
                UpgradeMaskFiles(strFolder);
            }
        }

        private void UpgradeEventNodes(string sFile)
        {
            // create xml document object
            var xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            try
            {
                xmlDoc.Load(sFile);
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
                return;
            }

            // The first query covers top-level events and the second covers events nested under a
            // SUBEVENTS node; the leading // matches both anywhere in the document.
            var bModified = UpgradeEventNodes(xmlDoc, 
                                              string.Format("//{0}/{1}", ResXML.EVENTS, ResXML.EVENT));

            // Uses |= rather than || so that the second query still runs when the first one
            // already changed something.
            bModified |= UpgradeEventNodes(xmlDoc,
                                  string.Format("//{0}/{1}/{2}/{3}", ResXML.EVENTS, ResXML.EVENT, ResXML.SUBEVENTS, ResXML.EVENT));

            // The file is rewritten only when at least one PARAM value was set, so files without
            // matching events keep their original bytes.
            if (bModified)
                XmlUtils.SaveFormatted(xmlDoc, sFile);
        }

        /// <summary>
        /// Returns true if any selected event had its PARAM property overwritten with the
        /// platform's parameter type for that event ID.
        /// </summary>
        private bool UpgradeEventNodes(XmlDocument xmlDoc, string xPath)
        {
            var bModified = false;
            var events = xmlDoc.DocumentElement.SelectNodes(xPath);
            if (events != null)
            {
                foreach (XmlNode eventNode in events)
                {
                    var sEventID = XmlUtils.GetPropertyValue(eventNode, ResXML.ID);
                    if (!string.IsNullOrEmpty(sEventID))
                    {
                        // Convert.ToInt32 throws on a non-numeric ID, and nothing in this class
                        // catches it, so it ends the whole DoConvert run.
                        var nEventID = Convert.ToInt32(sEventID);
                        // ignore missing events
                        var sParamType = JVPlatformMgr.GetEventParamter(Platform, nEventID);
                        // A null or empty parameter type means the platform has no entry for this
                        // event, and the node is left unchanged.
                        if (!string.IsNullOrEmpty(sParamType))
                        {
                            // Only an existing PARAM property is overwritten; an event without one
                            // does not get one added.
                            if (XmlUtils.PropertyExists(eventNode, ResXML.PARAM))
                            {
                                XmlUtils.SetPropertyValue(eventNode, ResXML.PARAM, sParamType, true);
                                bModified = true;
                            }
                        }
                    }
                }
            }
            return bModified;
        }

        #endregion
    }
}
