namespace Solnolia.JVERProjectConverterDotNet.Singletons
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Holds what the converters of one conversion share: the converted resource files with their old
    /// paths, the resource files the main resource file includes and the resource IDs that are defined
    /// more than once. One instance, like the logger.
    /// </summary>
    internal class CJVConversionDataManager
    {
        private static CJVConversionDataManager m_instance = null;

        /// <summary>
        /// New full path of each resource file to its old full path, in upper case as the includes are compared.
        /// </summary>
        private Dictionary<string, string> m_mapNewResourceFile2OldResourceFile;

        private Dictionary<string, string> m_mapResourceFilesToInclude;

        protected CJVConversionDataManager()
        {
            Initialize();
        }

        public static CJVConversionDataManager InstanceReseted()
        {
            return Instance(true);
        }

        public static CJVConversionDataManager Instance()
        {
            return Instance(false);
        }

        private static CJVConversionDataManager Instance(bool bReset)
        {
            if (m_instance == null)
            {
                m_instance = new CJVConversionDataManager();
            }
            else if (bReset)
            {
                m_instance.Initialize();
            }
            return m_instance;
        }

        private void Initialize()
        {
            m_mapNewResourceFile2OldResourceFile = new Dictionary<string, string>();
            m_mapResourceFilesToInclude = new Dictionary<string, string>();
            DuplicateResourceID2ResourceFilesMap = new Dictionary<string, Dictionary<string, string>>();
        }

        public Dictionary<string, string>.KeyCollection NewResourceFiles
        {
            get { return m_mapNewResourceFile2OldResourceFile.Keys; }
        }

        public Dictionary<string, string>.KeyCollection NewResourceFilesToInclude
        {
            get { return m_mapResourceFilesToInclude.Keys; }
        }

        public Dictionary<string, Dictionary<string, string>> DuplicateResourceID2ResourceFilesMap { get; set; }

        public void AddResourceFile(string strNewResourceFile, string strOldResourceFile)
        {
            if (!m_mapNewResourceFile2OldResourceFile.ContainsKey(strNewResourceFile))
            {
                m_mapNewResourceFile2OldResourceFile.Add(strNewResourceFile, strOldResourceFile.ToUpperInvariant());
            }
        }

        public string GetOldResourceFile(string strNewResourceFile)
        {
            string strOldResourceFile;
            m_mapNewResourceFile2OldResourceFile.TryGetValue(strNewResourceFile, out strOldResourceFile);
            return strOldResourceFile;
        }

        public void AddResourceFileToInclude(string strResourceFile)
        {
            if (!m_mapResourceFilesToInclude.ContainsKey(strResourceFile))
            {
                m_mapResourceFilesToInclude.Add(strResourceFile, strResourceFile);
            }
        }

        public string GetFirstResourceFileToInclude()
        {
            return m_mapResourceFilesToInclude.Keys.FirstOrDefault();
        }
    }
}
