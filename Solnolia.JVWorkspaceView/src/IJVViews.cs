/*
 * The contracts of the two tree views and of the sinks their loaders hand them. The views are
 * driven through IJVView by the workspace controller; the workspace view adds bookmarks, the
 * properties dialog and the selection of an object context. The loader sinks are the host's
 * objects as SetComSink gave them; the views keep them and call nothing on them.
 */
namespace Solnolia.JVWorkspaceView
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using Solnolia.Common.Contracts.Workspace;
    using Solnolia.JVWorkspace;

    /// <summary>
    /// The workspace tree as the controller sees it
    /// </summary>
    [ComVisible(false)]
    public interface IJVWorkspaceView : IJVView
    {
        void DoBookmarkToggle();
        void DoBookmarkNext(bool bDown);
        void DoDeleteAllBookmarks();
        void ShowPropertiesDlg(JVWorkspaceItemBase item);
        void SelectObjectContext(JVProjectItem project, List<IntPtr> context);
    }

    /// <summary>
    /// The hardware tree as the controller sees it
    /// </summary>
    [ComVisible(false)]
    public interface IJVHardwareView : IJVView
    {
    }

    /// <summary>
    /// Sink of the workspace view loader, implemented by the host
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IJVWorkspaceViewLoaderSink
    {
    }

    /// <summary>
    /// Sink of the hardware view loader, implemented by the host
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IJVHardwareViewLoaderSink
    {
    }
}
