/*
 * Orders workspace tree items for display. Built with the default constructor, it orders every
 * pair by name. Built with two sort order lists, it orders pairs of file items by item type rank,
 * then file extension, then mask rank, then mask enum value, then name. Any pair where either item
 * is not a file item falls back to name.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.JVWorkspace;

namespace Solnolia.JVWorkspaceView.TreeViewBase
{
    [ComVisible(false)]
    public class JVTreeItemComparer : IComparer<JVItemBase>
    {
        #region Private members

        /// <summary>
        /// Maps an item type to its 1-based position in the first list; a type listed twice keeps
        /// its later position. It is null after the default constructor, which turns off all
        /// file-specific ordering.
        /// </summary>
        private Dictionary<WorkspaceItemType, int> m_dictSortOrder1;
        /// <summary>
        /// Maps a mask type to its 1-based rank, used for files with the same type rank and
        /// extension; it is set together with the first map, so it is never null when that map is
        /// set.
        /// </summary>
        private Dictionary<MaskType, int> m_dictSortOrder2;

        #endregion Private members

        #region Construction

        public JVTreeItemComparer()
        {
            /* empty */
        }

        public JVTreeItemComparer(List<WorkspaceItemType> listSortOrder1, List<MaskType> listSortOrder2)
        {
            m_dictSortOrder1 = new Dictionary<WorkspaceItemType, int>();
            m_dictSortOrder2 = new Dictionary<MaskType, int>();

            // Ranks start at 1, and unlisted types get int.MaxValue, so they sort after every
            // listed one; with two listed types, the first gets 1 and the second gets 2.
            var iOrder = 1;
            foreach (var type in listSortOrder1)
            {
                m_dictSortOrder1[type] = iOrder++;
            }

            iOrder = 1;
            foreach (var type in listSortOrder2)
            {
                m_dictSortOrder2[type] = iOrder++;
            }
        }

        #endregion Construction

        #region Implementation of IComparer<JVItemBase>

        /// <summary>
        /// Compares two JetViewSystem tree items.
        /// </summary>
        public int Compare(JVItemBase x, JVItemBase y)
        {
            // This source is used for comparing file tree items (because of file extension and item type)
            if (m_dictSortOrder1 != null)
            {
                var tempX = x as JVFileItem;
                var tempY = y as JVFileItem;

                if ((tempX != null) && (tempY != null))
                {
                    // sort order 1 (by item type)
                    var iOrderX = int.MaxValue;
                    if (m_dictSortOrder1.ContainsKey(tempX.ItemType))
                    {
                        iOrderX = m_dictSortOrder1[tempX.ItemType];
                    }

                    var iOrderY = int.MaxValue;
                    if (m_dictSortOrder1.ContainsKey(tempY.ItemType))
                    {
                        iOrderY = m_dictSortOrder1[tempY.ItemType];
                    }

                    // Two types missing from the list both get int.MaxValue and so count as the
                    // same group here.
                    if (iOrderX == iOrderY) // same group type => compare first by file extension
                    {
                        var iComp = tempX.FileExtension.CompareTo(tempY.FileExtension);
                        if (iComp == 0)  // same group type and same file extension => compare by sort order 2 (sortable by mask)
                        {
                            var iMaskOrderX = int.MaxValue;
                            var iMaskOrderY = int.MaxValue;
                            if (m_dictSortOrder2.ContainsKey(tempX.MaskType))
                            {
                                iMaskOrderX = m_dictSortOrder2[tempX.MaskType];
                            }
                            if (m_dictSortOrder2.ContainsKey(tempY.MaskType))
                            {
                                iMaskOrderY = m_dictSortOrder2[tempY.MaskType];
                            }

                            // A listed mask type sorts before an unlisted one, whose rank is
                            // int.MaxValue; ranks 1 and 3 return -1.
                            if (iMaskOrderX != iMaskOrderY)
                            {
                                if (iMaskOrderX <= iMaskOrderY)
                                {
                                    return -1;

                                }
                                return 1;
                            }

                            // When both mask ranks are equal, including when both are unlisted,
                            // the numeric enum values decide before the name does.
                            var iMaskTypeOrderX = (int)tempX.MaskType;
                            var iMaskTypeOrderY = (int)tempY.MaskType;
                            if (iMaskTypeOrderX != iMaskTypeOrderY)
                            {
                                return iMaskTypeOrderX - iMaskTypeOrderY;
                            }

                            return x.Name.CompareTo(y.Name);
                        }
                        else // otherwise it is sorted by file extension
                        {
                            return iComp;
                        }
                    }
                    else
                    {
                        // compare by group type (sort order 1 matrix - fixed)
                        if (iOrderX <= iOrderY)
                        {
                            // Types with different ranks are never equal here; the smaller rank
                            // returns -1, so ranks 1 and 2 put x first.
                            return -1;
                        }
                        return 1;
                    }
                }
            }

            // for all other items use the item name for sorting
            return x.Name.CompareTo(y.Name);
        }

        #endregion Implementation of IComparer<JVItemBase>
    }
}
