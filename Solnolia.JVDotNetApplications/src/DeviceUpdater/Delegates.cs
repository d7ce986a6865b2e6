/*
 * Callback signatures for a Windows Forms progress bar, message box and connection-status display.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Solnolia.JVDotNetApplications.DeviceUpdater
{
    [ComVisible(false)]
    public delegate void ProgressBarProgressDelegate(int procentsDone);

    [ComVisible(false)]
    public delegate void ProgressBarVisibleDelegate(bool visible);

    /// <summary>
    /// The parameters follow the order of MessageBox.Show(text, caption, buttons, icon), so that
    /// method can be bound to this delegate directly.
    /// </summary>
    [ComVisible(false)]
    public delegate DialogResult ShowMessageBoxDelegate(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon);

    [ComVisible(false)]
    public delegate void UpdateConnectionStatusDelegate(string text, bool enableInstallBtn);

    [ComVisible(false)]
    public delegate void VoidDelegate();
}
