/*
 * A dialog for adding an event to an object: it lets the user pick an event, a macro and, where
 * the event has one, a conditional parameter value. On load it parses the XML from the callback
 * sink's GetDlgParam into pointers, a mask item, a platform configuration node, the event list and
 * the macro list. Choosing an event switches which of four stacked parameter panels is visible,
 * and each panel's combo box is filled lazily the first time it is shown. OK builds an Event XML
 * fragment from the current selections, refuses it if the sink reports an event with the same
 * conditional description, and otherwise hands it back through SetDlgParam.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;

namespace Solnolia.JVDotNetApplications.Dialogs.EventHandling
{
    [ComVisible(false)]
    public partial class DlgAddJVEREvent : JVDotNetApplications.Dialogs.Base.DlgUserControlBase
    {
        private const string DialogTitle = "Add Event";

        /// <summary>
        /// Selects which key code table backs comboBoxKeyCodes; it starts as normal, the enum's
        /// zero value, so Table1 is assumed until a flag named "fn" is chosen.
        /// </summary>
        protected enum KeyFlagType { normal, fn }
        private KeyFlagType m_CurrentKeyFlagType;

        /// <summary>
        /// One value per parameter panel; ShowPanel makes exactly the matching panel visible.
        /// </summary>
        protected enum PanelType { none, Keyboard, Tags, Variables };

        /// <summary>
        /// Key codes from Table1 (normal) and Table2 (fn); both are filled once by FillLBKeyCodes
        /// and reused when the key flag changes.
        /// </summary>
        private List<KeyCode> m_listDefaultKeyCodes = new List<KeyCode>();
        private List<KeyCode> m_listFnKeyCodes = new List<KeyCode>();

        /// <summary>
        /// Project resolved from the constructor's Guid; used to look up the mask item and to build
        /// the tag view.
        /// </summary>
        private JVWorkspace.JVProjectItem m_ProjectItem = null;

        private XmlDocument m_xmlDoc = null;
        /// <summary>
        /// Set only when the load XML carries a MaskGuid that parses and resolves to a JVFileItem
        /// in the project; otherwise stays null and is passed as null to TagView.
        /// </summary>
        protected JVWorkspace.JVFileItem m_maskItem = null;

        /// <summary>
        /// Pointers read from the load XML; they stay IntPtr.Zero when their nodes are absent, and
        /// a zero pool pointer leaves the variable list holding only its "any" entry.
        /// </summary>
        protected IntPtr m_ObjectPoolPtr = IntPtr.Zero;
        protected IntPtr m_ObjectPtr = IntPtr.Zero;

        /// <summary>
        /// Static, so it is shared by all instances and exposed through XmlNodePlatform; each load
        /// resets it to null before reading the new configuration.
        /// </summary>
        private static XmlNode m_xmlNodePlatform = null;

        public static XmlNode XmlNodePlatform
        {
            get
            {
                return DlgAddJVEREvent.m_xmlNodePlatform;
            }
        }

        /// <summary>
        /// Returns the constant title whatever text is assigned, so the dialog caption is always
        /// "Add Event".
        /// </summary>
        public override string Text
        {
            get
            {
                return DlgAddJVEREvent.DialogTitle;
            }
        }

        /// <summary>
        /// The project lookup runs before InitializeComponent, so m_ProjectItem is ready before any
        /// designer-wired handler can fire; SetComponents passes the designer container to the base
        /// class.
        /// </summary>
        public DlgAddJVEREvent(Guid guidItem)
        {
            m_ProjectItem = JVWorkspace.Model.Instance.GetProjectFromGuid(guidItem);

            InitializeComponent();
            SetComponents(components);
        }

        public new void Dispose()
        {
            base.Dispose();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Without a callback sink there is nothing to read from or report to, so the dialog
            // cancels itself.
            if (m_CallbackSink == null)
            {
                OnCancel();
                return;
            }

            string strParam = m_CallbackSink.GetDlgParam();
        }

        public override IButtonControl OKButton
        {
            get { return buttonOK; }
        }

        public override IButtonControl CancelButton
        {
            get { return buttonCancel; }
        }

        /// <summary>
        /// Parses the sink's parameter XML and populates both lists. Nodes read from the root:
        /// ObjectPoolPtr, ObjectPtr, MaskGuid, Platform/JetView-Configuration, events and Macros; a
        /// missing node simply skips its step.
        /// </summary>
        private void DlgAddJVEREvent_Load(object sender, EventArgs e)
        {
            m_xmlNodePlatform = null;

            if (m_CallbackSink == null)
            {
                return;
            }

            string xmlDoc = m_CallbackSink.GetDlgParam();
            // An empty or null parameter leaves both lists empty and the platform node null.
            if (String.IsNullOrEmpty(xmlDoc)) return;

            m_xmlDoc = new XmlDocument();
            m_xmlDoc.LoadXml(xmlDoc);

            if (m_xmlDoc.DocumentElement == null)
            {
                return;
            }

            XmlNode xmlNode = m_xmlDoc.DocumentElement.SelectSingleNode("ObjectPoolPtr");
            if (xmlNode != null)
            {
                // The node text is converted to an integer by MyConvert and then widened to a
                // pointer.
                m_ObjectPoolPtr = (IntPtr)JVDotNetApplications.CommonUtilities.MyConvert.toInteger(xmlNode.InnerText);
            }

            xmlNode = m_xmlDoc.DocumentElement.SelectSingleNode("ObjectPtr");
            if (xmlNode != null)
            {
                m_ObjectPtr = (IntPtr)JVDotNetApplications.CommonUtilities.MyConvert.toInteger(xmlNode.InnerText);
            }

            xmlNode = m_xmlDoc.DocumentElement.SelectSingleNode("MaskGuid");
            if (xmlNode != null)
            {
                Guid maskGuid = Guid.Empty;
                // A malformed GUID is ignored and leaves m_maskItem null rather than throwing.
                if (Guid.TryParse(xmlNode.InnerText, out maskGuid))
                {
                    m_maskItem = m_ProjectItem.FindItemFromGuid(maskGuid) as JVWorkspace.JVFileItem;
                }
            }

            try
            {
                // Any exception from the XPath lookup is swallowed, leaving the platform node
                // null; FillLBKeyCodes and FillLBKeyFlags then add nothing.
                m_xmlNodePlatform = m_xmlDoc.DocumentElement.SelectSingleNode("Platform/JetView-Configuration");
            }
            catch
            {
            }

            // Start with the "no parameter" panel showing until an event is selected.
            panelNoParams.Visible = true;
            panelKeyboard.Visible = false;
            panelTags.Visible = false;
            panelVariables.Visible = false;

            // The three parameter panels are designed at other positions and are moved onto
            // panelNoParams here, so whichever one ShowPanel makes visible appears in the same
            // place.
            panelKeyboard.Left = panelNoParams.Left;
            panelKeyboard.Top = panelNoParams.Top;

            panelTags.Left = panelNoParams.Left;
            panelTags.Top = panelNoParams.Top;

            panelVariables.Left = panelNoParams.Left;
            panelVariables.Top = panelNoParams.Top;

            XmlNode node2 = m_xmlDoc.DocumentElement.SelectSingleNode("events");
            if (node2 != null)
            {
                // nDefSel holds the item count at the moment a default-marked event is added; if
                // several are marked the last one wins, and with none index 0 is selected.
                int nDefSel = 0;
                foreach (XmlNode node3 in node2.ChildNodes)
                {
                    EventItem item = new EventItem(node3);

                    if (item.IsDefault)
                    {
                        nDefSel = listBoxEvents.Items.Count;
                    }

                    listBoxEvents.Items.Add(item);
                }
                if (listBoxEvents.Items.Count > 0)
                {
                    // Setting the index raises SelectedIndexChanged, which shows the matching
                    // parameter panel for the initial event.
                    listBoxEvents.SelectedIndex = nDefSel;
                }
            }

            // Index 0 is an empty MacroItem placeholder; the preview handler treats index 0 as "no
            // macro" and clears the preview.
            listBoxMacros.Items.Add(new MacroItem());

            XmlNode xmlMacros = m_xmlDoc.DocumentElement.SelectSingleNode("Macros");
            if (xmlMacros != null)
            {
                foreach (XmlNode xmlNode3 in xmlMacros.ChildNodes)
                {
                    MacroItem item = new MacroItem(xmlNode3);

                    listBoxMacros.Items.Add(item);
                }
            }
            // Always valid because the placeholder guarantees at least one item; also clears the
            // preview through SelectedIndexChanged.
            listBoxMacros.SelectedIndex = 0;
        }

        /// <summary>
        /// Makes exactly one panel visible and fills its combo boxes; the Fill methods return early
        /// once filled, so switching back and forth does not reload data. Unknown values fall
        /// through to the "none" layout.
        /// </summary>
        private void ShowPanel(PanelType pt)
        {
            switch (pt)
            {
                default:
                case PanelType.none:
                    panelNoParams.Visible = true;
                    panelKeyboard.Visible = false;
                    panelTags.Visible = false;
                    panelVariables.Visible = false;
                    break;

                case PanelType.Keyboard:
                    panelNoParams.Visible = false;
                    panelKeyboard.Visible = true;
                    panelTags.Visible = false;
                    panelVariables.Visible = false;

                    // Key codes are filled before key flags because selecting the first flag
                    // raises comboBoxKeyFlags_SelectedIndexChanged, which may rebuild the key code
                    // list from the already loaded tables.
                    FillLBKeyCodes();
                    FillLBKeyFlags();

                    break;

                case PanelType.Tags:
                    panelNoParams.Visible = false;
                    panelKeyboard.Visible = false;
                    panelTags.Visible = true;
                    panelVariables.Visible = false;

                    FillLBTags();
                    
                    break;

                case PanelType.Variables:
                    panelNoParams.Visible = false;
                    panelKeyboard.Visible = false;
                    panelTags.Visible = false;
                    panelVariables.Visible = true;

                    FillLBVariables();

                    break;
            }
        }

        private void listBoxEvents_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Panel priority is tag list, then variable list, then keyboard, which needs both
            // KeyCodes and KeyFlags; buttonOk_Click checks in the same order so the XML matches
            // the visible panel.
            EventItem item = listBoxEvents.SelectedItem as EventItem;
            if (item != null)
            {
                if(item.HasConditionalParam(EvConditionalParam.ParamType.TagList))
                {
                    ShowPanel(PanelType.Tags);
                }
                else if (item.HasConditionalParam(EvConditionalParam.ParamType.VarList))
                {
                    ShowPanel(PanelType.Variables);
                }
                else if (item.HasConditionalParam(EvConditionalParam.ParamType.KeyCodes) && item.HasConditionalParam(EvConditionalParam.ParamType.KeyFlags))
                {
                    ShowPanel(PanelType.Keyboard);
                }
                else
                {
                    ShowPanel(PanelType.none);
                }
            }
        }

        private void comboBoxTags_SelectedIndexChanged(object sender, EventArgs e)
        {
            string sToolTip = "";
            // The empty JVTag at index 0 gives an empty name, so the "any" entry shows an empty
            // tooltip.
            Solnolia.Controls.DataClasses.JVTag tag = (Solnolia.Controls.DataClasses.JVTag)comboBoxTags.SelectedItem;
            if (tag != null)
            {
                sToolTip = tag.Name;
            }

            myToolTip.SetToolTip(comboBoxTags, sToolTip);
        }

        /// <summary>
        /// Builds the tooltip for the chosen variable; index 0 is the "any" placeholder and gets an
        /// empty tooltip.
        /// </summary>
        private void comboBoxVariables_SelectedIndexChanged(object sender, EventArgs e)
        {
            string sToolTip = "";
            Variable var = (Variable)comboBoxVariables.SelectedItem;
            if (comboBoxVariables.SelectedIndex > 0 && var != null)
            {
                if (var.IsNumberVar)
                {
                    sToolTip = "NumberVariable(ID=" + var.ID + "): Value = " + var.Value;
                }
                else
                {
                    // String variables without a resource ID show their Value; those with one show
                    // the resource ID and the Text, e.g. ID 4 with resource R1 gives
                    // "StringVariable(ID=4): ResourceID=R1 / Text = ...".
                    if (var.ResourceID.Length < 1)
                    {
                        sToolTip = "StringVariable(ID=" + var.ID + "): Text = " + var.Value;
                    }
                    else
                    {
                        sToolTip = "StringVariable(ID=" + var.ID + "): ResourceID=" + var.ResourceID + " / Text = " + var.Text;
                    }
                }
            }

            myToolTip.SetToolTip(comboBoxVariables, sToolTip);
        }

        /// <summary>
        /// When the flag switches between "fn" (compared case-insensitively) and any other flag,
        /// the key code list is rebuilt from the matching table, keeping the same key name selected
        /// if it exists there, otherwise index 0.
        /// </summary>
        private void comboBoxKeyFlags_SelectedIndexChanged(object sender, EventArgs e)
        {
            KeyFlag flag = (KeyFlag)comboBoxKeyFlags.SelectedItem;
            if (flag != null)
            {
                KeyFlagType newFlags = flag.Name.ToLower() == "fn" ? KeyFlagType.fn : KeyFlagType.normal;
                // Switching between two non-fn flags leaves the key code list and its selection
                // untouched.
                if (m_CurrentKeyFlagType != newFlags)
                {
                    m_CurrentKeyFlagType = newFlags;

                    KeyCode kcSave = (KeyCode)comboBoxKeyCodes.SelectedItem;
                    int nNewSel = 0;

                    // Clearing the items before rebuilding means the previous selection is read
                    // into kcSave first.
                    comboBoxKeyCodes.Items.Clear();

                    if (m_CurrentKeyFlagType == KeyFlagType.fn)
                    {
                        foreach (KeyCode kc in m_listFnKeyCodes)
                        {
                            // Matching is by Name, so a key present in both tables, e.g. one named
                            // "A" at index 5 in the fn table, stays selected as index 5 after the
                            // switch.
                            if (kc.Name == kcSave.Name)
                            {
                                nNewSel = comboBoxKeyCodes.Items.Count;
                            }
                            comboBoxKeyCodes.Items.Add(kc);
                        }
                    }
                    else
                    {
                        foreach (KeyCode kc in m_listDefaultKeyCodes)
                        {
                            if (kc.Name == kcSave.Name)
                            {
                                nNewSel = comboBoxKeyCodes.Items.Count;
                            }
                            comboBoxKeyCodes.Items.Add(kc);
                        }
                    }

                    comboBoxKeyCodes.SelectedIndex = nNewSel;
                }
            }
        }


        /// <summary>
        /// Loads both key code tables once per dialog; the Items.Count guard makes later calls
        /// return immediately.
        /// </summary>
        private void FillLBKeyCodes()
        {
            if (m_xmlNodePlatform == null) return;

            if (comboBoxKeyCodes.Items.Count > 0) return;

            // Only Table1 goes into the combo box; Table2 is kept aside until the fn flag is
            // chosen.
            XmlNodeList xmlNodeList = m_xmlNodePlatform.SelectNodes("KeyCodes/Table1/KeyCode");
            foreach (XmlNode xmlNode2 in xmlNodeList)
            {
                KeyCode kc = new KeyCode(xmlNode2);
                comboBoxKeyCodes.Items.Add(kc);
                m_listDefaultKeyCodes.Add(kc);
            }

            xmlNodeList = m_xmlNodePlatform.SelectNodes("KeyCodes/Table2/KeyCode");
            foreach (XmlNode xmlNode2 in xmlNodeList)
            {
                m_listFnKeyCodes.Add(new KeyCode(xmlNode2));
            }

            if (comboBoxKeyCodes.Items.Count > 0)
            {
                comboBoxKeyCodes.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Loads key flags once; selecting index 0 raises comboBoxKeyFlags_SelectedIndexChanged,
        /// which swaps to the fn key codes if the first flag is "fn".
        /// </summary>
        private void FillLBKeyFlags()
        {
            if (m_xmlNodePlatform == null) return;

            if (comboBoxKeyFlags.Items.Count > 0) return;

            XmlNodeList xmlNodeList = m_xmlNodePlatform.SelectNodes("KeyCodes/KeyFlags/KeyFlag");
            foreach (XmlNode xmlNode2 in xmlNodeList)
            {
                KeyFlag kf = new KeyFlag(xmlNode2);
                comboBoxKeyFlags.Items.Add(kf);
            }

            if (comboBoxKeyFlags.Items.Count > 0)
            {
                comboBoxKeyFlags.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Loads tags once, with an empty JVTag at index 0 that buttonOk_Click writes as
        /// "&lt;Any&gt;".
        /// </summary>
        private void FillLBTags()
        {
            if (comboBoxTags.Items.Count > 0) return;

            comboBoxTags.Items.Add(new Solnolia.Controls.DataClasses.JVTag());

            Solnolia.Controls.DataClasses.TagView tagview = new Solnolia.Controls.DataClasses.TagView(null, m_ProjectItem, m_maskItem, false);
            foreach (Solnolia.Controls.DataClasses.JVTag tag in tagview.GetTags())
            {
                comboBoxTags.Items.Add(tag);
            }

            //resize dropdown list
            int width = comboBoxTags.DropDownWidth;
            // Widens the drop-down to fit the longest tag name measured in the dialog font; it
            // never narrows below the designer width.
            using (Graphics g = Graphics.FromHwnd(this.Handle))
            foreach (Solnolia.Controls.DataClasses.JVTag tag in comboBoxTags.Items)
            {
                int newWidth = (int)(g.MeasureString(tag.Name, this.Font).Width);
                if (width < newWidth)
                {
                    width = newWidth;
                }
            }
            comboBoxTags.DropDownWidth = width;


            comboBoxTags.SelectedIndex = 0;
        }

        /// <summary>
        /// Fills the variable list once: an empty Variable at index 0 for "any", then number
        /// variables followed by string variables from the object pool's XML.
        /// </summary>
        private void FillLBVariables()
        {
            if (comboBoxVariables.Items.Count > 0) return;

            Variable var = new Variable();
            comboBoxVariables.Items.Add(var);

            if (m_ObjectPoolPtr != IntPtr.Zero)
            {
                string varListString = "";
                try
                {
                    // If the sink cannot supply the list, only the "any" entry remains and is
                    // selected.
                    varListString = m_CallbackSink.GetVarListFromObjectPool(m_ObjectPoolPtr);
                }
                catch
                {
                    comboBoxVariables.SelectedIndex = 0;
                    return;
                }

                // A parse failure is swallowed, keeping whatever variables were added before the
                // failure.
                XmlDocument pototyVars = new XmlDocument();
                try
                {
                    pototyVars.LoadXml(varListString);

                    if (pototyVars.DocumentElement == null)
                    {
                        return;
                    }

                    XmlNodeList xmlNodeList = pototyVars.DocumentElement.SelectNodes("NumberVars/NumberVar");
                    foreach (XmlNode xmlNode2 in xmlNodeList)
                    {
                        comboBoxVariables.Items.Add(new Variable(xmlNode2));
                    }

                    xmlNodeList = pototyVars.DocumentElement.SelectNodes("StringVars/StringVar");
                    foreach (XmlNode xmlNode2 in xmlNodeList)
                    {
                        comboBoxVariables.Items.Add(new Variable(xmlNode2));
                    }
                }
                catch
                {
                }
            }

            comboBoxVariables.SelectedIndex = 0;
        }

        private void listBoxEvents_MouseMove(object sender, MouseEventArgs e)
        {
            string sToolTip = "";

            // IndexFromPoint returns a negative value, ListBox.NoMatches, when the pointer is
            // below the last item, so the range check leaves the tooltip empty there.
            int index = listBoxEvents.IndexFromPoint(e.Location);
            if (index >= 0 && index < listBoxEvents.Items.Count)
            {
                sToolTip = ((EventItem)listBoxEvents.Items[index]).Description;
                // The description is flattened to one line by trimming and removing carriage
                // returns and line feeds.
                sToolTip = sToolTip.Trim().Replace("\r", "").Replace("\n", "");
            }

            // Only change the tooltip bubble if the text changes
            string sOld = myToolTip.GetToolTip(listBoxEvents);
            if (sOld != sToolTip)
            {
                myToolTip.SetToolTip(listBoxEvents, sToolTip);
            }
        }

        /// <summary>
        /// Builds the Event XML from the selections. For an event named E with ID 7, macro ID 2 and
        /// tag "any", the result is &lt;Event Name="E"  ID="7"  MacroID="2" &gt;&lt;Param
        /// Name="P"&gt;&lt;![CDATA[&lt;Any&gt;]]&gt;&lt;/Param&gt;&lt;/Event&gt; and the
        /// description is E[P=&lt;Any&gt;].
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            EventItem item = listBoxEvents.SelectedItem as EventItem;
            if (item != null)
            {
                string sDescription = "";

                MacroItem macroItem = (MacroItem)listBoxMacros.SelectedItem;

                string sXmlToAdd = "<Event Name=\"" + item.Name + "\"" +
                                   "  ID=\"" + item.ID + "\"" +
                                   "  MacroID=\"" + macroItem.ID + "\"" +
                                   " >";

                if (item.HasConditionalParam(EvConditionalParam.ParamType.TagList))
                {
                    EvConditionalParam param = item.GetConditionalParam(EvConditionalParam.ParamType.TagList);
                    if (comboBoxTags.SelectedIndex == 0)
                    {
                        // The CDATA section keeps the literal "<Any>" from being parsed as an
                        // element.
                        sXmlToAdd += "<Param Name=\"" + param.Name + "\"><![CDATA[<Any>]]></Param>";
                        sDescription = item.Name + "[" + param.Name + "=<Any>]";
                    }
                    else
                    {
                        Solnolia.Controls.DataClasses.JVTag tag = (Solnolia.Controls.DataClasses.JVTag)comboBoxTags.SelectedItem;
                        sXmlToAdd += "<Param Name=\"" + param.Name + "\">" + tag.ToString() + "</Param>";
                        sDescription = item.Name + "[" + param.Name + "=" + tag.ToString() + "]";
                    }
                }
                else if (item.HasConditionalParam(EvConditionalParam.ParamType.VarList))
                {
                    EvConditionalParam param = item.GetConditionalParam(EvConditionalParam.ParamType.VarList);
                    if (comboBoxVariables.SelectedIndex == 0)
                    {
                        sXmlToAdd += "<Param Name=\"" + param.Name + "\"><![CDATA[<Any>]]></Param>";
                        sDescription = item.Name + "[" + param.Name + "=<Any>]";
                    }
                    else
                    {
                        Variable var = (Variable)comboBoxVariables.SelectedItem;
                        // A specific variable is stored by its ID, both in the XML and in the
                        // duplicate-check description.
                        sXmlToAdd += "<Param Name=\"" + param.Name + "\">" + var.ID + "</Param>";
                        sDescription = item.Name + "[" + param.Name + "=" + var.ID + "]";
                    }
                }
                else if (item.HasConditionalParam(EvConditionalParam.ParamType.KeyCodes) && item.HasConditionalParam(EvConditionalParam.ParamType.KeyFlags))
                {
                    EvConditionalParam param1 = item.GetConditionalParam(EvConditionalParam.ParamType.KeyCodes);
                    EvConditionalParam param2 = item.GetConditionalParam(EvConditionalParam.ParamType.KeyFlags);

                    KeyCode curKeyCode = (KeyCode)comboBoxKeyCodes.SelectedItem;
                    KeyFlag curKeyFlag = (KeyFlag)comboBoxKeyFlags.SelectedItem;

                    // Each keyboard parameter carries its numeric Code or Value as an attribute
                    // and the display text as content; the description joins both, e.g.
                    // E[Key=A,Flags=Shift].
                    sXmlToAdd += "<Param Name=\"" + param1.Name + "\" Code=\"" + curKeyCode.Code + "\">" + curKeyCode.ToString() + "</Param>";
                    sXmlToAdd += "<Param Name=\"" + param2.Name + "\" Value=\"" + curKeyFlag.Value + "\">" + curKeyFlag.ToString() + "</Param>";

                    sDescription = item.Name + "[" + param1.Name + "=" + curKeyCode.ToString() + "," + param2.Name + "=" + curKeyFlag.ToString() + "]";
                }

                sXmlToAdd += "</Event>";

                // Only events with a conditional parameter get a description, so events without
                // one skip the duplicate check.
                if (sDescription.Length > 0)
                {
                    if (m_CallbackSink.DoesEventExists(m_ObjectPoolPtr, m_ObjectPtr, sDescription))
                    {
                        MessageBox.Show("Cannot add event, because there exists an event with the same conditional parameter already!", DlgAddJVEREvent.DialogTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        // Sets the result to None and returns before SetDlgParam, so no event XML
                        // is handed back for the duplicate.
                        SetDialogResult(System.Windows.Forms.DialogResult.None);
                        return;
                    }
                }

                m_CallbackSink.SetDlgParam(sXmlToAdd);
            }
        }

        /// <summary>
        /// Double-clicking a macro runs the same handler as clicking OK.
        /// </summary>
        private void listBoxMacros_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            buttonOk_Click(sender, new EventArgs());
        }

        private void listBoxMacros_SelectedIndexChanged(object sender, EventArgs e)
        {
            MacroItem macroItem = listBoxMacros.SelectedItem as MacroItem;
            // Index 0 is the empty placeholder, so its preview and code label are cleared rather
            // than filled from the placeholder.
            if (macroItem != null && listBoxMacros.SelectedIndex > 0)
            {
                htmlPanelMacroPreview.Text = macroItem.Tootip;
                labelCodePreview.Text = macroItem.Name;
            }
            else
            {
                htmlPanelMacroPreview.Text = "";
                labelCodePreview.Text = "";
            }
        }
    }
}
