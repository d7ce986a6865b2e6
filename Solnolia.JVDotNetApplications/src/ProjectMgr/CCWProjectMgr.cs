using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Solnolia.JVDotNetApplications.ProjectMgr.ControllerClasses;
using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses;
using Solnolia.Common.Components.Extensions;
using Solnolia.Controls.NativeWindows;
using NativeWindowObserver = Solnolia.Controls.NativeWindows.NativeWindowObserver;

namespace Solnolia.JVDotNetApplications.ProjectMgr
{
    [Guid("A5E11194-4F83-4ad3-B367-ACB0C51852DA")]
    [ClassInterface(ClassInterfaceType.None)]
    public class CCWProjectMgr : ICCWProjectMgr
    {
        /// <summary>
        /// Creates all dot net singletons and register him in the native callback sink structure of CCW framework. Objects could
        /// access this structure to call native functions.
        /// </summary>
        public void CreateDotNetSingletons(IntPtr nativeCallbackSinkPtr, bool bIsDemoVersion)
        {
            try
            {
                JvSingletonHandler.CreateSingletons(nativeCallbackSinkPtr, bIsDemoVersion);
            }
            catch (Exception e)
            {
            }
        }

        private readonly List<NativeWindowObserver>  _nativeWindows = new List<NativeWindowObserver>();

        public void DisposeDotNetSingletons(int waitForMs)
        {
            // Remove all native window observers --> not really necessary because all further usage would crash (because singleton dies)
            try
            {
                _nativeWindows.Execute(wnd => wnd.Dispose());
            }
            finally
            {
                _nativeWindows.Clear();
                // Now remove singleton
                try
                {
                    JvSingletonHandler.DisposeDotNetSingletons(waitForMs);
                }
                finally
                {
                    Solnolia.JVDotNetApplications.ProjectMgr.Base.Loader.JvsFileSerializableAttribute.DisposeReloadFilesCheckerThread();
                }
            }
        }

        public void ObserveNativeWnds(IntPtr[] nativeHWndArray)
        {
            try
            {
                nativeHWndArray.SkipDefault().Execute(hwnd => _nativeWindows.Add(new NativeWindowObserver(hwnd)));
            }
            catch (Exception e)
            {
            }
        }
    }
}
