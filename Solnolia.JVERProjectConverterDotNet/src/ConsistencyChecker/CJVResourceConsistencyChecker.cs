/*
 * Scans a project's resource files for resource IDs declared more than once and for locale IDs
 * given different language names, then logs what it finds. CheckResourceConsistency runs a fixed
 * sequence: AddResourceFiles reads the project XML for directly referenced resource files,
 * AddResourceIncludes follows each file's include list recursively, CheckResources parses every
 * collected file, and LogResults reports. All steps share the instance's maps, and each run clears
 * them before refilling. The duplicate map is handed to the conversion data manager by reference,
 * so a later run changes what the manager sees.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using System.Diagnostics;

using Solnolia.Common.DataTypes.Resources;
using Solnolia.JVERProjectConverterDotNet.Singletons;
using Solnolia.JVERProjectConverterDotNet.Resources;
using Solnolia.JVERProjectConverterDotNet.XMLConverter;


namespace Solnolia.JVERProjectConverterDotNet.ConsistencyChecker
{
    class CJVResourceConsistencyChecker
    {
        private CJVConversionLogger m_ConversionLogger;
        private bool m_bLanguageInconsistency;
        /// <summary>
        /// Maps each upper-cased resource ID to the files that declare it, with each file path as
        /// both key and value so the inner dictionary acts as a set. Only IDs seen more than once
        /// get an entry, and the entry lists a single file when every repeat is inside that file.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> m_DuplicateResourceID2ResourceFilesMap;
        /// <summary>
        /// Holds the first file seen for each upper-cased resource ID; later occurrences go to the
        /// duplicate map.
        /// </summary>
        private Dictionary<string, string> m_ResourceIDMap;
        /// <summary>
        /// Holds every resource file found, direct or included, keyed by full path with a
        /// case-insensitive comparer, so paths that differ only in letter case count as one file.
        /// It is also the visited set that stops include recursion from looping.
        /// </summary>
        private Dictionary<string, string> m_ResourceFilesMap;
        /// <summary>
        /// Maps each locale ID to the first language name seen for it, collected across all files.
        /// </summary>
        private Dictionary<string, string> m_LocaleID2LanguageNameMap;
        /// <summary>
        /// Holds only the files the project references directly, in document order; include
        /// resolution starts from these.
        /// </summary>
        private List<string> m_ResourceFilesInitialList;
        private string m_strProjectFullPath;

        public CJVResourceConsistencyChecker(SJVConverterInitialData sInitialData)
        {
            this.m_ConversionLogger = CJVConversionLogger.Instance();
            this.m_bLanguageInconsistency = false;
            this.m_DuplicateResourceID2ResourceFilesMap = new Dictionary<string, Dictionary<string, string>>();
            this.m_ResourceIDMap = new Dictionary<string, string>();
            this.m_ResourceFilesMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            this.m_LocaleID2LanguageNameMap = new Dictionary<string, string>();
            this.m_ResourceFilesInitialList = new List<string>();
            // NewWorkingDir combined with Name is made absolute, so later relative paths resolve
            // against a fixed directory.
            this.m_strProjectFullPath = Path.Combine(sInitialData.NewWorkingDir, sInitialData.Name);
            this.m_strProjectFullPath = Path.GetFullPath(this.m_strProjectFullPath);
        }
        
        public void CheckResourceConsistency()
        {
            CJVConversionDataManager conversionDataManager = CJVConversionDataManager.Instance();

            this.m_ConversionLogger.Log(JVConversionItem.ResourceConsistencyCheck, JVMessagetype.StartCheck,
                this.m_strProjectFullPath, string.Empty, string.Empty);
            // Only the file collections are reset here; CheckResources resets the ID, language and
            // duplicate state itself.
            this.m_ResourceFilesMap.Clear();
            this.m_ResourceFilesInitialList.Clear();

            this.AddResourceFiles(this.m_strProjectFullPath);

            // Iterating this list is safe while the recursion adds files, because
            // AddResourceIncludes changes only m_ResourceFilesMap and never this list. The initial
            // files are already in the map, so each one is parsed for its includes but is not
            // added again.
            foreach (string strResourceFile in this.m_ResourceFilesInitialList)
            {
                this.AddResourceIncludes(strResourceFile);
            }

            this.CheckResources();

            // Passes the same dictionary instance, not a copy, so when CheckResources clears and
            // refills it on a later run, the manager's data changes too.
            conversionDataManager.DuplicateResourceID2ResourceFilesMap = this.m_DuplicateResourceID2ResourceFilesMap;

            this.LogResults();

            this.m_ConversionLogger.Log(JVConversionItem.ResourceConsistencyCheck, JVMessagetype.StopCheck, string.Empty);
        }
        
        private void AddResourceFiles(String strProjectPath)
        {
            // Item paths in the project file are relative to the project file's own directory.
            string strWorkingDirectory = Path.GetDirectoryName(strProjectPath);

            XPathDocument xPathDocument = new XPathDocument(strProjectPath);
            if (null != xPathDocument)
            {
                XPathNavigator navigator = xPathDocument.CreateNavigator();
                if (null != navigator)
                {
                    XmlNamespaceManager manager = new XmlNamespaceManager(navigator.NameTable);

                    // Get all items from jeproject file having path and resourcepath attributes
                    string strItemPath = "descendant::{0}[@{1}][@{2}]";
                    string strItemSelect = string.Format(strItemPath, ResXML.ITEM, ResXML.PATH, ResXML.RESOURCEPATH);
                    XPathNodeIterator nodeIteratorItems = navigator.Select(strItemSelect);
                    if (null != nodeIteratorItems)
                    {
                        // Loop over item nodes
                        while (nodeIteratorItems.MoveNext())
                        {
                            string strPath = nodeIteratorItems.Current.GetAttribute(ResXML.PATH, manager.DefaultNamespace);
                            string strFullPathPath = Path.Combine(strWorkingDirectory, strPath);

                            // File.GetAttributes throws if the path does not exist, and nothing in
                            // this method or its caller catches it, so one missing item ends the
                            // whole check.
                            FileAttributes attrsPath = File.GetAttributes(strFullPathPath);

                            // Items whose path is a directory are skipped; only file items
                            // contribute a resource file.
                            if ((attrsPath & FileAttributes.Directory) != FileAttributes.Directory)
                            {
                                string strResourcePath = nodeIteratorItems.Current.GetAttribute(ResXML.RESOURCEPATH, manager.DefaultNamespace);
                                string strFullPathResourcePath = Path.Combine(strWorkingDirectory, strResourcePath);
                                strFullPathResourcePath = Path.GetFullPath(strFullPathResourcePath);

                                // The case-insensitive comparer drops repeated references, so each
                                // resource file appears once in both collections.
                                if (!this.m_ResourceFilesMap.ContainsKey(strFullPathResourcePath))
                                {
                                    this.m_ResourceFilesMap.Add(strFullPathResourcePath, strFullPathResourcePath);
                                    this.m_ResourceFilesInitialList.Add(strFullPathResourcePath);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks includes depth first. Each include not yet in the map is added before the method
        /// recurses into it, so a cycle of includes stops when it reaches a file that is already
        /// present.
        /// </summary>
        private void AddResourceIncludes(string strResourceFile)
        {
            try
            {
                XPathDocument xPathDocument = new XPathDocument(strResourceFile);
                XPathNavigator navigator = xPathDocument.CreateNavigator();
                if (null != navigator)
                {
                    string strIncludes = "descendant::{0}/{1}/{2}";
                    string strIncludesSelect = string.Format(strIncludes, ResXML.INCLUDES, ResXML.INCLUDE, ResXML.PATH);
                    XPathNodeIterator nodeIteratorIncludes = navigator.Select(strIncludesSelect);
                    if (null != nodeIteratorIncludes)
                    {
                        // Includes resolve against the directory of the file that names them, not
                        // the project directory.
                        string strResourceWorkingDirectory = Path.GetDirectoryName(strResourceFile);

                        // Loop over include nodes
                        while (nodeIteratorIncludes.MoveNext())
                        {
                            string strInclude = nodeIteratorIncludes.Current.Value;
                            string strFullPathResourceInclude = Path.Combine(strResourceWorkingDirectory, strInclude);
                            strFullPathResourceInclude = Path.GetFullPath(strFullPathResourceInclude);

                            if (!this.m_ResourceFilesMap.ContainsKey(strFullPathResourceInclude))
                            {
                                this.m_ResourceFilesMap.Add(strFullPathResourceInclude, strFullPathResourceInclude);
                                this.AddResourceIncludes(strFullPathResourceInclude);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // If a file fails to load, its own includes are skipped, but the file stays in the
                // map because it was added before this call. CheckResources therefore still visits
                // it.
                this.m_ConversionLogger.Log(JVConversionItem.ResourceConsistencyCheck, JVMessagetype.Exception, e.ToString());
                Trace.WriteLine(e.ToString());
            }
        }

        /// <summary>
        /// Parses every file in m_ResourceFilesMap, including files reached only through includes.
        /// Each file feeds the ID check and, until the first mismatch is found, the language check.
        /// </summary>
        private void CheckResources()
        {
            this.m_DuplicateResourceID2ResourceFilesMap.Clear();
            this.m_ResourceIDMap.Clear();
            this.m_LocaleID2LanguageNameMap.Clear();
            this.m_bLanguageInconsistency = false;

            // Check resources for duplicate resource IDs and inconsistent languages
            foreach (string strResourceFile in this.m_ResourceFilesMap.Keys)
            {
                XPathDocument xPathDocument = null;
                try
                {
                    xPathDocument = new XPathDocument(strResourceFile);
                }
                catch (Exception e)
                {
                    // Load error was already logged while collecting includes
                    Trace.WriteLine(e.ToString());
                }
                if (null != xPathDocument)
                {
                    XPathNavigator navigator = xPathDocument.CreateNavigator();
                    if (null != navigator)
                    {
                        XmlNamespaceManager manager = new XmlNamespaceManager(navigator.NameTable);

                        string ResourcePath = "descendant::{0}/{1}";
                        string ResourceSelect = string.Format(ResourcePath, ResXML.RESOURCES, ResXML.RESOURCE);
                        XPathNodeIterator nodeIteratorResourceIDs = navigator.Select(ResourceSelect);
                        this.CheckResourceIDs(strResourceFile, nodeIteratorResourceIDs, manager);

                        // After the first mismatch, the remaining files skip the language check,
                        // because only the flag is used for reporting.
                        if (!this.m_bLanguageInconsistency)
                        {
                            // Check for language inconsistency
                            string LanguagesPath = "descendant::{0}/{1}";
                            string LanguagesSelect = string.Format(LanguagesPath, ResXML.LANGUAGES, ResXML.LANGUAGE);
                            XPathNodeIterator nodeIteratorLanguages = navigator.Select(LanguagesSelect);
                            this.CheckResourceLanguages(nodeIteratorLanguages, manager);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Example: file A declares ID "Btn" and file B declares "BTN". Both become "BTN"; A is
        /// stored in m_ResourceIDMap, and B's occurrence creates the duplicate entry {A, B}. A
        /// third file C is then added to that entry, while a repeat inside A adds nothing.
        /// </summary>
        private void CheckResourceIDs(string strResourceFile, XPathNodeIterator nodeIteratorResourceIDs, XmlNamespaceManager namespaceManager)
        {
            if (null != nodeIteratorResourceIDs)
            {
                while (nodeIteratorResourceIDs.MoveNext())
                {
                    string strResourceID = nodeIteratorResourceIDs.Current.GetAttribute(ResXML.ID, namespaceManager.DefaultNamespace);
                    // Upper-casing with the invariant culture makes the duplicate check ignore
                    // letter case.
                    strResourceID = strResourceID.ToUpperInvariant();          

                    // check for duplicates
                    if (!this.m_ResourceIDMap.ContainsKey(strResourceID))
                    {
                        this.m_ResourceIDMap.Add(strResourceID, strResourceFile);
                    }
                    else
                    {
                        Dictionary<string, string> FileList;
                        if (this.m_DuplicateResourceID2ResourceFilesMap.ContainsKey(strResourceID))
                        {
                            FileList = this.m_DuplicateResourceID2ResourceFilesMap[strResourceID];
                        }
                        else
                        {
                            // Seeds the new entry with the file of the first occurrence, taken
                            // from m_ResourceIDMap, before the current file is added.
                            FileList = new Dictionary<string, string>();
                            FileList.Add(this.m_ResourceIDMap[strResourceID], this.m_ResourceIDMap[strResourceID]);
                            this.m_DuplicateResourceID2ResourceFilesMap.Add(strResourceID, FileList);
                        }

                        // Skips a file that is already listed, so repeats within one file add
                        // nothing.
                        if (!FileList.ContainsKey(strResourceFile))
                        {
                            FileList.Add(strResourceFile, strResourceFile);

                        }

                    }
                }
            }            
        }

        /// <summary>
        /// Each locale ID is compared with the name recorded from any earlier language element in
        /// any file, so a conflict may lie within one file or across files. The name comparison is
        /// ordinal and case-sensitive.
        /// </summary>
        private void CheckResourceLanguages(XPathNodeIterator nodeIteratorResourceLanguages, XmlNamespaceManager namespaceManager)
        {
           if (null != nodeIteratorResourceLanguages)
            {
                while (nodeIteratorResourceLanguages.MoveNext())
                {
                   string strLocaleID = nodeIteratorResourceLanguages.Current.GetAttribute(ResXML.LOCALEID, namespaceManager.DefaultNamespace);
                   string strFeatureLanguage = nodeIteratorResourceLanguages.Current.GetAttribute(ResXML.NAME, namespaceManager.DefaultNamespace);
                    if (this.m_LocaleID2LanguageNameMap.ContainsKey(strLocaleID))
                    {
                        if (!(this.m_LocaleID2LanguageNameMap[strLocaleID].Equals(strFeatureLanguage)))
                        {
                            this.m_bLanguageInconsistency = true;
                            // Stops at the first conflict; later language elements in this file
                            // are not recorded.
                            break;
                        }
                    }
                    else
                    {
                        this.m_LocaleID2LanguageNameMap.Add(strLocaleID, strFeatureLanguage);
                    }
                }
            }
        }

        /// <summary>
        /// A language mismatch is reported once and lists every collected file, because the
        /// conflicting files are not tracked. Each duplicate ID is reported on its own, listing
        /// only the files that declare it.
        /// </summary>
        private void LogResults()
        {
            if (this.m_bLanguageInconsistency)
            {
                this.m_ConversionLogger.Log(JVConversionItem.ResourceConsistencyCheck, JVMessagetype.Error, ResErrMsg.LANGUAGE_INCONSISTENCY);
                foreach (string strResourceFile in this.m_ResourceFilesMap.Keys)
                {
                    this.m_ConversionLogger.Log(JVConversionItem.ResourceConsistencyCheck, JVMessagetype.Enumerate, strResourceFile);
                }
                this.m_ConversionLogger.Log(JVConversionItem.ResourceConsistencyCheck, JVMessagetype.ErrorSolution, ResErrMsg.SOLUTION_LANGUAGE_INCONSISTENCY);
            }

            foreach (string strResourceID in this.m_DuplicateResourceID2ResourceFilesMap.Keys)
            {
                string strMessage = string.Format(ResErrMsg.AMBIGOUS_RESOURCE_ID, strResourceID);
                this.m_ConversionLogger.Log(JVConversionItem.ResourceConsistencyCheck, JVMessagetype.Error, strMessage);

                Dictionary<string, string> ResourceFiles = this.m_DuplicateResourceID2ResourceFilesMap[strResourceID];

                foreach (string strResourceFile in ResourceFiles.Keys)
                {
                    this.m_ConversionLogger.Log(JVConversionItem.ResourceConsistencyCheck, JVMessagetype.Enumerate, strResourceFile);
                }
                this.m_ConversionLogger.Log(JVConversionItem.ResourceConsistencyCheck, JVMessagetype.NewLine, string.Empty);

                strMessage = string.Format(ResErrMsg.SOLUTION_AMBIGOUS_RESOURCE_ID, strResourceID);
                this.m_ConversionLogger.Log(JVConversionItem.ResourceConsistencyCheck, JVMessagetype.ErrorSolution, strMessage);
            }


        }
        /// <summary>
        /// Returns the same dictionary that is passed to the data manager; it stays empty until
        /// CheckResourceConsistency has run.
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> DuplicateResourceID2ResourceFilesMap
        {
            get { return this.m_DuplicateResourceID2ResourceFilesMap; }
        }

    }
}
