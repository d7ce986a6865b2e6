/*
 * Owns the users and levels of one project, keeps them in an XML file beside the project file, and
 * guards changes with administrator checks and message boxes. The constructor only derives the
 * file path, creating the file from a template if it is missing. LoadData must then be called to
 * fill the dictionaries, and SaveData rewrites the general, user and level sections. Most edits
 * first require a logged-in administrator. An administrator counter is kept in step on load, add,
 * remove and level change, so that the last administrator cannot be removed.
 */
using Solnolia.JetUserManagementEncryption;
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;
using Solnolia.Common.Components.Xml;
using System.Linq;
using System.Security.Cryptography;

namespace Solnolia.JetUserManagementDotNet
{
    /// <summary>
    /// This class can be used to manage administration of users.
    /// It keeps users and there access-levels, loads and saves user info to XML-file (.jsr)
    /// Has several dialogs for ensuring the integrity of the user-handling.
    /// 
    /// </summary>
    public class JetUserManagement
    {
        // Attributes
        private string m_strUserDataPath;       // Path to JetSecureRepository (JSR) with secure data
        /// <summary>
        /// Holds the loaded file in memory; SaveData rebuilds its sections and writes it back
        /// rather than building a new document.
        /// </summary>
        private XmlDocument m_XmlDocument;      // XML Document with user-settings for joining (xpath-statements)
        private JetUserDictionary m_JetUserDictionary;
        private JetLevelDictionary m_JetLevelDictionary;
        private bool m_bSimplifiedLogin;  // Use simplified version of login-menu.
        /// <summary>
        /// Null when nobody is logged in; every administrator check starts from this user.
        /// </summary>
        private JetUser m_LoggedInUser;
        /// <summary>
        /// Number of users counted as administrators. It is set while loading and adjusted on add,
        /// remove and level change. RemoveUser and IsUserLevelChangeable use it to keep at least
        /// one administrator.
        /// </summary>
        private uint m_nAdmins;
        #region Properties
        public IJetUserList JetUserList 
        { 
            get 
            { 
                return m_JetUserDictionary; 
            } 
            // The setter casts to the concrete dictionary type, so any other IJetUserList
            // implementation throws InvalidCastException.
            internal set
            {
                m_JetUserDictionary = (JetUserDictionary)value;
            }
        }
        
        public IJetLevelList JetLevelList
        {
            get 
            {
                return m_JetLevelDictionary; 
            } 
            internal set
            {
                
                m_JetLevelDictionary = (JetLevelDictionary)value;
            }
        }

        public bool SimplifiedLogin
        {
            get
            {
                return m_bSimplifiedLogin;
            }
            set
            {
                m_bSimplifiedLogin = value;
            }
        }

        public JetUser LoggedInUser
        {
            get
            {
                return m_LoggedInUser;
            }
            internal set
            {
                m_LoggedInUser = value;
            }
        }

        internal JetLevelDictionary JetLevelDictionary
        {
            get
            {
                return m_JetLevelDictionary;
            }
            set
            {
                m_JetLevelDictionary = value;
            }
        }

        internal JetUserDictionary JetUserDictionary
        {
            get
            {
                return m_JetUserDictionary;
            }
            set
            {
                m_JetUserDictionary = value;
            }
        }
        #endregion
        #region Operations
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="strProjectPath">String with path to project-file; the JSR-file has the same name (eg "c:\My Documents\MyProject.jsr")</param>
        public JetUserManagement(string strProjectPath)
        {
            // Both dictionaries start empty; nothing is read from disk until LoadData.
            JetUserDictionary = new JetUserDictionary();
            JetLevelDictionary = new JetLevelDictionary();
            SimplifiedLogin = false;
            m_nAdmins = 0;

            m_XmlDocument = new XmlDocument();

            // Changing extension to Resource File
            m_strUserDataPath = Path.ChangeExtension(strProjectPath, Common.DataTypes.Resources.ResFile.EXT_JSR);

            // A missing file is created from the built-in template so LoadData can open it later.
            if (!File.Exists(m_strUserDataPath))
            {
                CreateJSRFile();
            }
        }

