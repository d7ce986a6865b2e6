using System;
using System.Text.RegularExpressions;

namespace Solnolia.Common.Components.Comparer
{
  public static class NumericStringComparer
  {
    #region Public Methods

    public static int Compare(string firstString, 
      string secondString, 
      StringComparison stringComparison)
    {
      if (null == firstString) 
        return -1;
      if (null == secondString) 
        return 1;
      if (ReferenceEquals(firstString, secondString))
        return 0;

      int firstIndex = 0;
      int secondIndex = 0;

      while (true)
      {
        var firstMatch = GetNextNumberRegex.Match(firstString, firstIndex);

        if (!firstMatch.Success)
        {
          return string.Compare(firstString, firstIndex, 
            secondString,
            secondIndex, 
            firstString.Length > secondString.Length 
              ? firstString.Length 
              : secondString.Length, 
            stringComparison);
        }

        var firstNumberIndex = firstMatch.Index;
        var secondMatch = GetNextNumberRegex.Match(secondString, 
          secondIndex);

        if (!secondMatch.Success)
        {
          return string.Compare(firstString, firstIndex,
            secondString,
            secondIndex,
            firstString.Length > secondString.Length
              ? firstString.Length
              : secondString.Length,
            stringComparison);
        }

        var secondNumberIndex = secondMatch.Index;

        var firstTextLength = firstNumberIndex - firstIndex;
        var secondTextLength = secondNumberIndex - secondIndex;

        int result = string.Compare(
          firstString,
          firstIndex,
          secondString,
          secondIndex,
          firstTextLength > secondTextLength
            ? firstTextLength
            : secondTextLength,
          stringComparison);
        
        if (0 != result)
          return result;

        result = Convert.ToInt64(firstMatch.Value)
          .CompareTo(Convert.ToInt64(secondMatch.Value));

        if (0 != result)
          return result;

        firstIndex = firstNumberIndex + firstMatch.Length;
        secondIndex = secondNumberIndex + secondMatch.Length;
      }
    }


    #endregion

    #region Constant and Read-Only Fields

    private static readonly Regex GetNextNumberRegex = new Regex(
      @"\d+",
      RegexOptions.Singleline | 
      RegexOptions.CultureInvariant);
    #endregion
  }
}
