/*
 * The base form of a dialog shown over a native window.
 */
using System.Runtime.InteropServices;

namespace Solnolia.Controls.GuiThread
{
  [ComVisible(false)]
  public class CPPDialogWindowForm : DotNetAppForm
  {
    public override ApplicationBaseFormTypes GetType()
    {
      return ApplicationBaseFormTypes.CPPDialogWindowForm;
    }
  }
}