        /// <summary>
        /// Create empty JSR-file if none exists
        /// </summary>
        public void CreateJSRFile()
        {
            // Replaces the in-memory document with the template and saves it to the JSR path.
            if (m_XmlDocument != null)
            {
                // Load user-template
                m_XmlDocument.LoadXml(Properties.Resources.JETUSRMRXMLTEMPLATE);
                XmlUtils.SaveFormatted(m_XmlDocument, m_strUserDataPath);
            }
        }

        /// <summary>
        /// Save and Load Data...
        /// </summary>
        public void LoadData()
        {
            if (m_XmlDocument != null)
            {
                // Levels are loaded before users because counting administrators while adding
                // users looks up each user's level in the level dictionary.
                m_XmlDocument.Load(m_strUserDataPath);
                LoadGeneral();
                LoadLevels();       // Must be "before"-LoadUsers
                LoadUsers();        // Must be "after"-LoadLevels
            }
        }

        private void LoadGeneral()
        {
            // General settings
            XmlNode jetUserMgr = m_XmlDocument.SelectSingleNode(Properties.Resources.JETUSERMGR);
            if (jetUserMgr != null)
            {
                SimplifiedLogin = XmlUtils.ReadIntegerAttributeAsBool(jetUserMgr, Properties.Resources.SIMPLIFIEDLOGIN, false);
            }
        }
        private void LoadUsers()
        {
            // Selects every user element under a users element anywhere in the document.
            string strXPathString = string.Format("descendant::{0}/{1}", Properties.Resources.USERS, Properties.Resources.USER);
            XmlNodeList jetUserNodeList = m_XmlDocument.SelectNodes(strXPathString);
            if (jetUserNodeList != null)
            {
                foreach (XmlNode jetUserNode in jetUserNodeList)
                {
                    // The name is stored encrypted with a fixed resource key, while the level is
                    // encrypted with the plain user name as key, so the name must be decrypted
                    // first.
                    string strTmpUsername = jetUserNode.Attributes.GetNamedItem(Properties.Resources.USERNAME).Value;
                    JetUserManagementEncryption.Encryption.StringCrypt(strTmpUsername, Properties.Resources.JETUSERMGMT, ref strTmpUsername, Encryption.CryptDirectionType.Decrypt);
                    string strTmpLevel = jetUserNode.Attributes.GetNamedItem(Properties.Resources.LEVEL).Value;
                    Encryption.StringCrypt(strTmpLevel, strTmpUsername, ref strTmpLevel, Encryption.CryptDirectionType.Decrypt);
                    uint nLevel;
                    // A level that does not parse after decryption makes the user a guest.
                    if (!uint.TryParse(strTmpLevel, out nLevel))
                    {
                        nLevel = JetLevel.m_nGuestLevel;
                    }
                    // The password stays in its stored, encrypted form; JetUser.Login encrypts the
                    // typed password with the user name and compares the results.
                    string strTmpPassword = jetUserNode.Attributes.GetNamedItem(Properties.Resources.PASSWORD).Value;

                    // Duplicate names are skipped, and only users actually added are counted as
                    // administrators.
                    if (m_JetUserDictionary.AddJetUser(strTmpUsername, strTmpPassword, nLevel))
                    {
                        if (IsAdministrator(strTmpUsername))
                        {
                            m_nAdmins++;
                        }
                    }
                }
            }
        }
        private void LoadLevels()
        {
            string strXPathString = string.Format("descendant::{0}/{1}", Properties.Resources.LEVELS, Properties.Resources.LEVEL);
            XmlNodeList jetLevelNodeList = m_XmlDocument.SelectNodes(strXPathString);
            if (jetLevelNodeList != null)
            {
                foreach (XmlNode jetLevelNode in jetLevelNodeList)
                {
                    string strNumber = jetLevelNode.Attributes.GetNamedItem(Properties.Resources.LEVELNO).Value;

                    uint nLevel;
                    // The parse result is ignored, so an unparsable number leaves nLevel at 0 and
                    // a level 0 is added. A repeated number is rejected by AddLevel, so the first
                    // entry wins.
                    uint.TryParse(strNumber, out nLevel);
                    string strDescription = jetLevelNode.Attributes.GetNamedItem(Properties.Resources.DESCRIPTION).Value;

                    JetLevelDictionary.AddLevel(nLevel, strDescription);
                }
            }
        }

