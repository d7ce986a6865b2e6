/*
 * Contract a native host uses to build managed Windows Forms windows under its own window handles.
 * The window creators return the new window's handle, the dialog creator returns an int result,
 * ShowWindow toggles visibility and DisposeDotNetWindow tears the window down. The host can also
 * hand over a raw COM pointer and ask for the form's minimum size.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Solnolia.Controls.GuiThread
{
    [ComVisible(false)]
    public interface IComWindowLoader
    {
        /// <summary>
        /// This function creates and shows a WF form as child below the supported Platform Window.
        /// </summary>
        /// <param name="parentWnd">The COM objects main HWND. This is the HWND of the native window this COM object is embedded in.</param>
        /// <returns>The HWND of the created, shown and initialized dot NET window.</returns>
        /* Dont change the signature of this function! it is used by the CPP code */
        IntPtr CreateAndShowDotNetWindow(IntPtr parentWnd);
        /* Dont change the signature of this function! it is used by the CPP code */
        IntPtr CreateWindowWrapper(IntPtr parentWnd, IntPtr ownerWnd);
        /// <summary>
        /// This function creates the WF form as child below the supported Platform Window.
        /// </summary>
        /// <param name="parentHwnd">The COM objects main HWND. This is the HWND of the native window this COM object is embedded in.</param>
        /* Dont change the signature of this function! it is used by the CPP code */
        int CreateAndShowDotNetDialog(IntPtr parentHwnd);
        /// <summary>
        /// Hides the association of the MFC wrapper the managed window
        /// </summary>
        void ShowWindow(bool bShow);

        /// <summary>
        /// This function Creates a WF window using the default parentn Hwnd value of the IntPtr.Zero
        /// This effectively create a top level window 
        /// </summary>
        IntPtr CreateAndShowDotNetWindow();

        void DisposeDotNetWindow();
        void Initialize();

        /// <summary>
        /// The IUnknown arrives as a bare IntPtr, so the runtime does not treat it as an interface
        /// reference. Turning it into an object and managing its reference count fall to the
        /// implementation.
        /// </summary>
        void SetComSink(IntPtr iUnknownSinkPtr);
        /// <summary>
        /// Functions to send back the minimum width and height of teh managed WF form
        /// </summary>
        /// <returns></returns>
        int GetMinimumWidth();
        /// <summary>
        /// The spelling Heigth is part of the signature, so callers and implementers must use it as
        /// written.
        /// </summary>
        int GetMinimumHeigth();
    }
}
