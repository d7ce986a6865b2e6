/*
 * Keeps users in a dictionary keyed by user name and also in a plain list used for iteration, and
 * adding and removing update both. Keys use the default string comparer, so names differing only
 * in case are distinct users. Renaming re-keys the dictionary while the list keeps the same
 * object.
 */
using System;
using System.Collections.Generic;

namespace Solnolia.JetUserManagementDotNet
{
    internal class JetUserDictionary : Dictionary<string, JetUser>, IJetUserList
    {
        private List<JetUser> m_JetUserList;

        public JetUserDictionary()
            : base()
        {
            m_JetUserList = new List<JetUser>();
        }

        public List<JetUser> UserList { get { return m_JetUserList; } }

        /// <summary>
        /// Returns false for a name already present. The password is stored exactly as given.
        /// </summary>
        public bool AddJetUser(string strUserName, string strPassword, uint nLevel)
        {
            if (!JetUserExists(strUserName))
            {
                JetUser newJetUser = new JetUser(strUserName, strPassword, nLevel);
                if (newJetUser != null)
                {
                    Add(strUserName, newJetUser);
                    m_JetUserList.Add(newJetUser);
                    return true;
                }
            }
            return false;
        }

        public bool RemoveJetUser(string strUserName)
        {
            JetUser jetUser;
            if (TryGetValue(strUserName, out jetUser))
            {
                UserList.Remove(jetUser);
                Remove(strUserName);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Fails for a null user, an unchanged name or a name already in use. The old key is
        /// removed before the Username setter runs, and that setter re-encrypts the stored password
        /// with the new name as key.
        /// </summary>
        public bool ChangeUserName(string strNewUserName, JetUser jetUser)
        {
            if (jetUser != null)
            {
                if (jetUser.Username.Equals(strNewUserName) || JetUserExists(strNewUserName))
                {
                    return false;
                }
                Remove(jetUser.Username);
                jetUser.Username = strNewUserName;
                Add(jetUser.Username, jetUser);
                return true;
            }
            return false;
        }

        public bool JetUserExists(string strUserName)
        {
            if (ContainsKey(strUserName))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Counts users whose level equals nLevel and returns true when the count is above zero, so
        /// two users on level 5 give true with nNoOfUsers 2.
        /// </summary>
        public bool IsJetLevelUsed(uint nLevel, out uint nNoOfUsers)
        {
            nNoOfUsers = 0;

            foreach(JetUser jetUser in UserList)
            {
                if (jetUser.HasUserLevel(nLevel))
                {
                    nNoOfUsers++;
                }
            }

            if (nNoOfUsers > 0)
            {
                return true;
            }
            return false;
        }

        public void ReplaceJetLevels(uint nOldLevel, uint nNewLevel)
        {
            foreach(JetUser jetUser in UserList)
            {
                if (jetUser.HasUserLevel(nOldLevel))
                {
                    jetUser.Level = nNewLevel;
                }
            }
        }
    }
}
