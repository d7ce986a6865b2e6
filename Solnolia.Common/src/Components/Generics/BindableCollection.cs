/*
 * Keeps a BindingList of items that are found, created and removed by key through one reusable
 * prototype item, and raises list-change notifications on the thread of a chosen WinForms control.
 * Each key-based method first loads the key into _Prototype via Initialize, then relies on the
 * item type's equality (IndexOf, Contains) to find the stored item equal to it. These calls
 * therefore share and overwrite the prototype's state. AddNewCore discards blank rows created
 * through data binding. After Dispose the items stay in the list, but every key-based method
 * returns its empty result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Solnolia.Common.Components.Generics
{
    [Serializable]
    public class BindableCollection<Collectiontype, Keytype> : BindingList<Collectiontype>, IBindableCollection
        where Collectiontype : class, BindableItem<Collectiontype, Keytype>, IComparable<Collectiontype>, IEquatable<Collectiontype>, IEmptyElement<Collectiontype>, new()
        where Keytype : IComparable<Keytype>, IEquatable<Keytype>

    {
        /// <summary>
        /// Reused probe for key lookups: overwritten by every key-based call and set to null by
        /// Dispose, which is why those calls check _Disposed first.
        /// </summary>
        protected Collectiontype _Prototype = default(Collectiontype);
        protected bool _Disposed;

        /// <summary>
        /// Not serialized, so after deserialization it is null and notifications are raised on the
        /// calling thread until SetGuiThreadControl supplies a control.
        /// </summary>
        [NonSerialized]
        private Control _GuiThreadcontrol;

        public BindableCollection(Control guiThreadcontrol)
            : base()
        {
            _Prototype = new Collectiontype();
            _GuiThreadcontrol = guiThreadcontrol;
        }


        /// <summary>
        /// A null argument is ignored and only the first non-null control is kept, so one passed to
        /// the constructor cannot be replaced here.
        /// </summary>
        public virtual void SetGuiThreadControl(Control control)
        {
            if (control == null) return;

            if (_GuiThreadcontrol != null) return;

            _GuiThreadcontrol = control;
        }

        /// <summary>
        /// Used by UI Classmangers (WinforFormHandler to create and edit new instances)
        /// </summary>
        /// <param name="key"></param>
        /// <param name="intializeParams"></param>
        /// <returns></returns>
        public virtual Collectiontype CreateItem(Keytype key, params object[] intializeParams)
        {
            if (_Disposed || StaticFunctions.IsDefaultValue(key)) return default(Collectiontype);

            // A null argument array is rejected, but an empty one still goes on to Initialize.
            if (intializeParams == null) return default(Collectiontype);

            //initialize the prototype object with those args (but do not add it to collection)
            if (_Prototype.Initialize(key, intializeParams))
            {
                // Only a key with no equal item already in the list gives a result; the caller
                // gets a clone, so the prototype stays free for the next call and nothing is added
                // to the list.
                if (!Contains(_Prototype))
                {
                    return _Prototype.Clone();
                }
            }

            return default(Collectiontype);
        }

        public virtual Collectiontype GetItem(Keytype key)
        {
            if (_Disposed || StaticFunctions.IsDefaultValue(key)) return default(Collectiontype);

            _Prototype.Initialize(key, null);  // If the Prototype is not initialized, an exception is thrown when called in the IndexOf Method

            int fIndexOfItem = base.IndexOf(_Prototype);

            if (fIndexOfItem >= 0)
            {
                return Items[fIndexOfItem];
            }
            return default(Collectiontype);
        }

        public virtual int GetIndex(Keytype key)
        {
            if (_Disposed || StaticFunctions.IsDefaultValue(key)) return -1;

            _Prototype.Initialize(key, null);  // If the Prototype is not initialized, an exception is thrown when called in the IndexOf Method

            int fIndexOfItem = base.IndexOf(_Prototype);

            if (fIndexOfItem >= 0)
            {
                return fIndexOfItem;
            }
            return -1;
        }

        /// <summary>
        /// Removes the item, with the given key from the collection
        /// </summary>
        /// <param name="key">Key of the item to remove</param>
        /// <returns>The item itself, or null if the key is not existing</returns>
        public virtual Collectiontype RemoveByKey(Keytype key)
        {
            if (_Disposed || StaticFunctions.IsDefaultValue(key)) return default(Collectiontype);

            _Prototype.Initialize(key, null);  // If the Prototype is not initialized, an exception is thrown when called in the IndexOf Method

            int fIndexOfItem = base.IndexOf(_Prototype);
            if (fIndexOfItem >= 0)
            {
                Collectiontype eItem = Items[fIndexOfItem];
                // The item is read before RemoveAt so it can still be returned after removal.
                RemoveAt(fIndexOfItem);
                return eItem;
            }
            return default(Collectiontype);

        }


        protected override object AddNewCore()
        {
            // The base creates an item and appends it, so a rejected item is the last element and
            // RemoveAt(Count - 1) takes it back out; returning null reports that no item was
            // added.
            object result = base.AddNewCore();
            if (result != null)
            {
                Collectiontype newItem = result as Collectiontype;
                if (newItem == default(Collectiontype) || newItem.Equals(newItem.EmptyElement))
                {
                    RemoveAt(Count - 1);
                    return null;
                }
            }

            return result;
        }


        public virtual void Edit(object obj)
        {
            if (obj == null) return;
            Collectiontype item = obj as Collectiontype;

            if (item == default(Collectiontype)) return;
            this.OnEditItem(item);
        }

        public virtual void OnEditItem(Collectiontype item)
        {
           
        }

        public virtual void Dispose()
        {
            if (_Disposed) return;

            _Disposed = true;

            _Prototype = default(Collectiontype);
        }

        protected List<Keytype> CreateKeyList()
        {

            // Builds a sorted list of distinct keys by binary-search insertion using Keytype's
            // IComparable: for keys 5, 2, 5 the list becomes [5], then [2, 5], and the second 5 is
            // found and skipped. An empty collection gives null, not an empty list.
            var keylist = new List<Keytype>(Count);
            int index = -1;
            Collectiontype item = default(Collectiontype);
            foreach (object obj in Items)
            {
                item = obj as Collectiontype;
                if (item != default(Collectiontype))
                {
                    index = keylist.BinarySearch(item.Key);
                    if (index < 0)
                    {
                        index = ~index;
                        keylist.Insert(index, item.Key);
                    }

                }
            }

            return keylist.Count > 0 ? keylist : null;
        }




        #region DataBinding-Code with GUI-Thread invocation
        protected override void RemoveItem( int index )
        {
            base.RemoveItem(index);
        }

        protected override void OnListChanged( ListChangedEventArgs e )
        {
            // On a thread other than the control's, the event is re-raised synchronously on the
            // GUI thread through Invoke, where InvokeRequired is false and the base raises it;
            // with no control or no handle yet, it is raised on the current thread.
            if (_GuiThreadcontrol != null && _GuiThreadcontrol.IsHandleCreated && _GuiThreadcontrol.InvokeRequired)
            {

                _GuiThreadcontrol.Invoke(new Action<ListChangedEventArgs>(OnListChanged), new object[] { e });
                return;
            }

            base.OnListChanged(e);
        }
        #endregion


    }
}
