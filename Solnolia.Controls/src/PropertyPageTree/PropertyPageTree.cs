/*
 * Shows a settings dialog body: a TreeView on the left lists pages, the panel on the right shows
 * the control of the selected page, and a divider sits below the panel. Adding pages walks each
 * page's SubPages depth-first, creating one node per page whose Name is PropertyPageName and whose
 * Tag holds the page. LoadData is called on each page as its node is created, so a parent loads
 * before its children. Selecting a node swaps the panel content, and SavePropertyPages walks the
 * nodes in the same parent-first order calling SaveData.
 */
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Solnolia.Controls.PropertyPageTree
{
    /// <summary>
    /// Das PropertyPageTree-Control besteht im Wesentlichen aus einen Panel und einen Tree.
    /// Auf der linken Seite hat man den Tree (Baum) auf der rechten den PropertyPage, den man dort integrieren kann.
    /// Unter dem PropertyPage befindet sich ein „LineSeparator“.
    /// </summary>
    public class PropertyPageTree : UserControl
    {
        /// <summary>
        /// Container für das PropertyPageTree.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Panel m_PanelPropteryPage;
        private System.Windows.Forms.TreeView m_TreePropertyPages;
        private LineSeparator.LineSeparator m_LineSeparator;

        /// <summary>
        /// Konstruktor für das PropertyPageTree.
        /// </summary>
        public PropertyPageTree()
        {
            InitializeComponent();
        }

        #region Oeffentliche Methoden
        /// <summary>
        /// Mit den Methoden SelectPropertyPage kann programmatisch eine bestimmte PropertyPage ausgewählt werden.
        /// </summary>
        public void SelectPropertyPage(PropertyPageBase propertyPage)
        {
            // Searches only the top-level nodes by their Name, so a sub-page cannot be selected
            // this way. The first match wins, no match leaves the selection as it is, and a
            // successful set raises AfterSelect, which swaps the panel.
            TreeNode[] foundNodes = this.m_TreePropertyPages.Nodes.Find(propertyPage.PropertyPageName, false);
            if (foundNodes.Length > 0)
                this.m_TreePropertyPages.SelectedNode = foundNodes[0];
        }

        /// <summary>
        /// Mit den Methoden AddFirstLevelPropertyPages können PropertyObjectPage-Objekte als Liste im PropertyPageTree platziert werden. 
        /// </summary>
        public void AddFirstLevelPropertyPages(List<PropertyPageBase> propertyPageList)
        {
            // A null parent puts the pages at the root of the tree.
            AddPropertyPages(propertyPageList, null);
        }

        /// <summary>
        /// Mit den Methoden AddFirstLevelPropertyPage können einzelne PropertyObjectPage-Objekte als PropertyPage im PropertyPageTree platziert werden. 
        /// </summary>
        public void AddFirstLevelPropertyPage(PropertyPageBase propertyPage)
        {
            AddPropertyPage(propertyPage, null);
        }

        public void SavePropertyPages(TreeNode parentTreeNode = null)
        {
            // Prüfen ob Baum-Node angegeben wurde
            TreeNodeCollection nodes;
            // Null starts at the roots; each call then recurses into one node's children.
            if (parentTreeNode == null)
                nodes = this.m_TreePropertyPages.Nodes;
            else
                nodes = parentTreeNode.Nodes;

            // Alle Kind-Nodes rekursiv speichern
            foreach (TreeNode node in nodes)
            {
                // Every node is created by AddPropertyPage2Tree, so the Tag always holds the page.
                PropertyPageBase propertyPage = (PropertyPageBase)node.Tag;
                propertyPage.SaveData();
                // Each page is saved before its own sub-pages, so for a root A with child B and a
                // second root C the order is A, B, C.
                this.SavePropertyPages(node);
            }
        }
        #endregion

        

        #region Private Methoden

        private void AddPropertyPages(List<PropertyPageBase> propertyPageList, TreeNode parentTreeNode)
        {
            foreach (PropertyPageBase propertyPage in propertyPageList)
                AddPropertyPage(propertyPage, parentTreeNode);
        }

        private void AddPropertyPage(PropertyPageBase propertyPage, TreeNode parentTreeNode)
        {
            // The node is created and the page loaded before its sub-pages are added beneath it.
            TreeNode treeNode = this.AddPropertyPage2Tree(propertyPage, parentTreeNode);
            List<PropertyPageBase> subPages = propertyPage.SubPages;
            if (subPages != null)
                AddPropertyPages(subPages, treeNode);            
        }

        private TreeNode AddPropertyPage2Tree(PropertyPageBase propertyPage, TreeNode parentTreeNode)
        {
            // Prüfen ob Baum-Node angegeben wurde
            TreeNodeCollection nodes;
            if (parentTreeNode == null)
                nodes = this.m_TreePropertyPages.Nodes;
            else
                nodes = parentTreeNode.Nodes;

            // TreeNode erzeugen
            TreeNode newTreeNode = new TreeNode(propertyPage.PropertyPageName);

            // Name des TreeNodes wird auf den Namen der PropertyPage festgelegt
            newTreeNode.Name = propertyPage.PropertyPageName;
            // TreeNode mit zugeordneter PropertyPage verknüpfen
            newTreeNode.Tag = propertyPage;
            // TreeNode in den Baum aufnehmen
            nodes.Add(newTreeNode);

            // PropertyData einmalig laden
            propertyPage.LoadData();

            return newTreeNode;
        }



        #endregion

        #region Events


        /// <summary>
        /// Ein anderes PropertyPage im Baum, Rechts wird der ganze Controll-Content ausgetauscht
        /// </summary>
        private void TreePropertyPages_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Clear removes the previous page control from the panel without disposing it, so the
            // page keeps its control and its state and can be shown again.
            this.m_PanelPropteryPage.Controls.Clear();

            PropertyPageBase propertyPage = (PropertyPageBase)this.m_TreePropertyPages.SelectedNode.Tag;


            // Requires PropertyPageControl to be set on every page in the tree, since the control
            // is docked and refreshed right after being added.
            this.m_PanelPropteryPage.Controls.Add(propertyPage.PropertyPageControl);
            propertyPage.PropertyPageControl.Dock = DockStyle.Fill;
            propertyPage.PropertyPageControl.Refresh();

        }
        #endregion

        #region Dispose-Methode

        /// <summary>
        /// Gibt die Ressourcen des PropertyPageTree-Controls frei.
        /// </summary>
        /// <param name="disposing">true, wenn verwaltete Ressourcen freigegeben werden sollen.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the control currently in the panel is a child at this point and is disposed
            // along with the panel; page controls swapped out earlier stay with their pages.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Initialisiert die Kontrollelemente des PropertyPageTree.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_PanelPropteryPage = new System.Windows.Forms.Panel();
            this.m_TreePropertyPages = new System.Windows.Forms.TreeView();
            this.m_LineSeparator = new LineSeparator.LineSeparator();
            this.SuspendLayout();
            // 
            // m_PanelPropteryPage
            // 
            this.m_PanelPropteryPage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_PanelPropteryPage.Location = new System.Drawing.Point(158, 0);
            this.m_PanelPropteryPage.Name = "m_PanelPropteryPage";
            this.m_PanelPropteryPage.Size = new System.Drawing.Size(372, 234);
            this.m_PanelPropteryPage.TabIndex = 2;
            // 
            // m_TreePropertyPages
            // 
            this.m_TreePropertyPages.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.m_TreePropertyPages.HideSelection = false;
            this.m_TreePropertyPages.Location = new System.Drawing.Point(0, 0);
            this.m_TreePropertyPages.Name = "m_TreePropertyPages";
            this.m_TreePropertyPages.ShowNodeToolTips = true;
            this.m_TreePropertyPages.Size = new System.Drawing.Size(152, 242);
            this.m_TreePropertyPages.TabIndex = 0;
            this.m_TreePropertyPages.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.TreePropertyPages_AfterSelect);
            // 
            // m_LineSeparator
            // 
            this.m_LineSeparator.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_LineSeparator.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_LineSeparator.Location = new System.Drawing.Point(158, 240);
            this.m_LineSeparator.MaximumSize = new System.Drawing.Size(2000, 2);
            this.m_LineSeparator.MinimumSize = new System.Drawing.Size(0, 2);
            this.m_LineSeparator.Name = "m_LineSeparator";
            this.m_LineSeparator.Size = new System.Drawing.Size(372, 2);
            this.m_LineSeparator.TabIndex = 1;
            // 
            // PropertyPageTree
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_LineSeparator);
            this.Controls.Add(this.m_PanelPropteryPage);
            this.Controls.Add(this.m_TreePropertyPages);
            this.MinimumSize = new System.Drawing.Size(530, 242);
            this.Name = "PropertyPageTree";
            this.Size = new System.Drawing.Size(530, 242);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
