using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using Solnolia.Common.Components.Extensions;
using Solnolia.Common.Components.Keywords;
using IComponent = Solnolia.Common.Components.Keywords.IComponent;

namespace Solnolia.JetUtilityServer.LibraryManager.DataClasses
{
    public abstract class Composite : Component, IComposite<Component>, IComponent
    {

        private bool _needSorting = false;
        internal List<Component> Children { get; private set; }
        
        protected Composite()
        {
            Children = new List<Component>();
        }

        /// <summary>
        /// Resets the properties of this instance.
        /// </summary>
        internal override void Clear()
        {
            base.Clear();
            Children.Execute(child =>
                {
                    child.Dispose();
                });
            Children.Clear();
        }

        internal override Component Clone()
        {
            lock (Gate)
            {
                if (!(base.Clone() is Composite composite))
                    return null;

                Children.Select(child => child.Clone())
                    .Do(clonedChild => clonedChild.Parent = composite)
                    .Execute(composite.InsertChild);

                return composite;
            }
        }

        internal override bool CopyMembersFrom(Component other)
        {
            lock (Gate)
            {
                if (!(other is Composite otherComp) || !base.CopyMembersFrom(other))
                    return false;

                NeedSorting = NeedSorting || otherComp.NeedSorting;
                return true;
            }
        }

        /// <summary>
        /// Copies all child components from the specified component to this instance.
        /// </summary>
        /// <param name="other">The component to copy all member and child components from.</param>
        internal void DeepCopyMembersFrom(Component other)
        {
            lock (Gate)
            {
                if (!CopyMembersFrom(other) || !(other is Composite otherComp))
                    return;

                CheckForSorting();
                otherComp.Sort(true);

                for (var i = 0; i < Children.Count; i++)
                {
                    var otherChildIndex = otherComp.Children.BinarySearch(Children[i]);
                    if (otherChildIndex < 0)
                    {
                        Children.RemoveAt(i--);
                        continue;                        
                    }
                }
                foreach (var otherChild in otherComp.Children.Cast<Component>())
                {
                    otherChild.Parent = this;
                    var thisChildIndex = Children.BinarySearch(otherChild);
                    if (thisChildIndex < 0)
                    {
                        InsertChild(otherChild);
                        otherChild.RecreatePath();
                        continue;
                    }

                    var thisChild = Children[thisChildIndex];
                    thisChild.CopyMembersFrom(otherChild);
                    thisChild.RecreatePath();
                    if (thisChild is Composite thisComp)
                        thisComp.DeepCopyMembersFrom(otherChild);
                }
            }
        }

        /// <summary>
        /// Indicates whether the children must be sorted before accessing the children. Usually must be true only for deserialized objects.
        /// The property is set to false after sorting.
        /// </summary>
        internal bool NeedSorting
        {
            private get { return _needSorting; }
            set { _needSorting = value; }
        }

        public override bool IsModified
        {
            get { return _isModified; }
            internal set
            {
                lock (Gate)
                {
                    base.IsModified = value;
                    if (!_isModified)
                        foreach (var child in Children)
                            child.IsModified = false;
                }
            }
        }

        #region Public

        public override void RecreatePath()
        {
            lock (Gate)
            {
                base.RecreatePath();
                Children.Execute(child => child.RecreatePath());
            }
        }

        public bool HasChildren 
        {
            get { return ChildrenCounter > 0; }
        }

        private int ChildrenCounter
        {
            get
            {
                int counter;
                lock (Gate)
                {
                    counter = Children.Count;
                }

                return counter;
            }
        }

        /// <summary>
        /// Returns the index of child.
        /// </summary>
        /// <param name="child"> The component to find.</param>
        /// <returns> The index if found; otherwhise a negative number.</returns>
        public int GetChildIndex(Component child)
        {
            if (child==null)
                return -1;

            int index;
            lock (Gate)
            {
                CheckForSorting();
                index = Children.BinarySearch(child);
            }

            return index;
        }

        #endregion Public

        #region InternalVirtual

        /// <summary>
        /// Sorts the child components for binary search if <see cref="NeedSorting"/> is true.
        /// </summary>
        private void CheckForSorting()
        {
            lock (Gate)
            {
                if (NeedSorting)
                {
                    Children.Sort(Compare);
                    NeedSorting = false;
                }
            }
        }

        #endregion InternalVirtual

        #region Internal

        /// <exception cref="ArgumentNullException">Thrown when component is null.</exception>
        /// <exception cref="ArgumentException">Thrown when component is already inserted.</exception>
        internal void InsertChild(Component component)
        {
            if (component == null)
                throw new ArgumentNullException(nameof(component));

            lock (Gate)
            {
                CheckForSorting();

                var newName = CheckNameForChild(component.Name);
                if (!component.Name.Equals(newName, StringComparison.CurrentCultureIgnoreCase))
                    component.Name = newName;

                var index = Children.BinarySearch(component);
                if (index >= 0)
                    throw new ArgumentException("Component: " + component.Name + " was already inserted earlier in component: " + Name);

                Children.Insert(~index, component);
                component.RecreatePath();
                IsModified = true;
            }
        }        