        public void SaveData()
        {
            if (m_XmlDocument != null)
            {
                // Each section is rebuilt in the in-memory document, then the whole document is
                // written to the JSR path.
                SaveGeneral();
                SaveUsers();
                SaveLevels();

                XmlUtils.SaveFormatted(m_XmlDocument, m_strUserDataPath);
            }
        }

        private void SaveGeneral()
        {
            XmlNode jetUserMgrNode = m_XmlDocument.SelectSingleNode(Properties.Resources.JETUSERMGR);
            XmlUtils.WriteBoolAsIntegerAttribute(jetUserMgrNode, Properties.Resources.SIMPLIFIEDLOGIN, SimplifiedLogin);
        }

        private void SaveUsers()
        {
            string strXPathString = string.Format("descendant::{0}", Properties.Resources.USERS);
            XmlNode jetUserNode = m_XmlDocument.SelectSingleNode(strXPathString);
            // RemoveAll clears the users node's children and attributes before every current user
            // is written again, so removed users disappear from the file.
            jetUserNode.RemoveAll();
            foreach (KeyValuePair<string, JetUser> jetUserKeyValuePair in JetUserDictionary)
            {
                JetUser jetUser = jetUserKeyValuePair.Value;
                XmlNode newJetUserNode = m_XmlDocument.CreateElement(Properties.Resources.USER);
                XmlAttribute newJetUserAttrib;

                newJetUserAttrib = m_XmlDocument.CreateAttribute(Properties.Resources.USERNAME);
                string strTmpUsername = jetUser.Username;
                // Mirrors LoadUsers: the name is encrypted with the fixed resource key, and the
                // level with the plain user name as key.
                JetUserManagementEncryption.Encryption.StringCrypt(strTmpUsername, Properties.Resources.JETUSERMGMT, ref strTmpUsername, Encryption.CryptDirectionType.Encrypt);
                newJetUserAttrib.Value = strTmpUsername;
                newJetUserNode.Attributes.Append(newJetUserAttrib);

                newJetUserAttrib = m_XmlDocument.CreateAttribute(Properties.Resources.LEVEL);
                string strTmpLevel = jetUser.Level.ToString();
                Encryption.StringCrypt(strTmpLevel, jetUser.Username, ref strTmpLevel, Encryption.CryptDirectionType.Encrypt);
                newJetUserAttrib.Value = strTmpLevel;
                newJetUserNode.Attributes.Append(newJetUserAttrib);

                newJetUserAttrib = m_XmlDocument.CreateAttribute(Properties.Resources.PASSWORD);
                // The password is written as held, already encrypted with the user name as key.
                newJetUserAttrib.Value = jetUser.Password;
                newJetUserNode.Attributes.Append(newJetUserAttrib);

                jetUserNode.AppendChild(newJetUserNode);
            }
        }

