/*
 * Holds the levels twice: in a dictionary keyed by level number for lookups, and in a JetLevelList
 * for data binding. Adding, renumbering and removing keep both in step. After an add or a
 * renumbering the list is re-sorted ascending by number, so bound views show levels in order. The
 * administrator and guest levels cannot be removed here.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Solnolia.JetUserManagementDotNet
{
    internal class JetLevelDictionary : Dictionary<uint, JetLevel>, IJetLevelList
    {
        private JetLevelList m_JetLevelList;

        public JetLevelDictionary()
            : base()
        {
            m_JetLevelList = new JetLevelList();
        }

        public JetLevelList LevelList { get { return m_JetLevelList; } }

        /// <summary>
        /// Tries numbers from 1 upward and takes the first free one, with the default
        /// "Level&lt;n&gt;" description, so with levels 1, 2 and 255 present it creates 3. It
        /// returns false with a null level only when every number from 1 to 65534 is taken.
        /// </summary>
        public bool CreateAndAddJetLevel(out JetLevel jetLevel)
        {
            jetLevel = null;
            for (uint i = JetLevel.m_nAdminLevel; i < JetLevel.m_nLastLevel; i++)
            {
                if (AddLevel(i))
                {
                    TryGetValue(i, out jetLevel);
                    return true;
                }
            }
            return false;
        }

        public bool JetLevelExists(uint nLevel)
        {
            if (ContainsKey(nLevel))
            {
                return true;
            }
            return false;
        }

        public bool GetLevel(uint nLevel, out JetLevel jetLevel)
        {
            jetLevel = null;
            if (TryGetValue(nLevel, out jetLevel))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Rejects a number already present; otherwise stores the level in both collections and
        /// re-sorts the list.
        /// </summary>
        public bool AddLevel(uint nLevel, string strDescription)
        {
            if (!JetLevelExists(nLevel))
            {
                JetLevel newJetLevel = new JetLevel(nLevel, strDescription);
                if (newJetLevel != null)
                {
                    Add(newJetLevel.Level, newJetLevel);
                    LevelList.Add(newJetLevel);
                    LevelList.SortByLevel(ListSortDirection.Ascending);
                    return true;
                }
            }
            return false;
        }

        public bool AddLevel(uint nLevel)
        {
            if (!JetLevelExists(nLevel))
            {
                JetLevel newJetLevel = new JetLevel(nLevel);
                if (newJetLevel != null)
                {
                    Add(newJetLevel.Level, newJetLevel);
                    LevelList.Add(newJetLevel);
                    LevelList.SortByLevel(ListSortDirection.Ascending);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Level 1 and the guest level are refused even if present; otherwise the level leaves both
        /// collections. Users still assigned to it are not touched here.
        /// </summary>
        public bool RemoveJetLevel(uint nLevel)
        {
            if (nLevel.Equals(JetLevel.m_nAdminLevel) || nLevel.Equals(JetLevel.m_nGuestLevel))
            {
                return false;
            }
            JetLevel jetLevel;
            if (TryGetValue(nLevel, out jetLevel))
            {
                m_JetLevelList.Remove(jetLevel);
                Remove(nLevel);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the largest existing level number below nLevel, falling back to 1. With levels
        /// 1, 10, 20 and 255, nLevel 20 gives 10 and nLevel 10 gives 1.
        /// </summary>
        public uint GetNextHighestLevel(uint nLevel)
        {
            uint nRet = JetLevel.m_nAdminLevel;
            foreach(JetLevel jetLevel in LevelList)
            {
                if ((jetLevel.Level < nLevel) &&
                    (jetLevel.Level > nRet))
                {
                    nRet = jetLevel.Level;
                }
            }
            return nRet;
        }

        /// <summary>
        /// Fails if the new number is taken or the old one is missing. The entry is removed under
        /// its old key before its number changes, then re-added under the new one. The list holds
        /// the same object, so it only needs re-sorting.
        /// </summary>
        public bool ChangeLevel(uint nOldLevel, uint nNewLevel)
        {
            if (JetLevelExists(nNewLevel))
            {
                return false;
            }
            JetLevel jetLevel;
            if (TryGetValue(nOldLevel, out jetLevel))
            {
                Remove(nOldLevel);
                jetLevel.Level = nNewLevel;
                Add(jetLevel.Level, jetLevel);
                LevelList.SortByLevel(ListSortDirection.Ascending);
                return true;
            }
            return false;
        }
    }
}
