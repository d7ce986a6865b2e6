/*
 * Loads a .jde declaration export file and exposes its project metadata and its declared items as
 * StxScopeItem scopes. Before each read, BeforeReadingFile empties the scope list; OnReadFile then
 * scans the XML for the root file version, the Project attributes, the description and the first
 * STXItems or legacy Items block, each under _gate. Setting FilePath re-registers the file system
 * watcher, and the metadata getters wait for initialization with DefaultWaitIntervalMs, returning
 * null if it does not finish. Consumers build a flat path-to-item dictionary, sort the scopes on
 * the thread pool, look items up by path or write the whole tree to the trace output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;
using System.Diagnostics;
using Solnolia.Common.Components.FileUtils.FileWatcher;
using Solnolia.JVDotNetApplications.JetTagDB.ViewClasses;
using Solnolia.JVDotNetApplications.ProjectMgr.Base;
using Solnolia.JVDotNetApplications.ProjectMgr.Base.Loader;
using Solnolia.JVDotNetApplications.ProjectMgr.ControllerClasses;
using Solnolia.JVDotNetApplications.ProjectMgr.Templates.STXTemplate.DataTypes;
using System.Text;
using System.Linq;
using System.Threading;
using System.Globalization;

namespace Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.JDEFile
{
    [ComVisible(false)]
    [FileSystemWatcher(ConstFileExtension)]
    [JvsFileSerializable(AsyncLoading = false, AutomaticReload = true, DefaultFileModifikation = FilesModification.YesToAll, ShowReloadDialog = false)]
    public class TagDBFile : BaseItem, IComparable<TagDBFile>, IEquatable<TagDBFile>
    {
        #region Construction and Termination

            public TagDBFile()
            {
                _JDEScopeList = new List<StxScopeItem>();
            }

        #endregion // Construction and Termination

        #region Public Methods

            /// <summary>
            /// Clears the scopes under _gate before the base class starts a read or reload, so
            /// reading again replaces the previous scopes instead of appending to them.
            /// </summary>
            public override bool BeforeReadingFile(bool beforeReloading)
            {
                lock (_gate)
                {
                    if (_JDEScopeList != null)
                    {
                        _JDEScopeList.Clear();
                    }

                    return base.BeforeReadingFile(beforeReloading);
                } // lock (_gate)
            } // BeforeReadingFile()

            /// <summary>
            /// A null stream is ignored; reading happens under _gate so that sorting, dictionary
            /// building and lookups never see a half-filled scope list.
            /// </summary>
            public override void OnReadFile(Stream fReader, XmlReaderSettings settings)
            {
                if (fReader == null)
                {
                    return;
                }

                lock (_gate)
                {
                    ReadJDEItems(fReader);
                } // lock (_gate)
            } // OnReadFile() 

            /// <summary>
            /// Walks the reader forward and stops at the end of the Project element. The depth
            /// checks expect the root at depth 0, Project at 1, and Description and the item blocks
            /// at 2. The succeed flag keeps only the first item block of either kind. Exceptions
            /// are swallowed, so whatever fields and scopes were read before the failure remain.
            /// </summary>
            private void ReadJDEItems(Stream fReader)
            {
                XmlReader reader = null;
                try
                {
                    reader = XmlReader.Create(fReader);
                    if (reader == null)
                    {
                        return;
                    }
                    StxScopeItem stxScopeItem = null;
                    bool succeed = false;
                    while (reader.Read())
                    {
                        // This check is a separate if rather than part of the else-if chain, so
                        // the root element is tested independently of the Project checks; an empty
                        // root element leaves the version unchanged.
                        if (reader.IsStartElement("JetSym-DeclarationExport") && !reader.IsEmptyElement &&
                            (reader.Depth == 0)) // JdeDocument
                        {
                            SetJDEFileVersion(reader.GetAttribute("FileVersion"));
                        }
                        if (reader.IsStartElement("Project") && !reader.IsEmptyElement && (reader.Depth == 1)) // Project
                        {
                            m_ProjectName = reader.GetAttribute("Name");
                            m_ProjectConfig = reader.GetAttribute("Configuration");
                            m_ProjectNamespace = reader.GetAttribute("Namespace");
                        }
                        else if (reader.IsStartElement("Description") && !reader.IsEmptyElement && (reader.Depth == 2)) // Read File Description
                        {
                            // ReadString takes the element's text content and moves the reader
                            // past it.
                            m_FileDescription = reader.ReadString();
                        }
                        else if (!succeed && reader.IsStartElement("STXItems") && !reader.IsEmptyElement &&
                                 (reader.Depth == 2)) // Items
                        {
                            // Newer STXItems blocks go through JDEXmlParser and get their register
                            // addresses computed; legacy Items blocks go through OldJDEXmlParser
                            // and are only flagged with IsOldJdeScope.
                            stxScopeItem = JDEXmlParser.CreateItemFromXml<StxScopeItem>(reader, null);
                            if (stxScopeItem != null)
                            {
                                // The scope takes the project namespace as its name, so the
                                // Project element must come before the item block; a Project
                                // without a Namespace attribute leaves the scope name null.
                                stxScopeItem.Name = m_ProjectNamespace;
                                stxScopeItem.ComputeRegisterAddress();
                                succeed = true;
                                _JDEScopeList.Add(stxScopeItem);
                            }
                        } // Items
                        else if (!succeed && reader.IsStartElement("Items") && !reader.IsEmptyElement &&
                                 (reader.Depth == 2)) // Items
                        {
                            stxScopeItem = OldJDEXmlParser.Parse(reader);
                            if (stxScopeItem != null)
                            {
                                stxScopeItem.Name = m_ProjectNamespace;
                                stxScopeItem.IsOldJdeScope = true;
                                succeed = true;
                                _JDEScopeList.Add(stxScopeItem);
                            }
                        } // Items
                        else if ((reader.NodeType == XmlNodeType.EndElement) && reader.Name.Equals("Project"))
                        {
                            break;
                        }
                    } // while
                }
                catch (Exception) // unable to read file (file is locked by another app or file access is denied)
                {
                }
            } // ReadJDEItems()       

            /// <summary>
            /// Commas are replaced by the invariant decimal point, so "1,5" parses as 1.5. Only a
            /// decimal point is allowed, so signs, spaces or a value such as "1,2,3" fail and the
            /// version becomes 0; a blank string leaves the previous value unchanged.
            /// </summary>
            private void SetJDEFileVersion(string versionString)
            {
                if (String.IsNullOrWhiteSpace(versionString))
                {
                    return;
                }
                versionString = versionString.Replace(",", CultureInfo.InvariantCulture.NumberFormat.CurrencyDecimalSeparator);
                if (!decimal.TryParse(versionString, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out _Version))
                {
                    _Version = 0;
                }
            } // SetJDEFileVersion()

        #endregion // Public Methods

        #region Public Properties

            public const string ConstFileExtension = "jde";

            public override string FileExtension
            {
                get { return ConstFileExtension; }
            }

            /// <summary>
            /// Rounds to one decimal with the default to-even midpoint rule, so a stored 1.25
            /// reports 1.2 and 1.35 reports 1.4.
            /// </summary>
            public decimal Version
            {
                get { return Math.Round(_Version, 1); }
            }

            public List<StxScopeItem> JDEScopeList
            {
                get
                {
                    return _JDEScopeList;
                }
                set { _JDEScopeList = value; }
            } // JDEScope

            /// <summary>
            /// Each read builds a new StxItemCollection holding the current scopes, so two reads of
            /// ScopeRoot return different objects over the same scope items.
            /// </summary>
            public StxCompositeBaseItem ScopeRoot
            {
                get
                {
                    if (_JDEScopeList == null)
                    {
                        return null;
                    }

                    StxItemCollection list = new StxItemCollection();

                    foreach (StxBaseItem item in _JDEScopeList)
                    {
                        list.Insert(item);
                    }

                    return list;
                }
            } // ScopeRoot

            /// <summary>
            /// This getter and the three project getters below wait up to DefaultWaitIntervalMs for
            /// initialization and return null if it has not finished, which callers cannot tell
            /// apart from a missing attribute.
            /// </summary>
            public string Description
            {
                get
                {
                    if (!IsInitialized(DefaultWaitIntervalMs))
                    {
                        return null;
                    }
                    return m_FileDescription;
                }
            }

            public string ProjectConfiguration
            {
                get
                {
                    if (!IsInitialized(DefaultWaitIntervalMs))
                    {
                        return null;
                    }
                    return m_ProjectConfig;
                }
            }

            public string ProjectName
            {
                get
                {
                    if (!IsInitialized(DefaultWaitIntervalMs))
                    {
                        return null;
                    }
                    return m_ProjectName;
                }
            }

            public string ProjectNamespace
            {
                get
                {
                    if (!IsInitialized(DefaultWaitIntervalMs))
                    {
                        return null;
                    }
                    return m_ProjectNamespace;
                }
            }

            /// <summary>
            /// The watcher for the old path is removed before the base setter, which initializes
            /// and reads the file, and a new watcher is added afterwards only if the new path is
            /// not blank, so at most one watcher belongs to this file.
            /// </summary>
            public override string FilePath
            {
                set
                {
                    if (!string.IsNullOrWhiteSpace(_filePath))
                    {
                        FileSystemWatcherHandler.RemoveFileWatcherFromSingleton(this);
                    }
                    base.FilePath = value; // with init and reading of file

                    if (!string.IsNullOrWhiteSpace(_filePath))
                    {
                        FileSystemWatcherHandler.AddFileWatcherToSingleton(this, JvSingletonHandler.GetFileEventHandler());
                    }
                }
            }
        #endregion // Public Properties

        #region IComparable<TagDBFile> Members

            /// <summary>
            /// Ordering is entirely that of the base class.
            /// </summary>
            public int CompareTo(TagDBFile other)
            {
                return base.CompareTo(other);
            }

        #endregion

        #region IEquatable<TagDBFile> Members

            /// <summary>
            /// Two files are equal only when both have a non-null Parent, the Parents are equal and
            /// the base comparison agrees; an instance whose Parent is null is not equal even to
            /// itself.
            /// </summary>
            public bool Equals(TagDBFile other)
            {
                if (other == null)
                {
                    return false;
                }

                return Parent != null && other.Parent != null && Parent.Equals(other.Parent) && base.Equals(other);
            }

        #endregion

        #region Private Methods

            /// <summary>
            /// Fills actDict with every item below the scopes, keyed by full tree path. When
            /// disposed or not initialized in time, actDict stays null and the result is false;
            /// when there are no scopes or ComputeItem fails, actDict is an empty dictionary and
            /// the result is still false. The initial capacity of 1000 only preallocates.
            /// </summary>
            internal bool GetTagDBFileItemsDict(out Dictionary<string, StxBaseItem> actDict)
            {
                lock (_gate)
                {
                    actDict = null;
                    if (IsDisposed() || !IsInitialized(DefaultWaitIntervalMs))
                    {
                        return false;
                    }

                    actDict = new Dictionary<string, StxBaseItem>(1000);

                    if (ScopeRoot == null)
                    {
                        return false;
                    }

                    if (!ScopeRoot.ComputeItem())
                    {
                        return false;
                    }
                    
                    ScopeRoot.DoForeachChild(true, actDict, ForeachItem);
                    return true;
                } // lock (_gate)
            } // GetTagDBFileItemsDict()

            /// <summary>
            /// Skips null items and items without a path; for duplicate paths the first item
            /// visited is kept and later ones are ignored, so no exception is raised on a repeated
            /// key.
            /// </summary>
            private void ForeachItem(StxBaseItem item, Dictionary<string, StxBaseItem> dictionary)
            {
                if (item == null)
                {
                    return;
                }

                var fullTreePathName = item.GetFullTreePathName(false);
                if (String.IsNullOrEmpty(fullTreePathName))
                {
                    return;
                }

                if (!dictionary.ContainsKey(fullTreePathName))
                {
                    dictionary.Add(fullTreePathName, item);
                }
            } // ForeachItem()

            /// <summary>
            /// Reports true only when the list exists and holds at least one scope.
            /// </summary>
            internal bool CanUseJDEItems()
            {
                lock (_gate)
                {
                    if (_JDEScopeList == null || _JDEScopeList.Count <= 0)
                    {
                        return false;
                    }
                } // lock (_gate)

                return true;
            } // CanUseJDEItems()

            /// <summary>
            /// Returns at once; sorting runs on a thread-pool thread with the state packed as
            /// {SortingParameter, bool, JdeItemModel}, and the model is notified there once the
            /// sort finishes.
            /// </summary>
            internal void StartSortingItems(SortingParameter sortingParam, bool sortAscending, JdeItemModel model)
            {
                ThreadPool.QueueUserWorkItem(SortingItems, new object[] {sortingParam, sortAscending, model});
            } // StartSortingItems()

            private void SortingItems(object state)
            {
                var userState = state as object[];
                if (userState == null || userState.Length != 3)
                {
                    return;
                }

                lock (_gate)
                {
                    if (JDEScopeList == null)
                    {
                        return;
                    }

                    // The first two array elements are cast directly, so they must be a
                    // SortingParameter and a bool; the model element may be null or of another
                    // type and then gets no notification.
                    var param = (SortingParameter) userState[0];
                    var sortAscending = (bool) userState[1];

                    foreach (var scope in JDEScopeList)
                    {
                        scope.SetSorter(param, sortAscending);
                        scope.Sort(true);
                    }

                    var model = userState[2] as JdeItemModel;
                    if (model != null)
                    {
                        // The structure-changed notification is raised on the pool thread while
                        // _gate is still held.
                        model.OnStructureChanged();
                    }
                } // lock (_gate)
            } // SortingItems()

            /// <summary>
            /// Rebuilds the trace text in the shared StringBuilder and counters, so concurrent
            /// calls would mix their output. The base TraceItem writes the file's own header and
            /// may adjust the indent; items are then indented two further columns.
            /// </summary>
            public void TraceTagdbMgr()
            {
                _tracerStr.Length = 0;
                _traceSubItemCounter = 1;
                _traceversatz = 0;
                TraceItem(_tracerStr, ref _traceversatz);
                // PadLeft to the indent plus the label length indents the label by exactly
                // _traceversatz spaces; with an indent of 4, "TagItems:" gets four leading spaces.
                _tracerStr.AppendLine(("TagItems:".PadLeft(_traceversatz + "TagItems:".Length)));
                _traceversatz += 2;
                ScopeRoot.DoForeachChild<object>(true, null, DoForeachItem);
                Trace.WriteLine("*****TagDB Items*****");
                Trace.Write(_tracerStr.ToString());
                Trace.WriteLine("*****TagDB Items*****");
            } // TraceTagdbMgr()

            /// <summary>
            /// Appends a running number and the item's search string; PadLeft pads only up to the
            /// indent width, so with a width of 2 "a" becomes " a" while any longer string gets no
            /// indentation.
            /// </summary>
            private void DoForeachItem(StxBaseItem item, object context)
            {
                _tracerStr.Append(_traceSubItemCounter);
                _tracerStr.Append(": ");
                var line = item.GetSearchString();
                _tracerStr.AppendLine(line.PadLeft(_traceversatz));
                _traceSubItemCounter++;
            }

        #endregion // Private Methods

        #region Private Members

            /// <summary>
            /// Holds the unrounded parsed file version, 0 when parsing failed; the Version property
            /// rounds it.
            /// </summary>
            private decimal _Version;
            private string m_ProjectName = null;
            private string m_ProjectConfig = null;
            private string m_ProjectNamespace = null;
            private string m_FileDescription = null;
            private List<StxScopeItem> _JDEScopeList;
            /// <summary>
            /// Scratch state for TraceTagdbMgr and DoForeachItem, reset at the start of each trace.
            /// </summary>
            private int _traceSubItemCounter = 0;
            private int _traceversatz = 0;
            private StringBuilder _tracerStr = new StringBuilder();

        #endregion // Private Members


        /// <summary>
        /// Returns the item for a full path that starts with the project namespace. The first scope
        /// whose name prefixes the path is the only one tried; one separator character after the
        /// scope name is skipped and the rest goes to FindItem. For example, scope "Ns" and path
        /// "Ns.A.B" search "A.B". A path equal to the scope name, or one character longer, yields
        /// null.
        /// </summary>
        public StxBaseItem FindItemByPath(string itemPath)
        {
            if (String.IsNullOrWhiteSpace(itemPath))
            {
                return null;
            }

            var projectNamespace = this.ProjectNamespace;
            // ProjectNamespace waits for initialization and is null if it does not finish, in
            // which case nothing can match; scopes read from the file carry this same namespace as
            // their name.
            if (projectNamespace == null || !itemPath.StartsWith(projectNamespace))
            {
                return null;
            }

            lock (_gate)
            {
                foreach (var scope in JDEScopeList.Where(scope => itemPath.StartsWith(scope.Name)))
                {
                    var subPath = itemPath.Length > scope.Name.Length ? itemPath.Substring(scope.Name.Length + 1) : null;
                    return String.IsNullOrWhiteSpace(subPath) ? null : scope.FindItem(subPath);
                }
            }

            return null;
        }
    }
}
