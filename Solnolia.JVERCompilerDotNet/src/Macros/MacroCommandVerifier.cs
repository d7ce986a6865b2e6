/*
 * Checks the arguments of macro commands flagged IsCallSTXCommandEx. VerifyMacros walks every
 * macro of the object compiler and passes each such command to VerifyCallSTXCommandEx. That method
 * reads the parameters after the function name as value/type pairs and logs errors 3000 to 3002
 * through ErrorLogger; it does not change any command.
 */
using System;
using System.Security;
using System.Security.Permissions;
using System.Collections.Generic;
using Solnolia.JVERCompilerDotNet.Macros;
using Solnolia.JVERCompilerDotNet.Singletons;

namespace Solnolia.JVERCompilerDotNet.Macros
{
    class MacroCommandVerifier
    {
        ObjectCompiler ObjectCompiler;

        public MacroCommandVerifier(ObjectCompiler objectCompiler)
        {
            ObjectCompiler = objectCompiler;
        }

        public void VerifyMacros()
        {
            List<Macro> macros = ObjectCompiler.Macros;
            if (macros.Count == 0)
            {
                return;
            }

            foreach(Macro macro in macros)
	        {
                foreach (MacroCommand cmd in macro.MacroCommands)
                {
                    if(cmd.IsCallSTXCommandEx)
                    {
                        VerifyCallSTXCommandEx(cmd, macro);
                    }
                }
            }
        }

        private void VerifyCallSTXCommandEx(MacroCommand cmd, Macro macro)
        {
            int paramCount = cmd.GetParamCount();

            // at index 0 is the function name. Let's take a look at the other params.
            // If they are indirect, no verification is possible
            for(int i = 1; i<paramCount; i+=2)
            {
                MacroCommandParam param = cmd.GetParam(i);
                MacroCommandParam paramType = cmd.GetParam(i + 1);

                // A null type parameter logs 3000 and skips the pair. A type parameter that exists
                // but is not an STXVarType also logs 3000, and its value is still used as the type
                // below.
                if(paramType == null || paramType.Type != ValueType.STXVarType)
                {
                    ErrorLogger.Log(3000, macro.RID, cmd.CmdLine);
                    if(paramType == null)
                        continue;
                }

                STXVarType varType = MyUtil.GetSTXVarType(paramType.Value);

                // Indirect values are skipped completely, so an unknown type on an indirect value
                // is not reported.
                if(!param.IsIndirect)
                {
                    switch (varType)
                    {
                        // A string reference accepts any literal value.
                        case STXVarType.STXTypeRefString:
                            continue;

                        case STXVarType.STXTypeDouble:
                        case STXVarType.STXTypeLong:
                            string numberParam = param.Value;
                            // Surrounding quotes and spaces are removed first, so a value of "\"
                            // 12 \"" is parsed as 12.
                            numberParam = numberParam.Trim(new char[] {'"', ' ' });
                            bool bIsNumber = false;
                            if(varType == STXVarType.STXTypeDouble)
                            {
                                double dummy;
                                // Double.TryParse uses the current culture's number format, so
                                // whether "1.5" passes depends on that culture.
                                bIsNumber = Double.TryParse(numberParam, out dummy);
                            }
                            else
                            {
                                long dummy;
                                bIsNumber = Int64.TryParse(numberParam, out dummy);
                            }
                            if(!bIsNumber)
                            {
                                ErrorLogger.Log(3002, macro.RID, cmd.CmdLine, param.Value, paramType.Value);
                            }
                            break;
                        // Any type name that GetSTXVarType does not map, such as "int", is logged
                        // as 3001.
                        case STXVarType.STXTypeUnknown:
                            ErrorLogger.Log(3001, macro.RID, cmd.CmdLine, paramType.Value);
                            break;
                        default:
                            break;
                    }

                }
            }
        }
    }
}
