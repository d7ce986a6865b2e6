/*
 * Attribute pairing an input parameter name, fixed at construction, with IsIndirect, which stays
 * false unless it is set as a named argument.
 */
using System;
using System.Runtime.InteropServices;

namespace Solnolia.Common.Components.ComponentModel
{
  [ComVisible(false)]
  public class JetDynIOOverviewAttribute : Attribute
  {
    public JetDynIOOverviewAttribute(string inParam)
    {
      InParam = inParam;
    }

    public string InParam
    {
      get;
      private set;
    }

    public bool IsIndirect
    {
      get;
      set;
    }
  }
}
