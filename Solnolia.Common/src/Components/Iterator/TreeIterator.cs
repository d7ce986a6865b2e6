/*
 * Walks a tree of leaf and composite items depth first, yielding each item before its children and
 * never leaving the subtree under the root item it was built with. MoveNext first returns the
 * root, then steps to a composite's first child. From a leaf or a childless composite it moves to
 * the next sibling, with GetNextSibling climbing parent links until a sibling turns up or the root
 * is reached. Progress lives only in Current, where a default value means "not started". So Reset
 * restarts at the root, and Dispose, which also clears the root, makes MoveNext return false.
 */
using Solnolia.Common.Components.Generics;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Solnolia.Common.Components.Iterator
{
    [Serializable]
    [ComVisible(false)]
    public class TreeIterator<TLeafType, TCompositeType> : IEnumerator<TLeafType>
        where TLeafType : class, ITreeViewBaseTypeEnumerable<TLeafType, TCompositeType>
        where TCompositeType : class, TLeafType, ITreeViewCompositeBaseTypeEnumerable<TLeafType>
    {
        private bool _disposed;

        /// <summary>
        /// Both constructors are protected, so only subclasses create instances. This one leaves
        /// RootItem empty, so MoveNext returns false at once.
        /// </summary>
        protected TreeIterator()
        {
        }

        protected TreeIterator(TLeafType item)
        {
            RootItem = item;
        }

        private TLeafType RootItem { get; set; }


        // [IDisposable]
        #region IDisposable Implementation

        public virtual void Dispose()
        {
            if (_disposed)
                return;

            _disposed = true;
            RootItem = default(TLeafType);
            Current = default(TLeafType);
        }
        #endregion
        // [IDisposable]


        // :IEnumerator
        #region IEnumerator Members

        public TLeafType Current { get; private set; }

        object IEnumerator.Current { get { return Current; } }

        public void Reset()
        {
            Current = default(TLeafType);
        }

        /// <summary>
        /// Example with root R holding A, where A holds A1, and R also holds B: successive calls
        /// yield R, A, A1 and B, and then false.
        /// </summary>
        public virtual bool MoveNext()
        {
            if (StaticFunctions.IsDefaultValue<TLeafType>(RootItem))
            {
                Current = default(TLeafType);
                return false;
            }

            if (StaticFunctions.IsDefaultValue<TLeafType>(Current))
            {
                // beginning... start
                Current = RootItem;
                return true;
            }
            
            TCompositeType composite;
            
            //TLeafType
            if (Current.IsLeaf())
            { 
                // A root that is itself a leaf is yielded once and then ends the walk.
                if (Current == RootItem)
                    Current = default(TLeafType);
                else
                    Current = GetNextSibling(Current);
            }
            else if (((composite = Current as TCompositeType) != default(TCompositeType)) &&
                (composite.HasChildren()))
            {   // TCompositeType and has at least 1 child
                //  => enters the subtree under RootItem in the first call.
                Current = composite.GetChildWithIndex(0);
            }
            else if (Current == RootItem)
            {   // TCompositeType and Root Item
                Current = default(TLeafType);
            }
            else
            {   // TCompositeType but no children
                Current = GetNextSibling(composite);
            }

            if (Current == null)
                return false;
            else
                return true;
        }

        /// <summary>
        /// Climbs from item through its ancestors and returns the first next sibling found.
        /// Reaching a missing parent or the root returns the default value, which keeps the walk
        /// inside the root's subtree, as when B above has no sibling and its parent is R.
        /// </summary>
        private TLeafType GetNextSibling(TLeafType item)
        {
            if (StaticFunctions.IsDefaultValue<TLeafType>(item))
                return default(TLeafType);

            TLeafType nextSibling = item.GetNextSibling();
            if (StaticFunctions.IsDefaultValue<TLeafType>(nextSibling) && item == RootItem)
                return default(TLeafType);

            TCompositeType parentItem = item.Parent;
            while (StaticFunctions.IsDefaultValue<TLeafType>(nextSibling))
            {
                if (StaticFunctions.IsDefaultValue<TCompositeType>(parentItem) || parentItem == RootItem)
                    return default(TLeafType);

                nextSibling = parentItem.GetNextSibling();
                parentItem = parentItem.Parent;
            }
            return nextSibling;
        }
        #endregion
        // :IEnumerator
    }
}
