/*
 * Converts the ISO device entries of a project's device document to the soft key mask format, or
 * builds a generic display document from scratch when auto-generation is set. Convert picks the
 * path: the auto path reads the start screen's width and height from the project files, replaces
 * the document with a formatted generic display and registers that display in the hardware file.
 * The normal path stamps the product version and converts each ISO device node in turn. Per
 * device, values are first gathered into one shared properties object, from a template found by
 * service id or from the device's own mask sheet; obsolete nodes are then removed and the gathered
 * values are written back. The document is saved in the finally block, so also after an exception.
 */
using System;
using System.Linq;
using Solnolia.Common.DataTypes.Resources;
using Solnolia.JVERProjectConverterDotNet.Singletons;
using System.Xml;
using Solnolia.Common.Components.JetViewSystem;
using Solnolia.Common.Components.Xml;
using System.IO;
using Solnolia.JVERProjectConverterDotNet.Resources;
using Solnolia.Common.JetViewSystem;
using System.Xml.Linq;

namespace Solnolia.JVERProjectConverterDotNet.XMLConverter
{
    class CJVISODeviceConverter : CJVBaseConverter
    {
        /// <summary>
        /// Folder that holds device templates; a device's service id is used directly as the file
        /// name inside it.
        /// </summary>
        private string _isoDevicesTemplatesPath = null;
        /// <summary>
        /// Values for the device currently being converted. ConvertISODevice replaces it with a new
        /// instance per device, so nothing carries over between devices, and it must be filled
        /// before ConvertProperties writes it out.
        /// </summary>
        private ISODeciceProperties _isoDeciceProperties = null;

        /// <summary>
        /// Only used in warning messages; it is overwritten only when a device has a name
        /// attribute.
        /// </summary>
        private string ISODeviceName { get; set; }
        /// <summary>
        /// Platform minimum for soft keys per line, set once in the constructor and used as the
        /// floor or fixed value for every device.
        /// </summary>
        private int NoOfSoftKeysPerLine { get; set; }

        public CJVISODeviceConverter(SJVConverterInitialData initialData)
            : base(initialData, JVConversionItem.ISODevice)
        {
            this._isoDevicesTemplatesPath = JVSpecialFolder.DevicesPath;
            // ISO platforms get six keys per line, all others four; the early return keeps the
            // later assignment from overwriting the six.
            if (PlatformIdentification.IsISOPlatform(this.Platform, true))
            {
                this.NoOfSoftKeysPerLine = 6;
                return;
            }

            this.NoOfSoftKeysPerLine = 4;
        }

        public override bool Convert()
        {
            bool isConverted = false;

            this.Log(JVMessagetype.Start);

            try
            {
                // With no document loaded nothing is converted, yet the result is still reported
                // as successful and the document is still saved.
                if (Document != null)
                {
                    if (this.AutoGenerate)
                    {
                        this.AutoGenerateJVDFile();
                    }
                    else
                    {

                        // Add project version attribute to main node
                        XmlAttribute xmlAttrProjVersion = Document.DocumentElement.Attributes.
                                                            GetNamedItem(ResXML.PRODUCTVERSION) as XmlAttribute;
                        // The attribute is created only when missing, so running the conversion
                        // again updates the existing attribute instead of adding a duplicate.
                        if (xmlAttrProjVersion == null)
                        {
                            xmlAttrProjVersion = Document.CreateAttribute(ResXML.PRODUCTVERSION);
                            Document.DocumentElement.Attributes.Append(xmlAttrProjVersion);
                        }
                        xmlAttrProjVersion.Value = this.InitialData.JVSProductVersion;

                        // get the iso devices node
                        XmlNodeList isoDevices = Document.DocumentElement.SelectNodes(ResXML.ISO_DEVICE);
                        foreach (XmlNode isoDevice in isoDevices)
                        {
                            this.ConvertISODevice(isoDevice);
                        }
                    }
                }

                // Reached only if no exception was thrown above; any failure in a device, template
                // or project file leaves the result false.
                isConverted = true;
            }
            catch (Exception ex)
            {
                Log(JVMessagetype.Exception, ex.ToString());
                System.Diagnostics.Trace.WriteLine(ex.ToString());
            }
            finally
            {
                // Runs after success and after a caught exception alike, so a partly converted
                // document is written as well.
                this.SaveDocument();

            }
            this.Log(JVMessagetype.Stop);

            return isConverted;
        }

