using System;

namespace Solnolia.Common.Components.Reflection
{
    /// <summary>
    /// Allows more flexible Display text for an enum
    /// Text displayed may not match name
    /// </summary>
    public class DisplayValueAttribute : Attribute
    {
        public DisplayValueAttribute( string displayValue )
        {
            DisplayValue = displayValue;
        }

        public string DisplayValue { get; set; }
    }
}
