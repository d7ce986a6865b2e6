/*
 * Builds a dialog user control chosen by a type-name string, hosts it in a resizable form and
 * reports back to a COM callback sink. The public CreateAndShow methods store the type name, and
 * optionally an item GUID or data pointer, and then hand over to the base class's show routine.
 * The overrides then create the control and set up the host form from that control's buttons and
 * sizes. The form's position and size are read from XML in the application settings under a key
 * made from the type name, and written back when the form closes. The form's Load and Closed
 * events are passed on to the callback sink.
 */
using System;
using System.Drawing;
using System.Xml;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Solnolia.Controls.GuiThread;
using Solnolia.JVDotNetApplications.CommonUtilities;

namespace Solnolia.JVDotNetApplications.Dialogs.Base
{
    /// <summary>
    /// With ClassInterfaceType.None, COM clients reach this class only through the interfaces it
    /// implements, such as IDlgLoader.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("7A8B3AB2-49E2-4b92-9526-2CAD788E339E")]
    public class DlgLoader : WindowFormsLoader, IDlgLoader
    {
        /// <summary>
        /// The control built from _DlgTypeName; form setup, GetFormSize and form_Closed all read
        /// it.
        /// </summary>
        private DlgUserControlBase _DlgControl = null;
        /// <summary>
        /// Taken from GuiThread each time a control is created; it is handed to the control and
        /// notified on load and close.
        /// </summary>
        private Solnolia.Common.COM.IJVSCallbackSink _CallbackSink = null;
	
        /// <summary>
        /// Selects which control to build, and forms the "DlgPos_" settings key under which the
        /// window's position is stored.
        /// </summary>
        private string _DlgTypeName = "";
        private IntPtr _ComDataPtr = IntPtr.Zero;
        /// <summary>
        /// Passed to the constructors of the dialogs that work on a specific item; stays Guid.Empty
        /// unless CreateAndShowDotNetDialogWithItemGUID set it.
        /// </summary>
        private System.Guid _guidItem = System.Guid.Empty;

        public DlgLoader()
            : base()
        {


        }

       	/// <summary>
       	/// Maps _DlgTypeName to a new control, returns it through the ref parameter and gives it
       	/// the callback sink. A missing sink throws before anything is created. Any other exception
       	/// is traced and leaves _DlgControl null.
       	/// </summary>
       	protected override void CreateAndInitUserDefinedControl(ref System.Windows.Forms.Control dlgControl)
        {
            _CallbackSink = GuiThread.JVSCallbackSink;
            if (_CallbackSink == null)
            {
                throw new System.ApplicationException("Cannot convert ComSink");
            }
            try
            {
                //Instanziierung von neuem/bestehendem dotNet-Dialog
                switch (this._DlgTypeName)
                {
                    // Some dialogs take the item GUID, and InfoScroller takes the sink's dialog
                    // parameter string. Names not listed fall through to the default case.
                    case "AddEvent": _DlgControl = new EventHandling.DlgUCAddEvent(); break;
                    case "Baustelle": _DlgControl = new DlgUCBaustelle(); break;
                    case "SetCmdVariable": _DlgControl = new DlgUCSetCmdVariable(); break;
                    case "DlgDllFunctionCall": _DlgControl = new Dialogs.DllFunctionCall.DllFunctionCall(); break;
                    case "ISOFontStyle": _DlgControl = new EventHandling.DlgISOFontStyle(); break;
                    case "CallSTXFunction": _DlgControl = new Dialogs.CreateSTXCommand.DlgCreateSTXCommand(); break;
                    case "CallSTXFunctionEx": _DlgControl = new Dialogs.CreateSTXCommandEx.DlgCreateSTXCommandEx(); break;
                    case "ShortcutSelection": _DlgControl = new DlgSelectShortcutKey(); break;
                    case "RessourceIncludes": _DlgControl = new Ressources.DlgResourceIncludes(this._guidItem); break;
                    case "SetProperties": _DlgControl = new DlgProperties(); break;
                    case "AddJVEREvent": _DlgControl = new EventHandling.DlgAddJVEREvent(this._guidItem); break;
                    case "DlgBuzzer": _DlgControl = new DlgBuzzer(); break;
                    case "InfoScroller": _DlgControl = new InfoScroller.DlgUCInfoScroller(this._CallbackSink.GetDlgParam()); break;
                    case "MacroEditorISO": _DlgControl = new ISOMacroEditor.DlgMacroEditorISO(this._guidItem); break;
                        
                    case "CommandEditorISO": _DlgControl = new ISOMacroEditor.DlgISOCommandEditor(this._guidItem); break;
                    case "SelectNavigationTarget": _DlgControl = new CommandParamSelection.DlgSelectNavigationTarget(this._guidItem); break;
                    case "SelectPlaySound": _DlgControl = new CommandParamSelection.DlgSelectPlaySound(this._guidItem); break;
                    case "SelectTag": _DlgControl = new CommandParamSelection.DlgSelectTag(this._guidItem); break;
                    case "SelectReadTag": _DlgControl = new CommandParamSelection.DlgSelectReadTag(this._guidItem); break;
                    case "SelectWriteTag": _DlgControl = new CommandParamSelection.DlgSelectWriteTag(this._guidItem); break;
                    case "EditPolygonPoints": _DlgControl = new DlgUCEditPolygonPoints(); break;
                    case "SelectParameter": _DlgControl = new Dialogs.SelectParameterDialog.SelectParamDlg(); break;
                    case "DlgConfigMacroExternVars": _DlgControl = new Dialogs.ConfigMacroExternVars.DlgConfigMacroExternVars(); break;
                    // No control is assigned for this name.
                    case "AlarmControlProperties": break;
                    default:
                        // Any unknown name gets a placeholder control that is told the name it was
                        // asked for.
                        _DlgControl = new DlgUCUnknown();
                        ((DlgUCUnknown)this._DlgControl).SetTypeString(_DlgTypeName);
                        break;
                }
                // setze outParam
                dlgControl = this._DlgControl;

                // übergebe der ShowParam Methode der CallbackSinkClasse dem 
                // UserControl
                this._DlgControl.SetCallbackSink(this._CallbackSink);
            }
            catch (System.Exception e)
            {
                // The exception is only written to the trace output; the caller gets no error from
                // this method.
                System.Diagnostics.Trace.WriteLine(e.ToString());
                this._DlgControl = null;
            }
            finally
            {
                // Runs in finally, so the base class sees dlgControl even when creation failed,
                // holding whatever value it had at that point.
                base.CreateAndInitUserDefinedControl(ref dlgControl);
            }
        }


