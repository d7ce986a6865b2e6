/*
 * Keeps a per-project XML record of which feature keys are found in which project files, stored in
 * the project file's folder. Every public member reloads the record through LoadInfo, which starts
 * from an empty CompatibilityInfo root when the file is missing, so nothing is cached between
 * calls and no call order is required. AddKey adds one key for one file and saves at once.
 * ScanAllFiles rebuilds the whole record by testing each distinct recorded key's XPath against
 * each file that loads as XML, so a key survives only where its XPath still matches. File paths
 * are stored relative to the project and compared without regard to case.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Solnolia.Common.Components.FileUtils;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.JVWorkspace;

namespace Solnolia.JVWorkspaceModel.VersionCompatibility
{
    /// <summary>
    /// Records which files of a project use which file-format features, in the project's
    /// CompatibilityInfo.xml: one &lt;File Path&gt; (relative to the project folder) per file, holding a
    /// &lt;Key ID Relevance XPath&gt; per feature, where XPath finds the feature in the file.
    /// </summary>
    public class FileFormatCompatibilityHandler
    {
        private readonly JVProjectItem m_Project;

        public FileFormatCompatibilityHandler(JVProjectItem project)
        {
            m_Project = project;
        }

        private string InfoFile
        {
            // The path is joined with a forward slash to the directory of the project file, so
            // every project folder has exactly one record.
            get { return Path.GetDirectoryName(m_Project.ProjectPath) + "/CompatibilityInfo.xml"; }
        }

        /// <summary>
        /// The recorded features: one Key element (ID, Relevance, XPath) each, inside the File
        /// element that names its file.
        /// </summary>
        public List<XmlElement> Items
        {
            // The file is read again on every get, so the elements belong to a fresh document and
            // editing them never changes the saved record.
            get { return LoadInfo().DocumentElement.SelectNodes("File/Key").Cast<XmlElement>().ToList(); }
        }

        public bool HasItems
        {
            // Loads and parses the whole record once more just to count it.
            get { return Items.Count > 0; }
        }

        public void AddKey(string sFileName, int nKey, int nRelevance, string xPath)
        {
            XmlDocument doc = LoadInfo();
            // The name is turned into a project-relative path first, so a file given as absolute
            // or as relative lands in the same File element.
            AddKey(doc, RelativePath(sFileName), nKey.ToString(), nRelevance.ToString(), xPath);
            doc.Save(InfoFile);
        }

        /// <summary>
        /// Looks for every recorded feature in every file of the project and in the files recorded
        /// before, and records again where each is found now.
        /// </summary>
        public void ScanAllFiles()
        {
            XmlDocument doc = LoadInfo();
            // Keys are made distinct by ID plus XPath across all files, and the first occurrence's
            // Relevance wins; the newline separator keeps ID "1" with XPath "2/x" apart from ID
            // "12" with XPath "/x".
            List<XmlElement> keys = doc.DocumentElement.SelectNodes("File/Key").Cast<XmlElement>()
                .GroupBy(key => key.GetAttribute("ID") + "\n" + key.GetAttribute("XPath")).Select(group => group.First()).ToList();
            List<string> files = doc.DocumentElement.SelectNodes("File").Cast<XmlElement>().Select(file => file.GetAttribute("Path")).ToList();
            List<JVFileItem> fileItems = new List<JVFileItem>();
            m_Project.GetFileItems(true, fileItems);
            // Files recorded earlier are rescanned along with the project's current file items;
            // any that can no longer be loaded are skipped below.
            files.AddRange(fileItems.Select(item => RelativePath(item.ItemPath)));

            XmlDocument result = new XmlDocument();
            // ImportNode with deep set to false copies only the root element, so the result starts
            // with no File entries and all of them are derived again.
            result.AppendChild(result.ImportNode(doc.DocumentElement, false));
            foreach (string file in files.Distinct(StringComparer.OrdinalIgnoreCase))
            {
                XmlDocument fileDoc = new XmlDocument();
                // With no resolver, external resources such as DTDs named by the scanned file are
                // not fetched.
                fileDoc.XmlResolver = null;
                try
                {
                    fileDoc.Load(JetFileUtils.MakeAbsolutePath(m_Project.ProjectPath, file, true));
                }
                catch (Exception)
                {
                    // A file that cannot be read or is not XML gets no entry at all.
                    continue;
                }
                foreach (XmlElement key in keys)
                {
                    try
                    {
                        if (fileDoc.SelectSingleNode(key.GetAttribute("XPath")) != null)
                        {
                            AddKey(result, file, key.GetAttribute("ID"), key.GetAttribute("Relevance"), key.GetAttribute("XPath"));
                        }
                    }
                    catch (System.Xml.XPath.XPathException e)
                    {
                        // An invalid XPath is only logged as a warning; that key is skipped for
                        // this file and the other keys are still tested.
                        Model.Instance.TraceEvent(JVTraceEventType.Warning, 0, String.Format("Compatibility key {0}: {1}", key.GetAttribute("ID"), e.Message));
                    }
                }
            }
            // The rebuilt record replaces the old one, so a key whose XPath no longer matches any
            // file is dropped completely.
            result.Save(InfoFile);
        }

        private static void AddKey(XmlDocument doc, string file, string key, string relevance, string xPath)
        {
            XmlElement fileElement = doc.DocumentElement.SelectNodes("File").Cast<XmlElement>()
                .FirstOrDefault(element => element.GetAttribute("Path").Equals(file, StringComparison.OrdinalIgnoreCase));
            if (fileElement == null)
            {
                fileElement = doc.CreateElement("File");
                fileElement.SetAttribute("Path", file);
                doc.DocumentElement.AppendChild(fileElement);
            }
            // A key with the same ID and XPath is not added twice, even if its Relevance differs;
            // the older Relevance is kept, and this comparison is case-sensitive.
            if (fileElement.SelectNodes("Key").Cast<XmlElement>().Any(element => element.GetAttribute("ID") == key && element.GetAttribute("XPath") == xPath))
            {
                return;
            }
            XmlElement keyElement = doc.CreateElement("Key");
            keyElement.SetAttribute("ID", key);
            keyElement.SetAttribute("Relevance", relevance);
            keyElement.SetAttribute("XPath", xPath);
            fileElement.AppendChild(keyElement);
        }

        private XmlDocument LoadInfo()
        {
            XmlDocument doc = new XmlDocument();
            if (File.Exists(InfoFile))
            {
                doc.Load(InfoFile);
            }
            else
            {
                // With no record on disk the caller gets an empty root, so Items is empty and the
                // first save creates the file.
                doc.LoadXml("<?xml version=\"1.0\" encoding=\"utf-8\"?><CompatibilityInfo/>");
            }
            return doc;
        }

        private string RelativePath(string sFileName)
        {
            // Going through an absolute path first makes relative and absolute input give the same
            // relative result.
            return JetFileUtils.RelativePathTo(m_Project.ProjectPath, JetFileUtils.MakeAbsolutePath(m_Project.ProjectPath, sFileName, true));
        }
    }
}
