/*
 * Lets the user edit one ISO macro command. OnLoad reads the title and the optional command from
 * the callback sink's dialog parameter XML, and fills the combo box with the command templates of
 * the project's platform. The chosen command's property table goes into the grid. The current
 * command in _command is shared by three handlers: a template chosen in the combo box replaces it,
 * grid edits go to the parameter helper, and OK serializes it back through SetDlgParam. OnLoad
 * needs both the callback sink and the project; without either it cancels.
 */
namespace Solnolia.JVDotNetApplications.Dialogs.ISOMacroEditor
{
    using System;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using System.Xml;
    using Solnolia.Common.JetViewSystem;
    using Solnolia.Common.JetViewSystem.ObjectPool.ISOMacro;
    using Solnolia.Common.JetViewSystem.Platforms;
    using Solnolia.JVDotNetApplications.Dialogs.Base;
    using Solnolia.JVWorkspace;

    /// <summary>
    /// Edits a single command of an ISO macro: the command is chosen from the platform's command
    /// templates and its parameters are set in a property grid, as in the macro editor.
    /// In: &lt;InParam&gt;&lt;WindowTitle/&gt;&lt;Command/&gt;&lt;/InParam&gt;. Out: the &lt;Command&gt; XML.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class DlgISOCommandEditor : DlgUserControlBase
    {
        private readonly JVProjectItem _ProjectItem;
        /// <summary>
        /// Sorted lists the templates by their display text, not in the order the platform template
        /// holds them.
        /// </summary>
        private readonly ComboBox comboBoxCommand = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList, Sorted = true };
        private readonly PropertyGrid propertyGridParams = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false, HelpVisible = false };
        private readonly Button buttonOk = new Button { Text = "OK", Dock = DockStyle.Right, DialogResult = DialogResult.OK };
        private readonly Button buttonCancel = new Button { Text = "Cancel", Dock = DockStyle.Right, DialogResult = DialogResult.Cancel };
        /// <summary>
        /// Replaced whenever the user commits another template, so the grid handler and OK always
        /// act on the command the grid shows.
        /// </summary>
        private ISOCommand _command;
        /// <summary>
        /// Stays null when the parameter has no WindowTitle, and Text then falls back to its
        /// default.
        /// </summary>
        private string _title;

        public DlgISOCommandEditor(Guid guidProject)
        {
            // A null result is handled in OnLoad, which cancels the dialog.
            _ProjectItem = Model.Instance.GetProjectFromGuid(guidProject);
            // The extra 6 pixels match the 3-pixel padding above and below the buttons.
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = buttonOk.Height + 6, Padding = new Padding(3) };
            buttons.Controls.Add(buttonOk);
            buttons.Controls.Add(buttonCancel);
            // Controls added later are docked first, so the bottom panel and the top combo box
            // take their space before the grid fills the rest.
            Controls.Add(propertyGridParams);
            Controls.Add(comboBoxCommand);
            Controls.Add(buttons);
            // SelectionChangeCommitted fires only on a user choice, not when OnLoad sets
            // SelectedItem, so the loaded command is not replaced by a fresh one.
            comboBoxCommand.SelectionChangeCommitted += comboBoxCommand_SelectionChangeCommitted;
            propertyGridParams.PropertyValueChanged += propertyGridParams_PropertyValueChanged;
            buttonOk.Click += buttonOk_Click;
            Size = new Size(360, 320);
        }

        public override string Text
        {
            get { return _title ?? "ISO Command"; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (m_CallbackSink == null || _ProjectItem == null)
            {
                OnCancel();
                return;
            }

            var doc = new XmlDocument { XmlResolver = null };
            // Malformed parameter XML throws here.
            doc.LoadXml(m_CallbackSink.GetDlgParam());
            XmlNode title = doc.SelectSingleNode("InParam/WindowTitle");
            if (title != null)
            {
                _title = title.InnerText;
            }

            JVPlatformTemplate platformTemplate = JVPlatformMgr.GetPlatformTemplate(_ProjectItem.Platform);
            // Cast to object because AddRange takes an object array.
            comboBoxCommand.Items.AddRange(platformTemplate.CommandTemplates.Values.Cast<object>().ToArray());

            XmlNode command = doc.SelectSingleNode("InParam/Command");
            // Without a Command element the dialog starts from an empty command for the platform.
            _command = command == null
                ? ISOCommand.CreateEmptyCommand(_ProjectItem.Platform)
                : ISOCommand.CreateFromMacroCode(command, _ProjectItem.Platform);
            comboBoxCommand.SelectedItem = _command.ISOCommandTemplate;
            PopulateCommand();
        }

        private void PopulateCommand()
        {
            propertyGridParams.SelectedObject = ISOCommandPropertyTableBuilder.BuildPropTable(_command, m_CallbackSink, _ProjectItem);
        }

        private void comboBoxCommand_SelectionChangeCommitted(object sender, EventArgs e)
        {
            var template = comboBoxCommand.SelectedItem as ISOCommandTemplate;
            if (template != null)
            {
                // A new command from the template drops the parameters of the previous one.
                _command = ISOCommand.CreateFromCommandTemplate(template);
                PopulateCommand();
            }
        }

        private void propertyGridParams_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            ISOCommandParamSettingHelper.OnParamChanged(s, e, propertyGridParams, _command, m_CallbackSink, _ProjectItem);
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // The result is a document whose root is a Command element filled by SaveToXML; its
            // outer XML becomes the dialog's output parameter.
            var doc = new XmlDocument();
            XmlNode node = doc.CreateElement("Command");
            doc.AppendChild(node);
            _command.SaveToXML(node);
            m_CallbackSink.SetDlgParam(doc.OuterXml);
        }

        public override IButtonControl OKButton { get { return buttonOk; } }

        public override IButtonControl CancelButton { get { return buttonCancel; } }
    }
}
