/*
 * Keeps an owned list of child items and re-raises their add, remove and update events upward, so
 * a listener on a composite hears about changes anywhere beneath it, with the original sender
 * kept. Adding a child gives it a path under this item, marks this item modified and subscribes to
 * the child's events. Removing or disposing a child unsubscribes again. Lookups by identity or by
 * type walk the tree recursively under the _gate lock, and Modified and Save cascade to the
 * children. Dispose and BeforeReadingFile detach, dispose and clear all children. After Dispose
 * the list is null, and several methods then return early with -1, false or null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Solnolia.JVDotNetApplications.ProjectMgr.Base;
using Solnolia.JVDotNetApplications.ProjectMgr.GuiInvoker;
using Solnolia.Common.Components.Extensions;

namespace Solnolia.JVDotNetApplications.ProjectMgr.Base
{
    #region CompositeBaseItem
    /// <summary>
    /// Description of CompositeBaseItem.
    /// </summary>
    [ComVisible(false)]
    public abstract class CompositeBaseItem : BaseItem
    {
        #region Members

        #region Protected Members
        /// <summary>
        /// Owned child list: while an item is in it, this composite is subscribed to that item's
        /// events. Dispose sets the list to null, which the null checks further down test for.
        /// </summary>
        protected List<BaseItem>    _children = new List<BaseItem>();
        /// <summary>
        /// Gates forwarding of child load, update and remove events, as well as forwarding from
        /// nested composites. AddChild raises ChildAdded without checking it. Dispose turns it off
        /// before tearing down the children.
        /// </summary>
        private bool _sendChildEvents = true; //In major circumstances it should be set by the derived class in the OnItemLoaded() method
        #endregion
        #endregion

        #region Constructor
        protected CompositeBaseItem()
        {
        }//CompositeBaseItem()
        #endregion

        #region Public Methods & Properties

        #region Destructor
        /// <summary>
        /// Each child is detached before it is disposed. Otherwise its ItemDisposed would call
        /// RemoveChild, which would remove it from _children while the foreach is still enumerating
        /// and throw. The nested lock is on the same object, and Monitor is re-entrant for the same
        /// thread, so it does not block.
        /// </summary>
        public override void Dispose()
        {
            lock (_gate)
            {
                base.Dispose();
                SendChildEvents = false;
                if (_children != null )
                {
                    lock (_gate)
                    {
                        foreach (BaseItem childItem in _children)
                        {
                            DetachFromChildBaseItemEvents(childItem);
                            DetachFromChildCompositeBaseItemEvents(childItem as CompositeBaseItem);
                            if (childItem != null)
                                childItem.Dispose();
                        }//foreach( BaseItem childItem in _children.Keys )
                        _children.Clear();
                        // From here on, _children is null, so ChildCounter returns -1 and
                        // AddChild, RemoveChild and FindChild return early.
                        _children = null;
                    }
                }
            }
        }//Dispose()
        #endregion
        #region GUIInvoker-Events

        /// <summary>
        /// Only a CompositeBaseItemGuiInvoker receives the four child events. Any other invoker
        /// gets just the base subscriptions.
        /// </summary>
        protected override void AttachGuiInvokerEvents(BaseItemGuiInvoker observer)
        {
            if (observer == null)
                return;
            base.AttachGuiInvokerEvents(observer);
            var guiInvoker = observer as CompositeBaseItemGuiInvoker;
            if (guiInvoker == null)
                return;
            AfterChildLoaded += guiInvoker.Invoke_OnChildLoaded;
            AfterChildAdded += guiInvoker.Invoke_OnChildAdded;
            AfterChildRemoved += guiInvoker.Invoke_OnChildRemoved;
            AfterChildUpdated += guiInvoker.Invoke_OnChildUpdated;
        }


        /// <summary>
        /// Must mirror AttachGuiInvokerEvents exactly, or handlers stay attached to the old
        /// invoker.
        /// </summary>
        protected override void DetachGuiInvokerEvents(BaseItemGuiInvoker observer)
        {
            if (observer == null)
                return;
            base.DetachGuiInvokerEvents(observer);
            var guiInvoker = observer as CompositeBaseItemGuiInvoker;
            if (guiInvoker == null)
                return;
            AfterChildLoaded -= guiInvoker.Invoke_OnChildLoaded;
            AfterChildAdded -= guiInvoker.Invoke_OnChildAdded;
            AfterChildRemoved -= guiInvoker.Invoke_OnChildRemoved;
            AfterChildUpdated -= guiInvoker.Invoke_OnChildUpdated;
        }

        #endregion
        #region Getter/Setter
        /// <summary>
        /// Returns a new array each time, so adding to or removing from it does not change this
        /// item's children.
        /// </summary>
        public BaseItem[] Children
        {
            get { return _children.ToArray(); }
        }

        protected bool SendChildEvents
        {
            get { return _sendChildEvents; }
            set { _sendChildEvents = value; }
        }

        /// <summary>
        /// Reading is recursive through nested composites: the root reports true if any grandchild
        /// is modified. Setting true marks only this item. Setting false clears this item and,
        /// through each child's own setter, the whole subtree.
        /// </summary>
        public override bool Modified
        {
            get
            {
                if (base.Modified) return true;
                return _children == null ? false : _children.Any(child => child.Modified);
            }
            set
            {
                base.Modified = value;
                if (value)
                    return;

                if (_children != null)
                    _children.Execute(child => child.Modified = false);
            }
        }
        #endregion

        #region ChildEvents
        //Events for updating_the_tree_when child_item_has_been_added_or_deleted
        public event EventHandler<BaseItemEventArgs> AfterChildLoaded;
        /// <summary>
        /// The sender passed on may be a nested composite deeper in the tree rather than this item,
        /// because the forwarding handlers pass through the sender they received.
        /// </summary>
        protected virtual void OnChildLoaded(object sender, BaseItemEventArgs args)
        {
            if (AfterChildLoaded != null)
                AfterChildLoaded(sender, args);
        }

        public event EventHandler<BaseItemEventArgs> AfterChildAdded;
        protected virtual void OnChildAdded(object sender, BaseItemEventArgs args)
        {
            if (AfterChildAdded != null)
                AfterChildAdded(sender, args);
        }

        public event EventHandler<BaseItemEventArgs> AfterChildRemoved;
        protected virtual void OnChildRemoved(object sender, BaseItemEventArgs args)
        {
            if (AfterChildRemoved != null)
                AfterChildRemoved(sender, args);
        }

        public event EventHandler<BaseItemEventArgs> AfterChildUpdated;
        /// <summary>
        /// Raises AfterChildUpdated; it is used both for direct children's updates and for updates
        /// forwarded from nested composites.
        /// </summary>
        protected virtual void OnChildpdated(object sender, BaseItemEventArgs args)
        {
            if (AfterChildUpdated != null)
                AfterChildUpdated(sender, args);
        }
        #endregion

        #region ChildHandling
        /// <summary>
        /// Gets the number of child files
        /// </summary>
        /// <returns>Return the number of childs</returns>
        public int ChildCounter()
        {
            // Returns -1 only after Dispose, which distinguishes a disposed item from an empty one
            // that returns 0.
            if (_children == null)
                return -1;
            lock (_gate)
            {
                return _children.Count;
            }
        }

        //Add new Child-Item
        public bool AddChild(BaseItem item)
        {
            // Duplicates are detected with IndexOf, which uses Equals; adding an item already
            // present returns false and changes nothing. On success, ChildAdded is raised even
            // when _sendChildEvents is false.
            if (item == null)
                return false;
            if (_children == null)
                return false;
            lock (_gate)
            {
                int itemIndex = _children.IndexOf(item);
                if (itemIndex < 0)
                {
                    _children.Add(item);
                    // The child's path is derived from this parent, so it must be set before any
                    // handler reacts to ChildAdded.
                    item.Path = new ProjectPath(this);
                    Modified = true;
                    AttachToChildBaseItemEvents(item);
                    AttachToChildCompositeBaseItemEvents(item as CompositeBaseItem);
                    OnChildAdded(this, new BaseItemEventArgs(item));
                    return true;
                }
            }
            return false;
        }//AddChild(BaseItem item)

        /// <summary>
        /// Depth-first pre-order search: each child is tested before its own subtree, and the first
        /// match wins. With searchOnlyInChildrensCollection set to true, only direct children are
        /// tested. default(TItemType) is null here, because of the class constraint.
        /// </summary>
        protected TItemType GetDescendantWithType<TItemType>(bool searchOnlyInChildrensCollection) where TItemType : BaseItem
        {
            lock (_gate)
            {
                foreach (BaseItem baseItem in _children)
                {
                    if (baseItem is TItemType)
                        return baseItem as TItemType;

                    var compBaseItem = baseItem as CompositeBaseItem;
                    if (!searchOnlyInChildrensCollection && compBaseItem != null)
                    {
                        TItemType resultItem = compBaseItem.GetDescendantWithType<TItemType>(false);
                        if (resultItem != null)
                            return resultItem;
                    }//compBaseItem != null
                }//foreach (BaseItem baseItem in _children)
            }
            return default(TItemType);
        }

        /// <summary>
        /// Public entry that always returns a list, which is empty when nothing matches.
        /// </summary>
        public List<TItemType> GetDescendantsWithType<TItemType>(bool searchOnlyInChildrensCollection) where TItemType : BaseItem
        {
            var foundList = new List<TItemType>();
            GetDescendantsWithType(ref foundList, searchOnlyInChildrensCollection);
            return foundList;
        }
        /// <summary>
        /// Matches with `as`, so subclasses of TItemType count too. Results are appended in
        /// depth-first pre-order, and each level takes its own lock while it is walked.
        /// </summary>
        private int GetDescendantsWithType<TItemType>(ref List<TItemType> returnList, bool searchOnlyInChildrensCollection) where TItemType : BaseItem
        {
            if (returnList == null)
                returnList = new List<TItemType>();
            lock (_gate)
            {
                foreach (BaseItem baseItem in _children)
                {
                    var currentItem = baseItem as TItemType;
                    if (currentItem != null)
                        returnList.Add(currentItem);
                    if (searchOnlyInChildrensCollection)
                        continue;
                    var compBaseItem = baseItem as CompositeBaseItem;
                    if (compBaseItem != null)
                        compBaseItem.GetDescendantsWithType<TItemType>(ref returnList, false);
                }
            }//lock
            return returnList.Count;
        }
        /// <summary>
        /// Unlike the generic overload, this one matches the exact runtime type only, so subclasses
        /// are excluded. It also descends only into children that themselves matched. Example: with
        /// {A} and a composite child of type B that holds an A, the A is not found. Returns -1 for
        /// a null array, which the public wrapper ignores.
        /// </summary>
        private int GetDescendantsWithType(Type[] childTypeArr, ref List<BaseItem> returnList, bool searchOnlyInChildrensCollection)
        {
            if (childTypeArr == null)
                return -1;
            if (returnList == null)
                returnList = new List<BaseItem>();
            lock (_gate)
            {
                foreach (BaseItem baseItem in _children)
                {
                    foreach (Type type in childTypeArr)
                    {
                        if (baseItem.GetType().Equals(type))
                            returnList.Add(baseItem);//there could be also found items of other types, to prevent this a break must be set, also if the item is of multiple types
                        else
                            continue;
                        if (searchOnlyInChildrensCollection)
                            break;
                        var compBaseItem = baseItem as CompositeBaseItem;
                        if (compBaseItem == null)
                            break;
                        compBaseItem.GetDescendantsWithType(childTypeArr, ref returnList, false);
                        // Leaving after the first matching type stops a child from being added
                        // twice when its type appears twice in the array.
                        break;
                    }
                }//foreach (BaseItem baseItem in _children)
            }//lock
            return returnList.Count;
        }
        public List<BaseItem> GetDescendantsWithType(Type[] childTypeArr, bool searchOnlyInChildrensCollection)
        {
            var foundList = new List<BaseItem>();
            GetDescendantsWithType(childTypeArr, ref foundList, searchOnlyInChildrensCollection);
            return foundList;
        }

        /// <summary>
        /// Only add, remove and update are forwarded from nested composites. Load events reach this
        /// item only from direct children, via AfterItemLoaded.
        /// </summary>
        private void AttachToChildCompositeBaseItemEvents(CompositeBaseItem compositeChildItem)
        {
            if (compositeChildItem == null)
                return;
            compositeChildItem.AfterChildAdded += CompositeChildItemAfterChildAdded;
            compositeChildItem.AfterChildRemoved += CompositeChildItemAfterChildRemoved;
            compositeChildItem.AfterChildUpdated += CompositeChildItemAfterChildUpdated;
        }

        private void DetachFromChildCompositeBaseItemEvents(CompositeBaseItem compositeChildItem)
        {
            if (compositeChildItem == null)
                return;
            compositeChildItem.AfterChildAdded -= CompositeChildItemAfterChildAdded;
            compositeChildItem.AfterChildRemoved -= CompositeChildItemAfterChildRemoved;
            compositeChildItem.AfterChildUpdated -= CompositeChildItemAfterChildUpdated;
        }

        /// <summary>
        /// These three handlers keep this item in sync with a direct child's disposal, loading and
        /// updating.
        /// </summary>
        private void AttachToChildBaseItemEvents(BaseItem childItem)
        {
            if (childItem == null)
                return;
            childItem.ItemDisposed += ChildItemItemDisposed;
            childItem.AfterItemLoaded += ChildItemAfterItemLoaded;
            childItem.AfterItemUpdated += ChildItemAfterItemUpdated;
        }

        private void DetachFromChildBaseItemEvents(BaseItem childItem)
        {
            if (childItem == null)
                return;
            childItem.ItemDisposed -= ChildItemItemDisposed;
            childItem.AfterItemLoaded -= ChildItemAfterItemLoaded;
            childItem.AfterItemUpdated -= ChildItemAfterItemUpdated;
        }

        /// <summary>
        /// A disposed child is taken out of the list. RemoveChild already raises ChildRemoved when
        /// it finds the child. The extra raise here covers only the case where the child was no
        /// longer in the list.
        /// </summary>
        private void ChildItemItemDisposed(BaseItem obj)
        {
            var childItem = RemoveChild(obj);
            if (childItem == null)
            {
                if(_sendChildEvents)
                    OnChildRemoved(this, new BaseItemEventArgs(obj));
                return;
            }
        }

        /// <summary>
        /// Forwarding a load does not set Modified, unlike AddChild and RemoveChild.
        /// </summary>
        private void ChildItemAfterItemLoaded(BaseItem obj)
        {
            //non Modified, because of loadString
            if (_sendChildEvents)
                OnChildLoaded(this, new BaseItemEventArgs(obj));
        }

        private void ChildItemAfterItemUpdated(BaseItem obj)
        {
            //non Modified, because of loadString
            if (_sendChildEvents)
                OnChildpdated(this, new BaseItemEventArgs(obj));
        }

        /// <summary>
        /// The original sender is passed through, so listeners see which nested composite actually
        /// lost a child.
        /// </summary>
        private void CompositeChildItemAfterChildRemoved(object sender, BaseItemEventArgs e)
        {
            if (_sendChildEvents)
                OnChildRemoved(sender, e);
        }

        private void CompositeChildItemAfterChildAdded(object sender, BaseItemEventArgs e)
        {
            if (_sendChildEvents)
                OnChildAdded(sender, e);
        }

        private void CompositeChildItemAfterChildUpdated(object sender, BaseItemEventArgs e)
        {
            if (_sendChildEvents)
                OnChildpdated(sender, e);
        }

        //Remove Child-Item
        public BaseItem RemoveChild(BaseItem item)
        {
            // Returns the stored instance, which may be a different object from the argument when
            // Equals matches. Returns null when the item is absent or after Dispose. Marks this
            // item modified.
            if (item == null)
                return null;
            if (_children == null)
                return null;

            lock (_gate)
            {
                int itemIndex = _children.IndexOf(item);
                if (itemIndex >= 0)
                {
                    BaseItem foundItem = _children[itemIndex];
                    _children.RemoveAt(itemIndex);
                    Modified = true;
                    DetachFromChildBaseItemEvents(foundItem);
                    DetachFromChildCompositeBaseItemEvents(foundItem as CompositeBaseItem);
                    if (_sendChildEvents)
                        OnChildRemoved(this, new BaseItemEventArgs(foundItem));
                    return foundItem;
                }
            }
            return null;
        }//RemoveChild(BaseItem item)

        /// <summary>
        /// The probe item from GetSearchItem is matched against children through IndexOf, so
        /// whether a path matches depends on how BaseItem equality is defined.
        /// </summary>
        public bool ContainsChild(string filePath, bool recursive = true)
        {
            return FindChild(GetSearchItem(filePath), recursive) != null;
        }//ContainsChild(string filePath)
        public BaseItem FindChild(string filePath, bool recursive = true)
        {
            return FindChild(GetSearchItem(filePath), recursive);
        }//FindChild(string filePath)
        /// <summary>
        /// At each level, all direct children are compared first through IndexOf. Only then does
        /// the search descend into composite children, in list order. Example: a match among the
        /// root's children wins over an equal item inside the first child's subtree.
        /// </summary>
        public BaseItem FindChild(BaseItem item, bool recursive = true)
        {
            if (item == null)
                return null;
            if (_children == null)
                return null;
            lock (_gate)
            {
                int itemIndex = _children.IndexOf(item);
                if (itemIndex >= 0)
                    return _children[itemIndex];
                if (recursive && _children.Count > 0)
                {
                    foreach (BaseItem baseItem in _children)
                    {
                        if (baseItem == null)
                            continue;
                        var compBaseItem = baseItem as CompositeBaseItem;
                        if (compBaseItem == null)
                            continue;
                        BaseItem foundItem = compBaseItem.FindChild(item, true);
                        if (foundItem != null)
                            return foundItem;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// The search item is built for TManagedItemType.
        /// </summary>
        public TManagedItemType FindChildAs<TManagedItemType>(string filePath, bool recursive = true) where TManagedItemType : BaseItem, new()
        {
            return FindChildAs<TManagedItemType>(GetSearchItem<TManagedItemType>(filePath), recursive);
        }
        #region private
        /// <summary>
        /// A match found at some level but of another type gives null from that level, and the
        /// caller then continues with its remaining siblings.
        /// </summary>
        private TManagedItemType FindChildAs<TManagedItemType>(BaseItem searchItem, bool recursive) where TManagedItemType:BaseItem
        {
            if (searchItem == null || _children == null)
                return null;

            lock (_gate)
            {
                int itemIndex = _children.IndexOf(searchItem);
                if (itemIndex >= 0)
                    return _children[itemIndex] as TManagedItemType;
                if (recursive && _children.Count > 0)
                {
                    foreach (BaseItem baseItem in _children)
                    {
                        var compBaseItem = baseItem as CompositeBaseItem;
                        if (compBaseItem == null)
                            continue;
                        TManagedItemType foundItem = compBaseItem.FindChildAs<TManagedItemType>(searchItem, true);
                        if (foundItem != null)
                            return foundItem;
                    }
                }
            }
            return null;
        }

        #endregion
        #endregion ChildHandling
        #endregion

        #region Debug
        /// <summary>
        /// Indentation grows by 2 per tree level and is restored after the children are written, so
        /// siblings line up. A null builder, a negative offset or a disposed item writes nothing,
        /// not even this item's own line.
        /// </summary>
        public override void TraceItem(StringBuilder strB, ref int versatz)
        {
            if (strB == null)
                return;
            if (versatz < 0)
                return;
            if (_children == null)
                return;
            base.TraceItem(strB, ref versatz);
            versatz += 2;
            foreach (BaseItem childItem in _children)
            {
                if (childItem != null )
                    childItem.TraceItem(strB, ref versatz);
            }
            versatz -= 2;
        }
        #endregion
        /// <summary>
        /// Is able to get subitems of a certain type.
        /// </summary>
        /// <typeparam name="TItemType">Type of SubItem, probably better when it is an interface.</typeparam>
        /// <param name="searchRecursive">True if the search should be done recursive.</param>
        /// <returns>the first subitem found that have the wanted type, otherwise null</returns>
        public TItemType GetFirstSubItemOfType<TItemType>(bool searchRecursive) where TItemType:BaseItem
        {
            // Depth-first pre-order, like GetDescendantWithType, but it takes no lock. With
            // searchRecursive set to false, only direct children are checked.
            foreach (BaseItem childItem in _children)
            {
                var foundItem = childItem as TItemType;
                if (foundItem != null)
                    return foundItem;
                if (!searchRecursive)
                    continue;
                var foundTComposite = childItem as CompositeBaseItem;
                if (foundTComposite == null)
                    continue;
                foundItem = foundTComposite.GetFirstSubItemOfType<TItemType>(true);
                if (foundItem != null)
                    return foundItem;
            }//foreach (BaseItem childItem in _children)
            return null;
        }//GetFirstSubItemOfType<TItemType>()

        /// <summary>
        /// Saves the baseItem.
        /// </summary>
        public override void Save()
        {
            // The parameterless Save always cascades to the children.
            Save(true);
        }//Save()
        /// <summary>
        /// This item is saved before its children, and composite children recurse through their own
        /// Save. An exception is only traced: any children after the failing one are not saved, and
        /// the caller is not told.
        /// </summary>
        public void Save(bool saveChildren)
        {
            lock (_gate)
            {
                try
                {
                    base.Save();
                    if (saveChildren)
                    {
                        foreach (BaseItem childItem in _children)
                        {
                            childItem.Save();
                        }//foreach
                    }
                }//try
                catch (Exception e)
                {
                    Trace.WriteLine(e.ToString());
                }//catch
            }
        }//Save()
        /// <summary>
        /// Empties the tree before the file is read again, so loading rebuilds the children from
        /// scratch. Children are detached before disposal so their ItemDisposed does not call
        /// RemoveChild during the loop. No ChildRemoved events are raised, and Modified is not set.
        /// </summary>
        public override bool BeforeReadingFile(bool beforeReloading)
        {
            lock (_gate)
            {
                foreach (BaseItem childItem in _children)
                {
                    DetachFromChildBaseItemEvents(childItem);
                    DetachFromChildCompositeBaseItemEvents(childItem as CompositeBaseItem);
                    if (childItem != null)
                        childItem.Dispose();
                }//foreach( BaseItem childItem in _children.Keys )
                _children.Clear();
                return base.BeforeReadingFile(beforeReloading);
            }
        }//BeforeReadingFile()
    }//CompositeBaseItem
    #endregion//File_CompositeBaseItem
}//namespace
