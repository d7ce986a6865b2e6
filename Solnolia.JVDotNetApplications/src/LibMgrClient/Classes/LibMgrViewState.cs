/*
 * Holds the library manager client's user settings: author, company, keyboard shortcuts, the
 * search-keyword history and the last client state. It also decides whether demo mode permits
 * creating or copying components. Values are read from Settings.Default when the object is built
 * and again whenever those settings are saved. Save writes the search list and client state back
 * and then saves the settings. Because saving raises SettingsSaving, a save reloads everything
 * through GetConfigProperties until Dispose has set the disposed flag.
 */
using Solnolia.Controls.ViewClasses.ShortCutSelection;
using Solnolia.JetUtilityServer.LibraryManager.DataClasses;
using Solnolia.JetUtilityServer.LibraryManager.Xml;
using Solnolia.JetUtilityServer.LibraryManager;
using Solnolia.Controls.GuiThread;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Forms;
using Solnolia.JVDotNetApplications.Properties;
using System.ComponentModel;
using Component = Solnolia.JetUtilityServer.LibraryManager.DataClasses.Component;

namespace Solnolia.JVDotNetApplications.LibMgrClient.Classes
{
  [System.Runtime.InteropServices.ComVisible(false)]
  [Serializable]
  public sealed class LibMgrViewState : IDisposable
  {
    /// <summary>
    /// Placeholder text that stays as the first entry of SearchForComboBoxItems in memory and is
    /// removed before the list is written to the settings.
    /// </summary>
    internal const string EmptyKeywordsText = "empty";

    public string Author { get; private set; }
    public string Company { get; private set; }
    public bool OpenControlConfigAutomatically { get; private set; }

    /// <summary>
    /// Shared menu item used only as a probe: assigning an unsupported key combination to its
    /// ShortcutKeys throws InvalidEnumArgumentException.
    /// </summary>
    private static readonly ToolStripMenuItem TestItem = new ToolStripMenuItem();

    /// <summary>
    /// Largest number of stored keywords kept after the placeholder entry; it is read from the
    /// settings and starts at 10.
    /// </summary>
    public ushort SearchForComboBoxItemsCounter { get; private set; }
    public List<String> SearchForComboBoxItems { get; private set; }

    readonly object _syncObj = new Object();
    bool _disposed = false;

    JVShortcut _controlConfigurationKey;
    public JVShortcut ControlConfigurationKey { get { return _controlConfigurationKey; } private set { _controlConfigurationKey = value; } }

    JVShortcut _deleteKey;
    public JVShortcut DeleteKey { get { return _deleteKey; } private set { _deleteKey = value; } }

    JVShortcut _viewSelectionKey;
    public JVShortcut ViewSelectionKey { get { return _viewSelectionKey; } private set { _viewSelectionKey = value; } }

    JVShortcut _createNewDirectoryKey;
    public JVShortcut CreateNewDirectoryKey { get { return _createNewDirectoryKey; } private set { _createNewDirectoryKey = value; } }

    JVShortcut _createNewLibraryKey;
    public JVShortcut CreateNewLibraryKey { get { return _createNewLibraryKey; } private set { _createNewLibraryKey = value; } }

    JVShortcut _createNewStdLibraryKey;
    public JVShortcut CreateNewStdLibraryKey { get { return _createNewStdLibraryKey; } private set { _createNewStdLibraryKey = value; } }

    JVShortcut _exportLibraryKey;
    public JVShortcut ExportLibraryKey { get { return _exportLibraryKey; } private set { _exportLibraryKey = value; } }

    JVShortcut _importLibraryKey;
    public JVShortcut ImportLibraryKey { get { return _importLibraryKey; } private set { _importLibraryKey = value; } }

    JVShortcut _exportToNewLibKey;
    public JVShortcut ExportToNewLibKey { get { return _exportToNewLibKey; } private set { _exportToNewLibKey = value; } }

    JVShortcut _cutKey;
    public JVShortcut CutKey { get { return _cutKey; } private set { _cutKey = value; } }

    JVShortcut _copyKey;
    public JVShortcut CopyKey { get { return _copyKey; } private set { _copyKey = value; } }

    JVShortcut _pasteKey;
    public JVShortcut PasteKey { get { return _pasteKey; } private set { _pasteKey = value; } }

    JvClientState _actState;

    /// <summary>
    /// Returns null before the configuration is loaded and after Dispose.
    /// </summary>
    public JvClientState ActualUsedState
    {
      get
      {
        if (_actState == null)
          return null;

        lock (_actState)
          return _actState;
      }
    }

