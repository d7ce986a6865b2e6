using System;
using Solnolia.Common.DataTypes.JetViewSystem;
using System.IO;
using System.Diagnostics;

namespace Solnolia.JVERCompilerDotNet.Utils
{
	/// <summary>
	/// Diese Klasse dient zum Schreiben eines Objectes
	/// Es kümmert sich um einen evtl. OjectTypeIndex und schreibt generell ein, nachdem
	/// es z. B. die Datei geöffnet hat, die Länge des folgenden Objektes in Byte,
	/// damit in downstream-Aplazierung die Möglichkeit besteht, bekannte Objecte einzulesen 
	/// und unbekannte auszulassen. 
	/// </summary>
	public class ObjectWriter
	{
		#region Protected Members
		/// <summary>
		/// Sind die Position im Stream, an der die Datenlänge des Objektes gespeichert werden muss
		/// </summary>
		protected long m_PosDataLenght = 0;
		/// <summary>
		/// Position des ersten Bytes des zu schreibenden Objektes
		/// </summary>
		protected long m_PosStart = 0;
		protected StreamWriter m_writer=null;
		protected Object m_oObject = null;
		/// <summary>
		/// ID in die ObjectTypes
		/// </summary>
		protected int m_ObjectType = 0;

        /// <summary>
        /// RepositoryIndex in den CPP-Verwaltungen
        /// </summary>
		protected int m_nRID = -1;
		/// <summary>
		/// Kennung der Dateiformat-Version des Objektes
		/// </summary>
		protected int m_nVersion = 1;
		#endregion Protected Members
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="writer">Schreiber, der in die zu schreibende Datei zielt</param>
		/// <param name="oObject">Das zu schreibende Objekt</param>
		/// <param name="nVersion">Versionskennung des Objektes</param>
		public ObjectWriter(StreamWriter writer, Object oObject, int nVersion)
		{
			m_writer = writer;
			m_oObject = oObject;
			m_nVersion = nVersion;

			m_PosStart = m_writer.BaseStream.Position;
			WriteHeader();
		}
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="writer">Schreiber, der in die zu schreibende Datei zielt</param>
		/// <param name="type">Typ dieses Objektes (bestimmt auch die Rückgabe der gerufenen RID)</param>
		/// <param name="nRID">RID, welche von der zentralen CPPs aufgrund des Problem immer vorgegeben werden muss</param>
		/// <param name="nVersion">Versionskennung des Objektes</param>
		public ObjectWriter(StreamWriter writer, ObjectType type, int nRID, int nVersion)
		{
			m_writer = writer;
			m_ObjectType = (int)type;
			m_nRID = nRID;
			m_nVersion = nVersion;

			m_PosStart = m_writer.BaseStream.Position;
			WriteHeader();
		}
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="writer">Schreiber, der in die zu schreibende Datei zielt</param>
		/// <param name="type">Typ dieses Objektes (bestimmt auch die Rückgabe der gerufenen RID)</param>
		/// <param name="nRID">RID, welche von der zentralen CPPs aufgrund des Problem immer vorgegeben werden muss</param>
		/// <param name="nVersion">Versionskennung des Objektes</param>
		public ObjectWriter(StreamWriter writer, ItemType type, int nRID, int nVersion)
		{
			m_writer = writer;
			m_ObjectType = (int)type;
			m_nRID = nRID;
			m_nVersion = nVersion;

			m_PosStart = m_writer.BaseStream.Position;
			WriteHeader();
		}
		/// <summary>
		/// Schreibt den Header des Objektes und initialisiert die IntelliMember
		/// </summary>
		protected void WriteHeader()
		{
			if (m_oObject != null)
			{
				long startPos = m_writer.BaseStream.Position;
				ObjectHashTable.Add(m_oObject.RID, (int)startPos,m_oObject);
				m_writer.Write((int)m_oObject.Type);
				m_writer.Write(m_oObject.RID);
			}
			else
			{
				m_writer.Write(m_ObjectType);
				
                m_writer.Write(m_nRID);		
			}
			m_writer.Write(m_nVersion);
            m_PosDataLenght = m_writer.BaseStream.Position;
			m_writer.Write(0);	//Platzhalter Datenlänge

		}

		/// <summary>
		/// Kümmert sich um abschliessende Dinge innerhalb der Datei
		/// Bearbeitet derzeitig die Berechnung und Aktualisierung der
		/// Längenkennung des Objektes innerhalb der Datei
		/// </summary>
		public void Close()
		{
			if(m_PosDataLenght<1)
			{
				//*** wenn das hier passiert ist der Code an the bekloppt
				Trace.TraceError("ObjectWriter.Close() => Invalid Position for writing Stream-Info!");
				return;
			}
			long nCurPos = m_writer.BaseStream.Position;

			int nObjectLength = (int)(nCurPos - m_PosStart);

			m_writer.Seek((int)m_PosDataLenght, SeekOrigin.Begin);
			m_writer.Write(nObjectLength);
			m_writer.Seek((int)nCurPos, SeekOrigin.Begin);
		}
	}
}
