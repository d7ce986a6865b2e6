/*
 * Drives two Windows Forms dialogs end to end from xUnit tests. Each dialog is built and shown
 * modally on the GUI thread through Gui.Run, and the test waits until it is visible. The test then
 * changes its controls on that thread and clicks a button. Afterwards it checks the DialogResult,
 * the values the dialog returns and the files written beside the project. ShowModal keeps the test
 * thread free while the dialog runs, and Result bounds the wait so that a dialog that never closes
 * fails the test.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Common.DataTypes.Properties;
using Solnolia.Controls.PropertyPageTree;
using Solnolia.JVDotNetApplications.Dialogs.Properties;
using Solnolia.JVWorkspace;
using Solnolia.Tests.Controls;
using Solnolia.Tests.Workspace;
using Xunit;

namespace Solnolia.Tests.Dialogs
{
  /// <summary>
  /// The project properties dialog and the languages-to-deploy dialog, opened as 004 opens them.
  /// </summary>
  [Collection("GuiThread")]
  public class PropertiesTests
  {
    /// <summary>Shows a form modal on the GUI thread, as the IDE's views do, and returns the running call.</summary>
    private static Task<DialogResult> ShowModal(Form form)
    {
      // ShowDialog blocks until the form closes, so it is started from a pool task that completes
      // with the dialog's result.
      return Task.Run(() => Gui.Run(() => form.ShowDialog()));
    }

    private static DialogResult Result(Task<DialogResult> shown)
    {
      // The result is read only after a Wait that succeeded within 20 seconds, so a dialog that
      // stays open fails the test instead of hanging it.
      Assert.True(shown.Wait(TimeSpan.FromSeconds(20)), "the dialog did not close");
      return shown.Result;
    }

    /// <summary>Opens the project's properties dialog as 004 does and waits until it shows.</summary>
    private static DlgUCProperties ShowProperties(JVProjectItem project, out Task<DialogResult> shown)
    {
      // The dialog is opened for the project item itself, so the item path and the project path
      // carry the same value.
      var parameter = new PropertiesDotNetParameter
      {
        m_eDocType = project.ItemType,
        m_ePlatformID = project.Platform,
        m_strItemID = project.ShortFileName,
        m_strItemPath = project.ItemPath,
        m_strProjectPath = project.ItemPath
      };
      var dialog = Gui.Run(() => new DlgUCProperties(parameter, project.ProjectUserOptions.DeploymentOptions));
      shown = ShowModal(dialog);
      // ShowModal returns before the form appears; waiting for Visible keeps the control lookups
      // that follow from running against a form that is not shown yet.
      Host.WaitUntil(() => Gui.Run(() => dialog.Visible));
      return dialog;
    }

    [Fact]
    public void Languages_to_deploy_returns_the_unchecked_languages_and_keeps_the_default_one()
    {
      const string languages = "<Resources><Language Name=\"English\" LocaleID=\"en-US\" IsDefault=\"1\"/>"
        + "<Language Name=\"German\" LocaleID=\"de-DE\" IsDefault=\"0\"/><Language Name=\"French\" LocaleID=\"fr-FR\" IsDefault=\"0\"/></Resources>";
      // A locale in the second argument starts unchecked unless it is the default. English is
      // listed but stays checked, German starts unchecked, and French, which is not listed, starts
      // checked.
      var dialog = Gui.Run(() => new DlgLanguagesToDeploy(languages, "en-US,de-DE"));
      var shown = ShowModal(dialog);
      Host.WaitUntil(() => Gui.Run(() => dialog.Visible));
      Gui.Run(() =>
      {
        DataGridView grid = Gui.Find<DataGridView>(dialog);
        Assert.Equal(new object[] { true, false, true }, grid.Rows.Cast<DataGridViewRow>().Select(row => row.Cells[0].Value).ToArray());
        // The default language's check box is read-only, so it cannot be left out.
        Assert.True(grid.Rows[0].Cells[0].ReadOnly);
        // Unchecking French adds it to the result, which follows row order: German then French
        // give "de-DE,fr-FR".
        grid.Rows[2].Cells[0].Value = false;
        dialog.m_ButtonOK.PerformClick();
      });
      Assert.Equal(DialogResult.OK, Result(shown));
      // The languages are read after the dialog has closed and before it is disposed.
      Assert.Equal("de-DE,fr-FR", Gui.Run(() => dialog.GetLanguagesNotToDeploy()));
      Gui.Run(() => dialog.Dispose());
    }

    [Fact]
    public void Project_properties_are_loaded_from_the_project_files_changed_applied_and_saved_with_OK()
    {
      using (var ws = new WorkspaceFixture())
      {
        JVProjectItem project = ws.AddProject();
        string folder = Path.GetDirectoryName(project.ItemPath);
        // The .jot file holds two object templates. The one marked Hidden="1" is not shown, which
        // is why the grid later has a single row.
        File.WriteAllText(Path.ChangeExtension(project.ItemPath, ".jot"), "<ObjectTemplates><Template TypeName=\"Button\" StartID=\"100\" MaxID=\"999\" FmtStr=\"Button%d\"/>"
          + "<Template TypeName=\"Hidden\" StartID=\"1\" MaxID=\"9\" FmtStr=\"H%d\" Hidden=\"1\"/></ObjectTemplates>");
        // The .jfi file gives page ID 3 to Main.jvi, and the Page IDs page lists it by object name
        // without the extension, as Main.
        File.WriteAllText(Path.ChangeExtension(project.ItemPath, ".jfi"), "<JVER-PAGE-ID><Pages><Page ID=\"3\">Main.jvi</Page></Pages></JVER-PAGE-ID>");
        Task<DialogResult> shown;
        var dialog = ShowProperties(project, out shown);
        Gui.Run(() =>
        {
          var tree = Gui.Find<PropertyPageTree>(dialog);
          // Top-level tree nodes carry their property page in Tag; the expected list is the page
          // order of a default project.
          var pages = Gui.Find<TreeView>(tree).Nodes.Cast<TreeNode>().Select(node => (PropertyPageBase)node.Tag).ToList();
          Assert.Equal(new[] { "General", "Deployment", "JVER", "User Management", "Object Templates", "Page IDs" }, pages.Select(page => page.PropertyPageName));
          Assert.Equal(project.ItemPath, dialog.Controls.Find("m_TextBoxLocation", true).Single().Text);

          Func<string, PropertyPageBase> page = name => pages.Single(candidate => candidate.PropertyPageName == name);
          // The JVER page edits through a PropertyGrid. Setting the value through its
          // PropertyDescriptor changes the grid's selected object as an edit in the grid would.
          object jver = Gui.Find<System.Windows.Forms.PropertyGrid>(page("JVER").PropertyPageControl).SelectedObject;
          PropertyDescriptor address = TypeDescriptor.GetProperties(jver)["IP_Address"];
          Assert.Equal("127.0.0.1", address.GetValue(jver)); // the template copied into the project
          address.SetValue(jver, "192.168.1.5");

          // Each page is selected before its grid is read, as a user would open it.
          tree.SelectPropertyPage(page("User Management"));
          Assert.Equal(2, Gui.Find<DataGridView>(page("User Management").PropertyPageControl).Rows.Count);
          tree.SelectPropertyPage(page("Object Templates"));
          DataGridView templates = Gui.Find<DataGridView>(page("Object Templates").PropertyPageControl);
          Assert.Equal(1, templates.Rows.Count);
          templates.Rows[0].Cells["StartID"].Value = 200u;
          tree.SelectPropertyPage(page("Page IDs"));
          DataGridView pageIDs = Gui.Find<DataGridView>(page("Page IDs").PropertyPageControl);
          Assert.Equal("Main", pageIDs.Rows[0].Cells["ObjectName"].Value);
          pageIDs.Rows[0].Cells["PageID"].Value = 7u;

          Button apply = dialog.Controls.Find("m_ButtonApply", true).OfType<Button>().Single();
          // The edits above enable Apply, and saving disables it again, so the files can be
          // checked while the dialog stays open.
          Assert.True(apply.Enabled);
          apply.PerformClick();
          Assert.False(apply.Enabled);
        });
        // Apply writes each page to its own file: the JVER settings to JVER.xml beside the project
        // (attribute IP-Address), the templates to .jot and the page IDs to .jfi.
        Assert.Contains("IP-Address=\"192.168.1.5\"", File.ReadAllText(Path.Combine(folder, "JVER.xml")));
        Assert.Contains("StartID=\"200\"", File.ReadAllText(Path.ChangeExtension(project.ItemPath, ".jot")));
        Assert.Contains("<Page ID=\"7\">Main.jvi</Page>", File.ReadAllText(Path.ChangeExtension(project.ItemPath, ".jfi")));

        Gui.Run(() =>
        {
          var tree = Gui.Find<PropertyPageTree>(dialog);
          var deployment = (PropertyPageBase)Gui.Find<TreeView>(tree).Nodes.Cast<TreeNode>().Single(node => node.Text == "Deployment").Tag;
          object data = Gui.Find<System.Windows.Forms.PropertyGrid>(deployment.PropertyPageControl).SelectedObject;
          // Turning on automatic deployment before OK shows that the change reaches the dialog's
          // DeployOptions, read after it closes as m_bAutoDeploy.
          TypeDescriptor.GetProperties(data)["AutomaticDeployment"].SetValue(data, true);
          dialog.Controls.Find("m_ButtonOK", true).OfType<Button>().Single().PerformClick();
        });
        Assert.Equal(DialogResult.OK, Result(shown));
        Assert.True(Gui.Run(() => dialog.DeployOptions.m_bAutoDeploy));
        Gui.Run(() => dialog.Dispose());
      }
    }

    [Fact]
    public void The_compiler_page_of_an_STX_project_saves_its_options_to_the_project_user_options()
    {
      using (var ws = new WorkspaceFixture())
      {
        // An STX platform project adds a Compiler page that the default project's page list does
        // not have.
        JVProjectItem project = ws.AddProject("Stx", PlatformType.pfJVER_STX_PC);
        Task<DialogResult> shown;
        var dialog = ShowProperties(project, out shown);
        Gui.Run(() =>
        {
          var tree = Gui.Find<PropertyPageTree>(dialog);
          var compiler = Gui.Find<TreeView>(tree).Nodes.Cast<TreeNode>().Select(node => (PropertyPageBase)node.Tag).Single(page => page.PropertyPageName == "Compiler");
          tree.SelectPropertyPage(compiler);
          object data = Gui.Find<System.Windows.Forms.PropertyGrid>(compiler.PropertyPageControl).SelectedObject;
          PropertyDescriptor hide = TypeDescriptor.GetProperties(data)["HideSoftKeyMasksInRuntime"];
          // HideSoftKeyMasksInRuntime starts true for a new STX project.
          Assert.Equal(true, hide.GetValue(data));
          hide.SetValue(data, false);
          dialog.Controls.Find("m_ButtonOK", true).OfType<Button>().Single().PerformClick();
        });
        Assert.Equal(DialogResult.OK, Result(shown));
        var options = new XmlDocument();
        options.Load(Path.ChangeExtension(project.ItemPath, ".jpuo"));
        // OK saves the compiler options into the project's .jpuo file as nested PropertySheet
        // elements, Compiler then STX. Each property has a Value child, and booleans are written
        // as "False" or "True".
        XmlNode stx = options.SelectSingleNode("//PropertySheet[@Name='Compiler']/PropertySheet[@Name='STX']");
        Assert.Equal("False", stx.SelectSingleNode("Property[@Name='HideSoftKeyMasksInRuntime']/Value").InnerText);
        // VisualInterface was not edited, so this checks that untouched options are saved along
        // with the changed one.
        Assert.Equal("STX", stx.SelectSingleNode("Property[@Name='VisualInterface']/Value").InnerText);
        Gui.Run(() => dialog.Dispose());
      }
    }
  }
}
