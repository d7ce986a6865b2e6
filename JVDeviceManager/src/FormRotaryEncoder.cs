/*
 * Provides the rotary encoder settings page and three dialog-data classes. FormRotaryEncoder holds
 * one time in milliseconds for each of five speed levels. Pressing Test sends those times to the
 * device through the native SetRotaryEncoderTime call, and the meter follows the speed that the
 * test box reports. Its FormBase overrides copy values between the editors and the
 * DialogDataRotaryEncoder made by CreateDialogData, and set IsModified only on real changes.
 * DialogDataInfo gathers device facts from XML and the registry, DialogDataOptions keeps the mouse
 * and start-key settings in the registry and XML, and DialogDataCAN's methods do nothing but
 * report success.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace JVDeviceManager
{
	/// <summary>
	/// Page for the five encoder speed levels. The step editors feed both the device (through Test)
	/// and the dialog data (through SaveToDialogData).
	/// </summary>
	public class FormRotaryEncoder : FormBase
	{
#region member fields

		private System.Windows.Forms.Label lblStep1;
        /// <summary>
        /// Each Step label and editor pair holds the time in ms for one speed level. Wherever the
        /// editor values are used, they are cast to int.
        /// </summary>
        private JVNumericUpDown edStep1;
		private System.Windows.Forms.Label lblStep2;
        private JVNumericUpDown edStep2;
		private System.Windows.Forms.Label lblStep3;
        private JVNumericUpDown edStep3;
		private System.Windows.Forms.Label lblStep4;
        private JVNumericUpDown edStep4;
		private System.Windows.Forms.Label lblStep5;
        private JVNumericUpDown edStep5;
        private System.Windows.Forms.Label lblDescription;
        /// <summary>
        /// Vertical meter whose level is set only from edTest_CurrentSpeedChanged.
        /// </summary>
        private JVLEDMeter ledMeter;
        /// <summary>
        /// Test field accepting -10,000,000 to 10,000,000. Its CurrentSpeedChanged event drives the
        /// meter.
        /// </summary>
        private JVNumericTextBox edTest;
        private JVButton btnApply;
        private System.Windows.Forms.Label lblTest;

#endregion

#region constructor

        public FormRotaryEncoder()
			: base()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Must run after InitializeComponent, because it writes to edTest, which the designer
			// code creates.
			InternalInitializeComponent();
		}

#endregion

#region local public methods

        /// <summary>
        /// Native setter taking a speed level (1 to 5 as called here) and a time in ms. Callers
        /// treat either a false return or a thrown exception as failure.
        /// </summary>
        [DllImport("JVSystem.dll")]
        static extern bool SetRotaryEncoderTime(Int32 level, Int32 time);

#endregion

#region windows control code

        /// <summary>
        /// Designer layout. The step rows sit 25 px apart starting at y = 38. The step editors take
        /// tab indexes 2 to 6, then Test is 7 and the test field is 8. The meter is kept out of the
        /// tab order.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblStep1 = new System.Windows.Forms.Label();
            this.edStep1 = new JVNumericUpDown();
            this.edStep2 = new JVNumericUpDown();
            this.lblStep2 = new System.Windows.Forms.Label();
            this.edStep3 = new JVNumericUpDown();
            this.lblStep3 = new System.Windows.Forms.Label();
            this.edStep4 = new JVNumericUpDown();
            this.lblStep4 = new System.Windows.Forms.Label();
            this.edStep5 = new JVNumericUpDown();
            this.lblStep5 = new System.Windows.Forms.Label();
            this.lblDescription = new System.Windows.Forms.Label();
            this.ledMeter = new JVLEDMeter();
            this.edTest = new JVNumericTextBox();
            this.btnApply = new JVButton();
            this.lblTest = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblStep1
            // 
            this.lblStep1.Location = new System.Drawing.Point(3, 42);
            this.lblStep1.Name = "lblStep1";
            this.lblStep1.Size = new System.Drawing.Size(117, 20);
            this.lblStep1.Text = "Time step 1 (ms):";
            // 
            // edStep1
            // 
            this.edStep1.Location = new System.Drawing.Point(122, 38);
            this.edStep1.Name = "edStep1";
            this.edStep1.Size = new System.Drawing.Size(66, 24);
            this.edStep1.TabIndex = 2;
            // 
            // edStep2
            // 
            this.edStep2.Location = new System.Drawing.Point(122, 63);
            this.edStep2.Name = "edStep2";
            this.edStep2.Size = new System.Drawing.Size(66, 24);
            this.edStep2.TabIndex = 3;
            // 
            // lblStep2
            // 
            this.lblStep2.Location = new System.Drawing.Point(3, 67);
            this.lblStep2.Name = "lblStep2";
            this.lblStep2.Size = new System.Drawing.Size(117, 20);
            this.lblStep2.Text = "Time step 2 (ms):";
            // 
            // edStep3
            // 
            this.edStep3.Location = new System.Drawing.Point(122, 88);
            this.edStep3.Name = "edStep3";
            this.edStep3.Size = new System.Drawing.Size(66, 24);
            this.edStep3.TabIndex = 4;
            // 
            // lblStep3
            // 
            this.lblStep3.Location = new System.Drawing.Point(3, 92);
            this.lblStep3.Name = "lblStep3";
            this.lblStep3.Size = new System.Drawing.Size(117, 20);
            this.lblStep3.Text = "Time step 3 (ms):";
            // 
            // edStep4
            // 
            this.edStep4.Location = new System.Drawing.Point(122, 113);
            this.edStep4.Name = "edStep4";
            this.edStep4.Size = new System.Drawing.Size(66, 24);
            this.edStep4.TabIndex = 5;
            // 
            // lblStep4
            // 
            this.lblStep4.Location = new System.Drawing.Point(3, 117);
            this.lblStep4.Name = "lblStep4";
            this.lblStep4.Size = new System.Drawing.Size(117, 20);
            this.lblStep4.Text = "Time step 4 (ms):";
            // 
            // edStep5
            // 
            this.edStep5.Location = new System.Drawing.Point(122, 138);
            this.edStep5.Name = "edStep5";
            this.edStep5.Size = new System.Drawing.Size(66, 24);
            this.edStep5.TabIndex = 6;
            // 
            // lblStep5
            // 
            this.lblStep5.Location = new System.Drawing.Point(3, 142);
            this.lblStep5.Name = "lblStep5";
            this.lblStep5.Size = new System.Drawing.Size(117, 20);
            this.lblStep5.Text = "Time step 5 (ms):";
            // 
            // lblDescription
            // 
            this.lblDescription.Location = new System.Drawing.Point(3, 0);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(312, 35);
            this.lblDescription.Text = "Put in the time in ms for an increment in the specified speed level";
            // 
            // ledMeter
            // 
            this.ledMeter.Location = new System.Drawing.Point(194, 38);
            this.ledMeter.Name = "ledMeter";
            this.ledMeter.Size = new System.Drawing.Size(14, 124);
            this.ledMeter.TabIndex = 9;
            this.ledMeter.TabStop = false;
            // 
            // edTest
            // 
            this.edTest.Location = new System.Drawing.Point(227, 142);
            this.edTest.Maximum = 10000000;
            this.edTest.Minimum = -10000000;
            this.edTest.Name = "edTest";
            this.edTest.Size = new System.Drawing.Size(89, 23);
            this.edTest.TabIndex = 8;
            this.edTest.CurrentSpeedChanged += new JVDeviceManager.JVNumericTextBox.OnCurrentSpeedChangedEventHandler(this.edTest_CurrentSpeedChanged);
            // 
            // btnApply
            // 
            this.btnApply.Location = new System.Drawing.Point(227, 116);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(88, 20);
            this.btnApply.TabIndex = 7;
            this.btnApply.Text = "&Test";
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // lblTest
            // 
            this.lblTest.Location = new System.Drawing.Point(228, 76);
            this.lblTest.Name = "lblTest";
            this.lblTest.Size = new System.Drawing.Size(87, 36);
            this.lblTest.Text = "Test current settings";
            // 
            // FormRotaryEncoder
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(318, 215);
            this.Controls.Add(this.lblTest);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.edTest);
            this.Controls.Add(this.ledMeter);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.edStep5);
            this.Controls.Add(this.lblStep5);
            this.Controls.Add(this.edStep4);
            this.Controls.Add(this.lblStep4);
            this.Controls.Add(this.edStep3);
            this.Controls.Add(this.lblStep3);
            this.Controls.Add(this.edStep2);
            this.Controls.Add(this.lblStep2);
            this.Controls.Add(this.edStep1);
            this.Controls.Add(this.lblStep1);
            this.Name = "FormRotaryEncoder";
            this.Text = "Rotary Encoder";
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Passes the reported speed straight to the meter, so the meter level tracks the test box.
        /// </summary>
        private void edTest_CurrentSpeedChanged(object sender, int speed)
        {
            ledMeter.SetMeterLevel(speed);
        }

        /// <summary>
        /// Starts the test box at zero.
        /// </summary>
        private void InternalInitializeComponent()
        {
            // calculate and set default values
            edTest.Value = 0;
        }

#endregion

        #region FormBase overrides

        /// <summary>
        /// Sets VisibleInList when any Feature has Index "7" and Enabled 1, and stops at the first
        /// match. If nothing matches, VisibleInList keeps its earlier value. A Feature without
        /// either attribute, or with non-numeric Enabled text, throws out of this method. The base
        /// result is always returned.
        /// </summary>
        public override bool SetVisibilityInApp(System.Xml.XmlDocument configDoc)
        {
            System.Xml.XmlNodeList features = configDoc.SelectNodes("JVDeviceInfo/Features/Feature");
            if (features != null)
            {
                foreach (System.Xml.XmlNode feature in features)
                {
                    if (feature.Attributes["Index"].InnerText == "7" &&
                        Int32.Parse(feature.Attributes["Enabled"].InnerText) == 1)
                    {
                        VisibleInList = true;
                        break;
                    }
                }
            }

            return base.SetVisibilityInApp(configDoc);
        }

        /// <summary>
        /// The overrides below cast dialogData to this type.
        /// </summary>
        public override DialogData CreateDialogData()
        {
            return new DialogDataRotaryEncoder();
        }

        /// <summary>
        /// Sends the m_initial values back to the device, so settings tried with Test are replaced.
        /// Results are ignored. An exception from one call skips the calls for the remaining levels
        /// without any message.
        /// </summary>
        public override void OnCancel()
        {
            DialogDataRotaryEncoder dlg = (DialogDataRotaryEncoder)dialogData;
            try
            {
                // restore initial values
                SetRotaryEncoderTime(1, dlg.m_initialStep1);
                SetRotaryEncoderTime(2, dlg.m_initialStep2);
                SetRotaryEncoderTime(3, dlg.m_initialStep3);
                SetRotaryEncoderTime(4, dlg.m_initialStep4);
                SetRotaryEncoderTime(5, dlg.m_initialStep5);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Copies the five stored steps into the editors. It always returns true.
        /// </summary>
        public override bool ReloadFromDialogData()
        {
            DialogDataRotaryEncoder dlg = (DialogDataRotaryEncoder)dialogData;
            edStep1.Value = dlg.m_step1;
            edStep2.Value = dlg.m_step2;
            edStep3.Value = dlg.m_step3;
            edStep4.Value = dlg.m_step4;
            edStep5.Value = dlg.m_step5;
            return true;
        }

        /// <summary>
        /// Writes each editor value back to its m_step field and sets IsModified only where the
        /// value differs. For example, m_step3 = 40 with edStep3 showing 40 changes nothing, while
        /// 45 stores 45 and flags the data. Saving unchanged values therefore leaves the flag as it
        /// was.
        /// </summary>
        public override bool SaveToDialogData()
        {
            DialogDataRotaryEncoder dlg = (DialogDataRotaryEncoder)dialogData;
            if (dlg.m_step1 != (int)edStep1.Value)
            {
                dlg.m_step1 = (int)edStep1.Value;
                dlg.IsModified = true;
            }
            if (dlg.m_step2 != (int)edStep2.Value)
            {
                dlg.m_step2 = (int)edStep2.Value;
                dlg.IsModified = true;
            }
            if (dlg.m_step3 != (int)edStep3.Value)
            {
                dlg.m_step3 = (int)edStep3.Value;
                dlg.IsModified = true;
            }
            if (dlg.m_step4 != (int)edStep4.Value)
            {
                dlg.m_step4 = (int)edStep4.Value;
                dlg.IsModified = true;
            }
            if (dlg.m_step5 != (int)edStep5.Value)
            {
                dlg.m_step5 = (int)edStep5.Value;
                dlg.IsModified = true;
            }
            return true;
        }

        #endregion

        #region event handling routines

        /// <summary>
        /// Sends all five editor values to the device. The &amp;= operator does not short-circuit,
        /// so every call runs even after a false, and ok ends false if any call failed. An
        /// exception skips the remaining calls. Focus then moves to the test box so the new timing
        /// can be tried at once.
        /// </summary>
        private void btnApply_Click(object sender, EventArgs e)
        {
            bool ok;
            try
            {
                ok = SetRotaryEncoderTime(1, (int)edStep1.Value);
                ok &= SetRotaryEncoderTime(2, (int)edStep2.Value);
                ok &= SetRotaryEncoderTime(3, (int)edStep3.Value);
                ok &= SetRotaryEncoderTime(4, (int)edStep4.Value);
                ok &= SetRotaryEncoderTime(5, (int)edStep5.Value);
            }
            catch (Exception)
            {
                ok = false;
            }

            if (!ok)
            {
                JVMessageBox.Show("The settings could not be applied to the device.");
            }

            edTest.Focus();
        }

        #endregion
    }

    #region DialogDataInfo

    /// <summary>
    /// Device description. The config XML supplies the name, display, touch and CPU details and the
    /// file list. The registry supplies the image version and build date, and the OS fields
    /// describe the machine running this code.
    /// </summary>
    public class DialogDataInfo : DialogData
    {
        public string m_deviceName;
        public string m_displayType;
        public string m_displaySize;
        public string m_cpuType;
        public bool m_hasTouch;
        public string m_imageVersion;
        public string m_imageDate;
        public string m_os;
        public string m_osVersion;
        /// <summary>
        /// File names from the config XML. InitializeProperties creates the list, so it must run
        /// before LoadConfigFromXML adds to it.
        /// </summary>
        public ArrayList m_files;

        public override void InitializeProperties()
        {
            m_files = new ArrayList();
            m_hasTouch = false;
        }

        /// <summary>
        /// Reads the name, then walks every Feature by its numeric Index. Indexes 1, 2 and 10 take
        /// their Value child's text, and index 5 sets m_hasTouch when Enabled is 1; every other
        /// index is ignored. A missing Name node throws out of the method, whereas a faulty feature
        /// is skipped by the empty catch and the loop goes on.
        /// </summary>
        public override bool LoadConfigFromXML(System.Xml.XmlDocument configDoc)
        {
            // device name
            m_deviceName = configDoc.SelectSingleNode("JVDeviceInfo/Name").InnerText;

            // load additional info
            System.Xml.XmlNodeList features = configDoc.SelectNodes("JVDeviceInfo/Features/Feature");
            if (features != null)
            {
                System.Xml.XmlNode featureIndex;
                foreach (System.Xml.XmlNode feature in features)
                {
                    // A missing or non-numeric Index throws inside the try, so that feature is
                    // left unread.
                    featureIndex = feature.Attributes.GetNamedItem("Index");
                    try
                    {
                        switch (Int32.Parse(featureIndex.InnerText))
                        {
                            case 1:
                                // display type
                                m_displayType = feature.SelectSingleNode("Value").InnerText;
                                break;
                            case 2:
                                // display size
                                m_displaySize = feature.SelectSingleNode("Value").InnerText;
                                break;
                            case 5:
                                // screen type
                                if (Int32.Parse(feature.Attributes.GetNamedItem("Enabled").InnerText) == 1)
                                {
                                    m_hasTouch = true;
                                }
                                break;
                            case 10:
                                // CPU type
                                m_cpuType = feature.SelectSingleNode("Value").InnerText;
                                break;
                            case 3:
                                // color TFT
                                break;
                            case 4:
                                // monochrome LCD
                                break;
                        }
                    }
                    catch
                    {
                    }
                }

            }

            // OS
            m_os = Environment.OSVersion.Platform.ToString();
            // Both OS fields come from the running system, not from configDoc.
            m_osVersion = Environment.OSVersion.Version.ToString();

            // file list
            System.Xml.XmlNodeList files = configDoc.SelectNodes("JVDeviceInfo/Files/File/Name");
            // Names are appended in document order. The list is not cleared here, so a second call
            // appends them again.
            if (files != null)
            {
                foreach (System.Xml.XmlNode file in files)
                {
                    m_files.Add(file.InnerText);
                }
            }

            return true;
        }

        /// <summary>
        /// Reads ArticleNr and BuildDate from a LocalMachine version key. It returns false when the
        /// key is absent or a read throws, for instance when a value is missing and ToString meets
        /// null. The key is closed on both paths.
        /// </summary>
        public override bool LoadConfigFromDevice()
        {
            bool ret = true;
            Microsoft.Win32.RegistryKey key = null;
            try
            {
                key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Evnezo\OS\Version");
                if (key != null)
                {
                    // image version
                    m_imageVersion = key.GetValue("ArticleNr").ToString();
                    // image build date
                    m_imageDate = key.GetValue("BuildDate").ToString();
                    key.Close();
                }
                else
                {
                    ret = false;
                }
            }
            catch (Exception)
            {
                if (key != null)
                {
                    key.Close();
                }
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Nothing is imported or exported for device info; both methods report success.
        /// </summary>
        public override bool ImportConfigFromXML(System.Xml.XmlNode dataNode)
        {
            return true;
        }

        public override bool ExportConfigToXML(System.Xml.XmlTextWriter writer)
        {
            return true;
        }
    }

    #endregion

    #region DialogDataOptions

    /// <summary>
    /// Holds the USB mouse flag, a GUI-disable flag and the startup hotkey. The hotkey is a HOTKEYS
    /// registry value named by the key number whose string data equals cszStartupPath.
    /// </summary>
    public class DialogDataOptions : DialogData
    {
        /// <summary>
        /// Registry data that marks a HOTKEYS value as the startup entry. Reading, clearing and
        /// writing all compare against this exact string.
        /// </summary>
        public const string cszStartupPath = "C,E,\\Flash\\Solnolia\\Config\\JVStartup.exe";
        public bool m_hasUSBMouseSupport;
        /// <summary>
        /// Set to false on device load. Otherwise it is carried only through XML import and export.
        /// </summary>
        public bool m_DisableGUI;
        /// <summary>
        /// -1 means no start key. InitializeProperties and a failed hotkey scan both restore it.
        /// </summary>
        public int m_StartKey;
        public bool m_HasStartKey;

        public override void InitializeProperties()
        {
            m_hasUSBMouseSupport = false;
            m_StartKey = -1;
            m_HasStartKey = false;
        }

        /// <summary>
        /// Reads the Mouse DWORD, then scans HOTKEYS for startup values. Only the first block
        /// affects the return value; a failed scan just resets the start key to none. A missing
        /// display key leaves the mouse flag unchanged and still returns true.
        /// </summary>
        public override bool LoadConfigFromDevice()
        {
            bool ret = true;
            Microsoft.Win32.RegistryKey key = null;
            try
            {
                key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Drivers\Display\MNVideo\PXA27x");
                if (key != null)
                {
                    m_hasUSBMouseSupport = Utils.GetBoolValFromInt((int)key.GetValue("Mouse"));
                    key.Close();
                }
            }
            catch (Exception)
            {
                if (key != null)
                {
                    key.Close();
                }
                ret = false;
            }

            // get HOTKEYS values
            m_DisableGUI = false;
            m_HasStartKey = false;
            key = null;
            try
            {
                key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Evnezo\HOTKEYS");
                if (key != null)
                {
                    string[] subKeyNames = key.GetValueNames();
                    // If several values match, the last one enumerated wins. A matching value with
                    // a non-numeric name throws, and the catch resets the start key.
                    foreach (string subKeyName in subKeyNames)
                    {
                        if (IsValueStartupValue(key, subKeyName))
                        {
                            m_StartKey = Int32.Parse(subKeyName);
                            m_HasStartKey = true;
                        }
                    }
                    key.Close();
                }
            }
            catch (Exception)
            {
                if (key != null)
                {
                    key.Close();
                }
                m_HasStartKey = false;
                m_StartKey = -1;
            }

            return ret;
        }

        /// <summary>
        /// Writes the mouse flag, removes all startup hotkey values, then writes one new value
        /// named by the start key. Clearing first keeps an old key number from staying behind after
        /// a change. Returns false if either write throws. A missing key is skipped without
        /// failing, and the clearing step never affects the result.
        /// </summary>
        public override bool SaveConfigToDevice()
        {
            bool ret = true;
            Microsoft.Win32.RegistryKey key = null;
            try
            {
                key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Drivers\Display\MNVideo\PXA27x", true);
                if (key != null)
                {
                    key.SetValue("Mouse", Utils.GetIntValFromBool(m_hasUSBMouseSupport), 
                                Microsoft.Win32.RegistryValueKind.DWord);
                    key.Flush();
                    key.Close();
                }
            }
            catch (Exception)
            {
                if (key != null)
                {
                    key.Close();
                }
                ret = false;
            }

            // set HOTKEYS values
            // first clear all previously set values
            ClearAllStartupInstancesFromRegistry();
            // set new key
            if (m_HasStartKey && m_StartKey > 0)
            {
                // Reached only when m_HasStartKey is set and m_StartKey is above zero. A key of 0
                // or -1 leaves HOTKEYS with no startup entry after the clear.
                key = null;
                try
                {
                    key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Evnezo\HOTKEYS", true);
                    if (key != null)
                    {
                        key.SetValue(m_StartKey.ToString(), cszStartupPath,
                                    Microsoft.Win32.RegistryValueKind.String);
                        key.Flush();
                        key.Close();
                    }
                }
                catch (Exception)
                {
                    if (key != null)
                    {
                        key.Close();
                    }
                    ret = false;
                }
            }

            return ret;
        }
        
        /// <summary>
        /// Deletes every HOTKEYS value whose data equals cszStartupPath and leaves other values
        /// alone. Errors are swallowed after the key is closed, so matches after a failing delete
        /// stay in place.
        /// </summary>
        private void ClearAllStartupInstancesFromRegistry()
        {
            Microsoft.Win32.RegistryKey key = null;
            try
            {
                key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Evnezo\HOTKEYS", true);
                if (key != null)
                {
                    string[] subKeyNames = key.GetValueNames();
                    foreach (string subKeyName in subKeyNames)
                    {
                        if (IsValueStartupValue(key, subKeyName))
                        {
                            key.DeleteValue(subKeyName, true);
                        }
                    }
                    key.Flush();
                    key.Close();
                }

            }
            catch (Exception)
            {
                if (key != null)
                {
                    key.Close();
                }
            }
        }

        /// <summary>
        /// True only for a string-typed value whose data compares equal to cszStartupPath. DWORD
        /// and other kinds are never startup entries.
        /// </summary>
        private bool IsValueStartupValue(Microsoft.Win32.RegistryKey key, string value)
        {
            if (key.GetValueKind(value) == Microsoft.Win32.RegistryValueKind.String)
            {
                string val = key.GetValue(value).ToString();
                if (val.CompareTo(cszStartupPath) == 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Applies USBMouseSupport, DisableGUI and StartKey only when each node is present, and
        /// flags IsModified only for real changes. A changed StartKey also sets m_HasStartKey
        /// (false only for -1) and MustReboot. For example, "3" over -1 gives key 3, m_HasStartKey
        /// true and both flags set. Non-numeric text throws, and the settings read before it stay
        /// applied.
        /// </summary>
        public override bool ImportConfigFromXML(System.Xml.XmlNode dataNode)
        {
            bool val;
            System.Xml.XmlNode node = dataNode.SelectSingleNode("USBMouseSupport");
            if (node != null) 
            {
                val = Utils.GetBoolValFromInt(Int32.Parse(node.InnerText));
                if (m_hasUSBMouseSupport != val)
                {
                    m_hasUSBMouseSupport = val;
                    IsModified = true;
                }
            }

            node = dataNode.SelectSingleNode("DisableGUI");
            if (node != null)
            {
                val = Utils.GetBoolValFromInt(Int32.Parse(node.InnerText));
                if (m_DisableGUI != val)
                {
                    m_DisableGUI = val;
                    IsModified = true;
                }
            }

            node = dataNode.SelectSingleNode("StartKey");
            if (node != null)
            {
                int val2 = Int32.Parse(node.InnerText);
                if (m_StartKey != val2)
                {
                    m_StartKey = val2;
                    // set m_HasStartKey flag
                    if (m_StartKey != -1)
                    {
                        m_HasStartKey = true;
                    }
                    else
                    {
                        m_HasStartKey = false;
                    }
                    IsModified = true;
                    MustReboot = true;
                }
            }

            return true;
        }

        /// <summary>
        /// Writes the flags as "1" or "0" and the start key as a number, the forms that
        /// ImportConfigFromXML parses. A null writer returns false without writing.
        /// </summary>
        public override bool ExportConfigToXML(System.Xml.XmlTextWriter writer)
        {
            if (writer != null)
            {
                writer.WriteElementString("USBMouseSupport", m_hasUSBMouseSupport ? "1" : "0");
                writer.WriteElementString("DisableGUI", m_DisableGUI ? "1" : "0");
                writer.WriteElementString("StartKey", m_StartKey.ToString());
                return true;
            }
            return false;
        }
    }

    #endregion

    #region DialogDataCAN

    /// <summary>
    /// Holds no settings. Its initialization, import and export do nothing, and the last two report
    /// success.
    /// </summary>
    public class DialogDataCAN : DialogData
    {
        public override void InitializeProperties()
        {
        }

        public override bool ImportConfigFromXML(System.Xml.XmlNode dataNode)
        {
            return true;
        }

        public override bool ExportConfigToXML(System.Xml.XmlTextWriter writer)
        {
            return true;
        }
    }

    #endregion
}
