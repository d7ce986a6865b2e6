/*
 * Edits an ISO macro passed in as XML. On load the dialog reads the parameter string from the
 * callback sink, takes the optional window title and the Macro element, and builds an ISOMacro for
 * the project's platform. Its commands appear as tree rows whose combo box offers the platform's
 * command templates. Selecting or retyping a row loads that command's property table into the
 * grid, and grid edits go through ISOCommandParamSettingHelper, which writes the value into the
 * command's parameters and refreshes the choice lists of parameters depending on it. Add, Insert
 * and Remove change the macro's command list and reload the tree, and OK hands the serialized
 * macro back to the callback sink.
 */
namespace Solnolia.JVDotNetApplications.Dialogs.ISOMacroEditor
{
    #region Using Directives

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Windows.Forms;
    using System.Xml;
    using Solnolia.Common;
    using Solnolia.Common.Components.CommunicationService;
    using Solnolia.Common.Components.JetViewSystem;
    using Solnolia.Common.DataTypes.JetViewSystem;
    using Solnolia.Common.JetViewSystem;
    using Solnolia.Common.JetViewSystem.ObjectPool.ISOMacro;
    using Solnolia.Common.JetViewSystem.Platforms;
    using Solnolia.Controls.Dialogs.EditLineArt;
    using Solnolia.Controls.TreeListView;
    using Solnolia.Controls.TreeListView.Tree;
    using Solnolia.JVDotNetApplications.Dialogs.Base;
    using Solnolia.JVDotNetApplications.Properties;
    using Solnolia.JVDotNetPropertyGrid.PropertyGrid;
    using Solnolia.JVDotNetPropertyGrid.PropertyGrid.DynamicProperties;
    using Solnolia.JVDotNetPropertyGrid.PropertyGrid.PropertyBuffer.RowBuffer;
    using Solnolia.JVWorkspace;
    using Drawing = System.Drawing;
    using PropertyBag = Solnolia.JVDotNetPropertyGrid.PropertyGrid.DynamicProperties.PropertyBag;

    #endregion

    [System.Runtime.InteropServices.ComVisible(false)]
    public partial class DlgMacroEditorISO : DlgUserControlBase
    {
        /// <summary>
        /// Pool resolved for the project in the constructor; OnLoad only checks it for null before
        /// anything else runs.
        /// </summary>
        private Solnolia.JetComponentFactory.Managed.ObjectPool _objectPool = null;
        /// <summary>
        /// Project looked up by guid; its Platform decides whether the dialog may edit at all and
        /// which platform the macro is built for.
        /// </summary>
        private JVProjectItem _ProjectItem;
        /// <summary>
        /// Title read from the InParam document; stays null when no WindowTitle node exists, and
        /// Text then falls back to the base text.
        /// </summary>
        private string _title;

        #region Construction

        /// <summary>
        /// Project and pool are resolved before InitializeComponent and are not checked here; a
        /// missing pool surfaces as an exception in OnLoad.
        /// </summary>
        public DlgMacroEditorISO(Guid guidProject)
            : base()
        {
            _ProjectItem = Model.Instance.GetProjectFromGuid(guidProject);
            Solnolia.JetComponentFactory.Managed.ObjectPoolManager objectPoolManager = Solnolia.JetComponentFactory.Base.NativeComponents.GetObjectPoolMgr();
            _objectPool = objectPoolManager.GetProjectObjectPool(guidProject);

            this.InitializeComponent();
        }

        #endregion

        /// <summary>
        /// The macro being edited, created by ParseInParam and shared by the tree model, the
        /// command buttons, the combo handlers and SaveMacro.
        /// </summary>
        private Solnolia.Common.JetViewSystem.ObjectPool.ISOMacro.ISOMacro _macro = null;
        /// <summary>
        /// Command currently shown in the property grid; set only by PopulateCommand and handed to
        /// the helper on every grid edit, so an edit always lands in the command on display.
        /// </summary>
        private ISOCommand _populatedCommand = null;

        #region Load + ... Event

