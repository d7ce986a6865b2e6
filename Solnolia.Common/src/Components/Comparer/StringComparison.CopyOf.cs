/*
 * Orders names so that an original and its copies "Copy_of_X" and "Copy (n)_of_X" sort next to
 * each other. Evaluate classifies both strings. They are compared first by base name through
 * NumericStringComparer, then by kind (plain name, first copy, numbered copy), then by copy
 * counter. A negative result puts the first string first, and null and empty strings sort last.
 */
using System;
using System.Text.RegularExpressions;


namespace Solnolia.Common.Components.Comparer
{
  public static class CopyOfStringComparer
  {
    #region Constant and Read-Only Fields

    private static readonly Regex RegexName = new Regex(
      @"\s*(?<Name>.+)\s*",
      RegexOptions.Singleline | 
      RegexOptions.CultureInvariant);

    private static readonly Regex RegexFirstCopyOf = new Regex(
      @"\s*Copy_of_(?<Name>.+)\s*",
      RegexOptions.Singleline | 
      RegexOptions.CultureInvariant);

    private static readonly Regex RegexOtherCopyOf = new Regex(
      @"\s*Copy\s*\(\s*(?<Counter>\d+)\s*\)_of_(?<Name>.+)\s*",
      RegexOptions.Singleline | 
      RegexOptions.CultureInvariant);
    
    #endregion

    #region Constants and Enumerations

    private const int SecondBeforeFirst = 1;
    private const int FirstBeforeSecond = -1;

    private enum CompareState { Name = 0, FirstCopy = 1, OtherCopy = 2, None = 3 }

    #endregion

    #region Public Methods

    public static int Compare(string firstString, string secondString, 
      StringComparison stringComparison)
    {
      if (null == firstString) 
        return null == secondString ? 0 : SecondBeforeFirst;
      if (null == secondString) 
        return FirstBeforeSecond;
      if (string.Equals(firstString, secondString, stringComparison))
        return 0;

      Match firstMatch = null;
      Match secondMatch = null;

      // Evaluate tries the first-copy pattern before the numbered pattern. The patterns are
      // neither anchored nor case-insensitive, so any string containing "Copy_of_" counts as a
      // first copy, whatever text comes before it.
      var firstCompareState = Evaluate(ref firstString, ref firstMatch);
      var secondCompareState = Evaluate(ref secondString, ref secondMatch);

      // Only an empty string yields None, because the plain-name pattern matches any single
      // character, so an empty first string goes after any non-empty second one.
      if (CompareState.None == firstCompareState)
        return SecondBeforeFirst;

      if (CompareState.None == secondCompareState)
        return FirstBeforeSecond;

      if (!firstMatch.Success && !secondMatch.Success)
        return NumericStringComparer.Compare(firstString, 
          secondString, 
          stringComparison);

      int result = NumericStringComparer.Compare(firstMatch.Groups["Name"].Value, 
        secondMatch.Groups["Name"].Value, 
        stringComparison);
      if (0 != result)
        return result;

      // The enum order Name < FirstCopy < OtherCopy puts "Report" before "Copy_of_Report", and
      // that before "Copy (1)_of_Report".
      result = firstCompareState.CompareTo(secondCompareState);
      if (0 != result)  
        return result;

      if (CompareState.OtherCopy != firstCompareState)  
        return NumericStringComparer.Compare(firstString, 
          secondString, 
          stringComparison);

      int firstCounter = GetCopyOfCounter(firstMatch);
      int secondCounter = GetCopyOfCounter(secondMatch);

      // A counter that is missing or too large for int comes back as -1 and sorts after parsed
      // ones. Counters 2 and 10 compare as 2 before 10, and equal counters return 0 even when the
      // spacing around them differs.
      if (firstCounter < 0)
        return SecondBeforeFirst;
      if (secondCounter < 0)
        return FirstBeforeSecond;

      return firstCounter.CompareTo(secondCounter);
    }

    #endregion

    #region Methods

    private static CompareState Evaluate(ref string text, ref Match match)
    {
      match = RegexFirstCopyOf.Match(text);
      if (match.Success)
        return CompareState.FirstCopy;

      match = RegexOtherCopyOf.Match(text);
      if (match.Success)
        return CompareState.OtherCopy;

      match = RegexName.Match(text);
      if (match.Success)
        return CompareState.Name;

      return CompareState.None;
    }

    private static int GetCopyOfCounter(Match match)
    {
      var counter = match.Groups["Counter"];
      if (!counter.Success)
        return -1;

      int result;
      return int.TryParse(counter.Value, out result) ? 
        result : -1;
    }

    #endregion
  }
}
