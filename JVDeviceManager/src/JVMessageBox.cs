/*
 * Shows text in a modal JVMessageBoxForm instead of the standard message box. Each overload builds
 * the form, sets caption and message, and returns the ShowDialog result; the form is disposed
 * through using. The one-argument overload uses a fixed caption.
 */
using System.Windows.Forms;

namespace JVDeviceManager
{
  class JVMessageBox
  {
    public static DialogResult Show(string text)
    {
      using (JVMessageBoxForm dialog = new JVMessageBoxForm())
      {
        dialog.Caption = "JVDeviceManager";
        dialog.Message = text;
        return dialog.ShowDialog();
      }
    }

    public static DialogResult Show(string text, string caption)
    {
      using (JVMessageBoxForm dialog = new JVMessageBoxForm())
      {
        dialog.Caption = caption;
        dialog.Message = text;
        return dialog.ShowDialog();
      }
    }

    public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
    {
      using (JVMessageBoxForm dialog = new JVMessageBoxForm())
      {
        dialog.Caption = caption;
        dialog.Message = text;
        return dialog.ShowDialog();
      }
    }
  }
}
