using System;
using System.Runtime.InteropServices;
using Solnolia.Controls.GuiThread;
using Solnolia.Common.COM;

namespace Solnolia.JVDotNetApplications.JetTagDB
{
    /// <summary>
    /// Interface for Solnolia COM Object COMJVSDemo.
    ///                            COMJVSLTDemo.
    ///                            JVISO_v15_Laptop_(XC332)_Demo                            
    /// </summary>
    [Guid("23FF466A-7D06-4abd-A84E-2D2E3C0E3309")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ITagDbLoader : IWindowFormsLoader, IComObjectLoader, IDisposable
    {
        /// <summary>
        /// Creates a Windows Forms Control in a given window on native side
        /// </summary>
        /// <param name="parentWnd">The parent window inside wich the contol has to be created.</param>

        IntPtr CreateAndShowDotNetWindow(IntPtr parentWnd);

        void Initialize();

        void Dispose();

        void OnWindowDocking();

        void OnWindowFloating();
    }
}
