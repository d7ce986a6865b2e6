/*
 * Attribute carrying the fixed text that JetValueStaticStringConverter shows in place of the
 * property's value.
 */
using System;

namespace Solnolia.Common.Components.ComponentModel
{
  public class JetValueStaticStringAttribute : System.Attribute
  {
    public JetValueStaticStringAttribute(string valueStaticString)
    {
      ValueStaticString = valueStaticString;
    }

    public string ValueStaticString
    {
      get;
      private set;
    }
  }
}
