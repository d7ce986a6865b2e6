/*
 * Models an access level as a number plus a description. Numbers 1 and 255 are the reserved
 * administrator and guest levels. ComboDescription gives the text shown for a level in lists.
 */
using System;

namespace Solnolia.JetUserManagementDotNet
{
    /// <summary>
    /// A level consists of a number and a descriptive name.
    /// The level-entry is a reference to which actions / to which
    /// items a user has a access. 
    /// </summary>
    public class JetLevel
    {
        /// <summary>
        /// Level 1 is the administrator level and 255 the guest level. 65535 is the exclusive upper
        /// bound when a free level number is searched for.
        /// </summary>
        public static readonly uint m_nAdminLevel = 1;
        public static uint m_nGuestLevel = 255;
        public static uint m_nLastLevel = 65535;

        private uint m_nLevel;
        private string m_strDescription;

        /// <summary>
        /// Without a description the name is built from the number, so level 7 gets "Level7".
        /// </summary>
        internal JetLevel(uint nLevel)
        {
            Level = nLevel;
            Description = "Level" + nLevel.ToString();
        }

        internal JetLevel(uint nLevel, string strDescription)
        {
            Level = nLevel;
            Description = strDescription;
        }

        public bool IsAdministrator()
        {
            // Compares the number only; the description is not checked here.
            return Level.Equals(m_nAdminLevel);
        }

        public bool IsGuest()
        {
            return Level.Equals(m_nGuestLevel);
        }

        #region Properties

        public uint Level
        {
            get
            {
                return m_nLevel;
            }
            set 
            {
                m_nLevel = value;
            }
        }

        public string Description
        {
            get
            {
                return m_strDescription;
            }
            set
            {
                m_strDescription = value;
            }
        }

        /// <summary>
        /// Formats as number, dash, description, so level 3 named Operators gives "3 - Operators".
        /// A null or empty description is replaced by a resource text.
        /// </summary>
        public string ComboDescription
        {
            get
            {
                if (string.IsNullOrEmpty(m_strDescription))
                {
                    return m_nLevel.ToString() + " - " + Properties.Resources.EMPTY_DESCRIPTION;
                }
                return m_nLevel.ToString() + " - " + m_strDescription;
            }
        }

        public override string ToString()
        {
            return ComboDescription;
        }

        #endregion
    }
}
