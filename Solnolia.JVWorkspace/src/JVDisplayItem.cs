/*
 * Represents one display device in the hardware tree. It resolves a display template from the
 * device's service ID and can write that template's keyboard and numpad layout IDs into a platform
 * system-config file. Load handles existing entries: it reads Name and ServiceID from a HARDWARE
 * element, and if the ServiceID is empty it looks the device up by name in the file that shares
 * the project file's base name and has the EXT_JVD extension. InitNew handles displays created at
 * edit time and stores a copy of the given template. ServiceID_RelativePath and
 * UpdateJVERSystemFileWithKeyboardLayout both read _displayTemplate, so one of these two must run
 * before they give results.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;
using Solnolia.Common.Components.Xml;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Common.DataTypes.Resources;
using Solnolia.Common.JetViewSystem.Display;
using Solnolia.Common.JetViewSystem.Platforms;

namespace Solnolia.JVWorkspace
{
    public sealed class JVDisplayItem : JVWorkspaceItemBase
    {
        #region ctor
        /// <summary>
        /// Items are created with WorkspaceItemType.Unknown and a placeholder name; the real name
        /// comes later from Load or InitNew.
        /// </summary>
        public JVDisplayItem(JVWorkspaceItemBase parent, string sFilePath, XmlElement ParentXmlNode)
            : base(parent, sFilePath, ParentXmlNode, WorkspaceItemType.Unknown)
        {
            this.Name = "<unknown device name>";
        }
        #endregion

        #region methods
        /// <summary>
        /// Unlike Load and InitNew, this raises the change notification for Name explicitly.
        /// </summary>
        public void SetDisplayName(String newName)
        {
            this.Name = newName;
            this.RaisePropertyChanged("Name");
        }
        #endregion

        #region display template info
        /// <summary>
        /// Set by Load through the template lookup or by InitNew as a copy; it can be null if
        /// neither ran or the lookup found nothing.
        /// </summary>
        JVDisplayTemplate _displayTemplate;
        public string ServiceID_RelativePath
        {
            get
            {
                // With no resolved template the service ID reads as empty, and
                // JVHardwareItem.SaveToFile then writes an empty ServiceID attribute.
                if (_displayTemplate != null)
                {
                    return _displayTemplate.ServiceID_RelativePath;
                }
                return String.Empty;
            }
        }
        #endregion

        #region load/init
        /// <summary>
        /// Hides the base Load with 'new', so it runs only through a JVDisplayItem reference, as in
        /// JVHardwareItem.LoadItems. A missing or non-HARDWARE node throws, and that caller catches
        /// the exception and skips the display.
        /// </summary>
        public new void Load()
        {
            if (this.ParentXmlNode == null || this.ParentXmlNode.Name != ResXML.HARDWARE)
            {
                throw new System.ApplicationException("Invalid device node");
            }
            this.Name = XmlUtils.ReadAttribute(this.ParentXmlNode, ResXML.NAME);
            String serviceID_RelativePath = XmlUtils.ReadAttribute(this.ParentXmlNode, ResXML.SERVICEID);
            // The XPath is built as ISO_DEVICE[@NAME=literal], with the name passed through
            // ToXPathLiteral so quotes in it cannot break the expression. If the fallback file
            // does not exist, XmlDocument.Load throws and Load fails.
            if (String.IsNullOrEmpty(serviceID_RelativePath))
            {
                String isoISMFileName = Path.ChangeExtension(this.Project.ItemPath, ResFile.EXT_JVD);
                XmlDocument doc = new XmlDocument();
                doc.Load(isoISMFileName);
                if (doc.DocumentElement != null)
                {
                    XmlNode xNode = doc.DocumentElement.SelectSingleNode(string.Format("{0}[@{1}={2}]", ResXML.ISO_DEVICE, ResXML.NAME, XmlUtils.ToXPathLiteral(this.Name)));
                    serviceID_RelativePath = XmlUtils.GetXmlNodeAttribute(xNode, ResXML.SERVICEID);
                }
            }
            // A failed lookup does not fail the load: the display is still kept and only a warning
            // is traced.
            if (!JVDisplayTemplates.TryGetTemplateByServiceID_RelativePath(serviceID_RelativePath, out _displayTemplate))
            {
                Model.Instance.TraceEvent(JVTraceEventType.Warning, 0, String.Format("Template for display '{0}' not found (ServiceID: {1})", this.Name, serviceID_RelativePath));
            }
        }

        /// <summary>
        /// Used by JVDisplayListItem.AddDisplayDirectly; the display keeps its own copy from
        /// JVDisplayTemplate.Copy rather than the passed reference.
        /// </summary>
        public void InitNew(JVDisplayTemplate displayTemplate, String displayName)
        {
            this.Name = displayName;
            this._displayTemplate = JVDisplayTemplate.Copy(displayTemplate);
        }
        #endregion

        #region properties
        /// <summary>
        /// True only when the parent is a JVDisplayListItem whose ActiveDisplay is this same
        /// instance.
        /// </summary>
        public bool IsActiveDisplay
        {
            get
            {
                JVDisplayListItem displayList = this.Parent as JVDisplayListItem;
                return ((displayList != null) && displayList.IsActiveDisplay(this));
            }
        }
        #endregion

        #region methods
        /// <summary>
        /// Exits silently on any of these: a platform that is neither JVER CE nor JVER PC, a
        /// missing config file, no template, a missing template file, or both layout IDs negative.
        /// CE is tested through Project.Platform before PC is tested through Project.PlatformType.
        /// </summary>
        public void UpdateJVERSystemFileWithKeyboardLayout()
        {
            string systemConfigFileName = string.Empty;

            if (JVPlatformMgr.IsJVER_CE(this.Project.Platform))
                systemConfigFileName = Solnolia.Common.DataTypes.Resources.ResFile.JVER_DEVICE_CE;
            else if (JVPlatformMgr.IsJVER_PC(this.Project.PlatformType))
                systemConfigFileName = Solnolia.Common.DataTypes.Resources.ResFile.JVER_DEVICE_PC;

            if (string.IsNullOrEmpty(systemConfigFileName))
                return;

            // The config file sits in the project file's directory, joined with a forward slash.
            string systemConfigFilePath = Path.GetDirectoryName(this.Project.ItemPath) + "/" + systemConfigFileName;

            if (!File.Exists(systemConfigFilePath))
                return;

            if (this._displayTemplate == null || !File.Exists(this._displayTemplate.FullFileName))
                return;

            // A negative ID means that layout is not set. For example, KeyboardLayoutID 3 with
            // NumpadLayoutID -1 writes LAYOUTID="3" on the KEYBOARD node and leaves NUMPAD
            // unchanged.
            if (this._displayTemplate.KeyboardLayoutID < 0 && this._displayTemplate.NumpadLayoutID < 0)
                return;

            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(systemConfigFilePath);
            if (xDoc.DocumentElement == null)
                return;

            if (this._displayTemplate.KeyboardLayoutID >= 0)
            {
                XmlNode keyboardNode = xDoc.DocumentElement.SelectSingleNode(Solnolia.Common.DataTypes.Resources.ResXML.KEYBOARD);
                Solnolia.Common.Components.Xml.XmlUtils.SetXmlNodeAttribute(keyboardNode, Solnolia.Common.DataTypes.Resources.ResXML.LAYOUTID, this._displayTemplate.KeyboardLayoutID.ToString(CultureInfo.InvariantCulture));
            }

            if (this._displayTemplate.NumpadLayoutID >= 0)
            {
                XmlNode numpadNode = xDoc.DocumentElement.SelectSingleNode(Solnolia.Common.DataTypes.Resources.ResXML.NUMPAD);
                Solnolia.Common.Components.Xml.XmlUtils.SetXmlNodeAttribute(numpadNode, Solnolia.Common.DataTypes.Resources.ResXML.LAYOUTID, this._displayTemplate.NumpadLayoutID.ToString(CultureInfo.InvariantCulture));
            }

            FileInfo fInfo = new FileInfo(systemConfigFilePath);
            // The read-only flag is cleared first because XmlDocument.Save cannot overwrite a
            // write-protected file.
            if (fInfo.IsReadOnly)
                fInfo.IsReadOnly = false;
            xDoc.Save(systemConfigFilePath);
        }
        #endregion
    }
}
