/*
 * Loads the default properties of the active ISO device from the project's device file, writes
 * them out, and checks the configured display sizes. Until Load has found default properties,
 * IsFontAvailable accepts every font, Save writes nothing, and Validate logs error 3600.
 * Validation compares the soft key mask sizes with the project's active display and reports
 * problems only as warnings.
 */
using System;
using System.Xml;
using System.IO;
using System.Drawing;
using Solnolia.Common.JetViewSystem.Display;

namespace Solnolia.JVERCompilerDotNet.Singletons.ISODeviceMgr
{
    public class ISODeviceMgr
    {
        private DefaultISODeviceProperties DefaultISODeviceProperties { get; set; }

        public string ActiveDevice { get; private set; }

        public ISODeviceMgr()
        {
        }

        /// <summary>
        /// Returns the instance held by ProjectMgr.This, so accessing it throws when
        /// ProjectMgr.This is null.
        /// </summary>
        public static ISODeviceMgr Instance
        {
            get
            {
                return ProjectMgr.This.ISODeviceMgr;
            }
        }

        /// <summary>
        /// Returns false when there is no project manager, when the file is missing or cannot be
        /// loaded, or when the document has no root. A true result does not mean an active device
        /// was found, since both lookups below may leave their values unset.
        /// </summary>
        public bool Load()
        {
            if(ProjectMgr.This == null)
                return false;

            string sVerfile = ProjectMgr.This.ISODeviceFile;
            if(!File.Exists(sVerfile))
                return false;


            XmlDocument xmlISODevice    = new XmlDocument();
            if(!string.IsNullOrEmpty(sVerfile))
            {
                try
                {
                    xmlISODevice.Load(sVerfile);
                }
                catch
                {
                    return false;
                }
            }

            if(xmlISODevice.DocumentElement == null)
                return false;

            // Only an ISO-Device element with IsActive='1' is used; if there are several,
            // SelectSingleNode takes the first.
            XmlNode node = xmlISODevice.DocumentElement.SelectSingleNode("ISO-Device[@IsActive='1']/Propertysheet[@Name='DefaultProperties']");
            if(node != null)
            {
                DefaultISODeviceProperties = new DefaultISODeviceProperties(node);
            }

            XmlNode activeDeviceNode = xmlISODevice.DocumentElement.SelectSingleNode("ISO-Device[@IsActive='1']");
            if(activeDeviceNode != null)
            {
                XmlNode nameAttr = activeDeviceNode.Attributes.GetNamedItem("Name");
                if(nameAttr != null)
                {
                    ActiveDevice = nameAttr.Value;
                }
            }

            return true;
        }

        public bool IsFontAvailable(string sFont)
        {
            if(DefaultISODeviceProperties == null)
                return true;

            return DefaultISODeviceProperties.IsFontAvailable(sFont);
        }

        /// <summary>
        /// Always returns true; the ISODevice_Default record is written only when defaults were
        /// loaded.
        /// </summary>
        public bool Save(StreamWriter writer)
        {
            if(this.DefaultISODeviceProperties != null)
            {
                Solnolia.JVERCompilerDotNet.Utils.ObjectWriter ow = new Solnolia.JVERCompilerDotNet.Utils.ObjectWriter(writer, ItemType.ISODevice_Default, 0, 1);
                this.DefaultISODeviceProperties.Save(writer);
                ow.Close();
            }

            return true;
        }

        public void Validate()
        {
            ValidateDisplaySettings();
        }

        private void ValidateDisplaySettings()
        {
            if(DefaultISODeviceProperties == null)
            {
                ErrorLogger.Log(3600);
                return;
            }

            if(DefaultISODeviceProperties.SoftKeyMaskProperties == null)
            {
                ErrorLogger.Log(3601);
                return;
            }

            Size displaySize = DefaultISODeviceProperties.SoftKeyMaskProperties.DisplaySize;
            Size dataMaskSize = DefaultISODeviceProperties.SoftKeyMaskProperties.DatamaskSize;
            Size softKeysize = DefaultISODeviceProperties.SoftKeyMaskProperties.DesignatorkSize;

            JVDisplay display = null;
            // A failure to get the active display is logged as warning 0 and ends validation.
            try
            {
                display = JVDisplay.GetActiveDisplay(ProjectMgr.This.ProjectFile);
            }
            catch(Exception exc)
            {
                WarningLogger.Log(0, -1, "Cannot validate display setting: " + exc.ToString());
                return;
            }

            // With soft key masks shown, the soft key lines must fit next to the data mask along
            // one axis, and the data mask must fill the display along the other.
            if(!ProjectMgr.This.HideSoftKeyMasksInRuntime)
            {
                if(display.IsOrientationVertical())
                {
                    // For example, display width 480, data mask width 400, designator width 60 and
                    // two soft key lines give 60*2+400 = 520 > 480. Warning 1034 then reports 80
                    // px free against 2 x 60 = 120 px.
                    if(((softKeysize.Width * display.GetSoftkeyLineCount()) + dataMaskSize.Width) > displaySize.Width)
                    {
                        int iSpace = displaySize.Width - dataMaskSize.Width;
                        WarningLogger.Log(1034, -1, iSpace, display.GetSoftkeyLineCount(), softKeysize.Width, display.GetSoftkeyLineCount() * softKeysize.Width);
                    }
                    if(dataMaskSize.Height != displaySize.Height)
                    {
                        WarningLogger.Log(1031, -1, displaySize.Height, dataMaskSize.Height);
                    }
                }
                else
                {
                    if(((softKeysize.Height * display.GetSoftkeyLineCount()) + dataMaskSize.Height) > displaySize.Height)
                    {
                        int iSpace = displaySize.Height - dataMaskSize.Height;
                        WarningLogger.Log(1033, -1, iSpace, display.GetSoftkeyLineCount(), softKeysize.Height, display.GetSoftkeyLineCount() * softKeysize.Height);
                    }
                    if(dataMaskSize.Width != displaySize.Width)
                    {
                        WarningLogger.Log(1032, -1, displaySize.Width, dataMaskSize.Width);
                    }
                }
            }
            else
            {
                // With soft key masks hidden, the data mask must match the display exactly in both
                // dimensions; both Size values are passed whole into the message.
                if(dataMaskSize.Width != displaySize.Width || dataMaskSize.Height != displaySize.Height)
                {
                    WarningLogger.Log(1030, -1, displaySize, dataMaskSize);
                }
            }
        }
    }
}
