/*
 * Declares the IUnknown-based COM interfaces through which the native host drives the hardware and
 * workspace view loaders. Each interface has its own GUID.
 */
namespace Solnolia.JVWorkspaceView
{
    using System;
    using System.Runtime.InteropServices;
    using Solnolia.Common.COM;
    using Solnolia.Controls.GuiThread;

    /// <summary>
    /// COM interface of the hardware view loader
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("88996583-7870-4482-9C82-2DA2FC22A681")]
    [ComVisible(true)]
    public interface IJVHardwareViewLoader : IWindowFormsLoader, IComObjectLoader, IDisposable
    {
        /// <summary>
        /// Members are declared again here because COM interop exposes only members declared
        /// directly on an interface, not inherited ones. Their order fixes the vtable layout the
        /// native caller must match.
        /// </summary>
        IntPtr CreateAndShowDotNetWindow(IntPtr parentHwnd);
        void Dispose();
        void Initialize();
        /// <summary>
        /// The sink arrives as a raw IUnknown pointer.
        /// </summary>
        void SetComSink(IntPtr iUnknownSinkPtr);
    }

    /// <summary>
    /// COM interface of the workspace view loader
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComVisible(true)]
    [Guid("113BCD0F-4BFD-4647-85C9-9ADB53B4A85E")]
    public interface IJVWorkspaceViewLoader : IWindowFormsLoader, IComObjectLoader, IDisposable
    {
        /// <summary>
        /// Same members in the same order as the hardware loader interface, under a different GUID.
        /// </summary>
        IntPtr CreateAndShowDotNetWindow(IntPtr parentHwnd);
        void Dispose();
        void Initialize();
        void SetComSink(IntPtr iUnknownSinkPtr);
    }
}
