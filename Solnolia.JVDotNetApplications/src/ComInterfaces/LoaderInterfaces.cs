/*
 * The COM interfaces through which the native IDE drives the library manager pane, its configuration
 * page and the device update dialog. Members are declared again on each interface, as COM interop
 * exposes only the members an interface declares itself.
 */
using System;
using System.Runtime.InteropServices;
using Solnolia.Common.COM;
using Solnolia.Controls.GuiThread;

namespace Solnolia.JVDotNetApplications.ComInterfaces
{
#pragma warning disable 108
    [Guid("5FFB19F3-17AD-44FA-9CA8-052AF9667830")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComVisible(true)]
    public interface ILibMgrClientLoader : IWindowFormsLoader, IComObjectLoader, IDisposable
    {
        IntPtr CreateAndShowDotNetWindow(IntPtr parentWnd);
        void Dispose();
        void Initialize();
        void SetComSink(IntPtr iUnknownSinkPtr);
        void OnWindowDocking();
        void OnWindowFloating();
    }

    [Guid("E0148C60-FA33-4978-B061-C840444C4372")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComVisible(true)]
    public interface ILibMgrClientConfigLoader : IWindowFormsLoader, IComObjectLoader, IDisposable
    {
        IntPtr CreateAndShowDotNetWindow(IntPtr parentWnd);
        void Dispose();
        void Initialize();
        void SetComSink(IntPtr iUnknownSinkPtr);
        void BringWindowToFront();
        void SaveConfiguration();
    }

    [Guid("3AE23C09-9FA9-407C-9F75-B64C0B410089")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComVisible(true)]
    public interface IUpdateDeviceLoader : IWindowFormsLoader, IComObjectLoader, IDisposable
    {
        int CreateAndShowDotNetDialog(IntPtr parentHwnd);
        void Dispose();
        void Initialize();
        void SetComSink(IntPtr iUnknownSinkPtr);
    }
#pragma warning restore 108
}
