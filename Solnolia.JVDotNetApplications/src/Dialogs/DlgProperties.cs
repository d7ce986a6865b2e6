/*
 * Shows a list of named columns with checkboxes and returns the edited settings as XML. OnLoad
 * takes an XML string from the callback sink, sets the dialog caption from the root element, and
 * turns each child of the root into a row whose box is checked when its width is above zero. OK
 * writes the boxes back into the widths and returns the root's XML through SetDlgParam, while
 * Cancel returns an empty string instead. The XmlDocument loaded in OnLoad is kept so that OK
 * edits the same nodes.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Solnolia.JVDotNetApplications.Dialogs.Base;

namespace Solnolia.JVDotNetApplications.Dialogs
{
    [ComVisible(false)]
    public partial class DlgProperties : DlgUserControlBase
    {
        private string _Caption = "Properties";
        /// <summary>
        /// Loaded in OnLoad and edited in place by btnOk_Click.
        /// </summary>
        private XmlDocument _Doc;

        public DlgProperties()
        {
            InitializeComponent();
        }

        #region IDlg Members

        public override string Text
        {
            get
            {
                return _Caption;
            }
        }

        public override IButtonControl OKButton
        {
            get { return btnOk; }
        }
        public override IButtonControl CancelButton
        {
            get { return btnCancel; }
        }
        #endregion

        protected override void OnLoad(EventArgs e)
        {
            if (m_CallbackSink == null)
            {
                throw new ApplicationException("DlgProperties: Cannot open dialog without a CallbackSink");
            }

            string sXML = m_CallbackSink.GetDlgParam();
            if (string.IsNullOrEmpty(sXML))
            {
                return;
            }

            //Fill XmlDocument Object 
            _Doc = new XmlDocument();
            // With no resolver, LoadXml does not fetch external resources such as a referenced
            // DTD.
            _Doc.XmlResolver = null;
            _Doc.LoadXml(sXML);

            //Fill Grid
            //name, width
            string sValue = string.Empty;
            string sName = string.Empty;
            XmlAttribute attr = null;

            if (_Doc.DocumentElement == null) { return; }
            // GetAttribute gives an empty string when the root has no caption attribute, and that
            // value replaces the default "Properties".
            _Caption = _Doc.DocumentElement.GetAttribute("caption");

            foreach (XmlNode node in _Doc.DocumentElement.ChildNodes)
            {
                try
                {

                    attr = node.Attributes["name"];
                    sName = (attr != null) ? attr.Value : string.Empty;
                    if (string.IsNullOrEmpty(sName)) { continue; }
                    attr = node.Attributes["width"];
                    sValue = (attr != null) ? attr.Value : string.Empty;

                    int rowIndex =
                        dataGridViewProperties.Rows.Add();
                    DataGridViewRow row =
                        dataGridViewProperties.Rows[rowIndex];
                    row.Cells["colName"].Value = sName;
                    int nTemp = Convert.ToInt32(sValue);
                    // A width of zero or below counts as hidden: "-1" shows unchecked, "120"
                    // checked.
                    if (nTemp <= 0)
                    {
                        row.Cells["colValue"].Value = false;
                    }
                    else
                    {
                        row.Cells["colValue"].Value = true;
                    }
                }
                catch (Exception exc)
                {
                    Trace.WriteLine(exc.ToString());
                } 
            }
            // The handlers are attached only after the rows are filled, so filling the grid
            // triggers no value-change handling.
            base.OnLoad(e);
            dataGridViewProperties.CurrentCellDirtyStateChanged += new EventHandler(dataGridViewProperties_CurrentCellDirtyStateChanged);
            dataGridViewProperties.CellValueChanged +=new DataGridViewCellEventHandler(dataGridViewProperties_CellValueChanged);
        }

        void dataGridViewProperties_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (dataGridViewProperties.Columns[e.ColumnIndex].Name.Equals("colValue"))
            {
                DataGridViewCheckBoxCell checkboxCell = 
                        (DataGridViewCheckBoxCell)dataGridViewProperties.Rows[e.RowIndex].Cells["colValue"];
                // Repaints the grid so the changed checkbox shows at once.
                dataGridViewProperties.Invalidate();                
            }
        }

        void dataGridViewProperties_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // A checkbox cell reports its new value only after the edit is committed; committing
            // as soon as the cell becomes dirty makes a single click raise CellValueChanged
            // straight away.
            if(dataGridViewProperties.IsCurrentCellDirty)
            {
                dataGridViewProperties.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }            
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            //Read grid
            string sName = null;
            bool bValue = false;
            foreach (DataGridViewRow row in dataGridViewProperties.Rows)
            {
                try
                {
                    sName = row.Cells["colName"].Value.ToString();
                    bValue = row.Cells["colValue"].Value is bool && (bool)row.Cells["colValue"].Value;
                    foreach (XmlNode node in _Doc.DocumentElement.ChildNodes)
                    {

                        // Names match ignoring case, and only the first matching node is changed.
                        XmlAttribute nameAttr = (node.Attributes != null) ? node.Attributes["name"] : null;
                        if (nameAttr == null) { continue; }
                        if (sName.Equals(nameAttr.Value, StringComparison.OrdinalIgnoreCase))
                        {
                            // A checked row keeps an existing positive width and gives a hidden
                            // column width 50; an unchecked row always gets -1. Example: "120"
                            // unchecked becomes "-1", "0" checked becomes "50", and "80" checked
                            // stays "80".
                            if (bValue)
                            {
                                if (Convert.ToInt32(node.Attributes["width"].Value) > 0) { break; }
                                node.Attributes["width"].Value = "50"; //It ll specify min size.
                                break;
                            }
                            node.Attributes["width"].Value = "-1";
                            break;
                        }
                    }
                }
                catch (Exception exc)
                {
                    Trace.WriteLine(exc.ToString());
                } 
            }

            // Returns the whole root element, unchanged nodes included, so the caller receives the
            // full updated settings.
            if (m_CallbackSink != null)
            {
                m_CallbackSink.SetDlgParam(_Doc == null ? string.Empty : _Doc.DocumentElement.OuterXml);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (m_CallbackSink != null)
            {
                m_CallbackSink.SetDlgParam(string.Empty);
            }
        }
    }
}
