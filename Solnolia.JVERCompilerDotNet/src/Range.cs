/*
 * Parses and stores grid ranges and cells as 16-bit row and column pairs, with -1 meaning unset.
 * Range reads 'r1,c1,r2,c2' and Cell reads 'r,c'. Malformed input is logged against the parent's
 * RID and leaves the cells at -1, so IsValid is false. Each cell is saved as one int: the row in
 * the high 16 bits, the column in the low 16 bits.
 */
using System.IO;
using Solnolia.JVERCompilerDotNet.Utils;
using Solnolia.Common.Components.Conversion;
using System.Diagnostics;
using Solnolia.JVERCompilerDotNet.Singletons;


namespace Solnolia.JVERCompilerDotNet
{
	[System.Diagnostics.DebuggerDisplay("StartRow={StartRow}, StartCol={StartCol}, EndRow={EndRow}, EndCol={EndCol}")]
	public class Range
	{
        #region protected Variables
        protected Cell m_nCellStart = new Cell();
        protected Cell m_nCellEnd = new Cell();
        #endregion
        #region Constructor
        public Range()
		{}

		public Range(string sRange, Object parent)
		{
            // Each failure returns with both cells still at -1. A null parent is logged with RID
            // -1, since no RID is available.
            if(parent == null)
            {
                ErrorLogger.Log(ErrorLogger.JVERError.Unknown, -1);
                return;
            }
            if(string.IsNullOrEmpty(sRange))
            {
                ErrorLogger.Log(ErrorLogger.JVERError.RangeMissing, parent.RID);
                return;
            }
            // Only the first four comma parts are used; extra parts are ignored. For example,
            // '2,0,5,3' gives start row 2, column 0 and end row 5, column 3.
            var sCells = sRange.Split(',');
            if(sCells.Length < 4)
            {
                ErrorLogger.Log(ErrorLogger.JVERError.RangeMissing, parent.RID);
                return;
            }
            short r1 = JVConvert.toInt16(sCells[0]);
            short c1 = JVConvert.toInt16(sCells[1]);
            short r2 = JVConvert.toInt16(sCells[2]);
            short c2 = JVConvert.toInt16(sCells[3]);
            m_nCellStart.SetCell(r1, c1);
            m_nCellEnd.SetCell(r2, c2);
		}
        #endregion

		#region public Properties
		public bool IsValid
		{
			get { return m_nCellStart.IsValid && m_nCellEnd.IsValid; }
		}

        #region Save
        public void Save(StreamWriter writer)
        {
            // The assertion runs only in debug builds; a release build writes the cells with
            // whatever values they hold.
            Debug.Assert(this.IsValid);

            m_nCellStart.Save(writer);
            m_nCellEnd.Save(writer);
        }
        #endregion

		public int StartRow
		{
			get { return m_nCellStart.Row; }
			// The int is narrowed to short through JVConvert.toInt16, as in the other setters.
			set { m_nCellStart.Row = JVConvert.toInt16(value); }
		}

		public int StartCol
		{
			get { return m_nCellStart.Col; }
			set { m_nCellStart.Col = JVConvert.toInt16(value); }
		}

		public int EndRow
		{
			get { return m_nCellEnd.Row; }
			set { m_nCellEnd.Row = JVConvert.toInt16(value); }
		}

		public int EndCol
		{
			get { return m_nCellEnd.Col; }
			set { m_nCellEnd.Col = JVConvert.toInt16(value); }
		}
        #endregion // public Properties
    }

	[System.Diagnostics.DebuggerDisplay("Row={Row}, Col={Col}")]
	public class Cell
	{
        #region protected Variables
        protected short m_nRow = -1;
        protected short m_nCol = -1;
        #endregion
        #region Constructor
        public Cell()
        {}

        public Cell(int nRow, int nCol, Object parent)
        {
            m_nRow = JVConvert.toInt16(nRow);
            m_nCol = JVConvert.toInt16(nCol);
        }
        public Cell(string sCell, Object parent)
        {
            if (parent == null)
            {
                ErrorLogger.Log(ErrorLogger.JVERError.Unknown, -1);
                return;
            }
            if (string.IsNullOrEmpty(sCell))
            {
                ErrorLogger.Log(ErrorLogger.JVERError.CellMissing, parent.RID);
                return;
            }
            var sCells = sCell.Split(',');
            // Only the first two comma parts are used, so '4,7' gives row 4, column 7.
            if (sCells.Length < 2)
            {
                ErrorLogger.Log(ErrorLogger.JVERError.CellMissing, parent.RID);
                return;
            }
            m_nRow = JVConvert.toInt16(sCells[0]);
            m_nCol = JVConvert.toInt16(sCells[1]);
        }

        public void SetCell(short nRow, short nCol)
        {
            m_nRow = nRow; m_nCol = nCol;
        }
        #endregion

        #region public Properties
        public bool IsValid
        {
            // Both parts must be 0 or more; the default -1 marks the cell as unset.
            get { return m_nRow > -1 && m_nCol > -1; }
        }
        #endregion

        public short Row { get { return m_nRow; } set { m_nRow = value; } }
        public short Col { get { return m_nCol; } set { m_nCol = value; } }
        #region Save
        public void Save(StreamWriter writer)
        {
            // Row 2, column 3 gives 0x00020003. The ushort cast turns a column of -1 into 0xFFFF,
            // so its sign bits do not spill into the row half.
            int nTemp = m_nRow << 16;
            nTemp |= (ushort)m_nCol;
            writer.Write(nTemp);
        }
        #endregion
    }
}
