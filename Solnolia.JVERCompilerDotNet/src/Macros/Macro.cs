/*
 * Builds a macro from its XML node at construction time and later writes it to the binary output.
 * The constructor runs Compile. Compile fills two variable tables from the node's property sheet.
 * It then turns the base64-decoded code into commands through the object compiler's command
 * factory and sorts them into a valid list and an invalid list. IsValid depends only on the
 * invalid list, so an empty macro still counts as valid. OnSave reads the same tables and the
 * valid command list, and turns variable names and values into string RIDs through StringMgr.
 */
using System;
using System.Xml;
using System.IO;
using System.Diagnostics;
using System.Collections.Generic;
using Solnolia.JVERCompilerDotNet.Singletons;

namespace Solnolia.JVERCompilerDotNet.Macros
{
    //////////////////////////////////////////////////////////////////////////
    // Class Macro
    [DebuggerDisplay("RID={RID}, Type={Type}, Anzahl={m_listCommands.Count}")]
    public class Macro : Object
    {
        protected ObjectCompiler m_ObjectCompiler;

        /// <summary>
        /// Matches a "Tag." or "Local." prefix followed by an identifier that starts with a letter
        /// or underscore, e.g. "Tag.Speed_1" or "Local.counter2".
        /// </summary>
        protected string  TAGLOCAL_SEARCHPATTERN  = @"(Tag|Local)\.[a-zA-Z_]+\w*";
    
        /// <summary>
        /// Commands the factory accepted as valid; only these are written by OnSave.
        /// </summary>
        protected List<MacroCommand>             m_listCommands       = new List<MacroCommand>();
        /// <summary>
        /// Commands the factory built but marked invalid; any entry here makes IsValid false.
        /// </summary>
        protected List<MacroCommand>             m_listInvalidCommands= new List<MacroCommand>();

        /// <summary>
        /// Local variables keyed by MacroVariable.Key; a repeated key overwrites the earlier entry.
        /// </summary>
        protected Dictionary<string, MacroVariable> m_dictLocalVars  = new Dictionary<string, MacroVariable>();
        /// <summary>
        /// Extern variables, filled from the ExternVars property and by AddExternVar, with the same
        /// overwrite rule for repeated keys.
        /// </summary>
        protected Dictionary<string, MacroVariable> m_dictExternVars = new Dictionary<string, MacroVariable>();

        public Macro(ObjectCompiler objCompiler, XmlNode macroNode) : base(macroNode)
        {
            m_ObjectCompiler   = objCompiler;
            m_nVersion         = 3;

            // The boolean result of Compile is not kept; callers read IsValid instead.
            Compile(macroNode);
        }

