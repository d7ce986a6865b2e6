/*
 * Removes a set of components from their parent composites, then reports the removed ones to
 * LibraryManager.OnComponentsRemoved in a single call. The components arrive through Components,
 * which stores them in the inherited Context, and Execute walks them with RemoveComponent.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Solnolia.Common.Components.Extensions;
using Solnolia.JetUtilityServer.LibraryManager.DataClasses;

namespace Solnolia.JetUtilityServer.LibraryManager.Commands
{
    /// <summary>
    /// The Command for Removing a component
    /// </summary>
    /// <seealso cref="Solnolia.JetUtilityServer.LibraryManager.Commands.CmdLibraryManager" />
    class CmdRemoveLibraryComponents :CmdLibraryManager
    {
        #region Fields

        /// <summary>
        /// Never cleared, so it accumulates across repeated Execute calls on the same instance.
        /// </summary>
        private readonly List<Component> _removedComponentsList = new List<Component>();

        #endregion

        #region Properties

        /// <summary>
        /// The Components that sould be removed
        /// </summary>
        public IEnumerable<Component> Components
        {
            // A Context that is not an IEnumerable<Component> reads as null, and Execute then does
            // nothing.
            private get { return Context as IEnumerable<Component>; }
            set { Context = value; }
        }

        #endregion
        #region Public Methods

        /// <summary>
        /// Executes the Command
        /// </summary>
        override public void Execute()
        {
            try
            {
                if (Components != null)
                {
                    Components.Execute(RemoveComponent);
                    // Runs only after every component has been handled. An exception part-way is
                    // traced and the notification is skipped, but the removals already made stay
                    // done.
                    LibraryManager.OnComponentsRemoved(_removedComponentsList);
                }
            }
            catch (Exception ex)
            {
                LibraryManager.LibTracer.TraceEvent(TraceEventType.Error, 0, ex.ToString());
            }
        }

        #endregion
        #region Private Methods

        /// <summary>
        /// Removes the given component
        /// </summary>
        /// <param name="component">The component.</param>
        private void RemoveComponent(Component component)
        {
            if (component == null)
            {
                return;
            }

            // Library objects are top level and are never detached, and they are not added to the
            // list either.
            lock (component.Gate)
            {
                // Dont remove any library top level compoment
                if (component is Library)
                {
                    return;
                }
                component.Parent.RemoveChild(component);

                // A component listed twice in the input is reported only once.
                if (!_removedComponentsList.Contains(component))
                {
                    _removedComponentsList.Add(component);
                }
            }
        }

        #endregion

    }
}
