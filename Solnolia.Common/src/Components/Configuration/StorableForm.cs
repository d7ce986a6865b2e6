using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using Solnolia.Common.Components.Configuration;

namespace Solnolia.Controls.Configuration
{
  /// <summary>
  /// Form that keeps its position and size in the dialog settings (XmlConfig.Dialogs),
  /// stored under the name that GetXmlConfigName returns.
  /// </summary>
  public class StorableForm : Form
  {
    /// <summary>
    /// Name of the element the form's bounds are stored under.
    /// </summary>
    protected virtual string GetXmlConfigName()
    {
      return GetType().Name;
    }

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);
      try
      {
        var config = XmlConfig.Dialogs;
        if (config == null) return;
        var bounds = config.Deserialize<Rectangle>(GetXmlConfigName());
        if (bounds.Width <= 0 || bounds.Height <= 0) return;
        StartPosition = FormStartPosition.Manual;
        Bounds = bounds;
      }
      catch (Exception ex)
      {
        Trace.WriteLine(ex);
      }
    }

    protected override void OnFormClosed(FormClosedEventArgs e)
    {
      try
      {
        var config = XmlConfig.Dialogs;
        if (config != null)
        {
          config.Serialize(GetXmlConfigName(), WindowState == FormWindowState.Normal ? Bounds : RestoreBounds);
          config.Save();
        }
      }
      catch (Exception ex)
      {
        Trace.WriteLine(ex);
      }
      base.OnFormClosed(e);
    }
  }
}
