/*
 * Turns numeric warning codes into texts, drops repeats, and passes each new warning to the
 * compiler callback and the build result logger. The Log overloads accept the code as an int or an
 * enum value, plus an optional object ID. They format the text through GetMessage and route it to
 * one of two InternalLog variants. A static history lets each distinct text and object ID pair
 * appear once until ResetHistory is called, and SuppressOutput drops warnings without recording
 * them.
 */
using System;
using System.Collections.Generic;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.JVERCompilerDotNet.Macros;

namespace Solnolia.JVERCompilerDotNet.Singletons
{
    /// <summary>Codes of the warning texts below, by the names the alarm service compiling uses</summary>
    public enum WarningMessage
    {
        PropNoRID = 1016,
        EventTagDisabled = 1019,
        EventTriggerMatchsResetAutoReset = 1021,
        EventResetSameAsSource = 1022,
        EventProcessvariableDisabled = 1023,
    }

    public class WarningLogger
    {
        /// <summary>Codes of the warning texts below, by the names the compiler uses</summary>
        public enum JVERWarning
        {
            UseCurrentIP = 1005,
            TagParseError = 1012,
            DynValueEmpty = 1013,
        }

        /// <summary>
        /// Format texts by code; the {n} slots are filled from the parameters given to Log, and
        /// entry 0 is the fallback for unknown codes.
        /// </summary>
        static Dictionary<int, string> m_dictItems = new Dictionary<int, string>()
        {
            { 0,      "Unknown warning!"},
            { 1000,   "The font {0} is not available on the target device!"},
            { 1001,   "Empty macro!"},
            { 1002,   "Event '{0}' doesn't support param {1} in Macro: {2}"},
            { 1003,   "Macro command {0} has no effect, the LED-Driver is disabled. (Project/Properties/JVER/LED-Driver)"},
            { 1004,   "Macro command {0}: none of the LEDs are enabled for visu. (See settings of LED-Driver)."},
            { 1005,   "Use this controller is enabled in Project/Properties"},
            { 1006,   "Macro command {0}: selected LED-No {1} is not enabled for visu. (See settings of LED-Driver)."},
            { 1008,   "XY-Graph: No graph settings found."},
            { 1009,   "XY-Graph: no graphs defined"},
            { 1010,   "Invalid Dynamic I/O, Min is greater than Max (Min: {0}; Max: {1})"},
            { 1011,   "Dynamic I/O of target property '{0}' has only effect on state buttons"},
            { 1012,   "Invalid DynBargraph, Tag '{0}' for '{1}' not found"},
            { 1013,   "Invalid Dynamic, '{0}' is empty"},
            { 1014,   "Invalid {0}, Tag '{1}' not found"},
            { 1015,   "Invalid {0}, Tag '{1}' for {2} not found"},
            { 1016,   "Resource ID '{0}' not found"},
            { 1017,   "Resource ID '{0}' for Input-Dialog-Label not found"},
            { 1018,   "Empty Tag-Group '{0}' was found in '{1}'. The group will be ignored."},
            { 1019,   "Alarmservice - Trigger: {0}, Tag: {1} --> State is automatically set to true." + Environment.NewLine + 
                     "   To disable this warning, manually set the state to true"},
            { 1020,   "There is no default value defined for the variable '{0}'"},
            { 1021,   "Alarmservice - Trigger ({0})" + Environment.NewLine +  
                      "   The resetValue will activate the trigger ({1} {2} {3})"},
            { 1022,   "Alarmservice - Trigger ({0})" + Environment.NewLine +  
                      "   Identical Source and Reset values --> Reset is useless!)"},
            { 1023,   "Alarmservice - Description: {0}, Tag: {1} --> State is automatically set to true." + Environment.NewLine + 
                     "   To disable this warning, manually set the state to true"},
            { 1030,   "Data mask doesn't fit on the display. Size of display: {0}px; size of data mask: {1}px"},
            { 1031,   "Data mask doesn't fit on the display. Display height: {0}px; datamask height: {1}px"},
            { 1032,   "Data mask doesn't fit on the display. Display width: {0}px; datamask width: {1}px"},
            { 1033,   "For a softkey mask remains less space as defined in designator size. Display height minus datamask height: {0}px, {1} x Designator height {2}px = {3}px"},
            { 1034,   "For a softkey mask remains less space as defined in designator size. Display width minus datamask width: {0}px, {1} x Designator width {2}px = {3}px"},
            { 1040,   "No Object name defined, name in STX interface is generated to '{0}'"},
            { 1041,   "The Object name '{0}' isn't STX-conform, name for STX interface is generated to '{1}'"},
            { 1042,   "The Object name '{0}' is ambiguous to '{1}'"},
        };

