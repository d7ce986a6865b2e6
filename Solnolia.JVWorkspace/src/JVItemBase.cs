/*
 * Base node of the workspace tree. Adding an item to another item's Items sets the child's Parent
 * through the collection-changed handler. Setting Parent directly does not add the item to the
 * parent's Items. The icon is computed lazily through the model's singleton. The string properties
 * never hold null, and the search helpers turn ObjectName and ObjectID into lookup keys. Ordering
 * compares names case-insensitively.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using Solnolia.Common.Components.ComponentModel;
using Solnolia.Common.Contracts.Workspace;

namespace Solnolia.JVWorkspace
{
    /// <summary>
    /// A node of the workspace tree: its parent, its child items, its name and object data, its icon
    /// and the filter of the properties it shows. An item added to the Items of another takes that
    /// one as its parent; the model hears of every child added to or removed from an item.
    /// </summary>
    public class JVItemBase : PropertyFilter, IJVItemBase, IComparable, INotifyPropertyChanged
    {
        /// <summary>
        /// Subscribed in the constructor. Every item that enters this collection gets this item as
        /// its Parent.
        /// </summary>
        protected ObservableCollection<JVItemBase> m_listItems = new ObservableCollection<JVItemBase>();
        private JVItemBase m_Parent;
        private string m_Name = string.Empty;
        private string m_ObjectName = string.Empty;
        private string m_ObjectID = string.Empty;
        private string m_ObjectSize = string.Empty;
        private Image m_Icon;

        public event PropertyChangedEventHandler PropertyChanged;

        public JVItemBase(JVItemBase parent)
        {
            m_Parent = parent;
            m_listItems.CollectionChanged += OnItemsCollectionChanged;
            // Registers with the model only when a model instance exists, so items built before
            // the model exists get no handlers attached.
            Model.Instance?.AttachItemEventHandler(this);
        }

        public JVItemBase Parent
        {
            get { return m_Parent; }
            set
            {
                // OnParentChanged runs only on a real change. Re-adding an item to the same parent
                // does not call it again.
                if (m_Parent != value)
                {
                    m_Parent = value;
                    OnParentChanged();
                }
            }
        }

        /// <summary>
        /// The item's ancestors, its parent first.
        /// </summary>
        public List<JVItemBase> Parents
        {
            get
            {
                var parents = new List<JVItemBase>();
                // Walks the m_Parent chain up to the root. The root itself returns an empty list.
                for (JVItemBase item = m_Parent; item != null; item = item.m_Parent)
                {
                    parents.Add(item);
                }
                return parents;
            }
        }

        public ObservableCollection<JVItemBase> Items
        {
            get { return m_listItems; }
        }

        public bool HasChildren
        {
            get { return m_listItems.Count > 0; }
        }

        public virtual string Name
        {
            get { return m_Name; }
            // Null is stored as the empty string, here and in the three setters below, so readers
            // never see null.
            set { m_Name = value ?? string.Empty; }
        }

        public virtual string ObjectName
        {
            get { return m_ObjectName; }
            set { m_ObjectName = value ?? string.Empty; }
        }

        public virtual string ObjectID
        {
            get { return m_ObjectID; }
            set { m_ObjectID = value ?? string.Empty; }
        }

        public virtual string ObjectSize
        {
            get { return m_ObjectSize; }
            set { m_ObjectSize = value ?? string.Empty; }
        }

        /// <summary>
        /// The icon of the item, worked out again after it was set to null.
        /// </summary>
        public Image Icon
        {
            get
            {
                // Lazy: CalculateIcon assigns through the setter, which raises PropertyChanged. If
                // there is no model, or the model returns null, nothing is stored and the icon is
                // computed again on the next read.
                if (m_Icon == null)
                {
                    CalculateIcon();
                }
                return m_Icon;
            }
            set
            {
                if (m_Icon != value)
                {
                    m_Icon = value;
                    RaisePropertyChanged("Icon");
                }
            }
        }

        public virtual void CalculateIcon()
        {
            if (Model.Instance != null)
            {
                Icon = Model.Instance.GetIcon(this);
            }
        }

        public void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected virtual void OnParentChanged()
        {
        }

        private void OnItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Reset notifications carry no NewItems. Removed items are not handled here and keep
            // their Parent.
            if (e.NewItems == null)
            {
                return;
            }
            foreach (JVItemBase item in e.NewItems)
            {
                if (item != null)
                {
                    // For a Move the item already has this parent, so the setter sees no change
                    // and raises nothing.
                    item.Parent = this;
                }
            }
        }

        public virtual bool TryGetSearchName(out string searchName)
        {
            searchName = ObjectName;
            return !string.IsNullOrEmpty(searchName);
        }

        public virtual bool TryGetSearchID(out uint searchID)
        {
            // Fails for an empty, negative or non-numeric ObjectID. For example "42" gives 42 and
            // true, while "" gives false.
            return uint.TryParse(ObjectID, out searchID);
        }

        public virtual int CompareTo(object other)
        {
            JVItemBase item = other as JVItemBase;
            if (item == null)
            {
                // Anything that is not a JVItemBase, including null, sorts before this item.
                return -1;
            }
            return string.Compare(Name, item.Name, StringComparison.OrdinalIgnoreCase);
        }
    }
}
