/*
 * Edits the points of a polygon. The value is the InParam XML the host gives
 * (InParam/PolyPointObject and InParam/Points/Point with x and y); the edited points replace the
 * Points element of that XML. A polygon keeps at least three points.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Xml;
using Solnolia.Common.Components.Xml;
using Solnolia.Controls.Dialogs.DlgEditPoints;

namespace Solnolia.Controls.JetUITypeEditor
{
    public class JetPointListUITypeEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            var editorService = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            var doc = new XmlDocument { XmlResolver = null };
            doc.LoadXml(Convert.ToString(value));
            // The root element must be InParam; any other root leaves the value unchanged.
            XmlNode inParam = doc.SelectSingleNode("InParam");
            if (editorService == null || inParam == null)
            {
                return value;
            }

            var points = new List<Point>();
            // Points are read in document order, and the control edits them in that order.
            foreach (XmlNode node in inParam.SelectNodes("Points/Point"))
            {
                points.Add(new Point(node.ReadAttributeAsInt("x"), node.ReadAttributeAsInt("y")));
            }

            // MinPointCount 3 keeps the control from going below three points.
            using (var editor = new EditPointListUserControl { Points = points, MinPointCount = 3 })
            {
                editorService.DropDownControl(editor);
                // The edited list is taken once the drop-down closes; there is no cancel path, so
                // the returned XML is rebuilt even when nothing was changed.
                points = editor.Points;
            }

            // The old Points element is removed and a new one is appended at the end of InParam,
            // so other children such as PolyPointObject keep their content but Points ends up
            // after them.
            XmlNode pointsNode = inParam.SelectSingleNode("Points");
            if (pointsNode != null)
            {
                inParam.RemoveChild(pointsNode);
            }
            pointsNode = inParam.AppendChild(doc.CreateElement("Points"));
            foreach (var point in points)
            {
                XmlNode node = pointsNode.AppendChild(doc.CreateElement("Point"));
                node.SetXmlNodeAttribute("x", point.X.ToString());
                node.SetXmlNodeAttribute("y", point.Y.ToString());
            }
            // The whole document is serialised again, so the returned string can differ in
            // formatting from the input even with the same points.
            return doc.InnerXml;
        }
    }
}
