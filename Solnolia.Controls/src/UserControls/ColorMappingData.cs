/*
 * Holds one colour-mapping entry: a colour from a colour table and the colour it maps to. Both are
 * set by the constructor and can be replaced later through their properties.
 */
using Solnolia.Common.DataTypes.JetViewSystem;

namespace Solnolia.Controls.UserControls
{
  public class ColorMappingData
  {
    private JetColor _colorColorTable;
    private JetColor _colorMapped;

    public JetColor ColorColorTable
    {
      get { return _colorColorTable; }
      set { _colorColorTable = value; }
    }

    public JetColor ColorMapped
    {
      get { return _colorMapped; }
      set { _colorMapped = value; }
    }

    public ColorMappingData(JetColor colorColorTable, JetColor colorMapped)
    {
      _colorColorTable = colorColorTable;
      _colorMapped = colorMapped;
    }
  }
}
