/*
 * Base of the converters. Each converter converts one file, InitialData.Name, in the new folder (the
 * working copy): in the mask folder when one is given, else in the working folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Xml;
using Solnolia.Common.Components.Conversion;
using Solnolia.Common.Components.Xml;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Common.DataTypes.Resources;
using Solnolia.JVERProjectConverterDotNet.Resources;
using Solnolia.JVERProjectConverterDotNet.Singletons;

namespace Solnolia.JVERProjectConverterDotNet.XMLConverter
{
    /// <summary>
    /// Subclasses implement Convert and use the cached Document, SaveDocument and the path
    /// properties below; every path is derived from InitialData each time it is read, so changing
    /// InitialData changes later loads and saves.
    /// </summary>
    internal abstract class CJVBaseConverter
    {
        protected JVConversionItem m_eConversionItem;

        private XmlDocument m_xmlDocument;

        /// <summary>
        /// Writes the conversion item into initialData before storing it, so
        /// InitialData.ConversionItem always equals m_eConversionItem.
        /// </summary>
        protected CJVBaseConverter(SJVConverterInitialData initialData, JVConversionItem eConversionItem)
        {
            initialData.ConversionItem = eConversionItem;
            InitialData = initialData;
            ConversionType = initialData.ConversionType;
            m_eConversionItem = eConversionItem;
        }

        public SJVConverterInitialData InitialData { get; set; }

        public ConversionType ConversionType { get; set; }

        public abstract bool Convert();

        protected virtual void ResolveLinkedItems()
        {
        }

        /// <summary>
        /// Loaded at most once per converter, on first access, from NewFullFileName. If that file
        /// does not exist the document stays empty (DocumentElement is null) and is not loaded
        /// again, even after a file appears there.
        /// </summary>
        protected XmlDocument Document
        {
            get
            {
                if (m_xmlDocument == null)
                {
                    m_xmlDocument = new XmlDocument();
                    // With no resolver, the loader fetches no external DTDs or entities that the
                    // file refers to.
                    m_xmlDocument.XmlResolver = null;
                    if (File.Exists(NewFullFileName))
                    {
                        m_xmlDocument.Load(NewFullFileName);
                    }
                }
                return m_xmlDocument;
            }
        }

        protected void SaveDocument()
        {
            try
            {
                // A document without a root element is never written, so a missing source file
                // does not turn into an empty output file.
                if (Document.DocumentElement != null)
                {
                    XmlUtils.SaveFormatted(Document, NewFullFileName);
                }
            }
            catch (Exception e)
            {
                Log(JVMessagetype.Exception, e.ToString());
                Trace.WriteLine(e.ToString());
            }
        }

        protected void Log(JVMessagetype eMessagetype)
        {
            Log(m_eConversionItem, eMessagetype);
        }

        protected void Log(JVConversionItem eConversionItem, JVMessagetype eMessagetype)
        {
            CJVConversionLogger.Instance().Log(eConversionItem, eMessagetype, OldFullFileName, NewFullFileName, string.Empty);
        }

        protected void Log(JVMessagetype eMessagetype, string strMessage)
        {
            CJVConversionLogger.Instance().Log(m_eConversionItem, eMessagetype, OldFullFileName, NewFullFileName, strMessage);
        }

        /// <summary>
        /// Deletes the files of the folder that match the pattern, except those named in the list.
        /// </summary>
        protected void RemoveFiles(string strDirectory, string strSearchPattern, List<string> listExcludedFiles, SearchOption eSearchOption)
        {
            // listExcludedFiles must not be null. Only bare file names are compared,
            // case-insensitively. For example, "Logo.PNG" in the list keeps both "a\logo.png" and
            // "b\LOGO.png" when the search is recursive.
            foreach (string strFile in Directory.GetFiles(strDirectory, strSearchPattern, eSearchOption))
            {
                if (!listExcludedFiles.Exists(strExcluded => string.Equals(strExcluded, Path.GetFileName(strFile), StringComparison.OrdinalIgnoreCase)))
                {
                    File.Delete(strFile);
                    Log(JVMessagetype.Message, string.Format(ResMsg.REMOVE_FILE, strFile));
                }
            }
        }

        protected void SetProduktVersion(XmlNode xmlNode)
        {
            XmlUtils.AddNodeAttribute(xmlNode, ResXML.PRODUCTVERSION, InitialData.JVSProductVersion);
        }

        /// <summary>
        /// The platform of the project the converted file belongs to.
        /// </summary>
        protected PlatformType Platform
        {
            // Reads the project file on every access: the same path as NewFullFileName with its
            // extension changed to ResFile.EXT_JVP. The PLATFORMID attribute is converted with 0
            // as the fallback value. A missing or unreadable project file is logged and gives
            // pfNone.
            get
            {
                try
                {
                    var project = new XmlDocument();
                    project.XmlResolver = null;
                    project.Load(Path.ChangeExtension(NewFullFileName, ResFile.EXT_JVP));
                    return (PlatformType)JVConvert.toInt(project.DocumentElement.GetAttribute(ResXML.PLATFORMID), 0);
                }
                catch (Exception e)
                {
                    Log(JVMessagetype.Exception, e.ToString());
                    Trace.WriteLine(e.ToString());
                }
                return PlatformType.pfNone;
            }
        }

        /// <summary>
        /// True when there is no file to convert: it is to be generated.
        /// </summary>
        protected bool AutoGenerate
        {
            get { return !File.Exists(NewFullFileName); }
        }

        public string NewWorkingDirectory
        {
            get { return InitialData.NewWorkingDir; }
        }

        public string OldWorkingDirectory
        {
            get { return InitialData.OldWorkingDir; }
        }

        public string NewWorkspaceDirectory
        {
            get { return InitialData.NewWorkspaceDir; }
        }

        public string OldWorkspaceDirectory
        {
            get { return InitialData.OldWorkspaceDir; }
        }

        public string NewFileName
        {
            get { return InitialData.Name; }
        }

        public string NewFullFileName
        {
            // The mask folder takes priority whenever it is non-empty; otherwise the file lies
            // directly in the working folder.
            get { return Path.Combine(string.IsNullOrEmpty(InitialData.NewMaskDir) ? NewWorkingDirectory : InitialData.NewMaskDir, NewFileName); }
        }

        public string OldFullFileName
        {
            // The ?? string.Empty keeps Path.Combine from receiving null when neither an old mask
            // folder nor an old working folder is set. In that case the result is just the bare
            // file name.
            get { return Path.Combine((string.IsNullOrEmpty(InitialData.OldMaskDir) ? OldWorkingDirectory : InitialData.OldMaskDir) ?? string.Empty, NewFileName); }
        }

        public string NewFullFilePath
        {
            get { return Path.GetDirectoryName(NewFullFileName); }
        }
    }
}
