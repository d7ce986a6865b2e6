/*
 * Property page showing the compiler settings in a property grid, backed by a CompilerData object
 * built for the page's platform and project path. Loading attaches the page's change notifier
 * before reading data, so edits and load-time assignments are reported; saving delegates to
 * CompilerData.
 */
using System;
using System.Windows.Forms;
using Solnolia.Common.DataTypes.Properties;
using Solnolia.Controls.PropertyPageTree;
using Solnolia.JVDotNetApplications.ProjectMgr;

namespace Solnolia.JVDotNetApplications.Dialogs.Properties.Compiler
{
  [System.Runtime.InteropServices.ComVisible(false)]
  class PropertiesPageCompiler : PropertyPageBase
  {
    private CompilerData _compilerData;
    private UCPropertyPageCompiler _propertyPageCompiler;

    public PropertiesPageCompiler(PropertiesDotNetParameter sPropertiesDotNetParameter)
      : base(sPropertiesDotNetParameter)
    {
      _propertyPageCompiler = new UCPropertyPageCompiler();
      PropertyPageControl = (UserControl)_propertyPageCompiler;
      _compilerData = new CompilerData(Platform, ProjectPath);
    }

    public override void LoadData()
    {
      _compilerData.PropertyChangedNotifier = PropertyChangedNotifier;
      _compilerData.LoadData();
      // Assigned after loading so the grid shows the values read from the file.
      _propertyPageCompiler._propertyGridCompiler.SelectedObject = _compilerData;
    }

    public override void SaveData()
    {
      _compilerData.SaveData();
    }

    public override void ValidateData()
    {
      throw new Exception("The method or operation is not implemented.");
    }

    public override String PropertyPageName
    {
      get
      {
        return "Compiler";
      }
    }
  }
}
