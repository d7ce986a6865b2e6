/*
 * Attribute pairing a display option with a comparison value, both fixed at construction. It has
 * no AttributeUsage, so it can be placed on any target, once per member.
 */
using System;

namespace Solnolia.Common.Components.ComponentModel
{
  public class JetExpandablePropertyTableDisplayAttribute : System.Attribute
  {
    public enum DisplayOptionType
    {
      IsEqual,
      IsNotEqual,
      ShowFalseSmallGrayNull,
    }

    public JetExpandablePropertyTableDisplayAttribute(DisplayOptionType option, object value)
    {
      DisplayOption = option;
      Value = value;
    }

    public DisplayOptionType DisplayOption
    {
      get;
      private set;
    }

    public object Value
    {
      get;
      private set;
    }
  }
}
