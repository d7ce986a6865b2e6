/*
 * Adds a list of components under a target composite, either as clones or by moving the originals.
 * Execute takes the target's Gate and runs two phases. CollectActions walks the input, asks the
 * user through a copy dialog when the target already has a child with the same name and type, and
 * sorts each component into the ToRemove, ToAdd, ToAddAndUpdate and ToChange lists.
 * UpdateDataAndSendEvents then applies those lists and raises the events. Collection changes
 * nothing, so an exception during it leaves the target untouched.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Solnolia.Common.Components.Extensions;
using Solnolia.JetUtilityServer.LibraryManager.DataClasses;
using Solnolia.JetUtilityServer.LibraryManager.ViewClasses;

namespace Solnolia.JetUtilityServer.LibraryManager.Commands
{
    /// <summary>
    /// Commandclass used to add a component.
    /// </summary>
    internal class CmdAddComponents : CmdLibraryManager
    {
        #region Properties

        #region Internal

        /// <summary>
        /// Target Component to which components should be added.
        /// </summary>
        internal Composite Target
        {
            private get { return Context as Composite; }
            set { Context = value; }
        }

        /// <summary>
        /// Components, which should be added to the target-Component.
        /// </summary>
        internal IList<Component> Components
        {
            private get;
            set;
        }

        /// <summary>
        /// Defines if the given components should be copied or moved.
        /// </summary>
        internal bool MoveComponents
        {
            private get;
            set;
        }

        /// <summary>
        /// To show dialogs a ParentWindow is needed. 
        /// </summary>
        internal IntPtr ParentWindow
        {
            private get;
            set;
        }

        #endregion

        #region Private

        /// <summary>
        /// Clones from copy mode that only need inserting.
        /// </summary>
        private List<Component> ToAdd
        {
            get;
            set;
        }

        /// <summary>
        /// Components moved from another parent; they are removed from there, inserted here and
        /// then get their path rebuilt.
        /// </summary>
        private List<Component> ToAddAndUpdate
        {
            get;
            set;
        }

        /// <summary>
        /// Existing children being replaced, plus moved components leaving their old parent.
        /// </summary>
        private List<Component> ToRemove
        {
            get;
            set;
        }

        /// <summary>
        /// Moved components whose parent already is the target; these are only reported as changed.
        /// </summary>
        private List<Component> ToChange
        {
            get;
            set;
        }

        #endregion

        #endregion Properties

        #region Methods

        #region Private

        /// <summary>
        /// Inserts the component into the target.
        /// </summary>
        private void InsertComponent(Component component)
        {
            component.Parent = Target;
            Target.InsertChild(component);
        }

        #endregion Private

        #region Override

        /// <summary>
        /// Executes the CmdAddComponents.
        /// </summary>
        public override void Execute()
        {
            try
            {
                // A null list ends the command before any list is created or any lock is taken.
                if (Components == null)
                    return;

                // Each run starts with fresh lists, so nothing collected by an earlier Execute is
                // applied again.
                ToChange = new List<Component>(Components.Count);
                ToRemove = new List<Component>(Components.Count);
                ToAdd = new List<Component>(Components.Count);
                ToAddAndUpdate = new List<Component>(Components.Count);

                // The Gate stays held across both phases, including while the copy dialog waits
                // for the user.
                lock (Target.Gate)
                {
                    CollectActions();
                    UpdateDataAndSendEvents();
                }
            }
            catch (Exception e)
            {
                // Errors are traced and not rethrown, so the caller gets no sign of failure.
                LibraryManager.LibTracer.TraceEvent(TraceEventType.Error, 0, e.ToString());
            }
        }

        #endregion Override

        private void CollectActions()
        {
            // Seeded with a single-item action so that the first name conflict always opens the
            // dialog.
            CopyAction _lastCopyAction = CopyAction.SaveBothSingle;

            foreach (var currentComponent in this.Components)
            {
                Component existingComponent = this.Target.SearchChildWithName(currentComponent.Name, currentComponent.GetType());

                // Moving a component into the parent it already sits in finds the component itself
                // by name; that is not treated as a conflict.
                if (existingComponent == null || (MoveComponents && ReferenceEquals(existingComponent, currentComponent)))
                {
                    HandleComponent(currentComponent);
                }
                else
                {
                    // After the user picks an "All" action, later conflicts reuse it without a
                    // dialog. For example, with A, B and C where A and C clash and ReplaceAll is
                    // picked for A, C is replaced without asking.
                    if (!LastActionConcernsFollowing(_lastCopyAction))
                    {
                        _lastCopyAction = LibraryManager.DlgHandler.ShowCopyDlg(this.ParentWindow, this.Target, currentComponent);
                        // Cancel stops the loop, but the actions already collected for earlier
                        // components are still applied.
                        if (_lastCopyAction == CopyAction.CancelCopy)
                            break;
                    }

                    HandleAction(_lastCopyAction, currentComponent, existingComponent);
                }
            }
        }

        private static bool LastActionConcernsFollowing(CopyAction action)
        {
            switch (action)
            {
                case CopyAction.SaveBothAll:
                case CopyAction.ReplaceAll:
                case CopyAction.DiscardAll:
                    return true;
                default:
                    return false;
            }
        }

        private void HandleAction(CopyAction action, Component component, Component targetComponent)
        {
            switch (action)
            {
                case CopyAction.ReplaceSingle:
                case CopyAction.ReplaceAll:
                    // Replacing an existing library is refused; the exception ends collection and
                    // is traced by Execute.
                    if (targetComponent is Library)
                        throw new NotSupportedException("It is not allowed to move a library!");
                    // The existing child is queued for removal, and the incoming component is then
                    // handled like one without a conflict.
                    ToRemove.Add(targetComponent);
                    HandleComponent(component);
                    break;

                // Keeps the existing child and handles the incoming one as if there were no
                // conflict.
                case CopyAction.SaveBothSingle:
                case CopyAction.SaveBothAll:
                    HandleComponent(component);
                    break;

                case CopyAction.DiscardSingle:
                case CopyAction.DiscardAll:
                    break;

                default:
                    throw new ApplicationException("CmdAddComponents.Execute");
            }
        }
        private void UpdateDataAndSendEvents()
        {
            // Removal runs before insertion, so a replaced child leaves the target before its
            // same-named replacement goes in.
            if (this.ToRemove.Count > 0)
                CommandHandler.Remove(this.ToRemove).Execute();
            // Moved components are inserted first and then have their path rebuilt.
            if (this.ToAddAndUpdate.Count > 0)
                this.ToAddAndUpdate.Do(InsertComponent).Execute(comp => comp.RecreatePath());
            if (this.ToAdd.Count > 0)
                this.ToAdd.Execute(InsertComponent);

            // Clones and moved-in components share one added event; ToChange components get a
            // changed event instead.
            if (this.ToAdd.Count + ToAddAndUpdate.Count > 0)
                LibraryManager.OnComponentsAdded(this.ToAdd.Union(ToAddAndUpdate).ToList());
            if (this.ToChange.Count > 0)
                LibraryManager.OnComponentsChanged(this.ToChange);
        }

        private void HandleComponent(Component component)
        {
            if (MoveComponents)
            {
                // Libraries cannot be moved; copy mode has no such check.
                if (component is Library)
                    throw new ApplicationException("It is not allowed to move a Library");
                // The moved component's own Gate is locked inside the target's Gate, which Execute
                // already holds.
                lock (component.Gate)
                    if (Target.Equals(component.Parent))
                    {
                        ToChange.Add(component);
                    }
                    else
                    {
                        ToRemove.Add(component);
                        ToAddAndUpdate.Add(component);
                    }
            }
            else
            {
                // Copy mode queues a clone and leaves the original where it is.
                ToAdd.Add(component.Clone());
            }
        }

        #endregion Methods
    }
}
