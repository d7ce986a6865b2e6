/*
 * Runs every dialog of the library manager on the program's one GUI thread (001's GuiThread), where
 * the constructor creates the control and the file dialogs; a second message loop in the process
 * would keep Mono's X11 driver from handing a window that scrolls its expose event, and the frame
 * would freeze. The owner ends the manager before that thread. The public Show methods do not build
 * forms themselves. Each one packs a private worker method and its arguments into an object array and
 * hands them to WaitForExecuteRequest, then reads the typed result. The workers create the form,
 * make the native parent handle its owner through WindowWrapper and dispose the form afterwards.
 * The import and export file dialogs are created once on the GUI thread and reused, and both
 * read and update JVEnvironment.ActualFolder, so the next file dialog opens where the last one
 * ended.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using Solnolia.Common.Components;
using Solnolia.Common.Components.Keywords;
using Solnolia.Common.Components.MsgHandlerControl;
using Solnolia.Common.JetViewSystem;
using Solnolia.Controls.GuiThread;
using Solnolia.JetUtilityServer.LibraryManager.DataClasses;
using Solnolia.JetUtilityServer.LibraryManager.ViewClasses;

namespace Solnolia.JetUtilityServer.LibraryManager.Classes
{
    /// <summary>
    /// Relies on members inherited from MsgHandlerControl: CreateControl, HandleDisposed,
    /// WaitForExecuteRequest and the _disposed flag.
    /// </summary>
    internal class DlgHandler : MsgHandlerControl
    {

        #region Private Constants

        /// <summary>
        /// Delegate 
        /// </summary>
        private static readonly Func<Form, IntPtr, DialogResult> ShowDialogDelegate = ShowDialog;

        /// <summary>
        /// Delegate 
        /// </summary>
        private static readonly Func<FileDialog, IntPtr, DialogResult> ShowCommonDialogDelegate = ShowCommonDialog;

        #endregion
        #region Private Fields

        /// <summary>
        /// The library export dialog
        /// </summary>
        private SaveFileDialog _exportLibDialog;

        /// <summary>
        /// The Library import dialog
        /// </summary>
        private OpenFileDialog _importLibDialog;

        #endregion
        #region Construction and Initializing

        /// <summary>
        /// Standard constructor
        /// </summary>
        internal DlgHandler()
        {
            // The control and both file dialog fields are made on the GUI thread, once it runs.
            GuiThread.WaitWhileInit(TimeSpan.FromSeconds(30));
            GuiThread.Instance.WaitForExecuteRequest(new Action(CreateDialogs));
        }

        /// <summary>
        /// Trigger to dispose all Ui objects made in "ControlThread"
        /// </summary>
        protected override void OnDisposing()
        {
            // The file dialogs are disposed and set to null, so a second dispose skips them.
            if (_importLibDialog != null)
            {
                _importLibDialog.Dispose();
                _importLibDialog = null;
            }
            if (_exportLibDialog != null)
            {
                _exportLibDialog.Dispose();
                _exportLibDialog = null;
            }
        }

        /// <summary>
        /// Unhandled Exception Caller
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void CurrentDomainUnhandledException(Object sender, UnhandledExceptionEventArgs e)
        {
            // Only writes to Trace and does not stop the process; e.IsTerminating reports whether
            // the runtime is about to end it.
            var exception = e.ExceptionObject as Exception;

            // ExceptionObject need not be an Exception, and in that case only the terminating flag
            // is written.
            if (exception == null)
            {
                Trace.WriteLine("UnhandledExceptionHandler:" + Environment.NewLine +
                   "Application is terminating: " + e.IsTerminating);
            }
            else
            {
                Trace.WriteLine("UnhandledExceptionHandler:" + Environment.NewLine +
                   "Application is terminating: " + e.IsTerminating + Environment.NewLine +
                   "Unhandled Exception: " + Environment.NewLine +
                   exception);
            }

        }

        #endregion
        #region Private Methods

        /// <summary>
        /// Creates the control and the file dialogs on the GUI thread
        /// </summary>
        private void CreateDialogs()
        {
            // The handler is registered for the whole AppDomain, so unhandled exceptions from any
            // thread are traced.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomainUnhandledException;
            CreateControl();

            // Both file dialogs filter on .jlib and are reused by every import and
            // export request.
            _importLibDialog = new OpenFileDialog()
            {
                Title = "Select a new Library!",
                DefaultExt = "jlib",
                Filter = "Solnolia Library File (*.jlib)|*.jlib",
                FilterIndex = 1
            };

            // CheckFileExists and CheckPathExists are off, so a destination that does
            // not exist yet can be entered.
            _exportLibDialog = new SaveFileDialog()
            {
                Title = "Select a Destination!",
                DefaultExt = "jlib",
                Filter = "Solnolia Library File (*.jlib)|*.jlib",
                FilterIndex = 1,
                CheckFileExists = false,
                CheckPathExists = false
            };
        }

        #endregion
        #region Public Methods

        /// <summary>
        /// Shows the Import Library Dialog to the User
        /// </summary>
        /// <param name="nativeParent"></param>
        /// <param name="libFilePathToImport">Filename and Path with extension "jlib"</param>
        /// <param name="newFileName">The new display name for the selected library</param>
        public bool ShowImportLibraryDlg(IntPtr nativeParent, out string libFilePathToImport, out string newFileName)
        {
            // Both out values stay null on every false return.
            libFilePathToImport = null;
            newFileName = null;
            HandleDisposed();

            // Wait for Ui-Thread to do the Dialog
            if (WaitForExecuteRequest<DialogResult>(ShowCommonDialogDelegate, new Object[] { _importLibDialog, nativeParent}) == DialogResult.OK)
            {
                // A file is imported only when it exists and its display name passes the name
                // check. For example, choosing Pumps.jlib while a library named Pumps is loaded
                // opens the rename dialog, and newFileName becomes the file name built from the
                // answer.
                if (!CheckSelectedFileName(_importLibDialog.FileName, out newFileName, nativeParent))
                {
                    LibraryManager.LibTracer.TraceEvent(TraceEventType.Warning, 1, "ShowImportLibraryDlg: Failed to check Filepathname!");
                    return false;
                }
                // The chosen path is returned as it is; any rename travels only in newFileName.
                libFilePathToImport = _importLibDialog.FileName;
                return true;
            }
            return false;

        }

        /// <summary>
        /// Shows an Export Dialog to the User
        /// </summary>
        public string ShowExportLibraryDlg(IntPtr nativeParent)
        {
            HandleDisposed();
            // Returns the path even if the file does not exist yet; null means the user did not
            // confirm.
            if (WaitForExecuteRequest<DialogResult>(ShowCommonDialogDelegate, new Object[] { _exportLibDialog, nativeParent}) == DialogResult.OK)
            {
                return _exportLibDialog.FileName;
            }
            return null;
        }

        /// <summary>
        /// Shows an new Control creation dialog
        /// </summary>
        /// <param name="nativeParent">The Parent of the Dialog</param>
        /// <param name="control">The control to work with</param>
        /// <returns>The Result of the Dialog</returns>
        public DialogResult ShowNewControlDlg(IntPtr nativeParent, DataClasses.Control control)
        {
            // A method group has no type of its own, so the Func cast is what lets it be passed
            // with the argument array, whose order must match the worker's parameters. Passing
            // true allows the user type of the new control to be changed.
            return WaitForExecuteRequest<DialogResult>((Func<IntPtr, DataClasses.Component, Boolean, DialogResult>)ShowComponentConfigDlg, new Object[] { nativeParent, control, true });
        }

        /// <summary>
        /// Shows an new Component configuration dialog
        /// </summary>
        /// <param name="nativeParent">The Parent of the Dialog</param>
        /// <param name="component">The component to work with</param>
        /// <returns>The Result of the Dialog</returns>
        public DialogResult ShowComponentConfigurationDlg(IntPtr nativeParent, DataClasses.Component component)
        {
            // Uses the same worker as ShowNewControlDlg but passes false for CanChangeUserType.
            return WaitForExecuteRequest<DialogResult>((Func<IntPtr, DataClasses.Component, Boolean, DialogResult>)ShowComponentConfigDlg, new Object[] { nativeParent, component, false });
        }

        /// <summary>
        /// Displays a Dialog to Check the new Name of a Component
        /// </summary>
        /// <param name="parentWnd">Parentwindow</param>
        /// <param name="preferedName">The Name to check</param>
        /// <param name="names">All Names which are already in use</param>
        /// <returns>The eventually changed Name</returns>
        public string ShowCheckNameDlg(IntPtr parentWnd, string preferedName, IEnumerable<string> names)
        {
            // The dialog is skipped when the name is not blank and not taken. LINQ Contains uses
            // default case-sensitive string equality, so Pumps and pumps do not clash here. A null
            // names list counts as no names in use, and a blank name always opens the dialog.
            if (!string.IsNullOrWhiteSpace(preferedName) && (names == null || !names.Contains(preferedName)))
            {
                return preferedName;
            }
            // Returns what CheckNameDlg gives back: the edited text on OK, otherwise the original
            // name.
            return WaitForExecuteRequest<String>((Func<IntPtr, String, IEnumerable<string>, String>) CheckNameDlg, new Object[] { parentWnd, preferedName, names });
        }

        /// <summary>
        /// Shows the KeywordSet dialog
        /// </summary>
        /// <param name="nativeWnd">The Parent of the Dialog</param>
        /// <param name="keywordSet">The KeywordSet to work with</param>
        /// <param name="root"></param>
        /// <param name="selectedCompoment"></param>
        /// <param name="pathSeparator"></param>
        /// <returns>The Result of the Dialog</returns>
        public DialogResult ShowKeywordSetDlg(IntPtr nativeWnd, KeywordSet keywordSet, Composite root, Component selectedCompoment, string pathSeparator)
        {
            // A missing keyword set or root answers No without showing anything; selectedCompoment
            // may be null.
            if (keywordSet == null || root == null)
            {
                return DialogResult.No;
            }
            return WaitForExecuteRequest<DialogResult>((Func<IntPtr, KeywordSet, Composite, Component, string, DialogResult>)KeywordSetDlg, new Object[] { nativeWnd, keywordSet, root, selectedCompoment, pathSeparator });
        }

        /// <summary>
        /// Confirms the User a specific information
        /// </summary>
        /// <param name="text">The Text the user sgould rigth confirm</param>
        /// <param name="nativeParent">The Parenttwindow</param>
        /// <param name="caption"></param>
        /// <param name="buttons"></param>
        /// <param name="icon"></param>
        /// <param name="defaultButton"></param>
        /// <returns></returns>
        public DialogResult ShowConfirmDlg(string text, IntPtr nativeParent, string caption = "Attention!",
            MessageBoxButtons buttons = MessageBoxButtons.YesNoCancel,
            MessageBoxIcon icon = MessageBoxIcon.Exclamation,
            MessageBoxDefaultButton defaultButton = MessageBoxDefaultButton.Button2)
        {
            // With the defaults the box offers Yes, No and Cancel with No as the default button,
            // so pressing Enter answers No.
            return WaitForExecuteRequest<DialogResult>((Func<string, IntPtr, string, MessageBoxButtons, MessageBoxIcon, MessageBoxDefaultButton, DialogResult>) ConfirmDlg, new Object[] { text, nativeParent, caption, buttons, icon, defaultButton });
        }

        /// <summary>
        /// Shows the Copy Action Dialog at runtime
        /// </summary>
        /// <param name="nativeHwnd">The parentwindow</param>
        /// <param name="target">The selected targetfolder</param>
        /// <param name="component">The selected component</param>
        /// <returns>The action the user uses</returns>
        public CopyAction ShowCopyDlg(IntPtr nativeHwnd, Composite target, Component component)
        {
            HandleDisposed();
            // The returned CopyAction tells the caller how to treat the clashing component;
            // CopyDlg turns any close other than OK into CancelCopy.
            return WaitForExecuteRequest<CopyAction>((Func<IntPtr, Composite, Component, CopyAction>)CopyDlg, new Object[] { nativeHwnd, target, component });
        }

        /// <summary>
        /// Shows the specific dialog modal
        /// </summary>
        /// <param name="dlg">The dialog to Show</param>
        /// <param name="nativeParent">The parent window</param>
        /// <returns>The result with the Dialog</returns>
        static DialogResult ShowDialog(Form dlg, IntPtr nativeParent)
        {
            // WindowWrapper is passed as the IWin32Window owner, so the native window becomes the
            // modal parent; the form itself is not disposed here.
            using (var w = new WindowWrapper(nativeParent))
            {
                return dlg.ShowDialog(w);
            }
        }

        /// <summary>
        /// Shows the common dialog modal
        /// </summary>
        /// <param name="dlg">The dialog to Show</param>
        /// <param name="nativeParent">The parent window</param>
        /// <returns>The result with the Dialog</returns>
        static DialogResult ShowCommonDialog(FileDialog dlg, IntPtr nativeParent)
        {
            using (var w = new WindowWrapper(nativeParent))
            {
                // Clearing FileName stops the previous selection from being offered again.
                dlg.FileName = null;
                // Import and export share JVEnvironment.ActualFolder, so each one starts in the
                // folder last chosen by either.
                dlg.InitialDirectory = JVEnvironment.ActualFolder;
                var result = dlg.ShowDialog(w);
                if (result == DialogResult.OK)
                {
                    // Only an accepted choice moves the shared folder; picking D:\Libs\Pumps.jlib
                    // sets it to D:\Libs.
                    JVEnvironment.ActualFolder = System.IO.Path.GetDirectoryName(dlg.FileName);
                }
                return result;
            }
        }

        /// <summary>
        /// Checks if the selected Filename contains any invalid pathnames and
        /// if the Name of the new Library is already in use. If so it displays
        /// a dialog with a name checker. After the user declines the information
        /// the true path and filename will be returned
        /// </summary>
        /// <param name="selectedFilePathName"></param>
        /// <param name="checkedFileName"></param>
        /// <param name="parentWnd"></param>
        /// <returns></returns>
        private bool CheckSelectedFileName(string selectedFilePathName, out string checkedFileName, IntPtr parentWnd)
        {
            // Returns false with checkedFileName null when the file is missing or the name check
            // yields null.
            checkedFileName = null;

            // Nothing is there to check
            if (string.IsNullOrWhiteSpace(selectedFilePathName)
                || !System.IO.File.Exists(selectedFilePathName))
            {
                return false;
            }

            // The display name is the file name without its extension, so ...\Pumps.jlib gives
            // Pumps.
            var actDisplayname = System.IO.Path.GetFileNameWithoutExtension(selectedFilePathName);

            if (string.IsNullOrWhiteSpace(actDisplayname))
            {
                return false;
            }

            // The name is checked against the names of the libraries already loaded. When Pumps is
            // free, no dialog opens and the same string comes back.
            var newDiplayname = ShowCheckNameDlg(parentWnd, actDisplayname, LibraryManager.Instance.LibraryNames);

            // If this happens the operation will be terminated so no library will be added
            if (newDiplayname == null
                || (newDiplayname.Equals(actDisplayname)
                    && LibraryManager.Instance.LibraryNames != null
                    && LibraryManager.Instance.LibraryNames.Contains(actDisplayname)))
            {
                return false;
            }

            // If the name is unchanged the original file name is kept
            if (newDiplayname.Equals(actDisplayname))
            {

                // An unchanged name keeps the file's own name and extension, for example
                // Pumps.jlib.
                checkedFileName = System.IO.Path.GetFileName(selectedFilePathName);
                return true;
            }
            // A typed name always ends in one .jlib. Valves.jlib is kept as it is, and Valves
            // becomes Valves.jlib. Valves.v2 and Valves.JLIB lose their last extension first and
            // also become Valves.jlib, because EndsWith is case-sensitive. Any directory part
            // typed in is dropped.
            if (newDiplayname.EndsWith(".jlib"))
            {
                checkedFileName = System.IO.Path.GetFileName(newDiplayname);
            }
            else
            {
                checkedFileName = System.IO.Path.GetFileNameWithoutExtension(newDiplayname) + ".jlib";
            }
            return true;
        }

        /// <summary>
        /// Shows an new Component configuration dialog
        /// </summary>
        /// <param name="nativeParent">The Parent of the Dialog</param>
        /// <param name="component">The component to work with</param>
        /// <param name="allowUserTypeChanging">If true the User can change the Usertype</param>
        /// <returns>The Result of the Dialog</returns>
        private DialogResult ShowComponentConfigDlg(IntPtr nativeParent, DataClasses.Component component, bool allowUserTypeChanging)
        {
            // A null component answers No without opening a form.
            if (component == null)
            {
                return DialogResult.No;
            }

            HandleDisposed();

            // The using block below disposes the form once ShowDialog returns, so each request
            // gets a fresh form.
            var dlg = new JvLibControlConfiguration
            {
                Component = component,
                CanChangeUserType = allowUserTypeChanging
            };

            using (var w = new WindowWrapper(nativeParent))
                using (dlg)
                {
                    return dlg.ShowDialog(w);
                }
            
        }

        /// <summary>
        /// Shows a dialog to check or new name of a component
        /// </summary>
        /// <param name="nativeParent">The parent window</param>
        /// <param name="name">The Name to check</param>
        /// <param name="names">Preexisting Names on the same level</param>
        /// <returns>The eventually new name</returns>
        private string CheckNameDlg(IntPtr nativeParent, string name, IEnumerable<string> names)
        {
            HandleDisposed();

            // The form starts with the clashing name and the list of names already in use.
            var dlg = new DlgSelectNewText
            {
                NewText = name,
                UsedTextList = names
            };

            using (var w = new WindowWrapper(nativeParent))
                using (dlg)
                {
                    // Any result other than OK returns the original name unchanged; OK returns
                    // whatever text the form holds.
                    return dlg.ShowDialog(w) == DialogResult.OK ? dlg.NewText : name;
                }

        }

        /// <summary>
        /// Shows the KeywordSet Dialog
        /// </summary>
        /// <param name="nativeParent">The dialogs parenwnd window</param>
        /// <param name="keywordSet">The KeywordSet to work on</param>
        /// <param name="root">The root to work with</param>
        /// <param name="selectedCompoment">The component that is selected</param>
        /// <param name="pathSeparator">The actual path separator</param>
        /// <returns>The result of the dialog</returns>
        private DialogResult KeywordSetDlg(IntPtr nativeParent, KeywordSet keywordSet, Composite root, Component selectedCompoment, string pathSeparator)
        {
            HandleDisposed();

            // All four values are set before ShowDialog, so the form has them when it loads.
            var dlg = new KeywordSetView { Root = root, KeywordSet = keywordSet, SelectedComponent = selectedCompoment, PathSeparator = pathSeparator };

            using (var w = new WindowWrapper(nativeParent))
                using (dlg)
                {
                    return dlg.ShowDialog(w);
                }

        }

        /// <summary>
        /// Shows a Messagebox to the user
        /// </summary>
        /// <param name="text">The text the Msgbox should display</param>
        /// <param name="nativeParent">The parentwindow</param>
        /// <param name="caption">The Caption of the window</param>
        /// <param name="buttons">The buttons the user can click</param>
        /// <param name="icon">the icon under the text</param>
        /// <param name="defaultButton">the button to be set as default button</param>
        /// <returns>The result the user clicked</returns>
        private DialogResult ConfirmDlg(string text, IntPtr nativeParent, string caption,
            MessageBoxButtons buttons,
            MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            HandleDisposed();
            using (var w = new WindowWrapper(nativeParent))
            {
                // The overload that takes an owner keeps the message box modal to the native
                // parent window; without a parent window there is no owner (Mono refuses one).
                return MessageBox.Show(nativeParent == IntPtr.Zero ? null : w, text, caption, buttons, icon, defaultButton);
            }
        }

        /// <summary>
        /// Shows the copy-clash form and maps its outcome: dlg.Result is used only when ShowDialog
        /// returns OK, and every other outcome yields CancelCopy.
        /// </summary>
        private CopyAction CopyDlg(IntPtr nativeHwnd, Composite target, Component component)
        {
            HandleDisposed();

            var dlg = new DlgCopy
                          {
                              Target = target,
                              Component = component
                          };
            using (var w = new WindowWrapper(nativeHwnd))
                using (dlg)
                {
                    var result = dlg.ShowDialog(w);
                    return result == DialogResult.OK ? dlg.Result : CopyAction.CancelCopy;
                }

        }

        #endregion

    }
}
