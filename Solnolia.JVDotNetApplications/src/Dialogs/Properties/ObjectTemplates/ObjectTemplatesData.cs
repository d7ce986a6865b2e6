/*
 * Edits the object templates stored in an XML file that sits beside the project file, with the
 * same name and a ".jot" extension. LoadData reads that file and wraps every Template element that
 * is not hidden in a TemplateData item. Each item's properties read and write attributes of its
 * own XML node. Edits therefore change the loaded document directly, and each change is reported
 * to the shared change notifier. SaveData writes the whole document back to the same path, hidden
 * templates included.
 */
namespace Solnolia.JVDotNetApplications.Dialogs.Properties.ObjectTemplates {
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Xml;
    using Solnolia.Common.Components.Xml;
    using Solnolia.Controls.PropertyPageTree;
        
    [ComVisible(false)]
    internal class ObjectTemplatesData {
        #region private members
        /// <summary>
        /// Holds only the templates that were visible at load time; LoadData appends to it and
        /// never clears it.
        /// </summary>
        private List<IObjectTemplateDataSource> m_IObjectTemplateDataSourceList;
        private XmlDocument m_XmlDocument;
        private string m_strObjectTemplatePath;
        /// <summary>
        /// Passed to each template item during LoadData, so it must be set before LoadData for
        /// items to report changes.
        /// </summary>
        private PropertyChangedNotifier m_PropertyChangedNotifier;
        #endregion

        #region public members
        public ObjectTemplatesData() {
            this.m_XmlDocument = new XmlDocument();
            this.m_IObjectTemplateDataSourceList = new List<IObjectTemplateDataSource>();
        }

        public void LoadData(string strProjectPath) {
            // Example: a project path "Plant.prj" gives "Plant.jot" in the same folder.
            this.m_strObjectTemplatePath = Path.ChangeExtension(strProjectPath, ".jot");
            // When the file is missing the list stays empty, but the path is already stored for
            // SaveData.
            if (!System.IO.File.Exists(this.m_strObjectTemplatePath)) return;
            if (this.m_XmlDocument != null) {
                this.m_XmlDocument.Load(this.m_strObjectTemplatePath);
                // The descendant axis from the document node selects Template elements at any
                // depth, not only children of the root.
                XmlNodeList xnlTemplateNodes = this.m_XmlDocument.SelectNodes("descendant::Template");
                foreach(XmlNode xnTemplate in xnlTemplateNodes) {
                    TemplateData data = new TemplateData();
                    // Each item keeps the notifier that is set at this moment; setting a new
                    // notifier later does not reach items that are already loaded.
                    data.PropertyChangedNotifier = this.PropertyChangedNotifier;
                    // The node must be assigned before the Hidden check on the next line, because
                    // Hidden reads its attribute from this node.
                    data.m_xmlNode = xnTemplate;
                    // only add visible properties 
                    if (!data.Hidden) this.m_IObjectTemplateDataSourceList.Add(data);
                }
            }
        }

        public void SaveData() {
            // The whole document is written, so hidden templates and every attribute edited
            // through the items end up in the file.
            if (this.m_XmlDocument != null) XmlUtils.SaveFormatted(this.m_XmlDocument, this.m_strObjectTemplatePath);
        }

        public List<IObjectTemplateDataSource> IObjectTemplateDataSourceList { get { return this.m_IObjectTemplateDataSourceList; } }

        public PropertyChangedNotifier PropertyChangedNotifier { get { return this.m_PropertyChangedNotifier; } set { this.m_PropertyChangedNotifier = value; } }
        #endregion

        #region private types
        /// <summary>
        /// Stored in the list through the interface, so each entry is a boxed copy, but every copy
        /// holds the same XmlNode reference, so attribute writes reach the document either way.
        /// </summary>
        private struct TemplateData : IObjectTemplateDataSource {
            public XmlNode m_xmlNode;
            private PropertyChangedNotifier m_PropertyChangedNotifier;

            public string TypeName { 
                // The TypeName attribute must exist: GetNamedItem returns null for a missing
                // attribute and the getter then throws; the setter needs it as well and does not
                // create it.
                get { return m_xmlNode.Attributes.GetNamedItem("TypeName").Value; } 
                set {
                    this.m_xmlNode.Attributes.GetNamedItem("TypeName").Value = value;
                    if (this.PropertyChangedNotifier != null) this.PropertyChangedNotifier.OnPropertyChanged("ObjectTemplates.TemplateData.TypeName");
                }
            }

            public uint StartID {
                get { return XmlUtils.ReadAttributeAsUInt(this.m_xmlNode, "StartID"); }
                set {
                    // The value is stored as decimal text, e.g. 1000 becomes "1000"; like
                    // TypeName, the attribute must already exist.
                    this.m_xmlNode.Attributes.GetNamedItem("StartID").Value = value.ToString();
                    if (this.PropertyChangedNotifier != null) this.PropertyChangedNotifier.OnPropertyChanged("ObjectTemplates.TemplateData.StartID");
                }
            }

            public uint MaxID {
                get { return XmlUtils.ReadAttributeAsUInt(this.m_xmlNode, "MaxID"); }
                set {
                    this.m_xmlNode.Attributes.GetNamedItem("MaxID").Value = value.ToString();
                    if (this.PropertyChangedNotifier != null) this.PropertyChangedNotifier.OnPropertyChanged("ObjectTemplates.TemplateData.MaxID");
                }
            }

            public string FmtStr {
                get { return m_xmlNode.Attributes.GetNamedItem("FmtStr").Value; }
                set { 
                    this.m_xmlNode.Attributes.GetNamedItem("FmtStr").Value = value;
                    if (this.PropertyChangedNotifier != null) this.PropertyChangedNotifier.OnPropertyChanged("ObjectTemplates.TemplateData.FmtStr");
                }
            }

            public bool Hidden {
                // Hidden only decides listing in LoadData; changing it later neither removes the
                // item from the list nor adds it.
                get { return XmlUtils.ReadIntegerAttributeAsBool(this.m_xmlNode, "Hidden", false); }
                set { 
                    XmlUtils.WriteBoolAsIntegerAttribute(this.m_xmlNode, "Hidden", value);
                    if (this.PropertyChangedNotifier != null) this.PropertyChangedNotifier.OnPropertyChanged("ObjectTemplates.TemplateData.Hidden");
                }
            }

            public bool ReadOnly {
                get { return XmlUtils.ReadIntegerAttributeAsBool(this.m_xmlNode, "ReadOnly", false); }
                set {
                    XmlUtils.WriteBoolAsIntegerAttribute(this.m_xmlNode, "ReadOnly", value);
                    if (this.PropertyChangedNotifier != null) this.PropertyChangedNotifier.OnPropertyChanged("ObjectTemplates.TemplateData.ReadOnly");
                }
            }

            public PropertyChangedNotifier PropertyChangedNotifier { get { return this.m_PropertyChangedNotifier; } set { this.m_PropertyChangedNotifier = value; } }
        }
        #endregion
    }
}
