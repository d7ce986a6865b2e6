using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Solnolia.Common.Components.ComponentModel
{
    /// <summary>
    /// The PropertyFilter holds a list of property names that will be excluded
    /// from the properties of your class.
    /// </summary>
    public abstract class PropertyFilter : ICustomTypeDescriptor
    {
        /// <summary>
        /// Dictionary of property names
        /// </summary>
        private Dictionary<string, string> m_PropertiesToExcludeDictionary;

        /// <summary>
        /// Constructor
        /// </summary>
        protected PropertyFilter()
        {
            m_PropertiesToExcludeDictionary = new Dictionary<string, string>();
        }

        /// <summary>
        /// Adds a property to the property filter
        /// </summary>
        /// <param name="strPropertyName">The name of the property to Add</param>
        /// <returns>Returns true when item has been added</returns>
        protected bool AddPropertyToFilter(string strPropertyName)
        {
            if (m_PropertiesToExcludeDictionary.ContainsKey(strPropertyName)) return false;
            m_PropertiesToExcludeDictionary.Add(strPropertyName, strPropertyName);
            return true;
        }

        /// <summary>
        /// Removes a property from the property filter
        /// </summary>
        /// <param name="strPropertyName">The name of the property to remove</param>
        /// <returns>Returns true if the property has been removed</returns>
        protected bool RemovePropertyFromFilter(string strPropertyName)
        {
            if (m_PropertiesToExcludeDictionary.ContainsKey(strPropertyName))
            {
                m_PropertiesToExcludeDictionary.Remove(strPropertyName);
            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks if this item can be viewed, i.e. it is not filtered
        /// </summary>
        /// <param name="strPropertyName">The name of the property to check</param>
        /// <returns>Returns true if this element is not filtered</returns>
        protected bool IsPropertyUnfiltered(string strPropertyName)
        {
            return !m_PropertiesToExcludeDictionary.ContainsKey(strPropertyName);
        }

        /// <summary>
        /// Gets the class attributes
        /// </summary>
        /// <returns></returns>
        public AttributeCollection GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }

        /// <summary>
        /// Gets the class name
        /// </summary>
        /// <returns></returns>
        public string GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        /// <summary>
        /// Gets the component name
        /// </summary>
        /// <returns></returns>
        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        /// <summary>
        /// Gets the converter which should be used to convert items
        /// </summary>
        /// <returns></returns>
        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        /// <summary>
        /// Gets the default event
        /// </summary>
        /// <returns></returns>
        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        /// <summary>
        /// Gets the default property
        /// </summary>
        /// <returns></returns>
        public PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }

        /// <summary>
        /// Gets the editor for the type
        /// </summary>
        /// <param name="editorBaseType"></param>
        /// <returns></returns>
        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        /// <summary>
        /// Gets the event list, filtered by the an attribute array
        /// </summary>
        /// <param name="attributes">Attribute array</param>
        /// <returns></returns>
        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        /// <summary>
        /// Gets all events
        /// </summary>
        /// <returns></returns>
        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        /// <summary>
        /// Wichtig: passt nicht zu den defaults, es wird nur gefilterde
        /// </summary>
        /// <param name="attributes"></param>
        /// <returns></returns>
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            var properties = TypeDescriptor.GetProperties(this, attributes, true);
            var newProperties = new PropertyDescriptorCollection(null);

            foreach (PropertyDescriptor oProperty in properties)
            {
                if (!m_PropertiesToExcludeDictionary.ContainsKey(oProperty.Name))
                    newProperties.Add(oProperty);
            }
            return newProperties;
        }

        /// <summary>
        /// Gets the properties.
        /// </summary>
        /// <returns></returns>
        public PropertyDescriptorCollection GetProperties()
        {
            return TypeDescriptor.GetProperties(this, true);
        }

        /// <summary>
        /// Gets the property owner
        /// </summary>
        /// <param name="pd">Property descriptor</param>
        /// <returns>Returns the this referenze</returns>
        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            return this;
        }
    }
}
