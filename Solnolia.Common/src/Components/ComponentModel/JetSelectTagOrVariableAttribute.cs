/*
 * Attribute holding an input parameter name and an indirect flag. Both are required by the
 * constructor and read-only afterwards, unlike JetDynIOOverviewAttribute, where the flag is
 * optional.
 */
using System;
using System.Runtime.InteropServices;

namespace Solnolia.Common.Components.ComponentModel
{
  [ComVisible(false)]
  public class JetSelectTagOrVariableAttribute : System.Attribute
  {
    private string _inParam;
    private bool _isIndirect;

    public JetSelectTagOrVariableAttribute(string inParam, bool isIndirect)
    {
      _inParam = inParam;
      _isIndirect = isIndirect;
    }

    public string InParam
    {
      get { return _inParam; }
    }

    public bool IsIndirect
    {
      get { return _isIndirect; }
    }
  }
}
