/*
 * Reads a display template XML file and keeps the platforms it supports, its default platform and
 * its keyboard and numpad layout IDs. Load must run first: it checks that the root element is
 * JVS-ISO-Device-Manager and reads the ISO-Device element once into the fields. It also keeps the
 * parsed document, from which Name, Description and LargeIconName read their attributes again on
 * every access. Copy builds a new instance by loading the file again from FullFileName rather than
 * copying the fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.IO;
using Solnolia.Common.DataTypes.Resources;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Common.Components.Conversion;
using System.Diagnostics;
using Solnolia.Common.Components.Xml;
using Solnolia.Common.JetViewSystem.Platforms;
using Solnolia.Common.Components.FileUtils;

namespace Solnolia.Common.JetViewSystem.Display
{
    [DebuggerDisplay("Name={Name}, defaultPlatform={_defaultPlatform.ToString()}")]
    public class JVDisplayTemplate
    {
        #region Member
        private string _fullFileName = null;
        /// <summary>
        /// Load fills this without duplicates but never clears it, so loading a second file into
        /// the same instance adds to the list.
        /// </summary>
        List<PlatformType> _supportedPlatformTypes = new List<PlatformType>();
        /// <summary>
        /// Stays pfNone unless a Platform element is marked Default; when several are, the last one
        /// read wins.
        /// </summary>
        PlatformType _defaultPlatform = PlatformType.pfNone;
        XmlDocument _xmlDoc = null;
        #endregion Member

        #region Properties
        public string FullFileName
        {
            get { return _fullFileName; }
            // Setting the path does not reload the document; it only changes which file Copy loads
            // and what ServiceID_RelativePath is computed from.
            set { _fullFileName = value; }
        }
        public List<PlatformType> SupportedPlatformTypes { get { return _supportedPlatformTypes; } }
        public PlatformType DefaultPlatform { get { return _defaultPlatform; } }
        /// <summary>
        /// Both IDs are 0 before Load and -1 after a Load that finds no Keyboard or Numpad element;
        /// a Load that stops because ISO-Device is missing leaves them unchanged.
        /// </summary>
        public int KeyboardLayoutID { get; private set; }
        public int NumpadLayoutID { get; private set; }
        #endregion Properties

        #region Public Static Methods

        /// <summary>
        /// The result depends on the file's current content on disk, not on the state of copyFrom,
        /// and it fails as Load does if that file cannot be read.
        /// </summary>
        public static JVDisplayTemplate Copy(JVDisplayTemplate copyFrom)
        {
            JVDisplayTemplate display = new JVDisplayTemplate();
            display.Load(copyFrom.FullFileName);
            return display;
        }
        #endregion Public Static Methods

        #region Public Methods
        public bool DoesSupportPlatform(PlatformType pt)
        {
            return (this.SupportedPlatformTypes.Contains(pt));
        }

        public void Load(string fullFileName)
        {
            _fullFileName = fullFileName;

            _xmlDoc = new XmlDocument();
            _xmlDoc.Load(_fullFileName);

            if (_xmlDoc.DocumentElement == null)
            {
                throw new Exception(String.Format("not document element found for template '{0}'", Path.GetFileName(_fullFileName)));
            }

            XmlNode rootNode = _xmlDoc.DocumentElement;
            // Any other root name stops the load with an exception; by then only the path and the
            // parsed document have been replaced.
            if (rootNode.Name != "JVS-ISO-Device-Manager")
            {
                throw new ApplicationException(String.Format("{0} is not an valid Display-Template", _fullFileName));
            }

            XmlNode nodeDevice = _xmlDoc.DocumentElement.SelectSingleNode("ISO-Device");

            // A template without an ISO-Device element is accepted, but no platforms or layout IDs
            // are read from it.
            if (nodeDevice == null)
            {
                return;
            }

            XmlNodeList nodeList = nodeDevice.SelectNodes("SupportedPlatforms/Platform");
            if (nodeList != null)
            {
                PlatformType pt;
                bool bDefault;
                foreach (XmlNode nPlatform in nodeList)
                {
                    // The PlatformID attribute is cast straight to the enum; entries that give
                    // pfNone are ignored completely, including their Default flag.
                    pt = (PlatformType)XmlUtils.ReadAttributeAsInt(nPlatform, "PlatformID");

                    if (pt != PlatformType.pfNone)
                    {
                        if (!_supportedPlatformTypes.Contains(pt))
                        {
                            _supportedPlatformTypes.Add(pt);
                        }
                        // Default is read for every entry with false as the fallback, even for a
                        // platform already in the list.
                        bDefault = XmlUtils.ReadAttributeAsBool(nPlatform, "Default", false);
                        if (bDefault)
                        {
                            _defaultPlatform = pt;
                        }
                    }
                }
            }
            XmlNode nodeKeyboard = nodeDevice.SelectSingleNode(ResXML.KEYBOARD);
            if (nodeKeyboard != null)
            {
                this.KeyboardLayoutID = JVConvert.toInt(XmlUtils.GetXmlNodeAttribute(nodeKeyboard, ResXML.LAYOUTID));
            }
            else
            {
                this.KeyboardLayoutID = -1;
            }

            XmlNode nodeNumpad = nodeDevice.SelectSingleNode(ResXML.NUMPAD);
            if (nodeNumpad != null)
            {
                this.NumpadLayoutID = JVConvert.toInt(XmlUtils.GetXmlNodeAttribute(nodeNumpad, ResXML.LAYOUTID));
            }
            else
            {
                this.NumpadLayoutID = -1;
            }
        }
        #endregion Public Methods

        #region Private Methods
        private string ReadAttributeFromISODeviceNode(string attributeName)
        {
            // Load must have run, since _xmlDoc is null until then.
            if (_xmlDoc.DocumentElement == null)
            {
                return string.Empty;
            }
            // The ISO-Device element is looked up again on each call, so the properties below
            // reflect the document Load kept rather than values stored in fields.
            XmlNode nodeDevice = _xmlDoc.DocumentElement.SelectSingleNode("ISO-Device");
            return XmlUtils.ReadAttribute(nodeDevice, attributeName);
        }
        #endregion Private Methods

        #region Properties
        public string Name
        {
            get { return ReadAttributeFromISODeviceNode("Name"); }
        }

        public string Description
        {
            get { return ReadAttributeFromISODeviceNode("Description"); }
        }

        public string LargeIconName
        {
            get { return ReadAttributeFromISODeviceNode("LargeIconName"); }
        }

        /// <summary>
        /// ServiceId_RelativePath property returns the path of the template file
        /// relative to the devices folder.
        /// </summary>
        public string ServiceID_RelativePath
        {
            get
            {
                return JetFileUtils.RelativePathTo(JVSpecialFolder.DevicesPath, this.FullFileName);
            }
        }
        #endregion Properties
    }
}