    bool? _isDemoVersion; // unknown until the first check, and counted as the demo version
    public bool DemoVersion
    {
      // Both null and true report demo mode; only an explicit false reports the full version.
      get { lock (_syncObj)return _isDemoVersion != false; }
      set
      {
        lock (_syncObj)
        {
          // The event fires only when the stored value changes, and it runs while _syncObj is
          // held. Setting true over null still fires, although the getter already returned true.
          if (_isDemoVersion != value)
          {
            _isDemoVersion = value;
            var e = JVSLicenceChanged;
            if (e != null)
              e(this);
          }
        }
      }
    }

    int _maxNumberOfObjectInDemoMode = -1;
    public int MaxNumberOfObjectInDemoMode
    {
      get { lock (_syncObj) return _maxNumberOfObjectInDemoMode; }
      set { lock (_syncObj) _maxNumberOfObjectInDemoMode = value; }
    }

    /// <summary>
    /// Paste, copy and cut are fixed to Ctrl+V, Ctrl+C and Ctrl+X and are never read from the
    /// settings. The handler is attached before the first load so that later saves trigger reloads.
    /// </summary>
    internal LibMgrViewState()
    {
      PasteKey = new JVShortcut(Keys.V | Keys.Control);
      CopyKey = new JVShortcut(Keys.C | Keys.Control);
      CutKey = new JVShortcut(Keys.X | Keys.Control);

      SearchForComboBoxItemsCounter = 10;
      Company = String.Empty;
      Author = String.Empty;
      SearchForComboBoxItems = new List<string>();

      Settings.Default.SettingsSaving += DefaultSettingsSaving;

      GetConfigProperties();
    }

    public void Dispose()
    {
      // The flag is set before Save so that the SettingsSaving handler, raised inside Save, skips
      // reloading.
      if (!_disposed)
      {
        _disposed = true;
        Save();
        _actState = null;
      }
    }

    public event Action<LibMgrViewState> ActualStateChanged;

    /// <summary>
    /// Tests for valid shortcut.
    /// </summary>
    /// <param name="shortcut">The shortcut.</param>
    private bool TestForValidShortcut(JVShortcut shortcut)
    {
      // Only InvalidEnumArgumentException is treated as an invalid shortcut; any other exception
      // reaches the caller.
      try
      {
        TestItem.ShortcutKeys = shortcut.GetKeys();
        return true;
      }
      catch (InvalidEnumArgumentException ex)
      {
        Console.WriteLine(ex.ToString());
        return false;
      }
    }

    /// <summary>
    /// Each configurable shortcut falls back to a default-constructed JVShortcut when it is missing
    /// or rejected by the probe. The last client state is replaced by a new one when absent and
    /// always gets a sorting order before ActualStateChanged is raised under its lock.
    /// </summary>
    public void GetConfigProperties()
    {
      Author = Settings.Default.Author;
      Company = Settings.Default.Company;
      OpenControlConfigAutomatically = Settings.Default.OpenControlConfigAutomatically;

      ReadSearchForComboBoxItems();

      ControlConfigurationKey = Settings.Default.ControlConfigurationKey;
      if (ControlConfigurationKey == null || !TestForValidShortcut(ControlConfigurationKey))
        ControlConfigurationKey = new JVShortcut();

      DeleteKey = Settings.Default.DeleteKey;
      if (DeleteKey == null || !TestForValidShortcut(DeleteKey))
        DeleteKey = new JVShortcut();

      ViewSelectionKey = Settings.Default.ViewSelectionKey;
      if (ViewSelectionKey == null || !TestForValidShortcut(ViewSelectionKey))
        ViewSelectionKey = new JVShortcut();

      CreateNewDirectoryKey = Settings.Default.CreateNewDirectoryKey;
      if (CreateNewDirectoryKey == null || !TestForValidShortcut(CreateNewDirectoryKey))
        CreateNewDirectoryKey = new JVShortcut();

      CreateNewLibraryKey = Settings.Default.CreateNewLibraryKey;
      if (CreateNewLibraryKey == null || !TestForValidShortcut(CreateNewLibraryKey))
        CreateNewLibraryKey = new JVShortcut();

      CreateNewStdLibraryKey = Settings.Default.CreateNewStdLibraryKey;
      if (CreateNewStdLibraryKey == null || !TestForValidShortcut(CreateNewStdLibraryKey))
        CreateNewStdLibraryKey = new JVShortcut();

      ExportLibraryKey = Settings.Default.ExportLibraryKey;
      if (ExportLibraryKey == null || !TestForValidShortcut(ExportLibraryKey))
        ExportLibraryKey = new JVShortcut();

      ImportLibraryKey = Settings.Default.ImportLibraryKey;
      if (ImportLibraryKey == null || !TestForValidShortcut(ImportLibraryKey))
        ImportLibraryKey = new JVShortcut();

      ExportToNewLibKey = Settings.Default.ExportToNewLibKey;
      if (ExportToNewLibKey == null || !TestForValidShortcut(ExportToNewLibKey))
        ExportToNewLibKey = new JVShortcut();

      _actState = Settings.Default.LastClientState;
      if (_actState == null)
        _actState = new JvClientState();

      lock (_actState)
      {
        if (_actState.SortingOrder == null)
          _actState.SortingOrder = new JVSortingOrder();

        // During the constructor no handler can be attached yet, so only later reloads reach
        // subscribers.
        if (ActualStateChanged != null)
          ActualStateChanged(this);
      }
    }

