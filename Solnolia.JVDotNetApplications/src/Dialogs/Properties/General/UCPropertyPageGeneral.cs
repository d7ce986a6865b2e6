/*
 * Displays the target platform, location and last-modified values that the owner pushes in through
 * write-only setters, which copy them into read-only text boxes.
 */
using System;
using System.Windows.Forms;

namespace Solnolia.JVDotNetApplications.Dialogs.Properties.General
{
    [System.Runtime.InteropServices.ComVisible(false)]
    internal partial class UCPropertyPageGeneral : UserControl
    {
        public UCPropertyPageGeneral()
        {
            InitializeComponent();

            // Prefills the date so the box is not blank until the owner sets it.
            LastModified = DateTime.Now;
        }

        public DateTime LastModified
        {
            set
            {
                // "g" uses the current culture's short date plus short time pattern.
                m_TextBoxLastModified.Text = value.ToString("g");
            }
        }

        public string ItemLocation
        {
            set
            {
                m_TextBoxLocation.Text = value;
            }
        }

        public string TargetPlatform
        {
            set
            {
                m_TextBoxTargetPlatform.Text = value;
            }
        }
    }
}
