/*
 * Removes components, deleting libraries outright and grouping all other components by their
 * owning library. Each library in the input is deleted and announced at once. The grouped
 * components are then removed per library through CmdRemoveLibraryComponents, and that library is
 * written once. For example, X and Y from L1 and Z from L2 give two groups, so L1 and L2 are each
 * written a single time.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Solnolia.JetUtilityServer.LibraryManager.DataClasses;

namespace Solnolia.JetUtilityServer.LibraryManager.Commands
{
    /// <summary>
    /// Commandclass used to remove Components.
    /// </summary>
    internal class CmdRemoveComponents : CmdLibraryManager
    {
        #region Fields

        /// <summary>
        /// Maps each owning library to the components to remove from it, kept in input order.
        /// </summary>
        private readonly Dictionary<Library, List<Component>> _libraryComponents = new Dictionary<Library, List<Component>>();

        #endregion Fields

        #region Properties

        /// <summary>
        /// Collection with Components which should be removed. 
        /// </summary>
        public IEnumerable<Component> Components
        {
            private get { return Context as IEnumerable<Component>; }
            set { Context = value; }
        }

        #endregion Properties

        #region Methods

        #region Override

        /// <summary>
        /// Executes the CmdRemoveComponents.
        /// </summary>
        public override void Execute()
        {
            try
            {
                if (this.Components == null)
                    return;

                foreach (var component in this.Components)
                {
                    if (component is Library)
                    {
                        // Libraries skip grouping; each one gets its own removed event right after
                        // deletion.
                        LibraryManager.DeleteLibrary(component as Library);
                        LibraryManager.OnComponentsRemoved(new[] { component });
                        continue;
                    }
                    if (_libraryComponents.TryGetValue(component.Library, out var components))
                        components.Add(component);
                    else
                        _libraryComponents.Add(component.Library, new List<Component> { component });
                }

                foreach (var library in _libraryComponents)
                {
                    // Removal and writing for one library both happen under a single lock on that
                    // library object.
                    lock (library.Key)
                    {
                        new CmdRemoveLibraryComponents { Components = library.Value }.Execute();
                        CommandHandler.Write(library.Key).Execute();
                    }
                }
            }
            catch (Exception e)
            {
                LibraryManager.LibTracer.TraceEvent(TraceEventType.Error, 0, e.ToString());
            }
        }

        #endregion Override

        #endregion Methods
    }
}