        protected override void OnLoad(EventArgs e)
        {
            // Checked before base.OnLoad, so a missing pool throws instead of cancelling the
            // dialog.
            if (_objectPool == null)
            {
                throw new ArgumentException("Invalid ProjectPtr Parameter!");
            }

            base.OnLoad(e);

            // Without a callback sink there is nowhere to read parameters from or write the result
            // to, so the dialog cancels.
            if (m_CallbackSink == null)
            {
                this.OnCancel();
                return;
            }

            bool withStructAssumption = true;
            // This check sits outside the try block, so a non-ISO platform throws out of OnLoad
            // rather than cancelling.
            if (!PlatformIdentification.IsISOPlatform(_ProjectItem.Platform, withStructAssumption))
            {
                throw new System.ApplicationException("DlgISOMacroEditor can only edit ISO-Platforms");
            }
            string inParams = m_CallbackSink.GetDlgParam();
            // A null string returns with the dialog still open but with no tree model, while an
            // empty string below cancels.
            if (inParams == null)
            {
                return;
            }
            XmlDocument doc = null;

            if (inParams.Length <= 0)
            {
                this.OnCancel();
                return;
            }

            doc = new XmlDocument();
            // With no resolver, external DTDs and entities referenced in the parameter string are
            // not fetched.
            doc.XmlResolver = null;
            try
            {
                doc.LoadXml(inParams);
                if (null == doc.DocumentElement) { throw new Exception("Invalid Dialog Parameter!"); }

                // Makes the single column span the tree's client area; the SizeChanged handler
                // repeats this on every resize.
                this.treeColumn_Commands.Width = this._treeViewAdvCommands.ClientSize.Width;
                // Hooked before PopulateMacro assigns the model, so rows drawn for that model can
                // already ask for their text and push edits.
                this.nodeComboBoxCommand.ValueNeeded += this.nodeComboBoxCommand_ValueNeeded;
                this.nodeComboBoxCommand.ValuePushed += this.nodeComboBoxCommand_ValuePushed;

                ParseInParam(doc);
                PopulateMacro(_macro);

                // das Symbol wechseln, sonst wäre es das Symbol des DynamicCompoundDialogs
                if (null != this.ParentForm)
                    this.ParentForm.Icon = Solnolia.JVDotNetApplications.Properties.Resources.Icon_MacroEditor;
            }
            catch
            {
                // Any failure while parsing the XML, building the macro or filling the controls
                // cancels the dialog without a message.
                this.OnCancel();
            }
        }

        private void DlgMacroEditorISO_SizeChanged(object sender, EventArgs e)
        {
            this.treeColumn_Commands.Width = this._treeViewAdvCommands.ClientSize.Width;
        }

        #endregion

        #region Members

        // This fixes the title bar of the dialog
        public override string Text
        {
            // Returns the title from the InParam document when one was given, so the host window
            // shows it.
            get
            {
                if (null != _title)
                {
                    return _title;
                }
                return base.Text;
            }
        }

        #endregion

        private void ParseInParam(XmlDocument xmlDocInParam)
        {
            // The paths are absolute, so the root element must be InParam; other roots find
            // neither node.
            XmlNode node = xmlDocInParam.SelectSingleNode("InParam/WindowTitle");
            if (node != null)
            {
                _title = node.InnerText;
            }

            // The result is passed to the ISOMacro constructor even when no Macro node exists.
            XmlNode xmlMacro = xmlDocInParam.SelectSingleNode("InParam/Macro");
            _macro = new Solnolia.Common.JetViewSystem.ObjectPool.ISOMacro.ISOMacro(xmlMacro, _ProjectItem.Platform);
        }

        private void PopulateMacro(Solnolia.Common.JetViewSystem.ObjectPool.ISOMacro.ISOMacro macro)
        {
            // set the TreeView Adapter
            this._treeViewAdvCommands.Model = new ISOMacroEditorModel(macro, this._treeViewAdvCommands);

            //populate combobox for the command
            JVPlatformTemplate PlatformTemplate = JVPlatformMgr.GetPlatformTemplate(this._macro.PlatformType);
            // One combo entry per command template of the macro's platform; PopulateMacro is
            // called only from OnLoad, so the list is filled once.
            foreach (KeyValuePair<string, ISOCommandTemplate> pair in PlatformTemplate.CommandTemplates)
            {
                ISOCommandTemplate commandTemplate = pair.Value;
                this.nodeComboBoxCommand.DropDownItems.Add(commandTemplate);
            }

            // Selecting the first row raises SelectionChanged, which fills the property grid right
            // away; an empty macro leaves the grid empty.
            if (this._treeViewAdvCommands.Root.Children.Count > 0)
            {
                TreeNodeAdv firstNode = _treeViewAdvCommands.Root.Children[0];
                if (firstNode != null)
                {
                    _treeViewAdvCommands.SelectedNode = firstNode;
                }
                _treeViewAdvCommands.Select();
            }
        }

