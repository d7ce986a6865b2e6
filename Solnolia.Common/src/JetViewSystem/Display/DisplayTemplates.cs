/*
 * Lazily builds one shared, process-wide cache of display templates from the XML files found in
 * each subdirectory of the devices folder. The first call to any public member scans the folders,
 * loads each file into a JVDisplayTemplate, and fills both a dictionary keyed by full file path
 * and a list sorted by name. Later calls reuse both collections without rescanning. Lookups by
 * relative path search the sorted list, and platform queries walk the dictionary values.
 */
using System;
using System.Collections.Generic;
using Solnolia.Common.DataTypes.Resources;
using System.IO;
using System.Runtime.CompilerServices;
using Solnolia.Common.Components.Xml;
using Solnolia.Common.DataTypes.JetViewSystem;
using System.Collections;
using Solnolia.Common.Components.Conversion;
using Solnolia.Common.Components.FileUtils;
using Solnolia.Common.Components.Zip;

namespace Solnolia.Common.JetViewSystem.Display
{
    public class JVDisplayTemplates
    {
        static Dictionary<string, JVDisplayTemplate> _dictDisplayFullFileName2Display = null;
        static List<JVDisplayTemplate> _listDisplays = null;
        /// <summary>
        /// Both fields are assigned before the scan, so the cache counts as loaded from here on and
        /// later calls never scan again.
        /// </summary>
        static void EnsureTemplatesLoaded()
        {
            if (_dictDisplayFullFileName2Display != null && _listDisplays != null) return;
            _dictDisplayFullFileName2Display = new Dictionary<string, JVDisplayTemplate>();
            _listDisplays = new List<JVDisplayTemplate>();


            string path = JVSpecialFolder.DevicesPath;
            DirectoryInfo info = new DirectoryInfo(path);
            List<DirectoryInfo> listDirs = new List<DirectoryInfo>(info.GetDirectories());
            foreach (DirectoryInfo dirInfo in listDirs)
            {
                // Only *.xml files directly inside each first-level subdirectory are read; files
                // at the root of DevicesPath or in deeper folders are not scanned.
                List<FileInfo> listFiles = new List<FileInfo>(dirInfo.GetFiles("*.xml"));
                foreach (FileInfo fi in listFiles)
                {
                    // A file whose Load throws is skipped silently. The dictionary Add comes
                    // before the list Add, so if either step fails the template is left out of the
                    // list as well.
                    try
                    {
                        JVDisplayTemplate dtn = new JVDisplayTemplate();
                        dtn.Load(fi.FullName);
                        _dictDisplayFullFileName2Display.Add(fi.FullName, dtn);
                        _listDisplays.Add(dtn);
                    }
                    catch (Exception) {}
                }
            }

            // Sorting by Name sets the order of Items and decides which template
            // TryGetTemplateByServiceID_RelativePath finds first when several share a path.
            _listDisplays.Sort(new DisplayComparer());
        }

        public static List<JVDisplayTemplate> Items
        {
            get
            {
                EnsureTemplatesLoaded();
                // The shared cached list itself is returned, so a caller who changes it changes
                // what every later call sees.
                return _listDisplays;
            }
        }

        /// <summary>
        /// Linear scan in name order that stops at the first exact match; with no match the out
        /// value stays null and the result is false.
        /// </summary>
        public static bool TryGetTemplateByServiceID_RelativePath(string serviceID_RelativePath, out JVDisplayTemplate displayTemplate)
        {
            EnsureTemplatesLoaded();
            displayTemplate = null;
            foreach (JVDisplayTemplate dt in _listDisplays)
            {
                if (dt.ServiceID_RelativePath == serviceID_RelativePath)
                {
                    displayTemplate = dt;
                    break;
                }
            }
            return (displayTemplate != null);
        }

        /// <summary>
        /// Templates that support the platform directly come first, in dictionary order rather than
        /// name order. When requested, those for each compatible platform follow in the order
        /// JVPlatformMgr returns. The Contains checks keep a template that supports both the
        /// platform and a compatible one from appearing twice.
        /// </summary>
        public static List<JVDisplayTemplate> GetAvailableDisplays(PlatformType platform, bool bAddCompatiblePlatformDisplay)
        {
            EnsureTemplatesLoaded();
            
            List<JVDisplayTemplate> lstSupportedDisplays = new List<JVDisplayTemplate>();

            foreach (JVDisplayTemplate display in _dictDisplayFullFileName2Display.Values)
            {
                if (display.SupportedPlatformTypes.Contains(platform))
                {
                    if (!lstSupportedDisplays.Contains(display))
                    {
                        lstSupportedDisplays.Add(display);
                    }
                }
            }
            if (bAddCompatiblePlatformDisplay)
            {
                List<PlatformType> compatiblePlatforms = Solnolia.Common.JetViewSystem.Platforms.JVPlatformMgr.CompatiblePlatforms(platform);
                foreach (PlatformType pt in compatiblePlatforms)
                {
                    foreach (JVDisplayTemplate display in _dictDisplayFullFileName2Display.Values)
                    {
                        if (display.SupportedPlatformTypes.Contains(pt))
                        {
                            if (!lstSupportedDisplays.Contains(display))
                            {
                                lstSupportedDisplays.Add(display);
                            }
                        }
                    }
                }
            }
            return lstSupportedDisplays;
        }

        /// <summary>
        /// Exact dictionary lookup on the full file path used as the key when loading, compared
        /// with the default case-sensitive string comparer.
        /// </summary>
        static bool TryGetDisplay(string FullFileName, out JVDisplayTemplate template)
        {
            EnsureTemplatesLoaded();
            return _dictDisplayFullFileName2Display.TryGetValue(FullFileName, out template);
        }
    }

    public class DisplayComparer : IComparer<JVDisplayTemplate>
    {
        public int Compare(JVDisplayTemplate x, JVDisplayTemplate y)
        {
            return x.Name.CompareTo(y.Name);
        }
    }
}
