using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Solnolia.Common.Components.CompilerUtils
{
  //### EXTRACTED FROM Jet32DLL 'JetStringUtilities' ###############################################################################
  /// <summary>
  /// Provides static methods to verify or build STX conform token strings from unformatted strings.
  /// </summary>
  [ClassInterface(ClassInterfaceType.None)]
  [Guid("421B2CAC-8A74-4820-8B22-607508ABBB50")]
  [ComVisible(true)]
  public class StxConformTokenString : IStxConformTokenString
  {
    static readonly Dictionary<string, string> ReplaceCharByString =
      new Dictionary<string, string>()
      { {"ä", "ae"}, { "ö", "oe"}, { "ü", "ue"}, { "Ä", "Ae"}, { "Ö", "Oe"}, {"Ü", "Ue"}, {"ß", "ss"}};

    /// <summary>
    /// Returns true if the parameter is STX conform.
    /// </summary>
    public static bool IsStxConform(string test)
    {
      string stxString;
      Build(test, out stxString);
      return test == stxString;
    }

    /// <summary>
    /// Returns a STX conform obect name as composition of the uniformatted string.
    /// The first character of a string is allowed the be a letter only.
    /// </summary>
    /// <param name="unformatted">object name to be transformed</param>
    /// <param name="stxConform">return structured valid object name</param>
    public static void Build(String unformatted, out String stxConform)
    {
      stxConform = unformatted.Trim(new [] { ' ' });
      if (stxConform.Length < 1)
      {
        return;
      }

      var chars = stxConform[0];
      bool isLetter = chars == '_'; // underscore is always valid
      isLetter |= (chars >= 'A' && chars <= 'Z'); // capital letters A ... Z
      isLetter |= (chars >= 'a' && chars <= 'z'); // small letters a ... z

      var characters = stxConform.ToCharArray();
      if (!isLetter)
      {
        if (chars >= '0' && chars <= '9')  // digits '0' ... '9
        {
          stxConform = '_' + stxConform; // leading '_' to start with letter
          characters = stxConform.ToCharArray();
        }
        else
        {
          characters[0] = '_'; // not a valid leading character, substitute by '_'
          stxConform = new string(characters);
        }
      }

      foreach (var replace in ReplaceCharByString)
      {
        if (stxConform.IndexOf(replace.Key, StringComparison.Ordinal) != -1)
        {
          stxConform = stxConform.Replace(replace.Key, replace.Value);
          characters = stxConform.ToCharArray();
        }
      }

      for (int loop = 1; loop < characters.Length; loop++)
      {
        var letter = characters[loop];
        if (letter != '_' && ! (letter >= 'A' && letter <= 'Z') && !(letter >= 'a' && letter <= 'z') && !(letter >= '0' && letter <= '9'))
        {
          characters[loop] = '_';
        }
      }

      stxConform = new string(characters);
    }

    /// <summary>
    /// Returns a STX conform obect name as composition of the uniformatted string.
    /// The first character of a string is allowed the be a letter only.
    /// </summary>
    public string Build(String unformatted)
    {
      string stxConform;
      Build(unformatted, out stxConform);
      return stxConform;
    }
  }

  //### END OF EXTRACTED FROM Jet32DLL 'JetStringUtilities' ###############################################################################
}