        /// <summary>
        /// Returns a document whose root is a Macro element filled by ISOMacro.Save, so the output
        /// is "&lt;Macro&gt;...&lt;/Macro&gt;" without the InParam wrapper the input had.
        /// </summary>
        private XmlDocument SaveMacro(Solnolia.Common.JetViewSystem.ObjectPool.ISOMacro.ISOMacro macro)
        {
            XmlDocument doc = new XmlDocument();
            XmlNode node = doc.CreateElement("Macro");
            this._macro.Save(node);
            doc.AppendChild(node);
            return doc;
        }

        /// <summary>
        /// Applies a combo choice: the pushed value's ToString() is looked up as a template name in
        /// the platform template.
        /// </summary>
        private void nodeComboBoxCommand_ValuePushed(object sender, Solnolia.Controls.TreeListView.Tree.NodeControls.NodeControlValueEventArgs e)
        {
            JVPlatformTemplate PlatformTemplate = JVPlatformMgr.GetPlatformTemplate(this._macro.PlatformType);
            var commandPos = e.Node.Tag as ISOCommand;

            if (commandPos != null && e.Value != null)
            {
                ISOCommandTemplate commandtemplate;
                PlatformTemplate.GetCommandTemplate(e.Value.ToString(), out commandtemplate);

                if (null != commandtemplate)
                {
                    // An unknown name leaves the command's template unchanged.
                    commandPos.ISOCommandTemplate = commandtemplate;
                }
                // Runs even when no template was found, rebuilding the grid for the command as it
                // now stands.
                PopulateCommand(commandPos);
            }
        }

        /// <summary>
        /// Supplies each row's displayed text as the command's ToString().
        /// </summary>
        private void nodeComboBoxCommand_ValueNeeded(object sender, Solnolia.Controls.TreeListView.Tree.NodeControls.NodeControlValueEventArgs e)
        {
            var commandPos = e.Node.Tag as ISOCommand;

            if (commandPos != null)
            {
                e.Value = commandPos.ToString();
            }
        }

        private void _treeViewAdvCommands_SelectionChanged(object sender, EventArgs e)
        {
            if (sender == this._treeViewAdvCommands)
            {
                // Rows whose Tag is not an ISOCommand leave the grid showing the previous command.
                ISOCommand command = this._treeViewAdvCommands.CurrentNode.Tag as ISOCommand;

                if (command != null)
                {
                    this.PopulateCommand(command);
                }
            }
        }

        private void button_AddCommand_Click(object sender, EventArgs e)
        {
            // A new empty command for the macro's platform is appended to the end of the list.
            ISOCommand command = ISOCommand.CreateEmptyCommand(_macro.PlatformType);
            _macro.ListCommands.Add(command);
            
            //fire an event that the model has changed
            this._treeViewAdvCommands.ReloadTree();

            //select the last node in the tree
            TreeNodeAdv lastNote = this._treeViewAdvCommands.Root.Children[this._treeViewAdvCommands.Root.Children.Count - 1];
            // Selecting the new last row raises SelectionChanged, so the grid shows the new
            // command.
            this._treeViewAdvCommands.SelectedNode = lastNote;
            this._treeViewAdvCommands.Select();
        }

