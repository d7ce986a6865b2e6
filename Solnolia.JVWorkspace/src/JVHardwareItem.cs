/*
 * Models a project's hardware, stored in its own XML file next to the project file with the
 * EXT_JHW extension. It holds a controller list, a display list and an optional hardware resource
 * file. Load reads the file, sorts each Hardware element into a display or a controller, takes the
 * active display from the ISO device-manager file, and then loads the hardware resource if its
 * file exists. Create builds the same two lists on a new document for a new project. SaveToFile
 * rebuilds the whole document from the current lists. Controller lookups by name back the
 * service-ID and comm-service queries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Solnolia.Common.Components;
using Solnolia.Common.Components.Conversion;
using Solnolia.Common.Components.JetViewSystem;
using Solnolia.Common.Components.Xml;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Common.Components.FileUtils;
using Solnolia.Common.JetViewSystem.Platforms;
using JS = Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Common.DataTypes.Resources;

namespace Solnolia.JVWorkspace
{
    public class JVHardwareItem : JVWorkspaceItemBase
    {
        #region ctor
        // parent: hardware may be loaded only with a project wher its assigned to
        public JVHardwareItem(JVWorkspaceItemBase parent, XmlElement ParentXmlNode)
            : base(parent
            , ParentXmlNode
            , Path.ChangeExtension(parent.ItemPath, Solnolia.Common.DataTypes.Resources.ResFile.EXT_JHW).Replace("\\", "/")
            , "Hardware")
        {
            if (parent == null)
            {
                throw new System.ArgumentNullException("tree-parent");
            }
            // An empty document is prepared so Load can fill it from disk.
            XmlDoc = new XmlDocument();
        }

        /// <summary>
        /// creates the tree and xml doc for a new hardware item
        /// </summary>
        public void Create()
        {
            XmlDoc = new XmlDocument();
            XmlDoc.CreateXmlDeclaration("1.0", null, null);

            XmlElement xHardwareRoot = XmlDoc.CreateElement(Solnolia.JVWorkspaceModel.Properties.Resources.XPathHardwareRoot);
            XmlDoc.AppendChild(xHardwareRoot);

            //controllers
            ControllerListItem = new JVControllerListItem(this, "", xHardwareRoot);
            this.m_listItems.Add(ControllerListItem);

            //displays
            DisplayListItem = new JVDisplayListItem(this, "", xHardwareRoot);
            this.m_listItems.Add(DisplayListItem);

            //empty list
            xHardwareRoot.AppendChild(XmlDoc.CreateElement(Solnolia.JVWorkspaceModel.Properties.Resources.XPathHardwareList));

            //if it's an ISO platform so create a RESOURCE as defined hardware item
            System.Boolean isISO = true;

            // A hardware resource is created only when PlatformIdentification reports an ISO
            // platform.
            if (PlatformIdentification.IsISOPlatform(this.PlatformType, isISO))
                CreateHardwareResource();
        }

        //hardware-resource handling
        internal void CreateHardwareResource()
        {
            FileInfo hwResourceFileInfo = new FileInfo(this.ResourceFileName);
            if (hwResourceFileInfo.Exists)
            {
                Model.Instance.TraceEvent(JVTraceEventType.Warning, 0, "There's already a hardware-resource defined for project " + this.Project.Name);
                return;
            }
            _ResourceItem = new JVResourceItem(this, hwResourceFileInfo.FullName);
            _ResourceItem.SetStandardLanguages();

            Model.Instance.ComSink.OnCreateNewDocument(this.Project.Guid, this.ResourceFileName);
        }
        #endregion

        /// <summary>
        /// Hardware lives in its own file written by SaveToFile, so nothing is added to the project
        /// file.
        /// </summary>
        public override void SaveToProjectFile(XmlElement parentElement, JVItemBase parentItem)
        {
            //we don't save hardware files to project file
        }

        #region save/load
        /// <summary>
        /// When requested, native displays are saved first. The document is then rebuilt from
        /// scratch: one Hardware element per display holding only Name and ServiceID, and one per
        /// controller filled by DoSave. Because display elements get no Properties, LoadItems reads
        /// them back as displays. It returns false with no project or when any step throws; the
        /// read-only flag is cleared before writing, and the base save runs last.
        /// </summary>
        public override bool SaveToFile(bool saveNativeObjects)
        {
            try
            {
                if (Project == null)
                    return false;

                if (saveNativeObjects)
                {
                    Model.Instance.SaveDisplays(Project);
                }

                //remove all items and create all new items
                XmlDoc = new XmlDocument();
                XmlDoc.CreateXmlDeclaration("1.0", null, null);

                XmlElement root = XmlDoc.AppendChild(XmlDoc.CreateElement(Solnolia.JVWorkspaceModel.Properties.Resources.XPathHardwareRoot)) as XmlElement;
                XmlElement hardwareList = root.AppendChild(XmlDoc.CreateElement(Solnolia.JVWorkspaceModel.Properties.Resources.XPathHardwareList)) as XmlElement;

                if (DisplayListItem != null)
                foreach (JVDisplayItem displayItem in DisplayListItem.Items)
                {
                    XmlElement xmlHardware = hardwareList.AppendChild(XmlDoc.CreateElement("Hardware")) as XmlElement;
                    XmlUtils.AddNodeAttribute(xmlHardware, "Name", displayItem.Name);
                    XmlUtils.AddNodeAttribute(xmlHardware, "ServiceID", displayItem.ServiceID_RelativePath);
                }

                if (ControllerListItem != null)
                foreach (JVControllerItem controllerItem in ControllerListItem.Items)
                {
                    XmlElement xmlHardware = hardwareList.AppendChild(XmlDoc.CreateElement("Hardware")) as XmlElement;
                    controllerItem.DoSave(xmlHardware);
                }

                FileInfo fInfo = new FileInfo(ItemPath);
                if (fInfo.Exists)
                    if (fInfo.IsReadOnly)
                        fInfo.IsReadOnly = false;

                XmlDoc.Save(ItemPath);

                base.SaveToFile(saveNativeObjects);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Loads the hardware-file including the hardware-resources-file
        /// </summary>
        public void Load()
        {
            // Without a hardware file no lists are built and DisplayListItem stays null, but the
            // active-display and resource steps still run. A parse error sets XmlDoc to null and
            // returns before both of those steps.
            Name = Solnolia.JVWorkspaceModel.Properties.Resources.HardwareItemTypeName;

            FileInfo fileInfo = new FileInfo(ItemPath);
            if (fileInfo.Exists)
            {
                try
                {
                    XmlDoc.Load(ItemPath);
                }
                catch (Exception e)
                {
                    System.Diagnostics.Trace.TraceError(String.Format("Error loading hardware file '{0}': {1}", ItemPath, e.Message));
                    XmlDoc = null;
                    return;
                }
                LoadItems();
            }
            SetActiveDisplayFromISODeviceManagerFile();
            LoadHardwareResource();
        }

        public JVDisplayListItem DisplayListItem
        {
            get; private set;
        }

        public JVControllerListItem ControllerListItem
        {
            get; private set;
        }

        /// <summary>
        /// The root must exist and carry the hardware root name, otherwise this throws. Both lists
        /// are created before the Hardware elements are sorted into them.
        /// </summary>
        private void LoadItems()
        {
            XmlElement root = XmlDoc.DocumentElement;
            if (root == null)
                throw new System.ArgumentNullException("HW-List LoadItems -> ParentXmlNode may not null");

            if (root.Name != Solnolia.JVWorkspaceModel.Properties.Resources.XPathHardwareRoot)
                throw new System.ApplicationException("Invalid hardware-xml document");

            ControllerListItem = new JVControllerListItem(this, "", root);
            this.m_listItems.Add(ControllerListItem);

            DisplayListItem = new JVDisplayListItem(this, "", root);
            this.m_listItems.Add(DisplayListItem);

            // The path selects the Hardware elements under the hardware list, with both names
            // taken from the resource strings.
            XmlNodeList lstHardware = root.SelectNodes(string.Format("{0}/{1}", Solnolia.JVWorkspaceModel.Properties.Resources.XPathHardwareList, Solnolia.JVWorkspaceModel.Properties.Resources.XPathHardware));

            foreach (XmlNode node in lstHardware)
            {
                XmlNodeList propNodes = node.SelectNodes("Properties/Property");
                XmlElement xml = node as XmlElement;
                if (xml != null)
                {
                    // An element with no Properties/Property child is treated as a display; any
                    // element with at least one is treated as a controller.
                    if (propNodes == null || propNodes.Count == 0)
                    {
                        //a display has no properties, a driver has at least one
                        try
                        {
                            JVDisplayItem display = new JVDisplayItem(DisplayListItem, "", xml);
                            if (display != null)
                            {
                                // Load runs before Add, so an item whose load throws is traced and
                                // left out while the remaining elements still load.
                                display.Load();
                                DisplayListItem.Items.Add(display);
                            }
                        }
                        catch (Exception ex)
                        {
                            System.Diagnostics.Trace.TraceError("Error loading display " + ex.Message);
                        }
                    }
                    else
                    {
                        try
                        {
                            JVControllerItem controller = new JVControllerItem(ControllerListItem, "", xml);
                            if (controller != null)
                            {
                                controller.Load();
                                ControllerListItem.Items.Add(controller);
                            }
                        }
                        catch (Exception ex)
                        {
                            System.Diagnostics.Trace.TraceError("Error loading controller " + ex.Message);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// OAT-1385 uses the ISO_Device_Manager file to store the active display.
        /// So try to set the active display from this file.
        /// </summary>
        private void SetActiveDisplayFromISODeviceManagerFile()
        {
            JVProjectItem projectItem = this.Project;
            if (projectItem == null)
                return;

            // The device-manager file is the project file with its extension replaced. If the file
            // is absent, nothing changes; a malformed file makes xDoc.Load throw out of Load. A
            // name that matches no display keeps the current active display.
            String deviceManagerFilePath = JetFileUtils.ReplaceFileExtension(projectItem.ItemPath, Solnolia.JVWorkspaceModel.Properties.Resources.FileExtension_ISODeviceManager);

            FileInfo fileInfo = new FileInfo(deviceManagerFilePath);
            if (fileInfo.Exists)
            {
                XmlDocument xDoc = new XmlDocument();
                xDoc.Load(deviceManagerFilePath);
                XmlNode activeDevice = xDoc.SelectSingleNode(Solnolia.JVWorkspaceModel.Properties.Resources.XPathToActiveDisplayInISODeviceManager);
                if (activeDevice != null)
                {
                    String activeDeviceName = XmlUtils.ReadAttribute(activeDevice, "Name");

                    JVDisplayItem displayItem = DisplayListItem == null ? null : DisplayListItem.FindDisplayByName(activeDeviceName);
                    if (displayItem != null)
                    {
                        DisplayListItem.ActiveDisplay = displayItem;
                    }
                }
            }
        }
        #endregion

        #region controllers
        /// <summary>
        /// tries to find a controller by its name
        /// </summary>
        /// <param name="controllerName">the name to search for</param>
        /// <param name="controllerItem">the controller item or null on error</param>
        /// <returns>true if successful, false otherwise</returns>
        public Boolean TryGetControllerItemByName(String controllerName, out JVControllerItem controllerItem)
        {
            //reset output param
            controllerItem = null;

            JVControllerListItem controllerListItem = this.ControllerListItem;
            if (controllerListItem == null)
                return false;

            JVControllerItem tmpControllerItem;
            foreach (JVWorkspaceItemBase workspaceItem in controllerListItem.Items)
            {
                tmpControllerItem = workspaceItem as JVControllerItem;
                if (tmpControllerItem != null)
                {
                    if (tmpControllerItem.Name == controllerName)
                    {
                        controllerItem = tmpControllerItem;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Return back a list of strings which contains the design names of all controllers available for the project
        /// </summary>
        /// <param name="serviceMustBeEnabled"></param>
        /// <returns></returns>
        public List<string> GetControllerNames(bool serviceMustBeEnabled)
        {
            List<string> returnList = new List<string>();

            if (this.Project == null)
                return returnList;

            JVPlatformTemplate platformTemplate = JVPlatformMgr.GetPlatformTemplate(this.Project.Platform);
            if (platformTemplate == null)
                return returnList;

            if (this.ControllerListItem == null)
                return returnList;

            JVControllerItem tmpControllerItem;
            foreach (JVWorkspaceItemBase workspaceItem in this.ControllerListItem.Items)
            {
                tmpControllerItem = workspaceItem as JVControllerItem;
                if (tmpControllerItem != null)
                {
                    if ((serviceMustBeEnabled == false) || ((serviceMustBeEnabled == true) && (IsCommServiceOfControllerEnabled(tmpControllerItem.ControllerData.ControllerName))))
                    {
                        returnList.Add(tmpControllerItem.Name);
                    }
                }
            }

            return returnList;
        }

        /// <summary>
        /// Checks whether the comm service for a given controller name is running in the active profile
        /// </summary>
        /// <param name="controllerName">search name of the controller</param>
        /// <returns>bool</returns>
        public bool IsCommServiceOfControllerEnabled(String controllerName)
        {
            if (this.Project == null)
                return false;

            JVPlatformTemplate platformTemplate = JVPlatformMgr.GetPlatformTemplate(this.Project.Platform);
            if (platformTemplate == null)
                return false;

            JVControllerItem dummy_item = null;

            if (this.TryGetControllerItemByName(controllerName, out dummy_item) == false)
                return false;

            return platformTemplate.IsCommServiceEnabled(dummy_item.ControllerData.Interface);
        }

        /// <summary>
        /// Returns an empty string when there is no project, no matching controller or no
        /// controller data.
        /// </summary>
        public string GetControllerServiceID(String controllerName)
        {
            if (this.Project == null)
                return "";

            JVControllerItem dummy_item = null;

            if (this.TryGetControllerItemByName(controllerName, out dummy_item) == false)
                return "";

            if (dummy_item.ControllerData == null)
                return "";

            return dummy_item.ControllerData.ServiceID_RelativePath;
        }
        #endregion

        #region hardware resource
        /// <summary>
        /// Set by CreateHardwareResource or LoadHardwareResource; null means the project has no
        /// hardware resource.
        /// </summary>
        private JVResourceItem _ResourceItem;
        public JVResourceItem ResourceItem
        {
            get
            {
                return _ResourceItem;
            }
        }
        public bool HasResourceItem()
        {
            return ResourceItem != null;
        }
        /// <summary>
        /// Allows at most one hardware resource per hardware item.
        /// </summary>
        public bool CanAddResourceItem()
        {
            return !HasResourceItem();
        }

        /// <summary>
        /// Built from the resource format string and the project file name without extension,
        /// appended to ProjectPath, canonicalized and given forward slashes. Returns an empty
        /// string when there is no project.
        /// </summary>
        public String ResourceFileName
        {
            get
            {
                if (Project == null)
                    return "";

                string resourceFileName = string.Format(Solnolia.JVWorkspaceModel.Properties.Resources.HardwareResourceFormatString, System.IO.Path.GetFileNameWithoutExtension(this.Project.ItemPath));
                return JVConvert.PathCanonicalize(m_Project.ProjectPath + resourceFileName).Replace("\\", "/");
            }
        }

        /// <summary>loads the resource-item for this hardware</summary>
        public void LoadHardwareResource()
        {
            // Nothing is loaded when the resource file is missing; otherwise the item is loaded
            // before it is added to Items.
            FileInfo fileInfo = new FileInfo(ResourceFileName);
            if (!fileInfo.Exists)
            {
                return;
            }

            _ResourceItem = new JVResourceItem(this, fileInfo.FullName);
            _ResourceItem.Load();
            Items.Add(_ResourceItem);
        }
        #endregion
    }
}
