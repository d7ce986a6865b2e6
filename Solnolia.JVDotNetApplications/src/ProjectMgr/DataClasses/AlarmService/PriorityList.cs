/*
 * Keeps a list of Priority objects that is sorted lazily. Add, Insert and the indexer only set
 * NeedsSorting, while Sort, GetIndex and the XML and dialog methods sort before they rely on
 * order. Lookups use binary search with Priority.CompareTo, so Contains, IndexOf and Remove treat
 * two entries with the same Prio and Name as the same item. The list is read from and written to a
 * PriorityList element with one Priority child per entry, and it can be edited in a configuration
 * dialog.
 */
namespace Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.AlarmService
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Xml;

    using JVDotNetApplications.AlarmService.View_Classes;


    [Serializable, ComVisible(false)]
    public class PriorityList : IList<Priority>, IXmlNodeSerializable
    {
        public PriorityList()
        {
            List = new List<Priority>();
            NeedsSorting = true;
        }

        private List<Priority> List { get; set; }

        /// <summary>
        /// Set whenever an entry is added or replaced, and cleared by Sort; RemoveAt leaves it
        /// alone because removing an entry keeps the order.
        /// </summary>
        private bool NeedsSorting { get; set; }

        public void Sort()
        {
            if (NeedsSorting)
            {
                // List.Sort uses Priority.CompareTo, so entries end up ascending by Prio, then by
                // Name.
                List.Sort();
                NeedsSorting = false;
            }
        }

        #region GenericMembers

        public void Add(Priority item)
        {
            List.Add(item);
            NeedsSorting = true;
        }

        public void Clear()
        {
            List.Clear();
        }

        bool ICollection<Priority>.Contains(Priority item)
        {
            return Contains(item);
        }

        public void CopyTo(Priority[] array, int arrayIndex)
        {
            List.CopyTo(array, arrayIndex);
        }

        bool ICollection<Priority>.Remove(Priority item)
        {
            return Remove(item);
        }

        public int Count
        {
            get
            {
                return List.Count;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        public bool Contains(Priority prio)
        {
            return GetIndex(prio) >= 0;
        }

        public int GetIndex(Priority prio)
        {
            if (prio == null)
                return -1;

            Sort();
            // Returns the index when found, otherwise the bitwise complement of the insertion
            // point, which is always negative.
            return List.BinarySearch(prio);
        }

        public int Insert(Priority prio)
        {
            int found = GetIndex(prio);

            // If not found the returned int is the bitwise complement of the "item to insert index"
            if (found < 0)
            {
                // E.g. with Prio 1, 128 and 256 stored, inserting 200 makes BinarySearch return
                // ~2, which is -3; ~(-3) gives 2, so the entry lands between 128 and 256 and the
                // order holds. An entry that already exists is not inserted again, and its index
                // is returned.
                found = ~found;
                Insert(found, prio);
            }

            return found;
        }

        public bool Remove(Priority prio)
        {
            if (prio == null)
                return false;

            int index = GetIndex(prio);

            if (index < 0)
                return false;

            RemoveAt(index);
            return true;
        }

        public bool ReadFromXml(XmlDocument doc, XmlNode myNode)
        {
            if (myNode == null || doc == null)
                return false;

            if (!myNode.Name.Equals(GetType().Name, StringComparison.OrdinalIgnoreCase))
                return false;

            var tmpPrio = new Priority();

            // tmpPrio is reused for every child: the first filter reads the node into it, the
            // second skips values already present, and Add stores a clone so the next read does
            // not change the stored entry. This relies on the LINQ chain running lazily, one node
            // at a time.
            foreach (var childNode in myNode.ChildNodes.Cast<XmlNode>().Where(childNode => tmpPrio.ReadFromXml(doc, childNode)).Where(childNode => !Contains(tmpPrio)))
            {
                Add(tmpPrio.Clone());
            }

            // The Contains check above already sorts after each Add; this call covers the case
            // where nothing was read.
            Sort();
            return true;
        }

        public XmlElement WriteToXml(XmlDocument doc, XmlElement parentElement, bool suppressWritingChildren)
        {
            if (doc == null || parentElement == null)
                return null;

            // Entries are written in sorted order, so the element lists them by ascending Prio.
            Sort();
            var myNode = doc.CreateElement("PriorityList");

            foreach (var prio in List)
            {
                prio.WriteToXml(doc, myNode, suppressWritingChildren);
            }

            return parentElement.AppendChild(myNode) as XmlElement;
        }

        public object ShowConfigListDlg()
        {
            Sort();
            var configDlg = new ConfigureList<Priority>()
                                {
                                    Data = List
                                };
            configDlg.EditItem += ConfigListEditItem;

            var res = configDlg.ShowDialog();
            // The list is sorted directly once the dialog closes, whatever NeedsSorting says.
            List.Sort();

            // Returns the selected priority only when the dialog ended with OK; otherwise null.
            var selected = res != System.Windows.Forms.DialogResult.OK ? null : configDlg.SelectedItem;
            configDlg.Dispose();
            return selected;
        }

        private void ConfigListEditItem(Priority prio)
        {
            if (prio != null)
            {
                using (var dlgPrio = new DlgPriority(List, prio))
                {
                    dlgPrio.ShowDialog();
                }
            }
        }

        public IEnumerator<Priority> GetEnumerator()
        {
            return List.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion        

        #region IList

        public int IndexOf(Priority item)
        {
            int index = GetIndex(item);
            // Any negative search result becomes -1, as IList expects, instead of the complemented
            // insertion point.
            return index < 0 ? -1 : index;
        }

        public void Insert(int index, Priority item)
        {
            // Inserting at an arbitrary index may break the order, so the flag makes the next
            // lookup sort again.
            List.Insert(index, item);
            NeedsSorting = true;
        }

        public void RemoveAt(int index)
        {
            List.RemoveAt(index);
        }

        public Priority this[int index]
        {
            get
            {
                return List[index];
            }
            set
            {
                List[index] = value;
                NeedsSorting = true;
            }
        }

        #endregion

        public uint GetLastPriority()
        {
            Sort();
            // After sorting, the last entry has the largest Prio; on an empty list Last throws
            // InvalidOperationException.
            return List.Last().Id;
        }
    }
}
