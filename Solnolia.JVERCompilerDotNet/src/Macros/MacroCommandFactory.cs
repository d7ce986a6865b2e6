/*
 * Builds and checks macro commands from the platform definition under PlatformMgr.Root.
 * CreateMacroCommand matches a command line against the RegEx patterns of enabled commands and
 * takes group 1 as the command name. It then either clones a registered prototype for
 * name-specific compiling or creates a plain MacroCommand. Create fills a command's RID, return
 * type and parameters from its Commands/Command entry, and VerifyCommand logs warnings when
 * SetLEDState targets LEDs the project has not enabled. The constructor publishes the instance
 * through the static This property.
 */
using System;
using System.Text.RegularExpressions;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using Solnolia.Common;
using Solnolia.Common.Components.Conversion;
using Solnolia.Common.Components.Xml;
using Solnolia.JVERCompilerDotNet.Singletons;
using Solnolia.JVERCompilerDotNet.MacroCommands;

namespace Solnolia.JVERCompilerDotNet.Macros
{
	public class MacroCommandFactory
	{

        protected ObjectCompiler m_parent;
        /// <summary>
        /// Holds the most recently constructed factory; each new construction overwrites it.
        /// </summary>
        public static MacroCommandFactory m_This;
        public static MacroCommandFactory This
        {
            get
            {
                return m_This;
            }
        }

        public MacroCommandFactory(ObjectCompiler parent)
		{
			m_This = this;
			m_parent = parent;
            // Prototype registry: names found here are cloned and compiled by their own class in
            // CreateMacroCommand, and any other name becomes a plain MacroCommand.
            _MacroSpecificCompileDict.Add("ExecuteFunction", new ExecuteFunctionMacroCommand());
        }

		protected XmlDocument m_xmlParser = new XmlDocument();

		public bool Create( MacroCommand cmd, string sName )
		{
			if (!PlatformMgr.IsValid)
				return false;

			// The name is trimmed for the lookup but stored untrimmed in cmd.Name below.
			XmlElement node = (XmlElement)PlatformMgr.Root.SelectSingleNode( (@"Commands/Command[@Name='" + sName.Trim() + "']"));
			if (node == null)
				return false;

			cmd.Name = sName;
			cmd.RID = JVConvert.toInt(XmlUtils.GetXmlNodeAttribute(node,"ID"));

			// An absent or unrecognised ResultType leaves cmd.ReturnType as it was.
			string sRetType = XmlUtils.GetXmlNodeAttribute(node,"ResultType");
			if (sRetType != string.Empty)
			{
				ValueType retType = MyUtil.GetTypeFromString(sRetType);
				if (retType != ValueType.Unknown)
					cmd.ReturnType = retType;
			}
			XmlNodeList paramnodes = node.SelectNodes("Parameters/Parameter");

			// Parameters are added in document order.
			foreach(XmlNode paramnode in paramnodes)
			{				
				string sParamName = XmlUtils.GetXmlNodeAttribute(paramnode,"Name");
				ValueType valueType = MyUtil.GetTypeFromString(XmlUtils.GetXmlNodeAttribute(paramnode,"Type"));
				bool canBeIndirect = JVConvert.toBool(XmlUtils.GetXmlNodeAttribute(paramnode,"CanBeIndirect"));
				MacroCommandParam param = cmd.AddParam( sParamName, valueType, canBeIndirect );
			
			}

			return true;
		}

		public void VerifyCommand( MacroCommand cmd )
		{
			// Only SetLEDState is checked, matched case-insensitively; all other commands pass
			// without warnings.
			if (cmd.Name.Equals("SetLEDState", StringComparison.OrdinalIgnoreCase))
			{
                if (m_parent.Compiler.ProjectMgr.IsLEDDriverDisabled())
                {
                    WarningLogger.Log(1003, cmd.Parent.RID, cmd.Name);
                }

				// Only the first parameter is inspected, and only when it is named SelectedLEDs.
				MacroCommandParam paramSelected = cmd.GetParam(0);
				if ((paramSelected != null )&& (paramSelected.Name.Equals("SelectedLEDs", StringComparison.OrdinalIgnoreCase) ) )
				{
					if (paramSelected.IsIndirect)
					{
						// can't verify till runtime what led settings are selected so we check
						// all and do not log a warning if there is at least one led available
						bool bLEDEnabled = false;
						for (int i = 0; i < 8 && !bLEDEnabled; i++)
						{
                            bLEDEnabled = m_parent.Compiler.ProjectMgr.IsLEDEnabledForVisu(i);
						}

						if (!bLEDEnabled)
						{
							// no led is enabled but we use a macro on some place
                            WarningLogger.Log(1004, cmd.Parent.RID, cmd.Name);
						}
					}
					else
					{
						int nLEDsToSet = JVConvert.toInt(paramSelected.Value, -1);
						if (nLEDsToSet > 0)
						{
							// The value is cast to a byte, so only its low 8 bits count: 5 sets
							// bits 0 and 2, which checks LEDs 0 and 2 and reports a disabled one
							// as 1 or 3, since the warning numbers are 1-based. Zero or an
							// unparsable value (-1) skips this check.
							BitArray leds = new BitArray(new byte[] { (byte)nLEDsToSet }) ;
							for (int i = 0; i < 8; i++)
							{
								if ( leds.Get(i) && !m_parent.Compiler.ProjectMgr.IsLEDEnabledForVisu(i) )
								{
                                    WarningLogger.Log(1006, cmd.Parent.RID, cmd.Name, i + 1);
								}
							}
						}
					}
				}
			}
		}

