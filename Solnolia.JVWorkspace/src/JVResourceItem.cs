/*
 * Reads the language entries of a resource XML file into an in-memory list, or resets that list to
 * one placeholder language. The constructor starts with an empty list. Load rereads the file at
 * ItemPath on every call, creating XmlDoc only if it is missing, while SetStandardLanguages
 * replaces the list with a single entry whose locale id is 0.
 */
using System.Xml;
using System.Collections.Generic;
using Solnolia.Common.Components.Xml;
using Solnolia.Common.DataTypes.JetViewSystem;

namespace Solnolia.JVWorkspace {
    public class JVResourceItem : JVFileItem {

        #region Models

        #region Public Properties

        public List<JVResourceLanguage> Languages { get; private set; }

        #endregion

        #region Constructor

        public JVResourceItem(JVWorkspaceItemBase parent, string sFilePath) : this(parent, sFilePath, null) { }
        public JVResourceItem(JVWorkspaceItemBase parent, string sFilePath, XmlElement xmlParent)
            : base(parent, sFilePath, xmlParent) 
        {
            Languages = new List<JVResourceLanguage>();
        }

        #endregion

        #region Methods

        #region Load

        public void Load()
        {
            // Clearing first makes a repeated Load replace the entries instead of appending to
            // them; if XmlDoc.Load throws, the list is left empty.
            Languages.Clear();
            if (XmlDoc == null)
            {
                XmlDoc = new XmlDocument();
            }

            XmlDoc.Load(ItemPath);
            // The leading // matches Language elements under a Languages element at any depth, not
            // only under the document root.
            XmlNodeList xmlLanguages = XmlDoc.SelectNodes("//Languages/Language");
            foreach (XmlNode xmlLanguageNode in xmlLanguages)
            {
                string name = XmlUtils.ReadAttribute(xmlLanguageNode, "Name");
                int localID = XmlUtils.ReadAttributeAsInt(xmlLanguageNode, "LocaleId");                
                Languages.Add(new JVResourceLanguage(name, localID));
            }
        }

        #endregion

        #region Set Standard Languages

        public void SetStandardLanguages()
        {
            Languages.Clear();
            Languages.Add(new JVResourceLanguage("New Language", 0));
        }

        #endregion

        #endregion

        #endregion

    }
}
