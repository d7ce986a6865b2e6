/*
 * Declares the COM-visible contract a native host uses to drive the managed property grid: create
 * its window, attach a change sink, buffer categories and items, build the grid from that buffer,
 * then update values, refresh, select a category or clear the buffer.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Solnolia.Controls.GuiThread;
using Solnolia.Common.COM;

namespace Solnolia.JVDotNetPropertyGrid.PropertyGrid
{
#pragma warning disable 108
    [Guid("FF199EB3-F3B4-47F8-8EE8-8E018BF159BA")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComVisible(true)]
    public interface IPropertyGridLoader : IWindowFormsLoader
    {
        IntPtr CreateAndShowDotNetWindow(IntPtr parentWnd);
        void Dispose();
        /// <summary>
        /// Initializes this instance.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Sets the COM sink.
        /// </summary>
        /// <param name="iUnknownSinkPtr">The i unknown sink PTR.</param>
        void SetComSink(IntPtr iUnknownSinkPtr);

        /// <summary>
        /// Returns the number that later AddBufferedGridItem calls pass as nCategory.
        /// </summary>
        int AddBufferedGridCategory(string sName);
        void AddBufferedGridItem(int nCategory, string sName, ePropertyType nType, string sEnumList, object varCurrentValue, int nDispid, ePropertyFlags lFlags, string sDescription, object varExtraInfo);
        void InitFromBuffer(int nCompID, IntPtr objectPtr, uint objectId);
        void SetGridItemValue(int Category, int Dispid, object Value);
        void Refresh();
        bool SelectGridCategory(int Category);
        void ClearGrid();

    }
#pragma warning restore 108
}
