/*
 * Collects pairs of object ID and position in one static table and writes them as a single
 * collection. Add keeps only the first entry for each object ID. Save writes entries in ascending
 * ID order because the table is a SortedDictionary, and each HashItem takes its record RID from
 * NextRID while it is being saved.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Solnolia.JVERCompilerDotNet.Macros;
using Solnolia.JVERCompilerDotNet.Singletons;
using Solnolia.JVERCompilerDotNet.Utils;

namespace Solnolia.JVERCompilerDotNet
{
	[ComVisible(false)]
	public class ObjectHashTable
	{
		/// <summary>
		/// Counter behind NextRID; Save resets it to 1 before writing.
		/// </summary>
		protected static int        m_nRID          = 1;

		private static SortedDictionary<int, HashItem> m_dictObjects = new SortedDictionary<int, HashItem>();
  
		public static void Clear()
		{
			m_dictObjects.Clear();
		}

		public static void Add(int nObjectID, int nPosition, object oObject)
		{
			// A second Add with an existing ID is ignored, so the first position wins.
			if(!m_dictObjects.ContainsKey(nObjectID))
				m_dictObjects[nObjectID] = new HashItem(nObjectID, oObject, nPosition);
		}

        protected static List<ISerialize> SerializeItems
		{
			get
			{
				List<ISerialize> alHash = new List<ISerialize>();

				foreach(int nObjectID in m_dictObjects.Keys)
				{
					alHash.Add(m_dictObjects[nObjectID]);
				}

				return alHash;
			}
		}

		/// <summary>
		/// Post-increment returns the current value and then advances it, so after the reset in
		/// Save the items get RIDs 1, 2, 3 and so on.
		/// </summary>
		public static int NextRID
		{
			get
			{
				return m_nRID++;
			}
		}

		public static void Save(StreamWriter writer)
		{
			m_nRID = 1;
			Solnolia.JVERCompilerDotNet.Utils.CollectionWriter cw = new Solnolia.JVERCompilerDotNet.Utils.CollectionWriter(writer);
			cw.WriteItems(SerializeItems, CollectionType.ObjectHashTableItems);
		}
	}

	#region HashItem

	[ComVisible(false)]
	[System.Diagnostics.DebuggerDisplay("RID={m_nObjectID}, Type={OT}")]
    public class HashItem : ISerialize
	{
		protected object m_Object;
		protected int m_nObjectID = -1;
		protected int m_nPosition = -1;

		public HashItem(int nObjectID, object oObject, int nPosition)
		{
			m_nObjectID = nObjectID;
			m_Object    = oObject;
			m_nPosition = nPosition;
		}

		/// <summary>
		/// Feeds the debugger display; for a null object it returns the type of an empty Type
		/// array.
		/// </summary>
		protected Type OT 
		{
			get 
			{
				if(m_Object == null)
					return System.Type.EmptyTypes.GetType();
				return m_Object.GetType(); 
			}
		}

		public void Save(StreamWriter writer)
		{
			// Each item becomes one record: an ObjectWriter header carrying the next RID, then the
			// object ID and the position as two ints.
			Solnolia.JVERCompilerDotNet.Utils.ObjectWriter ow = new Solnolia.JVERCompilerDotNet.Utils.ObjectWriter(writer, ItemType.ObjectHashTableItem, ObjectHashTable.NextRID, 1);
			writer.Write(m_nObjectID);
			writer.Write(m_nPosition);
			ow.Close();
		}
	}

	#endregion
}