    /// <summary>
    /// Rebuilds the list as the placeholder followed by at most SearchForComboBoxItemsCounter
    /// stored keywords. For example, with a counter of 10 and 12 stored entries, the list gets 11
    /// items: the placeholder plus the first 10.
    /// </summary>
    private void ReadSearchForComboBoxItems()
    {
      SearchForComboBoxItemsCounter = Settings.Default.SearchForComboBoxItemsCounter;
      if (SearchForComboBoxItems == null)
        SearchForComboBoxItems = new List<string>();
      else
        SearchForComboBoxItems.Clear();

      StringCollection col = Settings.Default.SearchForComboBoxItems;
      if (col == null)
      {
        // A missing stored collection is replaced by an empty one, so the later write has a
        // collection to fill.
        Settings.Default.SearchForComboBoxItems = new StringCollection();
        SearchForComboBoxItems.Add(EmptyKeywordsText);
        return;
      }

      if (col.Count < 1)
      {
        SearchForComboBoxItems.Add(EmptyKeywordsText);
        return;
      }

      // Removes the first stored placeholder from the settings collection itself, so the
      // placeholder is not listed twice.
      int i = col.IndexOf(EmptyKeywordsText);
      if (i >= 0)
        col.RemoveAt(i);

      SearchForComboBoxItems.Add(EmptyKeywordsText);

      for (int j = 0; j < SearchForComboBoxItemsCounter; j++)
      {
        if (j >= col.Count)
          break;

        SearchForComboBoxItems.Add(col[j]);
      }
    }

    /// <summary>
    /// After this runs, the in-memory list lacks the placeholder until the next read, which the
    /// settings save normally triggers.
    /// </summary>
    private void WriteSearchForComboBoxItems()
    {
      var i = SearchForComboBoxItems.IndexOf(EmptyKeywordsText);
      if (i >= 0)
        SearchForComboBoxItems.RemoveAt(i);

      if (Settings.Default.SearchForComboBoxItems == null)
        Settings.Default.SearchForComboBoxItems = new StringCollection();

      StringCollection col = Settings.Default.SearchForComboBoxItems;
      // The stored collection is cleared and refilled in place, so entries no longer in the list
      // are dropped.
      col.Clear();
      for (int j = 0; j < SearchForComboBoxItems.Count; j++)
        col.Add(SearchForComboBoxItems[j]);

      Settings.Default.SearchForComboBoxItems = col;
    }

    public bool AddSearchForKeyword(string keyword)
    {
      // Returns false only for null or whitespace input. A keyword already in the list returns
      // true and keeps its position.
      if (string.IsNullOrWhiteSpace(keyword))
        return false;

      int i = SearchForComboBoxItems.IndexOf(keyword);
      if (i >= 0)
        return true;

      // Trims the list to SearchForComboBoxItemsCounter entries so that the insert below leaves at
      // most counter + 1. For example, with a counter of 10 and 11 entries, index 10 is removed
      // and the new keyword brings the count back to 11.
      for (int j = SearchForComboBoxItems.Count - 1; j >= SearchForComboBoxItemsCounter; j--)
        SearchForComboBoxItems.RemoveAt(j);

      // Index 1 places the newest keyword directly after the placeholder.
      SearchForComboBoxItems.Insert(1, keyword);

      return true;
    }

    void DefaultSettingsSaving(object sender, CancelEventArgs e)
    {
      // Any save of the application settings reloads this state unless it is disposed or was never
      // loaded.
      if (!_disposed && _actState != null)
      {
        lock (_actState)
        {
          GetConfigProperties();
        }
      }
    }

