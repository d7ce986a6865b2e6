namespace Solnolia.Common.Components.Reflection
{
  /// <summary>
  /// Typed access to the description of an enumeration value.
  /// </summary>
  /// <typeparam name="T">enumeration type</typeparam>
  public static class EnumExtensionsGeneric<T> where T : struct
  {
    /// <summary>
    /// Returns the text of the Description or EnumDescription attribute of the value, else its name.
    /// </summary>
    public static string ToDescription(T value)
    {
      return DescriptionAttributeExtensions.ToDescription(value);
    }
  }
}
