/*
 * Lists the pages of the project's .jfi file in a grid so their IDs can be edited. LoadData loads
 * the whole XML document and wraps each Page element in a PageIDData bound to the grid. An edited
 * ID is written straight into that element's ID attribute. SaveData then writes the whole document
 * back, formatted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using Solnolia.Common.Components.Xml;
using Solnolia.Common.DataTypes.Properties;
using Solnolia.Common.DataTypes.Resources;
using Solnolia.Controls.PropertyPageTree;

namespace Solnolia.JVDotNetApplications.Dialogs.Properties.PageIDs
{
  /// <summary>
  /// The page IDs page of the properties dialog: the ID of each page listed in the project's .jfi file.
  /// A page whose ID was changed here no longer matches the ID the STX program was built with.
  /// </summary>
  [ComVisible(false)]
  internal class PropertiesPageIDs : PropertyPageBase
  {
    private readonly XmlDocument m_XmlDocument = new XmlDocument();
    private readonly List<IPageIDsSource> m_PageIDs = new List<IPageIDsSource>();
    private readonly DataGridView m_DataGridViewPageIDs = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false };
    /// <summary>
    /// Set by LoadData; SaveData writes to it.
    /// </summary>
    private string m_strFilePath;

    public PropertiesPageIDs(PropertiesDotNetParameter sPropertiesDotNetParameter)
      : base(sPropertiesDotNetParameter)
    {
      var control = new UserControl();
      control.Controls.Add(m_DataGridViewPageIDs);
      PropertyPageControl = control;
    }

    public override void LoadData()
    {
      // Same folder and base name as the project; only the extension is replaced.
      m_strFilePath = Path.ChangeExtension(ProjectPath, ResFile.EXT_JFI);
      // Without the file, the list stays empty and the grid unbound.
      if (!File.Exists(m_strFilePath)) return;
      m_XmlDocument.Load(m_strFilePath);
      // Selects Page elements under Pages directly below the root element, whatever the root is
      // called.
      foreach (XmlElement page in m_XmlDocument.SelectNodes("/*/Pages/Page").OfType<XmlElement>())
      {
        m_PageIDs.Add(new PageIDData(page, PropertyChangedNotifier));
      }
      m_DataGridViewPageIDs.DataSource = m_PageIDs;
      // Editing a PageID cell writes the ID, and the original and raw ID columns are hidden.
      m_DataGridViewPageIDs.Columns["ObjectName"].ReadOnly = true;
      m_DataGridViewPageIDs.Columns["JVSIDOrg"].Visible = false;
      m_DataGridViewPageIDs.Columns["JVSID"].Visible = false;
    }

    public override void SaveData()
    {
      // Nothing is written when no page was loaded.
      if (m_PageIDs.Count > 0) XmlUtils.SaveFormatted(m_XmlDocument, m_strFilePath);
    }

    public override void ValidateData()
    {
      throw new Exception("The method or operation is not implemented.");
    }

    public override string PropertyPageName
    {
      get { return "Page IDs"; }
    }

    /// <summary>
    /// Wraps one Page element; it keeps no copy of the ID, so every read and write goes to the
    /// element's ID attribute.
    /// </summary>
    private class PageIDData : IPageIDsSource
    {
      private readonly XmlElement m_Page;
      private readonly PropertyChangedNotifier m_PropertyChangedNotifier;

      public PageIDData(XmlElement page, PropertyChangedNotifier notifier)
      {
        m_Page = page;
        m_PropertyChangedNotifier = notifier;
        // Records the ID as loaded, so STXReady can compare against it.
        JVSIDOrg = JVSID;
      }

      public string ObjectName
      {
        // The element text without folder or extension, e.g. "Main.abc" gives "Main".
        get { return Path.GetFileNameWithoutExtension(m_Page.InnerText); }
        // Edits from the grid are ignored.
        set { }
      }

      public uint JVSID
      {
        get { return XmlUtils.ReadAttributeAsUInt(m_Page, "ID"); }
        set
        {
          m_Page.SetAttribute("ID", value.ToString());
          // Every ID write notifies the dialog under one key, even when the same value is written
          // again.
          if (m_PropertyChangedNotifier != null) m_PropertyChangedNotifier.OnPropertyChanged("PageIDs.PageID");
        }
      }

      public uint JVSIDOrg { get; set; }

      public uint PageID
      {
        get { return JVSID; }
        set { JVSID = value; }
      }

      public bool STXReady
      {
        // False after an ID change; true again once the ID is set back to its loaded value.
        get { return JVSID == JVSIDOrg; }
      }
    }
  }
}
