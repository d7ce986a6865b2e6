/*
 * Keeps a registry of communication service templates, found as XML files below a
 * Templates\CommServices folder resolved from the program's bin path. The constructor scans that
 * folder recursively and passes every XML file to AddCommServiceXml. That method builds a
 * CommServiceTemplate from the file's folder, whose name must parse as a Jet32InterfaceTypes
 * value, and stores it under the file's lowercased full path. It then reads the file's
 * Service/Property entries into the template's DefaultPropertyList and sets its Loaded event.
 * Lookups combine a relative path with the same folder to rebuild that key, and adds, removes and
 * keyed lookups serialise on one static lock shared by every instance.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Threading;
using System.Xml;
using System.Xml.XPath;
using Solnolia.JVDotNetApplications.Base;
using System.Runtime.InteropServices;
using System.Diagnostics;

namespace Solnolia.JVDotNetApplications.ProjectMgr.Base
{
    [ComVisible(false)]
    public class TemplateValueMgr
    {
        #region Public Class Members

            #region CommServiceTemplate

            /// <summary>
            /// Describes one template folder: its enum type, name and full path, plus the paths of
            /// an InputTagSource.htm and of a default values XML named after the folder, each left
            /// null when that file is missing; instances can only come from
            /// CreateCommServiceTemplate.
            /// </summary>
            [ComVisible(false)]
            public class CommServiceTemplate
            {
                /// <summary>
                /// The Name.
                /// </summary>
                public readonly string Name;
                /// <summary>
                /// The complete path to directory which contains this CommServiceTemplate.
                /// </summary>
                public readonly string DirectoryPath;
                /// <summary>
                /// The file path of the input tag source document.
                /// </summary>
                public readonly string InputTagSourceFilePath;
                /// <summary>
                /// The file path of the xml document.
                /// </summary>
                public readonly string DefaultValuesXmlFilePath;

                /// <summary>
                /// Creates an instance of CommServiceTemplate.
                /// </summary>
                /// <param name="directoryPath"> The directory path. </param>
                /// <returns> The new instance of CommServiceTemplate, or null if it cannot be created. </returns>
                public static CommServiceTemplate CreateCommServiceTemplate(string directoryPath)
                {
                    // A null or empty path yields null instead of an exception.
                    if (string.IsNullOrEmpty(directoryPath))
                    {
                        return null;
                    }

                    DirectoryInfo directory = null;
                    try
                    {
                        // Directory.CreateDirectory returns a DirectoryInfo for an existing folder
                        // and creates the folder first when it does not exist, so this call does
                        // not reject a missing folder.
                        directory = Directory.CreateDirectory(directoryPath);
                        if (directory.Exists)
                        {
                            // The folder name must be a Jet32InterfaceTypes member name or numeric
                            // value; otherwise Enum.Parse throws, and the catch below turns that
                            // into null, as it does for the Unknown check in the constructor.
                            return new CommServiceTemplate((Jet32InterfaceTypes)Enum.Parse(typeof(Jet32InterfaceTypes), directory.Name), directory);
                        }

                        return null;
                    }
                    catch
                    {
                        // Any failure (bad path, access denied, unparsable name, rejected type) is
                        // reported only as a null result.
                        return null;
                    }
                }

                /// <summary>
                /// The interface type.
                /// </summary>
                public readonly Jet32InterfaceTypes Type = Jet32InterfaceTypes.Unknown;
                /// <summary>
                /// Gets initialized if CommServiceTemplate created and list contains the default properties.
                /// </summary>
                public readonly ManualResetEvent Loaded = new ManualResetEvent(false);
                /// <summary>
                /// The list of default template property values. 
                /// </summary>
                public readonly StringDictionary DefaultPropertyList = new StringDictionary(); // < Name,Value >

                // private ctor
                private CommServiceTemplate(Jet32InterfaceTypes type, DirectoryInfo directory)
                {
                    // Both checks throw, but the only caller, CreateCommServiceTemplate, catches
                    // them and returns null, so callers never see these exceptions.
                    if (directory == null)
                    {
                        throw new NullReferenceException("Parameter directory cannot be null!");
                    }

                    if (type == Jet32InterfaceTypes.Unknown)
                    {
                        throw new ApplicationException("Cannot add unknown interfacetype!");
                    }

                    this.Type          = type;
                    DirectoryPath = directory.FullName;
                    Name          = directory.Name;

                    // Paths are joined with a literal backslash rather than Path.Combine; the
                    // property stays null when the file is absent so callers can test for null
                    // instead of checking the disk again.
                    InputTagSourceFilePath = DirectoryPath + "\\" + "InputTagSource.htm";
                    // check whether file exists
                    if (!File.Exists(InputTagSourceFilePath))
                    {
                        InputTagSourceFilePath = null;
                    }

                    // This file is fixed by the folder name and is independent of the XML file
                    // that caused the template to be created; a folder holding other XML files
                    // still gets the same DefaultValuesXmlFilePath for each of them.
                    DefaultValuesXmlFilePath = DirectoryPath + "\\" + Name + ".xml"; // e.g. DZMotorCommunication.xml
                    // check whether file exists
                    if (!File.Exists(DefaultValuesXmlFilePath))
                    {
                        DefaultValuesXmlFilePath = null;
                    }
                } // CommServiceTemplate()
            } // CommServiceTemplate

            #endregion // class CommServiceTemplate

        #endregion // Public Class Members

        #region Construction and Termination

            /// <summary>
            /// Resolves both template folders against the bin path and eagerly loads every XML
            /// found at any depth below the comm services folder. Each file becomes its own entry,
            /// so two XML files in one folder produce two separate CommServiceTemplate instances.
            /// Exceptions are swallowed; if one occurs before the dictionary is created,
            /// _CommServiceList stays null and every public method then returns null or false.
            /// </summary>
            public TemplateValueMgr()
            {
                _ProgrammDirectory             = Solnolia.Common.JetViewSystem.JVSpecialFolder.BinPath; // the program's folder; the process module would be the runtime under Mono
                // With the relative constants this gives paths such as
                // bin\..\Templates\CommServices\; the FullName assignment below removes the ".."
                // segment, so stored keys are normalised absolute paths.
                _CommServiceTemplateDirectory  = Path.Combine(_ProgrammDirectory, RelativeCommServicesPath);
                _DisplayTemplateDirectory      = Path.Combine(_ProgrammDirectory, RelativeDisplayTemplatePath);
                
                try
                {
                    DirectoryInfo directoryInfo = new DirectoryInfo(_CommServiceTemplateDirectory);
                    if (directoryInfo == null)
                    {
                        return;
                    }
                    _CommServiceTemplateDirectory = directoryInfo.FullName;
                    _CommServiceList              = new Dictionary<string, CommServiceTemplate>();
                    // AllDirectories walks every sub-folder, so an XML file nested anywhere below
                    // the root is registered, with its own immediate folder as the template
                    // directory.
                    FileInfo[] fileInfos          = directoryInfo.GetFiles("*.xml", SearchOption.AllDirectories);
                    if (fileInfos == null)
                    {
                        return;
                    }
                    foreach (FileInfo fileInfo in fileInfos)
                    {
                        // Each file is parsed synchronously inside AddCommServiceXml, so when the
                        // constructor returns every template is either loaded with Loaded set or
                        // already removed again.
                        AddCommServiceXml(fileInfo);
                    }
                }
                catch (Exception)
                {
                }
                
            } // TemplateValueMgr()

        #endregion // Construction and Termination

        #region Public Methods

            /// <summary>
            /// Looks up the built-in jet32stx template by its fixed relative path; it returns null
            /// if that file was not registered or no longer exists.
            /// </summary>
            public CommServiceTemplate GetDefaultCommServiceTemplate()
            {
                return GetCommServiceTemplate(DefaultCommServiceTemplateRelativeFilePath);
            } // GetCommServiceTemplate()

            /// <summary>
            /// Finds a template only if its file still exists on disk and was registered earlier;
            /// the key is rebuilt as the lowercased full path, matching how AddCommServiceXml
            /// stores it, so case differences in relativePath do not matter.
            /// </summary>
            public CommServiceTemplate GetCommServiceTemplate(string relativePath)
            {
                if (_CommServiceList == null || string.IsNullOrEmpty(relativePath))
                {
                    return null;
                }

                try
                {
                    FileInfo fileInfo = new FileInfo(Path.Combine(_CommServiceTemplateDirectory, relativePath));
                    if (!fileInfo.Exists)
                    {
                        return null;
                    }
                    string path = fileInfo.FullName;
                    if (path == null)
                    {
                        return null;
                    }
                    CommServiceTemplate communicationService = null;
                    lock (_SyncObject)
                    {
                        if (_CommServiceList.TryGetValue(path.ToLower(), out communicationService))
                        {
                            return communicationService;
                        }
                    } // lock (_SyncObject)    
                }
                catch (Exception)
                {
                }
                return null;
            } // GetCommServiceTemplate()

            /// <summary>
            /// Classifies a relative path only by which template folder holds an existing file; the
            /// registry is not consulted. The comm services folder is tested first, so a path
            /// present under both folders reports Controller.
            /// </summary>
            public HardwareType GetTemplateHardwareType(string relativePath)
            {
                if (string.IsNullOrEmpty(relativePath))
                {
                    return HardwareType.None;
                }
                
                // Ex Path.Combine("C:\...\Desktop\ThingApp311\Templates\CommServices", "jet32stx\Settings.xml") -> C:\...\Desktop\ThingApp311\Templates\CommServices\jet32stx\Settings.xml
                if (File.Exists(Path.Combine(_CommServiceTemplateDirectory, relativePath)))
                {
                    return HardwareType.Controller;
                }

                if (File.Exists(Path.Combine(_DisplayTemplateDirectory, relativePath)))
                {
                    return HardwareType.Display;
                }

                return HardwareType.None;
            } // GetTemplateHardwareType()

            /// <summary>
            /// Convenience overload for callers that hold a path relative to the comm services
            /// folder; invalid path characters make FileInfo throw, which is reported as false.
            /// </summary>
            public bool AddCommServiceXml(string relativePath)
            {
                if (_CommServiceList == null || string.IsNullOrEmpty(relativePath))
                {
                    return false;
                }

                try
                {
                    return AddCommServiceXml(new FileInfo(Path.Combine(_CommServiceTemplateDirectory, relativePath)));
                }
                catch (Exception)
                {
                    return false;
                }
            } // AddCommServiceXml()

            /// <summary>
            /// Registers one template file and reads its properties while holding _SyncObject. A
            /// path already in the dictionary returns true at once without reading the file again,
            /// so edits to a registered file are picked up only after removing and re-adding it.
            /// </summary>
            public bool AddCommServiceXml(FileInfo file)
            {
                if (_CommServiceList == null || file == null || !file.Exists || file.FullName == null)
                {
                    return false;
                }

                try
                {
                    string path = file.FullName.ToLower();
                    if (path == null)
                    {
                        return false;
                    }
                    lock (_SyncObject)
                    {
                        if (_CommServiceList.ContainsKey(path))
                        {
                            return true;
                        }
                        // The template is built from the file's folder, not from the file, so the
                        // folder name decides the interface type.
                        CommServiceTemplate communicationService = CommServiceTemplate.CreateCommServiceTemplate(file.DirectoryName);
                        if (communicationService != null && communicationService.Type != Jet32InterfaceTypes.Unknown)
                        {
                            // The entry is added before reading so that a read failure can drop it
                            // through RemoveCommServiceXml; that call takes _SyncObject again on
                            // the same thread, which a C# lock allows.
                            _CommServiceList.Add(path, communicationService);
                            ReadCommServiceTemplateProperties(new object[]{file, communicationService});
                            // Re-checking the key reports whether the read succeeded: a rejected
                            // or unparsable file has already been removed, so the method returns
                            // false for it.
                            return _CommServiceList.ContainsKey(path);
                        }
                    } // lock (_SyncObject)
                } // try
                catch (Exception)
                {
                    return false;
                }

                return false;
            } // AddCommServiceXml()

            /// <summary>
            /// A null relativePath makes Path.Combine throw, which the catch turns into false.
            /// </summary>
            public bool RemoveCommServiceXml(string relativePath)
            {
                try
                {
                    return RemoveCommServiceXml(new FileInfo(Path.Combine(_CommServiceTemplateDirectory, relativePath)));
                }
                catch (Exception)
                {
                    return false;
                }
            } // RemoveCommServiceXml()

            /// <summary>
            /// Existence on disk is not required here, so an entry can still be removed after its
            /// file has been deleted; the key is the same lowercased full path used when adding.
            /// </summary>
            public bool RemoveCommServiceXml(FileInfo file)
            {
                if (_CommServiceList == null || file == null || file.FullName == null)
                {
                    return false;
                }

                bool removed;
                lock (_SyncObject)
                {
                    removed = _CommServiceList.Remove(file.FullName.ToLower());
                } // lock (_SyncObject)
                return removed;
            } // RemoveCommServiceXml()

            /// <summary>
            /// Returns null rather than an empty array when nothing is registered; the keys are
            /// lowercased absolute file paths, copied under the lock so the array does not change
            /// afterwards.
            /// </summary>
            public string[] GetAddedCommServicePathList()
            {
                if (_CommServiceList == null || _CommServiceList.Count < 1)
                {
                    return null;
                }

                string[] keys;
                lock (_SyncObject)
                {
                    keys = new string[_CommServiceList.Count];
                    _CommServiceList.Keys.CopyTo(keys, 0);
                } // lock (_SyncObject)
                return keys;
            } // GetCommServicePathList()

            /// <summary>
            /// Returns the first template whose folder name matches ignoring case; when several XML
            /// files share a folder, several entries carry that name and the dictionary's
            /// enumeration order decides which one is returned.
            /// </summary>
            private CommServiceTemplate TryGetCommServiceTemplate(string interfaceName)
            {
                if (_CommServiceList == null)
                {
                    return null;
                }

                foreach (var commServiceTemplate in _CommServiceList.Values)
                {
                    if (commServiceTemplate.Name.Equals(interfaceName, StringComparison.OrdinalIgnoreCase))
                    {
                        return commServiceTemplate;
                    }
                }

                return null;
            } // TryGetCommServiceTemplate()

            /// <summary>
            /// Same linear search as the name overload, matching on the parsed interface type
            /// instead; the first entry found wins.
            /// </summary>
            private CommServiceTemplate TryGetCommServiceTemplate(Jet32InterfaceTypes interfacetype)
            {
                if (_CommServiceList == null)
                {
                    return null;
                }

                foreach (var commServiceTemplate in _CommServiceList.Values)
                {
                    if (commServiceTemplate.Type == interfacetype)
                    {
                        return commServiceTemplate;
                    }
                }

                return null;
            } // TryGetCommServiceTemplate()

            /// <summary>
            /// Resolves the relative path to its registry key, then reads one default property. The
            /// lock is released before waiting on Loaded, so the wait of up to 2000 ms does not
            /// block other registry calls. Any missing argument, unregistered file, timeout or
            /// exception yields null.
            /// </summary>
            public string TryGetCommServiceTemplateValue(string relativePath, string propertyName)
            {
                if (_CommServiceList == null || string.IsNullOrEmpty(relativePath) || string.IsNullOrEmpty(propertyName))
                {
                    return null;
                }

                try
                {
                    CommServiceTemplate communicationService = null;
                    string file = string.Empty;
                    FileInfo fi = new FileInfo(Path.Combine(_CommServiceTemplateDirectory, relativePath));
                    if (fi != null && fi.Exists)
                        file = fi.FullName;
                    else
                        return null;
                    lock (_SyncObject)
                    {
                        if (!_CommServiceList.TryGetValue(file.ToLower(), out communicationService))
                        {
                            return null;
                        }
                    } // lock (_SyncObject)
                    if (communicationService.Loaded == null || communicationService.DefaultPropertyList == null)
                    {
                        return null;
                    }

                    if (communicationService.Loaded.WaitOne(2000, true))
                    {
                        // StringDictionary compares keys case-insensitively and returns null for a
                        // name that was never read, so an absent property is indistinguishable
                        // from a timeout.
                        return communicationService.DefaultPropertyList[propertyName];
                    }
                }
                catch (Exception)
                {
                }
                return null;
            } // TryGetCommServiceTemplateValue()

            /// <summary>
            /// Expects state as an object array of exactly {FileInfo, CommServiceTemplate}. Any
            /// failed precondition, a missing root element or a parse exception removes the
            /// registry entry, so only fully read templates stay registered.
            /// </summary>
            private void ReadCommServiceTemplateProperties(object state)
            {
                if (state == null)
                {
                    return;
                }
                object[] data = state as object[];
                if (data == null || data.Length != 2)
                {
                    return;
                }
                FileInfo fileInfo = data[0] as FileInfo;
                CommServiceTemplate communicationService = data[1] as CommServiceTemplate;
                // A Loaded event that is already signalled also counts as a rejection, so the
                // entry is removed instead of being read a second time.
                if (fileInfo == null || !fileInfo.Exists || fileInfo.FullName == null || communicationService == null || communicationService.Type == Jet32InterfaceTypes.Unknown || communicationService.DefaultPropertyList == null ||
                    communicationService.Loaded == null || communicationService.Loaded.WaitOne(0, true))
                {
                    RemoveCommServiceXml(fileInfo);
                    return;
                }

                try
                {
                    XPathDocument xPathDocument;
                    // DTDs are ignored and no resolver is set, so the parser fetches no external
                    // entities or schemas while reading template files.
                    XmlReaderSettings readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
                    using (XmlReader xmlReader = XmlReader.Create(fileInfo.FullName, readerSettings))
                    {
                        xPathDocument = new XPathDocument(xmlReader);
                    }
                    XPathNavigator xPathNavigator = xPathDocument.CreateNavigator();
                    // The root element must be JetView-Communication-Service; a file with any
                    // other root is dropped from the registry.
                    xPathNavigator = xPathNavigator.SelectSingleNode("JetView-Communication-Service");
                    if (xPathNavigator == null)
                    {
                        RemoveCommServiceXml(fileInfo);
                        return;
                    }
                    // The optional root Version attribute is stored under the key "Version"; a
                    // later Property named Version overwrites it, because keys are assigned rather
                    // than added.
                    string value = xPathNavigator.GetAttribute("Version", xPathNavigator.NamespaceURI);
                    if (!string.IsNullOrEmpty(value))
                        communicationService.DefaultPropertyList["Version"] = value.Trim();
                    string propertyValue = null;
                    value = null;
                    XPathNodeIterator propertyNodeIterator = xPathNavigator.Select("Service/Property");
                    if (propertyNodeIterator == null)
                    {
                        RemoveCommServiceXml(fileInfo);
                        return;
                    }

                    // For each Property with a non-empty Name and a Value child with non-empty
                    // text, the trimmed value is stored. If the Value text is "default" in any
                    // case, the text of a following sibling Default element is used instead. For
                    // example, Name " Baud ", Value "default", Default " 9600 " stores "9600"
                    // under "Baud"; without a Default sibling the literal "default" is stored.
                    // Duplicate names keep the last one.
                    while (propertyNodeIterator.MoveNext())
                    {
                        value = propertyNodeIterator.Current.GetAttribute("Name", propertyNodeIterator.Current.NamespaceURI);
                        if (!string.IsNullOrEmpty(value))
                        {
                            if (propertyNodeIterator.Current.MoveToChild("Value", propertyNodeIterator.Current.NamespaceURI))
                            {
                                propertyValue = propertyNodeIterator.Current.Value;
                                if (!string.IsNullOrEmpty(propertyValue))
                                {
                                    if (propertyValue.Equals("default", StringComparison.OrdinalIgnoreCase))
                                    {
                                        if (propertyNodeIterator.Current.MoveToNext("Default", propertyNodeIterator.Current.NamespaceURI))
                                        {
                                            propertyValue = propertyNodeIterator.Current.Value;
                                        }
                                    }

                                    communicationService.DefaultPropertyList[value.Trim()] = propertyValue.Trim();
                                }
                            }
                        }
                        propertyValue = null;
                        value = null;
                    }
                    // Loaded is set only after every property has been read, so waiters in
                    // TryGetCommServiceTemplateValue never see a half-filled list; on an exception
                    // it stays unset and the entry is removed.
                    communicationService.Loaded.Set();
                }
                catch (Exception)
                {
                    RemoveCommServiceXml(fileInfo);
                }
            } // ReadCommServiceTemplateProperties()

        #endregion // Public Methods

        #region Public Members

            #region program directories

            /// <summary>
            /// Both folder constants are relative to the bin path and use backslash separators; the
            /// default template path is relative to the comm services folder.
            /// </summary>
            private const string RelativeCommServicesPath = "..\\Templates\\CommServices\\";
            private const string DefaultCommServiceTemplateRelativeFilePath = @".\jet32stx\jet32stx.xml";
            private const string RelativeDisplayTemplatePath = "..\\Templates\\Devices\\";

            #endregion // program directories

        #endregion // Public Members

        #region Private Members

            /// <summary>
            /// Maps lowercased absolute XML file paths to their templates; null until the
            /// constructor creates it, and guarded by the static _SyncObject.
            /// </summary>
            private Dictionary<string, CommServiceTemplate> _CommServiceList;
            private string _ProgrammDirectory;
            private string _CommServiceTemplateDirectory;
            private string _DisplayTemplateDirectory;

            // use this object to protect access to _CommServiceList.
            private static object _SyncObject = new object();

        #endregion // Private Members
    } // TemplateValueMgr
} // namespace Solnolia.JVDotNetApplications.ProjectMgr.Base
