/*
 * Property attribute that carries one ColorMappingType value, set in the constructor and read-only
 * afterwards through MappingType.
 */
using System;

namespace Solnolia.Common.Components.ComponentModel
{
  [AttributeUsageAttribute(AttributeTargets.Property)]
  public class JetColorMappingAttribute : System.Attribute
  {
    #region Enums

    public enum ColorMappingType
    {
      colorMappingType256To16 = 0,
      /// <summary>
      /// Takes the value 1 implicitly, following colorMappingType256To16 = 0.
      /// </summary>
      colorMappingType256To2

    }
    #endregion Enums

    #region Properties
    public ColorMappingType MappingType
    {
      get { return _colorMappingType; }
    }
    #endregion Properties

    #region Private Fields
    private ColorMappingType _colorMappingType;

    #endregion Private Fields

    #region Constructors

    /// <summary>
    /// There is no parameterless constructor, so every use must name a mapping type.
    /// </summary>
    public JetColorMappingAttribute(ColorMappingType colorMappingType)
    {
      _colorMappingType = colorMappingType;
    }

    #endregion Constructors
  }
}
