namespace Solnolia.JVDotNetPropertyGrid.PropertyGrid
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Windows.Forms;
    using Solnolia.JVDotNetPropertyGrid.PropertyGrid;
    using Solnolia.JVDotNetPropertyGrid.PropertyGrid.DynamicProperties;
    using Solnolia.JVDotNetPropertyGrid.PropertyGrid.DynamicProperties.PropertyBag;

    public class JVPropertyGridView : UserControl
    {
        private Solnolia.JVDotNetPropertyGrid.PropertyGrid.PropertyBuffer.JVPropertyChangeTracker tracker;
        private global::System.ComponentModel.IContainer components = null;
        private global::System.Windows.Forms.PropertyGrid propertyGrid;

        internal JVPropertyGridView(IPropertyGridSink comSink)
        {
            this.InitializeComponent();
            this.propertyGrid.PropertySort = PropertySort.Categorized;
            this.PropertyGridSink = comSink;
            this.propertyGrid.SelectedObjectsChanged += new EventHandler(this.PropertyGrid_SelectedObjectsChanged);
        }

        private JVPropertyGridView.ScrollValues _scrollValues = null;
        private void StoreScrollValues()
        {
            // Reset the scroll values to null, so if we have not multiple properties, no scrollbar will be resetted
            _scrollValues = null;
            if (propertyGrid.ActiveControl == null)
            {
                return;
            }
            VScrollBar scrollBar1 = null;
            foreach (Control component in propertyGrid.ActiveControl.Controls)
            {
                scrollBar1 = component as VScrollBar;
                if (scrollBar1 != null)
                {
                    this._scrollValues = new ScrollValues(scrollBar1);
                }
            }
            if (_scrollValues != null)
            {
                _scrollValues.ScanPropertyGridInfo(propertyGrid, out _scrollValues._visibleRows, out _scrollValues._totalProps);
            }
        }
        private void RestoreScrollValues()
        {
            if (this._scrollValues == null)
            {
                return;
            }
            int rows = -1;
            int totalrows = -1;
            _scrollValues.ScanPropertyGridInfo(propertyGrid, out rows, out totalrows);

            if (_scrollValues._vscroll != null && 
                _scrollValues._Value != -1 &&
                _scrollValues._vscroll.Visible && 
                _scrollValues._vscroll.Enabled &&
                _scrollValues._vscroll.Minimum <= _scrollValues._Value && 
                _scrollValues._vscroll.Maximum >= _scrollValues._Value && 
                totalrows > rows)
            {
                if (this._scrollValues._Value <= totalrows - rows)
                {
                    this._scrollValues._vscroll.Value = this._scrollValues._Value;
                }
                else
                {
                    this._scrollValues._vscroll.Value = totalrows - rows;
                }
            }
        }

        private int CompId { get; set; }
        private IntPtr ObjectPtr { get; set; }
        private IPropertyGridSink PropertyGridSink { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Solnolia.Controls.GuiThread.ControlEventObserver.AttachControl(this);
        }

        private void PropertyGrid_SelectedObjectsChanged(object sender, EventArgs e)
        {
            this.PropertyGridSink.OnBeforeObjectChange(this.ObjectPtr.ToInt32(), this.CompId);
        }
        public PropertyGrid PropGrid
        {
            get { return this.propertyGrid; }
        }
        public void PropGridShow(bool bShow)
        {
            if (this.IsHandleCreated == false)
            {
                return;
            }
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new global::System.Threading.ThreadStart(delegate() { this.PropGridShow(bShow); }));
                return;
            }
            if (bShow)
            {
                this.propertyGrid.Show();
            }
            else
            {
                this.propertyGrid.Hide();
            }

        }
        public void PropGridEnabled(bool bEnabled)
        {
            if (this.IsHandleCreated == false)
            {
                return;
            }
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new global::System.Threading.ThreadStart(delegate() { this.PropGridEnabled(bEnabled); }));
                return;
            }
            if (this.propertyGrid != null)
            {
                if (this.propertyGrid.Enabled != bEnabled)
                {
                    this.propertyGrid.Enabled = bEnabled;
                }
            }
            this.PropertyGridSink.OnEnablePropGrid(bEnabled);
        }

        public object PropGridSelectedObject
        {
            get
            {
                if (this.IsHandleCreated)
                {
                    return this.propertyGrid.SelectedObject;
                }
                return null;
            }
        }

        public void PropGridSetObject(object obj)
        {
            if (this.IsHandleCreated == false)
            {
                return;
            }
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new global::System.Threading.ThreadStart(delegate() { this.PropGridSetObject(obj); }));
                return;
            }
            this.ObjectPtr = IntPtr.Zero;
            this.CompId = 0;

            this.StoreScrollValues();
            if (obj != null)
            {
                this.propertyGrid.SelectedObject = obj;
            }
            else
            {
                this.propertyGrid.SelectedObject = null;
            }
            this.RestoreScrollValues();
            this.tracker = null;

        }
        public void PropGridSetObjects(System.Collections.ArrayList objArr)
        {
            if (this.IsHandleCreated == false)
            {
                return;
            }
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new global::System.Threading.ThreadStart(delegate() { this.PropGridSetObjects(objArr); }));
                return;

            }
            this.StoreScrollValues();

            if (objArr != null)
            {
                this.propertyGrid.SelectedObjects = objArr.ToArray();
            }
            else
            {
                this.propertyGrid.SelectedObjects = null;
            }
            this.RestoreScrollValues();
            this.tracker = null;

        }

        public bool PropGridSelectProperty(PropertySpecDescriptor propDesc)
        {
            if (this.IsHandleCreated == false)
            {
                return false;
            }
            if (this.InvokeRequired)
            {
                return !this.InvokeRequired ? false : (bool)this.Invoke(new Func<PropertySpecDescriptor, bool>(delegate(PropertySpecDescriptor args) { return this.PropGridSelectProperty(propDesc); }), new object[] { propDesc });
            }

            if (propDesc == null)
            {
                return false;
            }

            GridItem rootGridItem = this.propertyGrid.SelectedGridItem;
            GridItem foundItem = JVGridItemHelper.FindGridItem(rootGridItem, propDesc);

            if (foundItem != null)
            {
                this.propertyGrid.SelectedGridItem = foundItem;
            }
            return foundItem != null;
        }


        public void PropGridRefresh()
        {
            if (this.IsHandleCreated == false)
            {
                return;
            }
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new global::System.Threading.ThreadStart(delegate() { this.PropGridRefresh(); }));
                return;
            }
            this.propertyGrid.Refresh();
        }

        public void UpdatePropertyChangeTrackerValue(object value)
        {
            if (this.tracker == null)
            {
                return;
            }
            this.tracker.UpdateValue(value);

        }
        private void propertyGrid_PropertyValueChanged(object sender, PropertyValueChangedEventArgs args)
        {
            if (args == null)
            {
                return;
            }
            if (args.ChangedItem == null)
            {
                return;
            }
            object value = args.ChangedItem.Value;
            PropertySpecDescriptor propDesc = args.ChangedItem.PropertyDescriptor as PropertySpecDescriptor;
            if (propDesc == null)
            {
                if (args.ChangedItem.PropertyDescriptor == null)
                {
                    return;
                }
                if (args.ChangedItem.PropertyDescriptor.ComponentType.Name == "JVControllerData" && args.ChangedItem.PropertyDescriptor.DisplayName.Equals("Interface"))
                {
                    this.propertyGrid.Invalidate();
                    this.propertyGrid.Refresh();
                }
                return;
            }

            if (tracker == null)
            {
                tracker = new Solnolia.JVDotNetPropertyGrid.PropertyGrid.PropertyBuffer.JVPropertyChangeTracker(propDesc, value);
            }
            else
            {
                Solnolia.JVDotNetPropertyGrid.PropertyGrid.PropertyBuffer.JVPropertyChangeTracker newTracker;
                newTracker = new Solnolia.JVDotNetPropertyGrid.PropertyGrid.PropertyBuffer.JVPropertyChangeTracker(propDesc, value);

                try
                {
                    if (tracker.Equals(newTracker))
                    {
                        return;
                    }
                    tracker = newTracker;
                }
                catch
                {
                }
            }
            PropertySpec propSpec = propDesc.PropertySpec;
            if (propSpec == null)
                return;

            object fireValue = null;
            if (propSpec.SendManagedChangeEvent)
            {
                if (this.PropertyChanged != null)
                {
                    fireValue = this.PropertyChanged(sender, args);
                }
            }
            if (propSpec.SendNativeChangeEvent == false)
            {
                // we are finished here
                return;
            }

            Solnolia.JVDotNetPropertyGrid.PropertyGrid.PropertyBuffer.RowBuffer.Row rowInfo = propSpec.Row;

            if (fireValue != null)
            {
                value = fireValue;
            }
            switch (rowInfo.Type)
            {
                case ePropertyType.TYPE_COLOR:
                    {
                        if (value is global::System.Drawing.Color)
                        {
                            global::System.Drawing.Color color = (global::System.Drawing.Color)value;
                            value = global::System.Drawing.ColorTranslator.ToWin32(color);
                        }
                        else if (value is Solnolia.Common.DataTypes.JetViewSystem.JetColor)
                        {
                            Solnolia.Common.DataTypes.JetViewSystem.JetColor jetColor = value as Solnolia.Common.DataTypes.JetViewSystem.JetColor;
                            value = jetColor.GetRGBInt32();
                        }

                        break;
                    }
                case ePropertyType.TYPE_EXPANDABLE_BOOL_OBJECT:
                    {
                        // Expandable bool object fix for the issue, that the object value instead of the bool value was passed
                        var exTable = propDesc.PropertyBag as ExpandablePropertyTable;
                        if (exTable != null)
                        {
                            value = exTable.fromBool;

                            var extdesc = args.ChangedItem.Parent.PropertyDescriptor as PropertySpecDescriptor;
                            if (extdesc != null)
                            {
                                propDesc = extdesc;
                                rowInfo = extdesc.PropertySpec.Row;
                            }
                        }

                        break;
                    }
                case ePropertyType.TYPE_FONT:
                    {
                        this.OnFontPropertyChanged(sender, args);
                        return;
                    }
                default:
                    break;
            }
            ThreadPool.QueueUserWorkItem(this.FirePropChange, new object[] { rowInfo, propDesc, value, args.OldValue, this.CompId });
        }

        private void FirePropChange(object obj)
        {
            if (obj == null)
            {
                return;
            }
            object[] arrImp = obj as object[];
            if (arrImp == null)
            {
                return;
            }

            if (arrImp.Length < 5)
            {
                return;
            }
            Solnolia.JVDotNetPropertyGrid.PropertyGrid.PropertyBuffer.RowBuffer.Row rowInfo = arrImp[0] as Solnolia.JVDotNetPropertyGrid.PropertyGrid.PropertyBuffer.RowBuffer.Row;
            PropertySpecDescriptor propDesc = arrImp[1] as PropertySpecDescriptor;
            object value = arrImp[2];
            object oldValue = arrImp[3];
            int compId = (int)arrImp[4];
            if (rowInfo == null || propDesc == null || value == null)
            {
                return;
            }
            int Dummy;
            Solnolia.Common.DataTypes.JetViewSystem.SystemStressFlag.JVSystemStressFlag stressFlag = new Solnolia.Common.DataTypes.JetViewSystem.SystemStressFlag.JVSystemStressFlag();
            if (stressFlag.GetStressFlag())
            {
                switch (rowInfo.Type)
                {
                    case ePropertyType.TYPE_COLOR:
                        {
                            if (oldValue is global::System.Drawing.Color)
                            {
                                global::System.Drawing.Color color = (global::System.Drawing.Color)oldValue;
                                oldValue = global::System.Drawing.ColorTranslator.ToWin32(color);
                            }
                            else if (oldValue is Solnolia.Common.DataTypes.JetViewSystem.JetColor)
                            {
                                Solnolia.Common.DataTypes.JetViewSystem.JetColor jetColor = oldValue as Solnolia.Common.DataTypes.JetViewSystem.JetColor;
                                oldValue = jetColor.GetRGBInt32();
                            }

                            break;
                        }
                    default:
                        break;
                }
                for (int i = 0; i < 100; i++)
                {
                    this.PropertyGridSink.OnPropertyChange(rowInfo.Category, propDesc.PropertySpec.Category, compId, rowInfo.Name, rowInfo.Dispid, value, null, out Dummy);
                    this.PropertyGridSink.OnPropertyChange(rowInfo.Category, propDesc.PropertySpec.Category, compId, rowInfo.Name, rowInfo.Dispid, oldValue, null, out Dummy);
                }
            }
            this.PropertyGridSink.OnPropertyChange(rowInfo.Category, propDesc.PropertySpec.Category, compId, rowInfo.Name, rowInfo.Dispid, value, null, out Dummy);

            return;
        }

        private void OnFontPropertyChanged(object s, PropertyValueChangedEventArgs e)
        {
            PropertySpecDescriptor propDesc = e.ChangedItem.PropertyDescriptor as PropertySpecDescriptor;
            if (propDesc != null)
            {
                Solnolia.JVDotNetPropertyGrid.PropertyGrid.PropertyBuffer.RowBuffer.Row rowInfo = propDesc.PropertySpec.Row;
                Solnolia.JVDotNetPropertyGrid.PropertyGrid.JetUITypeEditor.JetFontUITypeEditor editor = propDesc.GetEditor(typeof(global::System.Drawing.Design.UITypeEditor)) as Solnolia.JVDotNetPropertyGrid.PropertyGrid.JetUITypeEditor.JetFontUITypeEditor;
                if (editor == null)
                {
                    return;
                }
                global::System.Drawing.Font font = null;
                Solnolia.Common.DataTypes.JetViewSystem.JetColor color = null;
                editor.GetFontAndColorFromObjectProperties(propDesc.PropertySpec.Category, propDesc.PropertyBag, e.ChangedItem.Value, out font, out color );

                global::System.Xml.XmlDocument OFontXmlDoc = new global::System.Xml.XmlDocument();
                OFontXmlDoc.LoadXml("<Font></Font>");
                global::System.Xml.XmlElement OXmlElemRoot = OFontXmlDoc.DocumentElement;
                Solnolia.Common.Components.Xml.XmlUtils.CreateAndAppendProperty(OXmlElemRoot,"Name", font.FontFamily.Name, false);
                Solnolia.Common.Components.Xml.XmlUtils.CreateAndAppendProperty(OXmlElemRoot, "PointSize", Convert.ToInt32(font.SizeInPoints).ToString(), false);
                Solnolia.Common.Components.Xml.XmlUtils.CreateAndAppendProperty(OXmlElemRoot, "Color", color.GetRGBInt32().ToString(), false);
                Solnolia.Common.Components.Xml.XmlUtils.CreateAndAppendProperty(OXmlElemRoot, "Bold", font.Bold ? "1" : "0", false);
                Solnolia.Common.Components.Xml.XmlUtils.CreateAndAppendProperty(OXmlElemRoot, "Italic", font.Italic ? "1" : "0", false);
                Solnolia.Common.Components.Xml.XmlUtils.CreateAndAppendProperty(OXmlElemRoot, "Underline", font.Underline ? "1" : "0", false);
                Solnolia.Common.Components.Xml.XmlUtils.CreateAndAppendProperty(OXmlElemRoot, "Strikeout", font.Strikeout ? "1" : "0", false);

                object value = OFontXmlDoc.OuterXml;
                ThreadPool.QueueUserWorkItem(this.FirePropChange, new object[] { rowInfo, propDesc, value, e.OldValue, this.CompId });
            }
        }

        internal void SetPropertyObjects(IntPtr objectPtr, uint objectId, int compId, Solnolia.JVDotNetPropertyGrid.PropertyGrid.PropertyBuffer.RowBuffer.RowBuffer rowBuffer, out Solnolia.JVDotNetPropertyGrid.PropertyGrid.DynamicProperties.PropertyTable propTable)
        {
            this.CompId = compId;
            this.ObjectPtr = objectPtr;
            this.OnAppendProperties(objectPtr, objectId, rowBuffer);
            propTable = Solnolia.JVDotNetPropertyGrid.PropertyGrid.PropertyBuffer.PropertyTableBuilder.FromBuffer(rowBuffer, this.PropertyGridSink, this.CompId);
            if (propTable.Properties.Count > 0)
            {
                System.Collections.ArrayList objArr = new global::System.Collections.ArrayList();
                objArr.Add(propTable);
                this.PropGridSetObjects(objArr);
            }
            else
            {
                this.PropGridSetObjects(null);
            }
        }

        internal class ScrollValues
        {
            public int _Value;
            public int _Min;
            public int _Max;
            public VScrollBar _vscroll;
            public int _visibleRows;
            public int _totalProps;
            public ScrollValues(VScrollBar bar)
            {
                this._Value = bar.Value;
                this._Min = bar.Minimum;
                this._Max = bar.Maximum;
                this._vscroll = bar;
                this._visibleRows = 0;
                this._totalProps = 0;
            }

            public void ScanPropertyGridInfo(PropertyGrid propertyGrid, out int visibleRows, out int totalProps)
            {
                visibleRows = -1;
                totalProps = -1;
                if (propertyGrid.ActiveControl != null && propertyGrid.ActiveControl.GetType().ToString() == "System.Windows.Forms.PropertyGridInternal.PropertyGridView")
                {
                    FieldInfo[] fields = propertyGrid.ActiveControl.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                    for (int i = 0; i < fields.Length; i++)
                    {
                        if (fields[i].Name == "visibleRows")
                        {
                            visibleRows = Solnolia.Common.Components.Conversion.JVConvert.ConvertTo<int>(fields[i].GetValue(propertyGrid.ActiveControl), 0);
                        }
                        else if (fields[i].Name == "totalProps")
                        {
                            totalProps = Solnolia.Common.Components.Conversion.JVConvert.ConvertTo<int>(fields[i].GetValue(propertyGrid.ActiveControl), 0);
                        }
                        if (visibleRows >= 0 && totalProps >= 0)
                        {
                            break;
                        }
                    }
                }
            }
        }
        public event Func<object, PropertyValueChangedEventArgs, object> PropertyChanged;
        public event Action<IntPtr, uint, Solnolia.JVDotNetPropertyGrid.PropertyGrid.PropertyBuffer.RowBuffer.RowBuffer> PropertyGridTableCreated;
        private void OnAppendProperties(IntPtr objectPtr, uint objectId, Solnolia.JVDotNetPropertyGrid.PropertyGrid.PropertyBuffer.RowBuffer.RowBuffer rowBuffer)
        {
            try
            {
                if (this.PropertyGridTableCreated != null)
                {
                    this.PropertyGridTableCreated(objectPtr, objectId, rowBuffer);
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.ToString());
            }
        }

        private void propertyGrid_Enter(object sender, EventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.propertyGrid = new global::System.Windows.Forms.PropertyGrid();
            this.SuspendLayout();
            // 
            // propertyGrid
            // 
            this.propertyGrid.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this.propertyGrid.Location = new global::System.Drawing.Point(0, 0);
            this.propertyGrid.Name = "propertyGrid";
            this.propertyGrid.PropertySort = global::System.Windows.Forms.PropertySort.Categorized;
            this.propertyGrid.Size = new global::System.Drawing.Size(150, 150);
            this.propertyGrid.TabIndex = 0;
            this.propertyGrid.ToolbarVisible = false;
            this.propertyGrid.PropertyValueChanged += new global::System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGrid_PropertyValueChanged);
            this.propertyGrid.Enter += new global::System.EventHandler(this.propertyGrid_Enter);
            // 
            // JVPropertyGridView
            // 
            this.AutoScaleDimensions = new global::System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.propertyGrid);
            this.Name = "JVPropertyGridView";
            this.ResumeLayout(false);
        }
    }
}
