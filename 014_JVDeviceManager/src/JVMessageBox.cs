using System.Windows.Forms;

namespace JVDeviceManager
{
  class JVMessageBox
  {
    public static DialogResult Show(string text)
    {
      JVMessageBoxForm dialog = new JVMessageBoxForm();
      dialog.Caption = "JVDeviceManager";
      dialog.Message = text;
      return dialog.ShowDialog();
    }

    public static DialogResult Show(string text, string caption)
    {
      JVMessageBoxForm dialog = new JVMessageBoxForm();
      dialog.Caption = caption;
      dialog.Message = text;
      return dialog.ShowDialog();
    }

    public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
    {
      JVMessageBoxForm dialog = new JVMessageBoxForm();
      dialog.Caption = caption;
      dialog.Message = text;
      return dialog.ShowDialog();
    }
  }
}
