/*
 * Shows the project's object templates in the data grid of the page's control. LoadData first
 * gives the data the dialog's change notifier, then loads it from the project path and binds its
 * list to the grid. SaveData writes the data back. The data object is created with the page and
 * reused across loads.
 */
using System;
using System.Runtime.InteropServices;
using Solnolia.Common.DataTypes.Properties;
using Solnolia.Controls.PropertyPageTree;

namespace Solnolia.JVDotNetApplications.Dialogs.Properties.ObjectTemplates
{
  /// <summary>
  /// The object templates page of the properties dialog: the visible templates of the project's .jot file.
  /// </summary>
  [ComVisible(false)]
  internal class PropertiesObjectTemplates : PropertyPageBase
  {
    /// <summary>
    /// Loaded from the project path only in LoadData, so SaveData depends on LoadData having run
    /// first.
    /// </summary>
    private readonly ObjectTemplatesData m_ObjectTemplatesData = new ObjectTemplatesData();
    private readonly UCPropertyPageObjectTemplates m_PropertyPageObjectTemplates = new UCPropertyPageObjectTemplates();

    public PropertiesObjectTemplates(PropertiesDotNetParameter sPropertiesDotNetParameter)
      : base(sPropertiesDotNetParameter)
    {
      PropertyPageControl = m_PropertyPageObjectTemplates;
    }

    public override void LoadData()
    {
      // Given the notifier before loading so the page's changes reach the dialog.
      m_ObjectTemplatesData.PropertyChangedNotifier = PropertyChangedNotifier;
      m_ObjectTemplatesData.LoadData(ProjectPath);
      // Binding the list generates the grid's columns from its items' properties.
      m_PropertyPageObjectTemplates.m_DataGridViewObjectTemplates.DataSource = m_ObjectTemplatesData.IObjectTemplateDataSourceList;
    }

    public override void SaveData()
    {
      m_ObjectTemplatesData.SaveData();
    }

    public override void ValidateData()
    {
      throw new Exception("The method or operation is not implemented.");
    }

    public override string PropertyPageName
    {
      get { return "Object Templates"; }
    }
  }
}