        private void SaveLevels()
        {
            string strXPathString = string.Format("descendant::{0}", Properties.Resources.LEVELS);
            XmlNode jetLevelNode = m_XmlDocument.SelectSingleNode(strXPathString);
            // Levels are written in dictionary enumeration order, not the sorted order of the
            // binding list. Only the number and description are stored.
            jetLevelNode.RemoveAll();
            foreach (KeyValuePair<uint, JetLevel> jetLevelKeyValuePair in JetLevelDictionary)
            {
                JetLevel jetLevel = jetLevelKeyValuePair.Value;

                XmlNode newJetLevelNode = m_XmlDocument.CreateElement(Properties.Resources.LEVEL);
                XmlAttribute newJetLevelAttrib;

                newJetLevelAttrib = m_XmlDocument.CreateAttribute(Properties.Resources.LEVELNO);
                newJetLevelAttrib.Value = jetLevel.Level.ToString();
                newJetLevelNode.Attributes.Append(newJetLevelAttrib);

                newJetLevelAttrib = m_XmlDocument.CreateAttribute(Properties.Resources.DESCRIPTION);
                newJetLevelAttrib.Value = jetLevel.Description;
                newJetLevelNode.Attributes.Append(newJetLevelAttrib);

                jetLevelNode.AppendChild(newJetLevelNode);
            }
        }