        private void AutoGenerateJVDFile()
        {

            // The project file shares the base name of the converted file, with the project
            // extension instead.
            string jvpPath = Path.Combine(NewWorkingDirectory, Path.GetFileNameWithoutExtension(NewFileName) + ResFile.EXT_JVP);
            // The start page attribute must exist, or the Value access throws and Convert reports
            // failure.
            XDocument doc = XDocument.Load(jvpPath);

            // Screen path
            jvpPath = Path.Combine(NewWorkingDirectory, doc.Root.Attribute(ResXML.STARTPAGE).Value);

            XDocument screen = XDocument.Load(jvpPath);
            // First throws if the screen has no general property sheet or no width or height
            // property; the exception is caught and logged by Convert.
            XElement generalElement = screen.Root.Elements(ResXML.PROPERTYSHEETS).Elements(ResXML.PROPERTYSHEET).
                                        Where(p => p.Attribute(ResXML.NAME).Value.Equals(ResXML.GENERAL)).First();
            string width = generalElement.Elements(ResXML.PROPERTY).Where(p => p.Attribute(ResXML.NAME).
                                Value.Equals(ResXML.WIDTH)).First().Value;

            string height = generalElement.Elements(ResXML.PROPERTY).Where(p => p.Attribute(ResXML.NAME).
                                Value.Equals(ResXML.HEIGHT)).First().Value;


            // add iso Device in jhw file
            string generatedXml = string.Format(ResXML.GENERIC_DISPLAY_JVD,
                    this.InitialData.JVSProductVersion, ResXML.GENERIC_DISPLAY_NAME, ResXML.GENERIC_DISPLAY_SERVICEID,
                    width, height, this.NoOfSoftKeysPerLine, "1");
            // LoadXml discards whatever the document held and replaces it with the generated
            // generic display, so nothing from an earlier document survives.
            Document.LoadXml(generatedXml);

            // update JHW file with genericdisplay

            string jhwPath = Path.Combine(this.NewWorkingDirectory, Path.GetFileNameWithoutExtension(this.NewFileName) + ResFile.EXT_JHW);
            // The hardware file must already contain a hardware list and a product version
            // attribute on its root; the new entry is appended to the first list, so each run adds
            // another entry.
            var jhwDoc = XDocument.Load(jhwPath);
            var newAttrName = new XAttribute(ResXML.NAME, ResXML.GENERIC_DISPLAY_NAME);
            var newAttrServiceId = new XAttribute(ResXML.SERVICEID, ResXML.GENERIC_DISPLAY_SERVICEID);
            jhwDoc.Root.Elements(ResXML.HARDWARELIST).First().Add(new XElement(ResXML.HARDWARE, newAttrName, newAttrServiceId));
            jhwDoc.Root.Attribute(ResXML.PRODUCTVERSION).Value = this.InitialData.JVSProductVersion;
            XmlUtils.SaveFormatted(jhwDoc, jhwPath);
        }

        #region ConvertISODevice
        private void ConvertISODevice(XmlNode isoDevice)
        {
            // A missing name attribute leaves ISODeviceName at its previous value, which then
            // appears in this device's warning.
            XmlAttribute xmlAttribute = isoDevice.Attributes.GetNamedItem(ResXML.NAME) as XmlAttribute;
            if (xmlAttribute != null)
            {
                this.ISODeviceName = xmlAttribute.Value;
            }

            XmlAttribute serviceIdAttr = isoDevice.Attributes.GetNamedItem(ResXML.SERVICEID) as XmlAttribute;
            // A fresh instance starts from the class defaults, so values from the previous device
            // cannot leak into this one.
            this._isoDeciceProperties = new ISODeciceProperties();

            // Every branch except a successful template load falls back to the generic display: no
            // service id, an empty one, a missing template file, or a template without a soft key
            // mask sheet.
            if (serviceIdAttr != null)
            {
                // Get the proper templates
                if (!String.IsNullOrEmpty(serviceIdAttr.Value))
                {
                    string templatePath = Path.Combine(this._isoDevicesTemplatesPath, serviceIdAttr.Value);
                    if (File.Exists(templatePath))
                    {
                        if (LoadISODevcePropertiesFromTemplate(templatePath).Equals(false))
                        {
                            this.AutoGenerateGenericDisplay(isoDevice);
                        }
                    }
                    else
                    {
                        this.AutoGenerateGenericDisplay(isoDevice);
                    }
                }
                else
                {
                    this.AutoGenerateGenericDisplay(isoDevice);
                }
            }
            else
            {
                this.AutoGenerateGenericDisplay(isoDevice);
            }

            // Runs for each device whichever branch filled the properties, and it must come after
            // them because it writes their values.
            this.ConvertProperties(isoDevice);
        }

