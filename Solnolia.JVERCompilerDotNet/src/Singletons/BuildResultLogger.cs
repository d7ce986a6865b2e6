/*
 * Collects numbered build errors and warnings for a project and writes them to
 * obj/BuildResults.xml under the project path. The Add methods only append to in-memory lists.
 * Save stamps the finish time, recreates the file and writes one Error or Warning element per
 * entry through BuildResultItem.Save. The static This property exposes the logger held in the
 * public m_This field.
 */
using System;
using System.Xml;
using System.Diagnostics;
using System.Collections.Generic;
using System.IO;

namespace Solnolia.JVERCompilerDotNet.Singletons
{
    public class BuildResultLogger
    {
        /// <summary>
        /// Returns m_This as it stands; the constructor does not set it.
        /// </summary>
        public static BuildResultLogger This
        {
        	get { return m_This; }
        }
        
        public static BuildResultLogger m_This = null;
        
        protected ProjectMgr m_ProjectMgr;

        /// <summary>
        /// Begin is reset in the constructor and finish is set in Save, so the recorded span runs
        /// from logger creation to the save.
        /// </summary>
        protected DateTime m_dtBegin = DateTime.Now;
        protected DateTime m_dtFinished = DateTime.Now;

        protected List<BuildResultItem> m_listErrorItems = new List<BuildResultItem>();
        protected List<BuildResultItem> m_listWarningItems = new List<BuildResultItem>();

        public BuildResultLogger(ProjectMgr projectMgr)
        {
            m_ProjectMgr = projectMgr;
            m_dtBegin = DateTime.Now;
        }

        /// <summary>
        /// Counts include duplicates, since entries are appended without any check.
        /// </summary>
        public int ErrorCount
        {
            get { return m_listErrorItems.Count; }
        }

        public int WarningCount
        {
            get { return m_listWarningItems.Count; }
        }

        public void AddError(long nError, int nObjectID, string sDescription)
        {
            m_listErrorItems.Add(new BuildResultItem(nError, nObjectID, sDescription));
        }

        public void AddWarning(long nWarning, int nObjectID, string sDescription)
        {
            m_listWarningItems.Add(new BuildResultItem(nWarning, nObjectID, sDescription));
        }

        public void Save()
        {
            m_dtFinished = DateTime.Now;

            // The obj folder is created when absent; the .NET file APIs also accept the forward
            // slashes used here on Windows.
            string sRootPath = m_ProjectMgr.ProjectPath + "/obj";
            if (!Directory.Exists(sRootPath))
                Directory.CreateDirectory(sRootPath);
            string sBuildResultsPath = sRootPath + "/BuildResults.xml";

            try
            {
                // A failed delete is only traced. The writer below creates or overwrites the file
                // itself, and an exception there is caught in turn.
                if (File.Exists(sBuildResultsPath))
                    File.Delete(sBuildResultsPath);
            }
            catch (Exception ex)
            {
                Trace.TraceError("BuildResultLogger.Save() => " + ex.Message);
            }

            XmlTextWriter writer = null;
            try
            {
                writer = new XmlTextWriter(sBuildResultsPath, System.Text.Encoding.UTF8);
                writer.Formatting = Formatting.Indented;
                writer.WriteStartDocument();
                writer.WriteStartElement("JVER-Build");
                // Times are written with DateTime.ToString(), so their format follows the current
                // culture.
                writer.WriteAttributeString("BuildTime-Start", m_dtBegin.ToString());
                writer.WriteAttributeString("BuildTime-Finished", m_dtFinished.ToString());

                writer.WriteStartElement("Errors");
                // Errors and warnings keep their insertion order inside their own container
                // elements.
                foreach (BuildResultItem item in m_listErrorItems)
                    item.Save(writer, true);
                writer.WriteEndElement();

                writer.WriteStartElement("Warnings");
                foreach (BuildResultItem item in m_listWarningItems)
                    item.Save(writer, false);
                writer.WriteEndElement();

                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Flush();
                writer.Close();
            }
            catch (Exception ex)
            {
                Trace.TraceError("BuildResultLogger.Save() => " + ex.Message);
            }
            finally
            {
                // Closes the writer also when writing failed, releasing the file handle; after a
                // successful write it was already closed above.
                if (writer != null)
                    writer.Close();
            }
        }
    }

    /// <summary>
    /// One recorded diagnostic: its number, the ID of the object it concerns, and its text.
    /// </summary>
    [DebuggerDisplay("Number={m_nNumber}, Object={m_nObjectID}, Description={m_sDescription}")]
    public class BuildResultItem
    {
        protected long m_nNumber;
        protected int m_nObjectID;
        protected string m_sDescription = "";

        public BuildResultItem(long nNumber, int nObjectID, string sDescription)
        {
            m_nNumber = nNumber;
            m_nObjectID = nObjectID;
            m_sDescription = sDescription;
        }

        /// <summary>
        /// Writes, for example, &lt;Error Nr="12"
        /// ObjectID="7"&gt;&lt;Description&gt;&lt;![CDATA[text]]&gt;&lt;/Description&gt;&lt;/Error&gt;.
        /// The CDATA section keeps markup characters in the description unescaped.
        /// </summary>
        public void Save(XmlTextWriter xmlWriter, bool bIsError)
        {
            if (bIsError) xmlWriter.WriteStartElement("Error");
            else xmlWriter.WriteStartElement("Warning");

            xmlWriter.WriteAttributeString("Nr", m_nNumber.ToString());
            xmlWriter.WriteAttributeString("ObjectID", m_nObjectID.ToString());

            xmlWriter.WriteStartElement("Description");
            xmlWriter.WriteCData(m_sDescription);
            xmlWriter.WriteEndElement();

            xmlWriter.WriteEndElement();
        }
    }
}
