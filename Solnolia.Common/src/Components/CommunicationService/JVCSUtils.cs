using System;
using System.Linq;
using System.Diagnostics;

using System.Text.RegularExpressions;
using System.Runtime.InteropServices;

namespace Solnolia.Common.Components.CommunicationService
{
  // ### EXTRACTED FROM JvCRCommonLib 'JVCSUtils' ###############################################################################
  /// <summary>
  /// Provides static methods to identify strings for central database identifier strings.
  /// Enables to disambiguate common solnolia view tags from central database identifier strings.
  /// </summary>
  [ComVisible(false)]
  public class JVCSUtils
  {
    public static int GetObjectIDFromTagString(string sTagString)
    {
      try
      {
        if (string.IsNullOrEmpty(sTagString)) return -1;

        char cSep = '-';
        var idAndRest = sTagString.Split(cSep);
        string idEntry = idAndRest[0].Trim();

        if (idEntry.Length < 1) return -1;
        if (idEntry[0] == '@') idEntry = idEntry.TrimStart('@');
        int result = -1;
        if (!Int32.TryParse(idEntry, out result))
          result = -1;

        return result;
      }
      catch (Exception exc)
      {
        Trace.TraceError("GetObjectIDFromTagString(): Cannot retrieve ObjectID from TagString" + sTagString
          + ". Error: " + exc.Message);
      }
      return 0;
    }

    /// <summary>
    /// Retrieve true if the passed string is a CR identification string like
    /// (leading '@' optional)
    /// '2345234-..."
    /// '-...."
    /// </summary>
    /// <param name="sString"></param>
    /// <returns></returns>
    public static bool IsObjectIDString(string sString)
    {
      if (string.IsNullOrEmpty(sString)) return false;

      if (sString[0] == '@') sString = sString.TrimStart('@');


      Regex regex = new Regex(@"\s*(^\d+)\s*-\s*(\w+)$");
      Match match = regex.Match(sString);
      return match.Groups.Count > 1;
    }
  }
  // ### END OF EXTRACTED FROM JvCRCommonLib 'JVCSUtils' ###############################################################################

}