        protected bool Compile(XmlNode macroNode)
        {
            // save Local-Vars
            XmlNode valueNode = macroNode.SelectSingleNode("PropertySheet/Property[@Name='LocalVars']/Value");
            if(valueNode != null && valueNode.FirstChild != null)
            {
                // If anything throws here, error 2201 is logged and the local variables added
                // before the failure stay in the table.
                try
                {
                    // Names are comma-separated, so "a,b,c" gives three candidates; MacroVariable
                    // rejects some candidates as invalid, and those are dropped without a message.
                    string[] localVars = valueNode.FirstChild.InnerText.Split(',');
                    foreach (string sName in localVars )
                    {
                        MacroVariable macroVar = new MacroVariable(sName, null);
                        if(macroVar.IsValid)
                            m_dictLocalVars[macroVar.Key] = macroVar;
                    }
                }
                catch(Exception exc) 
                {
                    ErrorLogger.Log(2201, RID, exc.Message);
                    Trace.TraceError(exc.Message);
                }
            }

            // save Extern-Vars
            valueNode = macroNode.SelectSingleNode("PropertySheet/Property[@Name='ExternVars']/Value");
            if(valueNode != null && valueNode.FirstChild != null)
            {
                try
                {
                    // The value is base64 text holding an XML document, and each of its vars/var
                    // elements describes one variable.
                    string sExternVars = Compiler.This.DecodeBase64(valueNode.FirstChild.InnerText);

                    XmlDocument  xmlExternVars= new XmlDocument();
                    xmlExternVars.LoadXml(sExternVars);

                    if(xmlExternVars.DocumentElement != null)
                    {
                        XmlNodeList vars = xmlExternVars.DocumentElement.SelectNodes("vars/var");
                        foreach(XmlNode nodeVar in vars)
                        {
                            MacroVariable macroVar = new MacroVariable(nodeVar);
                            if(macroVar.IsValid)
                                m_dictExternVars[macroVar.Key] = macroVar;

                            // The missing-default warning is raised even for a variable that was
                            // rejected as invalid.
                            if(macroVar.HasUndefinedValue)
                            {
                                WarningLogger.Log(1020, RID, macroVar.Name);
                            }
                        }
                    }

                }
                catch(Exception exc) 
                {
                    // Failures in decoding, XML loading or variable creation all end here as error
                    // 2203; extern variables added before the failure remain.
                    ErrorLogger.Log(2203, RID, exc.Message);
                    Trace.TraceError(exc.Message);
                }
            }


            // save code
            XmlNode xmlValue = macroNode.SelectSingleNode("PropertySheet/Property[@Name='Code']/Value");
            // Without a Code property the macro keeps no commands, and warning 1001 is not logged.
            if(xmlValue == null)
                return false;
            string sAll = Compiler.This.DecodeBase64(xmlValue.InnerText);

            // A blank line separates commands. For example, "A\nB\n\nC\nD" becomes "A\nB|C\nD" and
            // then the blocks "A\nB" and "C\nD". A '|' already in the decoded text also acts as a
            // separator.
            string[] sLines = sAll.Replace("\n\n", "|").Split('|');
            MacroCommand cmd    = null;
            foreach( string sLine in sLines )
            {
                string[] sValues = sLine.Split('\n');

                // Blocks with fewer than two lines, such as an empty trailing block, are skipped
                // without a message. Lines after the second are ignored.
                if(sValues.Length >= 2)
                {
                    cmd = m_ObjectCompiler.MacroCmdFactory.CreateMacroCommand(sValues[0], sValues[1], this);
                    if(cmd != null)
                    {
                        if(cmd.IsValid)
                        {
                            m_listCommands.Add(cmd);
                            // Verification runs only for commands that were added to the valid
                            // list.
                            m_ObjectCompiler.MacroCmdFactory.VerifyCommand(cmd);
                        }
                        else
                        {
                            ErrorLogger.Log(1002, RID, sValues[1]);
                            m_listInvalidCommands.Add(cmd);
                        }
                    }
                    else
                    {
                        // A null from the factory is logged the same way as an invalid command but
                        // is not stored, so it does not affect IsValid.
                        ErrorLogger.Log(1002, RID, sValues[1]);
                    }
                }
            }

            if(m_listCommands.Count < 1)
            {
                // An empty macro only raises a warning; it stays valid and is still saved.
                WarningLogger.Log(1001, RID);
            }

            return IsValid;
        }

        public override bool IsValid
        {
            get
            {
                return m_listInvalidCommands.Count < 1;
            }
        }

        /// <summary>
        /// Returns the RID of the lowercased name, with 0 as StringMgr's second argument, whether
        /// or not the name is a declared local variable.
        /// </summary>
        public int GetLocalVarRID(string sName)
        {
            return StringMgr.GetRID(sName.ToLower(), 0);
        }

        public bool IsLocalVariable(string sName)
        {
            // The lookup uses the lowercased name, so it matches only table keys stored in
            // lowercase.
            return m_dictLocalVars.ContainsKey(sName.ToLower());
        }

