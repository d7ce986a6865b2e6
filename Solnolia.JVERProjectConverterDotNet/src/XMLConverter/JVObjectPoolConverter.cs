/*
 * Converts an object pool in two dependent passes over the same document. First, JVConvertVertices
 * widens lines and fills the caller-owned ID-to-offset map. Then every CProxy that references one
 * of those IDs is shifted by the recorded offset and loses its cached geometry. The map must be
 * filled before the proxies are visited, which is why the calls in Convert run in that order.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using Solnolia.Common.Components.Conversion;
using Solnolia.Common.Components.Xml;
using Solnolia.JVERProjectConverterDotNet.Singletons;
// ReSharper disable InconsistentNaming

namespace Solnolia.JVERProjectConverterDotNet.XMLConverter
{
    internal class JVObjectPoolConverter : CJVBaseConverter 
    {
        /// <summary>
        /// Supplied by the caller, filled by the vertex pass, and read by the proxy pass.
        /// </summary>
        private Dictionary<uint, Point> _offset4IdMap;

        public JVObjectPoolConverter(SJVConverterInitialData intitialData, Dictionary<uint, Point> offset4IdMap)
            : base(intitialData, JVConversionItem.ObjectPool) 
        {
            _offset4IdMap = offset4IdMap;
        }

        #region Overrides of CJVBaseConverter

        public override bool Convert()
        {
            var converter = new JVConvertVertices();
            converter.DoConvert(Document, _offset4IdMap);
            AddOffsetToProxies(Document, _offset4IdMap);
            SaveDocument();
            return false;
        }

        /// <summary>
        /// Visits only CProxy objects that sit directly in the top-level object list.
        /// </summary>
        private void AddOffsetToProxies(XmlDocument xmlDoc, Dictionary<uint, Point> offset4IdMap)
        {
            var xmlProxies = xmlDoc.SelectNodes("JetView-ObjectPool/Objects/Object[@Class='CProxy']");
            // ReSharper disable PossibleNullReferenceException
            foreach (XmlNode xmlProxy in xmlProxies)
                SetOffsetToProxy(xmlProxy, offset4IdMap);
            // ReSharper restore PossibleNullReferenceException
        }

        // internal for unittest
        internal void SetOffsetToProxy(XmlNode xmlProxy, Dictionary<uint, Point> offset4IdMap)
        {
            var xmlObjects = xmlProxy.SelectNodes("Objects/Object");
            if (xmlObjects == null)
                return;

            foreach (System.Xml.XmlNode xmlObject in xmlObjects)
            {
                var id = JVConvert.toDWord(XmlUtils.GetXmlNodeAttribute(xmlObject, "JVS-ID"));
                Point offset;
                var retVal = offset4IdMap.TryGetValue(id, out offset);
                
                if (retVal) // entire proxy gets moved because of widened line
                {
                    var xmlPropertySheet = xmlProxy.SelectSingleNode("PropertySheet[@Name='Proxy']");
                    var top = JVConvert.toInt(XmlUtils.GetPropertyValue(xmlPropertySheet, "Top"), 0);
                    var left = JVConvert.toInt(XmlUtils.GetPropertyValue(xmlPropertySheet, "Left"), 0);

                    top += offset.Y;
                    left += offset.X;
                    XmlUtils.SetPropertyValue(xmlPropertySheet, "Top", top.ToString(), false);
                    XmlUtils.SetPropertyValue(xmlPropertySheet, "Left", left.ToString(), false);
                        
                    // reset transformation
                    var node = xmlPropertySheet.SelectSingleNode("Property[@Name='Points']");
                    if (node != null)
                        xmlPropertySheet.RemoveChild(node);
                        
                    node = xmlPropertySheet.SelectSingleNode("Property[@Name='OriginalPoints']");
                    if (node != null)
                        xmlPropertySheet.RemoveChild(node);
                        
                    node = xmlPropertySheet.SelectSingleNode("Property[@Name='Transform']");
                    if (node != null)
                        xmlPropertySheet.RemoveChild(node);
                }
            }
        }

        protected override void ResolveLinkedItems() 
        {
        }

        #endregion
    }
}
