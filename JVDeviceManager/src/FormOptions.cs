/*
 * An options dialog page that maps a DialogDataOptions record onto two checkboxes and a start-key
 * field. ReloadFromDialogData copies the stored values into the controls, and SaveToDialogData
 * copies them back. Each changed value sets IsModified and MustReboot. Toggling the start-key
 * checkbox calls RecalcControls, which enables the key field only while the box is checked. A
 * stored start key of -1 means no key.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace JVDeviceManager
{
	public class FormOptions : FormBase
	{
        private JVCheckBox btnEnableUSBMouse;
        private JVCheckBox btnStartDeviceManager;
        private JVNumericUpDown edStartKey;
        private Label lblPressKey;
        private JVCheckBox btnDisableGUI;

		public FormOptions()
		{
			InitializeComponent();
			InternalInitializeComponent();
		}
        
		public override DialogData CreateDialogData()
		{
			return new DialogDataOptions();
		}

        private void InitializeComponent()
        {
            this.btnEnableUSBMouse = new JVCheckBox();
            this.btnDisableGUI = new JVCheckBox();
            this.btnStartDeviceManager = new JVCheckBox();
            this.edStartKey = new JVNumericUpDown();
            this.lblPressKey = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnEnableUSBMouse
            // 
            this.btnEnableUSBMouse.Location = new System.Drawing.Point(3, 16);
            this.btnEnableUSBMouse.Name = "btnEnableUSBMouse";
            this.btnEnableUSBMouse.Size = new System.Drawing.Size(312, 20);
            this.btnEnableUSBMouse.TabIndex = 2;
            this.btnEnableUSBMouse.Text = "Enable USB-Mouse support";
            // 
            // btnDisableGUI
            // 
            this.btnDisableGUI.Enabled = false;
            this.btnDisableGUI.Location = new System.Drawing.Point(3, 42);
            this.btnDisableGUI.Name = "btnDisableGUI";
            this.btnDisableGUI.Size = new System.Drawing.Size(312, 20);
            this.btnDisableGUI.TabIndex = 3;
            this.btnDisableGUI.Text = "Disable Windows User Interface";
            // 
            // btnStartDeviceManager
            // 
            this.btnStartDeviceManager.Location = new System.Drawing.Point(3, 68);
            this.btnStartDeviceManager.Name = "btnStartDeviceManager";
            this.btnStartDeviceManager.Size = new System.Drawing.Size(220, 20);
            this.btnStartDeviceManager.TabIndex = 4;
            this.btnStartDeviceManager.Text = "Start Device Manager with Key";
            this.btnStartDeviceManager.CheckStateChanged += new System.EventHandler(this.btnStartDeviceManager_CheckStateChanged);
            // 
            // edStartKey
            // 
            this.edStartKey.Location = new System.Drawing.Point(230, 85);
            this.edStartKey.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.edStartKey.Name = "edStartKey";
            this.edStartKey.Size = new System.Drawing.Size(85, 23);
            this.edStartKey.TabIndex = 5;
            this.edStartKey.KeyDown += new System.Windows.Forms.KeyEventHandler(this.edStartKey_KeyDown);
            // 
            // lblPressKey
            // 
            this.lblPressKey.Location = new System.Drawing.Point(26, 88);
            this.lblPressKey.Name = "lblPressKey";
            this.lblPressKey.Size = new System.Drawing.Size(198, 20);
            this.lblPressKey.Text = "Press Key to Enter Code:";
            // 
            // FormOptions
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(318, 215);
            this.Controls.Add(this.lblPressKey);
            this.Controls.Add(this.edStartKey);
            this.Controls.Add(this.btnStartDeviceManager);
            this.Controls.Add(this.btnDisableGUI);
            this.Controls.Add(this.btnEnableUSBMouse);
            this.Name = "FormOptions";
            this.Text = "Options";
            this.ResumeLayout(false);

        }


        /// <summary>
        /// F1–F20 put the key's numeric code into the field, so F1 gives 112. Setting Handled stops
        /// normal processing of that key; other keys edit the field as usual.
        /// </summary>
        private void edStartKey_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode >= Keys.F1 && e.KeyCode <= Keys.F20)
            {
                edStartKey.Text = e.KeyValue.ToString();
                e.Handled = true;
            }
        }

        private void btnStartDeviceManager_CheckStateChanged(object sender, EventArgs e)
        {
            RecalcControls();
        }

        private void InternalInitializeComponent()
        {
        }


        /// <summary>
        /// The page is marked visible in the list before the base class applies the configuration
        /// document.
        /// </summary>
        public override bool SetVisibilityInApp(System.Xml.XmlDocument configDoc)
        {
			VisibleInList = true;
            return base.SetVisibilityInApp(configDoc);
        }

		public override bool ReloadFromDialogData()
		{
			DialogDataOptions dialogData = (DialogDataOptions)this.dialogData;

            btnEnableUSBMouse.Checked = dialogData.m_hasUSBMouseSupport;

            btnDisableGUI.Checked = dialogData.m_DisableGUI;

            // The checkbox follows whether a key is stored (anything above -1), but the text
            // follows m_HasStartKey, so the two fields are read independently.
            btnStartDeviceManager.Checked = dialogData.m_StartKey > -1;

            if (dialogData.m_HasStartKey)
            {
                edStartKey.Text = dialogData.m_StartKey.ToString();
            }
            else
            {
                edStartKey.Text = "";
            }

			return true;
		}

		public override bool SaveToDialogData()
		{
			DialogDataOptions dialogData = (DialogDataOptions)this.dialogData;

            // Only a changed setting raises IsModified and MustReboot; unchanged ones leave both
            // flags as they were.
            if (dialogData.m_hasUSBMouseSupport != btnEnableUSBMouse.Checked)
            {
                dialogData.m_hasUSBMouseSupport = btnEnableUSBMouse.Checked;
                dialogData.IsModified = true;
                dialogData.MustReboot = true;
            }

            if (dialogData.m_DisableGUI != btnDisableGUI.Checked)
            {
                dialogData.m_DisableGUI = btnDisableGUI.Checked;
                dialogData.IsModified = true;
                dialogData.MustReboot = true;
            }

            try
            {
                if (dialogData.m_HasStartKey != btnStartDeviceManager.Checked)
                {
                    dialogData.m_HasStartKey = btnStartDeviceManager.Checked;
                    dialogData.IsModified = true;
                    dialogData.MustReboot = true;
                }

                // Empty text counts as -1. Non-numeric text makes int.Parse throw, which goes to
                // the catch below.
                if (dialogData.m_StartKey != (edStartKey.Text.Length > 0 ? int.Parse(edStartKey.Text) : -1))
                {
                    if (edStartKey.Text.Length > 0)
                    {
                        dialogData.m_StartKey = int.Parse(edStartKey.Text); ;
                    }
                    else
                    {
                        dialogData.m_StartKey = -1;
                    }
                    dialogData.IsModified = true;
                    dialogData.MustReboot = true;
                }

                // Unchecking the box always clears the stored key, even if the field still holds
                // text.
                if (btnStartDeviceManager.Checked == false)
                {
                    dialogData.m_StartKey = -1;
                }

            }
            catch (Exception)
            {
                // After a parse failure the start key is turned off; the catch sets neither
                // IsModified nor MustReboot.
                dialogData.m_StartKey = -1;
                dialogData.m_HasStartKey = false;
            }


			return true;
		}


        public override void RecalcControls()
        {
            DialogDataOptions dialogData = (DialogDataOptions)this.dialogData;

            // The key field can be edited only while the start option is checked.
            if (btnStartDeviceManager.Checked == true)
                edStartKey.Enabled = true;
            else
                edStartKey.Enabled = false;

            base.RecalcControls();

        }


    }
}
