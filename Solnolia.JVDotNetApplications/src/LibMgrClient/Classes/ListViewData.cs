/*
 * Holds the data behind a library list view: a root composite, the keyword set attached to it, and
 * the sorted list of matched components the view shows. Initialize attaches the keyword set and
 * builds ComponentList from the set's matches under Root, ordered by SortingOrder. Once attached,
 * the set's add, change, remove and rename events are forwarded per component to ImageView,
 * marshalled onto the view's thread when needed. One private lock object, Gate, serialises
 * swapping the keyword set, those forwarded updates and publishing the new list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Solnolia.Common.Components.Keywords;
using Solnolia.JetUtilityServer.LibraryManager.DataClasses;
using Solnolia.JVDotNetApplications.LibMgrClient.ViewClasses;
namespace Solnolia.JVDotNetApplications.LibMgrClient.Classes
{
    [ComVisible(false)]
    public class ListViewData
    {
        internal ListViewData()
        {
            // Gate must exist before KeywordSet is first set, because the setter and every event
            // handler lock on it.
            this.Gate = new object();
        }

        internal Composite Root { get; set; }

        internal JVSortingOrder SortingOrder { get; set; }

        internal string PathSeparator { get; set; }

        internal ImageView ImageView { get; set; }

        private object Gate { get; set; }

        internal List<Component> ComponentList { get; private set; }

        private KeywordSet _keywordSet;
        /// <summary>
        /// Setting an equal set again returns early so the handlers are not subscribed twice.
        /// Otherwise the old set's handlers are removed before the new ones are added, all under
        /// Gate so no forwarded update runs in the middle of the swap.
        /// </summary>
        internal KeywordSet KeywordSet
        {
            get { return this._keywordSet; }
            private set
            {
                if (this._keywordSet != null && this._keywordSet.Equals(value))
                    return;
                lock (Gate)
                {
                    this.DetachFromKeywordSetEvents();
                    this._keywordSet = value;
                    this.AttachToKeywordSetEvents();
                }
            }
        }

        internal bool HasFolderUpItem { get { return this.FolderupItem != null; } }

        internal int FolderUpItemsCount { get { return (this.FolderupItem != null) ? 1 : 0; } }

        /// <summary>
        /// Gives the parent of Root as an extra folder-up entry only while a keyword set is
        /// attached and reports Empty. With no Root, no set or a non-empty set it is null, so
        /// FolderUpItemsCount is 0 and HasFolderUpItem is false. A Root with no parent also reads
        /// as no item.
        /// </summary>
        internal Composite FolderupItem
        {
            get
            {
                return (this.Root != null) && (this.KeywordSet != null) && this.KeywordSet.Empty
                    ? this.Root.Parent
                    : null;
            }
        }

        /// <summary>
        /// Does nothing when no set is attached; the setter calls it before the field changes, so
        /// the handlers come off the old set.
        /// </summary>
        private void DetachFromKeywordSetEvents()
        {
            if (this.KeywordSet == null) return;
            this.KeywordSet.ComponentsAdded -= this.KeywordSetComponentsAdded;
            this.KeywordSet.ComponentsChanged -= this.KeywordSetComponentsChanged;
            this.KeywordSet.ComponentsRemoved -= this.KeywordSetComponentsRemoved;
            this.KeywordSet.ComponentsRenamed -= this.KeywordSetComponentsRenamed;
        }

        private void AttachToKeywordSetEvents()
        {
            if (this.KeywordSet == null) return;
            this.KeywordSet.ComponentsAdded += this.KeywordSetComponentsAdded;
            this.KeywordSet.ComponentsChanged += this.KeywordSetComponentsChanged;
            this.KeywordSet.ComponentsRemoved += this.KeywordSetComponentsRemoved;
            this.KeywordSet.ComponentsRenamed += this.KeywordSetComponentsRenamed;
        }

        /// <summary>
        /// All four handlers follow one pattern: nothing happens until the view's window handle
        /// exists, then the matching ImageView method is called for each component of type
        /// Component, queued with BeginInvoke when raised off the view's thread. BeginInvoke
        /// returns at once, so Gate can be released before the view performs the update.
        /// </summary>
        private void KeywordSetComponentsRenamed(KeywordSet keywordSet, IEnumerable<IComponent> components)
        {
            // Don't try to update/invoke until the control is visible
            if (this.ImageView == null || !this.ImageView.IsHandleCreated) return;
            lock (Gate)
            {
                foreach (var comp in components.OfType<Component>())
                    if (this.ImageView.InvokeRequired)
                        this.ImageView.BeginInvoke(new Action<Component>(this.ImageView.RenameComponent), comp);
                    else
                        this.ImageView.RenameComponent(comp);
            }
        }

        private void KeywordSetComponentsRemoved(KeywordSet keywordSet, IEnumerable<IComponent> components)
        {
            // Don't try to update/invoke until the control is visible
            if (this.ImageView == null || !this.ImageView.IsHandleCreated) return;
            lock (Gate)
            {
                foreach (var comp in components.OfType<Component>())
                    if (this.ImageView.InvokeRequired)
                        this.ImageView.BeginInvoke(new Action<Component>(this.ImageView.RemoveComponent), comp);
                    else
                        this.ImageView.RemoveComponent(comp);
            }
        }

        private void KeywordSetComponentsChanged(KeywordSet keywordSet, IEnumerable<IComponent> components)
        {
            // Don't try to update/invoke until the control is visible
            if (this.ImageView == null || !this.ImageView.IsHandleCreated) return;
            lock (Gate)
            {
                foreach (var comp in components.OfType<Component>())
                    if (this.ImageView.InvokeRequired)
                        this.ImageView.BeginInvoke(new Action<Component>(this.ImageView.UpdateComponent), comp);
                    else
                        this.ImageView.UpdateComponent(comp);
            }
        }

        private void KeywordSetComponentsAdded(KeywordSet keywordSet, IEnumerable<IComponent> components)
        {
            // Don't try to update/invoke until the control is visible
            if (this.ImageView == null || !this.ImageView.IsHandleCreated) return;
            lock (Gate)
            {
                foreach (var comp in components.OfType<Component>())
                    if (this.ImageView.InvokeRequired)
                        this.ImageView.BeginInvoke(new Action<Component>(this.ImageView.InsertComponent), comp);
                    else
                        this.ImageView.InsertComponent(comp);
            }
        }

        /// <summary>
        /// ImageView and Root must be set first, since the progress calls use ImageView and the
        /// match starts at Root. A null set returns without touching ComponentList or the attached
        /// set.
        /// </summary>
        internal void Initialize(KeywordSet keywordSet)
        {
            if (keywordSet == null) return;
            // the list is worked out before this lock is taken: it takes the library's lock, which a library command
            // holds while its events wait for this one
            this.ImageView.UpdateProgressBar(14);
            this.KeywordSet = keywordSet;
            this.ImageView.UpdateProgressBar(19);
            var componentList = this.KeywordSet.GetMatchedDescendants(Root).ToList();
            this.ImageView.UpdateProgressBar(31);
            // SortingOrder serves as the comparer; sorting the local list here keeps that work
            // outside Gate as well.
            componentList.Sort(this.SortingOrder);
            this.ImageView.UpdateProgressBar(59);
            // Only the reference swap is guarded, so code holding Gate sees either the old list or
            // the complete sorted one.
            lock (this.Gate)
                this.ComponentList = componentList;
        }
    }
}
