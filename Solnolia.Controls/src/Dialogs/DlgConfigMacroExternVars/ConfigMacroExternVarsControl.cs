/*
 * Loads macro external variables from an XML string, sorts them by name and gives them to an
 * ExternVarsModel shown in a two-column tree whose value column is editable. GetExtVars writes the
 * model's list back in the same vars/var shape, with no var before a successful SetExtVars. Columns
 * split the tree's width evenly on resize.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Security;
using System.Windows.Forms;
using System.Xml;

namespace Solnolia.Controls.Dialogs.DlgConfigMacroExternVars
{
	public partial class ConfigMacroExternVarsControl : UserControl
	{
        protected ExternVarsModel _model = null;

		public ConfigMacroExternVarsControl()
		{
            InitializeComponent();
            _model = new ExternVarsModel(treeViewVars);
		}

        public void SetExtVars(string sExtVarsXmlDoc)
        {
            XmlDocument xExtVarsXmlDoc = new XmlDocument();
            try
            {
                // Invalid XML is only traced; the variables shown earlier stay in place.
                xExtVarsXmlDoc.LoadXml(sExtVarsXmlDoc);
            }catch(Exception ex)
            {
                Trace.WriteLine(ex.ToString());
                return;
            }

            if (xExtVarsXmlDoc.DocumentElement == null)
                return;

            //Read vars
            List<ExternVar> variables = new List<Dialogs.DlgConfigMacroExternVars.ExternVar>();
            // The path is relative to the root element; each var's name attribute becomes Name and
            // its inner text, CDATA included, becomes Value.
            XmlNodeList vars = xExtVarsXmlDoc.DocumentElement.SelectNodes("vars/var");
            foreach (XmlNode var in vars)
            {
                string name = (var as XmlElement).GetAttribute("name");
                string defaultValue = var.InnerText;
                variables.Add(new ExternVar(name, defaultValue));
            }

            // Culture-sensitive name order, which GetExtVars later keeps when writing.
            variables.Sort(ExternVarComparer); 

            _model.SetVars(variables);
            // The model is attached only after its list is set, so the tree reads the new sorted
            // list.
            treeViewVars.Model = _model;
        }

        public string GetExtVars()
        {
            string xml = "";
            xml += "<?xml version=\"1.0\"?>";
            xml += "    <Macro-ExtVars>    ";
            xml += "    <vars>             ";
            foreach (ExternVar var in _model.Variables ?? new List<ExternVar>())
            {
                xml += "<var name='" + SecurityElement.Escape(var.Name) + "'><![CDATA[" + (var.Value ?? "").Replace("]]>", "]]]]><![CDATA[>") + "]]></var>";
            }
            xml += "    </vars>";
            xml += "</Macro-ExtVars>";
            return xml;
        }

        private int ExternVarComparer(ExternVar v1,ExternVar v2)
        {
            return String.Compare(v1.Name, v2.Name);
        }

        private void treeViewVars_SizeChanged(object sender, EventArgs e)
        {
            int W = treeViewVars.DisplayRectangle.Width;
            if (treeViewVars.Columns.Count > 0)
            {
                // With a width of 251 and two columns, each gets 125, then the last gets 251 - 125
                // = 126, absorbing the division remainder.
                int w = W / treeViewVars.Columns.Count;

                foreach (Solnolia.Controls.TreeListView.Tree.TreeColumn column in treeViewVars.Columns)
                {
                    column.Width = w;
                }

                Solnolia.Controls.TreeListView.Tree.TreeColumn last = treeViewVars.Columns[treeViewVars.Columns.Count - 1];
                last.Width = W - w * (treeViewVars.Columns.Count-1);
            }
        }

	}
}
