/*
 * Parses a "key:value;key:value" string into a dictionary, gives keyed read and write access, and
 * writes the pairs back out in the same format.
 */
using System;
using System.Collections.Generic;

namespace Solnolia.Common.Components.Conversion
{
  public class JVParamString
  {
    string m_strParam;
    Dictionary<string, string> m_dictParams = new Dictionary<string, string>();

    public JVParamString(string strParam)
    {
      m_strParam = strParam;
      string[] strParams = m_strParam.Split(new char[] { ';' });
      string[] strParamString;
      foreach (string str in strParams)
      {
        // Splits only at the first colon, so "b:x:y" gives b = "x:y". Entries with no colon are
        // dropped, and a repeated key keeps its last value. Keys are neither trimmed nor
        // case-folded.
        strParamString = str.Split(new char[] { ':' }, 2);
        if (strParamString.Length >= 2)
        {
          m_dictParams[strParamString[0]] = strParamString[1];
        }
      }
    }

    public string this[string index]
    {
      get
      {
        if (string.IsNullOrEmpty(index))
          return null;

        if (m_dictParams.ContainsKey(index))
        {
          return m_dictParams[index];
        }
        else
          return null;
      }
      set
      {
        if (string.IsNullOrEmpty(index))
          return;
        m_dictParams[index] = value;
      }
    }

    public string toString()
    {
      string sNewString = "";
      string sValue;
      // Pairs are written in dictionary enumeration order, and a null or empty value is written as
      // nothing after the colon, e.g. "b:".
      foreach(string sKey in m_dictParams.Keys)
      {
        sValue = m_dictParams[sKey];
        if (string.IsNullOrEmpty(sValue))
          sValue = "";

        if (sNewString.Length > 0)
          sNewString += ";";
        sNewString += sKey + ":" + sValue;
      }
      return sNewString;
    }

    public Guid GetAsGuid(string sName)
    {
      string val = this[sName];
      // A missing, empty or unparsable value yields Guid.Empty.
      if (string.IsNullOrEmpty(val))  return Guid.Empty;
      Guid result = Guid.Empty;
      if (!Guid.TryParse(val, out result))
        return Guid.Empty;
      return result;
    }
  }
}
