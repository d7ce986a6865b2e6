/*
 * Reads which display is active from a project's companion file. The project path is given the JVD
 * extension, the file is parsed as XML, and the first ISO-Device child marked IsActive='1' is
 * turned into a JVDisplay. The softkey orientation read from its property sheets then drives two
 * derived layout facts: whether the softkeys run vertically, and whether they take one or two
 * lines. Values missing from the XML keep the constructor defaults, inactive and Left.
 */
using System;
using System.IO;
using Solnolia.Common.DataTypes.Resources;
using Solnolia.Common.Components.FileUtils;
using System.Xml;
using System.Runtime.InteropServices;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Common.Components.Conversion;
using Solnolia.Common.Components.Xml;

namespace Solnolia.Common.JetViewSystem.Display
{
    [Guid("B17AAC30-E019-4968-9EF0-1CA82362E102")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class JVDisplay : IJVDisplay
    {
        #region Public Properties
        public bool IsActive { get; set; }
        public SoftkeyOrientation SoftkeyOrientation { get; set; }
        #endregion Public Properties

        #region Constructors
        public JVDisplay()
        {
            this.IsActive = false;
            this.SoftkeyOrientation = DataTypes.JetViewSystem.SoftkeyOrientation.Left;
        }
        #endregion Constructors

        #region Public Static Methods
        public static JVDisplay GetActiveDisplay(string projectFullPath)
        {
            string fullPath = JetFileUtils.ReplaceFileExtension(projectFullPath, ResFile.EXT_JVD);
            FileInfo fileInfo = new FileInfo(fullPath);
            
            // A missing file is reported as FileLoadException rather than FileNotFoundException.
            if (!fileInfo.Exists)
                throw new System.IO.FileLoadException();

            XmlDocument doc = new XmlDocument();
            doc.Load(fullPath);

            // The XPath is relative to the root element, so only direct children named ISO-Device
            // are considered, and IsActive must be exactly the string '1'.
            XmlNode nodeToDisplay = doc.DocumentElement.SelectSingleNode("ISO-Device[@IsActive='1']");

            if (nodeToDisplay == null)
                throw new Exception("Active display not found");

            JVDisplay res = new JVDisplay();
            res.LoadXml(nodeToDisplay);

            return res;
        }
        #endregion Public Static Methods

        #region Public Methods
        /// <summary>
        /// Left, Right and the three paired side layouts count as vertical; Top, Bottom and every
        /// other value count as horizontal.
        /// </summary>
        public bool IsOrientationVertical(SoftkeyOrientation orientation)
        {
            switch (orientation)
            {
                case SoftkeyOrientation.Left:
                case SoftkeyOrientation.Right:
                case SoftkeyOrientation.LeftLeft:
                case SoftkeyOrientation.LeftRight:
                case SoftkeyOrientation.RightRight:
                    return true;
                default:
                    return false;
            }
        }
        public bool IsOrientationVertical()
        {
            return this.IsOrientationVertical(this.SoftkeyOrientation);
        }

        /// <summary>
        /// The four single-sided orientations give one line and everything else gives two; for
        /// example, LeftRight gives 2 and is also vertical.
        /// </summary>
        public ushort GetSoftkeyLineCount(SoftkeyOrientation orientation)
        {
            switch (orientation)
            {
                case SoftkeyOrientation.Top:
                case SoftkeyOrientation.Bottom:
                case SoftkeyOrientation.Left:
                case SoftkeyOrientation.Right:
                    return 1;
                default:
                    return 2;
            }
        }

        public ushort GetSoftkeyLineCount()
        {
            return this.GetSoftkeyLineCount(this.SoftkeyOrientation);
        }
        #endregion Public Methods

        #region Private Methods
        private void LoadXml(XmlNode nodeToDisplay)
        {
            // The current value is passed to the conversion as its fallback argument.
            this.IsActive = JVConvert.toBool(XmlUtils.GetXmlNodeAttribute(nodeToDisplay, "IsActive"), this.IsActive);

            XmlNode nodeDefaultProps = nodeToDisplay.SelectSingleNode("Propertysheet[@Name='DefaultProperties']");
            // The softkey sheet is looked up only inside the DefaultProperties sheet; when that
            // sheet is absent, null is passed on.
            XmlNode nodeSoftkey = nodeDefaultProps != null ? nodeDefaultProps.SelectSingleNode("Propertysheet[@Name='SoftKeyMaskProperties']") : null;

            string strValue = XmlUtils.GetPropertyValue(nodeSoftkey, "Orientation");
            // The integer is cast straight to the enum, so an integer that matches no named member
            // is kept as is. Both switches then treat it as horizontal with two lines.
            this.SoftkeyOrientation = (SoftkeyOrientation)JVConvert.toInt(strValue, (int)this.SoftkeyOrientation);
        }
        #endregion Private Methods
    }
}
