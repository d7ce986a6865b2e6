/*
 * Each factory method only builds a command and fills its properties; nothing runs until the
 * caller executes the command in a task or transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solnolia.Common.Components.CommandTaskHandler;
using Solnolia.Common.Components.Extensions;
using Solnolia.JetUtilityServer.LibraryManager.DataClasses;

namespace Solnolia.JetUtilityServer.LibraryManager.Commands
{
    /// <summary>
    /// Creates the commands of the library manager, ready to run in a task or a transaction.
    /// </summary>
    internal static class CommandHandler
    {
        internal static Command Write(Library library)
        {
            // The write command takes a sequence of libraries, so the single library is passed
            // through ToEnumerable.
            return new CmdWriteLibrary { Libraries = library.ToEnumerable() };
        }

        internal static Command Load(Library library, bool reload)
        {
            return new CmdLoadLibrary { Library = library, Reload = reload };
        }

        internal static Command AddComponents(Composite target, IEnumerable<Component> components, bool moveComponents, IntPtr parentWindow)
        {
            // The components are copied with ToList now, so later changes to the caller's sequence
            // don't reach the command; null stays null.
            return new CmdAddComponents
            {
                Target = target,
                Components = components == null ? null : components.ToList(),
                MoveComponents = moveComponents,
                ParentWindow = parentWindow
            };
        }

        internal static Command Remove(IEnumerable<Component> components)
        {
            // The sequence is passed as given, not copied, and is enumerated only when the command
            // uses it.
            return new CmdRemoveComponents { Components = components };
        }

        internal static Command ChangeName(Component component, string newName)
        {
            return new CmdRenameComponent { Component = component, NewName = newName };
        }

        internal static Command Export(Library library, string exportFilePath)
        {
            return new CmdExportLibrary { Library = library, ExportFilePath = exportFilePath };
        }

        internal static Command Import(Library library, string importFilePath)
        {
            return new CmdImportLibrary { Library = library, ImportFilePath = importFilePath };
        }

        internal static Command Dispose(Library library)
        {
            return new CmdDisposeLibrary { Library = library };
        }

        internal static Command<TType> FindComponent<TType>(string[] splittedFullPathName, Action<TType> resultAction, TimeSpan waitForInitializationTime) where TType : Component
        {
            // The first path name is the library and the rest lead down to the component. The
            // result comes back both from Execute and through resultAction; it is null if nothing
            // is found or an error is traced.
            return new CmdFindComponent<TType>
            {
                PathNames = splittedFullPathName,
                ResultAction = resultAction,
                WaitForInitializationTime = waitForInitializationTime
            };
        }
    }
}