        /// <summary>
        /// Returns true only when the template holds a soft key mask sheet; on false the caller
        /// generates a generic display, which sets the generic flag back to true.
        /// </summary>
        private bool LoadISODevcePropertiesFromTemplate(string templatePath)
        {
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.Load(templatePath); // Load the template document
            string xpath = string.Format("descendant::{0}", ResXML.ISO_DEVICE);
            XmlNode isoDevcie = xmlDocument.DocumentElement.SelectSingleNode(xpath);
            if (isoDevcie != null)
            {
                // The generic flag is taken from the template's own ISO device node, not from the
                // device being converted.
                this._isoDeciceProperties._isGeneric = XmlUtils.
                    GetXmlNodeAttribute(isoDevcie, ResXML.ISGENERIC).Equals("1");
            }
            else
            {
                this._isoDeciceProperties._isGeneric = false;
            }

            xpath = string.Format("descendant::{0}[@{1}='{2}']", ResXML.PROPERTYSHEET2, ResXML.NAME,
                                                                ResXML.SOFTKEYMASKROPERTIES);
            // The sheet is searched in the template document, not in the project's device node.
            XmlNode softKeyMaskProperties = xmlDocument.DocumentElement.SelectSingleNode(xpath);

            // Only the properties of the generic display are taken into account for the button mask

            if (softKeyMaskProperties != null)
            {
                // take over existing properties (e.g. page size)
                this._isoDeciceProperties._maskWidth = XmlUtils.
                    GetPropertyValue(softKeyMaskProperties, ResXML.PAGEWIDTH);

                this._isoDeciceProperties._maskHeight = XmlUtils.
                    GetPropertyValue(softKeyMaskProperties, ResXML.PAGEHEIGHT);

                this._isoDeciceProperties._softKeyMaskWidth = XmlUtils.
                    GetPropertyValue(softKeyMaskProperties, ResXML.MASKWIDTH);

                this._isoDeciceProperties._softKeyMaskHeight = XmlUtils.
                    GetPropertyValue(softKeyMaskProperties, ResXML.MASKHEIGHT);

                this._isoDeciceProperties._softKeyWidth = XmlUtils.
                    GetPropertyValue(softKeyMaskProperties, ResXML.KEYWIDTH);

                this._isoDeciceProperties._softKeyHeight = XmlUtils.
                    GetPropertyValue(softKeyMaskProperties, ResXML.KEYHEIGHT);

                this._isoDeciceProperties._orientation = XmlUtils.
                    GetPropertyValue(softKeyMaskProperties, ResXML.ORIENTATION);

                this._isoDeciceProperties._order = XmlUtils.
                    GetPropertyValue(softKeyMaskProperties, ResXML.ORDER);

                this._isoDeciceProperties._noOfSoftKeysPerLine = XmlUtils.
                    GetPropertyValue(softKeyMaskProperties, ResXML.NOOFSOFTKEYSPERLINE);

                // Convert.ToInt32 turns a missing value into 0, which is then raised to the
                // platform minimum; a non-numeric value throws and ends the whole conversion as
                // failed.
                int existingNoOfSoftKeysPerLine = System.Convert.ToInt32(this._isoDeciceProperties._noOfSoftKeysPerLine);
                // The count is only ever raised, never lowered: on an ISO platform (6) a template
                // value of 4 becomes 6, while 8 stays 8.
                if (existingNoOfSoftKeysPerLine < NoOfSoftKeysPerLine)
                {
                    this._isoDeciceProperties._noOfSoftKeysPerLine = NoOfSoftKeysPerLine.ToString();
                }

                this._isoDeciceProperties._navigationKeys = XmlUtils.
                    GetPropertyValue(softKeyMaskProperties, ResXML.NAVIGATIONKEYS);

                // Log message to user that display is converted to new format
                string msg = String.Format(ResWarnMsg.DISPLAY_CONVERSION_TO_NEW_FORMAT, this.ISODeviceName, templatePath);
                this.Log(JVMessagetype.Warning, msg);

                return true;
            }


            return false;
        }

