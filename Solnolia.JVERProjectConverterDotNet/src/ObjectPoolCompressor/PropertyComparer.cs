using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Solnolia.JVERProjectConverterDotNet.ObjectPoolCompressor
{
    /// <summary>
    /// Property comparer.
    /// </summary>
    class PropertyComparer : IEqualityComparer<XElement>
    {
        /// <summary>
        /// Determines whether the specified objects are equal.
        /// </summary>
        /// <param name="x">The first object of type <see cref="T:System.Xml.Linq.XElement"/> to compare.</param>
        /// <param name="y">The second object of type <see cref="T:System.Xml.Linq.XElement"/> to compare.</param>
        /// <returns>
        /// true if the specified objects are equal; otherwise, false.
        /// </returns>
        public bool Equals(XElement x, XElement y)
        {
            return string.Compare(x.Attribute("Name").Value, y.Attribute("Name").Value, StringComparison.OrdinalIgnoreCase) == 0
                && string.Compare(x.Element("Value").Value, y.Element("Value").Value, StringComparison.OrdinalIgnoreCase) == 0;
        }

        /// <summary>
        /// Returns a hash code for the specified object.
        /// </summary>
        /// <param name="obj">The <see cref="T:System.Xml.Linq.XElement"/> for which a hash code is to be returned.</param>
        /// <returns>A hash code for the specified object.</returns>
        public int GetHashCode(XElement obj)
        {
            return obj.Attribute("Name").Value.GetHashCode();
        }
    }
}
