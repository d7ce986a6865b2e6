using System;
using System.Runtime.InteropServices;

namespace Solnolia.JVDotNetApplications.JetTagDB.CompilerHelper
{
    /// <summary>
    /// Delegate void LogDelegate(int id, params object[] paramList);
    /// </summary>
    [ComVisible(false)]
    public delegate void LogDelegate(int id, params object[] paramList);
}
