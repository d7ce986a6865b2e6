/*
 * Builds a filtered list of events as XML from an XML configuration string, and supplies lenient
 * conversion helpers. GetEventCollection parses the comma-separated IDs of events that already
 * exist, walks each Event node under the given query path, looks up its EventTemplate by ID, and
 * writes a new events document holding only the allowed templates. It reads every attribute and ID
 * through MyConvert, which turns loose values into strings, booleans, integers and points and
 * returns a fixed default when conversion fails.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;

namespace Solnolia.JVDotNetApplications.CommonUtilities
{
    [ComVisible(true)]
    [Guid("F715A5D3-6494-41ec-BE1F-4A1AD0758757")]
    [ClassInterface(ClassInterfaceType.None)]
    public class JVPlatformMgr : IJVPlatformMgr
    {
        public JVPlatformMgr()
        {
        }


        public string GetEventCollection(string sXmlContent, string sEventsNodeQuery, string sExistigEvents)
        {                        
            List<int> lstExisting = new List<int>();

            // Each comma-separated part becomes an integer ID, and parts that do not parse become
            // 0. So an empty input yields the list [0], and a template with ID 0 then counts as
            // existing.
            string[] aStrParts = sExistigEvents.Split(new char[] { ',' });
            foreach (string sEvent in aStrParts)
            {
                lstExisting.Add(MyConvert.toInteger(sEvent));
            }

            StringWriter stringWriter = new StringWriter();
            XmlTextWriter xmlWriter;


            xmlWriter = new XmlTextWriter(stringWriter);
            xmlWriter.WriteStartElement("events", "");

            string sEvent_Template;
            string sEvent_Name;
            bool bShowAsDefault;

            // Part 1 Xml reader
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(sXmlContent);
            if (doc.DocumentElement == null)
            {
                // The root events element has already been started, but this path returns an empty
                // string rather than an empty events document.
                return "";
            }

            // iterate over all Events
            XmlNodeList xnEvents = doc.DocumentElement.SelectNodes(sEventsNodeQuery + "/Event");
            bool bUsePara = false;

            {
                // Parameter attributes are written only when the root's EventTemplates element has
                // a UseParameters value that toBool reads as true, such as "1", "true" or "yes".
                XmlNode inNode = doc.DocumentElement.SelectSingleNode("EventTemplates");
                if (inNode != null && inNode.Attributes["UseParameters"] != null)
                    bUsePara = MyConvert.toBool(inNode.Attributes["UseParameters"].Value);
            }
   
            string sDesc;
            string sParaValue;

            foreach (XmlNode innerNode in xnEvents)
            {
                sEvent_Template = MyConvert.ToString(innerNode.Attributes["Template"].Value);
                sEvent_Name = MyConvert.ToString(innerNode.Attributes["Name"].Value);
                bShowAsDefault = false;
                if (innerNode.Attributes["Default"] != null)
                    bShowAsDefault = MyConvert.toBool(innerNode.Attributes["Default"].Value);

                // The template is matched by its ID attribute equalling the event's Template
                // value. Events whose template is not found are left out.
                XmlNode xnEvenTemplate = doc.DocumentElement.SelectSingleNode("EventTemplates/EventTemplate[@ID='" + sEvent_Template + "']");
                if (xnEvenTemplate != null)
                {
                    XmlNode xnConParas = xnEvenTemplate.SelectSingleNode("ConditionalParameters");
                    // A template that has ConditionalParameters is listed even if it already
                    // exists. Any other template is listed only when its ID is not in the existing
                    // list. Example: with "3,7", an event on a plain template 7 is skipped, while
                    // one on template 5 is written.
                    if (xnConParas != null || lstExisting.Contains(MyConvert.toInteger(sEvent_Template)) == false)
                    {
                        // item ok
                        sDesc = "";
                        XmlNode xnDescription = xnEvenTemplate.SelectSingleNode("Description");
                        if (xnDescription != null)
                        {
                            sDesc = xnDescription.InnerText;
                        }

                        sParaValue = "";

                        if (xnEvenTemplate.Attributes["Parameter"] != null)
                            sParaValue = MyConvert.ToString(xnEvenTemplate.Attributes["Parameter"].Value);

                        xmlWriter.WriteStartElement("Event", "");
                        xmlWriter.WriteAttributeString("Name", sEvent_Name);
                        // The output ID is the event's Template value, not a separate ID of the
                        // event.
                        xmlWriter.WriteAttributeString("ID", sEvent_Template);
                        if (bUsePara)
                        {
                            xmlWriter.WriteAttributeString("Parameter", sParaValue);
                        }
                        if (bShowAsDefault)
                        {
                            xmlWriter.WriteAttributeString("Default", "1");
                        }
                        xmlWriter.WriteStartElement("Description", "");
                        xmlWriter.WriteString(sDesc);
                        xmlWriter.WriteEndElement();

                        xmlWriter.WriteEndElement();
                    }
                }

            }

            xmlWriter.WriteEndElement();


            xmlWriter.Close();
            return stringWriter.ToString();
        }
    }


    /// <summary>
    /// Every helper turns conversion errors into a fixed default: an empty string, false, 0 or the
    /// point (0,0).
    /// </summary>
    [ComVisible(false)]
    public class MyConvert
    {

        public static string ToString(object oValue)
        {
            if (oValue == null)
                return "";


            string xRes = "";

            try
            {
                xRes = oValue.ToString();
            }
            catch
            {
                return xRes;
            }

            return xRes;
        }

        /// <summary>
        /// Strings are checked in two passes. Exact "0", "" or "false" give false, and exact "1" or
        /// "true" give true. Anything else is lower-cased and trimmed, and gives false only for
        /// "false", "falsch", "off" or "no". So " No " gives false, while "yes" or "abc" give true.
        /// Other types go through Convert.ToBoolean, and a failure gives false.
        /// </summary>
        public static bool toBool(object oValue)
        {
            if (oValue == null)
                return false;


            if (oValue.GetType() == typeof(string))
            {
                string sValue = oValue.ToString();
                if (sValue == "0" || sValue == "" || sValue == "false")
                    return false;
                else if (sValue == "1" || sValue == "true")
                    return true;
                else
                {
                    sValue = sValue.ToLower().Trim();
                    // '= no' doesnt appear in .NET Framework !!!!!
                    if (sValue == "false" || sValue == "falsch" || sValue == "off" || sValue == "no")
                        return false;
                    else
                        return true;
                }
            }

            bool bntRes = false;

            try
            {
                bntRes = System.Convert.ToBoolean(oValue);
            }
            catch
            {
                bntRes = false;
            }

            return bntRes;
        }

        /// <summary>
        /// Null and empty strings give 0 without a conversion attempt. Any Convert.ToInt32 failure,
        /// such as with "abc", also gives 0, so a result of 0 can also mean bad input.
        /// </summary>
        public static int toInteger(object oValue)
        {
            if (oValue == null)
                return 0;

            if (oValue.GetType() == typeof(string) && string.IsNullOrEmpty(oValue.ToString()))
            {
                return 0;
            }

            int iRes = 0;

            try
            {
                iRes = System.Convert.ToInt32(oValue);
            }
            catch
            {
                iRes = 0;
            }

            return iRes;
        }

        /// <summary>
        /// Parses text such as "{X=100,Y=200}". The braces are trimmed, the rest is split on the
        /// comma, and each half is split on '='. The names before '=' are not checked, so
        /// "{A=1,B=2}" gives (1,2). A wrong number of parts gives (0,0), and "{X=,Y=5}" gives
        /// (0,5).
        /// </summary>
        public static Point parsePoint(string sPoint)
        {
            Point oPoint = new Point(0, 0);

            if (string.IsNullOrEmpty(sPoint))
                return oPoint;

            // {X=100,Y=200}
            sPoint = sPoint.Trim(new char[] { '{', '}' });
            string[] aXY = sPoint.Split(new char[] { ',' });
            if (aXY.Length != 2)
                return oPoint;

            string[] aX = aXY[0].Split(new char[] { '=' });
            if (aX.Length != 2)
                return oPoint;

            string[] aY = aXY[1].Split(new char[] { '=' });
            if (aY.Length != 2)
                return oPoint;

            oPoint.X = toInteger(aX[1]);
            oPoint.Y = toInteger(aY[1]);

            return oPoint;
        }
    }
}
