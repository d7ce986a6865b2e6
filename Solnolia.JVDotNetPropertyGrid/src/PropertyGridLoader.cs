/*
 * Implements the COM loader behind the property grid. A native caller first registers categories
 * and items into a row buffer, then calls InitFromBuffer, which has the wrapped JVPropertyGridView
 * turn that buffer into a property table held here. Later calls update values in that table by
 * category and dispid, refresh the view, or select a category's properties. Calls that need the
 * view do nothing, or return false, when the wrapped control is not a JVPropertyGridView.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Solnolia.Common.COM;
using Solnolia.Common.Components.ComponentModel;
using Solnolia.Controls.GuiThread;
using Solnolia.JVDotNetPropertyGrid.PropertyGrid.DynamicProperties;
using Solnolia.JVDotNetPropertyGrid.PropertyGrid.DynamicProperties.PropertyBag;
using Solnolia.JVDotNetPropertyGrid.PropertyGrid.PropertyBuffer;
using Solnolia.JVDotNetPropertyGrid.PropertyGrid.PropertyBuffer.RowBuffer;

using System.Reflection;



namespace Solnolia.JVDotNetPropertyGrid.PropertyGrid
{
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [Guid("DB5B0DCA-BB79-4D3F-A4E5-181F0E521AA0")]
    public class PropertyGridLoader : WindowFormsLoader, IPropertyGridLoader
    {
        RowBuffer _rowBuffer;
        PropertyTable _propTable;

        public PropertyGridLoader()
        {
            _rowBuffer = new RowBuffer();
            _propTable = new PropertyTable();
        }

        /// <summary>
        /// Gets the typed com sink.
        /// </summary>
        /// <value>The COM sink.</value>
        private IPropertyGridSink ComSink
        {
            get
            {
                // Null when no sink was set or the sink does not implement IPropertyGridSink.
                return _comSink as IPropertyGridSink;
            }
        }

        /// <summary>
        /// Static, so it points at the most recently created view when more than one loader creates
        /// a control.
        /// </summary>
        public static JVPropertyGridView PropGridView;

        protected override System.Windows.Forms.Control OnCreateControl()
        {
            PropGridView = new JVPropertyGridView(ComSink);
            return PropGridView;
        }

        protected override bool InitApplicationBaseForm(out IJVApplicationBaseForm form, string appText, ApplicationBaseFormTypes type)
        {
            // The caller's title and form type are ignored in favor of this fixed title and the
            // dialog-window type; on success the form's border is removed and it stops forwarding
            // unhandled shortcuts to its parent.
            if (base.InitApplicationBaseForm(out form, "Property Grid", ApplicationBaseFormTypes.CPPDialogWindowForm) == false)
            {
                return false;
            }

            form.GetWindowsForm().FormBorderStyle = FormBorderStyle.None;
            form.SendUnhandledShortcutsToParent = false;

            return true;
        }

        #region buffered

        public int AddBufferedGridCategory(string sCategory)
        {
            return _rowBuffer.CategoryBuffer.AddCategory(sCategory);
        }

        public void AddBufferedGridItem(int nCategory, string sName, ePropertyType nType,
                                    string sEnumList, object varCurrentValue, int nDispid,
                                    ePropertyFlags lFlags, string sDescription, object varExtraInfo)
        {
            Row row = new Row(nCategory, sName, nType, sEnumList, varCurrentValue, nDispid, lFlags, sDescription, varExtraInfo);

            // The bool result is dropped, so an item whose category was not registered first is
            // discarded without notice.
            _rowBuffer.AddRow(row);
        }

        public void InitFromBuffer(int nCompId, IntPtr objectPtr, uint objectId)
        {
            var ctrlToUse = WrappedControl as JVPropertyGridView;

            if (ctrlToUse != null )
            {
                // Replaces the table held here with the one the view builds, so SetGridItemValue
                // and SelectGridCategory act on the latest build; the buffer is not cleared.
                ctrlToUse.SetPropertyObjects(objectPtr, objectId, nCompId, _rowBuffer,out _propTable);
            }
        }

        public void SetGridItemValue(int category, int dispid, object value)
        {
            // Every descriptor whose row has this category and dispid is updated, not just the
            // first; the view's change tracker is told the new value once per match.
            var spectDescObjToSet = _propTable.GetProperties().Cast<PropertySpecDescriptor>().Where(specDescObj => specDescObj != null &&
                specDescObj.PropertySpec.Row.Category == category &&
                specDescObj.PropertySpec.Row.Dispid == dispid);

            foreach (var propEntry in spectDescObjToSet)
            {
                propEntry.SetValue(_propTable, value);
                var ctrlToUpdatePropVal = WrappedControl as JVPropertyGridView;

                if (ctrlToUpdatePropVal != null)
                {
                    ctrlToUpdatePropVal.UpdatePropertyChangeTrackerValue(value);
                }
            }
        }

        public void Refresh()
        {
            var ctrlToUse = WrappedControl as JVPropertyGridView;

            if (ctrlToUse != null)
            {
                ctrlToUse.PropGridRefresh();
            }
        }

        public bool SelectGridCategory(int category)
        {
            var ctrlToUse = WrappedControl as JVPropertyGridView;

            if (ctrlToUse == null)
            {
                return false;
            }

            PropertySpecDescriptor firstPropertyDescriptorWithCategory = null;
            PropertySpecDescriptor lastPropertyDescriptorWithCategory = null;


            foreach (PropertySpecDescriptor specDescObj in _propTable.GetProperties())
            {
                if (specDescObj.PropertySpec.Row.Category == category)
                {
                    if(firstPropertyDescriptorWithCategory == null)
                    {
                        firstPropertyDescriptorWithCategory = specDescObj;
                    }
                    lastPropertyDescriptorWithCategory = specDescObj;
                }
            }

            // The last matching descriptor is selected before the first, so the first ends up
            // selected and decides the result; e.g. matches at positions 3 to 7 select 7, then 3.
            if (lastPropertyDescriptorWithCategory != null)
            {
                ctrlToUse.PropGridSelectProperty(lastPropertyDescriptorWithCategory);
            }
            return firstPropertyDescriptorWithCategory != null && ctrlToUse.PropGridSelectProperty(firstPropertyDescriptorWithCategory);
        }

        public void ClearGrid()
        {
            // Only the buffer is emptied; the current table and view keep their properties until
            // the next InitFromBuffer.
            _rowBuffer.Clear();
        }
        #endregion

    }
}
