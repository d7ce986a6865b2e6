/*
 * Turns numeric error codes into formatted messages and reports each one once to the host
 * callback, the trace output and the build result logger. The enums put names on codes so callers
 * can pass enum values instead of numbers. The Log overloads convert such a value to its code and
 * look up the text, filling its placeholders. They then pass the text to InternalLog, with or
 * without an object ID. InternalLog does nothing while output is suppressed or no compiler
 * instance with its JVER compiler is set. Otherwise it skips entries already in a history list,
 * which lasts until ResetHistory clears it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Solnolia.JVERCompilerDotNet.Singletons
{
	/// <summary>Codes of the error texts below, by the names the alarm service compiling uses</summary>
	public enum ErrorMessage
	{
		/// <summary>
		/// Text 3405 uses {0} twice, so a single argument fills both places.
		/// </summary>
		EventNoValidFilterObjectFound = 3405,
		EventNoFilterObjectFound = 3406,
		EventTriggerSameAsSource = 3407,
		EventTriggerSameAsReset = 3408,
		/// <summary>
		/// Text 3409 has four placeholders, {0} to {3}. Fewer arguments make string.Format fail,
		/// and the message comes out empty.
		/// </summary>
		EventTriggerMatchsReset = 3409,
		EventAutoResetWithoutReset = 3410,
	}

	/// <summary>Codes of the error texts below, by the names the macro commands use</summary>
	public enum ErrorCode
	{
		/// <summary>
		/// Text 2202 expects one argument, the command text.
		/// </summary>
		ValueNotMatchingRegExPattern = 2202,
		UnknownMacroCommand = 2204,
		ReservedKeyWord = 2205,
	}

	/// <summary>Codes of the error and warning texts, by the names the events use</summary>
	public enum AmErrorState
	{
		/// <summary>
		/// Text 2001 expects the macro ID as its only argument.
		/// </summary>
		EventRefuseToMissingMacro = 2001,
		EventParseFail = 2002,
	}

	/// <summary>Codes of the error and warning texts, by the names the communication services use</summary>
	public enum Error
	{
		/// <summary>
		/// 1018 has no entry in the text table, so logging it produces the code 0 text, "Unknown
		/// error!".
		/// </summary>
		CS_GROUP_HAS_NO_TAGS = 1018,
		TM_CANNOT_LOAD_HAWW = 2226,
		CS_UNKNOWN_HARDWARE = 2227,
		/// <summary>
		/// Text 2802 expects two arguments: the service name and the include file.
		/// </summary>
		XC_INCLUDE_NOT_EXISTS = 2802,
		WR_PJ_FILE_WRITE_PROTECTED = 3201,
		/// <summary>
		/// Text 3302 expects two arguments: the service name and where it was found.
		/// </summary>
		CS_TAG_ALREADY_DEFINED = 3302,
	}

	/// <summary>
	/// All members are static, so the suppression flag and the history are shared by every caller.
	/// </summary>
	public class ErrorLogger
	{
		/// <summary>Codes of the error texts below, by the names the dynamics use</summary>
		public enum JVERError
		{
			/// <summary>
			/// Code 0 also provides the fallback text for any code missing from the table.
			/// </summary>
			Unknown = 0,
			VarObjectNotFound = 1001,
			RangeMissing = 1007,
			CellMissing = 1010,
		}

		/// <summary>
		/// Maps each code to a composite format string for string.Format. The number of {n}
		/// placeholders sets how many arguments a caller must pass. Example: Log(2701, 0, "a.png")
		/// yields "Referenced file 'a.png' doesn't exist!".
		/// </summary>
		private static Dictionary<int, string>			m_dictErrorItems = new Dictionary<int,string>()
		{
			#region ErrorState TexteArray
			// Globale
			{0,"Unknown error!" },
			{1,"System failure:{0}" },
			{2,"System failure!" },


			//Error IDs of Error-Objects start with 1000++
			//Dynamics
			{1001,"Invalid variable ( ObjectID: {0} ) used in Dynamic for object {1}!" },
			{1002,"Macro contains an invalid command {0}" },
			{1007,"Invalid range for dynamic IO!"},
			{1010,"Invalid cell address!"},
			{1012,"Invalid variable ( ObjectID: {0}) used in Dynamic for object {1}!" },
			//Bargraph
			{1101,"Missing Tag for Dynamic Bargraph!" },
			{1102,"Invalid BarType!" },
			{1103,"Invalid FillType for Dynamic Bargraph!" },
			{1104,"Invalid BackMode for Dynamic Bargraph!" },
			{1107,"Invalid Tag {0} for Dynamic Bargraph!" },
			//ColorChange
			{1201,"Missing Tag for dynamic ColorChange!" },
			{1202,"Invalid ColorChange Limit: {0}" },
			{1204,"Invalid Tag used for ColorChange-Limit: {0}" },
			{1205,"Invalid limit value for ColorChange-Limit: {0}" },
			//Move
			{1301,"Invalid Ref.-Point for Dynamic Move!" },
			//Rotation
			{1401,"Invalid Ref.-Point for Dynamic Rotation!" },
			//Scale
			{1501,"Invalid Ref.-Point for Dynamic Scale!" },
			//Variable	
			{1601,"Missing Tag for Dynamic IO!" },
			{1602,"Invalid Tag {0} for Dynamic IO!" },
			//Visibility
			{1701,"Missing Tag for Dynamic Visibility!" },

			//Error IDs of Compiler start with 2000++
			//Events and Macros
			{2001,"Cannot find Macro with ID={0}" },
			{2002,"Cannot create Event '{0}'" },
			{2003,"Cannot create conditional parameter for event '{0}'" },
			{2004,"Cannot create conditional parameter for event '{0}'. Variable {1} doesn't exist!" },
			{2005,"Cannot create conditional parameter for event '{0}'. Tag {1} doesn't exist!" },
			//ObjectPool
			{2101,"Cannot load ObjectPool-File '{0}'" },
			{2102,"Unknow object found: {0}" },
			{2105,"There should be only one workingset in an objectpool" },
			//Macrofile
			{2201,"Cannot load local variables: '{0}'" },
			{2202,"Invalid macro command: {0}" },
			{2203,"Cannot load extern variables: '{0}'" },
			{2204,"Unknown macro command: {0}" },
			{2205,"Must not use reserved STX Keyword for FunctionName in command:{0}" },
			{2206,"Invalid tag used in macro command: {0}" },
			{2207,"Invalid resource used in macro command: {0}" },
			{2208,"Invalid macro command parameter '{0}' in command: {1}" },
			{2209,"Invalid MaskID in macro command: {0}" },
			{2221,"Invalid STXParam-type:{0} in command: {1}" },
			{2224,"Invalid VariableID in macro command: {0}" },
			{2225,"Invalid Type of Variable in macro command: {0}" },
			{2226,"Communication-Service Compiling: Cannot load '{0}'!" },
			{2227,"Invalid Hardware '{0}' defined in Communication-Service '{1}'!" },
			//Mask
			{2301,"Invalid path!" },
			{2303,"Cannot load Mask! Path= {0}" },
			{2304,"Invalid file-format! FilePath= {0}" },
			//Mask-Dynamics
			{2401,"Missing Tag for Dynamic Move!" },
			{2402,"Missing Tag for Dynamic Scale!" },
			{2403,"Missing Tag for Dynamic Rotation!" },
			//Mask-Proxies
			{2502,"Invalid proxy node!" },
			{2503,"Invalid mask document!" },
			{2504,"Invalid proxy found: ID={0}" },
			//SoftKeyMask
			{2601,"Invalid path!" },
			{2602,"Invalid path!" },
			{2603,"Cannot load SoftKeyMask! Path= {0}" },
			{2604,"Invalid file-format! FilePath= {0}" },
			//Files
			{2701,"Referenced file '{0}' doesn't exist!" },
			{2702,"Cannot copy file '{0}' because it doesn't exist!" },
			{2703,"Cannot copy file '{0}'!" },
			//Hotkey
			{2801,"Cannot create HotKey: '{0}'" },
			//Communication service
			{2802,"Communication-Service Compiling('{0}'): Cannot load include file '{1}'!" },

			//Error IDs of Project-management start with 3000++
			//Platform features
			{3000,"Invalid macro command {0} should be a STX-value" },
			{3001,"Invalid macro command {0} unknown STX-variable type in param {1}" },
			{3002,"Invalid macro command {0} param-value {1} cannot be converted to type {2}" },
			{3003,"Cannot query feature: '{0}'!" },
			{3004,"Cannot initialize Platform-Manager!" },
			{3005,"Invalid macro command {0} , mask-file {1} not found" },
			{3006,"Invalid macro command {0} , mask-file {1} does not match any entry" },
			{3007,"Invalid macro command {0} , param {1} is ambiguous" },
			{3008,"Error while parsing macro command {0} , param {1}: {2}" },
			{3009,"Invalid macro command {0} , param {1}: directory {2} not found" },
			//Project / Device configuration Error state starts with 3100
			{3101,"Cannot load project-file '{0}'!" },
			{3102,"Cannot load device-configuration file '{0}'!" },
			{3103,"Cannot set start-mask!" },
			{3104,"Invalid STXCallFuntionEx command!" },
			{3105,"Cannot find system resource file JVER.rc!" },
			{3107,"Cannot copy system resource file JVER.jrt to the output-folder!" },
			{3108,"Cannot delete '{0}'!" },
			{3109,"Cannot create '{0}'!" },
			{3110,"Cannot create STX-Interface file!" },
			{3111,"Cannot copy external file '{0}' to the output folder!" },
			{3112,"File '{0}' doesn't exist!" },
			{3114,"Cannot find simulation-settings for '{0}'!" },
			{3115,"Cannot delete / create '{0}'!" },
			{3116,"Simulation-Compiling: Cannot load '{0}'!" },
			{3117,"Illegal Service ID" },
			{3119,"ObjectName {0} is a reserved STX Keyword" },
			//Project - Resources
			{3201,"Cannot save '{0}'!" },
			{3202,"Cannot create resource-file '{0}'" },
			{3203,"Cannot load Resource-Item: '{0}'!" },
			//Project / TagSource Error state starts with 3300
			{3302,"The name for communication service '{0}' in '{1}' is not unique" },
			{3303,"The name for Tag '{0}' is not unique! File: '{1}', Service: '{2}', Group: '{3}'" },
			{3304,"Cannot get Tag-Source from JetTagDB-Server: Tag= {0}  Source= {1}" },
			{3305,"Invalid Tag-Source for {0}: {1}" },
			{3306,"Cannot convert IP-Adress: {0}" },
			{3307,"Cannot load Hardware for Service: {0}" },
			{3308,"Invalid Communication Service: {0};" },
			{3309,"Unknown HardwareProperty: '{0}'" },
			{3310,"Cannot get Tag-Source from TagDB-Server: Tag= {0}  Source= {1} TagDB-Error='{2}'" },
			{3401,"Only one frame per mask allowed"},
			{3402,	"Tag '{0}' is a old ST struct definition." + Environment.NewLine+ "   Please replace all old ST struct definitions!"},
			{3403, "Invalid Tag '{0}' in CommunicationService {1}, Min is greater than Max (Min: {2}; Max: {3})"},
			{3404, "Invalid ObjectID: {0} in Alarmfilter"},
			{3405, "Invalid alarmfilterobject for object: {0}" + Environment.NewLine +"Did you change the alarmserviceobject? Check the alarmfilter for object: {0}" },
			{3406, "Unknown error: Cannot create compiler object for alarm service"},
			{3407, "Alarmservice - Trigger ({0})" + Environment.NewLine +"   Identical Source and Trigger values are not allowed)"},
			{3408, "Alarmservice - Trigger ({0})" + Environment.NewLine +"   Identical Trigger and Reset values are not allowed)"},
			{3409, "Alarmservice - Trigger ({0})" + Environment.NewLine +"   The resetValue will activate the trigger ({1} {2} {3})" + Environment.NewLine +"   If the source of the trigger is reseted automatically, it is always activated!"},
			{3410, "Alarmservice - Trigger ({0}): A resetvalue is required. --> Autoreset is active!"},
			{3501, "XYGraph-Item '{0}': Invalid value for {1} parameter '{2}'"},
			{3502, "XYGraph-Item '{0}': Invalid value for parameter '{1}'"},
			{3503, "Invalid value for parameter '{0}'"},
			{3504, "String to long (max. length is {0}, current length is {1}): '{2}'"},
			{3600, "Invalid display, no settings found"},
			{3601, "Invalid display, no settings for data masks found"},

		};
		#endregion

		/// <summary>
		/// While true, both InternalLog variants return at once. Errors are then neither shown nor
		/// added to the history, so the same error is reported normally once output is enabled
		/// again.
		/// </summary>
		public static bool							SuppressOutput
		{
			get
			{
				return m_bSuppressOutput;
			}
			set
			{
				m_bSuppressOutput = value;
			}
		}


		////////////////////////////////////////////////////////////////////////////////////
		// Reset
		//
		////////////////////////////////////////////////////////////////////////////////////
		public static void ResetHistory()
		{
			// Clears the duplicate filter, so errors already reported can be reported again.
			m_listHistory.Clear();
		}
		////////////////////////////////////////////////////////////////////////////////////
		// Log
		//
		////////////////////////////////////////////////////////////////////////////////////
		public static void Log(int nError, params object[] paramList)
		{
			// Used when no object ID is given. All arguments go to the message format.
			InternalLog(nError, GetMessage(nError, paramList));
		}

		////////////////////////////////////////////////////////////////////////////////////
		// Log
		//
		////////////////////////////////////////////////////////////////////////////////////
		public static void Log(int nError, int nObjectID, params object[] paramList)
		{
			// Only a positive ID is treated as an object. With 0 or a negative value, the entry is
			// logged without one, as CopyToOutput does with ID 0.
			if (nObjectID > 0)
			{
				InternalLog(nError, nObjectID, GetMessage(nError, paramList));
			}
			else
			{
				InternalLog(nError, GetMessage(nError, paramList));
			}
		}
		public static void Log(Enum code, params object[] paramList)
		{
			// Convert.ToInt32 yields the enum's numeric value; for example,
			// ErrorCode.UnknownMacroCommand becomes 2204.
			Log(Convert.ToInt32(code), paramList);
		}

		/// <summary>
		/// With an int second argument, this overload and the int one below take that value as the
		/// object ID, not as a format argument.
		/// </summary>
		public static void Log(Enum code, int nObjectID, params object[] paramList)
		{
			Log(Convert.ToInt32(code), nObjectID, paramList);
		}
		////////////////////////////////////////////////////////////////////////////////////
		// GetMessage
		//
		////////////////////////////////////////////////////////////////////////////////////
		private static string GetMessage(int errorID, params object[] paramList)
		{
			string sMessage;
			if (m_dictErrorItems.TryGetValue(errorID, out sMessage))
			{
				try
				{
					// Mismatched argument counts make string.Format throw, and the catch below
					// turns that into an empty message instead of an exception.
					return string.Format(sMessage, paramList);
				}
				catch
				{
					return string.Empty;
				}
			}
			// An unknown code gets the generic text, and its arguments are dropped.
			return m_dictErrorItems[0];
		}
		////////////////////////////////////////////////////////////////////////////////////
		// InternalLog
		//
		////////////////////////////////////////////////////////////////////////////////////
		protected static void InternalLog(long nError, int nObjectID, string sText)
		{
			// Requires a compiler instance with its JVER compiler. Errors raised before one exists
			// are dropped.
			if (m_bSuppressOutput || Compiler.This == null || Compiler.This.JverCompiler == null)
			{
				return;
			}
			string sEntry = "Error(" + nError + ") => Object[" + nObjectID + "]: " + sText + "\n";
			// The history key is the entry text plus the object ID. The same code, object and text
			// is therefore reported only once until ResetHistory.
			if (m_listHistory.Contains(sEntry + "|" + nObjectID) == true)
			{
				return;
			}
			m_listHistory.Add(sEntry + "|" + nObjectID);

			// The entry goes to the host callback together with the object ID.
			Compiler.This.JverCompiler.JvsCallback.LogInfo(Solnolia.Common.DataTypes.JetViewSystem.LogInfoType.InfoError, sEntry, nObjectID);
			Trace.TraceError("Compiler-Error(" + nError + ") => Object[" + nObjectID + "]: " + sText);

			// The build result logger is used only when a project manager exists; the other
			// outputs do not depend on it.
			if (Compiler.This.ProjectMgr != null)
			{
				Compiler.This.ProjectMgr.BuildResultLogger.AddError(nError, nObjectID, sText);
			}
		}
		protected static void InternalLog(long nError, string sText)
		{
			if (m_bSuppressOutput || Compiler.This == null || Compiler.This.JverCompiler == null)
			{
				return;
			}
			string sEntry = "Error(" + nError + "): " + sText + "\n";
			// Object-less entries get "|-1" in their history key, so they never match an entry
			// that has an object.
			if (m_listHistory.Contains(sEntry + "|-1") == true)
			{
				return;
			}
			m_listHistory.Add(sEntry + "|-1");

			// The host callback receives -1 as the object ID, while the build result logger below
			// receives 0.
			Compiler.This.JverCompiler.JvsCallback.LogInfo(Solnolia.Common.DataTypes.JetViewSystem.LogInfoType.InfoError, sEntry, -1);

			if (Compiler.This.ProjectMgr != null)
			{
				Compiler.This.ProjectMgr.BuildResultLogger.AddError(nError, 0, sText);
			}
			Trace.TraceError("Compiler-Error(" + nError + "): " + sText);
		}
		#region state_variables
		protected static bool					m_bSuppressOutput = false;
		/// <summary>
		/// Grows by one string per distinct reported error and is emptied only by ResetHistory.
		/// </summary>
		protected static List<string>			m_listHistory = new List<string>();
		#endregion
	}
}
