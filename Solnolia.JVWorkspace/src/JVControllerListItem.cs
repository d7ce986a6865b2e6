/*
 * Holds the controller items of a project and keeps them in step with the "HardwareList" element
 * under ParentXmlNode. AddController creates a Hardware element and its JVControllerItem together,
 * saves the new item at once and undoes both on failure. DeleteController checks that the item and
 * its element belong to this list before removing both.
 */
namespace Solnolia.JVWorkspace
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Solnolia.Common.Components.ComponentModel;
    using System.Xml;
    using System.Diagnostics;
    using Solnolia.Common.JetViewSystem.Hardware;
    using Solnolia.Common.DataTypes.JetViewSystem;
    using Solnolia.JVWorkspaceModel.Properties;

    [System.Runtime.InteropServices.ComVisible(false)]
    public class JVControllerListItem : JVWorkspaceItemBase
    {
        public JVControllerListItem(JVWorkspaceItemBase parent, String sFilePath, XmlElement ParentXmlNode)
            : base(parent, sFilePath, ParentXmlNode)
        {
            // The list's name is a fixed resource text, not taken from a file path.
            Name = Resources.ControllerListItemTypeName; 
        }

        /// <summary>
        /// Returns the first item whose controller name matches ignoring case, e.g. "PLC1" finds
        /// "plc1"; null if none matches. Every entry in Items is treated as a JVControllerItem.
        /// </summary>
        public JVControllerItem GetByName(String sName)
        {
            foreach (JVControllerItem item in Items)
            {
                if (item.ControllerData.ControllerName.Equals(sName, StringComparison.OrdinalIgnoreCase))
                {
                    return item;
                }
            }
            return null;
        }

        public JVControllerItem AddController(String controllerName, JVCommServiceTemplate commServiceTemplate)
        {
            // The HardwareList element is created on first use, so a list without controllers gets
            // one here.
            XmlNode hardwareListsRoot = ParentXmlNode.SelectSingleNode("HardwareList");

            if (hardwareListsRoot == null)
            {
                hardwareListsRoot = ParentXmlNode.OwnerDocument.CreateElement("HardwareList");
                ParentXmlNode.AppendChild(hardwareListsRoot);
            }

            XmlNode hardwareElem = ParentXmlNode.OwnerDocument.CreateElement("Hardware");
            hardwareListsRoot.AppendChild(hardwareElem);
            // The item gets an empty file path; its name is set by InitNew.
            JVControllerItem controllerItem = new JVControllerItem(this, "", hardwareElem as XmlElement);
            controllerItem.InitNew(commServiceTemplate, controllerName);
            // Added to Items before saving so the catch block can undo both the list entry and the
            // XML element.
            Items.Add(controllerItem);            
            try
            {
                controllerItem.DoSave(hardwareElem);
                // Listeners hear of the new item only after it has been saved.
                Model.Instance.OnItemLoaded(controllerItem); // raise event new item was loaded!
            }
            catch (Exception e)
            {
                Items.Remove(controllerItem);
                hardwareListsRoot.RemoveChild(hardwareElem);
                Model.Instance.traceSource.TraceEvent(TraceEventType.Error, 0, String.Format("Cannot add controller '{0}'", controllerName));
                throw new Exception("Error adding new controller", e);
            }
            return controllerItem;
        }

        public void DeleteController(JVControllerItem controllerItem)
        {
            // A null argument is ignored. Every check below throws before anything is changed, so
            // the XML element and the list entry are removed together or not at all.
            if (controllerItem is null)
            {
                return;
            }
            if (!Items.Contains(controllerItem))
            {
                throw new ApplicationException(String.Format("Controller '{0}' is not in list of controllers.", controllerItem.Name));
            }

            XmlNode controllerNode = controllerItem.ParentXmlNode;
            if (controllerNode is null)
            {
                throw new ApplicationException(String.Format("Controller '{0}' has no root-node.", controllerItem.Name));
            }
            XmlNode HardwareListNode = ParentXmlNode.SelectSingleNode("HardwareList");
            if (HardwareListNode is null)
            {
                throw new ApplicationException("Invalid XML-Document in HardwareList.");
            }
            // The controller's element must be a direct child of this list's HardwareList element.
            if (controllerNode.ParentNode != HardwareListNode)
            {
                throw new ApplicationException(String.Format("Invalid XML-Document in HardwareList Controller '{0}' is not element of Hardware-List.", controllerItem.Name));
            }
            HardwareListNode.RemoveChild(controllerNode);
            Items.Remove(controllerItem);
        }
    }
}
