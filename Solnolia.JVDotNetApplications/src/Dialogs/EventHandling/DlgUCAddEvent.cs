/// <summary>
/// Dialog zum hinzufügen eines Events
/// </summary>
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Solnolia.JVDotNetApplications.Dialogs.Base;
using Solnolia.JVDotNetApplications.CommonUtilities;

namespace Solnolia.JVDotNetApplications.Dialogs.EventHandling
{
    // ruft cppfunction auf
    [ComVisible(false)]
    public partial class DlgUCAddEvent : DlgUserControlBase
    {
        /// <summary>
        /// The list item the mouse last rested on; the timer shows its description only if the
        /// mouse is still over it on a tick. It is cleared once the tooltip is shown.
        /// </summary>
        private ListViewItem m_ToolTipItem;

        public DlgUCAddEvent()
        {
            InitializeComponent();
            // Passes the designer's component container, which holds the tooltip and timer, to the
            // base class.
            this.SetComponents(components);
        }
	
        new public void Dispose()
        {
            base.Dispose();
        }

        override protected void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// Gibt die OKButton-Instanz des Dialoges zurück
        /// </summary>
        /// <value>OKButton.</value>
        public override IButtonControl OKButton
        {
            get { return this.btnOK; }
        }

        /// <summary>
        /// Gibt die CancelButton-Instanz des Dialoges zurück
        /// </summary>
        /// <value>CancelButton.</value>
        public override IButtonControl CancelButton
        {
            get { return this.btnCancel; }

        }

        public override string Text
        {
            get { return "Add Event";  }
        }

        /// <summary>
        /// Fills the list and combo from the XML string given by the sink. The &lt;events&gt;
        /// children carry Name, ID, an optional Parameter and Default, and a first child whose text
        /// is the description. The &lt;Macros&gt; children carry EnumText. A missing sink or an
        /// empty parameter leaves the controls unfilled.
        /// </summary>
        private void MyInit()
        {
            if (m_CallbackSink == null) return;

            string val = m_CallbackSink.GetDlgParam();
            if (String.IsNullOrEmpty(val)) return;

            
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            // Malformed XML throws here, and this method does not catch it.
            doc.LoadXml(val);

            if (doc.DocumentElement == null) return;

            System.Xml.XmlNode nodeEvents = doc.DocumentElement.SelectSingleNode("events");
            if (nodeEvents != null)
            {
                int defaultSel = 0;
                bool bAddHeader = false;
                foreach (System.Xml.XmlNode node in nodeEvents.ChildNodes)
                {
                    // Name and ID are read without null checks, so every event node must have
                    // them.
                    string sName = MyConvert.ToString(node.Attributes["Name"].Value);
                    int id = MyConvert.toInteger(node.Attributes["ID"].Value);
                    string desc = node.FirstChild.InnerText;
                    bool hasParam = node.Attributes["Parameter"] != null;
                    string sParam = "";
                    if (hasParam) sParam = MyConvert.ToString(node.Attributes["Parameter"].Value);
                    
                    // Adds the Parameter column and sets the widths once, on the first event, so a
                    // list with no events keeps two columns.
                    if (!bAddHeader)
                    {
                        this.listViewEvents.Columns.Add("Parameter");
                        this.listViewEvents.Columns[1].Width = 125;
                        this.listViewEvents.Columns[2].Width = 125;
                        bAddHeader = true;
                    }
                    
                    if (node.Attributes["Default"] != null)
                    {
                        // The current item count is the index this item is about to get. When
                        // several events are marked Default, the last one wins.
                        if(MyConvert.toBool(node.Attributes["Default"].Value))
                        defaultSel = this.listViewEvents.Items.Count;
                    }
                    ListViewItem item = new ListViewItem(id.ToString());
                    // The description is kept in Tag for the hover tooltip.
                    item.Tag = desc;
                    item.SubItems.Add(sName);
                    if (hasParam) item.SubItems.Add(sParam);
                    this.listViewEvents.Items.Add(item);
                }

                // Selects the default event, or the first event when none is marked.
                if(this.listViewEvents.Items.Count > 0)
                    this.listViewEvents.SelectedIndices.Add(defaultSel);
            }

            // This entry stands for no existing macro.
            comboBoxMacros.Items.Add("<Create new Macro>");
            System.Xml.XmlNode nodeMacros = doc.DocumentElement.SelectSingleNode("Macros");
            if (nodeMacros != null)
            {
                foreach (System.Xml.XmlNode node in nodeMacros.ChildNodes)
                {
                    string sName = MyConvert.ToString(node.Attributes["EnumText"].Value);
                    
                    comboBoxMacros.Items.Add(sName);
                }
            }
            // Starts at index 0, which btnOK_Click reads as no macro (-1).
            comboBoxMacros.SelectedIndex = 0;
        }

