/*
 * Builds and edits a CallSTXFunction command for the callback sink. On load it reads an XML
 * parameter document from the sink, fills the function-name box from the saved settings and the
 * document's FunctionList, and fills the sender and parameter boxes with the document's local
 * variable names. It then parses the stored Cmd text with a regex to preset the fields. On OK each
 * field is validated, numeric entries are wrapped in quotes, the command text is written back to
 * the sink, and the chosen function name is added to the remembered list. The sender button opens
 * DlgSelectObject on the same XML document to pick a numeric object ID.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Solnolia.JVDotNetApplications.Dialogs.Base;
using System.Xml;
using System.Text.RegularExpressions;
using System.ComponentModel;
using System.Diagnostics;
using Solnolia.JVDotNetApplications.LibMgrClient.Classes;
using Solnolia.JVDotNetApplications.Properties;

namespace Solnolia.JVDotNetApplications.Dialogs.CreateSTXCommand
{
    /// <summary>
    /// Formular,dass die Parameter für den Befehl CallSTXFunction erfasst.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class DlgCreateSTXCommand : DlgUserControlBase
    {
        /// <summary>
        /// Titel zur Anzeige im Dialog
        /// </summary>
        const string DialogTitle = "CallSTXFunction";
        /// <summary>
        /// Maximale Anzahl der zu speichernden Funktionsnamen.
        /// </summary>
        const int MaxSavedFunctionNames = 20;
        /// <summary>
        /// Maximale Anzahl der zusätzlichen Parameter
        /// </summary>
        const int MaxAdditionalParameter = 2;

        /// <summary>
        /// Handed to the settings list as its SerializableClassName; the regex and the start text
        /// below spell the same name literally.
        /// </summary>
        const string JVSCommand = "CallSTXFunction";

        /// <summary>
        /// WriteJVSParameter joins these pieces and always emits four arguments, e.g.
        /// CallSTXFunction ( Foo, "12", "-3", Var1 ), which m_JVSParamPattern parses back into the
        /// same fields.
        /// </summary>
        const string JVSStartCommand = "CallSTXFunction ( ";
        const string ParamSeparator = ", ";
        const string JVSEndCommand = " )";

        /// <summary>
        /// Names of the groups in m_JVSParamPattern; ReadJVSParameter looks the groups up by these
        /// names, and SenderIDGroup's text also serves as the default sender entry.
        /// </summary>
        private const string FunctionNameGroup = "FunctionName";
        private const string SenderIDGroup = "SenderID";
        private const string ParamGroup = "Param";

        /// <summary>
        /// Matches the stored command case-insensitively: a function name of word characters, then
        /// a sender that is a quoted unsigned number or a word, then zero to MaxAdditionalParameter
        /// further arguments, each a quoted integer that may be negative or a word. For
        /// CallSTXFunction ( Foo, "12", "-3", Var1 ) the FunctionName group is Foo, SenderID is
        /// "12" with its quotes, and Param holds two captures, "-3" and Var1. Every word part may
        /// match empty, so a missing name or argument still gives a successful match.
        /// </summary>
        static Regex m_JVSParamPattern = new Regex(
                                                    @"\s*"
                                                +   @"CallSTXFunction" 
                                                + @"\s*\(\s*" + @"(?<" + FunctionNameGroup +  @">\w*)"
                                                + @"\s*,\s*" + @"(?<" + SenderIDGroup + @">(""\d+""|\w*))" + @"\s*"
                                                + @"(,\s*" 
                                                    + @"(?<" + ParamGroup + @">(""-?\d+""|\w*))"
                                                + @"\s*)"
                                                + @"{0," + MaxAdditionalParameter.ToString() + @"}\)\s*"
                                            ,RegexOptions.IgnoreCase |RegexOptions.Singleline);
        /// <summary>
        /// Titel zur Anzeige im Dialog
        /// </summary>
        public override string Text
        {
            get
            {
                return "CallSTXFunction";
            }
        }
        /// <summary>
        /// XML DOM JVS-Command
        /// </summary>
        XmlDocument m_xmlDoc;
        /// <summary>
        /// Last used function name
        /// </summary>
        static string m_LastUsedFunctionName = null;
        /// <summary>
        /// Read from the HasEventContext property and true when that property is absent; when
        /// false, OK also accepts sender and parameter text that is neither a number nor a listed
        /// local variable.
        /// </summary>
        bool m_bHasEventContext = true;

        /// <summary>
        /// Verwaltungsklasse der Funktionsnamenliste
        /// </summary>
        SerializableStringBindingList m_FunctionNamesList;
        /// <summary>
        /// Flag welches anzeigt, ob sich die Funktionsnamensliste geändert hat.
        /// </summary>
        bool m_bModified;
        /// <summary>
        /// Konstruktor
        /// </summary>
        public DlgCreateSTXCommand()
        {
            // Hier werden die visuellen Komponenten des Forms initialisiert.
            InitializeComponent();
        }

        /// <summary>
        /// Event OnLoad wird vor dem Anzeigen des User Interfaces ausgelöst.
        /// Hier werden alle dynamischen Komponenten initialisiert.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Es muss ein Callback Objekt für den Zugriff auf das JetVa vorhanden sein
            if (m_CallbackSink == null)
            {
                // Without a sink there is nothing to read the parameter from or write it to, so
                // the dialog closes as cancelled before any field is filled.
                OnCancel();
                return;
            }
            try
            {
                // Die Funktionsnamen-Liste aus den Einstellungen laden .
                m_FunctionNamesList = Settings.Default.DlgCreateSTXCommandFunctionNameColl;
                // The list must be set up before ReadJVSParameter runs, because
                // LoadFunctionNameList does nothing while m_FunctionNamesList is null; if any of
                // these settings steps throws, the parameter read is skipped too and the fields
                // stay empty.
                m_FunctionNamesList.MaxItems = Settings.Default.DlgCreateStxCommandFunctionNameMaxItems;
                m_FunctionNamesList.SerializableClassName = JVSCommand;
                m_FunctionNamesList.RaiseListChangedEvents = true;

                // Die im JetVa gespeicherten Parameter laden
                ReadJVSParameter();
            }
            catch (System.Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }
        }
        /// <summary>
        /// Set the OK Button.
        /// </summary>
        public override System.Windows.Forms.IButtonControl OKButton
        {
            get { return this.buttonOK; }
        }
        /// <summary>
        /// Set the cancel Button
        /// </summary>
        public override System.Windows.Forms.IButtonControl CancelButton
        {
            get { return this.buttonCancel; }
        }
        /// <summary>
        /// Load the Functionname List from JVS file
        /// Order is important , no sort
        /// </summary>
        /// <param name="asItems">List of<string> to load</param>
        private void LoadFunctionNameList(string[] asItems)
        {
            // Null input, or a list not yet taken from the settings, leaves both the list and the
            // box untouched.
            if (asItems == null || m_FunctionNamesList == null)
            { return; }
            if (asItems.Length > 0)
            {
                // alle Funktionsnamen aus der Datei in die Liste laden
                string sName = null ;
                foreach (string s in asItems)
                {
                    if (!string.IsNullOrEmpty(s))
                    {
                        // Names from the project are trimmed; blank names and names already in the
                        // list are skipped, and each new one marks the list modified so that
                        // SaveSettings persists it.
                        sName = s.Trim();
                        if (!string.IsNullOrEmpty(sName) && !m_FunctionNamesList.Contains(sName)) 
                        {
                            m_FunctionNamesList.Add(sName);
                            m_bModified = true;
                        }
                    }
                }
            }
            // alle Funktionsnamen aus der Liste in die Box des Formulars laden
            foreach (string s in m_FunctionNamesList)
            {
                // The whole remembered list goes into the box, not only the new names; the box has
                // Sorted set, so it shows them alphabetically whatever the list order.
                if (!string.IsNullOrEmpty(s))
                {
                    comboBoxFunctionName.Items.Add(s);
                }
            }
        }
        /// <summary>
        /// Save Last used Functionname .
        /// </summary>
        private void SaveSettings()
        {
            // A picked entry wins over typed text; m_LastUsedFunctionName is static, so the name
            // carries over to later instances of this dialog in the process, where
            // ReadJVSParameter uses it when the stored command has no function name.
            if (comboBoxFunctionName.SelectedIndex >= 0)
            {
                m_LastUsedFunctionName = comboBoxFunctionName.SelectedItem.ToString();
            }
            else if (!string.IsNullOrEmpty(comboBoxFunctionName.Text))
            {
                m_LastUsedFunctionName = comboBoxFunctionName.Text.Trim();
            }

            // A name that is not yet remembered is appended and marks the list modified.
            if (m_FunctionNamesList != null && !m_FunctionNamesList.Contains(m_LastUsedFunctionName))
            {
                // Aktuell Funktionsname der Liste hinzufügen
                m_FunctionNamesList.Add(m_LastUsedFunctionName);
                m_bModified = true;
            }
            if (m_bModified)
            {
                // Settings are written only when this call or LoadFunctionNameList added a name.
                Settings.Default.Save();
            }
            
        }
        /// <summary>
        /// Read Parameter from Projekt
        /// </summary>
        private void ReadJVSParameter()
        {
            // An empty parameter leaves m_xmlDoc null, so the object picker gets no document and
            // the fields keep their empty designer state, without the defaults set further down.
            string sParam = m_CallbackSink.GetDlgParam();
            if (string.IsNullOrEmpty(sParam))
            {
                return;
            }
            string sCmd = "";

            m_xmlDoc = new XmlDocument();
            try
            {
                // The whole read runs in one try block: a load or parse error anywhere stops it at
                // that point, and the fields keep whatever was set before.
                m_xmlDoc.LoadXml(sParam);
                XmlNode cmdMode = m_xmlDoc.DocumentElement.SelectSingleNode("Property[@Name='Cmd']/Value ");
                if (cmdMode != null)
                {
                    sCmd = cmdMode.InnerText;
                }

                XmlNode modeHasEvtCtx = m_xmlDoc.DocumentElement.SelectSingleNode("Property[@Name='HasEventContext']/Value ");
                if (modeHasEvtCtx != null)
                {
                    // Zero means false and any other integer true; text that isn't an integer
                    // throws and ends the read here.
                    m_bHasEventContext = Convert.ToInt32(modeHasEvtCtx.InnerText) == 0 ? false : true;
                }
                //Funktionsnamen zur Liste im Form hinzufügen. 
                XmlNode node = m_xmlDoc.DocumentElement.SelectSingleNode("FunctionList");
                if (node != null)
                {
                    // FunctionList holds comma-separated names; the split drops empty pieces and
                    // LoadFunctionNameList drops blank ones.
                    LoadFunctionNameList(node.InnerText.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                }

                // Lese alle Variablendeklarationen aus dem jvs -File.
                XmlNodeList varNodes = m_xmlDoc.DocumentElement.SelectNodes("Vars/Var");
                XmlElement varEl;
                // Each Var's Name goes into all three boxes, so the three item lists stay
                // identical, which IsLocalVar relies on when it searches only comboBoxParam1; a
                // Var without a Name attribute throws and ends the read.
                foreach (XmlNode node2 in varNodes)
                {
                    varEl = (XmlElement)node2;
                    // Füge Lokale Variable in die Auswahlboxen hinzu
                    comboBoxSender.Items.Add(varEl.Attributes["Name"].InnerText);
                    comboBoxParam1.Items.Add(varEl.Attributes["Name"].InnerText);
                    comboBoxParam2.Items.Add(varEl.Attributes["Name"].InnerText);

                }
                // Lese Parameter aus der JVS -Datei
                Match m;
                Group g;
                Capture c = null;
                if (!string.IsNullOrEmpty(sCmd))
                {
                    // The match is not anchored; if the text doesn't match at all, every field
                    // falls through to the defaults below.
                    m = m_JVSParamPattern.Match(sCmd);
                    if (m.Success)
                    {
                        
                        // Extrahiere Funktionsnamen
                        g = m.Groups[FunctionNameGroup];
                        if (g != null && g.Success && g.Length > 0)
                        {
                            comboBoxFunctionName.Text = g.Value.Trim();
                        }
                        // Wenn kein Funktionsnamen in der JVS -Datei gespeichert ist, nehme den letzten
                        if (comboBoxFunctionName.Text.Trim().Length < 1 && !string.IsNullOrEmpty(m_LastUsedFunctionName))
                        {
                            // Falls back to the last name accepted by SaveSettings in this
                            // process.
                            comboBoxFunctionName.Text = m_LastUsedFunctionName;
                        }

                        // Extrahiere Senderid
                        g = m.Groups[SenderIDGroup];
                        if (g != null && g.Success && g.Length > 0)
                        {
                            // A quoted number such as "12" is shown as 12; a variable name is
                            // shown as it is.
                            comboBoxSender.Text = g.Value.Trim().Trim('"');
                        }

                        // extrahiere alle Parameter ausser Variablen
                        g = m.Groups[ParamGroup];
                        if (g != null && g.Success)
                        {
                            c = null;
                            // Captures come in argument order, so index 0 fills Parameter 1 and
                            // index 1 fills Parameter 2; an empty capture leaves its box to the
                            // default below.
                            for(int ix = 0; ix < g.Captures.Count; ix++)
                            {
                                c = g.Captures[ix];
                                if (c != null && c.Length >= 1)
                                {
                                    if (ix == 0)
                                    {
                                        comboBoxParam1.Text = c.Value.Trim().Trim('"');
                                    }
                                    else if (ix == 1)
                                    {
                                        comboBoxParam2.Text = c.Value.Trim().Trim('"');
                                    }
                                }
                            }
                        }
                    }
                }
                // set default values
                if (comboBoxSender.Text.Trim().Length < 1)
                {
                    // The sender box defaults to the text SenderID and each parameter box to 0.
                    comboBoxSender.Text = SenderIDGroup;
                }
                if (comboBoxParam1.Text.Trim().Length < 1)
                {
                    comboBoxParam1.Text = "0";
                }

                if (comboBoxParam2.Text.Trim().Length < 1)
                {
                    comboBoxParam2.Text = "0";
                }
            }
            catch (System.Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }
        }
        /// <summary>
        /// Write Paramete to Projekt
        /// </summary>
        private void WriteJVSParameter()
        {
            // Fields are written as they stand, after buttonOk_Click has trimmed them and quoted
            // the numeric ones; a parameter left at its default therefore goes out as "0".
            StringBuilder sParam = new StringBuilder(50);
            sParam.Append(JVSStartCommand);
            sParam.Append(comboBoxFunctionName.Text);
            sParam.Append(ParamSeparator);
            sParam.Append(comboBoxSender.Text);
            sParam.Append(ParamSeparator);
            sParam.Append(comboBoxParam1.Text);
            sParam.Append(ParamSeparator);
            sParam.Append(comboBoxParam2.Text);
            sParam.Append(JVSEndCommand);
            m_CallbackSink.SetDlgParam(sParam.ToString());
        }
        /// <summary>
        /// OK-Button geklickt, Dialogergebnis gültig
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(comboBoxFunctionName.Text))
                {
                    comboBoxFunctionName.Text = comboBoxFunctionName.Text.Trim();
                }
                // The check passes when the trimmed name consists only of word characters.
                if (string.IsNullOrEmpty(comboBoxFunctionName.Text) 
                    || !Regex.IsMatch(comboBoxFunctionName.Text.Trim(), @"^\w+$"))
                {
                    // Each WarningException leaves the dialog open: the catch below strips the
                    // quotes added so far and shows the message, and nothing is written to the
                    // sink.
                    throw new WarningException("Error in Attribute Functionname: Empty or invalid syntax."
                        + Environment.NewLine + "\tPossible Characters: [a-zA-Z_0-9]");
                }
                // Exampel Sender-ID
                // Valid: Sender-ID is a Variable
                // Valid: Sender-ID is a numeric value
                if (string.IsNullOrEmpty(comboBoxSender.Text))
                {
                    throw new WarningException("Error in Attribute Sender ID:"
                        + Environment.NewLine + "Valid Syntax:"
                        + Environment.NewLine + "\t1. A numeric ObjectID "
                        + Environment.NewLine + "\t2. Local Variable name");
                }

                // Es wird überprüft, ob Sender-ID eine Zahl ist
                // Wenn ja muss die Zahlen in " eingeschlossen werden.
                comboBoxSender.Text = comboBoxSender.Text.Trim();
                uint iTmp;
                // uint accepts only non-negative whole numbers, matching the sender's
                // unsigned-number form in m_JVSParamPattern; 12 becomes "12", while -1 passes only
                // as a listed variable name or when there is no event context.
                if (uint.TryParse(comboBoxSender.Text, out iTmp))
                {
                    comboBoxSender.Text = "\"" + comboBoxSender.Text + "\"";
                }
                else if (!IsLocalVar(comboBoxSender.Text) && m_bHasEventContext)
                {
                    throw new WarningException("Error in Attribute Sender ID:"
                        + Environment.NewLine + "Valid Syntax:"
                        + Environment.NewLine + "\t1. A numeric ObjectID "
                        + Environment.NewLine + "\t2. Local Variable name");
                }
                
                // Exampel Param-1
                // Valid: Param-1 is a Variable
                // Valid: Param-1 is a numeric value
                if (string.IsNullOrEmpty(comboBoxParam1.Text))
                {
                    throw new WarningException("Error in Attribute Parameter 1: Invalid syntax."
                        + Environment.NewLine + "Valid Syntax:"
                        + Environment.NewLine + "\t1. Integer values"
                        + Environment.NewLine + "\t2. Local Variable name");
                }
                // Es wird überprüft, ob Param-1 eine Zahl ist
                // Wenn ja muss die Zahlen in " eingeschlossen werden.
                comboBoxParam1.Text = comboBoxParam1.Text.Trim();
                long iTmp2;
                // long accepts a sign, so -3 is written as "-3", matching the signed form the
                // pattern allows for parameters.
                if (long.TryParse(comboBoxParam1.Text, out iTmp2))
                {
                    comboBoxParam1.Text = "\"" + comboBoxParam1.Text + "\"";
                }
                // Else It must be a local Variable
                else if (!IsLocalVar(comboBoxParam1.Text) && m_bHasEventContext)
                {
                    throw new WarningException("Error in Attribute Parameter 1: Invalid syntax."
                        + Environment.NewLine + "Valid Syntax:"
                        + Environment.NewLine + "\t1. Integer values"
                        + Environment.NewLine + "\t2. Local Variable name");
                }
                // Exampel Param-2
                // Valid: Param-2 is a Variable
                // Valid: Param-2 is a numeric value
                if (string.IsNullOrEmpty(comboBoxParam2.Text))
                {
                    throw new WarningException("Error in Attribute Parameter 2: Invalid syntax."
                        + Environment.NewLine + "Valid Syntax:"
                        + Environment.NewLine + "\t1. Integer values"
                        + Environment.NewLine + "\t2. Local Variable name");
                }
                // Es wird überprüft, ob Param-2 eine Zahl ist
                // Wenn ja muss die Zahlen in " eingeschlossen werden.
                comboBoxParam2.Text = comboBoxParam2.Text.Trim();
                long iTmp3;
                if (long.TryParse(comboBoxParam2.Text, out iTmp3))
                {
                    comboBoxParam2.Text = "\"" + comboBoxParam2.Text + "\"";
                }
                // Else It must be a local Variable
                else if (!IsLocalVar(comboBoxParam2.Text)  && m_bHasEventContext)
                {
                    throw new WarningException("Error in Attribute Parameter 2: Invalid syntax."
                        + Environment.NewLine + "Valid Syntax:"
                        + Environment.NewLine + "\t1. Integer values"
                        + Environment.NewLine + "\t2. Local Variable name");
                }
                // alle Parameter sind valide
                // Parameter werden in das Projekt übernommen
                WriteJVSParameter();
                
                // The function name is remembered only after the command has been written.
                SaveSettings();
            }
            catch (WarningException we)
            {
                // Vorort trim können die Komponenten weiterbenutzt werden
                comboBoxSender.Text = comboBoxSender.Text.Trim('"');
                // Removing the quotes restores the entries as typed, so the user can correct them
                // and press OK again; left quoted, the numbers would fail to parse on the next OK.
                comboBoxParam1.Text = comboBoxParam1.Text.Trim('"');
                comboBoxParam2.Text = comboBoxParam2.Text.Trim('"');
                MessageBox.Show(we.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch (System.Exception ex)
            {
                // Any other failure is only traced; no message is shown.
                Trace.WriteLine(ex.ToString());
            }
        }
        /// <summary>
        /// Überprüft ob eine Variable in den letzten LocalVarItems vorhanden ist.
        /// Vergleich ist nicht Case Sensitive
        /// </summary>
        /// <param name="sValue"></param>
        /// <returns></returns>
        protected bool IsLocalVar(string sValue)
        {
            // Comparison is trimmed and case-insensitive against comboBoxParam1's items, which
            // hold the Var names read from the document; " counter " matches an item Counter.
            sValue = sValue.Trim();
            foreach (string s in comboBoxParam1.Items)
            {
                if (sValue.Equals(s.Trim(), StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// get the selected Object-ID
        /// </summary>
        private int SenderID
        {
            get
            {
                // Returns -1 for empty text or for anything that is not an int, such as a variable
                // name or a quoted "12"; the picker then preselects nothing unless an object has
                // that ID.
                string sSenderID = comboBoxSender.Text.Trim();
                if (sSenderID.Length < 1)
                {
                    return -1;
                }
                int iRet = -1;
                if (!int.TryParse(sSenderID, out iRet))
                {
                    return -1;
                }
                return iRet;
            }
        }

        /// <summary>
        /// Show the JV Object List Dialog
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonSenderID_Click(object sender, EventArgs e)
        {
            DlgSelectObject dlgSelect = new DlgSelectObject();
            // The picker reads Objects/Object from the document loaded in ReadJVSParameter, and
            // Selection preselects the current numeric sender.
            dlgSelect.XmlDoc = m_xmlDoc;
            dlgSelect.Selection = this.SenderID;
            if (dlgSelect.ShowDialog() == DialogResult.OK)
            {
                // DlgSelectObject reports -1 when OK is pressed with no entry selected, which
                // clears the sender box.
                if (dlgSelect.Selection < 0)
                {
                    comboBoxSender.Text = "";
                }
                else
                {
                    comboBoxSender.Text = dlgSelect.Selection.ToString();
                }
            }
            dlgSelect.Dispose();
        }
        /// <summary>
        /// Form wird geschlossen
        /// Free used resources
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.comboBoxFunctionName = new System.Windows.Forms.ComboBox();
            this.labelFunctionName = new System.Windows.Forms.Label();
            this.labelDescription = new System.Windows.Forms.Label();
            this.labelSenderID = new System.Windows.Forms.Label();
            this.labelParam1 = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonSenderID = new System.Windows.Forms.Button();
            this.labelParam2 = new System.Windows.Forms.Label();
            this.comboBoxParam1 = new System.Windows.Forms.ComboBox();
            this.comboBoxParam2 = new System.Windows.Forms.ComboBox();
            this.comboBoxSender = new System.Windows.Forms.ComboBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // comboBoxFunctionName
            // 
            this.comboBoxFunctionName.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.comboBoxFunctionName.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.comboBoxFunctionName.FormattingEnabled = true;
            this.comboBoxFunctionName.Location = new System.Drawing.Point(16, 57);
            this.comboBoxFunctionName.Name = "comboBoxFunctionName";
            this.comboBoxFunctionName.Size = new System.Drawing.Size(246, 21);
            this.comboBoxFunctionName.Sorted = true;
            this.comboBoxFunctionName.TabIndex = 2;
            // 
            // labelFunctionName
            // 
            this.labelFunctionName.AutoSize = true;
            this.labelFunctionName.Location = new System.Drawing.Point(13, 41);
            this.labelFunctionName.Name = "labelFunctionName";
            this.labelFunctionName.Size = new System.Drawing.Size(62, 13);
            this.labelFunctionName.TabIndex = 1;
            this.labelFunctionName.Text = "&FuncName:";
            // 
            // labelDescription
            // 
            this.labelDescription.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelDescription.Location = new System.Drawing.Point(13, 9);
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Size = new System.Drawing.Size(249, 19);
            this.labelDescription.TabIndex = 0;
            this.labelDescription.Text = "CallSTXFunction(...)";
            // 
            // labelSenderID
            // 
            this.labelSenderID.AutoSize = true;
            this.labelSenderID.Location = new System.Drawing.Point(13, 90);
            this.labelSenderID.Name = "labelSenderID";
            this.labelSenderID.Size = new System.Drawing.Size(58, 13);
            this.labelSenderID.TabIndex = 3;
            this.labelSenderID.Text = "&Sender ID:";
            // 
            // labelParam1
            // 
            this.labelParam1.AutoSize = true;
            this.labelParam1.Location = new System.Drawing.Point(13, 139);
            this.labelParam1.Name = "labelParam1";
            this.labelParam1.Size = new System.Drawing.Size(67, 13);
            this.labelParam1.TabIndex = 6;
            this.labelParam1.Text = "Parameter &1:";
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(187, 230);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 22);
            this.buttonCancel.TabIndex = 11;
            this.buttonCancel.Text = "&Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonSenderID
            // 
            this.buttonSenderID.Location = new System.Drawing.Point(228, 104);
            this.buttonSenderID.Name = "buttonSenderID";
            this.buttonSenderID.Size = new System.Drawing.Size(34, 24);
            this.buttonSenderID.TabIndex = 5;
            this.buttonSenderID.Text = "...";
            this.buttonSenderID.UseVisualStyleBackColor = true;
            this.buttonSenderID.Click += new System.EventHandler(this.buttonSenderID_Click);
            // 
            // labelParam2
            // 
            this.labelParam2.AutoSize = true;
            this.labelParam2.Location = new System.Drawing.Point(13, 188);
            this.labelParam2.Name = "labelParam2";
            this.labelParam2.Size = new System.Drawing.Size(67, 13);
            this.labelParam2.TabIndex = 8;
            this.labelParam2.Text = "&Parameter &2:";
            // 
            // comboBoxParam1
            // 
            this.comboBoxParam1.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.comboBoxParam1.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.comboBoxParam1.FormattingEnabled = true;
            this.comboBoxParam1.Location = new System.Drawing.Point(16, 155);
            this.comboBoxParam1.Name = "comboBoxParam1";
            this.comboBoxParam1.Size = new System.Drawing.Size(246, 21);
            this.comboBoxParam1.TabIndex = 7;
            // 
            // comboBoxParam2
            // 
            this.comboBoxParam2.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.comboBoxParam2.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.comboBoxParam2.FormattingEnabled = true;
            this.comboBoxParam2.Location = new System.Drawing.Point(16, 204);
            this.comboBoxParam2.Name = "comboBoxParam2";
            this.comboBoxParam2.Size = new System.Drawing.Size(246, 21);
            this.comboBoxParam2.TabIndex = 9;
            // 
            // comboBoxSender
            // 
            this.comboBoxSender.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.comboBoxSender.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.comboBoxSender.FormattingEnabled = true;
            this.comboBoxSender.Location = new System.Drawing.Point(16, 106);
            this.comboBoxSender.Name = "comboBoxSender";
            this.comboBoxSender.Size = new System.Drawing.Size(206, 21);
            this.comboBoxSender.TabIndex = 4;
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(106, 230);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 10;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // DlgCreateSTXCommand
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.comboBoxSender);
            this.Controls.Add(this.labelParam2);
            this.Controls.Add(this.buttonSenderID);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.labelParam1);
            this.Controls.Add(this.labelSenderID);
            this.Controls.Add(this.labelDescription);
            this.Controls.Add(this.labelFunctionName);
            this.Controls.Add(this.comboBoxParam1);
            this.Controls.Add(this.comboBoxParam2);
            this.Controls.Add(this.comboBoxFunctionName);
            this.MinimumSize = new System.Drawing.Size(285, 270);
            this.Name = "DlgCreateSTXCommand";
            this.Size = new System.Drawing.Size(285, 270);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ComboBox comboBoxFunctionName;
        private System.Windows.Forms.Label labelFunctionName;
        private System.Windows.Forms.Label labelDescription;
        private System.Windows.Forms.Label labelSenderID;
        private System.Windows.Forms.Label labelParam1;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonSenderID;
        private System.Windows.Forms.Label labelParam2;
        /// <summary>
        /// Its Items double as the local-variable list that IsLocalVar checks for all three fields.
        /// </summary>
        private System.Windows.Forms.ComboBox comboBoxParam1;
        private System.Windows.Forms.ComboBox comboBoxParam2;
        private System.Windows.Forms.ComboBox comboBoxSender;
        private System.Windows.Forms.Button buttonOK;
    }
}
