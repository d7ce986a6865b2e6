/*
 * Renames a component or a library after passing the requested name through
 * ComponentNameHandler.CheckName. It then rebuilds the component's path, resorts non-library
 * siblings and raises a renamed event.
 */
using System;
using System.Diagnostics;
using Solnolia.Common.Components.Reflection;
using Solnolia.JetUtilityServer.LibraryManager.Classes;
using Solnolia.JetUtilityServer.LibraryManager.DataClasses;

namespace Solnolia.JetUtilityServer.LibraryManager.Commands
{
    /// <summary>
    /// Commandclass used to rename a component.
    /// </summary>
    internal class CmdRenameComponent : CmdLibraryManager
    {
        #region Properties

        /// <summary>
        /// NewName to which the component should be renamed to.
        /// </summary>
        public string NewName
        {
            private get;
            set;
        }

        /// <summary>
        /// Component which should be renamed.
        /// </summary>
        public Component Component
        {
            private get { return Context as Component; }
            set { Context = value; }
        }

        #endregion Properties

        #region Methods

        #region Override

        /// <summary>
        /// Executes the CmdRenameComponent.
        /// </summary>
        public override void Execute()
        {
            try
            {
                lock (Component.Gate)
                {
                    Library library;
                    // Libraries are checked against every library name known to LibraryManager;
                    // other components are checked only against their siblings' names.
                    var newName = (library = Component as Library) != null
                        ? ComponentNameHandler.CheckName(LibraryManager.LibraryNames, NewName, Component.ToDescription())
                        : ComponentNameHandler.CheckName(Component.Parent.GetChildNames(), NewName, Component.ToDescription());
                    // A library's file gets DeleteLibrary only when CheckName returned a name
                    // other than the requested one.
                    if (library != null && !newName.Equals(NewName))
                        library.File.DeleteLibrary();
                    Component.Name = newName;

                    // Runs after Name is assigned, so it sees the new name.
                    Component.RecreatePath();

                    // Only non-library components are resorted in their parent, using Sort(false).
                    if (library == null)
                        Component.Parent.Sort(false);
                }
                // The event is raised after the lock has been released.
                LibraryManager.OnComponentsRenamed(new[] { Component });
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
