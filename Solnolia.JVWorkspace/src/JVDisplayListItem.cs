/*
 * Holds the display items of a hardware tree and records which one is active. JVHardwareItem
 * creates it and fills Items while loading. At edit time, AddDisplayDirectly appends a Hardware
 * element with Name and ServiceID attributes and an empty Properties child to the HardwareList
 * element under ParentXmlNode, creating that list if needed. It then builds the matching item,
 * registers it with the model and makes it the active display.
 */
using System;
using System.Xml;
using Solnolia.Common.Components.Xml;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Common.DataTypes.Resources;
using Solnolia.Common.JetViewSystem.Display;
using Solnolia.JVWorkspaceModel.Properties;

namespace Solnolia.JVWorkspace
{
    public class JVDisplayListItem : JVFileItem
    {
        #region ctor
        public JVDisplayListItem(JVWorkspaceItemBase parent, String sFilePath, XmlElement ParentXmlNode)
            : base(parent, sFilePath, ParentXmlNode)
        {
            Name = Solnolia.JVWorkspaceModel.Properties.Resources.DisplayListItemTypeName;
        }
        #endregion 

        #region props
        /// <summary>
        /// Set from the device-manager file by JVHardwareItem or by AddDisplayDirectly; null means
        /// no display is active, and IsActiveDisplay compares against it by reference.
        /// </summary>
        private JVDisplayItem _activeDisplay;
        public JVDisplayItem ActiveDisplay
        {
            get { return _activeDisplay; }
            set { _activeDisplay = value; }
        }
        #endregion

        #region methods
        public bool IsActiveDisplay(JVDisplayItem displayItem)
        {
            return _activeDisplay == displayItem;
        }

        /// <summary>
        /// Returns the first child whose Name matches exactly (case-sensitive). It returns null
        /// when nothing matches or when the matching child is not a JVDisplayItem.
        /// </summary>
        public JVDisplayItem FindDisplayByName(String displayName)
        {
            foreach (JVWorkspaceItemBase item in Items)
            {
                if (item.Name == displayName)
                {
                    return item as JVDisplayItem;
                }
            }
            return null;
        }

        public void AddDisplayDirectly(JVDisplayTemplate displayTemplate, String newDisplayName, out JVDisplayItem newDisplay)
        {
            //prepare data for the hardware node
            String displayServiceID_RelativePath = displayTemplate.ServiceID_RelativePath;

            //get/create the list node
            XmlNode hardwareListNode = ParentXmlNode.SelectSingleNode("HardwareList");
            if (hardwareListNode == null)
            {
                hardwareListNode = ParentXmlNode.OwnerDocument.CreateElement("HardwareList");
                ParentXmlNode.AppendChild(hardwareListNode);
            }

            //create the new node in the list node
            var newDisplay_XmlNode = ParentXmlNode.OwnerDocument.CreateElement("Hardware");
            // The Properties child stays empty; JVHardwareItem.LoadItems treats a Hardware element
            // with no Properties/Property children as a display, so the node reloads as a display.
            hardwareListNode.AppendChild(newDisplay_XmlNode);

            //set name and service-ID
            XmlUtils.WriteAttribute(newDisplay_XmlNode, "Name", newDisplayName);
            XmlUtils.WriteAttribute(newDisplay_XmlNode, "ServiceID", displayServiceID_RelativePath);

            //create the properties-node
            var propertiesNode = ParentXmlNode.OwnerDocument.CreateElement("Properties");
            newDisplay_XmlNode.AppendChild(propertiesNode);

            //create new workspace item for the new display
            newDisplay = new JVDisplayItem(this, "", newDisplay_XmlNode);
            newDisplay.InitNew(displayTemplate, newDisplayName);

            Items.Add(newDisplay);

            // The model is notified only after the item is in Items, so the new display is already
            // part of the tree.
            Model.Instance.OnItemLoaded(newDisplay);

            //when we edit a single display we make this display the only active one
            ActiveDisplay = newDisplay;
        }
        #endregion
    }
}