        private void AutoGenerateGenericDisplay(XmlNode isoDevice)
        {
            // A device converted this way is always marked generic, even when a template was found
            // but had no mask sheet.
            this._isoDeciceProperties._isGeneric = true;
            // Check if the device has already any button mask

            string xpath = string.Format("descendant::{0}[@{1}='{2}']", ResXML.PROPERTYSHEET2, ResXML.NAME,
                                                                    ResXML.SOFTKEYMASKROPERTIES);
            // The sheet is searched in the device itself, so sizes already set in the project are
            // kept.
            XmlNode softKeyMaskProperties = isoDevice.SelectSingleNode(xpath);

            // Only the properties of the generic display are taken into account for the button mask

            if (softKeyMaskProperties != null)
            {
                // take over existing properties (e.g. page size)
                this._isoDeciceProperties._maskWidth = XmlUtils.
                    GetPropertyValue(softKeyMaskProperties, ResXML.PAGEWIDTH);

                this._isoDeciceProperties._maskHeight = XmlUtils.
                    GetPropertyValue(softKeyMaskProperties, ResXML.PAGEHEIGHT);

                this._isoDeciceProperties._softKeyMaskWidth = XmlUtils.
                    GetPropertyValue(softKeyMaskProperties, ResXML.MASKWIDTH);

                this._isoDeciceProperties._softKeyMaskHeight = XmlUtils.
                    GetPropertyValue(softKeyMaskProperties, ResXML.MASKHEIGHT);

                this._isoDeciceProperties._softKeyWidth = XmlUtils.
                    GetPropertyValue(softKeyMaskProperties, ResXML.KEYWIDTH);

                this._isoDeciceProperties._softKeyHeight = XmlUtils.
                    GetPropertyValue(softKeyMaskProperties, ResXML.KEYHEIGHT);

                // Sizes come from the device, but orientation, order and navigation keys are fixed
                // to the defaults, and keys per line follow the platform instead of the existing
                // value.
                this._isoDeciceProperties._orientation = "3";
                this._isoDeciceProperties._order = "1";
                this._isoDeciceProperties._noOfSoftKeysPerLine = this.NoOfSoftKeysPerLine.ToString();
                this._isoDeciceProperties._navigationKeys = "0";

            }
            else
            {
                // default Values hardcoded
                this._isoDeciceProperties = new ISODeciceProperties();
            }

            // Log message to user that display is converted to new format

            string msg = String.Format(ResWarnMsg.DISPLAY_CONVERSION_TO_NEW_FORMAT, this.ISODeviceName, "None");
            this.Log(JVMessagetype.Warning, msg);
        }

        private void ConvertProperties(XmlNode isoDevice)
        {
            // Removal comes first so that the obsolete layout properties and sheets are gone
            // before the mask sheet is written.
            RemoveSoftKeyMaskProperties(isoDevice);
            this.ConvertSoftKeyMaskProperties(isoDevice);
        }

