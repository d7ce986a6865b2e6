/*
 * Tests the DlgLoader dialog factory the way the IDE drives it: a dialog is chosen by its type
 * name, reads its input from the host and hands its result back to the host. Open puts the input
 * into HostSink.DlgParam, connects a fresh loader to the sink, starts the modal call with an item
 * GUID and waits for the dialog control. Every result lands in m_Sink.Results in call order and
 * keeps building up when a test disposes the loader and opens another dialog, so the multi-dialog
 * tests compare the whole list at the end. Stored dialog positions are cleared in the constructor
 * and all settings are reset in Dispose.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Solnolia.JVDotNetApplications.Dialogs;
using Solnolia.JVDotNetApplications.Dialogs.Base;
using Solnolia.JVDotNetApplications.Dialogs.EventHandling;
using Solnolia.JVDotNetApplications.Properties;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.JVDotNetApplications.Dialogs.CommandParamSelection;
using Solnolia.JVWorkspace;
using Solnolia.Tests.Controls;
using Solnolia.Tests.Workspace;
using Xunit;

namespace Solnolia.Tests.Dialogs
{
  /// <summary>
  /// The dialog factory as the IDE calls it: a dialog by its type name, its input from the host's
  /// GetDlgParam, its result back through SetDlgParam.
  /// </summary>
  [Collection("GuiThread")]
  public class DialogFactoryTests : IDisposable
  {
    /// <summary>
    /// Shared by every dialog a test opens; it supplies input, records results and calls, and
    /// answers host queries such as existing events or macro components.
    /// </summary>
    private readonly HostSink m_Sink = new HostSink();
    private DlgLoader m_Loader;
    private Task<int> m_Shown;
    /// <summary>
    /// The dialog control most recently opened, so Click and Dispose can reach its buttons and its
    /// form.
    /// </summary>
    private Control m_Dialog;

    public DialogFactoryTests()
    {
      // Clears positions saved by earlier runs; the unknown-dialog test compares the stored string
      // exactly.
      Settings.Default.DialogSettings = string.Empty;
    }

    public void Dispose()
    {
      Host.CloseMessages();
      if (m_Shown != null && !m_Shown.IsCompleted)
      {
        // Closes the form hosting the dialog, for a test that ended while it was still open.
        Gui.Run(() => m_Dialog.FindForm().Close());
        m_Shown.Wait(TimeSpan.FromSeconds(20));
      }
      if (m_Loader != null) m_Loader.Dispose();
      Settings.Default.Reset();
    }

    /// <summary>Opens a dialog by its type name as the IDE does, with the given input.</summary>
    private T Open<T>(string typeName, string input, Guid item = default(Guid)) where T : Control
    {
      // Set before the loader connects, because the dialog reads its input from the sink when it
      // opens.
      m_Sink.DlgParam = input;
      var loader = m_Loader = new DlgLoader();
      m_Sink.Connect(loader);
      // Without an item argument the GUID is Guid.Empty; tests that need the workspace pass the
      // project's GUID.
      m_Shown = Host.ShowDialog(() => loader.CreateAndShowDotNetDialogWithItemGUID(typeName, Gui.NativeParent(), item));
      T dialog = Host.WaitForControl<T>();
      m_Dialog = dialog;
      return dialog;
    }

    /// <summary>Clicks a button of the dialog and returns how the dialog closed.</summary>
    private DialogResult Click(string button)
    {
      // Controls.Find searches nested controls as well, and First throws if no button has that
      // name.
      Gui.Run(() => ((Button)m_Dialog.Controls.Find(button, true).First()).PerformClick());
      // Host.Result waits for the modal call to end and gives back its int result.
      return (DialogResult)Host.Result(m_Shown);
    }

    private static TControl Find<TControl>(Control dialog, string name) where TControl : Control
    {
      return (TControl)dialog.Controls.Find(name, true).First();
    }

    [Fact]
    public void ISO_font_style_shows_the_bits_of_its_input_and_returns_the_checked_ones()
    {
      // "13" is binary 0001101, so bits 0, 2 and 3 start checked. After clearing bit 0 and setting
      // bit 6, bits 2, 3 and 6 remain: 4 + 8 + 64 = 76, the expected result.
      var dialog = Open<DlgISOFontStyle>("ISOFontStyle", "13");
      Gui.Run(() =>
      {
        Assert.Equal(new[] { true, false, true, true, false, false, false },
          Enumerable.Range(0, 7).Select(bit => Find<CheckBox>(dialog, "checkBoxBit_" + bit).Checked));
        Find<CheckBox>(dialog, "checkBoxBit_0").Checked = false;
        Find<CheckBox>(dialog, "checkBoxBit_6").Checked = true;
      });
      Assert.Equal(DialogResult.OK, Click("btnOK"));
      Assert.Equal(new[] { "76" }, m_Sink.Results);
      Assert.Contains("OnDlgLoaded", m_Sink.Calls);
    }

    [Fact]
    public void Add_event_returns_the_chosen_event_and_macro()
    {
      // OnRelease carries Default="1", so it is preselected at index 1.
      var dialog = Open<DlgUCAddEvent>("AddEvent", "<root><events><Event Name=\"OnPress\" ID=\"1\"><Desc>pressed</Desc></Event>"
        + "<Event Name=\"OnRelease\" ID=\"2\" Default=\"1\"><Desc>released</Desc></Event></events>"
        + "<Macros><Macro EnumText=\"7 - Start\"/></Macros></root>");
      Gui.Run(() =>
      {
        var events = Find<ListView>(dialog, "listViewEvents");
        Assert.Equal(1, events.SelectedIndices[0]);
        var macros = Find<ComboBox>(dialog, "comboBoxMacros");
        // The macro list starts with a "<Create new Macro>" entry, followed by each macro's
        // EnumText.
        Assert.Equal(new[] { "<Create new Macro>", "7 - Start" }, macros.Items.Cast<string>());
        macros.SelectedIndex = 1;
      });
      Assert.Equal(DialogResult.OK, Click("btnOK"));
      // The result has the form ID|Name|macro number; the 7 comes from "7 - Start".
      Assert.Equal(new[] { "2|OnRelease|7" }, m_Sink.Results);
    }

    [Fact]
    public void Column_properties_return_the_widths_of_shown_and_hidden_columns()
    {
      // A width of -1 shows a column as unchecked. In the expected output, Name turns to -1 once
      // unchecked, the newly checked Value comes back as 50, and Type keeps 80.
      var dialog = Open<DlgProperties>("SetProperties", "<root caption=\"Columns\"><x name=\"Name\" width=\"120\"/><x name=\"Value\" width=\"-1\"/><x name=\"Type\" width=\"80\"/></root>");
      Gui.Run(() =>
      {
        var grid = Find<DataGridView>(dialog, "dataGridViewProperties");
        Assert.Equal(new object[] { true, false, true }, grid.Rows.Cast<DataGridViewRow>().Select(row => row.Cells["colValue"].Value));
        grid.Rows[0].Cells["colValue"].Value = false;
        grid.Rows[1].Cells["colValue"].Value = true;
      });
      Assert.Equal(DialogResult.OK, Click("btnOk"));
      Assert.Equal(new[] { "<root caption=\"Columns\"><x name=\"Name\" width=\"-1\" /><x name=\"Value\" width=\"50\" /><x name=\"Type\" width=\"80\" /></root>" }, m_Sink.Results);
    }

    [Fact]
    public void Column_properties_without_columns_return_nothing()
    {
      // Empty input gives an empty grid, and OK returns an empty string.
      Open<DlgProperties>("SetProperties", string.Empty);
      Assert.Equal(DialogResult.OK, Click("btnOk"));
      Assert.Equal(new[] { string.Empty }, m_Sink.Results);
    }

    [Fact]
    public void Polygon_points_come_back_as_edited()
    {
      var dialog = Open<DlgUCEditPolygonPoints>("EditPolygonPoints", "<InParam><PolyPointObject ObjectName=\"Poly\" ObjectID=\"12\"/>"
        + "<Points><Point x=\"1\" y=\"2\"/><Point x=\"30\" y=\"40\"/></Points></InParam>");
      Gui.Run(() =>
      {
        // The caption is built from ObjectName and ObjectID.
        Assert.Equal("Edit Points Poly - 12", dialog.Text);
        Assert.Equal(new[] { new System.Drawing.Point(1, 2), new System.Drawing.Point(30, 40) }, dialog.Points);
      });
      Assert.Equal(DialogResult.OK, Click("btnOk"));
      // The points come back inside OutParam and PolyPointObject, in their original order.
      Assert.Equal(new[] { "<OutParam><PolyPointObject><Points><Point x=\"1\" y=\"2\" /><Point x=\"30\" y=\"40\" /></Points></PolyPointObject></OutParam>" }, m_Sink.Results);
    }

    [Fact]
    public void An_unknown_type_opens_the_unknown_dialog_page_and_its_position_is_kept()
    {
      // No dialog has this type name, so the factory shows the unknown page, which names the type.
      var dialog = Open<DlgUCUnknown>("NoSuchDialog", string.Empty);
      Gui.Run(() =>
      {
        Assert.Contains("Unknown dialog type: NoSuchDialog", dialog.Controls.Cast<Control>().Select(control => control.Text));
        Form form = dialog.FindForm();
        form.Location = new System.Drawing.Point(40, 50);
        form.Size = new System.Drawing.Size(400, 300);
        // The form is closed directly rather than through a button, so the call returns Cancel.
        // The "OnDlgClose 2" call carries 2, the int value of DialogResult.Cancel.
        form.Close();
      });
      Assert.Equal(DialogResult.Cancel, (DialogResult)Host.Result(m_Shown));
      Assert.Contains("OnDlgClose 2", m_Sink.Calls);
      // The position is stored under "DlgPos_" followed by the type name, with location and size
      // as x, y, cx and cy.
      Assert.Equal("<DlgSettings><Item Name=\"DlgPos_NoSuchDialog\" x=\"40\" y=\"50\" cx=\"400\" cy=\"300\" /></DlgSettings>", Settings.Default.DialogSettings);

      // The first loader is disposed before reopening; the fixture's Dispose then handles the
      // second one through m_Loader.
      m_Loader.Dispose();
      // Reopening the same type restores the location and size saved above.
      dialog = Open<DlgUCUnknown>("NoSuchDialog", string.Empty);
      Gui.Run(() =>
      {
        Form form = dialog.FindForm();
        Assert.Equal(new System.Drawing.Point(40, 50), form.Location);
        Assert.Equal(new System.Drawing.Size(400, 300), form.Size);
      });
    }
    [Fact]
    public void Command_variable_returns_a_fixed_value_of_its_type_or_a_variable_and_refuses_a_value_of_another_type()
    {
      // LastValue "Counter" matches a local variable, so that option starts checked with Counter
      // selected.
      const string input = "<CmdVariableXml LastValue=\"Counter\" FixedValueType=\"Number\"><LocalVarList><LocalVar Name=\"Counter\"/></LocalVarList>"
        + "<TagVarList><TagVar Name=\"Speed\"/></TagVarList></CmdVariableXml>";
      var dialog = Open<DlgUCSetCmdVariable>("SetCmdVariable", input);
      Gui.Run(() =>
      {
        Assert.True(Find<CheckBox>(dialog, "checkBoxLocalVar").Checked);
        Assert.Equal("Counter", Find<ComboBox>(dialog, "comboBoxLocalVar").Text);
        Find<CheckBox>(dialog, "checkBoxFixedVal").Checked = true;
        Find<TextBox>(dialog, "textBoxFixedVal").Text = "42";
      });
      Assert.Equal(DialogResult.OK, Click("btnOK"));
      // The fixed value comes back wrapped in double quotes.
      Assert.Equal(new[] { "\"42\"" }, m_Sink.Results);

      m_Loader.Dispose();
      dialog = Open<DlgUCSetCmdVariable>("SetCmdVariable", input);
      Gui.Run(() =>
      {
        Find<CheckBox>(dialog, "checkBoxFixedVal").Checked = true;
        Find<TextBox>(dialog, "textBoxFixedVal").Text = "4.5";
        Button ok = Find<Button>(dialog, "btnOK");
        // The click is queued because it raises a message box that the test answers from its own
        // thread.
        ok.BeginInvoke((Action)ok.PerformClick);
      });
      Assert.Equal("Only real Numbers (without fraction) are allowed!", Host.AnswerMessage(DialogResult.OK));
      // Waits for the dialog to end after the refusal; the results still hold only the first run's
      // value.
      Host.Result(m_Shown);
      Assert.Equal(new[] { "\"42\"" }, m_Sink.Results);
    }

    [Fact]
    public void STX_function_call_is_built_from_the_stored_command_and_its_function_name_remembered()
    {
      // The stored command is split into the function name and its parameters.
      var dialog = Open<Solnolia.JVDotNetApplications.Dialogs.CreateSTXCommand.DlgCreateSTXCommand>("CallSTXFunction",
        "<Cmd><Property Name=\"Cmd\"><Value>CallSTXFunction ( Foo, \"12\", \"-3\", Counter )</Value></Property>"
        + "<FunctionList>Bar,Foo</FunctionList><Vars><Var Name=\"Counter\"/></Vars></Cmd>");
      Gui.Run(() =>
      {
        // Quoted constants appear in the boxes without their quotes.
        Assert.Equal(new[] { "Foo", "12", "-3", "Counter" }, new[] { "comboBoxFunctionName", "comboBoxSender", "comboBoxParam1", "comboBoxParam2" }.Select(name => Find<ComboBox>(dialog, name).Text));
        Find<ComboBox>(dialog, "comboBoxFunctionName").SelectedIndex = -1;
        // "Start" is not in FunctionList, so this is a new function name.
        Find<ComboBox>(dialog, "comboBoxFunctionName").Text = "Start";
        Find<ComboBox>(dialog, "comboBoxParam1").Text = "7";
      });
      Assert.Equal(DialogResult.OK, Click("buttonOK"));
      // On output, constants are quoted again and the variable Counter is left bare.
      Assert.Equal(new[] { "CallSTXFunction ( Start, \"12\", \"7\", Counter )" }, m_Sink.Results);
      // The new name joins the stored function names; ordering them makes the comparison
      // independent of insertion order.
      Assert.Equal(new[] { "Bar", "Foo", "Start" }, Settings.Default.DlgCreateSTXCommandFunctionNameColl.Cast<string>().OrderBy(name => name));
    }

    [Fact]
    public void STX_function_call_with_typed_parameters_is_built_and_a_value_that_is_no_variable_refused()
    {
      // In this form, each parameter after the function name is a value followed by its type.
      const string input = "<Cmd><Property Name=\"Cmd\"><Value>CallSTXFunctionEx ( Foo, SenderID, long, \"2.5\", double )</Value></Property><Vars><Var Name=\"Counter\"/></Vars></Cmd>";
      var dialog = Open<Solnolia.JVDotNetApplications.Dialogs.CreateSTXCommandEx.DlgCreateSTXCommandEx>("CallSTXFunctionEx", input);
      Gui.Run(() =>
      {
        Assert.Equal(new[] { "Foo", "SenderID", "long", "2.5", "double" }, new[] { "comboBoxFunctionName", "comboBoxParam1", "comboBoxParamType1", "comboBoxParam2", "comboBoxParamType2" }.Select(name => Find<ComboBox>(dialog, name).Text));
        // Replacing the constant with a known variable keeps its type, double.
        Find<ComboBox>(dialog, "comboBoxParam2").Text = "Counter";
      });
      Assert.Equal(DialogResult.OK, Click("buttonOk"));
      Assert.Equal(new[] { "CallSTXFunctionEx ( Foo, SenderID, long, Counter, double )" }, m_Sink.Results);

      m_Loader.Dispose();
      dialog = Open<Solnolia.JVDotNetApplications.Dialogs.CreateSTXCommandEx.DlgCreateSTXCommandEx>("CallSTXFunctionEx", input);
      Gui.Run(() =>
      {
        Find<ComboBox>(dialog, "comboBoxParam2").Text = "abc";
        Button ok = Find<Button>(dialog, "buttonOk");
        ok.BeginInvoke((Action)ok.PerformClick);
      });
      // "abc" is neither a listed variable nor accepted as a value, so it is refused and no second
      // result is added.
      Assert.Contains("Error in Parameter 2", Host.AnswerMessage(DialogResult.OK));
      Assert.Single(m_Sink.Results);
    }

    [Fact]
    public void STX_function_call_without_a_stored_command_starts_with_the_SenderID_as_long_and_takes_a_whole_number_as_long()
    {
      // With no Cmd property, the dialog starts from its defaults.
      var dialog = Open<Solnolia.JVDotNetApplications.Dialogs.CreateSTXCommandEx.DlgCreateSTXCommandEx>("CallSTXFunctionEx", "<Cmd><Vars><Var Name=\"Counter\"/></Vars></Cmd>");
      Gui.Run(() =>
      {
        Assert.Equal(new[] { "SenderID", "long" }, new[] { "comboBoxParam1", "comboBoxParamType1" }.Select(name => Find<ComboBox>(dialog, name).Text));
        Find<ComboBox>(dialog, "comboBoxFunctionName").Text = "Foo";
        Find<ComboBox>(dialog, "comboBoxParam2").Text = "7";
        // Typing the whole number 7 switches the type of parameter 2 to long.
        Assert.Equal("long", Find<ComboBox>(dialog, "comboBoxParamType2").Text);
      });
      Assert.Equal(DialogResult.OK, Click("buttonOk"));
      // The typed whole number comes back quoted, with long as its type.
      Assert.Equal(new[] { "CallSTXFunctionEx ( Foo, SenderID, long, \"7\", long )" }, m_Sink.Results);
    }

    [Fact]
    public void Shortcut_selection_starts_at_the_given_shortcut_and_returns_the_chosen_one()
    {
      // "Ctrl+F5" is split into the Ctrl checkbox and the key F5.
      var dialog = Open<DlgSelectShortcutKey>("ShortcutSelection", "Ctrl+F5");
      Gui.Run(() =>
      {
        Assert.True(Find<CheckBox>(dialog, "checkboxCtrl").Checked);
        Assert.Equal("F5", Find<ComboBox>(dialog, "cbKeySelection").Text);
        Find<CheckBox>(dialog, "checkboxShift").Checked = true;
        // a mouse click: Mono refuses PerformClick on a button of a form embedded in another
        typeof(Button).GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(Find<Button>(dialog, "bOK"), new object[] { EventArgs.Empty });
      });
      // The result combines the modifiers in the order Ctrl, Shift, followed by the key.
      Assert.Equal(DialogResult.OK, (DialogResult)Host.Result(m_Shown));
      Assert.Equal(new[] { "Ctrl+Shift+F5" }, m_Sink.Results);
    }

    [Fact]
    public void Buzzer_DLL_call_and_macro_variables_return_what_was_set()
    {
      // The two values of the input show up in the two NumericUpDown controls, in input order.
      var buzzer = Open<DlgBuzzer>("DlgBuzzer", "Frequency:440;Duration:250");
      Gui.Run(() =>
      {
        var numbers = buzzer.Controls.OfType<NumericUpDown>().ToList();
        Assert.Equal(new[] { 440m, 250m }, numbers.Select(number => number.Value));
        numbers[1].Value = 500;
        ((Button)buzzer.OKButton).PerformClick();
      });
      Assert.Equal(DialogResult.OK, (DialogResult)Host.Result(m_Shown));

      m_Loader.Dispose();
      // The DLL path and the function name are taken from the call text into the first two text
      // boxes.
      var call = Open<Solnolia.JVDotNetApplications.Dialogs.DllFunctionCall.DllFunctionCall>("DlgDllFunctionCall", "ExecuteFunction( C:\\lib\\my.dll, Add( 1 : IN INT, x : OUT INT ) : INT )");
      Gui.Run(() =>
      {
        var texts = call.Controls.OfType<TextBox>().ToList();
        Assert.Equal(new[] { "C:\\lib\\my.dll", "Add" }, texts.Select(text => text.Text));
        // With an empty function name, OK leaves the dialog open, as the Visible check shows; only
        // the second click with "Sub" closes it.
        texts[1].Text = string.Empty;
        ((Button)call.OKButton).PerformClick();
        Assert.True(call.Visible);
        texts[1].Text = "Sub";
        ((Button)call.OKButton).PerformClick();
      });
      Assert.Equal(DialogResult.OK, (DialogResult)Host.Result(m_Shown));

      m_Loader.Dispose();
      var vars = Open<Solnolia.JVDotNetApplications.Dialogs.ConfigMacroExternVars.DlgConfigMacroExternVars>("DlgConfigMacroExternVars",
        "<Macro-ExtVars><vars><var name=\"Limit\"><![CDATA[10]]></var></vars></Macro-ExtVars>");
      Gui.Run(() => ((Button)vars.OKButton).PerformClick());
      Assert.Equal(DialogResult.OK, (DialogResult)Host.Result(m_Shown));

      // The results follow the order the dialogs were opened: buzzer, DLL call, then macro
      // variables. The variables come back with single-quoted attributes.
      Assert.Equal("Frequency:440;Duration:500", m_Sink.Results[0]);
      Assert.Equal("ExecuteFunction( C:\\lib\\my.dll, Sub( 1 : IN INT, x : OUT INT ) : INT )", m_Sink.Results[1]);
      Assert.Contains("<var name='Limit'><![CDATA[10]]></var>", m_Sink.Results[2]);
    }

    [Fact]
    public void Construction_site_and_info_scroller_open_and_close()
    {
      // Both of these dialogs close with OK and add no result.
      var site = Open<DlgUCBaustelle>("Baustelle", string.Empty);
      Gui.Run(() => ((Button)site.OKButton).PerformClick());
      Assert.Equal(DialogResult.OK, (DialogResult)Host.Result(m_Shown));
      m_Loader.Dispose();
      var info = Open<Solnolia.JVDotNetApplications.Dialogs.InfoScroller.DlgUCInfoScroller>("InfoScroller", "ISO");
      Gui.Run(() => ((Button)info.OKButton).PerformClick());
      Assert.Equal(DialogResult.OK, (DialogResult)Host.Result(m_Shown));
      Assert.Empty(m_Sink.Results);
    }
    [Fact]
    public void Parameter_selection_returns_the_command_with_the_values_set()
    {
      // LastCommand "SetAlarm(true, 7)" overrides DefaultValue 5, so the number starts at 7.
      var dialog = Open<Solnolia.JVDotNetApplications.Dialogs.SelectParameterDialog.SelectParamDlg>("SelectParameter",
        "<SelectParameters Command=\"SetAlarm\" Caption=\"Alarm\" LastCommand=\"SetAlarm(true, 7)\"><Parameter Type=\"Bool\" Description=\"On\"/><Parameter Type=\"UInt\" DefaultValue=\"5\"/></SelectParameters>");
      Gui.Run(() =>
      {
        Assert.Equal("Alarm", dialog.Text);
        var number = Gui.Find<NumericUpDown>(dialog);
        Assert.Equal(7m, number.Value);
        number.Value = 9;
      });
      Assert.Equal(DialogResult.OK, Click("buttonOk"));
      // The bool parameter comes back as 1 and the number as set, 9.
      Assert.Equal(new[] { "SetAlarm(1, 9)" }, m_Sink.Results);
    }

    [Fact]
    public void Parameter_selection_leaves_out_a_parameter_of_unknown_type_and_returns_a_command_without_parameters()
    {
      // A parameter of type Text gets no control, so the command comes back with empty
      // parentheses.
      Open<Solnolia.JVDotNetApplications.Dialogs.SelectParameterDialog.SelectParamDlg>("SelectParameter",
        "<SelectParameters Command=\"Reset\"><Parameter Type=\"Text\"/></SelectParameters>");
      Assert.Equal(DialogResult.OK, Click("buttonOk"));
      Assert.Equal(new[] { "Reset()" }, m_Sink.Results);
    }
    private static TreeNode[] Nodes(TreeNodeCollection nodes)
    {
      // Flattens the tree depth-first, each node before its children.
      return nodes.Cast<TreeNode>().SelectMany(node => new[] { node }.Concat(Nodes(node.Nodes))).ToArray();
    }

    private static TreeNode Node(TreeNodeCollection nodes, string text)
    {
      // First throws if no node has the text.
      return Nodes(nodes).First(node => node.Text == text);
    }

    [Fact]
    public void Navigation_target_and_sound_are_picked_from_the_project_tree_or_a_local_variable()
    {
      // Supplies a workspace model and temporary files for the project; both are disposed at the
      // end of the block.
      using (var ws = new WorkspaceFixture())
      {
        JVProjectItem project = ws.AddProject();
        ws.Model.AddFolder(project.VisuFolderItem, "Sub");
        JVFileItem folder = project.VisuFolderItem.Items.OfType<JVFileItem>().Single(item => item.ItemType == WorkspaceItemType.Folder);
        // Main is in the Visu folder, while Deep.jvi and beep.wav go into the Sub folder, so both
        // show up as relative "Sub/..." paths.
        JVFileItem main = ws.Model.AddNewMask(project, project.VisuFolderItem, System.IO.Path.Combine(project.ProjectPath, "Main.jvi"), MaskType.DataMask, "Main", 10);
        ws.Model.AddNewMask(project, folder, System.IO.Path.Combine(folder.ItemPath, "Deep.jvi"), MaskType.DataMask, "Deep", 11);
        ws.Model.AddFile(folder, ws.File("beep.wav", "wav"), true);

        // The input holds key:value pairs separated by ';'. The quoted CurrentValue selects
        // Deep.jvi in the tree and fills the combo box.
        var navigation = Open<DlgSelectNavigationTarget>("SelectNavigationTarget", "MaskGuid:" + main.Guid + ";LocalVarList:Target,Other;CurrentValue:\"Sub/Deep.jvi\"", project.Guid);
        Gui.Run(() =>
        {
          var tree = Gui.Find<TreeView>(navigation);
          Assert.Equal("Deep.jvi", tree.SelectedNode.Text);
          Assert.Equal("Sub/Deep.jvi", Gui.Find<ComboBox>(navigation).Text);
        });
        Assert.Equal(DialogResult.OK, Click("buttonOk"));

        m_Loader.Dispose();
        navigation = Open<DlgSelectNavigationTarget>("SelectNavigationTarget", "MaskGuid:" + main.Guid + ";LocalVarList:Target,Other;CurrentValue:", project.Guid);
        // Index 0 of the combo box is the first local variable, which comes back as "@Target".
        Gui.Run(() => Gui.Find<ComboBox>(navigation).SelectedIndex = 0);
        Assert.Equal(DialogResult.OK, Click("buttonOk"));

        m_Loader.Dispose();
        // Loops:-3 shows up as a checked duration box with a count of 3, and comes back unchanged
        // as -3.
        var sound = Open<DlgSelectPlaySound>("SelectPlaySound", "LocalVarList:Tune;CurrentValue:;FileExtensions:wav,mp3;Loops:-3", project.Guid);
        Gui.Run(() =>
        {
          var tree = Gui.Find<TreeView>(sound);
          Assert.True(Find<CheckBox>(sound, "checkBoxDuration").Checked);
          Assert.Equal("3", Find<TextBox>(sound, "textBoxLoops").Text);
          tree.SelectedNode = Node(tree.Nodes, "beep.wav");
        });
        Assert.Equal(DialogResult.OK, Click("buttonOk"));
        // Each opened dialog contributes an empty string followed by its value, so three dialogs
        // give six entries.
        Assert.Equal(new[] { "", "Value:\"Sub/Deep.jvi\"", "", "Value:@Target", "", "Value:\"Sub/beep.wav\";Loops:-3" }, m_Sink.Results);
      }
    }
    [Fact]
    public void Tags_and_pool_variables_are_picked_for_reading_and_writing_with_their_flags()
    {
      using (var ws = new WorkspaceFixture())
      {
        JVProjectItem project = ws.AddProject();
        JVControllerItem controller = Solnolia.Tests.Workspace.WorkspaceJobTests.AddController(ws, project, "PLC1");
        JVFileItem mask = Solnolia.Tests.Workspace.WorkspaceJobTests.AddMask(ws, project, "Start");
        string services = System.IO.Path.Combine(project.ProjectPath, "Services.jcs");
        // Creates the communication service file for the controller; two Tag elements are then
        // added to its NewGroup1 group.
        ws.Model.AddNewCommunicationService(project.VisuFolderItem, services, new[] { controller.ControllerData }.ToList());
        var doc = new System.Xml.XmlDocument();
        doc.Load(services);
        var group = doc.SelectSingleNode("//Group[@Name='NewGroup1']");
        foreach (string name in new[] { "Speed", "Level" })
        {
          var tag = doc.CreateElement("Tag");
          tag.SetAttribute("Name", name);
          group.AppendChild(tag);
        }
        doc.Save(services);
        // An object pool file next to the project, with the .jop extension, holding the number
        // variable Counter with ID 6.
        System.IO.File.WriteAllText(System.IO.Path.ChangeExtension(project.ItemPath, ".jop"),
          "<JetView-ObjectPool><Objects><Object Class='CNumberVariable' ObjectName='Counter' JVS-ID='6' /></Objects></JetView-ObjectPool>");
        unsafe
        {
          // The native component factory is created before the object pool is loaded for the
          // project.
          Solnolia.JetComponentFactory.Base.ComponentFactory.CreateJetComponentFactory(Solnolia.JetComponentFactory.NativeComponentFactory.Instance.Native);
        }
        Solnolia.JetComponentFactory.NativeComponentFactory.Instance.ObjectPoolManager.Load(project.Guid, project.ItemPath, null);

        var select = Open<DlgSelectTag>("SelectTag", "MaskGuid:" + mask.Guid + ";SupportsOPVars:1;TagName:Level", project.Guid);
        // The tree's selection from TagName appears only after loading, so the test polls for it.
        Host.WaitUntil(() => Gui.Run(() => Gui.Find<TreeView>(select).SelectedNode?.Text == "Level"));
        Assert.Equal(DialogResult.OK, Click("buttonOk"));

        m_Loader.Dispose();
        var read = Open<DlgSelectReadTag>("SelectReadTag", "MaskGuid:" + mask.Guid + ";SupportsOPVars:1;Async:1;Notify:1", project.Guid);
        Gui.Run(() =>
        {
          var tree = Gui.Find<TreeView>(read);
          // With SupportsOPVars:1 the pool variable is listed, and choosing it returns its name
          // and object ID.
          tree.SelectedNode = Nodes(tree.Nodes).First(node => node.Text == "ObjectID: 6, Name: 'Counter'");
        });
        Assert.Equal(DialogResult.OK, Click("buttonOk"));

        m_Loader.Dispose();
        var write = Open<DlgSelectWriteTag>("SelectWriteTag", "MaskGuid:" + mask.Guid + ";SupportsOPVars:0;Async:0;Notify:1", project.Guid);
        Gui.Run(() =>
        {
          Assert.Equal("Write Tag/Variable", write.Text);
          var tree = Gui.Find<TreeView>(write);
          // With SupportsOPVars:0 the pool variables are left out of the tree.
          Assert.DoesNotContain("Number Variables", Nodes(tree.Nodes).Select(node => node.Text));
          tree.SelectedNode = Node(tree.Nodes, "Speed");
        });
        Assert.Equal(DialogResult.OK, Click("buttonOk"));
        // Async:0 and Notify:1 on the write dialog add Notify:1 to its result.
        Assert.Equal(new[] { "", "TagName:Level", "", "VarName:Counter;ObjectID:6", "", "TagName:Speed;Notify:1" }, m_Sink.Results);
      }
    }
    [Fact]
    public void JVER_event_returns_the_event_with_its_key_and_macro_and_an_existing_one_is_refused()
    {
      // Event template 3 takes a key code and a key flag; the key codes come in two tables that
      // both contain F1.
      const string input = "<root><ObjectPoolPtr>0</ObjectPoolPtr><ObjectPtr>0</ObjectPtr><Platform><JetView-Configuration>"
        + "<EventTemplates><EventTemplate ID=\"3\"><ConditionalParameters><ConditionalParameter Name=\"Key\" Type=\"KeyCodes\"/>"
        + "<ConditionalParameter Name=\"Flag\" Type=\"KeyFlags\"/></ConditionalParameters></EventTemplate></EventTemplates>"
        + "<KeyCodes><Table1><KeyCode Name=\"F1\" Value=\"112\"/><KeyCode Name=\"F2\" Value=\"113\"/></Table1><Table2><KeyCode Name=\"F1\" Value=\"212\"/></Table2>"
        + "<KeyFlags><KeyFlag Name=\"none\" Value=\"0\"/><KeyFlag Name=\"Fn\" Value=\"1\"/></KeyFlags></KeyCodes></JetView-Configuration></Platform>"
        + "<events><Event Name=\"OnClick\" ID=\"1\"><Desc>click</Desc></Event><Event Name=\"OnKey\" ID=\"3\" Default=\"1\"><Desc>key</Desc></Event></events>"
        + "<Macros><Macro Name=\"Start\" ID=\"7\" EnumText=\"7 - Start\"><Code>Beep()</Code></Macro></Macros></root>";
      using (var ws = new WorkspaceFixture())
      {
        JVProjectItem project = ws.AddProject();
        var dialog = Open<DlgAddJVEREvent>("AddJVEREvent", input, project.Guid);
        Gui.Run(() =>
        {
          // The default event OnKey has keyboard parameters, so the keyboard panel is shown.
          Assert.True(Find<Panel>(dialog, "panelKeyboard").Visible);
          Find<ComboBox>(dialog, "comboBoxKeyFlags").SelectedIndex = 1;
          // With the flag set to Fn, the selected F1 is the one from Table2 (212), not the one
          // from Table1 (112).
          Assert.Equal(212, ((KeyCode)Find<ComboBox>(dialog, "comboBoxKeyCodes").SelectedItem).Code);
          // Index 1 selects the Start macro, and the preview shows its name.
          Find<ListBox>(dialog, "listBoxMacros").SelectedIndex = 1;
          Assert.Equal("Start", Find<Label>(dialog, "labelCodePreview").Text);
        });
        Assert.Equal(DialogResult.OK, Click("buttonOK"));
        // The result lists the event with its ID, its macro ID and each parameter with its code or
        // value.
        Assert.Equal(new[] { "<Event Name=\"OnKey\"  ID=\"3\"  MacroID=\"7\" ><Param Name=\"Key\" Code=\"212\">F1</Param><Param Name=\"Flag\" Value=\"1\">Fn</Param></Event>" }, m_Sink.Results);

        m_Loader.Dispose();
        // The sink reports an existing event with the same key, so the second attempt is refused
        // and the results keep one entry.
        m_Sink.ExistingEvent = "OnKey[Key=F1,Flag=none]";
        dialog = Open<DlgAddJVEREvent>("AddJVEREvent", input, project.Guid);
        Gui.Run(() =>
        {
          Button ok = Find<Button>(dialog, "buttonOK");
          ok.BeginInvoke((Action)ok.PerformClick);
        });
        Assert.StartsWith("Cannot add event, because there exists an event", Host.AnswerMessage(DialogResult.OK));
        Assert.Single(m_Sink.Results);
      }
    }
    [Fact]
    public void ISO_macro_and_command_editors_return_the_edited_commands()
    {
      using (var ws = new WorkspaceFixture())
      {
        // An ISO platform project, which the ISO editors below open against.
        JVProjectItem project = ws.AddProject("Iso", PlatformType.pfISO_11783_6_L3_2004);
        unsafe
        {
          Solnolia.JetComponentFactory.Base.ComponentFactory.CreateJetComponentFactory(Solnolia.JetComponentFactory.NativeComponentFactory.Instance.Native);
        }
        Solnolia.JetComponentFactory.NativeComponentFactory.Instance.ObjectPoolManager.Load(project.Guid, project.ItemPath, null);
        // The sink's macro components let Param 3 be shown as "3 - Rect".
        m_Sink.MacroComponents = "3 - Rect\n5 - Other\n";
        const string command = "<Command id=\"168\" subid=\"1\"><Params><Param>3</Param><Param>42</Param></Params></Command>";

        var macro = Open<Solnolia.JVDotNetApplications.Dialogs.ISOMacroEditor.DlgMacroEditorISO>("MacroEditorISO",
          "<InParam><WindowTitle>Macro 5</WindowTitle><Macro><Commands>" + command + "</Commands></Macro></InParam>", project.Guid);
        Gui.Run(() =>
        {
          Assert.Equal("Macro 5", macro.Text);
          object parameters = Gui.Find<System.Windows.Forms.PropertyGrid>(macro).SelectedObject;
          // The first command's parameters appear as named properties, the object shown by its
          // component text.
          Assert.Equal(new[] { "Object=3 - Rect", "Value=42" }, System.ComponentModel.TypeDescriptor.GetProperties(parameters).Cast<System.ComponentModel.PropertyDescriptor>().Select(p => p.Name + "=" + p.GetValue(parameters)));
          Find<Button>(macro, "button_AddCommand").PerformClick();
          var commands = Find<Solnolia.Controls.TreeListView.Tree.TreeViewAdv>(macro, "_treeViewAdvCommands");
          commands.SelectedNode = commands.Root.Children[0];
          // A blank command is added and the original first row is removed, so only the new
          // command (id -1) is saved.
          Find<Button>(macro, "button_RemoveRow").PerformClick();
        });
        Assert.Equal(DialogResult.OK, Click("buttonOK"));

        m_Loader.Dispose();
        var single = Open<Solnolia.JVDotNetApplications.Dialogs.ISOMacroEditor.DlgISOCommandEditor>("CommandEditorISO",
          "<InParam><WindowTitle>Command</WindowTitle>" + command + "</InParam>", project.Guid);
        Gui.Run(() => ((Button)single.OKButton).PerformClick());
        Assert.Equal(DialogResult.OK, (DialogResult)Host.Result(m_Shown));
        // The single-command editor saves each parameter with its Name and Type attributes added.
        const string saved = "<Command id=\"168\" subid=\"1\"><Params><Param Name=\"Object\" Type=\"3\">3 - Rect</Param><Param Name=\"Value\" Type=\"1\">42</Param></Params></Command>";
        Assert.Equal(new[] { "<Macro><Commands><Command id=\"-1\" subid=\"-1\"><Params /></Command></Commands></Macro>", saved }, m_Sink.Results);
      }
    }
    [Fact]
    public void Resource_includes_return_the_checked_resource_files_of_the_project()
    {
      using (var ws = new WorkspaceFixture())
      {
        JVProjectItem project = ws.AddProject();
        ws.Model.AddFile(project.VisuFolderItem, ws.File("Texts.jrc", "<JetView-Resources/>"), true);
        ws.Model.AddFile(project.VisuFolderItem, ws.File("Images.jrc", "<JetView-Resources/>"), true);
        // The input names the resource files that start checked.
        var dialog = Open<Solnolia.JVDotNetApplications.Dialogs.Ressources.DlgResourceIncludes>("RessourceIncludes", "Texts.jrc", project.Guid);
        Gui.Run(() =>
        {
          var list = Gui.Find<CheckedListBox>(dialog);
          // Every .jrc file of the project is listed, in sorted order.
          Assert.Equal(new[] { "Images.jrc", "Texts.jrc" }, list.Items.Cast<string>());
          Assert.Equal(new[] { "Texts.jrc" }, list.CheckedItems.Cast<string>());
          list.SetItemChecked(list.Items.IndexOf("Images.jrc"), true);
          list.SetItemChecked(list.Items.IndexOf("Texts.jrc"), false);
          ((Button)dialog.OKButton).PerformClick();
        });
        Assert.Equal(DialogResult.OK, (DialogResult)Host.Result(m_Shown));
        // Only the files checked at OK are returned.
        Assert.Equal(new[] { "Images.jrc" }, m_Sink.Results);
      }
    }
  }
}
