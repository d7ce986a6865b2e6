/*
 * Turns display text back into a field value of a default instance of the type. It tries
 * display-name matching first and uses description matching only when that returns null.
 */
namespace Solnolia.Common.Components.Reflection
{
    public static class AllDisplayValueAttributesExtensions
    {
        public static object FromDisplayValue(this System.Type type, string value)
        {
            var obj = DisplayNameAttributeExtensions.CreateDefaultFieldValueFromDisplayName(type, value);
            return obj ?? DescriptionAttributeExtensions.CreateDefaultFieldValueFromDescription(type, value);
        }
    }
}
