/*
 * Stand-in for the IDE's native compiler events interface (IERCompilerDotNetEventsNative, C++), which
 * 005's ERCompilerDotNetEventsManagedWrapper holds as a pointer and to which it passes the compiler's
 * callbacks. The IDE is not rebuilt: here the "native" interface is a block of unmanaged memory that
 * holds a handle to the host's events object (an IJvsCallback), and each call is passed on to it.
 */
using System;
using System.Runtime.InteropServices;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.JVERCompilerDotNet;
using Solnolia.JVManagedComponentsLoader.ERCompilerDotNet;

public struct IERCompilerDotNetEventsNative
{
    private IntPtr _events;

    /// <summary>
    /// What the IDE's native half of the loader does: it wraps its interface for the events object and
    /// sets the wrapper as the compiler's callback.
    /// </summary>
    public static unsafe void Connect(IJvsCallback events)
    {
        var native = (IERCompilerDotNetEventsNative*)Marshal.AllocHGlobal(sizeof(IERCompilerDotNetEventsNative));
        native->_events = GCHandle.ToIntPtr(GCHandle.Alloc(events));
        JverCompiler.Instance.JvsCallback.WrappedCallback = new ERCompilerDotNetEventsManagedWrapper(native);
    }

    private IJvsCallback Events
    {
        get { return (IJvsCallback)GCHandle.FromIntPtr(_events).Target; }
    }

    public void SetPlatform(int platformId) { Events.SetPlatform(platformId); }
    public string QueryInfo(string query) { return Events.QueryInfo(query); }
    public void LogInfo(LogInfoType type, string text, int objectId) { Events.LogInfo(type, text, objectId); }
    public string Base64Decode(string text) { return Events.Base64Decode(text); }
    public string GetCommServiceInfo(CallBackInfo info, string data) { return Events.GetCommServiceInfo(info, data); }
    public void SetErrorCount(int errorCount) { Events.SetErrorCount(errorCount); }
    public int FindTransparentColor(string imageFilePath) { return Events.FindTransparentColor(imageFilePath); }
    public string GetCompilerSettings() { return Events.GetCompilerSettings(); }
}