        /// <summary>
        /// Always asks the base for a CPPDialogWindowForm, whatever type was passed in. It then
        /// sizes the form around _DlgControl, restores the saved position and wires the Load and
        /// Closed handlers. It dereferences _DlgControl, which CreateAndInitUserDefinedControl
        /// sets.
        /// </summary>
        protected override bool InitApplicationBaseForm(out IJVApplicationBaseForm form, string appText, ApplicationBaseFormTypes type)
        {
            if (false == base.InitApplicationBaseForm(out form, appText, ApplicationBaseFormTypes.CPPDialogWindowForm)) return false;

            form.GetWindowsForm().FormBorderStyle = FormBorderStyle.Sizable;

            // Tying Esc and Enter to the control's own buttons lets those keys act on the embedded
            // control.
            form.GetWindowsForm().CancelButton = this._DlgControl.CancelButton;
            form.GetWindowsForm().AcceptButton = this._DlgControl.OKButton;
            form.GetWindowsForm().ClientSize = this._DlgControl.Size;

            // GetFormSize berechnet Margin und FormBorder hinzu, damit es passt
            form.GetWindowsForm().MinimumSize = GetFormSize(_DlgControl.MinimumSize, form);
            // An empty MaximumSize comes back unchanged from GetFormSize, so an unlimited maximum
            // stays unlimited.
            form.GetWindowsForm().MaximumSize = GetFormSize(_DlgControl.MaximumSize, form);


            form.GetWindowsForm().StartPosition = FormStartPosition.CenterScreen;
            Point loc = new Point(0, 0);
            Size size = new Size();
            // Expected format: a root element holding <Item Name="DlgPos_<type>" x= y= cx= cy=/>
            // entries, as written by form_Closed.
            string xml = JVDotNetApplications.Properties.Settings.Default.DialogSettings;
            if (xml.Length > 0)
            {
                try
                {
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(xml);

                    string itemName = "DlgPos_" + this._DlgTypeName;
                    // The XPath is built from the type name, so each dialog type has its own
                    // stored entry.
                    XmlElement elem = (XmlElement)doc.DocumentElement.SelectSingleNode("Item[@Name='" + itemName + "']");

                    if (elem != null)
                    {
                        loc.X = MyConvert.toInteger(elem.GetAttribute("x"));
                        loc.Y = MyConvert.toInteger(elem.GetAttribute("y"));
                        size.Width = MyConvert.toInteger(elem.GetAttribute("cx"));
                        size.Height = MyConvert.toInteger(elem.GetAttribute("cy"));
                    }
                }
                catch (Exception) { }                
            }

            // Centers the form when no position was saved (0,0 counts as empty) or when the saved
            // window would start past the right or bottom edge. Example: screen width 1920 and
            // saved cx 500 allow x up to 1420, so x 1500 centers.
            if (loc.IsEmpty || loc.X > SystemInformation.PrimaryMonitorSize.Width - size.Width
                || loc.Y > SystemInformation.PrimaryMonitorSize.Height - size.Height)
            {
                form.GetWindowsForm().StartPosition = FormStartPosition.CenterScreen;
            }
            else
            {
                form.GetWindowsForm().StartPosition = FormStartPosition.Manual;
                form.GetWindowsForm().Location = loc;
            }

            // The saved size is applied only when at least one dimension is non-zero.
            if (!size.IsEmpty)
            {
                form.GetWindowsForm().Width = size.Width;
                form.GetWindowsForm().Height = size.Height;
            }
            
            
            form.GetWindowsForm().Closed += new EventHandler(form_Closed);
            form.GetWindowsForm().Load += new EventHandler(form_Load);

            return true;

        }