        private static void RemoveSoftKeyMaskProperties(XmlNode isoDevice)
        {
            // Each call removes matching nodes at any depth below the device, not only direct
            // children.
            RemoveNodes(ResXML.PROPERTY, ResXML.PADDING_LEFT, isoDevice);
            RemoveNodes(ResXML.PROPERTY, ResXML.PADDING_TOP, isoDevice);
            RemoveNodes(ResXML.PROPERTY, ResXML.MARGIN_LEFT, isoDevice);
            RemoveNodes(ResXML.PROPERTY, ResXML.MARGIN_TOP, isoDevice);
            RemoveNodes(ResXML.PROPERTY, ResXML.KEYCOLS, isoDevice);
            RemoveNodes(ResXML.PROPERTY, ResXML.KEYROWS, isoDevice);
            RemoveNodes(ResXML.PROPERTYSHEET2, ResXML.DESIGNATOR, isoDevice);
            RemoveNodes(ResXML.PROPERTYSHEET2, ResXML.DATAMASK, isoDevice);
            RemoveNodes(ResXML.PROPERTYSHEET2, ResXML.WORKINGSET, isoDevice);
            RemoveNodes(ResXML.PROPERTYSHEET2, ResXML.ALARMMASK, isoDevice);
            RemoveNodes(ResXML.PROPERTYSHEET2, ResXML.KEYGROUP, isoDevice);
            RemoveNodes(ResXML.PROPERTYSHEET2, ResXML.WINDOWMASK, isoDevice);

        }
        private static void RemoveNodes(string nodeName, string attributeName, XmlNode isoDevice)
        {
            // Builds an XPath for descendants with the given element name whose name attribute
            // equals the given value, for example a property named by the padding-left constant.
            string paddingLeftPath = string.Format("descendant::{0}[@{1}='{2}']", nodeName,
                                                        ResXML.NAME, attributeName);
            XmlNodeList paddingLeftNodes = isoDevice.SelectNodes(paddingLeftPath);

            foreach (XmlNode xmlNode in paddingLeftNodes)
            {
                // The node is detached from its own parent, which is not necessarily the device
                // node.
                xmlNode.ParentNode.RemoveChild(xmlNode);
            }
        }

        private void ConvertSoftKeyMaskProperties(XmlNode isoDevice)
        {
            string maskPropertiesXPath = string.Format("descendant::{0}[@{1}='{2}']", ResXML.PROPERTYSHEET2, ResXML.NAME,
                                                                    ResXML.SOFTKEYMASKROPERTIES);
            // Normally one sheet per device; with several, each gets the same values, and with
            // none the device is left without its generic attribute and the gathered values are
            // not written.
            XmlNodeList listMaskProperties = isoDevice.SelectNodes(maskPropertiesXPath);

            foreach (XmlNode node in listMaskProperties)
            {
                // The generic flag goes on the device node, not on the sheet, and is written as
                // "1" or "0", the same encoding the template loader reads.
                XmlUtils.SetXmlNodeAttribute(isoDevice, ResXML.ISGENERIC,
                                 this._isoDeciceProperties._isGeneric ? "1" : "0");
                XmlUtils.SetPropertyValue(node, ResXML.PAGEWIDTH, this._isoDeciceProperties._maskWidth, false);
                XmlUtils.SetPropertyValue(node, ResXML.PAGEHEIGHT, this._isoDeciceProperties._maskHeight, false);
                XmlUtils.SetPropertyValue(node, ResXML.MASKWIDTH, this._isoDeciceProperties._softKeyMaskWidth, false);
                XmlUtils.SetPropertyValue(node, ResXML.MASKHEIGHT, this._isoDeciceProperties._softKeyMaskHeight, false);
                XmlUtils.SetPropertyValue(node, ResXML.KEYWIDTH, this._isoDeciceProperties._softKeyWidth, false);
                XmlUtils.SetPropertyValue(node, ResXML.KEYHEIGHT, this._isoDeciceProperties._softKeyHeight, false);
                XmlUtils.SetPropertyValue(node, ResXML.ORIENTATION, this._isoDeciceProperties._orientation, false);
                XmlUtils.SetPropertyValue(node, ResXML.ORDER, this._isoDeciceProperties._order, false);
                XmlUtils.SetPropertyValue(node, ResXML.NOOFSOFTKEYSPERLINE,
                                        this._isoDeciceProperties._noOfSoftKeysPerLine, false);
                XmlUtils.SetPropertyValue(node, ResXML.NAVIGATIONKEYS, this._isoDeciceProperties._navigationKeys, false);
            }
        }
        #endregion

        #region ISODe
        /// <summary>
        /// Container for the values of the ISODevice
        /// </summary>
        private class ISODeciceProperties
        {
            /// <summary>
            /// Values are kept as strings because they are copied as property text and written back
            /// unchanged; these defaults apply when neither a template nor the device supplies a
            /// mask sheet.
            /// </summary>
            public string _maskWidth = "200";
            public string _maskHeight = "200";
            public string _softKeyMaskWidth = "320";
            public string _softKeyMaskHeight = "200";
            public string _softKeyWidth = "60";
            public string _softKeyHeight = "32";
            public string _orientation = "3";
            public string _order = "1";
            public string _noOfSoftKeysPerLine = "6";
            public string _navigationKeys = "0";
            public bool _isGeneric = true;

        }
        #endregion
      
      
    }
}
