/*
 * Writes framed collections. Each frame starts with a header holding a start token, the collection
 * type, the version, the item count and a length slot. The items follow, and Close then seeks back
 * to fill in the length. Each instance tracks one open collection, so a nested collection needs
 * its own CollectionWriter; a second header on the same instance overwrites the saved positions.
 * Most Write methods skip an empty list entirely and write no header, but WriteItems always writes
 * one and WriteRIDList writes one when asked.
 */
using System.Collections.Generic;
using System.Drawing;
using Solnolia.JVERCompilerDotNet.Singletons;

namespace Solnolia.JVERCompilerDotNet.Utils
{
    public class CollectionWriter
    {
        protected StreamWriter m_writer;
        protected long m_PosDataLength;
        protected long m_PosStart;
        protected int m_nVersion = 1;

        public CollectionWriter(StreamWriter writer)
        {
            m_writer = writer;
        }

        public void WriteHeader(int nCount, CollectionType ct)
        {
            m_PosStart = m_writer.BaseStream.Position;
            m_writer.Write((int)SerializerToken.CollectionStart);
            m_writer.Write((int)ct);
            m_writer.Write(m_nVersion);
            m_writer.Write(nCount);

            // placeholder for the data length, filled in by Close()
            m_PosDataLength = m_writer.BaseStream.Position;
            m_writer.Write(0);
        }

        public void Close()
        {
            // The length includes the header itself, so a 20-byte header followed by three 4-byte
            // RIDs gives 32.
            int nLength = (int)(m_writer.BaseStream.Position - m_PosStart);
            long nPosEnd = m_writer.BaseStream.Position;

            m_writer.Seek((int)m_PosDataLength, System.IO.SeekOrigin.Begin);
            m_writer.Write(nLength);
            // After the length is patched, the writer returns to the end so that later writes
            // append.
            m_writer.Seek((int)nPosEnd, System.IO.SeekOrigin.Begin);
        }

        /// <summary>
        /// Unlike the other writers, an empty list still produces a header with count 0.
        /// </summary>
        public void WriteItems(List<ISerialize> listItems, CollectionType ct)
        {
            WriteHeader(listItems.Count, ct);

            foreach(ISerialize item in listItems)
            {
                item.Save(m_writer);
            }

            Close();
        }

        /// <summary>
        /// Objects are passed on to WriteItems as ISerialize items; an empty list writes nothing.
        /// </summary>
        public void WriteObjects(List<Object> listObjects, CollectionType ct)
        {
            if(listObjects.Count < 1)
                return;

            List<ISerialize> listItems = new List<ISerialize>();
            foreach(Object obj in listObjects)
            {
                listItems.Add(obj);
            }

            WriteItems(listItems, ct);
        }

        public void WriteReferences(List<Object> listObjects)
        {
            if(listObjects.Count < 1)
                return;

            WriteHeader(listObjects.Count, CollectionType.ObjectRefrences);

            // Each reference is written as two ints: the object's Type and its RID.
            foreach(Object obj in listObjects)
            {
                m_writer.Write((int)obj.Type);
                m_writer.Write(obj.RID);
            }

            Close();
        }

        public void WritePoints(List<Point> listPoints)
        {
            if(listPoints.Count < 1)
                return;

            WriteHeader(listPoints.Count, CollectionType.Points);

            foreach(Point pt in listPoints)
            {
                m_writer.Write(pt.X);
                m_writer.Write(pt.Y);
            }

            Close();
        }

        public void WriteRIDList(List<int> listRID, CollectionType ct, bool bWriteEvenIfNoItems = false)
        {
            // With bWriteEvenIfNoItems true, an empty list gives a header with count 0 and a
            // length of 20.
            if(listRID.Count < 1 && !bWriteEvenIfNoItems)
                return;

            WriteHeader(listRID.Count, ct);

            foreach(int nRID in listRID)
            {
                m_writer.Write(nRID);
            }

            Close();
        }

        public void WriteRanges(List<Range> listRanges, CollectionType ct)
        {
            if(listRanges.Count < 1)
                return;

            WriteHeader(listRanges.Count, ct);

            // Each range is written as four ints: start row, start column, end row, end column.
            foreach(Range range in listRanges)
            {
                m_writer.Write(range.StartRow);
                m_writer.Write(range.StartCol);
                m_writer.Write(range.EndRow);
                m_writer.Write(range.EndCol);
            }

            Close();
        }
    }
}
