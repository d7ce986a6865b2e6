/*
 * Builds a "Visualisation" workspace node whose children come from the Item elements of its XML
 * node, and writes that node back out. Construction sets ItemPath to the project path and then
 * loads the children. Each child's path is the project path joined with its Path attribute. Each
 * child is added both to Items and to a lookup keyed by its lowercased path. SaveNode appends a
 * new Item element carrying the node name and guid, plus a comm-services path when that file is
 * set.
 */
using System.Xml;
using System.Collections.Generic;
using Solnolia.Common.Components.Conversion;
using Solnolia.Common.Components.FileUtils;

namespace Solnolia.JVWorkspace
{
    public class JVVisuFolderItem : JVWorkspaceItemBase
    {
        /// <summary>
        /// Keys are lowercased paths, so lookups ignore case; a repeated path overwrites the
        /// earlier entry here, while Items still receives both children.
        /// </summary>
        protected Dictionary<string, JVFileItem> m_dictItems = new Dictionary<string, JVFileItem>();

        public JVVisuFolderItem(JVItemBase parent, XmlElement ParentXmlNode)
            : base(parent, ParentXmlNode, "", "Visualisation")
        {
            ItemPath = Project.ProjectPath;
            LoadItems();
        }       


        private void LoadItems()
        {
            if (ParentXmlNode == null || Project == null)
            {
                return;
            }

            
            XmlNodeList xmlItems = ParentXmlNode.SelectNodes("Item");
            foreach (XmlNode xmlItemNode in xmlItems)
            {
                XmlElement xmlItemElement = xmlItemNode as XmlElement;
                // The Path attribute is concatenated onto ProjectPath with no separator added, and
                // the result is canonicalized before use.
                string sItemPath = JVConvert.PathCanonicalize(Project.ProjectPath + xmlItemElement.GetAttribute("Path"));
                if (!string.IsNullOrEmpty(sItemPath))
                {
                    JVFileItem parentItem = new JVFileItem(this, sItemPath, xmlItemElement);
                    m_dictItems[sItemPath.ToLower()] = parentItem;                    
                    this.Items.Add(parentItem);
                }
            }
                   

            // LoadNode runs only after all Item children have been created.
            LoadNode(ParentXmlNode);
        }        

        protected override XmlElement SaveNode(XmlElement parentElement, JVItemBase parentItem)
        {
            if (parentElement == null || parentItem == null)
            {
                return null;
            }

            XmlElement itemElement = parentElement.OwnerDocument.CreateElement("Item");
            itemElement.SetAttribute("NodeName", "Visualisation");
            itemElement.SetAttribute("guid", this.m_guid.ToString());

            if (this.m_CommServiceFile != null)
            {
                // The path is stored relative to the project path rather than as the file's full
                // path.
                string commFilePath = JetFileUtils.RelativePathTo(Project.ProjectPath, this.m_CommServiceFile.ItemPath);
                itemElement.SetAttribute("CommServicesPath", commFilePath);
            }            

            parentElement.AppendChild(itemElement);

            return itemElement;
        }
    }
}
