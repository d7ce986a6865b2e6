/*
 * Edits the point list of a polygon object passed in as XML through the callback sink and returns
 * the edited list as XML. SetCallbackSink triggers InitializePointList, which reads the object's
 * name and ID for the title and loads the points into PointListUserControl. btnOk_Click serialises
 * the control's current points into an OutParam document and writes it back to the sink.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using Solnolia.Common.Components.Conversion;
using Solnolia.Common.Components.Xml;
using Solnolia.JVDotNetApplications.Dialogs.Base;

namespace Solnolia.JVDotNetApplications.Dialogs
{
    /// <summary>
    /// The edit points user selection dialog 
    /// </summary>
    [ComVisible(false)]
    public class DlgUCEditPolygonPoints : DlgUserControlBase
    {
        private string objectName;
        /// <summary>
        /// Read as an unsigned attribute and shown in the title; it is 0 until InitializePointList
        /// finds a PolyPointObject.
        /// </summary>
        private long objectID;

        private IContainer components;
        private Solnolia.Controls.Dialogs.DlgEditPoints.PointListUserControl pointListUserControl;
        private Button btnCancel;
        private Button btnOk;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem blaToolStripMenuItem;

        public DlgUCEditPolygonPoints()
        {
            InitializeComponent();
        }

        public override string Text
        {
            get
            {
                // Before the input is read this gives "Edit Points  - 0"; for ObjectName P and
                // ObjectID 5 it gives "Edit Points P - 5".
                return string.Format("Edit Points {0} - {1}", this.objectName, this.objectID);
            }
        }

        public List<Point> Points
        {
            get
            {
                return this.pointListUserControl.Points;
            }

            private set
            {
            }
        }
        
        public override void SetCallbackSink(Common.COM.IJVSCallbackSink callbackObj)
        {
            base.SetCallbackSink(callbackObj);
            
            // InitializePointList reads m_CallbackSink, so it runs only after the base call has
            // taken the sink.
            InitializePointList();
        }

        private void InitializePointList()
        {
            // now initialize the dialog with the passed config data
            string text = m_CallbackSink.GetDlgParam();

            XmlDocument doc = new XmlDocument();
            // With no resolver, LoadXml does not fetch external DTDs or entities referenced by the
            // input text.
            doc.XmlResolver = null;
            doc.LoadXml(text);

            XmlNode nodeInParam = doc.SelectSingleNode("InParam");
            // A missing InParam or PolyPointObject leaves the name, the ID and the point list
            // untouched.
            if (nodeInParam == null)
            {
                return;
            }

            XmlNode nodePolyPoints = nodeInParam.SelectSingleNode("PolyPointObject");
            if (nodePolyPoints == null)
            {
                return;
            }

            this.objectName = nodePolyPoints.ReadAttribute("ObjectName");
            this.objectID = nodePolyPoints.ReadAttributeAsUInt("ObjectID");

            List<Point> points = new List<Point>();
            // Points are taken from InParam/Points, a sibling of PolyPointObject, not from inside
            // it; for example, <Point x="1" y="2"/> becomes Point(1, 2).
            XmlNodeList pointNodes = nodeInParam.SelectNodes("Points/Point");
            foreach (XmlNode node in pointNodes)
            {
                int x = node.ReadAttributeAsInt("x");
                int y = node.ReadAttributeAsInt("y");
                
                points.Add(new Point(x, y));
            }

            this.pointListUserControl.Points = points;
        }

        private void btnOk_Click(object sender, System.EventArgs e)
        {
            XmlDocument doc = new XmlDocument();
            // Output shape: OutParam/PolyPointObject/Points/Point with x and y attributes, one
            // Point for each entry in the control, in list order.
            doc.LoadXml("<OutParam><PolyPointObject></PolyPointObject></OutParam>");

            XmlNode nodeOutParam = doc.SelectSingleNode("OutParam");
            if (nodeOutParam == null)
            {
                return;
            }

            XmlNode polyPointNode = nodeOutParam.SelectSingleNode("PolyPointObject");
            if (polyPointNode == null)
            {
                return;
            }

            XmlNode pointsNode = doc.CreateElement("Points");
            polyPointNode.AppendChild(pointsNode);

            List<Point> points = this.pointListUserControl.Points;
            foreach (var point in points)
            {
                XmlNode node = doc.CreateElement("Point");

                node.SetXmlNodeAttribute("x", Solnolia.Common.Components.Conversion.JVConvert.toString(point.X));
                node.SetXmlNodeAttribute("y", Solnolia.Common.Components.Conversion.JVConvert.toString(point.Y));

                pointsNode.AppendChild(node);
            }

            // Replaces the sink's parameter with the serialised document; only this OK handler
            // writes a result in this class.
            m_CallbackSink.SetDlgParam(doc.InnerXml);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.pointListUserControl = new Solnolia.Controls.Dialogs.DlgEditPoints.PointListUserControl();
            this.btnCancel = new Button();
            this.btnOk = new Button();
            this.contextMenuStrip1 = new ContextMenuStrip(this.components);
            this.blaToolStripMenuItem = new ToolStripMenuItem();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pointListUserControl
            // 
            this.pointListUserControl.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.pointListUserControl.Location = new Point(3, 3);
            this.pointListUserControl.Name = "pointListUserControl";
            this.pointListUserControl.Points = null;
            this.pointListUserControl.Size = new Size(156, 115);
            this.pointListUserControl.TabIndex = 0;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(84, 124);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Location = new Point(3, 124);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(75, 23);
            this.btnOk.TabIndex = 3;
            this.btnOk.Text = "&Ok";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new ToolStripItem[] {
            this.blaToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new Size(91, 26);
            // 
            // blaToolStripMenuItem
            // 
            this.blaToolStripMenuItem.Name = "blaToolStripMenuItem";
            this.blaToolStripMenuItem.Size = new Size(90, 22);
            this.blaToolStripMenuItem.Text = "bla";
            // 
            // DlgUCEditPolygonPoints
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ContextMenuStrip = this.contextMenuStrip1;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.pointListUserControl);
            this.Name = "DlgUCEditPolygonPoints";
            this.Size = new Size(162, 150);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
