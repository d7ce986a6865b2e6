/*
 * Lists the objects found under Objects/Object in the given XML document by their EnumText,
 * ordered by numeric ID, and maps the user's choice back to that ID. The caller sets XmlDoc and
 * Selection before showing the form; Load fills the list and preselects the entry whose ID equals
 * Selection, and OK stores the chosen ID, or -1, back in Selection.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.Diagnostics;

namespace Solnolia.JVDotNetApplications.Dialogs.CreateSTXCommand
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public partial class DlgSelectObject : Form
    {
        private XmlDocument m_xmlDoc;
        private int m_nSelection;
        public DlgSelectObject()
        {
            InitializeComponent();
        }

        public XmlDocument XmlDoc
        {
            get { return m_xmlDoc; }
            set { m_xmlDoc = value; }
        }
        public int Selection
        {
            get { return m_nSelection; }
            set { m_nSelection = value; }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Starts at -1, so OK with nothing selected reports no object.
            Selection = -1;
            if (listBoxObjects.SelectedItem != null)
            {
                string sSelection = listBoxObjects.SelectedItem.ToString();
                // Find EnumText 
                string sEnumText;
                // Searches by text in ascending ID order, so when two objects share an EnumText
                // the lower ID is returned.
                foreach (int key in m_dictObjects.Keys)
                {
                    sEnumText = m_dictObjects[key];
                    if (sEnumText == sSelection)
                    {
                        Selection = key;
                        break;
                    }
                }
            }
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void DlgSelectObject_Load(object sender, EventArgs e)
        {
            if (XmlDoc == null)
            {
                return;
            }
            // Rebuilt on every load, so entries from an earlier document don't linger.
            m_dictObjects = new SortedDictionary<int, string>();
            listBoxObjects.Items.Clear();
            
            XmlNodeList xmlNodeList = XmlDoc.DocumentElement.SelectNodes("Objects/Object");
            if(xmlNodeList == null)
            {
                return;
            }
            XmlElement objElement;
            int key ;
            string value;
            //
            //  Fill m_dictObjects 
            //
            foreach (XmlNode node in xmlNodeList)
            {
                try
                {
                    objElement = (XmlElement)node;
                    key = Convert.ToInt32(objElement.Attributes["ID"].InnerText);
                    value = objElement.Attributes["EnumText"].InnerText;
                    // An element lacking ID or EnumText, or with a non-integer ID, is skipped by
                    // the catch; a repeated ID keeps the text of the last element.
                    m_dictObjects[key] = value;
                }
                catch (System.Exception ex)
                {
                    Trace.WriteLine(ex.ToString());
                }
            }
            // 
            // Fill ListBox 
            // 
            int iSelect = -1;
            foreach (KeyValuePair<int, string> pair in m_dictObjects)
            {
                // Objects with an empty EnumText are left out of the list and can't be chosen.
                if (!string.IsNullOrEmpty(pair.Value))
                {
                    listBoxObjects.Items.Add(pair.Value);
                    if (pair.Key == Selection)
                    {
                        iSelect = listBoxObjects.Items.Count -1;
                    }
                }
            }
            if (iSelect > -1)
            {
                listBoxObjects.SelectedIndex = iSelect;
            }
        }
    }
}
