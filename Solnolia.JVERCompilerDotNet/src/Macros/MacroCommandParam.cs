/*
 * Holds one parameter of a macro command: its source text, its value type, and a 32-bit value
 * stored either as int or as float in one IntFloatUnion. SetValue turns text into that value: it
 * resolves indirect references to tags, local variables or extern variables of the command's
 * owner, converts literals according to the type, registers strings in StringMgr and logs errors.
 * Save later writes the type and the int field, after ParseParam resolves mask names left at -1
 * and checks OP variables against compiled objects. Type and CanBeIndirect must be set before
 * SetValue, because it branches on them, and SetValue must run before Save.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

using Solnolia.Common.Components.Conversion;

using Solnolia.JVERCompilerDotNet.Utils;
using Solnolia.JVERCompilerDotNet.Singletons;

namespace Solnolia.JVERCompilerDotNet.Macros
{
    [DebuggerDisplay("Name = {m_sName}, Wert = {m_sValue}, Typ = {m_Type}, CanBeIndirect = {m_bCanBeIndirect}, IsIndirect = {m_bIsIndirect}")]
    public class MacroCommandParam : ISerialize
    {
        /// <summary>
        /// Owning command; RID lookup and error logging go through it, and tag, local-variable and
        /// extern-variable lookups go through its Parent.
        /// </summary>
        protected MacroCommand m_parent;
        protected string m_sName = "";
        /// <summary>
        /// Float and Double cases set floatValue, every other case sets intValue, but Save writes
        /// only intValue for all types.
        /// </summary>
        protected IntFloatUnion m_Value = new IntFloatUnion();
        /// <summary>
        /// Null means no usable value (see HasValidValue); the failure paths in SetValue null it.
        /// </summary>
        protected string m_sValue;
        /// <summary>
        /// Declared type, which SetValue may replace: indirect text becomes Tag, LocalVar or
        /// EventParam, and an OP variable identifier turns Tag into OPVariable.
        /// </summary>
        protected ValueType m_Type;
        protected bool m_bIsIndirect;
        protected bool m_bCanBeIndirect;

        public MacroCommandParam(MacroCommand parent)
        {
            m_parent = parent;
            // Starts at 0, so a parameter that never gets a value is saved as 0.
            m_Value.intValue = 0;
        }

        public MacroCommand Parent
        {
            get
            {
                return m_parent;
            }
        }

        /// <summary>
        /// Asked from the parent command each time, so Parent must be non-null.
        /// </summary>
        public int RID
        {
            get
            {
                return Parent.GetParamRID(this);
            }
        }

        public string Name
        {
            get
            {
                return m_sName;
            }
            set
            {
                m_sName = value;
            }
        }

        public string Value
        {
            get
            {
                // Null maps to "", so an unset value cannot be told from an empty one here; use
                // HasValidValue for that.
                return (m_sValue != null) ? m_sValue : "";
            }
            set
            {
                m_sValue = value;
            }
        }

        /// <summary>
        /// Returns false for null input without changing any state. With CanBeIndirect set: "42" is
        /// kept as a trimmed literal, "\"abc\"" becomes the literal abc, and any other text such as
        /// Speed is an indirect reference that returns true at once without type conversion.
        /// </summary>
        public bool SetValue(string sValue)
        {
            if (sValue == null)
            {
                return false;
            }
            // Cleared so the check after the indirect block can tell whether that block already
            // stored the text.
            m_sValue = null;

            if (m_bCanBeIndirect == true)      // ggf. untersuche auf "Indirekten Parameter"
            {
                m_bIsIndirect = sValue.Length > 0;
                if (MyUtil.IsNumber(sValue))
                {
                    m_sValue = sValue.Trim();
                    m_bIsIndirect = false;
                }
                else if((sValue.Length > 0) && (sValue[0] == '"'))
                {
                    // Trims, then removes every leading and trailing quote character: `  "abc"  `
                    // gives abc, `""x""` gives x.
                    m_sValue = sValue.Trim().TrimStart(new char[] { '"' }).TrimEnd(new char[] { '"' });
                    m_bIsIndirect = false;
                }
                else
                {
                    m_sValue = sValue.Trim();
                    m_bIsIndirect = true;

                    // Order of resolution: a global tag in TagMgr wins, then a local variable of
                    // the command's owner, else the name is registered as an extern variable. A
                    // local variable named like a global tag therefore resolves to the tag. A RID
                    // of 0 or below counts as not found.
                    int tagRid = TagMgr.GetTagRID(m_sValue, false);
                    if (tagRid > 0)
                    {
                        m_Value.intValue = tagRid;
                        m_Type = ValueType.Tag;
                    }
                    else if (Parent.Parent.IsLocalVariable(m_sValue))
                    {
                        m_Value.intValue = Parent.Parent.GetLocalVarRID(m_sValue);
                        m_Type = ValueType.LocalVar;
                    }
                    else
                    {
                        // AddExternVar supplies the RID that is stored; the parameter type becomes
                        // EventParam.
                        m_Value.intValue = Parent.Parent.AddExternVar(m_sValue);
                        m_Type = ValueType.EventParam;
                    }

                    // Indirect parameters always succeed here and skip the type switch and the
                    // error logging below.
                    return true;
                }
            }

            // When CanBeIndirect is false nothing above ran, so the untrimmed input text is kept.
            if (m_sValue == null)
            {
                m_sValue = sValue;
            }

            // showError is cleared by cases that log their own message, so the generic 2208 log
            // below is not written twice.
            bool showError = true;
            bool parameterValid = true;
            // Reset so a failed conversion does not leave the previous value behind.
            m_Value.intValue = 0;


            // In most cases the conversion runs even when the validity check fails, so an invalid
            // value still overwrites the stored number.
            switch (m_Type)
            {
                // Any, Void and Empty store the text as a StringMgr RID with no validity check.
                case ValueType.Any:                 // beliegiger Typ => als String behandeln
                    m_Value.intValue = StringMgr.GetRID(m_sValue, 0);
                    break;

                case ValueType.Bool:
                    parameterValid = JVConvert.CanConvertToBool(m_sValue);
                    m_Value.intValue = JVConvert.toBool(m_sValue) ? 1 : 0;
                    break;

                case ValueType.Int:                 // 4 Byte, signed
                    parameterValid = JVConvert.CanConvertToInt(m_sValue);
                    m_Value.intValue = JVConvert.toInt(m_sValue);
                    break;

                case ValueType.Float:
                    parameterValid = JVConvert.CanConvertToDouble(m_sValue);
                    // Parsed as double and narrowed to float; unparsable text gives 0.
                    m_Value.floatValue = (float)JVConvert.toDouble(m_sValue, 0d);
                    break;

                case ValueType.String:              // RID im StringManager
                    parameterValid = JVConvert.CanConvertToString(m_sValue);
                    m_Value.intValue = StringMgr.GetRID(m_sValue, 0);
                    break;

                case ValueType.Void:
                    m_Value.intValue = StringMgr.GetRID(m_sValue, 0);
                    break;

                case ValueType.Short:
                    parameterValid = JVConvert.CanConvertToInt(m_sValue);
                    m_Value.intValue = JVConvert.toInt(m_sValue);
                    break;

                case ValueType.Long:
                    parameterValid = JVConvert.CanConvertToInt(m_sValue);
                    m_Value.intValue = JVConvert.toInt(m_sValue);
                    break;

                case ValueType.DWord:               // immer ohne Vorzeichen
                    // Word and DWord are both checked with CanConvertToDWord and converted with
                    // toInt using default 0.
                    parameterValid = JVConvert.CanConvertToDWord(m_sValue);
                    m_Value.intValue = JVConvert.toInt(m_sValue, 0);
                    break;

                case ValueType.Word:                // immer ohne Vorzeichen
                    parameterValid = JVConvert.CanConvertToDWord(m_sValue);
                    m_Value.intValue = JVConvert.toInt(m_sValue, 0);
                    break;

                case ValueType.Double:              // wird als Float gespeichert
                    parameterValid = JVConvert.CanConvertToDouble(m_sValue);
                    m_Value.floatValue = (float)JVConvert.toDouble(m_sValue, 0d);
                    break;

                case ValueType.Byte:                // wird als Integer behandelt
                    parameterValid = JVConvert.CanConvertToInt(m_sValue);
                    m_Value.intValue = JVConvert.toInt(m_sValue);
                    break;

                case ValueType.character:           // wird als Int32 behandelt
                    parameterValid = JVConvert.CanConvertToInt(m_sValue);
                    m_Value.intValue = JVConvert.toInt(m_sValue);
                    break;

                case ValueType.IPAdress:            // wird im StringManager als String gespeichert
                    // The trimmed form is what gets validated and registered.
                    m_sValue = m_sValue.Trim();
                    parameterValid = JVConvert.IsValidIPAdtress(m_sValue);
                    m_Value.intValue = StringMgr.GetRID(m_sValue, 0);
                    break;

                case ValueType.Mask:            // RID der Maske
                    // Numeric text is taken directly as the mask RID; other text is kept as a name
                    // with -1 as the marker that ParseParam looks for. This case never marks the
                    // parameter invalid.
                    if (JVConvert.CanConvertToInt(m_sValue) == true)
                    {
                        m_Value.intValue = JVConvert.toInt(m_sValue);
                    }
                    else
                    {
                        // wird beim Speichern ueber den Namen der Maske aufgeloest
                        m_Value.intValue = -1;
                    }
                    break;

                case ValueType.Tag:             // RID des Tags
                    parameterValid = (m_sValue.Length > 0);
                    if (parameterValid)
                    {
                        int rid = -1;

                        // An OP variable identifier switches the type to OPVariable with the rid
                        // from IsOPVarIdentifier; ParseParam checks that object at Save.
                        if (JVConvert.IsOPVarIdentifier(m_sValue, out rid))
                        {
                            m_Type = ValueType.OPVariable;
                            m_Value.intValue = rid;
                        }
                        else
                        {
                            parameterValid = JVConvert.IsValidIdentifier(m_sValue);

                            if (parameterValid)
                            {
                                m_Value.intValue = Parent.Parent.GetTagRID(m_sValue, false);

                                // Tag RIDs below 1 count as unknown.
                                if (m_Value.intValue < 1)
                                {
                                    // While macros are being compiled an unknown tag is logged as
                                    // 2206 but SetValue still returns true; otherwise it returns
                                    // false. In both cases m_sValue is nulled, so HasValidValue is
                                    // false.
                                    if (!Compiler.IsMacroCompiling)
                                    {
                                        parameterValid = false;
                                    }
                                    ErrorLogger.Log(2206, m_parent.Parent.RID, m_parent.CmdLine);
                                    m_sValue = null;
                                    showError = false;
                                }
                            }
                        }
                    }
                    break;

                case ValueType.Resource:            // RID der Ressource
                    parameterValid = (m_sValue.Length > 0);
                    if (parameterValid)
                    {
                        string ressourceName = m_sValue;
                        // Uppercased, then quotes trimmed from both ends: "\"logo\"" gives LOGO.
                        // Surrounding spaces are not removed.
                        ressourceName = ressourceName.ToUpper().Trim(new char[] { '"' });
                        m_Value.intValue = ResourceMgr.GetRID(ressourceName, false);

                        if (m_Value.intValue < 1)
                        {
                            parameterValid = false;
                            ErrorLogger.Log(2207, m_parent.Parent.RID, m_parent.CmdLine);
                            m_sValue = null;
                            showError = false;
                        }
                    }
                    break;

                case ValueType.Empty:
                    m_Value.intValue = StringMgr.GetRID(m_sValue, 0);
                    break;

                case ValueType.STXVarType:
                    m_Value.intValue = (int)MyUtil.GetSTXVarType(m_sValue);
                    // A result of 0 or below means no known type and is logged as 2221 together
                    // with the text.
                    if (m_Value.intValue <= 0)
                    {
                        ErrorLogger.Log(2221, m_parent.Parent.RID, m_sValue, m_parent.CmdLine);
                        parameterValid = false;
                        m_sValue = null;
                        showError = false;
                    }
                    break;

                // Property does no conversion; the value stays 0 and the parameter stays valid.
                case ValueType.Property:
                    break;
            }

            if (parameterValid == false)
            {
                if (showError == true)
                {
                    // Generic error for cases that did not log their own message; the text is
                    // logged before it is nulled.
                    ErrorLogger.Log(2208, m_parent.Parent.RID, m_sValue, m_parent.CmdLine);
                    m_sValue = null;
                }
            }

            // A true result can still come with a null m_sValue (the unknown-tag case while
            // compiling macros).
            return parameterValid;
        }

        public bool HasValidValue
        {
            get
            {
                return m_sValue != null;
            }
        }

        public ValueType Type
        {
            get
            {
                return m_Type;
            }
            set
            {
                m_Type = value;
            }
        }

        public bool CanBeIndirect
        {
            get
            {
                return m_bCanBeIndirect;
            }
            set
            {
                m_bCanBeIndirect = value;
            }
        }

        public bool IsIndirect
        {
            get
            {
                return m_bIsIndirect;
            }
        }

        /// <summary>
        /// ObjectWriter frames the record as MacroCmdParam with this RID and version 1. Any
        /// exception from ParseParam is logged as 3508 and not rethrown. The finally block still
        /// writes the type (possibly changed by SetValue) and the int value and closes the record,
        /// so the record is written complete even when resolution fails.
        /// </summary>
        public void Save(StreamWriter writer)
        {
            ObjectWriter msw = new ObjectWriter(writer, ItemType.MacroCmdParam, RID, 1);

            try
            {
                ParseParam();
            }
            catch (Exception ex)
            {
                ErrorLogger.Log(3508, m_parent.Parent.RID, m_parent.CmdLine, m_sValue, ex.Message);
            }
            finally
            {
                writer.Write((int)m_Type);
                writer.Write(m_Value.intValue);

                msw.Close();
            }
        }

        /// <summary>
        /// Acts only on Mask parameters still marked -1 and on OPVariable parameters. Each error
        /// path logs and returns, leaving the value as it was, so an unresolved mask is saved as
        /// -1.
        /// </summary>
        private void ParseParam()
        {
            if ((m_Type == ValueType.Mask) && (m_Value.intValue == -1))
            {
                // Backslashes become slashes so the text can match the slash-joined folder paths
                // built below.
                string maskName = m_sValue.Replace('\\', '/');
                FileInfo maskNameInfo = new FileInfo(m_sValue);
                // Only the file-name part selects candidate mask files; the folder part is checked
                // later.
                string maskFile = maskNameInfo.Name;

                List<FileItem> masks = new List<FileItem>();
                foreach (FileItem item in ProjectMgr.This.GetFiles(FileType.Mask))
                {
                    FileInfo itemInfo = new FileInfo(item.FilePath);
                    // Ordinal, case-sensitive comparison of file names.
                    if (itemInfo.Name == maskFile)
                    {
                        masks.Add(item);
                    }
                }

                // No project mask has this file name: error 3005.
                if (masks.Count == 0)
                {
                    ErrorLogger.Log(3005, m_parent.Parent.RID, m_parent.CmdLine, m_sValue);
                    return;
                }

                // jetzt alle namen aus den Masken extrahieren...
                Dictionary<string, FileItem> possibleMatches = new Dictionary<string, FileItem>();
                foreach (FileItem item in masks)
                {
                    string possibleMatch;
                    FileInfo itemInfo = new FileInfo(item.FilePath);
                    // Builds a path for each candidate by prepending the names of its enclosing
                    // Folder items. A mask Main.xml inside folder Sub inside folder Screens gives
                    // Main.xml, then Sub/Main.xml, then Screens/Sub/Main.xml. The walk stops at
                    // the first parent that is null or not a Folder.
                    possibleMatch = itemInfo.Name;
                    // jetzt den Pfad vorarbeiten
                    FileItem parentItem = item.Parent;
                    while ((parentItem != null) && (parentItem.FileType == FileType.Folder))
                    {
                        DirectoryInfo parentItemInfo = new DirectoryInfo(parentItem.FilePath);
                        // A folder item whose directory is missing aborts resolution with 3009.
                        if (parentItemInfo.Exists == false)
                        {
                            ErrorLogger.Log(3009, m_parent.Parent.RID, m_parent.CmdLine, m_sValue, parentItemInfo.ToString());
                            return;
                        }
                        possibleMatch = parentItemInfo.Name + "/" + possibleMatch;
                        parentItem = parentItem.Parent;
                    }

                    // Two candidates that build the same path make the name ambiguous: 3006 and
                    // abort.
                    if (possibleMatches.ContainsKey(possibleMatch))
                    {
                        ErrorLogger.Log(3006, m_parent.Parent.RID, m_parent.CmdLine, m_sValue);
                        return;
                    }
                    possibleMatches.Add(possibleMatch, item);
                }

                FileItem realMask = null;
                // The default dictionary comparer is case-sensitive, so the parameter text must
                // match the built path exactly, including case.
                if (possibleMatches.TryGetValue(maskName, out realMask))
                {
                    maskNameInfo = new FileInfo(realMask.FilePath);

                    if (maskNameInfo.Exists)
                    {
                        // If FindMask returns null the value stays -1 and 2209 is logged below.
                        Mask mask = ObjectCompiler.This.FindMask(realMask.FilePath);

                        if (mask != null)
                        {
                            m_Value.intValue = mask.RID;
                        }

                        if (m_Value.intValue < 0)
                        {
                            ErrorLogger.Log(2209, m_parent.Parent.RID, m_parent.CmdLine);
                        }
                    }
                    else
                    {
                        // The matched entry has no file on disk: error 3005.
                        ErrorLogger.Log(3005, m_parent.Parent.RID, m_parent.CmdLine, m_sValue);
                        return;
                    }
                }
                else
                {
                    // Maske nicht gefunden => Fehler ausgeben!!
                    ErrorLogger.Log(3007, m_parent.Parent.RID, m_parent.CmdLine, m_sValue);
                    return;
                }
            }

            if (m_Type == ValueType.OPVariable)
            {
                Object obj = ObjectCompiler.This.GetObjectByID(m_Value.intValue);

                if (obj != null)
                {
                    // Exact type check: only NumberVariable or StringVariable pass, and derived
                    // types are rejected with 2225.
                    if ((obj.GetType() != typeof(NumberVariable)) &&
                        (obj.GetType() != typeof(StringVariable)))
                    {
                        ErrorLogger.Log(2225, m_parent.Parent.RID, m_parent.CmdLine);
                        return;

                    }
                }
                else
                {
                    // No compiled object has this id: error 2224. The id is still written by Save.
                    ErrorLogger.Log(2224, m_parent.Parent.RID, m_parent.CmdLine);
                }
            }
        }
    }
}