    public event Action<LibMgrViewState> JVSLicenceChanged;

    /// <summary>
    /// Checks if the demo license allows the creation
    /// of a component with the passed data.
    /// <remarks>Also the demo components are counted.</remarks>
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="componentDataStr"></param>
    public bool AllowDemoVersionCreation(Component parent, String componentDataStr)
    {
      // In the full version everything is allowed. In demo mode the parent must be in the default
      // library (compared by name), and the combined object count must stay below the limit.
      if (!DemoVersion)
        return true;

      // Allow demo version has only the default library.

      if (!LibraryManager.Instance.DefaultLibrary.Name.Equals(parent.Library.Name))
      {
        GuiThread.Instance.WaitForExecuteRequest<string>(ShowDemoMessageBox(),
          new object[] { "It is not allowed to save objects in another library then " + LibraryManager.Instance.DefaultLibrary.Name });

        return false;
      }

      //parse the Data string to count the jetview software objects
      int maxOb = this.MaxNumberOfObjectInDemoMode;
      int objCount = 
        JvsDataXmlParser.CountJvsObjects(componentDataStr, maxOb, true);

      // Creation is refused when the new data alone reaches the limit or when the parent's count
      // plus the new count reaches it. For example, with a limit of 50, a parent holding 45 and
      // data holding 5 gives 50, which is refused.
      if (maxOb <= objCount ||
          maxOb <= parent.CountJvsObjects(maxOb) + objCount)
      {
        GuiThread.Instance.WaitForExecuteRequest<string>(ShowDemoMessageBox(), new object[] { "Maximum savable JetViewSoft objects reached!" });
        return false;
      }

      return true;
    }

    private static Action<string> ShowDemoMessageBox()
    {
      // Prefixes each message with the demo-mode notice and shows it as an information box with an
      // OK button.
      return (msg) => MessageBox.Show("This software runs in demo mode." + Environment.NewLine + msg,
        "Information!", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
    }

    public bool AllowDemoVersionCopy(Composite newParent, IList<Component> componentsToCopy)
    {
      // Unlike creation, copying is refused only when the total exceeds the limit. For example,
      // with a limit of 50, a parent holding 40 and copied components holding 10 gives 50, which
      // is allowed.
      if (!DemoVersion)
        return true;

      if (!LibraryManager.Instance.DefaultLibrary.Name.Equals(newParent.Library.Name))
      {
        GuiThread.Instance.WaitForExecuteRequest<string>(ShowDemoMessageBox(),
          new object[] { "It is not allowed to save objects in another library then " + LibraryManager.Instance.DefaultLibrary.Name });
        return false;
      }

      int maxObj = MaxNumberOfObjectInDemoMode;
      int sum = 0;

      // get the sum of all jetview software objects
      for (int i = 0; i < componentsToCopy.Count; i++)
      {
        if (componentsToCopy[i] != null)
        {
          // check if the current element is in the array of the other elements
          bool isDescendant = false;
          // Only earlier entries are compared, so a component is skipped when one of its ancestors
          // appears before it in the list, because the ancestor's count already includes it.
          for (int j = 0; j < i; j++)
          {
            if (componentsToCopy[i].IsDescendantOfComponent(componentsToCopy[j] as Composite))
            {
              isDescendant = true;
              break;
            }
          }

          // only count if it isn't a descendant
          if (!isDescendant)
          {
            sum += componentsToCopy[i].CountJvsObjects(maxObj);
            // if larger than allowed object number return
            if (maxObj < sum)
            {
              GuiThread.Instance.WaitForExecuteRequest<string>(ShowDemoMessageBox(), new object[] { "Maximum savable JetViewSoft objects reached!" });
              return false;
            }
          }
        }
      }
      // count the jetview Software objects in the newParent
      sum += newParent.CountJvsObjects(maxObj);
      // if larger than allowed object number return
      if (maxObj < sum)
      {
        GuiThread.Instance.WaitForExecuteRequest<string>(ShowDemoMessageBox(), new object[] { "Maximum savable JetViewSoft objects reached!" });
        return false;
      }

      return true;
    }

    public void Save()
    {
      // The search list is written before the settings are saved. The save raises SettingsSaving,
      // which reloads the list with the placeholder unless this object is disposed.
      WriteSearchForComboBoxItems();
      Settings.Default.LastClientState = _actState;
      Settings.Default.Save();
    }
  }
}
