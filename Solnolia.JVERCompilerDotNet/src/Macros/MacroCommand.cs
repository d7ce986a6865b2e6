/*
 * Represents one compiled macro command: a command RID, an ordered list of typed parameters, an
 * optional result variable resolved to a RID, and a return type, all written out by Save. There
 * are two ways to build one. The constructor matches the command line against the factory's regex
 * patterns, or takes a dedicated path for CallSTXFunctionEx. InitMacroCommand reads the command
 * definition and its parameter list from the platform XML and fills the parameters from a regex
 * match. Parameters are added in definition order and later filled by position through SetParam,
 * whose validity tracking IsValid combines with the name and RID checks. Call-STX commands are
 * registered with ProjectMgr once built.
 */
using System;
using System.Xml;
using Solnolia.Common.Components.Conversion;
using Solnolia.Common.Components.Xml;
using Solnolia.JVERCompilerDotNet.MacroCommands;
using Solnolia.JVERCompilerDotNet.Singletons;
using Solnolia.JVERCompilerDotNet.Utils;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Solnolia.JVERCompilerDotNet.Macros
{
	/// <summary>
	/// Summary description for MacroCommand.
	/// </summary>
    [System.Diagnostics.DebuggerDisplay("[ID]={m_nID}, Name = {m_sName}, CmdLine = {m_sCmdLine}, ResultVar = {m_sResultVar}, ReturnType = {m_ReturnType}")]
	public class MacroCommand : ISerialize,ICloneable
	{
        /// <summary>
        /// The owning macro's RID is attached to errors logged while building, so the constructor
        /// assigns it before any parsing.
        /// </summary>
        protected Macro m_parent = null;

		protected int m_nRID;
		protected string m_sName = "";
		protected List<MacroCommandParam> m_listParam = new List<MacroCommandParam>();
		/// <summary>
		/// Cleared by SetParam when an index is out of range or a value is rejected; nothing in
		/// this class sets it back to true.
		/// </summary>
		protected bool m_bIsValid = true;
		protected string m_sCmdLine = "";

		protected string m_sResultVar = "";
		/// <summary>
		/// -1 means there is no result variable, and Save writes it unchanged.
		/// </summary>
		protected int m_nResultRID = -1;

        protected ValueType m_ReturnType = ValueType.Empty;

		
		public MacroCommand()
		{
		}

		/// <summary>
		/// The result variable name is lowercased before the RID lookup, and an empty name leaves
		/// the result RID at -1. Command lines starting with CallSTXFunctionEx bypass regex
		/// matching entirely.
		/// </summary>
		public MacroCommand(string sResultVar, string sCmdLine, Macro parent)
		{
            m_parent = parent;
			m_sResultVar = sResultVar;
			m_nResultRID = -1;
			if (m_sResultVar.Length > 0)
				m_nResultRID = StringMgr.GetRID(m_sResultVar.ToLower(), 0);

			m_sCmdLine = sCmdLine;
            if( sCmdLine.StartsWith("CallSTXFunctionEx") )
            {
                CompileCallSTXFunctionEx( sCmdLine );
            }
            else
            {
                Create();
            }
		}

        public Macro Parent
        {
            get { return m_parent; }
            set { m_parent = value; }
        }

		public string CmdLine
		{
			get { return m_sCmdLine; }
			set { m_sCmdLine = value; }
		}

		public int RID 
		{
			get { return m_nRID; }
			set { m_nRID = value; }
		}

		public string Name
		{
			get { return m_sName; }
			// Stored trimmed, so a name read back never has surrounding whitespace; assigning null
			// throws NullReferenceException.
			set { m_sName = value.Trim(); }
		}
        
        /// <summary>
        /// Die Art der Rueckgabe des Kommandos. z.B. bei 'x := Get(tag.a)' entspricht dies der Art, die Get() liefert.
        /// Default-Einstellung: 'Empty'
        /// Wird diese Eigenschaft in einem Subcommand neu definiert, so sollte dort auch das Setter und Backfield
        /// der Klasse entsprechend implementiert sein.
        /// </summary>
        public ValueType ReturnType
        {
            get { return m_ReturnType; }
            set { m_ReturnType = value; }
        }

		/// <summary>
		/// Is valid only if all params are valid and RID is found in JV
		/// </summary>
		public bool IsValid
		{
			// The checks run in order: empty name, RID below 1, then each parameter. Only after
			// all of them pass does the accumulated m_bIsValid decide the result.
			get
			{
				if (m_sName.Length < 1)
					return false;
				if (m_nRID < 1)
                {
					return false;
                }
				foreach (MacroCommandParam param in m_listParam)
				{
					if (!(param.HasValidValue))
                    {
                        if( Compiler.IsMacroCompiling && param.Type == ValueType.Tag )
                        {
                            //'Haesslich' aber notwendig:
                            //Waehrend des Macro-Compilierens wird nicht auf Tags geprueft (vgl. MacroCommandParam.TagIsValid() )
                            continue;
                        }
						return false;
                    }
				}
				return     m_bIsValid;
			}
		}

        public bool IsCallSTXCommand
        {
            get { return MacroCommandFactory.IsCallSTXCommand( this ); }
        }

        public bool IsCallSTXCommandEx
        {
            get { return MacroCommandFactory.IsCallSTXCommandEx(this); }
        }

		/// <summary>
		/// Tries each factory pattern in turn; the first one that yields at least one match is used
		/// and the loop stops. An exception from one pattern is logged with code 1, and then the
		/// next pattern is tried.
		/// </summary>
		protected void Create()
		{
            bool bCmdIsValid = false;

            foreach ( string pattern in MacroCommandFactory.This.RegExPatterns )
			{
                try
                {
                    Regex rx = new Regex(pattern); 
                    MatchCollection matches = rx.Matches( m_sCmdLine, 0 );
                    if (matches.Count > 0)
                    {
                        bCmdIsValid = true;

                        foreach (Match match in matches)
                        {
                            int nParam = 0;
                            for( int nIndex = 1; nIndex < match.Groups.Count; ++nIndex )
                            {
                                switch ( nIndex )
                                {
                                    case 1:     //'0' ist der gesamte Match; '1' ist die eigentliche Command-Zeichenkette
                                        if (!MacroCommandFactory.This.Create( this, match.Groups[nIndex].Value ))
                                        {
                                            ErrorLogger.Log( ErrorCode.UnknownMacroCommand
                                                , Parent.RID
                                                , new object[] { CmdLine });
                                            // Returning here skips both the call-STX registration
                                            // and the pattern-mismatch log below.
                                            return;
                                        }
                                        continue;
                                    default:
                                        // Groups after the command text fill parameters from index
                                        // 0 in order; surplus groups are dropped without notice.
                                        if (nParam < m_listParam.Count)
                                            SetParam(nParam++, match.Groups[nIndex].Value);
                                        break;
                                }
                            }
                        }
                        break;
                    }
                }
                catch (Exception ex)
                {
                    ErrorLogger.Log( 1, Parent.RID, new object[] { ex.Message });
                }
			}
			// Only a command that matched some pattern can be registered as a call-STX command.
			if (bCmdIsValid)
			{
				if (IsCallSTXCommand)
					ProjectMgr.This.AddCallSTXCommand(this);
			}
			else
			{
				ErrorLogger.Log(ErrorCode.ValueNotMatchingRegExPattern, Parent.RID, new object[]{CmdLine});
			}
		}

        /// <summary>
        /// Splits the line on commas: 'CallSTXFunctionEx(Key, a, INT, b, REAL)' gives parameter 0
        /// 'Key' plus the pairs VarName0='a'/VarType0='INT' and VarName1='b'/VarType1='REAL'. The
        /// closing parenthesis is stripped from the last part only when that part is a pair's type
        /// or the lone key.
        /// </summary>
        private bool CompileCallSTXFunctionEx(string sCmdLine)
        {
            if (!MacroCommandFactory.This.Create(this, "CallSTXFunctionEx"))
            {
                ErrorLogger.Log(ErrorCode.UnknownMacroCommand, Parent.RID, new object[] { CmdLine });
                return false;
            }

            string[] parts = sCmdLine.Split( new char[] { ',' } );

            if (parts.Length > 0)
            {
                // Removing the command name held in m_sName and the '(' from
                // 'CallSTXFunctionEx(Key' leaves blank padding that Trim drops, giving 'Key'.
                parts[0] = parts[0].Replace(m_sName, " ");
                parts[0] = parts[0].Replace('(', ' ');
                if (parts.Length == 1)
                    parts[0] = parts[0].Replace(')', ' ');
                string sKey = parts[0].Trim();
                SetParam(0, sKey);
            }

            bool isValid = true;

            int paramCounter = 0;
            // i advances by two per pass, once in the body and once in the loop header. A last
            // part with no type after it fails the length test, so that name is dropped.
            for (int i = 1; i < parts.Length; i++)
            {

                if (parts.Length > i + 1)
                {
                    string varName = parts[i].Trim();
                    i += 1;
                    if (i == parts.Length - 1)
                        parts[i] = parts[i].Replace(')', ' ');

                    string varType = parts[i].Trim();

                    // Names may be indirect but types may not; the counter advances only with the
                    // type, so both halves of a pair share one number.
                    AddParam("VarName" + paramCounter.ToString(), ValueType.String, true);
                    MacroCommandParam param = m_listParam[m_listParam.Count - 1];
                    if (!param.SetValue(varName))
                        isValid = false;

                    AddParam("VarType" + (paramCounter++).ToString(), ValueType.STXVarType, false);
                    if (!m_listParam[m_listParam.Count - 1].SetValue(varType) )
                        isValid = false;
                }
            }
            if (isValid)
            {
                ProjectMgr.m_This.AddCallSTXCommandEx(this);
            }
            return isValid;
        }

		/// <summary>
		/// Parameter order is the order of AddParam calls, and this is the position that SetParam's
		/// index and GetParamRID refer to.
		/// </summary>
		public MacroCommandParam AddParam(string sParam, ValueType type, bool bCanBeIndirect)
		{
			MacroCommandParam param = new MacroCommandParam(this);
			param.Name = sParam;
			param.Type = type;
            param.CanBeIndirect = bCanBeIndirect;
			m_listParam.Add(param);
			return param;
		}

		public MacroCommandParam GetParam(int nIndex)
		{
			if (nIndex < 0 || nIndex >= m_listParam.Count)
                return null;
			return m_listParam[nIndex];
		}

		public int GetParamCount()
		{
			return m_listParam.Count;
		}

        /// <summary>
        /// Liefert die Position des Parameters in der Parameterliste.
        /// </summary>
        /// <param name="param"></param>
        /// <returns>
        /// 1-basierte Position des gesuchten Parameters;
        /// Andernfalls 0
        /// </returns>
        public int GetParamRID(MacroCommandParam param)
        {
            int nIndex = 0;
            foreach (MacroCommandParam param_ in m_listParam)
            {
                ++nIndex;
                // Matches by reference, so a different parameter object with the same contents is
                // not found.
                if (ReferenceEquals(param, param_))
                {
                    return nIndex;
                }
            }
            return 0;
        }

		/// <summary>
		/// The return value reports only whether the index was in range; a value the parameter
		/// rejects still returns true but clears m_bIsValid. A reserved STX keyword in parameter 0
		/// of a call-STX command is logged but still assigned.
		/// </summary>
		public bool SetParam(int nIndex, string sParam)
		{
			if (nIndex < 0 || nIndex >= m_listParam.Count)
			{
				m_bIsValid = false;
				return false;
			}
			if (IsCallSTXCommand && nIndex == 0)
			{
				if (PlatformMgr.IsReservedSTXKeyWord(sParam))
					ErrorLogger.Log(ErrorCode.ReservedKeyWord, Parent.RID, new object[]{CmdLine});
			}
            else if (IsCallSTXCommandEx && nIndex == 0) 
			{
				if (PlatformMgr.IsReservedSTXKeyWord(sParam))
					ErrorLogger.Log(ErrorCode.ReservedKeyWord, Parent.RID, new object[]{CmdLine});
			}
			if (!m_listParam[nIndex].SetValue(sParam))
				m_bIsValid = false;
			return true;
		}

		protected List<ISerialize> ParamSerializeItems
		{
			get
			{
				// Builds a new list on each access, upcasting the parameters for CollectionWriter.
				List<ISerialize> items = new List<ISerialize>();
				foreach (MacroCommandParam macroCmdParam in m_listParam)
					items.Add(macroCmdParam);
				return items;
			}
		}

		public void Save(StreamWriter writer)
		{
			// ObjectWriter is opened with item type MacroCmd, this RID and 1. It is closed only
			// after the result RID, the return type as an int and the parameter collection have
			// been written, in that order.
			Utils.ObjectWriter objWriter = new Utils.ObjectWriter(writer,
				ItemType.MacroCmd,
				m_nRID,
				1);
			writer.Write(m_nResultRID);
            writer.Write((int)m_ReturnType );
			CollectionWriter cwriter = new CollectionWriter(writer);
			cwriter.WriteItems(ParamSerializeItems, CollectionType.MacroCmdParams);
			objWriter.Close();
		}

        /// <summary>
        /// The base returns null, and the compile hook below returns false;
        /// ExecuteFunctionMacroCommand overrides both.
        /// </summary>
        public virtual object Clone()
        {
            return null;
        }

        public virtual bool DoMacroCommandSpecificCompile()
        {
            return false;
        }

        internal bool InitMacroCommand(string cmdName, Macro parent, string cmdLine, string sResultVar, Match match)
        {
            // Any missing input, a failed match or an invalid platform returns false with the
            // command left untouched.
            if (string.IsNullOrEmpty(cmdName) || parent == null || string.IsNullOrEmpty(cmdLine) || match == null || !match.Success || !PlatformMgr.IsValid)
            {
                return false;
            }

            // Looks up the definition by its trimmed Name attribute under Commands/Command in the
            // platform XML; if there is no definition, the method returns false before any field
            // is set.
            XmlElement cmdElement = (XmlElement)PlatformMgr.Root.SelectSingleNode(string.Concat("Commands/Command[@Name='", cmdName.Trim(), "']"));
            if (cmdElement == null)
            {
                return false;
            }

            m_parent = parent;
            m_sCmdLine = cmdLine;
            m_sName = cmdName;
            m_nRID = JVConvert.toInt(XmlUtils.GetXmlNodeAttribute(cmdElement, "ID"));

            if (!string.IsNullOrWhiteSpace(sResultVar))
            {
                m_sResultVar = sResultVar;
                m_nResultRID = StringMgr.GetRID(m_sResultVar.ToLower(), 0);
            }

            // The return type and the parameter list come from the XML definition, not from the
            // command line.
            m_ReturnType = MyUtil.GetTypeFromString(XmlUtils.GetXmlNodeAttribute(cmdElement, "ResultType"));

            XmlNodeList xmlParameterNodes = cmdElement.SelectNodes("Parameters/Parameter");
            foreach (XmlNode xmlParam in xmlParameterNodes)
            {
                string paramName = XmlUtils.GetXmlNodeAttribute(xmlParam, "Name");
                ValueType paramType = MyUtil.GetTypeFromString(XmlUtils.GetXmlNodeAttribute(xmlParam, "Type"));
                bool paramCanBeIndirect = JVConvert.toBool(XmlUtils.GetXmlNodeAttribute(xmlParam, "CanBeIndirect"));
                AddParam(paramName, paramType, paramCanBeIndirect);
            }

            var paramIdx = 0;

            // Starts at group 2, skipping the whole match and group 1, so the third group fills
            // the first parameter; groups beyond the parameter count are ignored.
            for (int groupIdx = 2; groupIdx < match.Groups.Count; ++groupIdx)
            {
                if (paramIdx < m_listParam.Count)
                {
                    SetParam(paramIdx++, match.Groups[groupIdx].Value);
                }
            }

            // Registration happens regardless of parameter validity; rejected values only show up
            // later through IsValid.
            if (IsCallSTXCommand)
            {
                ProjectMgr.This.AddCallSTXCommand(this);
            }

            return true;
        }
	}
}
