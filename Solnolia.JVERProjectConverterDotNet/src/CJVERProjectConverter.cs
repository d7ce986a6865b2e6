/*
 * Public entry point for converting old projects. It decides whether a project file needs
 * conversion, runs the conversion, shows the result and offers JVER-to-STX conversion and object
 * pool compression. IsConversionNeeded first merges template device layouts into the project's
 * device files. It then compares the project's product version with version ranges to build
 * ConversionType flags. The version it reads is cached in OldProductVersion until DoConvert clears
 * OldProductVersionSet, and DoConvert passes that cached value to the internal converter.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Solnolia.Common.Components.Conversion;
using Solnolia.Common.Components.Xml;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Common.DataTypes.Resources;
using Solnolia.Common.JetViewSystem;
using Solnolia.Common.JetViewSystem.Platforms;
using Solnolia.Common.ProductVersionInfo;
using Solnolia.JVERProjectConverterDotNet.JVER2STX;
using Solnolia.JVERProjectConverterDotNet.ObjectPoolCompressor;
using Solnolia.JVERProjectConverterDotNet.Resources;
using Solnolia.JVERProjectConverterDotNet.Singletons;
using Solnolia.JVERProjectConverterDotNet.XMLConverter;

namespace Solnolia.JVERProjectConverterDotNet
{
    public class CJVERProjectConverter : IJverProjectConverterDotNet
    {
        #region properties

        /// <summary>
        /// GET/SET the JVS V2 ProductVersion while a .jvp or .jvw is being converted
        /// </summary>
        private string OldProductVersion { get; set; }

        /// <summary>
        /// This value is set to true if OldProductVersion is set once at the beginnning of a project conversion
        /// </summary>
        internal bool OldProductVersionSet { get; set; }

        #endregion

        #region methods
        /// <summary>
        /// Sets both old directories to the project file's folder and both new directories to the
        /// given working directory, then runs the internal converter. Afterwards
        /// strNewWorkingDirectory becomes the new project's full path, for example Old\a.jvp with
        /// working directory New gives New\a.jvp.
        /// </summary>
        public bool DoConvert(bool bIsWorkspace,
                              string strOldProjectFullFileName,
                              ref string strNewWorkingDirectory,
                              ConversionType eConversionType)
        {
            // JVSProductVersion is the literal version string given here. Mask, start page and
            // resource paths start empty and ConversionStep starts at 0.
            var initialData = new SJVConverterInitialData
                            {
                                ConversionType = eConversionType,
                                JVSProductVersion = "3.3.6.2966",
                                Name = Path.GetFileName(strOldProjectFullFileName),
                                OldWorkspaceDir = Path.GetDirectoryName(strOldProjectFullFileName),
                                NewWorkspaceDir = strNewWorkingDirectory,
                                OldWorkingDir = Path.GetDirectoryName(strOldProjectFullFileName),
                                NewWorkingDir = strNewWorkingDirectory,
                                OldMaskDir = string.Empty,
                                NewMaskDir = string.Empty,
                                StartPage = string.Empty,
                                OldResourcePath = string.Empty,
                                ConversionStep = 0,
                                ProjectConverterDotNet = this,
                                OldProductVersion = this.OldProductVersion
                            };

            CJVERProjectConverterInternal Converter = new CJVERProjectConverterInternal(initialData);
            // CJVERProjectConverterInternal.Convert catches exceptions itself, logs them and
            // reports false, and it stops the logger in every case.
            var conversionSucceeded = Converter.Convert(bIsWorkspace);

            // The returned path is updated whether or not the conversion succeeded.
            strNewWorkingDirectory = Path.Combine(strNewWorkingDirectory, Path.GetFileName(strOldProjectFullFileName));
            // Clearing the flag lets the next IsConversionNeeded call read and cache the next
            // project's version instead of reusing this one.
            OldProductVersionSet = false;
            return conversionSucceeded;
        }

        /// <summary>
        /// Device XML files next to the project are upgraded first, even if the project file turns
        /// out to be missing or unreadable. A missing file or one without a product version
        /// attribute leaves eConversionType at 0. A file that fails to load gives errorInvalidFile
        /// and false.
        /// </summary>
        public bool IsConversionNeeded(string strOldProjectFullFileName,
                                       out ConversionType eConversionType)
        {
            // check device xml files for product version changes
            CheckAndUpgradeDeviceXml(strOldProjectFullFileName);
            eConversionType = 0;

            var fileInfo = new FileInfo(strOldProjectFullFileName);
            if (fileInfo.Exists)
            {
                var xmlDocument = new XmlDocument();
                if (xmlDocument != null)
                {
                    // A null XmlResolver keeps XmlDocument from resolving external DTDs and
                    // entities while loading.
                    xmlDocument.XmlResolver = null;
                    try
                    {
                        xmlDocument.Load(strOldProjectFullFileName);
                    }
                    catch (Exception)
                    {
                        eConversionType = ConversionType.errorInvalidFile;
                        return false;
                    }

                    var xmlDocumentElement = xmlDocument.DocumentElement;
                    var xmlAttribute
                        = (XmlAttribute)(xmlDocumentElement.Attributes.GetNamedItem(ResXML.PRODUCTVERSION));
                    if (xmlAttribute != null)
                    {
                        // The version is cached only on the first call after construction or after
                        // DoConvert. A later call for another file compares the cached value, not
                        // that file's attribute.
                        if (OldProductVersionSet.Equals(false))
                        {   // Ok this is here to avoid reparsing and opening the document for this overly harmless fact
                            OldProductVersionSet = true;
                            OldProductVersion = xmlAttribute.Value;
                        }

                        // Each range test accepts a version when comparing it with UPPER gives
                        // below 0 and with LOWER gives 0 or more, that is, LOWER <= version <
                        // UPPER.
                        var nVersionCompareUpper
                            = VersionMgr.CompareVersionString(OldProductVersion,
                                                              ResProductVersions.NONEOOPROJECTSTOOOPROJECTS_UPPER);
                        var nVersionCompareLower
                            = VersionMgr.CompareVersionString(OldProductVersion,
                                                              ResProductVersions.NONEOOPROJECTSTOOOPROJECTS_LOWER);
                        // while comparing Upper and Lower
                        if (nVersionCompareUpper < 0 &&
                            nVersionCompareLower >= 0)
                        {
                            // This range returns at once with only this flag set, so the remaining
                            // checks are skipped for such versions.
                            eConversionType |= ConversionType.noneOOProjectsToOOProjects;
                            return true;
                        }
                        nVersionCompareUpper
                            = VersionMgr.CompareVersionString(OldProductVersion,
                                                              ResProductVersions.
                                                                  REMOVEDEPLOYMENTFROMPROJECTFILE_UPPER);
                        nVersionCompareLower
                            = VersionMgr.CompareVersionString(OldProductVersion,
                                                              ResProductVersions.
                                                                  REMOVEDEPLOYMENTFROMPROJECTFILE_LOWER);
                        if ((nVersionCompareUpper < 0) &&
                            (nVersionCompareLower >= 0))
                        {
                            eConversionType |= ConversionType.removeDeploymentFromProjectFile;
                        }
                        nVersionCompareUpper
                            = VersionMgr.CompareVersionString(OldProductVersion,
                                                              ResProductVersions.
                                                                  UPDATEISODEVICECONFIGURATION_UPPER);
                        nVersionCompareLower
                            = VersionMgr.CompareVersionString(OldProductVersion,
                                                              ResProductVersions.
                                                                  UPDATEISODEVICECONFIGURATION_LOWER);
                        if (nVersionCompareUpper < 0 && nVersionCompareLower >= 0)
                        {
                            eConversionType |= ConversionType.updateISODeviceConfiguration;
                        }

                        // Check for change in the ISO drawing routines
                        nVersionCompareUpper
                            = VersionMgr.CompareVersionString(OldProductVersion,
                                                              ResProductVersions.UPDATEISOPOLYGONANDLINEPOINTS_UPPER);
                        
                        // This check has only an upper bound. Every version below it gets this
                        // flag in addition to any flags set by the ranges above.
                        if (nVersionCompareUpper < 0)
                        {
                            eConversionType |= ConversionType.updateISOPolygonAndLinePoints;
                        }
                    }
                }
            }
            // false.Equals(...) negates the comparison, so the method returns true when at least
            // one flag differs from none.
            return false.Equals(eConversionType.Equals(ConversionType.none));
        }

        /// <summary>
        /// The error count shown is errors plus exceptions. For example, 2 warnings, 1 error and 3
        /// exceptions display as 2 warning(s) and 4 error(s). Answering Yes opens Conversion.log
        /// from the new project's directory in Notepad.
        /// </summary>
        public void ShowConversionLog(string newProjectFullFileName, bool converted)
        {
            string sTitle = "Project Converter";

            int nWarnings;
            int nErrors;
            int nExceptions;
            GetMessageCounters(out nWarnings, out nErrors, out nExceptions);

            string message;
            if (converted)
            {
                message = "Project conversion completed with:\n\n";
            }
            else
            {
                message = "Project conversion failed with:\n\n";
            }

            message += "\t{0} warning(s)\n";
            message += "\t{1} error(s)\n\n";
            message += "Show conversion log?";
            
            var sMessage = string.Format(message, nWarnings, nErrors + nExceptions);

            if (MessageBox.Show(sMessage, sTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                FileInfo fileInfo = new FileInfo(newProjectFullFileName);
                string sLogFile = fileInfo.DirectoryName + "\\Conversion.log";
                Process.Start("notepad.exe", sLogFile);
            }
        }

        public string GetResourceString(string strResourceID)
        {
            return ResJVS.ResourceManager.GetString(strResourceID);
        }

        /// <summary>
        /// The counts come from the conversion logger singleton, which InitializeSingletons resets
        /// for each conversion, so they describe the most recent run.
        /// </summary>
        public void GetMessageCounters(out int nWarnings,
                                        out int nErrors,
                                        out int nExceptions)
        {
            CJVConversionLogger conversionLogger = CJVConversionLogger.Instance();
            nWarnings = conversionLogger.WarningCount;
            nErrors = conversionLogger.ErrorCount;
            nExceptions = conversionLogger.ExceptionCount;
        }

        /// <summary>
        /// Both the CE and PC device files are checked the same way. Each is skipped if it does not
        /// exist in the project's folder.
        /// </summary>
        private void CheckAndUpgradeDeviceXml(string strOldProjectFullFileName)
        {
            CheckAndUpgradeDeviceXml(strOldProjectFullFileName, "JVERDeviceCE.xml");
            CheckAndUpgradeDeviceXml(strOldProjectFullFileName, "JVERDevicePC.xml");
        }

        /// <summary>
        /// Upgrades one device file in the project's folder from the template file of the same
        /// name. This happens only when the template's Version is higher than the project file's,
        /// or the project file has none. Then the numpad and keyboard layouts missing by ID are
        /// copied in and the Version is raised. Existing layouts are left as they are.
        /// </summary>
        private void CheckAndUpgradeDeviceXml(string strOldProjectFullFileName, string strDeviceXml)
        {
            var strOldDeviceXML = Path.GetDirectoryName(strOldProjectFullFileName) + "\\" + strDeviceXml;
            if (File.Exists(strOldDeviceXML))
            {
                // Despite the names, xmlOldDevice holds the template file and xmlNewDevice holds
                // the project's existing device file, which is the one rewritten.
                var xmlOldDevice = new XmlDocument();
                if (xmlOldDevice == null)
                    return;
                xmlOldDevice.XmlResolver = null;

                var xmlUpgradeFile = Path.Combine(JVSpecialFolder.JVERTemplatePath, strDeviceXml);
                if (File.Exists(xmlUpgradeFile) == false)
                    return;

                xmlOldDevice.Load(xmlUpgradeFile);
                if (xmlOldDevice.DocumentElement == null || 
                    xmlOldDevice.DocumentElement.Attributes["Version"] == null)
                    return;

                var nUpgradeVersion = JVConvert.toDecimal(xmlOldDevice.DocumentElement.Attributes["Version"].Value);

                var xmlNewDevice = new XmlDocument();
                if (xmlNewDevice == null)
                    return;
                xmlNewDevice.XmlResolver = null;

                xmlNewDevice.Load(strOldDeviceXML);
                if ((xmlNewDevice.DocumentElement == null))
                    return;

                // For example, a template at 1.2 upgrades a project file at 1.1, while a project
                // file at 1.2 or higher is left untouched.
                if (xmlNewDevice.DocumentElement.Attributes["Version"] != null &&
                    JVConvert.toDecimal(xmlNewDevice.DocumentElement.Attributes["Version"].Value) >= nUpgradeVersion)
                    return;

                // Numpad
                var xmlNewLayouts = xmlNewDevice.DocumentElement.SelectSingleNode("Numpad/Layouts");
                if (null == xmlNewLayouts)
                {
                    // Create /Layouts
                    xmlNewLayouts = xmlNewDevice.CreateElement("Layouts");
                    var xmlNewLayoutsParent = xmlNewDevice.DocumentElement.SelectSingleNode("Numpad");
                    if (xmlNewLayoutsParent != null)
                        xmlNewLayoutsParent.AppendChild(xmlNewLayouts);
                }

                var xmlUpgradeLayouts = xmlOldDevice.DocumentElement.SelectNodes("Numpad/Layouts/Layout");
                if (xmlUpgradeLayouts != null)
                {
                    foreach (XmlNode xmlUpgradeLayout in xmlUpgradeLayouts)
                    {
                        // Layouts are matched by their numeric ID attribute. Only IDs absent from
                        // the project file are imported, and ImportNode with true deep-copies the
                        // template node into the project document.
                        var nUpgradeLayoutID = JVConvert.toInt(xmlUpgradeLayout.Attributes["ID"].Value);
                        var xmlNewLayoutID
                            = xmlNewLayouts.SelectSingleNode("Layout[@ID=" + nUpgradeLayoutID + "]");
                        if (null == xmlNewLayoutID)
                        {
                            // Layout not found -> append it
                            xmlNewLayouts.AppendChild(xmlNewDevice.ImportNode(xmlUpgradeLayout, true));
                        }
                    }
                }

                // Keyboard
                var xmlNewKeyboardLayouts = xmlNewDevice.DocumentElement.SelectSingleNode("Keyboard/Layouts");
                if (null == xmlNewKeyboardLayouts)
                {
                    // Create /Layouts
                    xmlNewKeyboardLayouts = xmlNewDevice.CreateElement("Layouts");
                    var xmlNewLayoutsParent = xmlNewDevice.DocumentElement.SelectSingleNode("Keyboard");
                    if (xmlNewLayoutsParent != null)
                        xmlNewLayoutsParent.AppendChild(xmlNewKeyboardLayouts);
                }

                var xmlUpgradeKeyboardLayouts = xmlOldDevice.DocumentElement.SelectNodes("Keyboard/Layouts/Layout");
                if (xmlUpgradeKeyboardLayouts != null)
                {
                    foreach (XmlNode xmlUpgradeLayout in xmlUpgradeKeyboardLayouts)
                    {
                        var nUpgradeLayoutID = JVConvert.toInt(xmlUpgradeLayout.Attributes["ID"].Value);
                        var xmlNewLayoutID
                            = xmlNewKeyboardLayouts.SelectSingleNode("Layout[@ID=" + nUpgradeLayoutID + "]");
                        if (null == xmlNewLayoutID)
                        {
                            // Layout not found -> append it
                            xmlNewKeyboardLayouts.AppendChild(xmlNewDevice.ImportNode(xmlUpgradeLayout, true));
                        }
                    }
                }

                // The version is formatted with one decimal and any comma is replaced by a dot, so
                // a culture with a comma separator still writes 1.5 rather than 1,5.
                xmlNewDevice.DocumentElement.SetAttribute("Version", string.Format("{0:f1}", nUpgradeVersion).Replace(",", "."));
                try
                {
                    // A read-only project file is made writable so the formatted save can
                    // overwrite it. A failure here is only traced, and the save is still
                    // attempted.
                    var oldFileInfo = new FileInfo(strOldDeviceXML);
                    if (oldFileInfo != null)
                    {
                        if (oldFileInfo.IsReadOnly == true)
                        {
                            oldFileInfo.IsReadOnly = false;
                        }
                    }
                }
                catch (Exception exception)
                {
                    Trace.WriteLine(exception.ToString());
                }
                XmlUtils.SaveFormatted(xmlNewDevice, strOldDeviceXML);
            }
        }

        /// <summary>
        /// Passes the project file and target platform to JVER2STXConverter and returns its result.
        /// </summary>
        public bool DoConvertJVER2STX(string strProjectFullFileName, PlatformType newPlatform)
        {
            JVER2STXConverter Converter = new JVER2STXConverter(strProjectFullFileName, newPlatform);
            return Converter.DoConvert();
        }

        /// <summary>
        /// Returns false when the object pool file does not exist. Otherwise it compresses the file
        /// and returns true.
        /// </summary>
        public bool DoCompressObjectPool(string strObjectPoolFullFileName)
        {
            if (File.Exists(strObjectPoolFullFileName))
            {
                var Converter = new JVObjectPoolCompressor();
                if (Converter.Equals(null) == false)
                {
                    Converter.CompressObjectPool(strObjectPoolFullFileName);
                    return true;
                }
            }
            return false;
        }

        #endregion
    }

}
