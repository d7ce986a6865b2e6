/*
 * Collects keyboard shortcuts attached to objects and events, and writes them out as one
 * collection of records. HotKeyMgr keeps static shared state. Add parses a text such as
 * "[F1+Shift](Name='v')" into a HotKey and keeps it only when parsing produced a key code. It
 * drops later entries with the same object, event, condition and text, ignoring case. Clear resets
 * all of this. Each HotKey splits its text into a key, a modifier and named parameters, and
 * registers every parameter value with StringMgr. On Save it writes the owner, event, key code,
 * flags, parameter RIDs and event condition.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;
using Solnolia.Common.Components.Conversion;

namespace Solnolia.JVERCompilerDotNet
{
	////////////////////////////////////////////////////////////////////////////////////
	// HotKeyMgr
	//
	////////////////////////////////////////////////////////////////////////////////////
	public class HotKeyMgr
	{
		/// <summary>
		/// Advances only when a hotkey is accepted, so accepted hotkeys get consecutive RIDs
		/// starting at 1.
		/// </summary>
		protected static int					m_nNextRID = 1;
		protected static Dictionary<string, HotKey>	m_dictHotKeys = new Dictionary<string, HotKey>();
		protected static List<ISerialize>		m_listHotKeys = new List<ISerialize>();
		////////////////////////////////////////////////////////////////////////////////////
		// Clear
		//
		////////////////////////////////////////////////////////////////////////////////////
		public static void Clear()
		{
			// All fields are static. Without this call, hotkeys and the RID counter from an
			// earlier run stay in place.
			m_nNextRID = 1;
			m_dictHotKeys.Clear();
			m_listHotKeys.Clear();
		}
		////////////////////////////////////////////////////////////////////////////////////
		// Add
		//
		////////////////////////////////////////////////////////////////////////////////////
		public static void Add(int nObjectRID, Events.Event ev, string sValue)
		{
			if (string.IsNullOrEmpty(sValue))
			{
				return;
			}
			string sKey = HotKey.GetKey(nObjectRID, ev, sValue);
			// The first hotkey for a key wins. Because the key lower-cases the text, "[F1]" and
			// "[f1]" on the same object and event count as duplicates.
			if (m_dictHotKeys.ContainsKey(sKey) == false)
			{
				HotKey	hotkey = new HotKey(m_nNextRID, nObjectRID, ev, sValue);
				// A hotkey that failed to parse is dropped and does not use up a RID.
				if (hotkey.IsValid)
				{
					m_dictHotKeys[sKey] = hotkey;
					m_listHotKeys.Add(hotkey);
					++m_nNextRID;
				}
			}
		}
		////////////////////////////////////////////////////////////////////////////////////
		// Save
		//
		////////////////////////////////////////////////////////////////////////////////////
		public static void Save(StreamWriter writer)
		{
			Utils.CollectionWriter	collection = new Utils.CollectionWriter(writer);
			collection.WriteItems(m_listHotKeys, CollectionType.HotKeys);
		}
	}
	////////////////////////////////////////////////////////////////////////////////////
	// HotKey
	//
	////////////////////////////////////////////////////////////////////////////////////
	public class HotKey : ISerialize
	{
		protected int					m_nRID;
		protected int					m_nObjectRID;	//Owner of the hotkey
		protected Events.Event			m_Event;
		protected int					m_nKeyCode;
		protected int					m_nFlags;

		protected string				m_sKeyCode = "";
		protected string				m_sFlags = "";
		protected string				m_sParam = "";

		protected Dictionary<string, string>		m_dictParams = new Dictionary<string, string>();
		protected List<int>							m_listParamValueRID	= new List<int>();
		////////////////////////////////////////////////////////////////////////////////////
		// GetKey
		//
		////////////////////////////////////////////////////////////////////////////////////
		public static string GetKey(int nObjectRID, Events.Event ev, string sValue)
		{
			if (ev.Condition.IsValid)
			{
				// Example: object 5, event RID 3 and text "[F1]" give "5.3.[f1]". With a valid
				// condition whose value is 7, the key is "5.3.7.[f1]".
				return string.Format("{0}.{1}.{2}.{3}", nObjectRID, ev.RID, ev.Condition.Value, sValue.ToLower());
			}
			return string.Format("{0}.{1}.{2}", nObjectRID, ev.RID, sValue.ToLower());
		}
		////////////////////////////////////////////////////////////////////////////////////
		// HotKey
		//
		////////////////////////////////////////////////////////////////////////////////////
		public HotKey(int nRID, int nObjectRID, Events.Event ev, string sValue)
		{
			m_nRID			= nRID;
			m_nObjectRID	= nObjectRID;
			m_Event			= ev;
			m_nKeyCode		= 0;
			m_nFlags		= 0;

			if (string.IsNullOrEmpty(sValue))
			{
				return;
			}

			try
			{
				string	sKeys	= "";
				int nPos = sValue.IndexOf("(");
				// The test is nPos > 0, not >= 0. A text that starts with '(' is therefore taken
				// whole as the key part.
				if (nPos > 0)
				{
					// Example: "[F1+Shift](Mask='12')" gives keys "F1+Shift" and parameter text
					// "Mask='12'".
					sKeys		= sValue.Substring(0, nPos).TrimStart('[').TrimEnd(']');
					m_sParam	= sValue.Substring(nPos).TrimStart('(').TrimEnd(')');
				}
				else
				{
					sKeys = sValue.TrimStart('[').TrimEnd(']');
				}

				string[]	keys = sKeys.Split('+');
				// Only the first two '+'-separated parts are used. A single part gets the flags
				// name "None".
				if (keys.Length > 1)
				{
					m_sKeyCode	= keys[0].Trim();
					m_sFlags	= keys[1].Trim();
				}
				else
				{
					m_sKeyCode	= keys[0].Trim();
					m_sFlags	= "None";
				}
				// m_nKeyCode and m_nFlags are passed by ref to be filled in here. If the key code
				// stays 0, IsValid reports the hotkey as invalid.
				PlatformMgr.GetKeyCode(m_sKeyCode, m_sFlags, ref m_nKeyCode, ref m_nFlags);

				//First param;
				int nSize = m_sParam.Length;
				// Example: "Mask='12',Text='x'" yields Mask→"12", then Text→"x". A name is
				// everything before '=', spaces included.
				int nIndex = 0;
				while (nIndex < nSize)
				{
					StringBuilder sbParamName		= new StringBuilder();
					StringBuilder sbParamValue	= new StringBuilder();
					while (nIndex < nSize && m_sParam[nIndex] != '=')
					{
						sbParamName.Append(m_sParam[nIndex++]);
					}
					//Skip ='
					while (nIndex < nSize && m_sParam[nIndex++] != '\'')
					{
					}

					//Read value
					while (nIndex < nSize && m_sParam[nIndex] != '\'')
					{
						sbParamValue.Append(m_sParam[nIndex++]);
					}
					// Skips the closing quote and everything up to and including the next comma,
					// so any text between the two is ignored.
					while (nIndex < nSize && m_sParam[nIndex++] != ',')
					{
					}
					// A repeated name overwrites the dictionary entry, but the RID list still
					// gains one entry per parameter, in text order.
					m_dictParams[sbParamName.ToString()] = sbParamValue.ToString();
					m_listParamValueRID.Add(StringMgr.GetRID(sbParamValue.ToString(), 0));
				}
			}
			catch (Exception)
			{
				// Any exception during parsing logs 2801 for the owning object and zeroes the key
				// code, so HotKeyMgr.Add discards the hotkey.
				Singletons.ErrorLogger.Log(2801, nObjectRID, sValue);
				m_nKeyCode	= 0; //Mark as invalid
			}
		}
		////////////////////////////////////////////////////////////////////////////////////
		// IsValid
		//
		////////////////////////////////////////////////////////////////////////////////////
		public bool IsValid
		{
			get
			{
				return m_nKeyCode != 0;
			}
		}
		////////////////////////////////////////////////////////////////////////////////////
		// Save
		//
		////////////////////////////////////////////////////////////////////////////////////
		public void Save(StreamWriter writer)
		{
			Utils.ObjectWriter	obj = new Utils.ObjectWriter(writer, ItemType.HotKey, m_nRID, 2);
	
			// The order of the writes below defines the record layout.
			writer.Write(m_nObjectRID);
			writer.Write(m_Event.RID);

			writer.Write(m_nKeyCode);
			writer.Write(m_nFlags);

			Utils.CollectionWriter	collection = new Utils.CollectionWriter(writer);
			collection.WriteRIDList(m_listParamValueRID, CollectionType.HotKeyParams, false);

			m_Event.Condition.Save(writer);

			obj.Close();
		}
	}
}
