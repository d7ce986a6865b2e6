/*
 * Reworks line and polygon geometry in an object-pool document and records, per object ID, how far
 * each object must move to make up for its line width. For each CPolygon and CLine object, it
 * finds child references whose pool entry is a CLineStyle and reads that style's Width. Polygons
 * keep their points and only get an offset. Lines have their end points adjusted in ways that
 * depend on their vertex count. Every processed object then has its points written back and its
 * transform properties removed. The caller receives the offsets through the dictionary it passes
 * in.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using Solnolia.Common.Components.Conversion;
using Solnolia.Common.Components.Xml;
using Solnolia.Common.DataTypes.Resources;

namespace Solnolia.JVERProjectConverterDotNet.XMLConverter
{   
    public class JVConvertVertices
    {
        #region public methods

        /// <summary>
        /// Always returns true once it finishes, but the Points constructor can throw
        /// ArgumentException on a malformed point list. Dictionary.Add throws if an ID already has
        /// an entry, for example when one object references two qualifying line styles.
        /// </summary>
        public bool DoConvert(XmlDocument xmlDoc,
                              Dictionary<uint, Point> objectOffset)
        {
            var objectPolygons = xmlDoc.SelectNodes(
                "JetView-ObjectPool/Objects/Object[@Class='CPolygon']");

            if (objectPolygons != null)
            {
                foreach (XmlNode objectPolygon in objectPolygons)
                {
                    var xmlPropertySheet = XmlUtils.GetPropertySheet(objectPolygon, "Polygon");
                    var polygonPoints = new Points(XmlUtils.GetXmlProperty(objectPolygon,
                                                                           "PropertySheet[@Name='Polygon']/",
                                                                           "Points"));

                    var objects = objectPolygon.SelectNodes("Objects/Object");
                    foreach (XmlNode obj in objects)
                    {
                        // Child entries are only references by JVS-ID; the Width is read from the
                        // matching top-level pool object.
                        var id = JVConvert.toDWord(XmlUtils.GetXmlNodeAttribute(obj, "JVS-ID"));
                        var xmlObject = xmlDoc.SelectSingleNode(string.Format(
                            "JetView-ObjectPool/Objects/Object[@JVS-ID='{0}']", id));
                        if (xmlObject != null
                            && XmlUtils.GetXmlNodeAttribute(xmlObject, "Class") == "CLineStyle")
                        {
                            int lineWidth = JVConvert.toInt(XmlUtils.GetXmlProperty(xmlObject.SelectSingleNode("PropertySheet"), "Width"));
                            // The half width is truncated, so width 5 gives 2 and width 1 gives 0.
                            int distToMiddleOfMaterial = (int)(lineWidth / 2.0);
                            // Polygons get an offset only for widths above 1, and their points are
                            // not changed.
                            if (lineWidth > 1)
                                objectOffset.Add(XmlUtils.ReadAttributeAsUInt(objectPolygon, "JVS-ID"), new Point(-distToMiddleOfMaterial, -distToMiddleOfMaterial));
                        }
                    }

                    // For polygons this only re-serializes the parsed points unchanged and strips
                    // the transform properties.
                    ResetTransformation(xmlPropertySheet, polygonPoints);
                }
            }

            var objectLines = xmlDoc.SelectNodes(
                "JetView-ObjectPool/Objects/Object[@Class='CLine']");

            if (objectLines != null)
            {
                foreach (XmlNode objectLine in objectLines)
                {
                    var xmlPropertySheet = XmlUtils.GetPropertySheet(objectLine, "Line");
                    var linePoints = new Points(XmlUtils.GetXmlProperty(objectLine,
                                                                        "PropertySheet[@Name='Line']/",
                                                                        "Points"));

                    var objectsInLine = objectLine.SelectNodes("Objects/Object");
                    foreach (XmlNode obj in objectsInLine)
                    {
                        var id = JVConvert.toDWord(XmlUtils.GetXmlNodeAttribute(obj, "JVS-ID"));
                        var xmlObject = xmlDoc.SelectSingleNode(string.Format(
                            "JetView-ObjectPool/Objects/Object[@JVS-ID='{0}']", id));
                        if (xmlObject != null
                            && XmlUtils.GetXmlNodeAttribute(xmlObject, "Class") == "CLineStyle")
                        {
                            int lineWidth = JVConvert.toInt(XmlUtils.GetXmlProperty(xmlObject.SelectSingleNode("PropertySheet"), "Width"));
                            int distToMiddleOfMaterial = (int)(lineWidth / 2.0);
                            // Lines qualify from width 1 upward, but with width 1 the half width
                            // is 0, so their offsets are zero.
                            if (lineWidth >= 1)
                            {
                                // A polyline with three or more points has each end pulled toward
                                // its neighbouring vertex. For example, with width 5, end (10,50)
                                // and neighbour (10,0), the end becomes (10,48), and the offset is
                                // (-2,-2).
                                if (linePoints._points.Count > 2)
                                {
                                    var pFirstPoint = linePoints._points[0];
                                    var pSecondPoint = linePoints._points[1];
                                    var pPlaceholderPoint = linePoints._points[linePoints._points.Count - 2];
                                    var pLastPoint = linePoints._points[linePoints._points.Count - 1];
                                    HandlePolylineEnd(ref pFirstPoint, pSecondPoint, lineWidth);
                                    HandlePolylineEnd(ref pLastPoint, pPlaceholderPoint, lineWidth);

                                    // Point is a struct, so the adjusted copies must be written
                                    // back into the list.
                                    linePoints._points[0] = pFirstPoint;
                                    linePoints._points[linePoints._points.Count - 1] = pLastPoint;

                                    objectOffset.Add(XmlUtils.ReadAttributeAsUInt(objectLine, "JVS-ID"), 
                                        new Point(-distToMiddleOfMaterial, -distToMiddleOfMaterial));
                                }
                                else
                                {
                                    // A single segment is lengthened along the axis where its two
                                    // ends differ. With width 4, vertical line (10,0)-(10,50) gets
                                    // last point (14,50) and offset (-2,0). Diagonal lines keep
                                    // their points and get offset (0,0). Lines with fewer than two
                                    // points get no offset and no change.
                                    if (linePoints._points.Count == 2)
                                    {
                                        var pFirstPoint = linePoints._points[0];
                                        var pLastPoint = linePoints._points[linePoints._points.Count - 1];
                                        if (pFirstPoint.X == pLastPoint.X)
                                        {
                                            pLastPoint.X += lineWidth;
                                            objectOffset.Add(XmlUtils.ReadAttributeAsUInt(objectLine, "JVS-ID"),
                                                new Point(-distToMiddleOfMaterial, 0));
                                        }
                                        else if (pFirstPoint.Y == pLastPoint.Y)
                                        {
                                            pLastPoint.Y += lineWidth;
                                            objectOffset.Add(XmlUtils.ReadAttributeAsUInt(objectLine, "JVS-ID"),
                                                new Point(0, -distToMiddleOfMaterial));
                                        }
                                        else
                                        {
                                            objectOffset.Add(XmlUtils.ReadAttributeAsUInt(objectLine, "JVS-ID"),
                                                new Point(0, 0));
                                        }

                                        linePoints._points[0] = pFirstPoint;
                                        linePoints._points[linePoints._points.Count - 1] = pLastPoint;
                                    }
                                }
                            }
                        }
                    }

                    ResetTransformation(xmlPropertySheet, linePoints);
                }
            }

            return true;
        }

        #endregion

        #region private methods

        /// <summary>
        /// Writes the current point list into the Points property and removes OriginalPoints and
        /// Transform, so the stored points become the only geometry.
        /// </summary>
        private void ResetTransformation(XmlNode propertySheet, Points points)
        {
            XmlUtils.SetPropertyValue(propertySheet, "Points", points.ToString(), false);
            var node = propertySheet.SelectSingleNode(
                ResXML.PROPERTY + "[@Name='OriginalPoints']");
            if (node != null)
                propertySheet.RemoveChild(node);
            node = propertySheet.SelectSingleNode(
                ResXML.PROPERTY + "[@Name='Transform']");
            if (node != null)
                propertySheet.RemoveChild(node);
        }

        /// <summary>
        /// Moves an end point by half the line width (integer division) when it lies past its
        /// neighbouring vertex. On a vertical or horizontal segment, only an end with the larger
        /// coordinate moves, back toward the vertex. For example, end (30,5) with vertex (0,5) and
        /// width 4 becomes (28,5). On a diagonal segment, an end below the vertex in Y moves up in
        /// Y; otherwise it moves in X toward the vertex.
        /// </summary>
        internal void HandlePolylineEnd(ref Point pEnd, Point pVertex, int lineWidth)
        {
            if (pEnd.X == pVertex.X)
            {
                if (pEnd.Y > pVertex.Y)
                    pEnd.Y -= (lineWidth / 2);
            }
            else if (pEnd.Y == pVertex.Y)
            {
                if (pEnd.X > pVertex.X)
                    pEnd.X -= (lineWidth / 2);
            }
            else  // diagonal line part
            {
                if (pEnd.Y > pVertex.Y)
                {
                    if (pEnd.X > pVertex.X)
                        pEnd.Y -= lineWidth / 2; 
                    else  // pEnd.X < pVertex.X
                        pEnd.Y -= lineWidth / 2; 
                }
                else
                {
                    if (pEnd.Y < pVertex.Y)
                    {
                        if (pEnd.X > pVertex.X)
                            pEnd.X -= lineWidth / 2;
                        else  // pEnd.X < pVertex.X
                            pEnd.X += lineWidth / 2;
                    }
                }
            }
        }

        #endregion
    }

    /**
	 * This class stores the points of a line or a polygon.
	 */
    public class Points
    {
        /// <summary>
        /// Left internal so that JVConvertVertices can edit the vertices in place before they are
        /// serialized again.
        /// </summary>
        internal List<Point> _points = new List<Point>();

        /// <summary>
        /// Parses "(x,y)" groups by splitting on ')': "(1,2)(3,4)" yields "(1,2", "(3,4" and a
        /// trailing empty piece, which is skipped. Any non-empty piece without exactly one comma
        /// throws ArgumentException.
        /// </summary>
        public Points(string sPoints)
        {
            var sVertices = sPoints.Split(')');
            foreach (var sSingleVertex in sVertices)
            {
                if (sSingleVertex.Length >= 1)
                {
                    var sTempSingleVertex = sSingleVertex.TrimStart('(');

                    var x_y = sTempSingleVertex.Split(',');

                    if (x_y.Length == 2)
                    {
                        _points.Add(new Point(JVConvert.toInt(x_y[0]), JVConvert.toInt(x_y[1])));
                    }
                    else
                    {
                        throw new System.ArgumentException(
                                "Invalid point list: " + sPoints,
                                "sPoints");
                    }
                }
            }
        }

        /// <summary>
        /// Produces the same "(x,y)" format with no separators, so "(1,2)(3,4)" round-trips; an
        /// empty list gives "".
        /// </summary>
        public override string ToString()
        {
            var sResult = "";
            foreach (var point in _points)
            {
                sResult += string.Format("({0},{1})", point.X, point.Y);
            }
            return sResult;
        }
    }
}
