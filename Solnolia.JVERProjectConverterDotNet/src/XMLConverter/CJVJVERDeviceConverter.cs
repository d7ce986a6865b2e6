using System;
using System.Linq;
using System.Xml;

using Solnolia.Common.DataTypes.Resources;
using Solnolia.Common.JetViewSystem;
using Solnolia.Common.Components.Conversion;
using Solnolia.JVERProjectConverterDotNet.Singletons;

namespace Solnolia.JVERProjectConverterDotNet.XMLConverter
{
    /// <summary>
    /// This class converts all JVER Device files from an old .jvd config project file
    /// to a new .jvp project file.
    /// The logic uses as a template the newly created .jvd devices files for all versions
    /// as a reference to do the migration. For doing this the logic checks for all newly 
    /// required members (attributes and XMLNodes) for each version. If they are missing it 
    /// adds them.
    /// If something unexpected happens an exception is logged and the conversion process
    /// for this individual .jvd file will be aborted. The next conversion compontent will be called.
    /// A log message describes the conversion problem.
    /// JVER Device {0x57552960-0566-11d4-BBFF-0080C8859C85}
    /// </summary>
    internal class CJVJVERDeviceConverter : CJVBaseConverter
    {
        private double  _dOldVersion;
        private string  _strNewVersion;
        private XmlDocument _JVERDeviceTemplate;

        #region Constructor

        public CJVJVERDeviceConverter(SJVConverterInitialData initialData) :
            base(initialData, Singletons.JVConversionItem.JVERDevice)
        {
            _strNewVersion = "0.97";

            _JVERDeviceTemplate = new XmlDocument();
            _JVERDeviceTemplate.XmlResolver = null;
            string strTemplatePath = JVSpecialFolder.JVERTemplatePath;

            if (InitialData.Name.Equals(ResFile.JVER_DEVICE_PC))
            {
                m_eConversionItem = Singletons.JVConversionItem.JVERDevicePC;
                SJVConverterInitialData initialDataPC = InitialData;
                initialDataPC.ConversionItem = m_eConversionItem;
                InitialData = initialDataPC;
                strTemplatePath = System.IO.Path.Combine(strTemplatePath, ResFile.JVER_DEVICE_PC);
            }
            else if (InitialData.Name.Equals(ResFile.JVER_DEVICE_CE))
            {
                m_eConversionItem = Singletons.JVConversionItem.JVERDeviceCE;
                SJVConverterInitialData initialDataCE = InitialData;
                initialDataCE.ConversionItem = m_eConversionItem;
                InitialData = initialDataCE;
                strTemplatePath = System.IO.Path.Combine(strTemplatePath, ResFile.JVER_DEVICE_CE);
            }
            else
            {
                throw new System.IO.IOException(Resources.ResExcept.UNKNOWN_JVER_DEVICE_TYPE);
            }
            _JVERDeviceTemplate.Load(strTemplatePath);
        }
        #endregion

        /// <summary>
        /// The main converting routine.
        /// </summary>
        /// <returns> true if successfull otherwise false</returns>
        public override bool Convert()
        {
            bool        bReturnValue = false;
            Log(JVMessagetype.Start);

            XmlNode xmlNodeConfig = Document.SelectSingleNode(ResXML.JVER_DEVICE_CONFIG);
            if (xmlNodeConfig != null)
            {
                try
                {
                    _dOldVersion = JVConvert.toDouble(xmlNodeConfig.Attributes.GetNamedItem(ResXML.VERSION).Value, 0.97);
                    switch (m_eConversionItem)
                    {
                        case JVConversionItem.JVERDeviceCE:
                            bReturnValue = ConvertCESpecific();
                            break;

                        case JVConversionItem.JVERDevicePC:
                            bReturnValue = ConvertPCSpecific();
                            break;
                    }
                    bReturnValue &= ConvertCEandPCCommon();

                    xmlNodeConfig.Attributes.GetNamedItem(ResXML.VERSION).Value = _strNewVersion;
                }
                catch (Exception ex)
                {
                    Log(JVMessagetype.Exception, ex.ToString());
                    System.Diagnostics.Trace.WriteLine(ex.ToString());
                }
                finally
                {
                    SaveDocument();
                }
            }
            
            
            Log(JVMessagetype.Stop);

            return bReturnValue;
        }

        /// <summary>
        /// Normally not required for JVER_*
        /// </summary>
        protected override void ResolveLinkedItems()
        {
        }


    #region Helpers for jvd supplementation

        //
        // Normally all the JVER_configs are centered arround a singleton
        // but there are for so many JVER_* configs which all need special requirements
        // during the converting proccess.
        //

