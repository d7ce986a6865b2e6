/*
 * Copies or moves components under a parent composite through the client library manager. It
 * returns false for a null argument, an empty list or any exception, and exceptions are written to
 * the trace.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Solnolia.JetUtilityServer.LibraryManager.DataClasses;

namespace Solnolia.JVDotNetApplications.LibMgrClient.Classes
{
  [ComVisible(false)]
  internal static class CopyOrMoveComponentsHandler
  {
    internal static bool CopyOrMoveComponents(Composite parentComponent, List<Component> components, bool moveComponents, ClientLibraryManager libraryManager)
    {
      if(parentComponent == null || components == null || components.Count < 1 || libraryManager == null)
      {
        return false;
      }

      try
      {
        if(moveComponents)
        {
          // A move skips the demo-version check that the copy path applies.
          return libraryManager.Move(parentComponent, components);
        }

        // Because && short-circuits, Copy runs only when AllowDemoVersionCopy returns true.
        return libraryManager.ClientState.AllowDemoVersionCopy(parentComponent, components) && libraryManager.Copy(parentComponent, components);

      }
      catch(Exception ex)
      {
        Trace.WriteLine(ex.ToString());
      }

      return false;
    }
  }
}
