using System;

namespace Solnolia.Common.Components.ComponentModel
{
    /// <summary>
    /// Attribute that defines the display order of a property.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyOrderAttribute : Attribute
    {
        private int m_nOrder;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="nOrder"></param>
        public PropertyOrderAttribute(int nOrder)
        {
            m_nOrder = nOrder;
        }

        /// <summary>
        /// Gets the order of this property
        /// </summary>
        public int Order
        {
            get
            {
                return m_nOrder;
            }
        }
    }

    /// <summary>
    /// Pair of a property name and its order, sortable by order and then by name.
    /// </summary>
    public class PropertyOrderPair : IComparable
    {
        private string m_strName;
        private int m_nOrder;

        /// <summary>
        /// Gets the name.
        /// </summary>
        public string Name
        {
            get
            {
                return m_strName;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="strName"></param>
        /// <param name="nOrder"></param>
        public PropertyOrderPair(string strName, int nOrder)
        {
            m_nOrder = nOrder;
            m_strName = strName;
        }

        #region IComparable Members

        public int CompareTo(object obj)
        {
            int iOrder = ((PropertyOrderPair)obj).m_nOrder;
            if (iOrder.Equals(m_nOrder))
            {
                string strNameSec = ((PropertyOrderPair)obj).m_strName;
                return string.Compare(m_strName, strNameSec);
            }
            return iOrder > m_nOrder ? -1 : 1;
        }

        #endregion
    }
}
