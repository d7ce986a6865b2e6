/*
 * Implements the dialog that reads a CallSTXFunctionEx command from the host, lets the user edit
 * the function name and up to three value/type pairs, and writes the rebuilt command back. OnLoad
 * binds the saved function-name list and then calls ReadJVSParameter, which parses the XML from
 * m_CallbackSink.GetDlgParam and fills the combos. Typing into a parameter combo triggers
 * SetComboType, which guesses a type once until the text is cleared. On OK, buttonOk_Click checks
 * the name and each pair through ValidateComboParams, which may wrap literals in quotes in place.
 * WriteJVSParameter then sends the command through SetDlgParam, and SaveSettings persists the
 * function names.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using System.Diagnostics;
using System.Text;
using System.Text.RegularExpressions;
using Solnolia.JVDotNetApplications.LibMgrClient.Classes;
using Solnolia.JVDotNetApplications.Dialogs.Base;

namespace Solnolia.JVDotNetApplications.Dialogs
{
    namespace CreateSTXCommandEx
    {
        [ComVisible(false)]
        public partial class DlgCreateSTXCommandEx : DlgUserControlBase
        {

            #region Public Members

            /// <summary>
            /// Only the getter is overridden, and it always reports DialogTitle.
            /// </summary>
            public override string Text
            {
                get { return DialogTitle; }
            }
            #endregion

            #region Protected Members

            /// <summary>
            /// Filled from the Name attribute of each Vars/Var element. ValidateComboParams accepts
            /// these names as parameter values. m_listTypes holds the three type entries in the
            /// order 0 long, 1 double, 2 const ref string, and SetComboType and the switch in
            /// ValidateComboParams depend on that order.
            /// </summary>
            protected List<string> m_listVars = new List<string>();
            protected List<string> m_listTypes = new List<string>();

            #endregion

            #region Private Members
            /// <summary>
            /// Overwritten from the HasEventContext property: 0 means false and any other integer
            /// means true. It is passed to each ValidateComboParams call.
            /// </summary>
            private bool m_bHasEventContext = true;
            /// <summary>
            /// True means the next non-empty text in the matching parameter combo may choose a type
            /// automatically. It is cleared after one guess or when ReadJVSParameter sets the type
            /// from the command, and set again when the text becomes empty.
            /// </summary>
            private bool m_bCombo1TypeNeedsAutoSet = true;
            private bool m_bCombo2TypeNeedsAutoSet = true;
            private bool m_bCombo3TypeNeedsAutoSet = true;
            #endregion


            #region Public Methods

            #region Constructors
            /// <summary>
            /// Only builds the controls. Data is loaded later, in OnLoad.
            /// </summary>
            public DlgCreateSTXCommandEx()
            {
                this.InitializeComponent();
            }
            #endregion

            protected override void OnLoad(EventArgs e)
            {
                base.OnLoad(e);
                // With no callback sink there is nothing to read from or write to, so the dialog
                // cancels at once.
                if(m_CallbackSink == null )
                {
                    OnCancel();
                    return;
                }

                try 
                {
                    // The list must be bound before ReadJVSParameter runs, because
                    // LoadFunctionNameList returns early while m_FunctionNamesList is null.
                    m_FunctionNamesList = JVDotNetApplications.Properties.Settings.Default.DlgCreateSTXCommandFunctionNameColl;
                    m_FunctionNamesList.MaxItems = JVDotNetApplications.Properties.Settings.Default.DlgCreateStxCommandFunctionNameMaxItems;
                    m_FunctionNamesList.SerializableClassName = DialogTitle;
                    m_FunctionNamesList.RaiseListChangedEvents = true;

                    
                    ReadJVSParameter();
                }
                catch (Exception exptn)
                {
                    // Errors are only traced, so the dialog stays open with whatever had been
                    // filled in so far.
                    Trace.WriteLine(exptn.ToString());
                }

            }

            #endregion

            #region Public Properties
            /// <summary>
            /// Exposes the buttons to the base class as the dialog's accept and cancel controls.
            /// </summary>
            public override System.Windows.Forms.IButtonControl OKButton
            {
                get { return buttonOk; }
            }

            public override System.Windows.Forms.IButtonControl CancelButton
            {
                get { return buttonCancel; }
            }

            #endregion

            #region Private Methods
            /// <summary>
            /// Merges names from the host's FunctionList into the saved list and then copies every
            /// non-empty saved name into the sorted combo. For input " A"," B","A", the trimmed
            /// names A and B are added once, and the second A is skipped by the Contains check.
            /// </summary>
            private void LoadFunctionNameList(string[] asItems)
            {
                if (asItems == null || m_FunctionNamesList == null)
                    return;

                // An empty array adds nothing and leaves m_bModified unchanged, but the combo is
                // still filled from the saved list below.
                if (asItems.Length > 0)
                {
                    string s = null;
                    foreach (string item in asItems)
                    {
                        if (!string.IsNullOrEmpty(item))
                        {
                            s = item.Trim();
                            if (!string.IsNullOrEmpty(s) && !m_FunctionNamesList.Contains(s))
                            {
                                m_FunctionNamesList.Add(s);
                                this.m_bModified = true;
                            }
                        }
                    }
                }

                // Names saved in earlier sessions are shown as well, not just the names from this
                // command.
                foreach (string item in m_FunctionNamesList)
                {
                    if (!string.IsNullOrEmpty(item))
                        comboBoxFunctionName.Items.Add(item);
                }
            }

            /// <summary>
            /// Remembers the chosen name for the next opening. A selected list item wins; otherwise
            /// the trimmed typed text is used. If there is neither, the previous value is kept.
            /// </summary>
            private void SaveSettings()
            {
                if (comboBoxFunctionName.SelectedIndex >= 0)
                    m_LastUsedFunctionName = comboBoxFunctionName.SelectedItem.ToString();
                else if (!string.IsNullOrEmpty(comboBoxFunctionName.Text))
                    m_LastUsedFunctionName = comboBoxFunctionName.Text.Trim();

                // buttonOk_Click calls this only after confirming that the name is non-empty, so
                // m_LastUsedFunctionName is set on that path.
                if (m_FunctionNamesList != null && !m_FunctionNamesList.Contains(m_LastUsedFunctionName))
                {
                    m_FunctionNamesList.Add(m_LastUsedFunctionName);
                    this.m_bModified = true;
                }

                if (this.m_bModified)
                    JVDotNetApplications.Properties.Settings.Default.Save();
            }


            /// <summary>
            /// Resets the three type combos, then reads the XML: the Cmd property's value,
            /// HasEventContext, the comma-separated FunctionList and the Vars/Var names. If a
            /// command is present, it is split on commas to fill the name and up to three pairs.
            /// Otherwise the first parameter defaults to SenderID.
            /// </summary>
            private void ReadJVSParameter()
            {
                string strCallBackSink = m_CallbackSink.GetDlgParam();
                m_listTypes.Clear();
                m_listTypes.Add("long");
                m_listTypes.Add("double");
                m_listTypes.Add("const ref string");
                // The DataSource replaces the items set by the designer with m_listTypes, and each
                // combo gets its own array copy. SelectedIndex -1 leaves no type chosen.
                comboBoxParamType1.DropDownStyle = ComboBoxStyle.DropDownList;
                comboBoxParamType1.DataSource = m_listTypes.ToArray();
                comboBoxParamType1.SelectedIndex = -1;

                comboBoxParamType2.DropDownStyle = ComboBoxStyle.DropDownList;
                comboBoxParamType2.DataSource = m_listTypes.ToArray();
                comboBoxParamType2.SelectedIndex = -1;

                comboBoxParamType3.DropDownStyle = ComboBoxStyle.DropDownList;
                comboBoxParamType3.DataSource = m_listTypes.ToArray();
                comboBoxParamType3.SelectedIndex = -1;

                // Without a parameter string, the combos stay empty and the SenderID default below
                // is not applied.
                if (string.IsNullOrEmpty(strCallBackSink))
                    return;
                string parameter = "";
                m_xmlDoc = new XmlDocument();
                try
                {
                    m_xmlDoc.LoadXml(strCallBackSink);

                    XmlNode node = m_xmlDoc.DocumentElement.SelectSingleNode("Property[@Name='Cmd']/Value ");
                    if (node != null) parameter = node.InnerText;

                    XmlNode nodeBHasEventContext = m_xmlDoc.DocumentElement.SelectSingleNode("Property[@Name='HasEventContext']/Value ");
                    // Non-numeric text makes Convert.ToInt32 throw, and the catch below then skips
                    // the rest of the reading.
                    if (nodeBHasEventContext != null) m_bHasEventContext = (Convert.ToInt32(nodeBHasEventContext.InnerText) == 0) ? false : true;

                    XmlNode nodeFuncList = m_xmlDoc.DocumentElement.SelectSingleNode("FunctionList");
                    if (nodeFuncList != null)
                        this.LoadFunctionNameList(nodeFuncList.InnerText.Split(new char[] { ','}, StringSplitOptions.RemoveEmptyEntries));

                    //Collect all variables
                    XmlNodeList nodeVars = m_xmlDoc.DocumentElement.SelectNodes("Vars/Var");
                    foreach (XmlNode vars in nodeVars)
                    {
                        XmlElement elementVar = (XmlElement)vars;
                        // A Var without a Name attribute makes this line throw, which also ends
                        // the reading through the catch.
                        string varValue = elementVar.Attributes[ParamValue].InnerText;
                        m_listVars.Add(varValue);
                        comboBoxParam1.Items.Add(varValue);
                        comboBoxParam2.Items.Add(varValue);
                        comboBoxParam3.Items.Add(varValue);
                    }

                    if (!string.IsNullOrEmpty(parameter))
                    {
                        // For example, CallSTXFunctionEx ( F, "1", long ) splits into
                        // "CallSTXFunctionEx ( F", " \"1\"" and " long )". The first element is
                        // reduced to "F" by the steps below.
                        string[] sParametersInJVS = parameter.Split(',');

					    //Use first object in array to store cmd
					    if (sParametersInJVS.Length > 0)
					    {
						    sParametersInJVS[0] = sParametersInJVS[0].Replace(JVSCommand, " "); // -> Seperate command from Functionname
						    sParametersInJVS[0] = sParametersInJVS[0].Replace('(', ' ');		// -> Delete possible ( on left side.

						    comboBoxFunctionName.Text = sParametersInJVS[0].Trim();
					    }

                        // If the command carried no name, the name from the previous opening is
                        // used instead.
                        if (comboBoxFunctionName.Text.Trim().Length < 1
                            && !string.IsNullOrEmpty(m_LastUsedFunctionName))
                            comboBoxFunctionName.Text = m_LastUsedFunctionName;

					    // i starts at a value element and is incremented to its type element
					    // inside the body, so types sit at indices 2, 4 and 6, which select combos
					    // 1 to 3. In the example, i=1 gives the value 1 (quotes turned into spaces
					    // and trimmed). i=2 is the last element, so its ')' is removed, leaving
					    // long.
					    for (int i = 1; i < sParametersInJVS.Length; i++)
					    {
						    // Requires a type element after the value, so a trailing value with no
						    // type is ignored.
						    if (sParametersInJVS.Length > (i + 1)) // Avoid acces that's out of range.
						    {
							    string sJVSParam = sParametersInJVS[i].Replace('"', ' ');
							    sJVSParam = sJVSParam.Trim();
							    i++;

							    if (i == (sParametersInJVS.Length -1)) // Remove possible ) in the last element (Type)
                                {
								    sParametersInJVS[i] = sParametersInJVS[i].Replace(')', ' ');
							    }

							    string sJVSTypeParam = sParametersInJVS[i].Trim();
								
							    // The pair SenderID with type text "1" is read as type long.
							    if (sJVSParam == "SenderID" && sJVSTypeParam == "1")  sJVSTypeParam = "long";

							    switch (i)
							    {
								    case 2:
									    // Setting Text fires comboBoxParam1_TextChanged, which may
									    // guess a type. The next line then replaces that guess
									    // with the parsed type.
									    this.comboBoxParam1.Text = sJVSParam;
									    // IndexOf returns -1 for a type that is not among the
									    // three entries, which leaves the type blank.
									    this.comboBoxParamType1.SelectedIndex = this.comboBoxParamType1.Items.IndexOf(sJVSTypeParam);
                                        m_bCombo1TypeNeedsAutoSet = false;
									    break;

								    case 4:
									    this.comboBoxParam2.Text = sJVSParam;
									    this.comboBoxParamType2.SelectedIndex = this.comboBoxParamType2.Items.IndexOf(sJVSTypeParam);
                                        m_bCombo2TypeNeedsAutoSet = false;
									    break;

								    case 6:
									    this.comboBoxParam3.Text = sJVSParam;
									    this.comboBoxParamType3.SelectedIndex = this.comboBoxParamType3.Items.IndexOf(sJVSTypeParam);
                                        m_bCombo3TypeNeedsAutoSet = false;
									    break;

								    default:
									    System.Windows.Forms.MessageBox.Show("At the moment only 3 parameteres are possible", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
									    break;
							    }

							    // Stops after the third pair (i = 6), so any further pairs are
							    // dropped.
							    if (i > 5)
							    {
								    break;
							    }
						    }
					    } // End: for (int i = 1; i < sParametersInJVS.Length; i++)
                        // Returning here skips the SenderID default, which applies only when the
                        // XML has no command.
                        return;
                    }
                    //  This part is excuted if no command was found:
                    if (this.comboBoxParam1.Text.Trim().Length < 1)
                    {
                        // The default first pair is SenderID with index 0, which is long.
                        this.comboBoxParam1.Text = "SenderID";
                        comboBoxParamType1.SelectedIndex = 0;
                    }

                    this.comboBoxParamType2.SelectedIndex = -1;
                    this.comboBoxParamType3.SelectedIndex = -1;
                }
                catch (Exception exptn)
                {
                    Trace.WriteLine(exptn.ToString());
                }
            }

            /// <summary>
            /// A pair is written only when its value text is non-empty. The type text is written as
            /// shown and may be empty. Values arrive here already quoted by ValidateComboParams, so
            /// 5 typed as long becomes: CallSTXFunctionEx ( F, "5", long )
            /// </summary>
            private void WriteJVSParameter()
            {
                StringBuilder strB = new StringBuilder(50);
                strB.Append(JVSStartCommand);
                strB.Append(comboBoxFunctionName.Text);

                // For each parameter.
                if (comboBoxParam1.Text.Length > 0)
                {
                    strB.Append(ParamSeparator);
                    strB.Append(comboBoxParam1.Text);
                    strB.Append(ParamSeparator);
                    strB.Append(comboBoxParamType1.Text);
                }

                if (comboBoxParam2.Text.Length > 0)
                {
                    strB.Append(ParamSeparator);
                    strB.Append(comboBoxParam2.Text);
                    strB.Append(ParamSeparator);
                    strB.Append(comboBoxParamType2.Text);
                }

                if (comboBoxParam3.Text.Length > 0)
                {
                    strB.Append(ParamSeparator);
                    strB.Append(comboBoxParam3.Text);
                    strB.Append(ParamSeparator);
                    strB.Append(comboBoxParamType3.Text);
                }
                strB.Append(JVSEndCommand);
                m_CallbackSink.SetDlgParam(strB.ToString());
            }

			/// <summary>
			/// The designer gives buttonOk DialogResult.OK. This handler sets
			/// ParentForm.DialogResult to OK only on success and to None otherwise, which keeps the
			/// form open.
			/// </summary>
			private void buttonOk_Click(object sender, EventArgs e)
            {
                try
                {
                    if (!string.IsNullOrEmpty(comboBoxFunctionName.Text))
                        comboBoxFunctionName.Text = comboBoxFunctionName.Text.Trim();

                    // The name must consist of one or more word characters, with no spaces or
                    // punctuation.
                    if (string.IsNullOrEmpty(comboBoxFunctionName.Text)
                        || !Regex.IsMatch(comboBoxFunctionName.Text.Trim(), @"^\w+$"))
                        throw new WarningException("Error in Attribute Functionname: Empty or invalid syntax." + Environment.NewLine + "\tPossible Characters: [a-zA-Z_0-9]");

                    // Check each Param
                    if (   this.ValidateComboParams(this.comboBoxParam1, this.comboBoxParamType1, 1, this.m_listVars, this.m_bHasEventContext)
                        && this.ValidateComboParams(this.comboBoxParam2, this.comboBoxParamType2, 2, this.m_listVars, this.m_bHasEventContext)
                        && this.ValidateComboParams(this.comboBoxParam3, this.comboBoxParamType3, 3, this.m_listVars, this.m_bHasEventContext))
                    {
                        // Reached only when all three pairs pass. The && chain stops at the first
                        // failure, so later pairs are not validated or quoted. The command is
                        // written before the settings are saved.
                        WriteJVSParameter();
                        SaveSettings();
						this.ParentForm.DialogResult = DialogResult.OK;
						return;
                    } // else Param Invalid		

                }
                catch (WarningException wExptn)
                {
                    MessageBox.Show(wExptn.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (Exception exptn)
                {
                    Trace.WriteLine(exptn.ToString());
                }
				// Every failure path, whether a warning, an unexpected exception or an invalid
				// pair, ends here.
				this.ParentForm.DialogResult = DialogResult.None;
            }

            /// <summary>
            /// Returns true when a pair is acceptable, possibly after rewriting comboParam.Text so
            /// that literals are wrapped in double quotes. On a warning it shows the message,
            /// strips the quotes, clears the type and returns false.
            /// </summary>
            protected bool ValidateComboParams(ComboBox comboParam, ComboBox comboType, int nNo, List<string> varList, bool bHasEventContext)
            {
                try
                {
                    // A type chosen with no value is an error. An empty value with no type reaches
                    // case -1 and is accepted.
                    if (string.IsNullOrEmpty(comboParam.Text) && comboType.SelectedIndex >= 0)
                        throw new WarningException(
                            "Error in Parameter " + nNo.ToString() + ":" + Environment.NewLine
                            + "Valid Syntax:" + Environment.NewLine
                            + "\t1. A numeric ObjectID "+ Environment.NewLine
                            + "\t2. Local Variable name" + Environment.NewLine
                            + "\t3. A variable name");

                    comboParam.Text = comboParam.Text.Trim();
                    comboType.Text = comboType.Text.Trim();
                    if (this.m_listVars.Contains(comboType.Text))
                        return true;

                    bool bIsValid = false;
                    long lValue;
                    double dValue;
                    string sTmp;

                    // Check type Integer
                    switch (comboType.SelectedIndex)
                    {
                        // Index 0 is long. A value that parses, such as 42, becomes "42" with
                        // quotes.
                        case 0: // Integer
                            if (long.TryParse(comboParam.Text, out lValue))
                            {
                                comboParam.Text = comboParam.Text.Replace(",", ".");
                                comboParam.Text = "\"" + comboParam.Text + "\"";
                                bIsValid = true;
                            }
                            break;

                        // Index 1 is double. Commas become dots before parsing with
                        // NumberStyles.Number and the current culture, so 1,5 is tested and stored
                        // as "1.5".
                        case 1: // Double
                            sTmp = comboParam.Text;
                            sTmp = sTmp.Replace(",", ".");
                            if (double.TryParse(sTmp, NumberStyles.Number, null, out dValue))
                            {
                                sTmp = sTmp.Replace(",", ".");
                                comboParam.Text = "\"" + sTmp + "\"";
                                bIsValid = true;
                            }
                            break;

                        // Index 2 is the string type and is always valid. Free-typed text
                        // (SelectedIndex -1) is quoted with commas turned into dots, so a,b
                        // becomes "a.b". A value picked from the variable list stays unquoted.
                        case 2: // String
                            bIsValid = true;
                            if(comboParam.SelectedIndex == -1)
                            {
                                comboParam.Text = comboParam.Text.Replace(",", ".");
                                comboParam.Text = "\"" + comboParam.Text + "\"";
                            }
                            break;
                        // With no type selected, the pair is accepted unchanged, and
                        // WriteJVSParameter still writes a non-empty value with an empty type.
                        case -1: // no value selected
                            return true;

                        default:
                            return false;
                    }

                    // Only failed long or double parses reach this point. The value is still
                    // accepted if it equals a known variable name exactly (case-sensitive), or if
                    // it is SenderID typed as long.
                    if (!bIsValid)
                    {
                        bool bIsLocalVar = false;
                        foreach (string varName in varList)
                        {
                            if (comboParam.Text.Equals(varName))
                                bIsLocalVar = true;
                        }

                        if (!bIsLocalVar)
                        {
                            bool bIsSenderID = comboParam.Text.Equals("SenderID");
                            bIsLocalVar = bIsSenderID;

                            if (bIsSenderID && comboType.SelectedIndex != 0)
                                throw new WarningException("Error in Parameter " + nNo + ":" + Environment.NewLine
                                            + "variable SenderID should be Type 'long'");
                        }
                            
                        if (!bIsLocalVar)
                            throw new WarningException("Error in Parameter " + nNo + ":" + Environment.NewLine
                                    + "Valid Syntax:" + Environment.NewLine
                                    + "\t1. The SenderID " + Environment.NewLine
                                    + "\t2. A local Variable name" + Environment.NewLine
                                    + "\t3. A valid param that's a " + comboType.Text);
                    }
                }
                catch (WarningException wExptn )
                {
                    // Strips the quotes added above so the user sees the raw value again.
                    comboParam.Text = comboParam.Text.Trim(new char[] { '"' });
                    MessageBox.Show(wExptn.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    comboType.SelectedIndex = -1;
                    return false;
                }
                catch (Exception exptn)
                {
                    Trace.WriteLine(exptn.ToString());
                    // Unexpected errors clear both the value and the type.
                    comboParam.Text = string.Empty;
                    comboType.SelectedIndex = -1;
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Compares the trimmed value with each trimmed item, ignoring case. Items are treated
            /// as strings.
            /// </summary>
            protected static bool IsLocalVar(ComboBox comboBox, string sValue)
            {
                sValue = sValue.Trim();
                foreach (string item in comboBox.Items)
                {
                    if (sValue.Equals(item.Trim(), StringComparison.OrdinalIgnoreCase))
                        return true;
                }
                return false;
            }

            /// <summary>
            /// Each handler passes its own auto-set flag by ref, so a guess in one parameter combo
            /// does not affect the others.
            /// </summary>
            private void comboBoxParam1_TextChanged(object sender, EventArgs e)
            {
                SetComboType(this.comboBoxParamType1, this.comboBoxParam1.Text, ref this.m_bCombo1TypeNeedsAutoSet);
            }

            private void comboBoxParam2_TextChanged(object sender, EventArgs e)
            {
                SetComboType(this.comboBoxParamType2, this.comboBoxParam2.Text, ref this.m_bCombo2TypeNeedsAutoSet);
            }

            private void comboBoxParam3_TextChanged(object sender, EventArgs e)
            {
                SetComboType(this.comboBoxParamType3, this.comboBoxParam3.Text, ref this.m_bCombo3TypeNeedsAutoSet);
            }

            /// <summary>
            /// Try to set the combo type according to the value in the comboParam
            /// </summary>
            /// <param name="comboType"></param>
            /// <param name="sValue"></param>
            private static void SetComboType(ComboBox comboType, string sValue, ref bool bNeedsAutoSet)
            {
                // Clearing the text removes the type and allows the next entry to be guessed
                // again.
                if (sValue == string.Empty)
                {
                    bNeedsAutoSet = true;
                    comboType.SelectedIndex = -1;
                    return;
                }

                // Guesses only once: SenderID or an integer gives 0 (long), another number under
                // the current culture gives 1 (double), and anything else gives 2 (const ref
                // string). After that, the flag stays false so further typing does not override
                // the user's choice until the text is cleared.
                if (bNeedsAutoSet == true)
                {
                    if (sValue == "SenderID")
                        comboType.SelectedIndex = 0;
                    else
                    {
                        double dValue;
                        long lValue;
                        if (long.TryParse(sValue, out lValue))
                            comboType.SelectedIndex = 0;
                        else if (double.TryParse(sValue, out dValue))
                            comboType.SelectedIndex = 1;
                        else
                            comboType.SelectedIndex = 2;
                    }
                    bNeedsAutoSet = false;
                }
            }
            #endregion

            /// <summary>
            /// Disposes the designer's components container before the base cleanup.
            /// </summary>
            protected override void Dispose( bool disposing )
            {
                if( disposing && (components != null) )
                {
                    components.Dispose();
                }
                base.Dispose( disposing );
            }

            #region Auto generated Code
            /// <summary>
            /// Required method for Designer support - do not modify
            /// the contents of this method with the code editor.
            /// </summary>
            private void InitializeComponent()
            {
                this.labelDescription = new System.Windows.Forms.Label();
                this.labelFunctionName = new System.Windows.Forms.Label();
                this.comboBoxFunctionName = new System.Windows.Forms.ComboBox();
                this.comboBoxParam1 = new System.Windows.Forms.ComboBox();
                this.labelParam1 = new System.Windows.Forms.Label();
                this.comboBoxParamType1 = new System.Windows.Forms.ComboBox();
                this.comboBoxParamType2 = new System.Windows.Forms.ComboBox();
                this.labelParam2 = new System.Windows.Forms.Label();
                this.comboBoxParam2 = new System.Windows.Forms.ComboBox();
                this.comboBoxParamType3 = new System.Windows.Forms.ComboBox();
                this.label2 = new System.Windows.Forms.Label();
                this.comboBoxParam3 = new System.Windows.Forms.ComboBox();
                this.buttonOk = new System.Windows.Forms.Button();
                this.buttonCancel = new System.Windows.Forms.Button();
                this.SuspendLayout();
                // 
                // labelDescription
                // 
                this.labelDescription.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                this.labelDescription.Location = new System.Drawing.Point(19, 21);
                this.labelDescription.Name = "labelDescription";
                this.labelDescription.Size = new System.Drawing.Size(249, 19);
                this.labelDescription.TabIndex = 1;
                this.labelDescription.Text = "CallSTXFunctionEx(...)";
                // 
                // labelFunctionName
                // 
                this.labelFunctionName.AutoSize = true;
                this.labelFunctionName.Location = new System.Drawing.Point(6, 74);
                this.labelFunctionName.Name = "labelFunctionName";
                this.labelFunctionName.Size = new System.Drawing.Size(62, 13);
                this.labelFunctionName.TabIndex = 3;
                this.labelFunctionName.Text = "&FuncName:";
                // 
                // comboBoxFunctionName
                // 
                this.comboBoxFunctionName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
                this.comboBoxFunctionName.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
                this.comboBoxFunctionName.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
                this.comboBoxFunctionName.FormattingEnabled = true;
                this.comboBoxFunctionName.Location = new System.Drawing.Point(76, 71);
                this.comboBoxFunctionName.Name = "comboBoxFunctionName";
                this.comboBoxFunctionName.Size = new System.Drawing.Size(236, 21);
                this.comboBoxFunctionName.Sorted = true;
                this.comboBoxFunctionName.TabIndex = 4;
                // 
                // comboBoxParam1
                // 
                this.comboBoxParam1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
                this.comboBoxParam1.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
                this.comboBoxParam1.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
                this.comboBoxParam1.FormattingEnabled = true;
                this.comboBoxParam1.Location = new System.Drawing.Point(58, 111);
                this.comboBoxParam1.Name = "comboBoxParam1";
                this.comboBoxParam1.Size = new System.Drawing.Size(183, 21);
                this.comboBoxParam1.TabIndex = 8;
                this.comboBoxParam1.TextChanged += new System.EventHandler(this.comboBoxParam1_TextChanged);
                // 
                // labelParam1
                // 
                this.labelParam1.AutoSize = true;
                this.labelParam1.Location = new System.Drawing.Point(6, 114);
                this.labelParam1.Name = "labelParam1";
                this.labelParam1.Size = new System.Drawing.Size(46, 13);
                this.labelParam1.TabIndex = 9;
                this.labelParam1.Text = "Param1:";
                // 
                // comboBoxParamType1
                // 
                this.comboBoxParamType1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
                this.comboBoxParamType1.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
                this.comboBoxParamType1.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
                this.comboBoxParamType1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
                this.comboBoxParamType1.FormattingEnabled = true;
                this.comboBoxParamType1.Items.AddRange(new object[] {
            "string",
            "long",
            "double"});
                this.comboBoxParamType1.Location = new System.Drawing.Point(238, 111);
                this.comboBoxParamType1.Name = "comboBoxParamType1";
                this.comboBoxParamType1.Size = new System.Drawing.Size(74, 21);
                this.comboBoxParamType1.TabIndex = 10;
                // 
                // comboBoxParamType2
                // 
                this.comboBoxParamType2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
                this.comboBoxParamType2.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
                this.comboBoxParamType2.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
                this.comboBoxParamType2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
                this.comboBoxParamType2.FormattingEnabled = true;
                this.comboBoxParamType2.Items.AddRange(new object[] {
            "string",
            "long",
            "double"});
                this.comboBoxParamType2.Location = new System.Drawing.Point(238, 133);
                this.comboBoxParamType2.Name = "comboBoxParamType2";
                this.comboBoxParamType2.Size = new System.Drawing.Size(74, 21);
                this.comboBoxParamType2.TabIndex = 13;
                // 
                // labelParam2
                // 
                this.labelParam2.AutoSize = true;
                this.labelParam2.Location = new System.Drawing.Point(6, 136);
                this.labelParam2.Name = "labelParam2";
                this.labelParam2.Size = new System.Drawing.Size(46, 13);
                this.labelParam2.TabIndex = 12;
                this.labelParam2.Text = "Param2:";
                // 
                // comboBoxParam2
                // 
                this.comboBoxParam2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
                this.comboBoxParam2.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
                this.comboBoxParam2.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
                this.comboBoxParam2.FormattingEnabled = true;
                this.comboBoxParam2.Location = new System.Drawing.Point(58, 133);
                this.comboBoxParam2.Name = "comboBoxParam2";
                this.comboBoxParam2.Size = new System.Drawing.Size(183, 21);
                this.comboBoxParam2.TabIndex = 11;
                this.comboBoxParam2.TextChanged += new System.EventHandler(this.comboBoxParam2_TextChanged);
                // 
                // comboBoxParamType3
                // 
                this.comboBoxParamType3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
                this.comboBoxParamType3.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
                this.comboBoxParamType3.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
                this.comboBoxParamType3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
                this.comboBoxParamType3.FormattingEnabled = true;
                this.comboBoxParamType3.Items.AddRange(new object[] {
            "string",
            "long",
            "double"});
                this.comboBoxParamType3.Location = new System.Drawing.Point(238, 156);
                this.comboBoxParamType3.Name = "comboBoxParamType3";
                this.comboBoxParamType3.Size = new System.Drawing.Size(74, 21);
                this.comboBoxParamType3.TabIndex = 16;
                // 
                // label2
                // 
                this.label2.AutoSize = true;
                this.label2.Location = new System.Drawing.Point(6, 159);
                this.label2.Name = "label2";
                this.label2.Size = new System.Drawing.Size(46, 13);
                this.label2.TabIndex = 15;
                this.label2.Text = "Param3:";
                // 
                // comboBoxParam3
                // 
                this.comboBoxParam3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
                this.comboBoxParam3.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
                this.comboBoxParam3.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
                this.comboBoxParam3.FormattingEnabled = true;
                this.comboBoxParam3.Location = new System.Drawing.Point(58, 156);
                this.comboBoxParam3.Name = "comboBoxParam3";
                this.comboBoxParam3.Size = new System.Drawing.Size(183, 21);
                this.comboBoxParam3.TabIndex = 14;
                this.comboBoxParam3.TextChanged += new System.EventHandler(this.comboBoxParam3_TextChanged);
                // 
                // buttonOk
                // 
                this.buttonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
                this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.buttonOk.Location = new System.Drawing.Point(156, 204);
                this.buttonOk.Name = "buttonOk";
                this.buttonOk.Size = new System.Drawing.Size(75, 23);
                this.buttonOk.TabIndex = 17;
                this.buttonOk.Text = "OK";
                this.buttonOk.UseVisualStyleBackColor = true;
                this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
                // 
                // buttonCancel
                // 
                this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
                this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                this.buttonCancel.Location = new System.Drawing.Point(237, 204);
                this.buttonCancel.Name = "buttonCancel";
                this.buttonCancel.Size = new System.Drawing.Size(75, 22);
                this.buttonCancel.TabIndex = 18;
                this.buttonCancel.Text = "&Cancel";
                this.buttonCancel.UseVisualStyleBackColor = true;
                // 
                // DlgCreateSTXCommandEx
                // 
                this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
                this.Controls.Add(this.buttonOk);
                this.Controls.Add(this.buttonCancel);
                this.Controls.Add(this.comboBoxParamType3);
                this.Controls.Add(this.label2);
                this.Controls.Add(this.comboBoxParam3);
                this.Controls.Add(this.comboBoxParamType2);
                this.Controls.Add(this.labelParam2);
                this.Controls.Add(this.comboBoxParam2);
                this.Controls.Add(this.comboBoxParamType1);
                this.Controls.Add(this.labelParam1);
                this.Controls.Add(this.comboBoxParam1);
                this.Controls.Add(this.labelFunctionName);
                this.Controls.Add(this.comboBoxFunctionName);
                this.Controls.Add(this.labelDescription);
                this.MinimumSize = new System.Drawing.Size(350, 260);
                this.Name = "DlgCreateSTXCommandEx";
                this.Size = new System.Drawing.Size(350, 260);
                this.ResumeLayout(false);
                this.PerformLayout();

            }

            #endregion
        }

    }
}
