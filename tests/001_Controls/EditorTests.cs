using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Solnolia.Common.Components.ComponentModel;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Common.JetViewSystem.Hardware;
using Solnolia.Controls.Dialogs;
using Solnolia.Controls.Dialogs.DlgConfigMacroExternVars;
using Solnolia.Controls.Dialogs.DlgEditPoints;
using Solnolia.Controls.Dialogs.EditLineArt;
using Solnolia.Controls.JetUITypeEditor;
using Solnolia.Controls.TreeListView.Tree;
using Solnolia.Controls.TreeListView.Tree.NodeControls;
using Solnolia.Controls.UserControls;
using Xunit;

namespace Solnolia.Tests.Controls
{
  [Collection("GuiThread")]
  public class EditorTests
  {
    private static string TestConnection(string port)
    {
      JVCommServiceTemplate service;
      JVCommServiceTemplates.GetCommunicationServiceTemplate("Jet32STX", out service);
      var controller = new JVControllerData();
      controller.InitNew(service, "PLC 1");
      controller.IP_Address = "127.0.0.1";
      controller.PortSend = port;
      var property = TypeDescriptor.GetProperties(controller)["TestConnection"];
      string shown = null;
      var host = new EditorHost(controller, property, dialog =>
      {
        var label = dialog.Controls["labelInfo"];
        Gui.PumpUntil(() => label.Text != "Testing connection...");
        shown = label.Text;
      });
      Gui.Run(() => ((UITypeEditor) property.GetEditor(typeof(UITypeEditor))).EditValue(host, host, "Test connection ..."));
      return shown;
    }

    [Fact]
    public void Job3_the_connection_test_reports_the_controller_that_answers_and_the_error_when_none_does()
    {
      var listener = new TcpListener(IPAddress.Loopback, 0);
      listener.Start();
      string port = ((IPEndPoint) listener.LocalEndpoint).Port.ToString();
      try
      {
        Assert.StartsWith("Successfully connected to ", TestConnection(port));
      }
      finally
      {
        listener.Stop();
      }
      string failed = TestConnection(port);
      Assert.StartsWith("No connection possible!", failed);
      Assert.True(failed.Length > "No connection possible!".Length + 1, failed);
    }

    [Fact]
    public void Job4_colour_picker_returns_the_palette_colour_clicked()
    {
      var attribute = new JetColorListAttribute("Colors", JetColorListAttribute.eColorType.eISOColors16);
      var host = EditorHost.ForValue(attribute, null);
      var picked = Gui.Run(() =>
      {
        var timer = new Timer { Interval = 50 };
        timer.Tick += (sender, e) =>
        {
          var dialog = Application.OpenForms.OfType<JetColorDialog>().FirstOrDefault();
          var button = dialog == null ? null : Gui.Find<FlowLayoutPanel>(dialog).Controls.OfType<Button>().ElementAtOrDefault(4);
          if (button != null)
          {
            timer.Stop();
            button.PerformClick();
          }
        };
        timer.Start();
        return (JetColor) new JetCustomColorUITypeEditor().EditValue(host, host, new JetColor(Color.Black));
      });
      Assert.Equal(ISOColorTable.GetISOColorTable(ISOColorTable.ColorType.ISOColors16)[4].GetColor().ToArgb(), picked.GetColor().ToArgb());
    }

    [Fact]
    public void Job4_line_art_turns_the_bit_string_into_check_boxes_and_back()
    {
      const string dashed = "1100110011001100";
      var host = EditorHost.ForValue(null, control =>
      {
        Assert.True(((CheckBox) control.Controls.Find("checkBox_Bit1", true)[0]).Checked);
        Assert.False(((CheckBox) control.Controls.Find("checkBox_Bit2", true)[0]).Checked);
        ((CheckBox) control.Controls.Find("checkBox_Bit15", true)[0]).Checked = true;
      });
      Assert.Equal("1100110011001101", Gui.Run(() => new JetLineArtEditorUITypeEditor().EditValue(host, host, dashed)));
    }

  }
}