        public static bool IsCallSTXCommand( MacroCommand cmd )
        {
            // Exact, case-sensitive comparison, unlike the name test in VerifyCommand.
            return (cmd.Name == "CallSTXFunction");
        }

        public static bool IsCallSTXCommandEx( MacroCommand cmd )
        {
            return (cmd.Name == "CallSTXFunctionEx");
        }

		protected List<string> m_listRegExCmdPattern = new List<string>();
		public List<string> RegExPatterns
		{
			get
			{
				// The list is cached after the first non-empty load; while it stays empty (invalid
				// platform or no patterns), each access queries the platform again.
				if (m_listRegExCmdPattern.Count > 0)
				{
					return m_listRegExCmdPattern;
				}
				if (!PlatformMgr.IsValid)
					return m_listRegExCmdPattern;

				XmlNodeList xmlCommands = PlatformMgr.Root.SelectNodes("Commands/Command[@disabled='0']/RegExPattern" );
				foreach (XmlNode xmlRegEx in xmlCommands)
				{
					try
					{
						// A RegExPattern element with no child node throws on FirstChild and is
						// skipped by the catch.
						if (!string.IsNullOrEmpty(xmlRegEx.FirstChild.InnerText))
						{
							m_listRegExCmdPattern.Add(xmlRegEx.FirstChild.InnerText);
						}
					}
					catch
					{
						// nop
					}
				}

				return m_listRegExCmdPattern;
			}
		}
        private Dictionary<string,MacroCommand> _MacroSpecificCompileDict = new Dictionary<string, MacroCommand>();
		internal MacroCommand CreateMacroCommand( string sResultVar, string sCmdLine, Macro parent )
		{
            string sCmd=null;
		    bool bSuccess = false;
			// Patterns are tried in list order, and the first match with a non-empty group 1
			// decides the result; matches whose group 1 is empty are passed over.
			foreach (string regexPattern in RegExPatterns)
			{
				try
				{
                    Regex myReg = new Regex(@regexPattern);

				    MatchCollection regexCollection = myReg.Matches(sCmdLine, 0);
				    if (regexCollection.Count < 1)
				    {
					    continue;
				    }
                    MacroCommand mc = null;

                    foreach (Match match in regexCollection)
                    {    
                        if (match.Success)
                        {
                            sCmd = match.Groups[1].Value;

                            if (!string.IsNullOrEmpty(sCmd))
                            {
                                // A registered name gets a clone, so InitMacroCommand runs on a
                                // copy rather than on the registered instance; if init or the
                                // specific compile fails, error 2202 is logged and null returned
                                // without trying further patterns.
                                if (_MacroSpecificCompileDict.TryGetValue(sCmd, out mc))
                                {
                                    mc = mc.Clone() as MacroCommand;
                                    
                                    if (mc != null && mc.InitMacroCommand(sCmd, parent, sCmdLine, sResultVar, match) &&
                                        mc.DoMacroCommandSpecificCompile())
                                    {
                                        return mc;
                                    }
                                    else
                                    {
                                        ErrorLogger.Log(2202, parent.RID, sCmdLine);
                                        return null;
                                    }
                                }
                                else
                                {
                                    return new MacroCommand(sResultVar,sCmdLine,parent );
                                }
                                
                              
                            }
                        }
                    }
				   
				}
				catch (Exception ex)
				{
                    // An exception, such as one from an invalid pattern, is logged as error 1 and
                    // the next pattern is tried.
                    ErrorLogger.Log(1, parent.RID, ex.Message);
                    bSuccess = false;
				}
                
            }

            // Reached only when no pattern produced a command; error 2202 is then logged and null
            // returned.
            if (!bSuccess)
                ErrorLogger.Log(2202, parent.RID, sCmdLine);

            //Some kind of fallback if there is no valid command
			return null;

            
		}
	}
}
