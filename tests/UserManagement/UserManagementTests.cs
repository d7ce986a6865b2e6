/*
 * Drives JetUserManagement over a user file in a temp folder of its own, answering every modal
 * dialog it opens from a queue of scripted steps. The constructor starts a Forms timer whose ticks
 * run on the message loop. While a dialog's modal loop runs, each tick takes the newest visible
 * form not yet answered, marks it and posts the next queued step to it. A test therefore queues
 * its answers first, in the order the dialogs will appear, then makes the call that opens them.
 * Message box texts are gathered for later asserts, and Dispose insists that every queued step was
 * used.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Solnolia.JetUserManagementDotNet;
using Xunit;

namespace Solnolia.Tests.UserManagement
{
  /// <summary>
  /// The user file, login and user administration, through JetUserManagement as 002 and 013 call it.
  /// Each dialog is answered from the test: a timer finds the form that opens and runs the next step.
  /// </summary>
  public class UserManagementTests : IDisposable
  {
    /// <summary>
    /// A new folder per test instance, since xUnit builds the class again for each test; the "N"
    /// format gives the GUID as 32 hex digits with no hyphens.
    /// </summary>
    private readonly string m_strDir = Path.Combine(Path.GetTempPath(), "um015_" + Guid.NewGuid().ToString("N"));
    /// <summary>
    /// A Forms timer raises Tick on this thread's message loop, so steps run only while a dialog's
    /// loop is pumping messages.
    /// </summary>
    private readonly Timer m_Timer = new Timer { Interval = 50 };
    /// <summary>
    /// Answers in the order the dialogs appear; one is dequeued for each new form.
    /// </summary>
    private readonly Queue<Action<Form>> m_Steps = new Queue<Action<Form>>();
    /// <summary>
    /// Forms already given a step. A form stays visible until its posted step has closed it, so
    /// without this set the next tick would hand it a second step.
    /// </summary>
    private readonly HashSet<Form> m_Answered = new HashSet<Form>();
    /// <summary>
    /// Text of each message box answered through ThenMessage, in the order shown.
    /// </summary>
    private readonly List<string> m_Messages = new List<string>();

    public UserManagementTests()
    {
      // Must exist before Open, which writes the user file beside ProjectPath.
      Directory.CreateDirectory(m_strDir);
      m_Timer.Tick += (s, e) =>
      {
        // The last open form is taken as the newest, so a message box raised over the login or
        // password dialog is answered before its owner.
        Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && !m_Answered.Contains(f));
        // Nothing new on screen: wait for the next tick, 50 ms later.
        if (form == null) return;
        m_Answered.Add(form);
        // A dialog that no step expects is cancelled, so a failing test never hangs.
        Action<Form> step = m_Steps.Count > 0 ? m_Steps.Dequeue() : f => f.DialogResult = DialogResult.Cancel;
        // BeginInvoke posts the step instead of running it inside the tick handler. A step that
        // clicks OK may open a message box, whose own modal loop keeps the timer ticking so the
        // following step answers it.
        form.BeginInvoke(step, form);
      };
      m_Timer.Start();
    }

    public void Dispose()
    {
      // Disposing the timer stops further ticks before the folder is deleted.
      m_Timer.Dispose();
      Directory.Delete(m_strDir, true);
      // A queued step that no dialog used means fewer dialogs appeared than expected, and the test
      // fails here.
      Assert.Empty(m_Steps);
    }

    /// <summary>
    /// Only a name: the user file actually used is this path with its extension changed to .jsr.
    /// </summary>
    private string ProjectPath { get { return Path.Combine(m_strDir, "Machine.jvp"); } }

    /// <summary>
    /// On a fresh folder LoadData creates the .jsr from the template, as the first test reads it
    /// right after; later calls reload what SaveData wrote.
    /// </summary>
    private JetUserManagement Open()
    {
      JetUserManagement userManagement = new JetUserManagement(ProjectPath);
      userManagement.LoadData();
      return userManagement;
    }

    /// <summary>
    /// Queues one dialog answer, run when the next unanswered form appears.
    /// </summary>
    private void Then(Action<Form> step) { m_Steps.Enqueue(step); }

    /// <summary>Answers a message box with the given result and keeps its text (Mono's message box draws it).</summary>
    private void ThenMessage(DialogResult result)
    {
      Then(f =>
      {
        // Reads a non-public instance field of the message box form by reflection. Where the form
        // type has no such field, GetField gives null and the window Text is kept instead.
        System.Reflection.FieldInfo text = f.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        m_Messages.Add(text != null ? (string)text.GetValue(f) : f.Text);
        f.DialogResult = result;
      });
    }

    /// <summary>
    /// Find with true searches nested containers too; [0] throws if no control has that name.
    /// </summary>
    private static void Type(Form form, string strControl, string strText)
    {
      form.Controls.Find(strControl, true)[0].Text = strText;
    }

    /// <summary>
    /// PerformClick raises the button's Click as a user click would, so the dialog's own OK
    /// handling and checks run.
    /// </summary>
    private static void Click(Form form, string strButton)
    {
      ((Button)form.Controls.Find(strButton, true)[0]).PerformClick();
    }

    /// <summary>
    /// Answers the login dialog with a name and password, then OK.
    /// </summary>
    private void ThenLogin(string strUser, string strPassword)
    {
      Then(f => { Type(f, "m_TextBoxUserName", strUser); Type(f, "m_TextBoxPassword", strPassword); Click(f, "m_ButtonOK"); });
    }

    [Fact]
    public void User_file_is_created_from_the_template_loaded_and_saved_back_unchanged()
    {
      // Open on the empty folder creates the user file from the template.
      JetUserManagement um = Open();
      string strFile = Path.ChangeExtension(ProjectPath, ".jsr");
      string strCreated = File.ReadAllText(strFile);
      // The template holds exactly Admin at level 1 and Guest at level 255.
      Assert.Equal(new[] { "Admin:1", "Guest:255" }, um.JetUserList.UserList.Select(u => u.Username + ":" + u.Level));
      Assert.Equal(new[] { "1 - Administrator", "255 - Guest" }, um.JetLevelList.LevelList.Select(l => l.ComboDescription));
      Assert.False(um.SimplifiedLogin);
      um.SaveData();
      // Loading and saving without edits must reproduce the created file character for character.
      Assert.Equal(strCreated, File.ReadAllText(strFile));
      // Once the word Administrator is taken out, no Admin is left, so the user name is not
      // written as plain text in the file.
      Assert.DoesNotContain("Admin", strCreated.Replace("Administrator", ""));
    }

    [Fact]
    public void Level_that_cannot_be_decoded_loads_as_guest()
    {
      Open();
      string strFile = Path.ChangeExtension(ProjectPath, ".jsr");
      System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
      doc.Load(strFile);
      // The first USER element's Level attribute is set to text that is not hexadecimal.
      doc.SelectSingleNode("//USER/@Level").Value = "not hex";
      doc.Save(strFile);
      JetUserManagement um = Open();
      // The undecodable level falls back to 255, the guest level, and Admin loses administrator
      // rights.
      Assert.Equal(255u, um.JetUserList.UserList.First(u => u.Username == "Admin").Level);
      Assert.False(um.IsAdministrator("Admin"));
    }

    [Fact]
    public void Login_refuses_a_wrong_password_or_unknown_user_and_gives_the_users_level()
    {
      JetUserManagement um = Open();
      // Three Login calls use these answers in turn. A wrong password raises a message, which is
      // cancelled, and Login returns false. An unknown user does the same with its own message.
      // The third login, as Admin with the empty template password, succeeds.
      ThenLogin("Admin", "wrong");
      ThenMessage(DialogResult.Cancel);
      ThenLogin("Nobody", "");
      ThenMessage(DialogResult.Cancel);
      ThenLogin("Admin", "");
      Assert.False(um.Login());
      // A refused login leaves no user logged in.
      Assert.Null(um.LoggedInUser);
      Assert.False(um.Login());
      Assert.True(um.Login());
      Assert.Equal(new[] { "Wrong password.", "Unknown user name." }, m_Messages);
      Assert.Equal(1u, um.LoggedInUser.Level);
      Assert.True(um.IsAdministrator(um.LoggedInUser.Username));

      // Simplified login picks the user from a sorted list instead of a typed name.
      um.SimplifiedLogin = true;
      // SimplifiedLogin is stored in the user file, so it still holds after reopening.
      um.SaveData();
      um = Open();
      // No user name is typed; the test expects Admin, which comes before Guest in the sorted
      // list.
      Then(f => { Type(f, "m_TextBoxPassword", ""); Click(f, "m_ButtonOK"); });
      Assert.True(um.Login());
      Assert.Equal("Admin", um.LoggedInUser.Username);
    }

    private void ThenPasswords(string strOld, string strNew, string strConfirm)
    {
      Then(f =>
      {
        Type(f, "m_TextBoxOldPassword", strOld);
        Type(f, "m_TextBoxNewPassword", strNew);
        Type(f, "m_TextBoxNewPasswordConfirm", strConfirm);
        Click(f, "m_ButtonOK");
      });
    }

    [Fact]
    public void Change_password_checks_the_old_password_and_the_confirmation()
    {
      JetUserManagement um = Open();
      // Three ChangePassword calls for Guest. A wrong old password, then a confirmation that
      // differs, each shows a message and returns false. The third call changes Guest's empty
      // password to pw.
      ThenPasswords("wrong", "pw", "pw");
      ThenMessage(DialogResult.Cancel);
      ThenPasswords("", "pw", "typo");
      ThenMessage(DialogResult.Cancel);
      ThenPasswords("", "pw", "pw");
      Assert.False(um.ChangePassword("Guest"));
      Assert.False(um.ChangePassword("Guest"));
      Assert.True(um.ChangePassword("Guest"));
      Assert.Equal(new[] { "The old password is wrong.", "The password and its confirmation differ." }, m_Messages);
      um.SaveData();
      // Read back from a new instance, so the new password was written by SaveData.
      JetUser guest = Open().JetUserList.UserList.First(u => u.Username == "Guest");
      Assert.False(guest.Login(""));
      Assert.True(guest.Login("pw"));

      // A logged-in user still gives their own old password; an administrator sets one without it.
      ThenLogin("Guest", "pw");
      // Guest, now logged in, offers the empty old password while the password is pw, so the
      // change is refused.
      ThenPasswords("", "new", "new");
      ThenMessage(DialogResult.Cancel);
      Assert.True(um.Login());
      Assert.False(um.ChangePassword("Guest"));
      Assert.Equal("The old password is wrong.", m_Messages.Last());
      // Admin also gives an empty old password for Guest, which is wrong, yet the change goes
      // through.
      ThenLogin("Admin", "");
      ThenPasswords("", "new", "new");
      // && keeps the calls in the order the queued answers expect and skips ChangePassword if
      // Login fails.
      Assert.True(um.Login() && um.ChangePassword("Guest"));
    }

    private void ThenAddUser(string strName, uint nLevel, string strPassword)
    {
      Then(f =>
      {
        Type(f, "m_TextBoxUserName", strName);
        ((ComboBox)f.Controls.Find("m_ComboBoxLevel", true)[0]).SelectedValue = nLevel;
        Type(f, "m_TextBoxPassword", strPassword);
        Type(f, "m_TextBoxPasswordConfirm", strPassword);
        Click(f, "m_ButtonOK");
      });
    }

    [Fact]
    public void Add_user_refuses_a_duplicate_name()
    {
      JetUserManagement um = Open();
      JetUser jetUser;
      // Admin exists already: the add dialog is answered, a message follows, and AddUser returns
      // false with a null user.
      ThenAddUser("Admin", 255, "");
      ThenMessage(DialogResult.Cancel);
      Assert.False(um.AddUser(out jetUser));
      Assert.Null(jetUser);
      Assert.Equal(new[] { "A user with this name already exists." }, m_Messages);

      ThenAddUser("Bob", 255, "pw");
      Assert.True(um.AddUser(out jetUser));
      Assert.Equal(255u, jetUser.Level);
      um.SaveData();
      // Single: Bob is stored once, with the password and level given.
      JetUser bob = Open().JetUserList.UserList.Single(u => u.Username == "Bob");
      Assert.True(bob.Login("pw"));
      Assert.Equal(255u, bob.Level);
    }

    /// <summary>
    /// The login answer is queued before the add-user answer because Login runs first; with
    /// &amp;&amp; AddUser is skipped if Login fails.
    /// </summary>
    private JetUserManagement OpenAsAdminWithBob()
    {
      JetUserManagement um = Open();
      JetUser bob;
      ThenLogin("Admin", "");
      ThenAddUser("Bob", 255, "pw");
      Assert.True(um.Login() && um.AddUser(out bob));
      return um;
    }

    [Fact]
    public void Admin_renames_changes_the_level_of_and_removes_a_user()
    {
      JetUserManagement um = OpenAsAdminWithBob();
      JetUser bob = um.JetUserList.UserList.Single(u => u.Username == "Bob");
      Assert.True(um.IsUserLevelChangeable("Bob"));
      // Raising Bob to level 1 makes that user an administrator.
      Assert.True(um.ChangeUserLevel("Bob", 1));
      Assert.True(um.IsAdministrator("Bob"));
      // A name already taken is refused. Renaming to Robert changes the same JetUser object, which
      // keeps its password.
      Assert.False(um.ChangeUserName("Guest", bob));
      Assert.True(um.ChangeUserName("Robert", bob));
      Assert.True(um.JetUserExists("Robert") && !um.JetUserExists("Bob"));
      Assert.True(bob.Login("pw"));
      um.SaveData();
      // Reopened: the new name and level were saved.
      um = Open();
      JetUser robert = um.JetUserList.UserList.Single(u => u.Username == "Robert");
      Assert.True(robert.Login("pw") && um.IsAdministrator("Robert"));

      // Robert, now an administrator, logs in. The first removal of Admin is answered No and
      // returns false; the second is answered Yes and removes it. The same question is asked both
      // times.
      ThenLogin("Robert", "pw");
      ThenMessage(DialogResult.No);
      ThenMessage(DialogResult.Yes);
      Assert.True(um.Login());
      Assert.False(um.RemoveUser("Admin"));
      Assert.True(um.RemoveUser("Admin"));
      Assert.False(um.JetUserExists("Admin"));
      Assert.Equal(new[] { "Remove user 'Admin'?", "Remove user 'Admin'?" }, m_Messages);
    }

    [Fact]
    public void Last_admin_and_guest_stay_and_only_an_admin_administers()
    {
      JetUserManagement um = OpenAsAdminWithBob();
      JetUser guest = um.JetUserList.UserList.Single(u => u.Username == "Guest");
      // Admin is logged in here and is the only user at level 1.
      Assert.False(um.IsUserLevelChangeable("Admin"));
      // Three refusals, each shown in a message answered OK, in the order of the next three calls.
      for (int i = 0; i < 3; i++) ThenMessage(DialogResult.OK);
      Assert.False(um.RemoveUser("Admin"));
      Assert.False(um.RemoveUser("Guest"));
      Assert.False(um.ChangeUserName("Visitor", guest));
      Assert.Equal(new[] { "The logged-in user cannot be removed.", "The guest user cannot be removed.", "The guest user cannot be renamed." }, m_Messages);

      // Bob logs in at level 255 and tries to raise the same user's level; the refusal message is
      // answered OK.
      ThenLogin("Bob", "pw");
      ThenMessage(DialogResult.OK);
      Assert.True(um.Login());
      Assert.False(um.ChangeUserLevel("Bob", 1));
      Assert.Equal("Administrator privileges are needed for this action.", m_Messages.Last());
      Assert.Equal(255u, um.LoggedInUser.Level);
    }

    private static DataGridView Grid(Form form)
    {
      return (DataGridView)form.Controls.Find("m_DataGridViewLevels", true)[0];
    }

    /// <summary>
    /// Single throws unless exactly one row is bound to a JetLevel with that level. Setting
    /// CurrentCell moves the grid to that row before it is marked selected.
    /// </summary>
    private static void Select(Form form, uint nLevel)
    {
      DataGridView grid = Grid(form);
      DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().Single(r => ((JetLevel)r.DataBoundItem).Level == nLevel);
      grid.CurrentCell = row.Cells["Level"];
      row.Selected = true;
    }

    [Fact]
    public void Edit_levels_adds_renames_and_removes_a_level_but_not_one_in_use()
    {
      JetUserManagement um = OpenAsAdminWithBob();
      // Two adds create levels 2 and 3, level 3 is removed again, and the list closes as 1, 2 and
      // 255.
      Then(f =>
      {
        Click(f, "m_ButtonAdd");
        Click(f, "m_ButtonAdd");
        Select(f, 3);
        Click(f, "m_ButtonRemove");
        Click(f, "m_ButtonClose");
      });
      Assert.True(um.EditLevels());
      Assert.Equal(new[] { "1 - Administrator", "2 - Level2", "255 - Guest" }, um.JetLevelList.LevelList.Select(l => l.ComboDescription));

      // Level 2 is now used by Bob, so removing it asks first.
      Assert.True(um.ChangeUserLevel("Bob", 2));
      Then(f =>
      {
        Select(f, 2);
        Click(f, "m_ButtonRemove");
        Select(f, 1);
        Click(f, "m_ButtonRemove");
        DataGridView grid = Grid(f);
        Select(f, 2);
        // Edits the Level cell of level 2 to 7 through the grid's editing control, as typing
        // would; EndEdit commits it.
        grid.BeginEdit(true);
        grid.EditingControl.Text = "7";
        grid.EndEdit();
        Click(f, "m_ButtonClose");
      });
      // The remove clicks inside the step open message boxes, each answered by the next queued
      // step while the editor waits. Cancel keeps level 2, and OK acknowledges that level 1 stays.
      ThenMessage(DialogResult.Cancel);
      ThenMessage(DialogResult.OK);
      Assert.False(um.EditLevels());
      Assert.Equal(new[] { "This level is used by one user, who gets the next higher level. Remove the level?", "The administrator level cannot be removed." }, m_Messages);
      // Level 2 was renumbered to 7, and Bob's level followed it.
      Assert.Equal(new uint[] { 1, 7, 255 }, um.JetLevelList.LevelList.Select(l => l.Level));
      Assert.Equal(7u, um.JetUserList.UserList.Single(u => u.Username == "Bob").Level);
      um.SaveData();
      // The description Level2 survives the renumbering and the save.
      Assert.Equal(new[] { "1 - Administrator", "7 - Level2", "255 - Guest" }, Open().JetLevelList.LevelList.Select(l => l.ComboDescription));
    }
  }
}
