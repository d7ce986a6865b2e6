using System;
using System.ComponentModel;
using System.Collections;

namespace Solnolia.Common.Components.ComponentModel
{
#region PropertyJetTypeListAttribute
    [AttributeUsage(AttributeTargets.Property)]
	public class PropertyJetTypeListAttribute:Attribute
	{
		private string m_strName;
        private string m_strDisplayProperty;

		public PropertyJetTypeListAttribute(string strName, string strDisplayProperty)
		{
			m_strName = strName; m_strDisplayProperty = strDisplayProperty;
		}

		public string Name{get{return m_strName;}}
        public string DisplayProperty { get { return m_strDisplayProperty; } }
	};
#endregion


#region PropertySorter
    public class PropertySorter : ExpandableObjectConverter
    {
        /// <summary>
        /// Called by the property grid to determine whether this
        /// object supports sub-properties.
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override Boolean GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// This method is called when the property grid wants to query this
        /// object about what its properties are.  This is the method
        /// that is responsible for getting those properties, which will
        /// ultimately be shown to the user.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="value"></param>
        /// <param name="attributes"></param>
        /// <returns></returns>
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(value, attributes);
            ArrayList orderedProperties = new ArrayList();

            foreach (PropertyDescriptor pd in pdc)
            {
                Attribute attribute = pd.Attributes[typeof(PropertyOrderAttribute)];
                if (attribute != null)
                {
                    //  If the attribute is found, then create an pair object to hold it
                    PropertyOrderAttribute poa = (PropertyOrderAttribute)attribute;
                    orderedProperties.Add(new PropertyOrderPair(pd.Name, poa.Order));
                }
                else
                {
                    //  If no order attribute is specifed then given it an order of 0
                    orderedProperties.Add(new PropertyOrderPair(pd.Name, 0));
                }
            }

            //  Perform the actual order using the value PropertyOrderPair classes
            //  implementation of IComparable to sort
            orderedProperties.Sort();

            //  Build a string list of the ordered names
            ArrayList propertyNames = new ArrayList();
            foreach (PropertyOrderPair pop in orderedProperties)
            {
                propertyNames.Add(pop.Name);
            }

            //  Pass in the ordered list for the PropertyDescriptorCollection to sort by
            return pdc.Sort((string[])propertyNames.ToArray(typeof(string)));
        }

    }
#endregion


#region JetTypeListConverter
    public class JetTypeListConverter : PropertySorter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true; //true means show a combobox
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true; //true will limit to list. false will show the list, but allow free-form entry
        }


        //this method is called when the property is clicked, the dropdown with standard values is built here
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            PropertyDescriptor pdc = context.PropertyDescriptor;
            PropertyJetTypeListAttribute v = (PropertyJetTypeListAttribute)pdc.Attributes[typeof(PropertyJetTypeListAttribute)];
            if (v != null && context.Instance is IJetTypeListConverterConformable)
            {
                StandardValuesCollection items = ((IJetTypeListConverterConformable)context.Instance).GetValuesCollection(v.Name);
                System.Collections.Generic.List<String> standardValues = new System.Collections.Generic.List<String>();

                if (v.DisplayProperty.Equals("ToString"))
                {
                    foreach (var i in items)
                    {
                        standardValues.Add(i.ToString());
                    }
                }
                else
                {
                    foreach (var i in items)
                    {
                        System.Reflection.PropertyInfo info = i.GetType().GetProperty(v.DisplayProperty);
                        if (info != null)
                            standardValues.Add(Convert.ToString(info.GetValue(i, null)));
                    }
                }
                return new StandardValuesCollection(standardValues);
            }

            
            return base.GetStandardValues(context);
        }

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return false; //set to false to make the sub-properties disappear
        }


    }

#endregion


#region PropertyJetStringListAttribute
    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyJetStringListAttribute : Attribute
    {
        private string m_strName;

        public PropertyJetStringListAttribute(string strName)
        {
            m_strName = strName;
        }

        public string Name { get { return m_strName; } }
    };
#endregion

#region JetStringListConverter
    public class JetStringListConverter : PropertySorter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true; //true means show a combobox
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true; //true will limit to list. false will show the list, but allow free-form entry
        }


        //this method is called when the property is clicked, the dropdown with standard values is built here
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            if (context.Instance is IJetTypeListConverterConformable)
            {
                PropertyDescriptor pdc = context.PropertyDescriptor;
                PropertyJetStringListAttribute v = (PropertyJetStringListAttribute)pdc.Attributes[typeof(PropertyJetStringListAttribute)];
                if (v != null)
                {
                    return ((IJetTypeListConverterConformable)context.Instance).GetValuesCollection(v.Name);
                }
            }
            return base.GetStandardValues(context);
            
        }

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return false; //set to false to make the sub-properties disappear
        }
    }
#endregion

}
