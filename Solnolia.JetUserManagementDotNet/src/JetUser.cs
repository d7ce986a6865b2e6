using Solnolia.JetUserManagementEncryption;
using System;
using System.ComponentModel;

namespace Solnolia.JetUserManagementDotNet
{
    /// <summary>
    /// A class containing all the relevant data for a JetUser.
    /// </summary>
    public class JetUser
    {
        private string m_strUsername;
        private string m_strPassword;
        private uint m_nLevel;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="strUsername">Username</param>
        /// <param name="strPassword">Password</param>
        /// <param name="nLevel">Level</param>
        internal JetUser(string strUsername, string strPassword, uint nLevel)
        {
            m_strUsername = strUsername;
            m_strPassword = strPassword;
            m_nLevel = nLevel;
        }

        /// <summary>
        /// Goes back to String form
        /// </summary>
        public override string ToString()
        {
            return Username;
        }

        /// <summary>
        /// Logins. This means entering password.
        /// All passwords are encrypted with Encryption class and saved i JSR-files. Never in clear-text.
        /// </summary>
        public bool Login(string strPassword)
        {
            string strTmpPassword = strPassword;
            JetUserManagementEncryption.Encryption.StringCrypt(strTmpPassword, Username, ref strTmpPassword, Encryption.CryptDirectionType.Encrypt);
            if (strTmpPassword.Equals(Password))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Method for determining if user has a certain level.
        /// </summary>
        /// <param name="nLevel">Level to match</param>
        /// <returns>true if user has level, else false.</returns>
        public bool HasUserLevel(uint nLevel)
        {
            return Level.Equals(nLevel);
        }

        #region Properties

        public string Username
        {
            get
            {
                return m_strUsername;
            }
            internal set
            {
                if (m_strUsername == value)
                {
                    return;
                }
                string strDecryptedPassword = string.Empty;

                JetUserManagementEncryption.Encryption.StringCrypt(m_strPassword, Username, ref strDecryptedPassword, Encryption.CryptDirectionType.Decrypt);
                JetUserManagementEncryption.Encryption.StringCrypt(strDecryptedPassword, value, ref m_strPassword, Encryption.CryptDirectionType.Encrypt);

                m_strUsername = value;
            }
        }
        
        [PasswordPropertyText(true)]
        public string Password
        {
            get
            {
                return m_strPassword;
            }
            internal set
            {
                m_strPassword = value;
            }
        }

        public uint Level
        {
            get
            {
                return m_nLevel;
            }
            internal set
            {
                m_nLevel = value;
            }
        }

        #endregion
    }
}
