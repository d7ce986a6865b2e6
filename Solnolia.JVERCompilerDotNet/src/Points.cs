/*
 * Parses a point list of parenthesised pairs and writes the points through CollectionWriter.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;

using Solnolia.Common.Components.Conversion;

using Solnolia.JVERCompilerDotNet.Utils;

namespace Solnolia.JVERCompilerDotNet
{
	[DebuggerDisplay("Points={m_sPoints}")]

	public class Points
	{
		protected string m_sPoints = "";
		protected List<Point> m_listPoints = new List<Point>();

		public Points(string sPoints)
		{
			m_sPoints = sPoints;
			// "(10,20)(30,40)" splits into "(10,20", "(30,40" and an empty tail, which is skipped.
			// Each piece loses its leading '(' and splits on ','; one without exactly two parts,
			// such as "(1,2,3", is logged and dropped.
			string[] points = sPoints.Split(new char[]{')'});
			foreach (string point in points)
			{
				if (point.Length >= 1)
				{
					string point0 = point.TrimStart(new char[]{'('});
					string[] coords = point0.Split(new char[]{','});
					if (coords.Length == 2)
 						m_listPoints.Add(new Point(coords[0].toInt(), coords[1].toInt()));
					else
						Trace.TraceError("Invalid points: " + sPoints);
				}
			}
		}

		public void Save(StreamWriter writer)
		{
			CollectionWriter coll = new CollectionWriter(writer);
			coll.WritePoints(m_listPoints);
		}

	}

}
