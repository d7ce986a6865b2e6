/*
 * Marks a member with one eObjectProperties value, which is set at construction and can be read
 * afterwards but never changed.
 */
using System;

namespace Solnolia.JVDotNetPropertyGrid.PropertyGrid.Attributes
{
    public class JetObjectPropertyAttribute : Attribute
    {
        private eObjectProperties _objectProperty;

        public eObjectProperties eObjectProperties
        {
            get { return _objectProperty; }
        }

        public JetObjectPropertyAttribute(eObjectProperties objectProperty)
        { 
            _objectProperty = objectProperty;
        }
    }
}