        /// <summary>
        /// Inserts above the selected row: with the third command selected, insertIndex is 2, the
        /// new command takes index 2 and the old one moves to 3.
        /// </summary>
        private void button_InsertCommand_Click(object sender, EventArgs e)
        {
            if (_treeViewAdvCommands.SelectedNode == null)
            {
                return;
            }
            ISOCommand selectedCommand = this._treeViewAdvCommands.SelectedNode.Tag as ISOCommand;

            //get the index of the selected command and insert the new one record above
            int insertIndex = 0;

            // A selected row that holds no ISOCommand keeps insertIndex at 0, so the new command
            // goes to the top.
            if (selectedCommand != null)
            {
                insertIndex = _macro.ListCommands.IndexOf(selectedCommand);
            }
            ISOCommand newCommand = ISOCommand.CreateEmptyCommand(_macro.PlatformType);
            _macro.ListCommands.Insert(insertIndex, newCommand);

            //fire an event that the model has changed
            this._treeViewAdvCommands.ReloadTree();

            //select the inserted node in the tree
            TreeNodeAdv lastNote = this._treeViewAdvCommands.Root.Children[insertIndex];
            // Picks the row at insertIndex, taking the reloaded root children to follow the
            // command list order.
            this._treeViewAdvCommands.SelectedNode = lastNote;
            this._treeViewAdvCommands.Select();
        }

        private void button_RemoveRow_Click(object sender, EventArgs e)
        {
            if (_treeViewAdvCommands.SelectedNode == null)
            {
                return;
            }
            ISOCommand command = this._treeViewAdvCommands.SelectedNode.Tag as ISOCommand;

            if (command == null)
            {
                return;
            }

            // Selection is cleared before the command leaves the list and the tree reloads, so no
            // row is selected afterwards.
            this._treeViewAdvCommands.SelectedNode = null;
            _macro.ListCommands.Remove(command);

            //fire an event that the model has changed
            this._treeViewAdvCommands.ReloadTree();
        }

        #region Property Grid PopulateParameters

        private void PopulateCommand(ISOCommand command)
        {
            this._populatedCommand = command;
            // Builds a fresh property table for the command and replaces the grid's object,
            // discarding the previous table.
            PropertyTable propertyTable = ISOCommandPropertyTableBuilder.BuildPropTable(this._populatedCommand, m_CallbackSink, _ProjectItem);
            this._propertyGridParams.SelectedObject = propertyTable;
        }

        private void _propertyGridParams_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            // Passes the populated command along so the helper writes into the command the grid
            // was built for.
            ISOCommandParamSettingHelper.OnParamChanged(s, e, this._propertyGridParams, this._populatedCommand, m_CallbackSink, this._ProjectItem);
        }