        /// <summary>
        /// The type name must be set before the base call, because creating the control and setting
        /// up the form both read it.
        /// </summary>
        public int CreateAndShowDotNetDialog(string dlgTypeName, System.IntPtr parentHWND)
        {
            this._DlgTypeName = dlgTypeName;
            return base.CreateAndShowDotNetDialog(parentHWND);
        }

        public int CreateAndShowDotNetDialogWithComDataPtr(string dlgTypeName, System.IntPtr parentHWND, System.IntPtr comDataPtr)
        {
            // Stores the pointer and then goes through the same path as a plain call.
            this._ComDataPtr = comDataPtr;
            return this.CreateAndShowDotNetDialog(dlgTypeName, parentHWND);
        }

        public int CreateAndShowDotNetDialogWithItemGUID(string dlgTypeName, System.IntPtr parentHWND, System.Guid guidItem)
        {
            // Set before creating the dialog, because the GUID-taking constructors read it at
            // creation time.
            this._guidItem = guidItem;
            return this.CreateAndShowDotNetDialog(dlgTypeName, parentHWND);
        }

        private void form_Load(object sender, System.EventArgs e)
        {
            if (this._CallbackSink != null)
            {
                this._CallbackSink.OnDlgLoaded();                
            }
            
        }

        /// <summary>
        /// OnDlgClose(2) is sent only while the control is still visible. The window's position and
        /// size are then saved under its type key, and the settings are created from an empty
        /// &lt;DlgSettings&gt; root when none exist yet.
        /// </summary>
        private void form_Closed(object sender, System.EventArgs e)
        {
            if (this._DlgControl != null)
            {
                if (this._CallbackSink != null && this._DlgControl.Visible)
                {
                    this._CallbackSink.OnDlgClose(2);
                }
            }
            // IsSubclassOf is true only for types derived from Form, not for Form itself.
            if (this._DlgTypeName.Length > 0 && sender != null && sender.GetType().IsSubclassOf(typeof(Form)))
            {
                string itemName = "DlgPos_" + this._DlgTypeName;
                string xml = JVDotNetApplications.Properties.Settings.Default.DialogSettings;
                try
                {
                    XmlDocument doc = new XmlDocument();
                    if (xml.Length > 0)
                        doc.LoadXml(xml);
                    else
                        doc.LoadXml("<DlgSettings></DlgSettings>");

                    XmlElement elem = (XmlElement)doc.DocumentElement.SelectSingleNode("Item[@Name='" + itemName + "']");
                    if (elem == null)
                    {
                        elem = doc.CreateElement("Item");
                        elem.SetAttribute("Name", itemName);
                        doc.DocumentElement.AppendChild(elem);
                    }
                    elem.SetAttribute("x", ((Form)sender).Location.X.ToString());
                    elem.SetAttribute("y", ((Form)sender).Location.Y.ToString());
                    elem.SetAttribute("cx", ((Form)sender).Size.Width.ToString());
                    elem.SetAttribute("cy", ((Form)sender).Size.Height.ToString());

                    // Only the root's OuterXml is stored, and Save persists it for the next time a
                    // dialog of this type opens.
                    JVDotNetApplications.Properties.Settings.Default.DialogSettings = doc.DocumentElement.OuterXml;
                    JVDotNetApplications.Properties.Settings.Default.Save();
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Turns a control size into a form size by adding the control's total margin, the form's
        /// total padding and the caption height. Example: 300x200 with margin 3 on each side, no
        /// padding and caption 23 gives 306x229. Empty input or a missing form or control returns
        /// the size unchanged.
        /// </summary>
        protected Size GetFormSize(Size size, IJVApplicationBaseForm form)
        {
            if (form.GetWindowsForm() == null || _DlgControl == null || size == Size.Empty)
                return size;


            return new System.Drawing.Size(size.Width + _DlgControl.Margin.Size.Width + form.GetWindowsForm().Padding.Size.Width
                , size.Height + _DlgControl.Margin.Size.Height + form.GetWindowsForm().Padding.Size.Height + SystemInformation.CaptionHeight);

                
        }
    }
}
