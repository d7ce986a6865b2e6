using System;
using System.Collections.Generic;

namespace Solnolia.Common.Components.Extensions
{
  public static class Equality
  {
    /// <summary>
    /// Retrieves true if value is of default state.
    /// </summary>
    /// <typeparam name="TType">System type of value.</typeparam>
    /// <param name="value">The value to check.</param>
    /// <returns>If value is default.</returns>
    public static bool IsDefault<TType>(this TType value)
    {
      if (value.IsEqual(default(TType))) return true;

      // this is an deficiency of C# because all exceptional behaviours
      // are the sake of clarity. Types of string need an exception because 
      // it doesn't change the default-logic to be senseful.
      return value is string && string.IsNullOrWhiteSpace(value as string);
    }

    /// <summary>
    /// Retrieves true if value is of default state.
    /// </summary>
    /// <typeparam name="TType">System type of value.</typeparam>
    /// <param name="value">The value to check.</param>
    /// <param name="defaultTest">
    /// The predicate to evaluate values if they are of default state.
    /// If this predicate is null then there are no changes to logic 
    /// if value is of type default(TType) then the predicate will be 
    /// evaluated.
    /// </param>
    /// <returns>If value is default.</returns>
    public static bool IsDefault<TType>(this TType value, Predicate<TType> defaultTest)
    {
      if (value.IsEqual(default(TType))) return true;
      if (null == defaultTest)
      {
        // this is an deficiency of C# because all exceptional behaviours
        // are the sake of clarity. Types of string need an exception because 
        // it doesn't change the default-logic to be senseful.
        return value is string && string.IsNullOrWhiteSpace(value as string);
      }
      return defaultTest(value);
    }

    /// <summary>
    /// Retrieves true if the value and the 'otherValue' are equal. Equality
    /// is determined by using the <see cref="EqualityComparer"/> class.
    /// </summary>
    /// <typeparam name="TType">System type of the values to compare.</typeparam>
    /// <param name="value">Value to compare with 'otherValue'.</param>
    /// <param name="otherValue">Value to compare with 'value'.</param>
    /// <returns>True if the values are equal.</returns>
    public static bool IsEqual<TType>(this TType value, TType otherValue)
    {
      return EqualityComparer<TType>.Default.Equals(value, otherValue);
    }
    
    /// <summary>
    /// Retrieves true if the value and the 'otherValue' are equal. Equality
    /// is determined by using the <see cref="EqualityComparer"/> class.
    /// </summary>
    /// <typeparam name="TType">System type of the values to compare.</typeparam>
    /// <param name="value">Value to compare with 'otherValue'.</param>
    /// <param name="otherValue">Value to compare with 'value'.</param>
    /// <returns>True if the values are equal.</returns>
    public static bool IsEqual<TType>(this TType value, TType otherValue, 
      Func<TType, TType, bool> equalityComparer)
    {
      return equalityComparer(value, otherValue);
    }
  }
}
