/*
 * User control holding the property grid that PropertiesPageCompiler fills with CompilerData.
 */
using System.Windows.Forms;
using Solnolia.Common.DataTypes.Properties;
using Solnolia.Common.DataTypes.JetViewSystem;

namespace Solnolia.JVDotNetApplications.Dialogs.Properties.Compiler
{
  [System.Runtime.InteropServices.ComVisible(false)]
  partial class UCPropertyPageCompiler : UserControl
  {
    public UCPropertyPageCompiler()
    {
      InitializeComponent();
    }
  }
}
