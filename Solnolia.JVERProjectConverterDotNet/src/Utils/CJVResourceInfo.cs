namespace Solnolia.JVERProjectConverterDotNet.Utils
{
    using System;

    /// <summary>
    /// Instances of this class are used to save resource natures, which will be included into a resourcetable, irregular during conversion process.
    /// Resourcenatures, which complies with the settings of the project will be resolved to theire old resource ids, for example DEFAULT_STRING.
    /// </summary>
    internal class CJVResourceInfo
    {
        #region ATTRIBUTE

        /// <summary>
        /// Information about the key property.
        /// </summary>
        private string m_strKeyProperty;

        /// <summary>
        /// Information about the resource id.
        /// </summary>
        private string m_strResourceID;

        /// <summary>
        /// Information about the target property.
        /// </summary>
        private string m_strTargetProperty;

        /// <summary>
        /// Information about the key property id.
        /// </summary>
        private int m_nKeyPropertyID;

        /// <summary>
        /// Delimiter to seperate different informations in string.
        /// </summary>
        private static string[] splitString = new string[] { "\r\n" };

        #endregion ATTRIBUTE

        #region METHODE

        /// <summary>
        /// Initializes a new instance of the <see cref="CJVResourceInfo" /> class.
        /// </summary>
        public CJVResourceInfo()
        {
            m_nKeyPropertyID = 0;
            m_strKeyProperty = String.Empty;
            m_strResourceID = String.Empty;
            m_strTargetProperty = String.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the CJVResourceInfo class.
        /// </summary>
        /// <param name="strResourceInfo">Compressed string value saves the info.</param>
        public CJVResourceInfo(string strResourceInfo)
        {
            if (strResourceInfo != null)
            {
                string[] spltsStringValues = strResourceInfo.Split(splitString, StringSplitOptions.None);
                if (spltsStringValues.Length.Equals(4))
                {
                    m_strKeyProperty = spltsStringValues[0];
                    m_nKeyPropertyID = Convert.ToInt32(spltsStringValues[1]);
                    m_strResourceID = spltsStringValues[2];
                    m_strTargetProperty = spltsStringValues[3];
                }
            }
        }

        /// <summary>
        /// Gets or sets the key property.
        /// </summary>
        /// <value>the key property.</value>
        public string KeyProperty
        {
            get
            {
                return m_strKeyProperty;
            }

            set
            {
                m_strKeyProperty = value;
            }
        }

        /// <summary>
        /// Gets or sets the resource id.
        /// </summary>
        /// <value>the resource id.</value>
        public string ResourceID
        {
            get
            {
                return m_strResourceID;
            }

            set
            {
                m_strResourceID = value;
            }
        }

        /// <summary>
        /// Gets or sets the target property.
        /// </summary>
        /// <value>the target property.</value>
        public string TargetProperty
        {
            get
            {
                return m_strTargetProperty;
            }

            set
            {
                m_strTargetProperty = value;
            }
        }
        /// <summary>
        /// Gets or sets the key property id.
        /// </summary>
        /// <value>the key property id.</value>
        public int KeyPropertyID
        {
            get
            {
                return m_nKeyPropertyID;
            }

            set
            {
                m_nKeyPropertyID = value;
            }
        }

        #endregion METHODE
    }
}