        public bool IsExternVariable(string sName)
        {
            // Unlike IsLocalVariable, this looks the name up as given, without lowercasing it.
            return m_dictExternVars.ContainsKey(sName);
        }

        /// <summary>
        /// Returns the variable names joined by commas in dictionary enumeration order, e.g. "a,b",
        /// or an empty string when there are none.
        /// </summary>
        public string ExternVarNames
        {
            get
            {
                string sNames = "";

                MacroVariable macroVar;
                foreach( string sName in m_dictExternVars.Keys )
                {
                    macroVar = m_dictExternVars[sName];
                    if(sNames == "")
                    {
                        sNames = macroVar.Name;
                    }
                    else
                    {
                        sNames += "," + macroVar.Name;
                    }
                }

                return sNames;
            }
        }

        // Add an external Var and return the RID
        public int AddExternVar(string sName)
        {
            // The existence check uses the lowercased name, while the entry is stored under
            // MacroVariable.Key. The RID is returned even when the name is already present or is
            // rejected as invalid.
            if(!m_dictExternVars.ContainsKey(sName.ToLower()))
            {
                MacroVariable macroVar = new MacroVariable(sName, null);
                if(macroVar.IsValid)
                    m_dictExternVars[macroVar.Key] = macroVar;
            }

            return StringMgr.GetRID(sName.ToLower(), 0);
        }

        /// <summary>
        /// Copies into a List&lt;ISerialize&gt; because C# does not accept a
        /// List&lt;MacroCommand&gt; where a List&lt;ISerialize&gt; is expected.
        /// </summary>
        protected List<ISerialize> CommandSerializeItems
		{
			get
			{
				List<ISerialize> alCommands = new List<ISerialize>();

				foreach(MacroCommand cmd in m_listCommands)
				{
					alCommands.Add(cmd);
				}

				return alCommands;
			}
		}

        public List<MacroCommand> MacroCommands
        {
            get
            {
                // Returns the live list, so callers see and can change the macro's commands.
                return this.m_listCommands;
            }
        }

        /// <summary>
        /// Writes five collections in a fixed order: local name RIDs, extern name RIDs, the
        /// commands, the extern name RIDs a second time, then the extern value RIDs. Every RID list
        /// is written with a header even when it is empty.
        /// </summary>
        public override void OnSave(StreamWriter writer)
        {
            Utils.CollectionWriter cw = new Utils.CollectionWriter(writer);

            // save rids of local vars
            List<int> localVarRids = new List<int>();
            foreach( string sKey in m_dictLocalVars.Keys )
            {
                MacroVariable localVar = m_dictLocalVars[sKey];
                int nRid = StringMgr.GetRID(localVar.Name.ToLower(), 0);
                localVarRids.Add(nRid);
            }
            cw.WriteRIDList(localVarRids, CollectionType.Strings, true);

            // save rids of extern vars
            List<int> externVarNameRids = new List<int>();
            List<int> externVarValueRids = new List<int>();
            MacroVariable macroVar;
            foreach( string sKey in m_dictExternVars.Keys )
            {
                macroVar = m_dictExternVars[sKey];
                int nRid = StringMgr.GetRID(macroVar.Name.ToLower(), 0);
                externVarNameRids.Add(nRid);
                // Value RIDs pass this macro's m_nRID as StringMgr's second argument, whereas name
                // RIDs pass 0.
                nRid = StringMgr.GetRID(macroVar.Value, m_nRID);
                externVarValueRids.Add(nRid);
            }
            cw.WriteRIDList(externVarNameRids, CollectionType.Strings, true);

            // save commands
            cw.WriteItems(CommandSerializeItems, CollectionType.MacroCmds);

            // save rids of extern var names
            cw.WriteRIDList(externVarNameRids, CollectionType.Strings, true);

            // save rids of extern var values
            cw.WriteRIDList(externVarValueRids, CollectionType.Strings, true);
        }
    }

}
