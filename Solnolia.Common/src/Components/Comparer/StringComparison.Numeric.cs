/*
 * Natural-order comparison that walks both strings one text-then-digits segment at a time. Text is
 * compared with the given StringComparison and digit runs by numeric value, so "ab9" sorts before
 * "ab10". Null sorts before any string.
 */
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
        return null == secondString ? 0 : -1;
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
          // Once either side has no further digit run, the rest of both strings is compared as
          // text. The length passed is the longer full length, which is enough to cover any
          // remaining suffix.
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

        // Compares the text before each number over the longer of the two prefix lengths, so
        // differing prefixes decide the result before the numbers are looked at.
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

        result = CompareNumbers(firstMatch.Value, secondMatch.Value);

        if (0 != result)
          return result;

        firstIndex = firstNumberIndex + firstMatch.Length;
        secondIndex = secondNumberIndex + secondMatch.Length;
      }
    }

    /// <summary>
    /// Compares digit strings without parsing them, so runs of any length work. Leading zeros are
    /// dropped, a longer run is larger, and runs of equal length compare by character. "007" and
    /// "7" are equal, so "a007" and "a7" compare as 0.
    /// </summary>
    private static int CompareNumbers(string firstNumber, string secondNumber)
    {
      var first = firstNumber.TrimStart('0');
      var second = secondNumber.TrimStart('0');
      if (first.Length != second.Length)
        return first.Length.CompareTo(second.Length);
      return Math.Sign(string.CompareOrdinal(first, second));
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
