/*
 * Open variant of the shared file dialog; it only sets the window caption to "Open File...".
 */
using System.Windows.Forms;

namespace JVDeviceManager
{
    public class JVOpenFileDialog : JVOpenSaveFileDialog
    {
        public JVOpenFileDialog() : base()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.Text = "Open File...";
        }
    }
}
