using System;
using System.Diagnostics;
using System.Linq;
using Solnolia.Common.Components.CommandTaskHandler;
using Solnolia.JetUtilityServer.LibraryManager.DataClasses;

namespace Solnolia.JetUtilityServer.LibraryManager.Commands
{
    /// <summary>
    /// Commandclass used to find a component by the names along its path, the library name first.
    /// </summary>
    internal class CmdFindComponent<TType> : Command<TType> where TType : Component
    {
        /// <summary>
        /// The names along the path: library, directories, component.
        /// </summary>
        public string[] PathNames
        {
            private get { return Context as string[]; }
            set { Context = value; }
        }

        /// <summary>
        /// Gets the component found, or null.
        /// </summary>
        public Action<TType> ResultAction { private get; set; }

        /// <summary>
        /// How long to wait for the library manager to be initialized.
        /// </summary>
        public TimeSpan WaitForInitializationTime { private get; set; }

        /// <summary>
        /// Executes the CmdFindComponent.
        /// </summary>
        public override TType Execute()
        {
            TType result = null;
            try
            {
                if (PathNames != null && PathNames.Length > 0)
                {
                    var library = LibraryManager.Instance.GetLibrary(PathNames[0], WaitForInitializationTime);
                    result = library == null || PathNames.Length == 1
                        ? library as TType
                        : library.FindDescendant(PathNames.Skip(1).ToList(), typeof(TType)) as TType;
                }
            }
            catch (Exception e)
            {
                LibraryManager.LibTracer.TraceEvent(TraceEventType.Error, 0, e.ToString());
            }
            if (ResultAction != null) ResultAction(result);
            return result;
        }
    }
}