        private bool ConvertCESpecific()
        {
            if (_dOldVersion < 0.95)
            {
                // In old ressource file [JVER_DEVICE_CE] there was no information if 
                // different PC keyboard layouts are supported. Therefore it is required
                // to find out if the layoutid attribute is present. If not relocate
                // all layouts information. For searching use the new file based on version 0.95


                // find if layoutid is an attribute under CE_KEY tag
                string xpathTemplate   = string.Format("{0}/{1}", ResXML.JVER_DEVICE_CONFIG, ResXML.KEYBOARD);
                string xpathCurrent    = xpathTemplate;
                AppendMissingNodeAttribute(xpathTemplate, xpathCurrent, ResXML.LAYOUTID);

                // find if Layouts is a single node or appended to the KEYBOARD node
                xpathTemplate   = string.Format("{0}/{1}/{2}", ResXML.JVER_DEVICE_CONFIG, ResXML.KEYBOARD, ResXML.LAYOUTS);
                xpathCurrent    = string.Format("{0}/{1}", ResXML.JVER_DEVICE_CONFIG, ResXML.KEYBOARD);
                AppendMissingNode(xpathTemplate, xpathCurrent);
            }

            if (_dOldVersion < 0.96)
            {
                // add the missing SCROLLBARS node for this new version
                string xpathTemplate = string.Format("{0}/{1}", ResXML.JVER_DEVICE_CONFIG, ResXML.SCROLLBARS);
                string xpathCurrent = ResXML.JVER_DEVICE_CONFIG;
                AppendMissingNode(xpathTemplate, xpathCurrent);
            }

            return true;
        }

        private static bool ConvertPCSpecific()
        {
            return true;
        }

        private bool ConvertCEandPCCommon()
        {
            if (_dOldVersion < 0.91)
            {
                // add the missing REGISTRY node for this new version
                // (searches in file based on version 0.91 if not found inserts the
                // correct node)
                string xpathTemplate = string.Format("{0}/{1}", ResXML.JVER_DEVICE_CONFIG, ResXML.REGISTRY);
                string xpathCurrent = ResXML.JVER_DEVICE_CONFIG;
                AppendMissingNode(xpathTemplate, xpathCurrent);
            }
            if (_dOldVersion < 0.97)
            {
                // In old ressource file [JVER_DEVICE_CE/JVER_DEVICE_PC] there was no
                // definition for requested default GRID control size. And that allthough
                // it was used in the source code.
                // use the currently selected ressource file with col=8 and row=2 as a template


                // add the missing GRID node for this new version
                string xpathTemplate = string.Format("{0}/{1}", ResXML.JVER_DEVICE_CONFIG, ResXML.GRID);
                string xpathCurrent = ResXML.JVER_DEVICE_CONFIG;
                AppendMissingNode(xpathTemplate, xpathCurrent);
            }

            return true;
        }

    
        /// <summary>
        /// Appends a new attribute to a node of the current JVER Device file.
        /// </summary>
        /// <param name="strXPathTemplate">XPath of the node from the template</param>
        /// <param name="strXPatJVERDevice">XPath of the node from the document to validate</param>
        /// <param name="strAttributeName">attribute</param>
        private void AppendMissingNodeAttribute(string strXPathTemplate, string strXPatJVERDevice, string strAttributeName)
        {
            XmlNode xmlNodeTemplate = _JVERDeviceTemplate.SelectSingleNode(strXPathTemplate);
            if (xmlNodeTemplate == null) { return;}

            XmlNode xmlNodeToValidate = Document.SelectSingleNode(strXPatJVERDevice);
            if (xmlNodeToValidate == null) { return;}

            XmlAttribute xmlAttribute = (XmlAttribute)xmlNodeToValidate.Attributes.GetNamedItem(strAttributeName);
            if (xmlAttribute == null)
            {
                xmlAttribute = Document.CreateAttribute(strAttributeName);
                if (xmlAttribute == null) { return; }
                xmlNodeToValidate.Attributes.Append(xmlAttribute);
            }
        }

        /// <summary>
        /// Appends a new node to a node of the current JVER Device file. The node
        /// is copied deeply from the template.
        /// </summary>
        /// <param name="strXPathTemplate">XPath of the node from the template</param>
        /// <param name="strXPatJVERDevice">XPath of the node from the document to validate</param>
        private void AppendMissingNode(string strXPathTemplate, string strXPatJVERDevice)
        {
            if( Document.SelectSingleNode(strXPathTemplate) != null) { return; }

            XmlNode xmlNodeSource = _JVERDeviceTemplate.SelectSingleNode(strXPathTemplate);
            XmlNode xmlNodeDestination = Document.SelectSingleNode(strXPatJVERDevice);

            if (xmlNodeSource != null && xmlNodeDestination != null)
            {
                xmlNodeDestination.AppendChild(Document.ImportNode(xmlNodeSource, true));
            }
        }

        #endregion
    }
}
