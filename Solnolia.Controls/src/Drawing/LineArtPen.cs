/*
 * Turns a 16-bit BitArray into a GDI+ Pen dash pattern, where each set bit is drawn and each clear
 * bit is a gap. CreateLineArtPen checks the array and creates the pen. SetBits then sets its dash
 * style, or replaces it with null through ref, and the caller returns that null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Diagnostics;

namespace Solnolia.Controls.Drawing
{
	//
	// This class implement a subset of the .NET Framework Pen class.
	// It will represent a monochromatic pen of one unit width.
	// The dash style will be specified using a BitArray where every
	// pixel represents a bit.
	public class LineArtPen
	{
		public static int _maxBits = 16;

		/// <summary>
		/// A run of set bits and the run of clear bits after it, forming one dash/gap pair of the
		/// pattern.
		/// </summary>
		private class PairDashDot
		{
			public ushort _dashes;
			public ushort _dots;

			public PairDashDot()
			{
				_dashes     = 0;
				_dots       = 0;
			}
		}

		public static Pen CreateLineArtPen(Color color, float width, BitArray bits)
		{
			if (bits == null)
				throw new System.ArgumentNullException("bits");

			if (bits.Count != _maxBits)
				throw new System.ArgumentOutOfRangeException("count of bits", bits.Count, "the BitArray must have a size of " + _maxBits + " bits");

			Pen           pen = new Pen( color, width);

			SetBits(ref pen, bits);

			return pen;
		}

		private static void SetBits(ref Pen pen, BitArray bits)
		{
			bool bFirst     = bits[0];
			bool bIsUniform = true;

			for (int i = 1; i < bits.Count; i++)
			{
				bool bValue = bits[i];

				if (bValue != bFirst)
				{					
					bIsUniform = false;					
					break;
				}
			}

			// All bits set gives a solid pen. All bits clear gives no pen, so the pen is disposed
			// and null is passed back.
			if (bIsUniform)
			{
				if (bFirst)
					pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
				else
				{
					pen.Dispose();
					pen = null;
				}

				return;
			}

			int                         iBeginOfCol = 0;
			List<PairDashDot>           pairs       = new List<PairDashDot>();

			for (int i = 0; i < _maxBits; i++)
			{
				if (bits[i])
				{
					iBeginOfCol = i;
					break;
				}
			}

			// If bit 0 is set, its run may wrap around from the end of the array, so the start
			// moves back to the first bit of that trailing run. For example, bits 14, 15 and 0 set
			// give a start of 14.
			if (iBeginOfCol == 0)
			{
				for (int i = _maxBits - 1 ; i > 0; i--)
				{
					if (!bits[i])
					{
						iBeginOfCol = i + 1;

						if (iBeginOfCol < _maxBits)
							break;

						iBeginOfCol = 0;
						break;
					}
				}
			}

			if (iBeginOfCol >= _maxBits)
			{
				pen = null;
				return;
			}

			PairDashDot    pair = new PairDashDot();

			pairs.Add(pair);			

			// Walks one full period from the start, wrapping the index, and opens a new pair
			// whenever a set bit follows a clear one. For example, only bits 2 to 4 set give start
			// 2 and the pattern {3, 13}.
			for (int i = iBeginOfCol; i < _maxBits + iBeginOfCol; i++)
			{
				int         pos = i ;

				if (pos >= _maxBits)
					pos -= _maxBits;

				if (bits[pos])
				{
					pair._dashes++;
					Trace.Assert(pair._dots == 0, "error in parsing bitArray");
				}
				else
				{
					pair._dots++;
					pos++;
					
					if (pos >= _maxBits)
						pos = 0;

					if (pos == iBeginOfCol)
						break;

					if (bits[pos])
					{
						pair = new PairDashDot();

						pairs.Add(pair);
					}
				}			
			}

			float[]                 dashPattern = new float[pairs.Count * 2];

			for (int i = 0; i < pairs.Count; i++)
			{
				dashPattern[i * 2]     = pairs[i]._dashes;
				dashPattern[i * 2 + 1] = pairs[i]._dots;
			}

            // If the pattern is rejected, the error is traced and null is returned instead of the
            // pen.
            try
            {
                pen.DashPattern = dashPattern;
            }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Trace.TraceError(ex.Message);
                        pen = null;
                        return;
                    }

			// Shifts the pattern back so that its first dash falls on column iBeginOfCol rather
			// than column 0.
			if (iBeginOfCol > 0)
				pen.DashOffset = - iBeginOfCol;
		}
	}
}
