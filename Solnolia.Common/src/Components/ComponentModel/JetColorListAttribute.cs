/*
 * Property attribute that names a color list and says where its colors come from: one of the ISO
 * tables, a caller-supplied list, or all colors. GetColorList resolves that choice on each call.
 */
using System;
using System.Collections.Generic;

using Solnolia.Common.DataTypes.JetViewSystem;

namespace Solnolia.Common.Components.ComponentModel
{
  [AttributeUsageAttribute(AttributeTargets.Property)]
  public class JetColorListAttribute : System.Attribute
  {
    public enum eColorType
    {
      eAllColors,
      eISOColors256,
      eISOColors16,
      eISOColorsMono,
      eCustomColors
    }

    private string _sName;
    private eColorType _colorType;
    private List<JetColor> _CustomColors;

    /// <summary>
    /// With this constructor, choosing eCustomColors leaves the custom list null.
    /// </summary>
    public JetColorListAttribute(string sName, eColorType colorType)
    {
      _sName = sName;
      _CustomColors = null;
      _colorType = colorType;
    }

    /// <summary>
    /// Stores the given list object itself, so later changes to that list show up in GetColorList.
    /// </summary>
    public JetColorListAttribute(string sName, List<JetColor> customColors)
    {
      _sName = sName;
      _CustomColors = customColors;
      _colorType = eColorType.eCustomColors;
    }

    public string Name
    {
      get { return _sName; }
    }


    public eColorType ColorType
    {
      get { return _colorType; }
    }

    public List<JetColor> GetColorList()
    {
      // The ISO kinds map one-to-one onto ISOColorTable.ColorType, and the table is fetched again
      // on every call.
      if (_colorType == eColorType.eISOColors256 || _colorType == eColorType.eISOColors16 || _colorType == eColorType.eISOColorsMono)
      {
        ISOColorTable.ColorType isoColorType;
        switch (_colorType)
        {
          case eColorType.eISOColors256:
            isoColorType = ISOColorTable.ColorType.ISOColors256;
            break;
          case eColorType.eISOColors16:
            isoColorType = ISOColorTable.ColorType.ISOColors16;
            break;
          case eColorType.eISOColorsMono:
            isoColorType = ISOColorTable.ColorType.ISOColorsMono;
            break;
          default:
            return null;
        }
        return ISOColorTable.GetISOColorTable(isoColorType);
      }
      else if (_colorType == eColorType.eCustomColors)
      {
        return _CustomColors;
      }

      // eAllColors reaches this line and yields null.
      return null;
    }
  }
}
