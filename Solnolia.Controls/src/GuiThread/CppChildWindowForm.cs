/*
 * The base form of a view that lives as a child window of a native window: a docked pane of the host.
 */
using System.Runtime.InteropServices;

namespace Solnolia.Controls.GuiThread
{
  [ComVisible(false)]
  public class CppChildWindowForm : DotNetAppForm
  {
    public override ApplicationBaseFormTypes GetType()
    {
      return ApplicationBaseFormTypes.CPPChildWindowForm;
    }
  }
}