        /// <exception cref="ArgumentNullException">Thrown when component is null.</exception>
        internal void RemoveChild(Component component)
        {
            if (component == null)
                throw new ArgumentNullException(nameof(component));

            lock (Gate)
            {
                CheckForSorting();

                var i = Children.BinarySearch(component);
                if (i < 0)
                    return;

                Children.RemoveAt(i);
                IsModified = true;
            }
        }

        /// <summary>
        /// Counts the amount of JVS objects represented by this component. This is used to estimate the amount of data that will be uploaded to the device.
        /// </summary>
        /// <param name="maxDataObjects">This is the maximum number of JVS objects to count. The counting is exited when this amount is reached.
        /// Negative numbers means that no maximum is set (unlimited count).</param>
        /// <returns>The number of JVS object that the component and its child components represent.</returns>
        public override int CountJvsObjects(int maxDataObjects)
        {
            lock (Gate)
            {
                CheckForSorting();
                var counter = 0;
                foreach (var comp in Children.Where(comp => comp != null))
                {
                    counter += comp.CountJvsObjects(maxDataObjects);

                    if (maxDataObjects < 0 || maxDataObjects > counter)
                        continue;
                    return counter;
                }
                return counter;
            }
        }

        #endregion Internal

        #region Search

        public IEnumerable<Component> GetEnumerableChildren()
        {
            lock (Gate)
            {
                if (Children.Count < 1)
                    yield break;

                CheckForSorting();

                foreach (var child in Children)
                    yield return child;
            }
        }

        public IEnumerable<Component> GetEnumerableDescendants()
        {
            lock (Gate)
            {
                foreach (var child in GetEnumerableChildren())
                {
                    yield return child;
                    if (child is Composite composite)
                        foreach (var descendant in composite.GetEnumerableDescendants())
                            yield return descendant;
                }
            }
        }

        /// <summary>
        /// Searches a descendant with full path name. The array fullPathName must include the self in the index 0 and the target child in the last element.
        /// </summary>
        /// <param name="fullPathName">The full path array of term names.</param>
        /// <param name="childType">The type of child to search for. This can be Component to indicate that either a Container or a Tag may be found.</param>
        /// <returns></returns>
        internal Component FindDescendant(IList<string> fullPathName, Type childType)
        {
            if (fullPathName == null || fullPathName.Count < 1)
                return null;

            lock (Gate)
            {
                if(Children.Count < 1)
                    return null;

                CheckForSorting();

                var parent = this;
                //goes through the in between path to find correct parent
                for (var i = 0; i < fullPathName.Count - 1; i++)
                {
                    parent = parent.SearchChildWithName<Directory>(fullPathName[i]);
                    if (parent == null)
                        return null;
                }
                
                // only tags or containers
                if (childType.Equals(typeof(Component)))
                {
                    var dir = parent.SearchChildWithName<Directory>(fullPathName[fullPathName.Count - 1]);
                    return dir ?? (Component)parent.SearchChildWithName<Control>(fullPathName[fullPathName.Count - 1]);
                }
                if (childType.Equals(typeof(Composite)))
                    return parent.SearchChildWithName<Directory>(fullPathName[fullPathName.Count - 1]);

                // otherwise finds it from the last parent
                return  parent.SearchChildWithName(fullPathName[fullPathName.Count - 1], childType);
            }
        }

        /// <summary>
        /// Searches a child with the specified name defined in type parameter. The type is used to distinguish between directories and controls.
        /// </summary>
        /// <typeparam name="TType">Data type of the search component.</typeparam>
        /// <param name="name">The name to search for.</param>
        /// <returns>The component found; otherwhise null.</returns>
        internal TType SearchChildWithName<TType>(string name) where TType : Component, new()
        {
            return SearchChildWithName(name, typeof(TType)) as TType;
        }
        
        /// <summary>
        /// Searches a child with specified name and child type. If the name and type corresponds to nothing, null is returned.
        /// </summary>
        /// <param name="name">The name to search for.</param>
        /// <param name="childType">The actual data type of the child to search for.</param>
        /// <returns></returns>
        internal Component SearchChildWithName(string name, Type childType)
        {
            lock (Gate)
            {
                if (Children.Count < 1 || string.IsNullOrEmpty(name))
                    return null;

                CheckForSorting();

                var index = Children.BinarySearch(CreateSearchItem(this, name, childType));

                return index > -1 ? Children[index] : null;
            }
        }

        internal HashSet<string> GetChildNames()
        {
            HashSet<string> hs;
            lock (Gate)
            {
                hs = new HashSet<string>(Children.Select(child => child.Name));
            }

            return hs;
        }

        private string CheckNameForChild(string preferedChildName)
        {
            string res;
            lock (Gate)
            {
                res = Classes.ComponentNameHandler.CheckName(GetChildNames(), preferedChildName, "New Component");
            }

            return res;
        }

        /// <summary>
        /// Sorts the child components for binary search.
        /// </summary>
        /// <param name="recursive">Indicates whether all composite children should be sorted also.</param>
        internal void Sort(bool recursive)
        {
            lock (Gate)
            {
                CheckForSorting();

                if (!recursive) return;
                foreach (var comp in Children.OfType<Composite>())
                    comp.Sort(true);
            }            
        }

        #endregion Search

        public bool IsAncestor(Component descendant)
        {
            if (descendant == null)
                return false;

            return descendant.Path.ContainsAncestor(this);
        }
    }
}