        // Wird aufgerufen, wenn der UserControl im Dialog angezeigt werden soll
        private void DlgUCAddEvent_Load(object sender, EventArgs e)
        {
            MyInit();

        }
        #region Eventhandler
                
        // wird ausgelöst, sobald der Benutzer auf den OK-Button klickt
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (m_CallbackSink != null)
            {
                if (this.listViewEvents.SelectedIndices.Count > 0)
                {
                    int index = this.listViewEvents.SelectedIndices[0];
                    
                    int id = MyConvert.toInteger(this.listViewEvents.Items[index].Text);
                    string name = this.listViewEvents.Items[index].SubItems[1].Text;
                    int macroId = -1;
                    if (comboBoxMacros.SelectedIndex > 0)
                    {
                        // Uses the text before the first '-' as the macro number. Example: "7 -
                        // Init" becomes "7 ", is trimmed to "7" and sends "12|OnStart|7".
                        string s0 = comboBoxMacros.SelectedItem.ToString();
                        int ii = s0.IndexOf('-');
                        if (ii > -1) s0 = s0.Substring(0, ii);
                        s0 = s0.Trim();
                        macroId = MyConvert.toInteger(s0);
                    }

                    m_CallbackSink.SetDlgParam(id.ToString() + '|' + name +'|'+ macroId.ToString());         

                }
            }
        }

        /// <summary>
        /// Fires 1000 ms after hovering starts. If the mouse is still on the same item, the timer
        /// stops, the item is cleared and the description is shown for 5000 ms next to the cursor.
        /// </summary>
        private void myTimer_Tick(object sender, EventArgs e)
        {
            if (m_ToolTipItem == null)
            {
                myTimer.Stop();
                this.myToolTip.Hide(this.listViewEvents);
                return;
            }


            Point p = this.listViewEvents.PointToClient(Control.MousePosition);
            ListViewItem thisItem = this.listViewEvents.GetItemAt(p.X, p.Y);
            // If the mouse is over another item, the timer keeps running and checks again on the
            // next tick.
            if(thisItem != null && thisItem.Equals(m_ToolTipItem))
            {
                Point toolPos = new Point(p.X + this.Cursor.Size.Width - 5, p.Y + this.Cursor.Size.Height - 5);
                this.myToolTip.ToolTipTitle = "Description";
                myTimer.Stop();
                m_ToolTipItem = null;
                myToolTip.Show(MyConvert.ToString(thisItem.Tag), this.listViewEvents, toolPos, 5000);
            }
        }

        private void listViewEvents_MouseMove(object sender, MouseEventArgs e)
        {
            ListViewItem item = this.listViewEvents.GetItemAt(e.X,e.Y);
            if (item == null)
            {
                myTimer.Stop();
                this.myToolTip.Hide(this.listViewEvents);
                return;
            }

            // Records the hovered item so myTimer_Tick can check it later.
            m_ToolTipItem = item;

            myTimer.Start();
        }

        private void listViewEvents_MouseLeave(object sender, EventArgs e)
        {
            myTimer.Stop();
            this.myToolTip.Hide(this.listViewEvents);
        }

        private void listViewEvents_DoubleClick(object sender, EventArgs e)
        {
            // Reuses the OK handler, so a double-click reports the selected event and macro in the
            // same way.
            btnOK_Click(this, new EventArgs());
        }
        #endregion

    }
}