        /// <summary>
        /// Do the login-procedure 
        /// </summary>
        public bool Login()
        {
            // Returns true only when the login dialog closes with OK; the dialog is given this
            // manager.
            using (LoginForm loginUsers = new LoginForm(this))
            {
                if (loginUsers.ShowDialog().Equals(DialogResult.OK))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Logout user
        /// </summary>
        public void Logout()
        {
            // Clearing the user makes every administrator check fail until the next login.
            LoggedInUser = null;
        }

        /// <summary>
        /// Change password
        /// </summary>
        public bool ChangePassword(string strUserName)
        {
            using (ChangePasswordForm changePwdForm = new ChangePasswordForm(strUserName, this))
            {
                return (changePwdForm.ShowDialog().Equals(DialogResult.OK)) ? true : false;
            }
        }

        /// <summary>
        /// Add levels to User-Dialog
        /// </summary>
        /// <returns>True if levels has changed</returns>
        public bool EditLevels()
        {
            using (EditLevelForm levelDlg = new EditLevelForm(this))
            {
                levelDlg.ShowDialog();
                // Reports whether the dialog changed levels, whatever button closed it.
                return levelDlg.IsDirty;
            }
        }

        public bool IsAdministrator(string strUserName)
        {
            // Both lookups use the Dictionary indexer, so the user must exist and the user's level
            // must be loaded, or KeyNotFoundException is thrown.
            JetUser jetUser = JetUserDictionary[strUserName];
            if (jetUser != null)
            {
                JetLevel jetLevel = JetLevelDictionary[jetUser.Level];
                if (jetLevel != null)
                {
                    // Being an administrator needs both level number 1 and the administrator
                    // description from resources. Renaming level 1 therefore takes administrator
                    // status from its users.
                    if (jetLevel.Level.Equals(JetLevel.m_nAdminLevel) &&
                        jetLevel.Description.Equals(Properties.Resources.ADMINISTRATOR))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Method for removing a user
        /// </summary>
        /// <param name="strUserName">Name of user to remove</param>
        /// <returns>True if user removed else false</returns>
        public bool RemoveUser(string strUserName)
        {
            // The administrator check shows its own message when it fails. The later checks keep
            // the logged-in user, the last administrator and the guest account from being deleted.
            if (!IsLoggedInUserAdministrator())
            {
                return false;
            }

            if (LoggedInUser.Username.Equals(strUserName))
            {
                MessageBox.Show(Properties.Resources.CANTREMOVELOGGEDINUSER,
                        Properties.Resources.ERROR,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                return false;
            }

            bool bUserRemovingIsAdmin = IsAdministrator(strUserName);

            // With m_nAdmins at 1, removing the only administrator is refused; with 2 or more it
            // is allowed.
            if (bUserRemovingIsAdmin &&
                m_nAdmins < 2)
            {
                MessageBox.Show(Properties.Resources.DELETING_ALL_ADMINS,
                    Properties.Resources.ERROR,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return false;
            }

            // The guest is recognised by its user name, not by level 255.
            if (strUserName.Equals(Properties.Resources.GUEST))
            {
                MessageBox.Show(Properties.Resources.DELETING_GUEST,
                    Properties.Resources.ERROR,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return false;
            }


            string strPrompt = string.Format(Properties.Resources.PROMPT_DEL_USER, strUserName);

            if (MessageBox.Show(strPrompt, Properties.Resources.QUESTION,
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question).Equals(DialogResult.Yes))
            {
                // The counter is lowered only after the user has really been removed.
                if (JetUserDictionary.RemoveJetUser(strUserName))
                {
                    if (bUserRemovingIsAdmin)
                    {
                        m_nAdmins--;
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Method for changing Username
        /// </summary>
        /// <param name="strNewUserName">New Username</param>
        /// <param name="jetUser">JetUser to change</param>
        /// <returns>True if succesful else false</returns>
        public bool ChangeUserName(string strNewUserName, JetUser jetUser)
        {
            if (!IsLoggedInUserAdministrator())
            {
                return false;
            }

            // The guest account's name is fixed. Other name conflicts are handled by the
            // dictionary, which also re-encrypts the password.
            if (jetUser.Username.Equals(Properties.Resources.GUEST))
            {
                MessageBox.Show(Properties.Resources.RENAMING_GUEST,
                    Properties.Resources.ERROR,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return false;
            }


            return JetUserDictionary.ChangeUserName(strNewUserName, jetUser);
        }

        /// <summary>
        /// Opens the add-user dialog with no administrator check here. On OK the dialog's user is
        /// returned and counted if it is an administrator; otherwise jetUser stays null.
        /// </summary>
        public bool AddUser(out JetUser jetUser)
        {
            using (AddUserForm addUserForm = new AddUserForm(this))
            {
                jetUser = null;

                if (addUserForm.ShowDialog().Equals(DialogResult.OK))
                {
                    jetUser = addUserForm.User;
                    if (IsAdministrator(jetUser.Username))
                    {
                        m_nAdmins++;
                    }
                    return true;
                }
            }
            return false;
        }


        public bool ChangeUserLevel( string strUserName, uint nLevel)
        {
            if (!IsLoggedInUserAdministrator())
            {
                return false;
            }

            if (JetUserDictionary.JetUserExists(strUserName))
            {
                JetUser jetUser = JetUserDictionary[strUserName];
                // Administrator state is judged by level number 1 alone, before and after the
                // change, and the counter moves accordingly: going from 1 to 5 lowers it, and from
                // 5 to 1 raises it.
                bool bOldUserIsAdmin = jetUser.Level.Equals(JetLevel.m_nAdminLevel);
                // Setting the same level again returns false, as does an unknown user name.
                if (!JetUserDictionary[strUserName].Level.Equals(nLevel))
                {
                    JetUserDictionary[strUserName].Level = nLevel;
                    bool bNewUserIsAdmin = jetUser.Level.Equals(JetLevel.m_nAdminLevel);
                    if (bOldUserIsAdmin && !bNewUserIsAdmin)
                    {
                        m_nAdmins--;
                    }
                    else if (!bOldUserIsAdmin)
                    {
                        if (bNewUserIsAdmin)
                        {
                            m_nAdmins++;
                        }
                    }
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Changing a level-number. This involves setting up all users with the changed levels.
        /// </summary>
        public bool ChangeLevel(uint nOldLevel, uint nNewLevel)
        {
            if (!IsLoggedInUserAdministrator())
            {
                return false;
            }
            // The level is renumbered first. Each user on the old number is then moved with
            // ChangeUserLevel, which repeats the administrator check and updates the counter. If
            // level 10 is renumbered to 12, all users on 10 end on 12.
            if (JetLevelDictionary.ChangeLevel(nOldLevel, nNewLevel))
            {
                foreach (JetUser jetUser in JetUserDictionary.UserList)
                {
                    if (jetUser.Level.Equals(nOldLevel))
                    {
                        ChangeUserLevel(jetUser.Username, nNewLevel);
                    }
                }
                return true;
            }
            return false;
        }

        public bool GetLevel(uint nLevel, out JetLevel jetLevel)
        {
            return JetLevelDictionary.GetLevel(nLevel, out jetLevel);
        }

        public bool JetUserExists(string strUserName)
        {
            return m_JetUserDictionary.JetUserExists(strUserName);
        }

        public bool RemoveJetLevel(uint nLevel)
        {
            if (nLevel.Equals(JetLevel.m_nAdminLevel))
            {
                MessageBox.Show(Properties.Resources.REMOVE_ADMIN_LEVEL,
                    Properties.Resources.ERROR,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return false;
            }

            if (nLevel.Equals(JetLevel.m_nGuestLevel))
            {
                MessageBox.Show(Properties.Resources.REMOVE_GUEST_LEVEL,
                    Properties.Resources.ERROR,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return false;
            }

            uint nNoOfUsers = 0;

            // If users hold the level, a warning shows their count, so 3 users get the multi-user
            // text formatted with 3. On OK they are moved to the largest lower level before the
            // level is removed.
            if (JetUserDictionary.IsJetLevelUsed(nLevel, out nNoOfUsers))
            {
                string strPrompt;
                if (nNoOfUsers > 1)
                {
                    strPrompt = string.Format(Properties.Resources.PROMPT_DEL_USED_LEVEL_MULTI, nNoOfUsers);
                }
                else
                {
                    strPrompt = Properties.Resources.PROMPT_DEL_USED_LEVEL_SINGLE;
                }
                DialogResult dlgResult = MessageBox.Show(strPrompt, Properties.Resources.ERROR,
                    MessageBoxButtons.OKCancel,
                    MessageBoxIcon.Error);

                if (dlgResult.Equals(DialogResult.Cancel))
                {
                    return false;
                }

                // With levels 1, 10, 20 and 255, users on 20 move to 10. Users on 10 would move to
                // 1, which ChangeUserLevel counts as a new administrator.
                uint nNextHighestLevel = JetLevelDictionary.GetNextHighestLevel(nLevel);
                foreach(JetUser jetUser in JetUserList.UserList)
                {
                    if (jetUser.HasUserLevel(nLevel))
                    {
                        ChangeUserLevel(jetUser.Username, nNextHighestLevel);
                    }
                }
            }


           // Runs even when no user held the level; the dictionary refuses levels 1 and 255 again.
           return JetLevelDictionary.RemoveJetLevel(nLevel);

        }

        #endregion

        /// <summary>
        /// Returns true only for a logged-in administrator acting on another account that is not
        /// the only administrator. The administrator check can show a message box.
        /// </summary>
        public bool IsUserLevelChangeable(string strUserName)
        {
            if (LoggedInUser == null)
            {
                return false;
            }
            if (!IsLoggedInUserAdministrator())
            {
                return false;
            }

            if (LoggedInUser.Username.Equals(strUserName))
            {
                return false;
            }

            if ((IsAdministrator(strUserName)) &&
                m_nAdmins == 1)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns false silently when nobody is logged in, but shows an access-denied message when
        /// the user lacks administrator rights.
        /// </summary>
        private bool IsLoggedInUserAdministrator()
        {
            if (LoggedInUser == null)
            {
                return false;
            }

            if (!IsAdministrator(LoggedInUser.Username))
            {
                MessageBox.Show(Properties.Resources.ADMINISTRATORPRIVILIGESNEEDED,
                    Properties.Resources.ACCESS_DENIED,
                    MessageBoxButtons.OK, 
                    MessageBoxIcon.Error);
                return false;
            }
            return true;
        }
    }
}
