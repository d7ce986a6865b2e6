/*
 * Builds a WinForms tree that lists the tags found in a project's communication-service XML files,
 * plus the number and string variables of the project's object pool, and picks one entry to
 * select. TagView collects the CS files in its constructor: on OPlus platforms it takes every CS
 * file and its includes, and otherwise only the CS file used by the mask. Each CSFile parses its
 * XML into JVTag objects that share a JVGroup, and each variable element becomes a JVOPVariable.
 * PopulateTree must run after construction and after CurrentTag, CurrentObjectID or
 * TreeNodeSelected are set. It fills the folders, expands them, and then a short timer focuses the
 * tree and applies the chosen node.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Xml;

using Solnolia.JetComponentFactory;
using Solnolia.JetComponentFactory.Managed;
using Solnolia.JetComponentFactory.Base;

namespace Solnolia.Controls.DataClasses
{
    /// <summary>
    /// Summary description for TagView.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class TagView
    {
        // Members
        private JVWorkspace.JVProjectItem _ProjectItem = null;              // Project, mandatory
        /// <summary>
        /// When null, selectedCSFileItem stays null, so no CSFile is marked selected, and on
        /// non-OPlus platforms no CS file is listed at all.
        /// </summary>
        private JVWorkspace.JVFileItem _MaskItem = null;                    // Current mask, optional, can be null
        /// <summary>
        /// The node to select once the tree is built. It can be preset through TreeNodeSelected, or
        /// it is set by AddTags, InitTagList or InitVariableList. The timer in PopulateTree applies
        /// it to the TreeView.
        /// </summary>
        private TreeNode _TreeNodeSelected = null;
        private TreeView _TreeView = null;
        private ImageList _imageList = null;
        /// <summary>
        /// Set only inside the timer tick in PopulateTree. IsInitCompleted therefore stays false
        /// until roughly 100 ms after population, when focus and selection have been applied.
        /// </summary>
        private bool _bInitComplete = false;

        /// <summary>
        /// Compared with tag names in AddTags and InitTagList. The setter turns null into an empty
        /// string, and an empty value matches no tag by name.
        /// </summary>
        private string _sCurrentTag = "";
        /// <summary>
        /// Variables are matched only when this is greater than zero, so the default -1, and also
        /// 0, select no variable.
        /// </summary>
        private int _nCurrentObjectID = -1;
        
        /// <summary>
        /// Replaced in the constructor by CreateViewFileList, which returns null when there is no
        /// project. GetTags guards against that null.
        /// </summary>
        private List<CSFile> _listViewCSFiles = new List<CSFile>();
        /// <summary>
        /// Example: "Cs/Line1.xml" and "cs\LINE1.XML" map to the same key, so that file is listed
        /// once.
        /// </summary>
        private Dictionary<string, JVWorkspace.JVFileItem> _dictCSFiles = new Dictionary<string, JVWorkspace.JVFileItem>();    // All CS- Communication Service files, paths have all '/' replaced with '\', and *.Tolower()
        /// <summary>
        /// Filled only in the constructor and only when bSupportOPVars is true. If parsing fails
        /// partway, the variables added before the failure remain.
        /// </summary>
        private List<JVOPVariable> _listOPVariables = new List<JVOPVariable>();

        public enum NodeType
        {
            Unknown = 0,
            Var = 1,
            Tag = 2,
            CSFile = 3,
        }

        // *****************
        // Construction
        // *****************
        public TagView(TreeView treeView, JVWorkspace.JVProjectItem projectItem, JVWorkspace.JVFileItem maskItem, bool bSupportOPVars)
        {
            // The project must be stored first, because the object pool lookup and
            // CreateViewFileList both read it.
            _ProjectItem = projectItem;
            _MaskItem = maskItem;
            _TreeView = treeView;

            // The pool's XML is read as NumberVars/NumberVar elements under the root, then
            // StringVars/StringVar elements, and each element becomes one JVOPVariable in that
            // order.
            if (bSupportOPVars == true)
            {
                ObjectPoolManager objPoolMgr = NativeComponents.GetObjectPoolMgr();
                ObjectPool objPool = objPoolMgr.GetProjectObjectPool(_ProjectItem.Guid);
                string strVariableList = objPool.VariableListToXML();

                if (!string.IsNullOrEmpty(strVariableList))
                {
                    // Any exception while loading or reading the XML is swallowed, so malformed
                    // input just yields fewer variables, or none.
                    try
                    {
                        XmlDocument xmlDoc = new XmlDocument();
                        // With no resolver, external resources referenced by the XML are not
                        // fetched during LoadXml.
                        xmlDoc.XmlResolver = null;
                        xmlDoc.LoadXml(strVariableList);

                        if (xmlDoc.DocumentElement != null)
                        {
                            XmlNodeList numberVars = xmlDoc.DocumentElement.SelectNodes("NumberVars/NumberVar");
                            foreach (XmlNode numberVar in numberVars)
                            {
                                // The "as" cast gives null for a non-element node, and
                                // JVOPVariable then returns early, leaving its default values.
                                JVOPVariable opVar = new JVOPVariable(numberVar as XmlElement, JVOPVariable.VarType.Number);
                                _listOPVariables.Add(opVar);
                            }

                            XmlNodeList stringVars = xmlDoc.DocumentElement.SelectNodes("StringVars/StringVar");
                            foreach (XmlNode stringVar in stringVars)
                            {
                                JVOPVariable opVar = new JVOPVariable(stringVar as XmlElement, JVOPVariable.VarType.String);
                                _listOPVariables.Add(opVar);
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // ignore
                    }
                }
            }

            // Built before the image list and whether or not a TreeView is given, so GetTags and
            // ViewCSFiles work without a tree.
            _listViewCSFiles = CreateViewFileList();

            if (_TreeView != null)
            {
                // These keys are what nodes use as ImageKey. OnBeforeExpand and OnBeforeCollapse
                // switch folder nodes between "openfolder" and "closedfolder", and white pixels
                // are drawn transparent.
                _imageList = new ImageList();
                _imageList.ImageSize = new System.Drawing.Size(16, 16);
                _imageList.TransparentColor = System.Drawing.Color.White;
                _imageList.Images.Add("openfolder", Properties.Resources.openfolder16);
                _imageList.Images.Add("closedfolder", Properties.Resources.closedfolder16);
                _imageList.Images.Add("numvar", Properties.Resources.numvar);
                _imageList.Images.Add("stringvar", Properties.Resources.stringvar);
                _imageList.Images.Add("file", Properties.Resources.CommunicationService);
                _imageList.Images.Add("tag", Properties.Resources.tag);

                _TreeView.ImageList = _imageList;
                // Tooltips carry the reference names on file nodes, connection details on tag
                // nodes and values on variable nodes.
                _TreeView.ShowNodeToolTips = true;
            }
        }

        // *****************
        // Methods
        // *****************
        private List<CSFile> CreateViewFileList()
        {
            List<CSFile> listViewCSFiles = new List<CSFile>();
            // Returns before touching _dictCSFiles, so callers then see ViewCSFiles as null rather
            // than empty.
            if (_ProjectItem == null) return null;

            // Cleared so that a repeat call does not treat paths from an earlier run as already
            // listed.
            _dictCSFiles.Clear();

            JVWorkspace.JVFileItem selectedCSFileItem = null;
            // Each CSFile compares its item with this one to set IsSelected.
            if (_MaskItem != null) selectedCSFileItem = _MaskItem.CommServiceFile;

            // Create a list of all CS files, if project in OPlus, search for all CS files.
            if (_ProjectItem.Platform == Common.DataTypes.JetViewSystem.PlatformType.OPlus || _ProjectItem.Platform == Common.DataTypes.JetViewSystem.PlatformType.OPlus4)
            {
                // Every CS file path is normalized to backslashes and lower case before the
                // duplicate check, so one file reached through different spellings is listed once.
                List<JVWorkspace.JVFileItem> listCSFiles = _ProjectItem.GetCSFiles(true);
                foreach (JVWorkspace.JVFileItem csFileItem in listCSFiles)
                {
                    string csTmpPath = csFileItem.ItemPath;
                    csTmpPath = csTmpPath.Replace("/", "\\").ToLower();
                    if (_dictCSFiles.ContainsKey(csTmpPath) == false)
                    {
                        _dictCSFiles[csTmpPath] = csFileItem;

                        // The returned items become the file node's tooltip lines and the
                        // bracketed part of NameWithMasks.
                        List<JVWorkspace.JVFileItem> listReferences = _ProjectItem.GetCSMaskReferences(csFileItem);
                        // bIgnoreIncludes is true because the included files are added below as
                        // CSFile entries of their own; following the includes here too would list
                        // their tags twice.
                        listViewCSFiles.Add(new CSFile(csFileItem, selectedCSFileItem, listReferences, true));

                        List<JVWorkspace.JVFileItem> listAdditionalCSFiles = new List<JVWorkspace.JVFileItem>();
                        // GetCSIncludes gathers all files reachable through includes, not just
                        // direct ones.
                        GetCSIncludes(csFileItem, listAdditionalCSFiles);
                        foreach (JVWorkspace.JVFileItem includFileItem in listAdditionalCSFiles)
                        {
                            string includeTmpPath = includFileItem.ItemPath;
                            includeTmpPath = includeTmpPath.Replace("/", "\\").ToLower();
                            // An include that is already listed, either as a top-level file or
                            // through an earlier include, is skipped. Likewise, a top-level file
                            // first reached as an include is later skipped by the outer check.
                            if (_dictCSFiles.ContainsKey(includeTmpPath) == false)
                            {
                                listViewCSFiles.Add(new CSFile(includFileItem, selectedCSFileItem, _ProjectItem.GetCSMaskReferences(includFileItem), true));
                                _dictCSFiles[includeTmpPath] = includFileItem;
                            }
                        }

                    }
                }
            }
            else
            {                
                // On other platforms only the mask's CS file is shown, and with no mask the
                // returned list stays empty.
                if (selectedCSFileItem != null)
                {
                    // only selected file
                    string csTmpPath = selectedCSFileItem.ItemPath;
                    csTmpPath = csTmpPath.Replace("/", "\\").ToLower();
                    _dictCSFiles[csTmpPath] = selectedCSFileItem;

                    List<JVWorkspace.JVFileItem> listReferences = _ProjectItem.GetCSMaskReferences(selectedCSFileItem);
                    // Here bIgnoreIncludes is false, so this single CSFile also reads the tags of
                    // its included CS files recursively. IsSelected is true because the item is
                    // compared with itself.
                    listViewCSFiles.Add(new CSFile(selectedCSFileItem, selectedCSFileItem, listReferences, false));
                }
            }

            return listViewCSFiles;
        }

        /// <summary>
        /// Appends, depth first, every project file reached through Includes/Path elements,
        /// resolving each path against the including file. The Contains check before recursing
        /// stops cycles. Example: if A includes B and B includes A, reading A adds B; reading B
        /// adds A; reading A again finds B already present and stops. A itself ends up in the list,
        /// and the caller's dictionary then skips it.
        /// </summary>
        protected void GetCSIncludes(JVWorkspace.JVFileItem fileItem, List<JVWorkspace.JVFileItem> listIncludes)
        {
            // Missing files end that branch quietly. Unlike CSFile.AddTags, the item type is not
            // checked here, so any project file named in an include is collected.
            if (fileItem == null || File.Exists(fileItem.ItemPath) == false) return;

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            try
            {
                xmlDoc.Load(fileItem.ItemPath);
                // A document without a root element contributes no includes.
                if (xmlDoc.DocumentElement == null) return;
            }
            catch (Exception ex)
            {
                // possibly no file, currently mask is not stored

                System.Diagnostics.Trace.WriteLine(ex.ToString());
                return;
            }

            XmlNodeList includes = xmlDoc.DocumentElement.SelectNodes("Includes/Path");
            foreach (XmlNode node in includes)
            {
                // Include paths that do not resolve to a project file item are ignored.
                string absPath = Common.Components.FileUtils.JetFileUtils.MakeAbsolutePath(fileItem.ItemPath, node.InnerText, false);
                JVWorkspace.JVFileItem fileItem2 = _ProjectItem.FindByPath(absPath) as JVWorkspace.JVFileItem;
                if (fileItem2 != null && listIncludes.Contains(fileItem2) == false)
                {
                    listIncludes.Add(fileItem2);
                    GetCSIncludes(fileItem2, listIncludes);
                }
            }
        }

        /// <summary>
        /// Flattens the tags of every listed CS file into one list sorted by TagNameComparer. Tags
        /// with the same name from different files are all kept, and the result is empty when no
        /// file list exists.
        /// </summary>
        public List<JVTag> GetTags()
        {
            if (_listViewCSFiles == null) return new List<JVTag>();

            List<JVTag> list = new List<JVTag>();
            foreach (CSFile csFile in _listViewCSFiles)
            {
                foreach (JVTag tag in csFile.Tags)
                {
                    list.Add(tag);
                }
            }

            // List.Sort is unstable, so tags with equal names may come out in any relative order.
            list.Sort(delegate(JVTag tag1, JVTag tag2) { return TagNameComparer(tag1, tag2); });

            return list;
        }

        // *****************
        // Properties
        // *****************
        public ImageList ImageList
        {
            get { return _imageList; }
            // Replacing the list here does not change the image list already assigned to the
            // TreeView.
            set { _imageList = value; }
        }
        public string CurrentTag
        {
            get { return _sCurrentTag; }
            set
            {
                // Storing empty instead of null keeps the Length checks in InitTagList from
                // throwing.
                _sCurrentTag = value;
                if (_sCurrentTag == null) _sCurrentTag = "";
            }
        }
        public int CurrentObjectID
        {
            get { return _nCurrentObjectID; }
            // Only takes effect if set before PopulateTree, because InitVariableList reads it
            // while building nodes.
            set { _nCurrentObjectID = value; }
        }
        public TreeNode TreeNodeSelected
        {
            get { return _TreeNodeSelected; }
            set
            {
                // A node set before PopulateTree keeps InitTagList from picking one by name.
                // AddTags and InitVariableList can still overwrite it when they find a match.
                _TreeNodeSelected = value;
            }
        }
        public List<CSFile> ViewCSFiles
        {
            // Null when the view was built without a project.
            get { return _listViewCSFiles; }
        }
        public List<JVOPVariable> OPVariables
        {
            get { return _listOPVariables; }
        }
        public bool IsInitCompleted
        {
            // False until the delayed focus in PopulateTree has run.
            get { return _bInitComplete; }
        }
        // *****************
        // Populate Treeview
        // *****************
        public void PopulateTree()
        {
            // Without a tree nothing is built, but the tag and variable data stay available.
            if (_TreeView == null) return;

            // Event handlers for open and closing a folder, there are lots of nodes, and 
            // selecting closed nodes slows down the whole party as the tree can't focus 
            // on the selected item if it is closed. Therfore it is better to expand only the 
            // needed nodes.
            _TreeView.BeforeExpand += new TreeViewCancelEventHandler(this.OnBeforeExpand);
            // These handlers only swap folder icons, so they are attached before nodes are added
            // and expanded.
            _TreeView.BeforeCollapse += new TreeViewCancelEventHandler(this.OnBeforeCollapse);

            // Add the nodes
            _TreeView.BeginUpdate();

            // Top-level order follows call order: Tags first, then Number Variables and String
            // Variables. Each folder is added only when it has children.
            InitTagList();
            InitVariableList();

            // A placeholder node with no image is shown alone, so the root and connecting lines
            // are hidden.
            if (_TreeView.Nodes.Count < 1)
            {
                TreeNode node = new TreeNode("No Tags or Variables available.");
                node.ImageKey = "";
                node.StateImageKey = "";
                node.SelectedImageKey = "";
                _TreeView.Nodes.Add(node);
                _TreeView.ShowLines = false;
                _TreeView.ShowRootLines = false;
            }

            // Expands every folder at once, inside the BeginUpdate/EndUpdate pair so the redraw
            // happens only once.
            _TreeView.ExpandAll();
            _TreeView.EndUpdate();

            // delay this event for a few ms, otherwise the focus is on the dialog, 
            // waiting until the window frame has been setup, This was an issue with 
            // very detailed variable tree lists, while the window is still building,
            // and would otherwise focus the dialog instead of the tree.
            Timer tmr = new Timer();
            // The tick handler disables its own timer, so it runs once, about 100 ms later.
            tmr.Interval = 100;
            tmr.Enabled = true;
            tmr.Tick += delegate (Object sender, EventArgs args)
                {
                    Timer t = sender as Timer;
                    if (t != null) t.Enabled = false;
                    // Set before focus and selection change, so handlers reacting to the new
                    // SelectedNode already see IsInitCompleted as true.
                    _bInitComplete = true;

                    _TreeView.Focus();
                    if (TreeNodeSelected != null)
                    {
                        // Only a node set by the earlier steps, or preset by the caller, is
                        // applied.
                        _TreeView.SelectedNode = TreeNodeSelected;
                    }
                };
        }

        /// <summary>
        /// Adds a "Tags" root holding one node per CS file that has tags, each with its tags sorted
        /// by name. If AddTags matched CurrentTag in the selected file, that node is used.
        /// Otherwise, when no node was preset, the first tag with that name in any file is chosen,
        /// and failing that the selected file's node.
        /// </summary>
        private void InitTagList()
        {
            TreeNode nodeSelected = null;

            TreeNode nodeMainTags = new TreeNode("Tags");
            nodeMainTags.ImageKey = "openfolder";
            nodeMainTags.StateImageKey = nodeMainTags.ImageKey;
            nodeMainTags.SelectedImageKey = nodeMainTags.ImageKey;

            foreach (CSFile csFile in ViewCSFiles)
            {
                TreeNode nodeFile = new TreeNode(csFile.Name);
                foreach (JVWorkspace.JVFileItem refItem in csFile.References)
                {
                    // The tooltip lists each reference's file name without extension, one per
                    // line.
                    if (nodeFile.ToolTipText.Length > 0)
                    {
                        nodeFile.ToolTipText = nodeFile.ToolTipText + "\n" + Path.GetFileNameWithoutExtension(refItem.ItemPath);
                    }
                    else
                    {
                        nodeFile.ToolTipText = Path.GetFileNameWithoutExtension(refItem.ItemPath);
                    }
                }
                nodeFile.ImageKey = "file";
                nodeFile.StateImageKey = nodeFile.ImageKey;
                nodeFile.SelectedImageKey = nodeFile.ImageKey;

                // The CSFile is stored on the node so IsTagOrVariable reports false for file
                // nodes.
                nodeFile.Tag = csFile;

                if (csFile.IsSelected == true) nodeSelected = nodeFile;

                AddTags(csFile, nodeFile);
                // Files without tags are not added to the tree.
                if (nodeFile.Nodes.Count > 0) nodeMainTags.Nodes.Add(nodeFile);
            }

            if (_TreeNodeSelected == null)
            {
                if (_sCurrentTag.Length > 0)
                {
                    // The two breaks stop at the first match, in file order and then in sorted tag
                    // order.
                    foreach (TreeNode csFile in nodeMainTags.Nodes)
                    {
                        foreach (TreeNode tag in csFile.Nodes)
                        {
                            if (tag.Text == _sCurrentTag)
                                _TreeNodeSelected = tag;
                            if (_TreeNodeSelected != null) break;
                        }
                        if (_TreeNodeSelected != null) break;
                    }
                }
                // Falls back to the node of the mask's CS file, or stays null when no file is
                // selected.
                if (_TreeNodeSelected == null) _TreeNodeSelected = nodeSelected;
            }
            // When no file has tags, the Tags folder is left out entirely.
            if (nodeMainTags.Nodes.Count > 0)
            {
                _TreeView.Nodes.Add(nodeMainTags);
                nodeMainTags.ExpandAll();
            }
        }

        /// <summary>
        /// Creates one node per tag, labelled with its name and holding the JVTag, then adds them
        /// to nodeParent sorted by name. The tooltip depends on the connection. A non-empty IP
        /// address gives network details. Otherwise, a serial interface gives port and baud rate,
        /// and any other interface leaves no tooltip.
        /// </summary>
        private void AddTags(CSFile csFile, TreeNode nodeParent)
        {
            List<TreeNode> listNodes = new List<TreeNode>();

            foreach (JVTag tag in csFile.Tags)
            {
                TreeNode nodeTag = new TreeNode(tag.Name);
                nodeTag.ImageKey = "tag";
                nodeTag.StateImageKey = nodeTag.ImageKey;
                nodeTag.SelectedImageKey = nodeTag.ImageKey;

                nodeTag.Tag = tag;

                // The IP branch is checked first, so a controller with an address never shows
                // serial details.
                if (tag.Hardware.ControllerData.IP_Address.Length > 0)
                {
                    nodeTag.ToolTipText += "Hardware.IPAddress:\t" + tag.Hardware.ControllerData.IP_Address + "\n";
                    nodeTag.ToolTipText += "Group.Name:\t\t" + tag.Group.Name + "\n";
                    nodeTag.ToolTipText += "Group.Interval:\t\t" + tag.Group.Interval + " ms\n";
                    nodeTag.ToolTipText += "Group.Active:\t\t" + (tag.Group.Active ? "true\n" : "false\n");
                    nodeTag.ToolTipText += "Tag.Source:\t\t" + tag.Source + "\n";
                    // Active is the raw text from the tag XML and is shown unchanged.
                    nodeTag.ToolTipText += "Tag.Active:\t\t" + tag.Active;
                }
                else if (tag.Hardware.ControllerData.InterfaceTypeID == Jet32DotNet.Jet32.JET32INTERFACEDotNet.INTERFACE_SERIAL)
                {
                    nodeTag.ToolTipText += "Hardware.SerialPort:\t" + tag.Hardware.ControllerData.COMPort.ToString() + "\n";
                    nodeTag.ToolTipText += "Hardware.Baudrate:\t" + tag.Hardware.ControllerData.Baudrate + "\n";
                    nodeTag.ToolTipText += "Group.Name:\t\t" + tag.Group.Name + "\n";
                    nodeTag.ToolTipText += "Group.Interval:\t\t" + tag.Group.Interval + " ms\n";
                    nodeTag.ToolTipText += "Group.Active:\t\t" + (tag.Group.Active ? "true\n" : "false\n");
                    nodeTag.ToolTipText += "Tag.Source:\t\t" + tag.Source + "\n";
                    nodeTag.ToolTipText += "Tag.Active:\t\t" + tag.Active;
                }

                // mark selected, if no name is given, means we wan't to show the attribute 
                // "No Tag Selected", therefore only mark selected is name of tag is same
                if (csFile.IsSelected == true && _sCurrentTag == tag.Name)
                    _TreeNodeSelected = nodeTag;

                // Nodes are collected first and sorted before being attached to the parent.
                listNodes.Add(nodeTag);
            }

            // TreeNodeComparer orders tag nodes with String.Compare on the name, which is
            // culture-sensitive.
            listNodes.Sort(delegate(TreeNode node1, TreeNode node2) { return TreeNodeComparer(node1, node2); });
            foreach (TreeNode node in listNodes)
            {
                nodeParent.Nodes.Add(node);
            }
        }

        /// <summary>
        /// Turns each variable into a node labelled, for example, "ObjectID: 12, Name: 'Speed'",
        /// with its value in the tooltip. Number variables go into a "Number Variables" folder and
        /// all others into "String Variables", each sorted by ObjectID.
        /// </summary>
        private void InitVariableList()
        {
            List<TreeNode> listNumberVars = new List<TreeNode>();
            List<TreeNode> listStringVars = new List<TreeNode>();

            foreach (JVOPVariable opVar in OPVariables)
            {
                // Because each match overwrites the selection, the last variable with
                // CurrentObjectID wins, and it also replaces any tag chosen earlier.
                TreeNode node = new TreeNode("ObjectID: " + opVar.ObjectID + ", Name: '" + opVar.Name + "'"); ;

                // mark selected
                if (_nCurrentObjectID > 0 && opVar.ObjectID == _nCurrentObjectID) _TreeNodeSelected = node;

                node.Tag = opVar;
                // Any type other than Number, including unknown, gets the string icon and goes to
                // the string folder.
                if (opVar.Type == JVOPVariable.VarType.Number)
                    node.ImageKey = "numvar";
                else
                    node.ImageKey = "stringvar";
                node.StateImageKey = node.ImageKey;
                node.SelectedImageKey = node.ImageKey;

                node.ToolTipText = "Value:\t" + opVar.StringValue;

                if (opVar.Type == JVOPVariable.VarType.Number)
                    listNumberVars.Add(node);
                else
                    listStringVars.Add(node);

            }

            // Folders are created only when they have at least one variable.
            if (listNumberVars.Count > 0)
            {
                TreeNode nodeFolder = new TreeNode("Number Variables");
                nodeFolder.ImageKey = "openfolder";
                nodeFolder.StateImageKey = nodeFolder.ImageKey;
                nodeFolder.SelectedImageKey = nodeFolder.ImageKey;
                _TreeView.Nodes.Add(nodeFolder);

                listNumberVars.Sort(delegate(TreeNode node1, TreeNode node2) { return TreeNodeComparer(node1, node2); });
                foreach (TreeNode node in listNumberVars)
                {
                    nodeFolder.Nodes.Add(node);
                }
                nodeFolder.ExpandAll();
            }
            if (listStringVars.Count > 0)
            {
                TreeNode nodeFolder = new TreeNode("String Variables");
                nodeFolder.ImageKey = "openfolder";
                nodeFolder.StateImageKey = nodeFolder.ImageKey;
                nodeFolder.SelectedImageKey = nodeFolder.ImageKey;
                _TreeView.Nodes.Add(nodeFolder);

                listStringVars.Sort(delegate(TreeNode node1, TreeNode node2) { return TreeNodeComparer(node1, node2); });
                foreach (TreeNode node in listStringVars)
                {
                    nodeFolder.Nodes.Add(node);
                }
                nodeFolder.ExpandAll();
            }
        }


        // *****************
        // TreeNode Comparer
        // *****************
        private int TreeNodeComparer(TreeNode node1, TreeNode node2)
        {
            // Nodes without a Tag, or whose Tags are of different types, compare as equal. Tags
            // compare by name, and variables by ObjectID.
            if (node1.Tag == null || node2.Tag == null) return 0;
            if (node1.Tag.GetType() != node2.Tag.GetType()) return 0;

            if (node1.Tag.GetType() == typeof(JVOPVariable) && node2.Tag.GetType() == typeof(JVTag)) return -1;
            if (node1.Tag.GetType() == typeof(JVTag) && node2.Tag.GetType() == typeof(JVOPVariable)) return 1;

            if (node1.Tag.GetType() == typeof(JVTag) && node2.Tag.GetType() == typeof(JVTag))
            {
                JVTag item1 = node1.Tag as JVTag;
                JVTag item2 = node2.Tag as JVTag;

                return String.Compare(item1.Name, item2.Name);
            }
            if (node1.Tag.GetType() == typeof(JVOPVariable) && node2.Tag.GetType() == typeof(JVOPVariable))
            {
                JVOPVariable item1 = node1.Tag as JVOPVariable;
                JVOPVariable item2 = node2.Tag as JVOPVariable;

                // The difference is clamped to -1..1. Example: ObjectID 5 against 12 gives -7,
                // which is returned as -1.
                int n = item1.ObjectID - item2.ObjectID;
                if (n < -1) n = -1;
                if (n > 1) n = 1;
                return n;
            }

            return 0;
        }

        /// <summary>
        /// Uses culture-sensitive string.CompareTo. A null argument compares equal to anything.
        /// </summary>
        private int TagNameComparer(JVTag t1, JVTag t2)
        {
            if (t1 == null || t2 == null) return 0;
            return t1.Name.CompareTo(t2.Name);
        }

        /// <summary>
        /// Only nodes showing the open-folder icon switch to closed, so file, tag and variable
        /// nodes keep their icons.
        /// </summary>
        public void OnBeforeCollapse(object sender, TreeViewCancelEventArgs e)
        {
            if (e.Node.ImageKey == "openfolder")
            {
                e.Node.ImageKey = "closedfolder";
                e.Node.SelectedImageKey = e.Node.ImageKey;
                e.Node.StateImageKey = e.Node.ImageKey;
            }
        }
        /// <summary>
        /// Mirrors OnBeforeCollapse: only closed-folder nodes switch to the open icon.
        /// </summary>
        protected void OnBeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            if (e.Node.ImageKey == "closedfolder")
            {
                e.Node.ImageKey = "openfolder";
                e.Node.SelectedImageKey = e.Node.ImageKey;
                e.Node.StateImageKey = e.Node.ImageKey;
            }
        }

        // Validation
        public static bool IsTagOrVariable(TreeNode node)
        {
            // Requires an exact type match, so folder and file nodes, the placeholder node and any
            // subclass of JVTag or JVOPVariable give false.
            if (node == null || node.Tag == null) return false;
            if (node.Tag.GetType() == typeof(JVTag) || node.Tag.GetType() == typeof(JVOPVariable)) return true;
            return false;
        }

    }

    // ******************************************************************************
    // CSFile class
    // ******************************************************************************
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CSFile
    {
        /// <summary>
        /// Taken from the file item and used to find controllers by server label and to resolve
        /// include paths.
        /// </summary>
        protected JVWorkspace.JVProjectItem m_projectItem;
        protected JVWorkspace.JVFileItem m_fileItem;
        /// <summary>
        /// True when the file item passed in equals, by ==, the item given as the selected CS file.
        /// </summary>
        protected bool m_bSelected;
        protected List<JVWorkspace.JVFileItem> m_listReferences;
        /// <summary>
        /// When true, Includes/Path entries are not followed while collecting tags.
        /// </summary>
        protected bool m_bIgnoreIncludes;

        protected string m_strName = "";
        protected List<JVTag> m_listTags = new List<JVTag>();

        /// <summary>
        /// Tags are parsed immediately. fileItem must not be null, because its Project is read
        /// before anything else.
        /// </summary>
        public CSFile(JVWorkspace.JVFileItem fileItem, JVWorkspace.JVFileItem fileItemSelectedCSFile, List<JVWorkspace.JVFileItem> listReferences, bool bIgnoreIncludes)
        {
            m_bIgnoreIncludes = bIgnoreIncludes;
            m_fileItem = fileItem;
            m_projectItem = m_fileItem.Project;
            
            m_strName = Path.GetFileNameWithoutExtension(fileItem.ItemPath);
            m_listReferences = listReferences;
            if (fileItem == fileItemSelectedCSFile) m_bSelected = true;

            // Each CSFile gets a fresh list of visited paths, so cycles stop within this file,
            // though other CSFile objects may read the same include again.
            List<String> addedCSFiles = new List<string>();
            AddTags(m_fileItem, addedCSFiles);
        }

        public string Name
        {
            get 
            {
                return m_strName;
            }
        }
        public string NameWithMasks
        {
            get
            {
                // Example: name "Line1" with references to MaskA and MaskB files gives "Line1
                // [MaskA,MaskB]"; with no references it is just "Line1".
                if (m_listReferences.Count < 1) return m_strName;

                string references = "";
                foreach (JVWorkspace.JVFileItem fileItem in m_listReferences)
                {
                    if (references.Length > 0)
                    {
                        references += "," + Path.GetFileNameWithoutExtension(fileItem.ItemPath);
                    }
                    else
                    {
                        references = Path.GetFileNameWithoutExtension(fileItem.ItemPath);
                    }
                }
                return m_strName + " [" + references + "]";
            }
        }

        public string FullPath
        {
            get { return m_fileItem.ItemPath; }
        }
        public bool IsSelected
        {
            get { return m_bSelected; }
        }
        public List<JVTag> Tags
        {
            get { return m_listTags; }
        }
        public List<JVWorkspace.JVFileItem> References
        {
            get { return m_listReferences; }
        }

        /// <summary>
        /// Reads one CS XML file and adds a JVTag for every Groups/Group/Tag element of each
        /// enabled Service whose ServerLabel names a controller in the project hardware. Services
        /// naming no known controller add nothing.
        /// </summary>
        protected void AddTags(JVWorkspace.JVFileItem fileItem, List<String> listAddedCSFiles)
        {
            // A file that does not exist on disk is skipped before being recorded as visited.
            if (File.Exists(fileItem.ItemPath) == false) return;

            string strPath = fileItem.ItemPath;
            strPath = strPath.Replace("/", "\\").ToLower();
            // Paths are normalized like the dictionary keys in TagView. The path is recorded
            // before loading, so a file that fails to parse is not retried.
            if (listAddedCSFiles.Contains(strPath)) return;
            listAddedCSFiles.Add(strPath);

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            try
            {
                xmlDoc.Load(fileItem.ItemPath);
                if (xmlDoc.DocumentElement == null) return;
            }
            catch (Exception ex)
            {
                // possibly no file, currently mask is not stored

                System.Diagnostics.Trace.WriteLine(ex.ToString());
                return;
            }

            XmlNodeList services = xmlDoc.DocumentElement.SelectNodes("Service");
            foreach (XmlNode service in services)
            {
                // if service is not active, continue
                bool bActive = true;
                // A service without the enabled property counts as active.
                XmlNode activeNode = service.SelectSingleNode("Properties/Property[@DISPID='ID_ENABLED']/Value");
                if (activeNode != null)
                {
                    bActive = Common.Components.Conversion.JVConvert.toBool(activeNode.InnerText);
                }
                if (bActive == false) continue;

                string strServerLabel = service.Attributes["ServerLabel"].InnerText;
                JVWorkspace.JVControllerItem ctrlItem = m_projectItem.HardwareItem.ControllerListItem.GetByName(strServerLabel);

                if (ctrlItem != null)
                {
                    XmlNodeList groups = service.SelectNodes("Groups/Group");
                    foreach (XmlNode groupXml in groups)
                    {
                        // One JVGroup wraps the group element and is shared by every tag in that
                        // group.
                        JVGroup jvGroup = new JVGroup(groupXml);

                        XmlNodeList tags = groupXml.SelectNodes("Tag");
                        foreach (XmlNode tagXml in tags)
                        {
                            JVTag tag = new JVTag(fileItem, tagXml, ctrlItem, jvGroup);
                            m_listTags.Add(tag);
                        }
                    }
                }
            }

            // Only included items of type CommServices are followed, sharing the same visited
            // list. Their tags are appended after this file's own tags.
            if (m_bIgnoreIncludes == false)
            {
                XmlNodeList includes = xmlDoc.DocumentElement.SelectNodes("Includes/Path");
                foreach (XmlNode node in includes)
                {
                    string absPath = Common.Components.FileUtils.JetFileUtils.MakeAbsolutePath(fileItem.ItemPath, node.InnerText, false);
                    JVWorkspace.JVFileItem fileItem2 = m_projectItem.FindByPath(absPath) as JVWorkspace.JVFileItem;

                    if (fileItem2 != null && fileItem2.ItemType == Common.DataTypes.JetViewSystem.WorkspaceItemType.CommServices)
                        AddTags(fileItem2, listAddedCSFiles);
                }
            }
        }

    }


    // Group Element
    [System.Runtime.InteropServices.ComVisible(false)]
    public class JVGroup
    {
        /// <summary>
        /// Properties read this element on every access; nothing is cached.
        /// </summary>
        protected XmlNode m_xmlNode = null;

        public JVGroup(XmlNode node)
        {
            m_xmlNode = node;
        }

        public string Name
        {
            get
            {
                // A group created with a null node reports an empty name, interval 0 and inactive.
                if (m_xmlNode == null) return "";
                return m_xmlNode.Attributes["Name"].InnerText;
            }
        }
        public int Interval
        {
            get
            {
                if (m_xmlNode == null) return 0;

                int interval = 0;
                // A missing interval property yields 0.
                XmlNode node = m_xmlNode.SelectSingleNode("Properties/Property[@DISPID='ID_GROUP_UPDATE_INTERVAL']/Value");
                if (node != null)
                {
                    interval = Common.Components.Conversion.JVConvert.toInt(node.InnerText);
                }
                return interval;
            }
        }
        public bool Active
        {
            get
            {
                if (m_xmlNode == null) return false;

                bool active = false;
                // A missing active property yields false, unlike a service, which counts as
                // enabled when its property is missing.
                XmlNode node = m_xmlNode.SelectSingleNode("Properties/Property[@DISPID='ID_GROUP_ACTIVE']/Value");
                if (node != null)
                {
                    active = Common.Components.Conversion.JVConvert.toBool(node.InnerText);
                }
                return active;
            }
        }
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    [System.Diagnostics.DebuggerDisplay("Name: {Name}, File: {CSFilePath}")]
    public class JVTag
    {
        /// <summary>
        /// Holds the tag's XML element and reads name, source and active state from it on each
        /// access.
        /// </summary>
        protected JVWorkspace.JVFileItem m_fileItem = null;
        protected XmlNode m_xmlNode = null;
        protected JVWorkspace.JVControllerItem m_Hardware = null;
        protected JVGroup m_Group = null;

        public JVWorkspace.JVControllerItem Hardware
        {
            get { return m_Hardware; }
        }
        public JVGroup Group
        {
            get { return m_Group; }
        }

        /// <summary>
        /// A tag built this way has an empty Name, so ToString shows "&lt;Any&gt;".
        /// </summary>
        public JVTag()
        {
            m_xmlNode = null;
            m_Hardware = null;
            m_Group = null;
        }

        public JVTag(JVWorkspace.JVFileItem fileItem, XmlNode xmlNode, JVWorkspace.JVControllerItem hardware, JVGroup group)
        {
            m_fileItem = fileItem;
            m_xmlNode = xmlNode;
            m_Hardware = hardware;
            m_Group = group;
        }

        public string Name
        {
            get 
            {
                if (m_xmlNode == null) return "";

                return m_xmlNode.Attributes["Name"].InnerText;
            }
        }
        public string Source
        {
            get
            {
                if (m_xmlNode == null) return "";

                // The Property element sits directly under the Tag element, while groups and
                // services use Properties/Property.
                XmlNode node = m_xmlNode.SelectSingleNode("Property[@DISPID='ID_TAG_SOURCE']/Value");
                if (node != null) return node.InnerText;
                return "";
            }
        }
        /// <summary>
        /// Returned as the raw XML text rather than converted to bool; it is empty when missing.
        /// </summary>
        public string Active
        {
            get
            {
                if (m_xmlNode == null) return "";

                XmlNode node = m_xmlNode.SelectSingleNode("Property[@DISPID='ID_TAG_ACTIVE']/Value");
                if (node != null) return node.InnerText;
                return "";
            }
        }
        public string CSFilePath
        {
            get
            {
                if (m_fileItem == null) return "";
                return m_fileItem.ItemPath;
            }
        }
        public override string ToString()
        {
            // An empty name is shown as "<Any>".
            if (String.IsNullOrEmpty(Name) == true) return "<Any>";
            return Name;
        }
    }

    // ********************************************
    [System.Runtime.InteropServices.ComVisible(false)]
    public class JVOPVariable
    {
        public enum VarType
        {
            unknown = 0,
            Number = 1,
            String = 2,
        }

        public string Name { get; set; }
        public VarType Type { get; set; }
        public int ObjectID { get; set; }
        public string StringValue { get; set; }
        public double NumValue { get; set; }

        /// <summary>
        /// With a null node the object keeps its defaults: null Name and StringValue, type unknown,
        /// ObjectID 0 and NumValue 0.
        /// </summary>
        public JVOPVariable(XmlElement node, VarType type)
        {
            if (node == null) return;

            Type = type;
            ObjectID = Common.Components.Conversion.JVConvert.toInt(node.GetAttribute("ObjectID"));
            Name = Common.Components.Conversion.JVConvert.toString(node.GetAttribute("Name"));

            // The raw text is kept for both types, and only Number variables also get a converted
            // NumValue.
            StringValue = node.InnerText;
            if (Type == VarType.Number)
            {
                NumValue = Common.Components.Conversion.JVConvert.toDouble(node.InnerText);
            }
            else
            {
                NumValue = 0.0;
            }
        }

        public override string ToString()
        {
            // Can return null for a variable built from a null node.
            return Name;
        }
    }
}