		/// <summary>
		/// Each entry is the log text plus "|" and the object ID, using -1 for warnings without an
		/// object.
		/// </summary>
		protected static List<string> m_listHistory = new List<string>();
		/// <summary>
		/// While this is true, warnings are discarded before they reach the history, so the same
		/// warning is reported again once output is enabled.
		/// </summary>
		protected static bool m_bSuppressOutput		= false;

        public static void ResetHistory()
        {
            m_listHistory.Clear();
        }

        public static bool SuppressOutput
        {
            get { return m_bSuppressOutput; }
            set { m_bSuppressOutput = value; }
        }

        /// <summary>
        /// A call such as Log(1016, 42) binds to the overload below, so an int right after the code
        /// is taken as the object ID, not as a text parameter.
        /// </summary>
        public static void Log(int nWarning, params object[] paramList)
		{
            InternalLog(nWarning, GetMessage(nWarning, paramList));
		}

        public static void Log(int nWarning, int nObjectID, params object[] paramList)
		{
			// Object IDs of 0 or below, such as the -1 passed by display validation, take the path
			// without an object.
			if(nObjectID>0)
			{
                InternalLog(nWarning, nObjectID, GetMessage(nWarning, paramList));
			}
			else
			{
                InternalLog(nWarning, GetMessage(nWarning, paramList));
			}
		}

        public static void Log(Enum code, params object[] paramList)
        {
            // Convert.ToInt32 gives the enum's numeric value, so WarningMessage.PropNoRID becomes
            // 1016.
            Log(Convert.ToInt32(code), paramList);
        }

        public static void Log(Enum code, int nObjectID, params object[] paramList)
        {
            Log(Convert.ToInt32(code), nObjectID, paramList);
        }

        /// <summary>
        /// An unknown code returns the fixed text of entry 0 without formatting. If string.Format
        /// throws, e.g. when code 1031 gets one value for its two slots, the exception is swallowed
        /// and an empty text is logged.
        /// </summary>
        private static string GetMessage(int warningID, params object[] paramList)
        {
            string format;
            if(m_dictItems.TryGetValue(warningID, out format))
            {
                try
                {
                    return string.Format(format, paramList);
                }
                catch{}
            }
            else
            {
                return m_dictItems[0];  // unknown warning
            }

            return string.Empty;
        }

		protected static void InternalLog(long nWarning, int nObjectID, string sText)
		{
			// While output is suppressed, or when no compiler callback exists, nothing is logged
			// and the history is left unchanged.
			if(m_bSuppressOutput)
				return;

			if(Compiler.This == null || Compiler.This.JverCompiler == null)
				return;

			string sLogText = "Warning(" + nWarning + ") => Object[" + nObjectID + "]: " + sText + "\n";
			string sEntry = sLogText + "|" + nObjectID;
			// The history is a list, so each check scans every earlier entry.
			if(m_listHistory.Contains(sEntry))
				return;
			m_listHistory.Add(sEntry);

            // Warnings tied to an object reach the callback at debug level, whereas those without
            // an object reach it at warning level.
            Compiler.This.JverCompiler.JvsCallback.LogInfo(LogInfoType.InfoDebug, "Warning(" + nWarning + ") => Object[" + nObjectID + "]: " + sText + "\n", nObjectID);

			// The build result logger is optional; when it is absent, the warning still reaches
			// the callback.
			if(Compiler.This.ProjectMgr != null)
				Compiler.This.ProjectMgr.BuildResultLogger.AddWarning(nWarning, nObjectID, sText);
		}

        protected static void InternalLog(long nWarning, string sText)
		{
			if(m_bSuppressOutput)
				return;

			if(Compiler.This == null || Compiler.This.JverCompiler == null)
				return;

			string sLogText = "Warning(" + nWarning + "): " + sText + "\n";
			if(m_listHistory.Contains(sLogText + "|-1"))
				return;
			m_listHistory.Add(sLogText + "|-1");

            Compiler.This.JverCompiler.JvsCallback.LogInfo(LogInfoType.InfoWarning, sLogText, -1);

			// Warnings without an object are recorded in the build result with object ID 0.
			if(Compiler.This.ProjectMgr != null)
				Compiler.This.ProjectMgr.BuildResultLogger.AddWarning(nWarning, 0, sText);
		}
    }
}
