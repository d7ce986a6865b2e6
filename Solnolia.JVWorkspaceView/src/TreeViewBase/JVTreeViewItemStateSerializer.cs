/*
 * Saves and restores the expanded and bookmarked state of tree nodes and the column widths in a
 * layout file beside each project file, with the same name and a .jtl extension. Both public
 * methods treat the first child of the tree root as the workspace and its children as projects,
 * and they store each project's subtree under an element named by the caller. The helpers walk
 * tree nodes and XML elements in step: saving writes one item element per child in child order,
 * and restoring reads them back by that same position.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Xml;
using Solnolia.Common.Components.Conversion;
using Solnolia.Common.Components.Xml;
using Solnolia.Controls.TreeListView.Tree.NodeControls;
using Solnolia.JVWorkspace;
using Solnolia.Controls.TreeListView.Tree;

namespace Solnolia.JVWorkspaceView.TreeViewBase
{
    public class JVTreeViewItemStateSerializer
    {
        /// <summary>
        /// Does nothing when the tree has no root children or when the first child is not tagged
        /// with a workspace item; project nodes whose tag is not a project item are skipped.
        /// </summary>
        public static void SaveState(TreeViewAdv tree, String nodeNameForSaving)
        {
            if (tree == null ||
                tree.Root == null ||
                tree.Root.Children.Count < 1)
            {
                /* no contents to save */
                return;
            }

            var WorkspaceNode = tree.Root.Children[0];
            var Workspace = WorkspaceNode.Tag as JVWorkspaceItem;
            if (Workspace == null)
            {
                /* no workspace to save */
                return;
            }

            // get all projects in Workspace
            var projectNodes = WorkspaceNode.Children;
            // go through all projects
            foreach (var projectNode in projectNodes)
            {
                // cast project
                var project = projectNode.Tag as JVProjectItem;
                if (project == null)
                {
                    continue;
                }

                // construct path to .jtl file
                var layoutFileName = Path.GetDirectoryName(project.ItemPath) + "/" +
                                     Path.GetFileNameWithoutExtension(project.ItemPath) + ".jtl";

                // load xml file
                var xmlLayout = new XmlDocument();
                // A null resolver keeps the load from fetching external DTDs or entities.
                xmlLayout.XmlResolver = null;
                // An existing file is loaded first, so sections other than the named one are kept
                // when the file is written back; a load error is only traced and leaves the
                // document empty.
                if (File.Exists(layoutFileName))
                {
                    try
                    {
                        xmlLayout.Load(layoutFileName);
                    }
                    catch (Exception ex)
                    {
                        Trace.TraceWarning(
                            String.Format("Error loading layoutfile {0} \n{1}", layoutFileName, ex.Message));
                    }
                }

                // check for empty document
                if (xmlLayout.DocumentElement == null)
                {
                    // create empty document
                    xmlLayout.LoadXml("<?xml version=\"1.0\"?><TreeLayout><Workspace></Workspace><Hardware></Hardware></TreeLayout>");
                }

                // still no document element => stop working
                if (xmlLayout.DocumentElement == null)
                {
                    // Returns from the whole method, so no later project is saved either.
                    return;
                }

                var xmlWorkspaceNode =
                    xmlLayout.DocumentElement.SelectSingleNode(nodeNameForSaving) as XmlElement;
                // The named section is reused if present, cleared of its children and attributes,
                // or else created; either way it holds only what is written below.
                if (xmlWorkspaceNode == null)
                {
                    xmlWorkspaceNode = xmlLayout.CreateElement(nodeNameForSaving);
                    xmlLayout.DocumentElement.AppendChild(xmlWorkspaceNode);
                }
                else
                {
                    xmlWorkspaceNode.RemoveAll();
                }

                // Columns is appended before the item elements from SaveStateHelper, so it is the
                // section's first child, and RestoreStateHelper skips it there.
                var xmlColumns = xmlLayout.CreateElement("Columns");
                xmlWorkspaceNode.AppendChild(xmlColumns);
                // Each column is stored by header text and width; restoring matches columns by
                // header.
                foreach (var column in tree.Columns)
                {
                    var xmlCol = xmlLayout.CreateElement("Column");
                    xmlCol.SetAttribute("Header", column.Header);
                    xmlCol.SetAttribute("Width", column.Width.ToString());
                    xmlColumns.AppendChild(xmlCol);
                }

                // save state of nodes
                SaveStateHelper(tree, projectNode, xmlWorkspaceNode);

                // save state to xml
                try
                {
                    // A write failure is traced and does not stop the remaining projects.
                    XmlUtils.SaveFormatted(xmlLayout, layoutFileName);
                }
                catch (Exception ex)
                {
                    Trace.TraceWarning(String.Format("Error saving layoutfile {0} \n{1}", layoutFileName, ex.Message));
                }
            }
        }

        /// <summary>
        /// Test if node is expanded and saves it to xml
        /// </summary>
        /// <param name="tree"></param>
        /// <param name="treeNode"></param>
        /// <param name="xmlNode"></param>
        protected static void SaveStateHelper(TreeViewAdv tree, TreeNodeAdv treeNode, XmlElement xmlNode)
        {
            // The element passed in receives the node's own state; each child node adds one nested
            // item element in child order, recursively, so the XML mirrors the part of the subtree
            // that has been read.
            if (treeNode == null ||
                xmlNode == null)
            {
                return;
            }

            xmlNode.SetAttribute("Expanded", (treeNode.IsExpanded ? "true" : "false"));

            // Set bookmark state
            var value = tree.NodeBookmark.GetValue(treeNode);
            // The bookmark control may hold no value for a node, and that is saved as false.
            bool bCheck = (value != null) ? (bool)value : false;
            xmlNode.SetAttribute("Bookmarked", (bCheck ? "true" : "false"));

            XmlElement xmlNew;
            foreach (var childTreeNode in treeNode.Children)
            {
                xmlNew = xmlNode.OwnerDocument.CreateElement("item");
                xmlNode.AppendChild(xmlNew);
                SaveStateHelper(tree, childTreeNode, xmlNew);
            }
        }

        /// <summary>
        /// Expands the workspace node and every project node whether or not a layout exists, then
        /// applies each project's saved section. A project with no layout file, an unreadable file,
        /// or no section named nodeNameForRestoring keeps only that expansion.
        /// </summary>
        public static void RestoreState(TreeViewAdv tree, String nodeNameForRestoring)
        {
            if (tree == null ||
                tree.Root == null ||
                tree.Root.Children.Count < 1)
            {
                /* no contents to restore */
                return;
            }

            var workspaceNode = tree.Root.Children[0];
            var workspace = workspaceNode.Tag as JVWorkspaceItem;
            if (workspace == null)
            {
                /* no workspace to restore */
                return;
            }
            
            // expand the workspace node
            workspaceNode.IsExpanded = true;

            // get all projects in Workspace
            var projectNodes = workspaceNode.Children;
            // go through all projects
            foreach (var projectNode in projectNodes)
            {
                // cast project
                var project = projectNode.Tag as JVProjectItem;
                if (project == null)
                {
                    continue;
                }

                // expand project
                projectNode.IsExpanded = true;
                // construct path to .jtl file
                var layoutFileName = Path.GetDirectoryName(project.ItemPath) + "/" +
                                     Path.GetFileNameWithoutExtension(project.ItemPath) + ".jtl";

                if (File.Exists(layoutFileName) == false)
                {
                    continue;
                }

                // load xml file
                var xmlLayout = new XmlDocument();
                xmlLayout.XmlResolver = null;
                try
                {
                    xmlLayout.Load(layoutFileName);
                }
                catch (Exception ex)
                {
                    Trace.TraceWarning(String.Format("Error loading layoutfile {0} \n{1}", layoutFileName, ex.Message));
                    continue;
                }


                if (xmlLayout.DocumentElement == null)
                {
                    continue;
                }

                var xmlWorkspaceNode =
                    xmlLayout.DocumentElement.SelectSingleNode(nodeNameForRestoring) as XmlElement;
                if (xmlWorkspaceNode == null)
                {
                    continue;
                }

                // The project node is paired with the section element itself, so the section's
                // Expanded and Bookmarked attributes apply to the project node.
                RestoreStateHelper(tree, projectNode, xmlWorkspaceNode);

                // restore columns
                var xmlColumnNodes = xmlWorkspaceNode.SelectNodes("Columns/Column");
                if (xmlColumnNodes != null)
                {
                    foreach (XmlNode xmlColumnNode in xmlColumnNodes)
                    {
                        // A saved header with no matching column is ignored, and if several
                        // columns share a header, each of them gets the width.
                        var attributeHeader = XmlUtils.GetXmlNodeAttribute(xmlColumnNode, "Header");
                        // find corresponding column
                        foreach (var column in tree.Columns)
                        {
                            if (column.Header != attributeHeader)
                            {
                                continue;
                            }
                            // restore value
                            var attributeWidth = XmlUtils.GetXmlNodeAttribute(xmlColumnNode, "Width");
                            // The current width is passed as the default value for the conversion
                            // of the saved text.
                            column.Width = JVConvert.toInt(attributeWidth, column.Width);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies one element's Expanded and Bookmarked attributes to a node, then pairs the
        /// node's children with the element's child nodes by position. A null node or element ends
        /// the walk for that branch.
        /// </summary>
        public static void RestoreStateHelper(TreeViewAdv tree, TreeNodeAdv treeNode, XmlNode xmlNode)
        {
            if (treeNode == null ||
                xmlNode == null)
            {
                return;
            }
            treeNode.IsExpanded = JVConvert.toBool(XmlUtils.GetXmlNodeAttribute(xmlNode, "Expanded"));

            // Restore bookmark
            bool bBookmarked = JVConvert.toBool(XmlUtils.GetXmlNodeAttribute(xmlNode, "Bookmarked"));
            tree.NodeBookmark.SetValue(treeNode, bBookmarked);

            // An element with no children leaves the node's children untouched and unread.
            if (xmlNode.ChildNodes.Count < 1)
            {
                return;
            }

            // make sure the children of the node are loaded
            if (treeNode.Children.Count == 0)
            {
                // A node with no children in the tree yet has them read here, so saved state can
                // reach nodes deeper than those already loaded.
                tree.ReadChildren(treeNode);
            }

            // counter for xml child nodes iteration
            var xmlCounter = 0;

            // iterate over all childs
            foreach (var childTreeNode in treeNode.Children)
            {
                // count of child xml nodes must be lower or equal to childnodes
                if (xmlCounter > xmlNode.ChildNodes.Count - 1)
                {
                    // Tree children beyond the number of saved child nodes keep their current
                    // state, and a reordered or inserted child takes the state saved for whatever
                    // was at its index.
                    return;
                }

                // A child node that is not an element, such as a comment, comes back as null; that
                // tree child is then skipped but still uses up its position.
                var xmlElement = xmlNode.ChildNodes[xmlCounter] as XmlElement;

                // check for column node, must to be ignored
                if ((xmlElement != null)&&(xmlElement.Name== "Columns"))
                {
                    // move to next node
                    xmlCounter++;
                    // After Columns is skipped, the element at the next index is used; past the
                    // end, XmlNodeList returns null, which the recursive call ignores.
                    xmlElement = xmlNode.ChildNodes[xmlCounter] as XmlElement;
                }

                RestoreStateHelper(tree, childTreeNode, xmlElement);
                xmlCounter++;
            }
        }
    }
}
