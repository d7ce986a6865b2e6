/*
 * Connects the library client view to the shared LibraryManager singleton. Each library operation
 * gets a JvsContext built from the persisted view state. Dragged component data is sent as a BSTR
 * through a COM callback sink to the host, which returns component XML before a control is
 * created. The host window handle is resolved on the view's thread when needed and cached.
 * Dispose, serialized by a lock, releases the view state and the clipboard and drag-and-drop
 * handlers and clears the view and sink references.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using Solnolia.Common.COM;
using Solnolia.Common.Components.CommandTaskHandler;
using Solnolia.Common.Components.Keywords;
using Solnolia.Controls.GuiThread;
using Solnolia.JetUtilityServer.LibraryManager;
using Solnolia.JetUtilityServer.LibraryManager.Classes;
using Solnolia.JetUtilityServer.LibraryManager.DataClasses;
using Solnolia.JVDotNetApplications.LibMgrClient.Commands;
using Solnolia.JVDotNetApplications.LibMgrClient.ViewClasses;
using System.Text;
using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace Solnolia.JVDotNetApplications.LibMgrClient.Classes
{
    [System.Runtime.InteropServices.ComVisible(false)]
    internal sealed class ClientLibraryManager : IDisposable
    {
        /// <summary>
        /// Lock object taken only by Dispose; no other member here synchronizes on it.
        /// </summary>
        readonly object _sync = new object();

        private LibraryClientView _view;

        #region ICleanup Members

        /// <summary>
        /// <inheritdoc cref="ICleanup.Disposed"/>
        /// </summary>
        private bool Disposed { get; set; }

        #endregion

        #region IView Members

        /// <summary>
        /// <inheritdoc cref="IView.View"/>
        /// </summary>
        public LibraryClientView View
        {
            get
            {
                return _view;
            }
            internal set
            {
                // Each non-null view gets newly built clipboard and drag-and-drop handlers bound
                // to it; assigning null, as Dispose does, leaves the current handlers untouched.
                _view = value;
                if (_view != null)
                {
                    ClipboardHandler = new ClipboardHandler(View);
                    DnDHandler = new DragNDropHandler(View);
                }
            }
        }
        #endregion

        /// <summary>
        /// Creates a new JvsContext provding informations like author or company.
        /// </summary>
        /// <returns>Returns a JvsContext that can be used for Library Manager actions.</returns>
        internal JvsContext CreateContext()
        {
            // Every call builds a fresh context, so changes to author, company or path delimiter
            // in the view state apply to the next operation.
            var context = new JvsContext { Author = ClientState.Author, Company = ClientState.Company, PathSeparator = ClientState.ActualUsedState.PathDelimiter };
            // The host window handle is attached only when controls should open their
            // configuration automatically; reading JvsHwnd can touch View, so a view must be set
            // in that case.
            if (ClientState.OpenControlConfigAutomatically)
            {
                context.JvsHwnd = JvsHwnd;
            }

            return context;
        }

        /// <summary>
        /// The com SINK to the running JetVision. This is needed to get the current window handle.
        /// </summary>
        internal IJVSCallbackSink ComSink { get; set; }

        #region ctor

        public ClientLibraryManager()
        {
            // The sink is read from the GUI thread's static callback sink at construction time,
            // together with a new view state.
            var guiInstance = GuiThread.JVSCallbackSink;

            ComSink = guiInstance;
            ClientState = new LibMgrViewState();
        }
        #endregion

        #region IDisposable implementation

        /// <summary>
        /// <inheritdoc cref="IDisposable.Dispose"/>
        /// </summary>
        public void Dispose()
        {
            // Each release step checks for null first, so a second Dispose call does no further
            // work.
            lock (_sync)
            {
                // The flag is only recorded; the release steps below run whether or not it was
                // already set.
                if (!Disposed)
                {
                    Disposed = true;
                }
                if (ClientState != null)
                {
                    ClientState.Dispose();
                    ClientState = null;
                }
                if (ClipboardHandler != null)
                {
                    ClipboardHandler.Dispose();
                    ClipboardHandler = null;
                }
                if (DnDHandler != null)
                {
                    DnDHandler.Dispose();
                    DnDHandler = null;
                }
                View = null;

                ComSink = null;
            }
        }

        #endregion

        #region IClientLibraryManager Members

        /// <summary>
        /// <inheritdoc cref="IClientLibraryManager.LibraryMgrClientState"/>
        /// </summary>
        internal LibMgrViewState ClientState { get; private set; }

        /// <summary>
        /// <inheritdoc cref="IClientLibraryManager.Libraries"/>
        /// </summary>
        public IEnumerable<Library> Libraries
        {
            get
            {
                // Blocks with no timeout until the singleton signals that initialization has
                // finished.
                LibraryManager.Instance.Initialized.WaitOne();
                // In the demo version only the default library is exposed, created on demand;
                // otherwise all libraries are returned.
                return ClientState.DemoVersion ? LibraryManager.Instance.GetOrCreateDefaultLibrary() : LibraryManager.Instance.Libraries;
            }
        }

        /// <summary>
        /// <inheritdoc cref="IClientLibraryManager.ClipboardHandler"/>
        /// </summary>
        internal ClipboardHandler ClipboardHandler { get; private set; }

        /// <summary>
        /// <inheritdoc cref="IClientLibraryManager.DragNDropHandler"/>
        /// </summary>
        internal DragNDropHandler DnDHandler { get; private set; }

        /// <summary>
        /// <inheritdoc cref="IClientLibraryManager.CreateControl"/>
        /// </summary>
        public void CreateControl(string dragDropStream, Image image, Composite parent)
        {
            try
            {
                // The sink turns the drag-drop string into component data and returns it as a
                // BSTR; a zero pointer is treated as failure.
                IntPtr nativeBstr = ComSink.getComponentStream(Marshal.StringToBSTR(dragDropStream));
                if (nativeBstr.Equals(IntPtr.Zero))
                {
                    throw new ApplicationException("Cannot receive ComponentStream Pointer!");
                }

                string componentData = Marshal.PtrToStringBSTR(nativeBstr);
                // The returned BSTR is copied into a managed string and then freed before the
                // control is created.
                Marshal.FreeBSTR(nativeBstr);
                CreateNewControl(parent, componentData, Control.GetPictureData(image));
            }
            catch (Exception ex)
            {
                // Any failure, including the zero-pointer case, is only traced; the caller gets no
                // result or error.
                Trace.WriteLine(ex.ToString());
            }
        }
        /// <summary>
        /// Silently does nothing for a null parent or blank component data, and stops if the
        /// demo-version check rejects the creation.
        /// </summary>
        private void CreateNewControl(Composite parent, string componentData, byte[] imageData)
        {
            if (parent == null)
            {
                return;
            }
            if (string.IsNullOrWhiteSpace(componentData))
            {
                return;
            }
                
            try
            {
                if (!ClientState.AllowDemoVersionCreation(parent, componentData))
                {
                    return;
                }
                LibraryManager.Instance.CreateNewControl(CreateContext(), parent, componentData, imageData);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Uses the given memory stream and the com sink to read (and retrieve) the information (xml) for the JvsComponentMgr.
        /// </summary>
        /// <param name="dragDropStream">A MemoryStream containing the dragged object data (as xml)</param>
        /// <returns>The component data as XML.</returns>
        internal string GetJvsComponentXml(MemoryStream dragDropStream)
        {
            // Returns null when the sink or the stream is missing, but an empty string when a
            // later step fails, so callers can tell the two cases apart.
            if (ComSink == null || dragDropStream == null)
            {
                return null;
            }

            IntPtr nativeString = IntPtr.Zero;
            IntPtr nativeBstr = IntPtr.Zero;
            StringBuilder result = null;
            try
            {
                // The stream is read from its current position as UTF-16 text; disposing the
                // reader also disposes the caller's stream.
                using (var sr = new StreamReader(dragDropStream, Encoding.Unicode))
                {
                    var dragDropString = sr.ReadToEnd();
                    nativeString = Marshal.StringToBSTR(dragDropString);
                    if (nativeString.Equals(IntPtr.Zero))
                    {
                        throw new ApplicationException("Cannot pin DragDropXMLString for Marshaling!");
                    }
                    
                    nativeBstr = ComSink.getComponentStream(nativeString);
                    if (nativeBstr.Equals(IntPtr.Zero))
                    {
                        throw new ApplicationException("Cannot recieve ComponentStream Pointer!");
                    }

                    result = new StringBuilder(Marshal.PtrToStringBSTR(nativeBstr));
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }
            finally
            {
                // Both BSTRs are freed only if they were allocated, so a failure partway through
                // still releases whatever was obtained, such as the input string when the sink
                // returned zero.
                if (!nativeBstr.Equals(IntPtr.Zero))
                {
                    Marshal.FreeBSTR(nativeBstr);
                }

                if (!nativeString.Equals(IntPtr.Zero))
                {
                    Marshal.FreeBSTR(nativeString);
                }
            }
            
            // Failure leaves result null, which maps to an empty string.
            return result == null ? string.Empty : result.ToString();
        }

        /// <summary>
        /// The window handle of the running JetVision process..
        /// </summary>
        private IntPtr JvsHwnd
        {
            get
            {
                // A non-zero cached handle is returned without touching the view.
                if (!_jvsHwnd.Equals(IntPtr.Zero))
                {
                    return _jvsHwnd;
                }
                // When called off the view's thread, the lookup is marshaled to it; a result that
                // is not an IntPtr yields zero.
                if (View.InvokeRequired)
                {
                    var deleg = new GetWindowHandleDelegate(InvokeGetWindowHandle);

                    var result = View.Invoke(deleg);
                    if ((result != null) && result.GetType().Equals(typeof(IntPtr)))
                    {
                        return (IntPtr)result;
                    }
                    return IntPtr.Zero;
                }

                return InvokeGetWindowHandle();
            }
        }

        /// <summary>
        /// Cached host window handle; it stays zero until a lookup succeeds, so each later call
        /// retries the lookup.
        /// </summary>
        private delegate IntPtr GetWindowHandleDelegate();
        IntPtr _jvsHwnd = IntPtr.Zero;
        private IntPtr InvokeGetWindowHandle()
        {
            if (!_jvsHwnd.Equals(IntPtr.Zero))
            {
                return _jvsHwnd;
            }
            var idA = IntPtr.Zero;
            var idB = IntPtr.Zero;
            try
            {
                // The handle is cached only when the process main window and the sink's window
                // agree; if they differ, zero is returned and nothing is cached.
                idA = Process.GetCurrentProcess().MainWindowHandle;
                idB = ComSink.GetJVSWindowHandle();
                if (idA.Equals(idB))
                {
                    _jvsHwnd = idB;
                }
            }
            catch
            {
                // If one lookup threw, whichever handle was obtained is kept. For example, if the
                // main window is found as 0x1234 and the sink call throws, idB stays zero and
                // 0x1234 is cached. If both are zero, the cache stays zero.
                if (idA.Equals(IntPtr.Zero))
                {
                    _jvsHwnd = idB;
                }

                if (idB.Equals(IntPtr.Zero))
                {
                    _jvsHwnd = idA;
                }
            }

            return _jvsHwnd;
        }


        /// <summary>
        /// <inheritdoc cref="IClientLibraryManager.ExportLibrary"/>
        /// </summary>
        public bool ExportLibrary(Library library)
        {
            // Export and import results come straight from the singleton, each with a freshly
            // built context.
            return LibraryManager.Instance.ExportLibrary(CreateContext(), library);
        }

        /// <summary>
        /// <inheritdoc cref="IClientLibraryManager.ImportLibrary"/>
        /// </summary>
        public bool ImportLibrary()
        {
            return LibraryManager.Instance.ImportLibrary(CreateContext());
        }

        /// <summary>
        /// <inheritdoc cref="IClientLibraryManager.CreateNewLibraryWithClones"/>
        /// </summary>
        public void CreateNewLibraryWithClones(IEnumerable<Component> componentsToClone)
        {
            // Passes the components to clone; the singleton's success result is discarded here.
            LibraryManager.Instance.CreateNewLibrary(CreateContext(), componentsToClone, false);
        }

        /// <summary>
        /// <inheritdoc cref="IClientLibraryManager.CreateNewLibrary"/>
        /// </summary>
        public bool CreateNewLibrary()
        {
            // Null means the new library starts without cloned components.
            return LibraryManager.Instance.CreateNewLibrary(CreateContext(), null, false);
        }

        /// <summary> Creates a new directory in a composite from a defined position in the tree view control. </summary>
        /// <param name="parent">The composite in which a new directory should be added to</param>
        /// <returns>True on success, otherwise false</returns>
        public bool CreateNewDirectory(Composite parent)
        {
            return LibraryManager.Instance.CreateNewDirectory(CreateContext(), parent);
        }

        /// <summary>
        /// <inheritdoc cref="IClientLibraryManager.CreateImageViewSelection"/>
        /// </summary>
        public void CreateImageViewSelection(Composite composite)
        {
            // Returns without doing anything until the view exists and has a window handle, since
            // the search keyword is read from it.
            if ((View == null) || !View.IsHandleCreated)
            {
                return;
            }
            if (composite == null)
            {
                return;
            }

            // The keyword is read on the calling thread before the evaluation task starts, so the
            // task never touches the view's search control.
            var keyword = View.SearchView.Keyword;

            // Keyword evaluation runs as a task; the state update and save below do not wait for
            // it to finish.
            Task.Factory.StartNew(new CmdEvaluateKeywordSet
            {
                LibraryManager = this,
                Root = composite,
                KeywordSet = LibraryManager.Instance.GetKeywordSet(keyword)
            });
            // The selected tree node and keyword are saved right away so they can be restored
            // later.
            ClientState.ActualUsedState.SetTreeComponent(composite);
            ClientState.ActualUsedState.Keyword = keyword;
            ClientState.Save();
        }

        /// <summary>
        /// <inheritdoc cref="IClientLibraryManager.GetKeywordSet"/>
        /// </summary>
        internal static KeywordSet TreeViewKeywordSet
        {
            get
            {
                // Static, so it reads the singleton's observer keyword set without needing an
                // instance.
                return LibraryManager.Instance.LibraryMgrObserver;
            }
        }

        /// <summary>
        /// <inheritdoc cref="IClientLibraryManager.ShowKeywordSet"/>
        /// </summary>
        public void ShowKeywordSet(ListViewData data, Component selectedComponent)
        {
            // data must not be null; its keyword set and root are dereferenced directly.
            LibraryManager.Instance.ShowKeywordSet(CreateContext(), data.KeywordSet, data.Root, selectedComponent);
        }

        /// <summary>
        /// <inheritdoc cref="IClientLibraryManager.Copy"/>
        /// </summary>
        public bool Copy(Composite newParent, IEnumerable<Component> components)
        {
            return LibraryManager.Instance.Copy(CreateContext(), newParent, components);
        }

        /// <summary>
        /// <inheritdoc cref="IClientLibraryManager.Move"/>
        /// </summary>
        public bool Move(Composite newParent, IEnumerable<Component> components)
        {
            return LibraryManager.Instance.Move(CreateContext(), newParent, components);
        }

        /// <summary>
        /// <inheritdoc cref="IClientLibraryManager.ChangeComponentName"/>
        /// </summary>
        public void ChangeComponentName(Component component, string newName)
        {
            LibraryManager.Instance.ChangeComponentName(CreateContext(), component, newName);
        }

        /// <summary>
        /// <inheritdoc cref="IClientLibraryManager.ShowControlConfiguration"/>
        /// </summary>
        public void ShowControlConfiguration(Component component)
        {
            LibraryManager.Instance.ShowControlConfiguration(CreateContext(), component);
        }

        /// <summary>
        /// <inheritdoc cref="IClientLibraryManager.FindComponent"/>
        /// </summary>
        public void FindComponent<TType>(string fullPathName, Action<TType> resultAction, TimeSpan maxWait)
            where TType : Component
        {
           // The path is split on each character of the delimiter. For example, with delimiter "\"
           // the path "A\B\C" becomes A, B, C; a multi-character delimiter splits on any of its
           // characters, and empty segments are kept.
           LibraryManager.FindComponent(fullPathName.Split(ClientState.ActualUsedState.PathDelimiter.ToCharArray()), resultAction, maxWait);
        }

        /// <summary>
        /// Gets the index of a library (if specified).
        /// </summary>
        /// <param name="library">The library that should be used.</param>
        /// <returns>-1 if no library is given, otherwise the index of the library.</returns>
        public static int GetLibraryIndex(Library library)
        {
            // A null library maps to -1 without consulting the singleton.
            if (library == null)
            {
                return -1;
            }
            return LibraryManager.Instance.GetLibraryIndex(library);
        }

        #endregion

        /// <summary>
        /// <inheritdoc cref="IClientLibraryManager.Remove"/>
        /// </summary>
        public bool Remove(IEnumerable<Component> components)
        {
            // A null collection returns false at once, without building a context.
            return components != null && LibraryManager.Instance.Remove(CreateContext(), components);
        }

        /// <summary>
        /// Trace source named "LibraryClient"; the methods above write through Trace.WriteLine
        /// instead.
        /// </summary>
        internal static readonly TraceSource Tracer = new TraceSource("LibraryClient");
    }
}