        #endregion

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Serializes the macro, returns its XML through the callback sink, then closes with
            // OK; Cancel has no handler and relies on its DialogResult.
            XmlDocument outParams = SaveMacro(this._macro);
            m_CallbackSink.SetDlgParam(outParams.OuterXml);
            this.SetDialogResult(DialogResult.OK);
        }
    }

    /// <summary>
    /// Holds only a static handler that turns a property grid edit into ISOCommand parameter
    /// values.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    class ISOCommandParamSettingHelper
    {
        #region Inner Class Property Grid OnParamChanged()

        public static void OnParamChanged(object s, PropertyValueChangedEventArgs e, PropertyGrid propertyGrid, ISOCommand populatedCommand, Solnolia.Common.COM.IJVSCallbackSink callbackSink, JVProjectItem project)
        {
            // Only rows built from a PropertySpecDescriptor are handled; other changed items are
            // ignored entirely.
            PropertyBag.PropertySpecDescriptor cacheableDesc = e.ChangedItem.PropertyDescriptor as PropertyBag.PropertySpecDescriptor;
            if (cacheableDesc != null)
            {
                Row row = cacheableDesc.PropertySpec.Row;

                object rowValueVariant = e.ChangedItem.Value;

                switch (row.Type)
                {
                    case ePropertyType.TYPE_COLOR:
                        {
                            // A System.Drawing.Color becomes a Win32 COLORREF with red in the low
                            // byte, e.g. pure red (255,0,0) becomes 255; a JetColor uses its own
                            // RGB integer, and other types pass through.
                            if (rowValueVariant.GetType() == typeof(Drawing.Color))
                            {
                                Drawing.Color c = (Drawing.Color)rowValueVariant;
                                rowValueVariant = Drawing.ColorTranslator.ToWin32(c);
                            }
                            else if (rowValueVariant.GetType() == typeof(JetColor))
                            {
                                JetColor jetColor = rowValueVariant as JetColor;
                                rowValueVariant = jetColor.GetRGBInt32();
                            }
                            break;
                        }
                    case ePropertyType.TYPE_16_BIT_LINESTYLE:
                        {
                            // NOTE: EditLineArt returns a hexadecimal number. That's not what is used here!!
                            // Instead of 0xFFFF the "end of polyline"-parameter should be 280677
                            BitArray bitArray = new BitArray((int)EditLineArtControl.MaxBits, false);
                            // The value is a string of '0' and '1' characters, one per bit, with
                            // character i setting bit i.
                            string hexLineArtMask = (string)rowValueVariant;
                            char[] bits = hexLineArtMask.ToCharArray();

                            // A string whose length differs from MaxBits leaves every bit clear,
                            // giving 0.
                            if (bits.Length == bitArray.Length)
                            {
                                for (int i = 0; i < bitArray.Length; ++i)
                                {
                                    bitArray.Set(i, bits[i] == '1');
                                }
                            }

                            int[] array = new int[1];
                            // The first character becomes the lowest bit, e.g. a string starting
                            // "11" followed by zeros yields 3.
                            bitArray.CopyTo(array, 0);

                            rowValueVariant = array[0];
                            break;
                        }
                    case ePropertyType.TYPE_ENUM:
                        {
                            // listfiller requests the actual combobox entry string from anyedit; no need to fix it here!
                            break;
                        }
                }

                // Every parameter whose name equals the descriptor's name gets the string form of
                // the converted value, including duplicates.
                foreach (ISOCommandParam param in populatedCommand.ListCommandParams)
                {
                    if (param.Name == cacheableDesc.Name)
                    {
                        param.Value = rowValueVariant.ToString();
                    }
                }

                // find out, if any property depends on this changed property
                // is Row.Dispid the same as ListCommandParams index? hopefully!
                if (populatedCommand.ListCommandParams.Count > row.Dispid)
                {
                    // The parameter at the row's Dispid position is also set, whatever its name,
                    // and becomes the parameter whose dependents are refreshed.
                    ISOCommandParam changedEditSpin = populatedCommand.ListCommandParams[row.Dispid];
                    changedEditSpin.Value = rowValueVariant.ToString();
                    foreach (ISOCommandParam param in populatedCommand.ListCommandParams)
                    {
                        // A dependent is any other parameter whose DependsOnParam equals the
                        // changed parameter's name.
                        if (param != changedEditSpin && param.DependsOnParam == changedEditSpin.Name)
                        {
                            // we found a param which should change its list box entries
                            // pState information is provided by the changed parameter (changedEditSpin.Value) -> requested by listfiller -> enumstring built by platformconfig
                            // therefore, new list items can by read in
                            int toolObjectID = JVCSUtils.GetObjectIDFromTagString(changedEditSpin.Value);
                            int jvcs_type = -1; // at compile time!
                            // When the dependent's type has no search-type conversion, its list is
                            // left as it was.
                            bool ok = ISOParamTypeConverter.ConvertToJVSSearchType(param.Type, out jvcs_type);
                            if (ok)
                            {
                                // The list always starts with "NULL - none"; if the callback
                                // returns "A\nB\n", trimming yields "NULL - none\nA\nB".
                                param.EnumString = "NULL - none\n";

                                param.EnumString += callbackSink.GetEnumMacroComponents(project.ItemPath, populatedCommand.ID, jvcs_type, toolObjectID);

                                param.EnumString = param.EnumString.Trim('\n'); // remove last newline

                                // In order to get the updated values to the table and then to the ui, we need to update the table entry!
                                PropertyTable table = propertyGrid.SelectedObject as PropertyTable;
                                if (table != null)
                                {
                                    // Splitting on newlines gives "NULL - none", "A", "B"; the key
                                    // is "category.name" and must match the name the table builder
                                    // used, so the grid's dropdown shows the new list without
                                    // rebuilding the table.
                                    List<string> items = new List<string>(param.EnumString.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries));
                                    string cacheableDescNameToUpdate = string.Format("{0}.{1}", ISOCommandPropertyTableBuilder.categoryParameter, param.Name);
                                    table.UpdateValuesCollection(cacheableDescNameToUpdate, new System.ComponentModel.TypeConverter.StandardValuesCollection(items));
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion
    }
}
