/*
 * Holds the constants, control references and shared state for the dialog that edits a
 * CallSTXFunctionEx command. The text fragments below are joined to rebuild the command, and the
 * group names are assembled into the parsing pattern. The function-name list is tied to
 * application settings, and the last used name sits in a static field, so it carries over to the
 * next instance of the dialog opened in the same process.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using Solnolia.JVDotNetApplications.LibMgrClient.Classes;


namespace Solnolia.JVDotNetApplications.Dialogs
{
    namespace CreateSTXCommandEx
    {
        public partial class DlgCreateSTXCommandEx
        {
            #region Constants

            /// <summary>
            /// Serves both as the dialog's Text and as the SerializableClassName given to the saved
            /// function-name list in OnLoad.
            /// </summary>
            private const string DialogTitle = "CallSTXFunctionEx";
            private const int MaxSavedFunctionNames = 20;

            private const string JVSCommand = "CallSTXFunctionEx";
            /// <summary>
            /// WriteJVSParameter joins these three pieces. For name F with one pair "1"/long it
            /// produces: CallSTXFunctionEx ( F, "1", long )
            /// </summary>
            private const string JVSStartCommand = "CallSTXFunctionEx ( ";
            private const string ParamSeparator = ", ";
            private const string JVSEndCommand = " )";

            /// <summary>
            /// These names label the groups in m_JVSParamPattern. ParamValue ("Name") is also the
            /// attribute read from each Vars/Var element in ReadJVSParameter.
            /// </summary>
            private const string FunctionNameGroup = "FunctionName";
            private const string ParamPair = "ParamPair";
            private const string ParamValue = "Name";
            private const string ParamType = "Type";
            /// <summary>
            /// An alternation of type keywords, inserted as-is into the pattern's Type group.
            /// </summary>
            private const string ParamTypes = "long|double|ref string";

            // Define regular expresions for parsing the sting found in the JVS between CallSTXFunctionEx and the closing parentheses
            // Order of parameters is important !!
            // eg. CallSTXFunctionEx ( FunctionName , "1" , long , "Result" , ref string )
            private static Regex m_JVSParamPattern = new Regex(
                              @"\s*CallSTXFunctionEx\s*\(\s*"
                            + @"(?<" + FunctionNameGroup + @">\w*)\s*(?<" + ParamPair + @">,"
                            + @"\s*(?<" + ParamValue + @">""[\w|\W]*""|""[0-9]*,[0-9]*""|\w*)\s*,"
                            + @"\s*(?<" + ParamType + @">" + ParamTypes + @")\s*){0,}" 
                            + @"\)"
                            , RegexOptions.IgnoreCase | RegexOptions.Singleline
                            );
            
            #endregion

            #region Private Components
            /// <summary>
            /// Required designer variable.
            /// </summary>
            private System.ComponentModel.IContainer components = null;
            private System.Windows.Forms.Label labelDescription;
            private System.Windows.Forms.Label labelFunctionName;
            private System.Windows.Forms.ComboBox comboBoxFunctionName;
            private System.Windows.Forms.ComboBox comboBoxParam1;
            private System.Windows.Forms.Label labelParam1;
            private System.Windows.Forms.ComboBox comboBoxParamType1;
            private System.Windows.Forms.ComboBox comboBoxParamType2;
            private System.Windows.Forms.Label labelParam2;
            private System.Windows.Forms.ComboBox comboBoxParam2;
            private System.Windows.Forms.ComboBox comboBoxParamType3;
            private System.Windows.Forms.Label label2;
            private System.Windows.Forms.ComboBox comboBoxParam3;
            private System.Windows.Forms.Button buttonOk;
            private System.Windows.Forms.Button buttonCancel;
            #endregion

            #region Private Members
            /// <summary>
            /// Holds the XML parsed from the dialog parameter string in ReadJVSParameter.
            /// </summary>
            private	XmlDocument m_xmlDoc;
            /// <summary>
            /// Taken from application settings in OnLoad, so names added here are persisted when
            /// SaveSettings calls Settings.Save.
            /// </summary>
            private SerializableStringBindingList m_FunctionNamesList;
            /// <summary>
            /// Set whenever a name is added to m_FunctionNamesList, so that settings are written
            /// only after an actual change.
            /// </summary>
            private bool m_bModified = false;
            /// <summary>
            /// To preset functionname when reopened during operation
            /// </summary>
            private static string m_LastUsedFunctionName = null;
            #endregion
   }
}
}
