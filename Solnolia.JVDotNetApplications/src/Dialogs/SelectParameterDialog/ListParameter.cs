/*
 * Lets the user choose one object id, shown as a description label, an editable text box and a
 * "..." button inside a split container. CreateFromXml reads the SourceList child element and sets
 * the value type, the source collection and the word used in the picker title; ButtonSelectClick
 * depends on the Source it sets. OnLoad copies Value into the text box before hooking the events,
 * so Value must be non-null by then. Typing converts the text to ParameterType. The button opens a
 * SelectFromList over the source's ObjectPoolItem entries and writes the chosen ObjectId,
 * converted, into both Value and the text box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Solnolia.Common.Components.Conversion;
using Solnolia.JetComponentFactory.Managed;
using Solnolia.JVDotNetApplications.ProjectMgr.ControllerClasses;
using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses;
using System.Xml.Linq;

namespace Solnolia.JVDotNetApplications.Dialogs.SelectParameterDialog
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class ListParameter : UserControl, IParameter
    {
        #region Constants

        public const string XmlTypeName = "List";

        #endregion

        #region Fields

        private IContainer components;
        private SplitContainer splitContainerListParameter;
        private TextBox textBoxSelect;
        private Button buttonSelect;
        private Label labelDescription;

        #endregion

        #region ...ctor

        public ListParameter()
        {
            InitializeComponent();
            // uint is the type used until CreateFromXml reads a Type attribute.
            ParameterType = typeof(uint);
        }

        #endregion

        #region IParameter members

        public string Description { private get; set; }
        public object Value { get; set; }
        public Type ParameterType { get; private set; }
        private IEnumerable<object> Source { get; set; }
        private string ListElementName { get; set; }

        public bool CreateFromXml(XElement parent)
        {
            XElement element = parent.Element("SourceList");
            if (element == null)
            {
                return false;
            }

            XAttribute typeAttribute = element.Attribute("Type");
            if (typeAttribute == null)
            {
                return false;
            }
            // The type name gets the "System." prefix, so Type="UInt32" resolves to System.UInt32.
            // A name that cannot be resolved makes Type.GetType return null. ParameterType is
            // assigned here even if a later check returns false.
            ParameterType = Type.GetType("System." + typeAttribute.Value);
            XAttribute sourceAttribute = element.Attribute("Source");
            if (sourceAttribute == null)
            {
                return false;
            }
            Source = GetSource(sourceAttribute.Value);
            XAttribute elementAttribute = element.Attribute("ListElementName");
            if (elementAttribute == null)
            {
                // Without the attribute, the picker title reads "Select a Item".
                ListElementName = "Item";
            }
            else
            {
                ListElementName = elementAttribute.Value;
            }

            // Reports failure when the source name could not be resolved, although ParameterType
            // and ListElementName are already set by this point.
            return Source != null;
        }

        private static IEnumerable<object> GetSource(string value)
        {
            // Only "AlarmControlList", matched case-insensitively, yields a collection. Blank or
            // any other name yields null.
            if (string.IsNullOrWhiteSpace(value))
            {
                return null;
            }
            if (value.Equals("AlarmControlList", StringComparison.OrdinalIgnoreCase))
            {
                Project project = JvSingletonHandler.GetActiveProject();
                // Returns null when there is no active project or the project has no ObjectPool.
                return project == null ? null : project.ObjectPool == null ? null : project.ObjectPool.GetAllAlarmControls();
            }
            return null;
        }

        public Size PreferedSize
        {
            get
            {
                // Width is the description, plus the button, plus 100 px for the text box, plus 20
                // px of padding. Height never drops below MinimumSize.Height.
                Size descriptionSize = TextRenderer.MeasureText(Description, Font);
                return new Size(
                    descriptionSize.Width + buttonSelect.Width + 100 + 20,
                    descriptionSize.Height < MinimumSize.Height ? MinimumSize.Height : descriptionSize.Height
                    );
            }
        }

        #endregion

        #region Overrides

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Value.ToString() runs unguarded, so Value must be set before the control loads.
            textBoxSelect.Text = Value.ToString();
            labelDescription.Text = Description;
            // Handlers are attached after the initial text is set, so filling the box does not
            // trigger a conversion.
            textBoxSelect.TextChanged += TextBoxSelectTextChanged;
            buttonSelect.Click += ButtonSelectClick;
        }

        void TextBoxSelectTextChanged(object sender, EventArgs e)
        {
            // Each keystroke converts the whole current text to ParameterType and replaces Value.
            Value = JVConvert.ChangeType(textBoxSelect.Text, ParameterType);
        }

        private void ButtonSelectClick(object sender, EventArgs e)
        {
            // Pre-selects the item whose ObjectId string equals Value's string; for example, Value
            // 42u matches ObjectId 42. Items that are not ObjectPoolItem are filtered out of both
            // the list and the preselection.
            var selectFromList = new SelectFromList<ObjectPoolItem>
            {
                Text = "Select a " + ListElementName,
                ColumnNames = new[] {"ObjectId", "Name"},
                Items = Source.OfType<ObjectPoolItem>(),
                RetrieveColumnData = item => new object[] {item.ObjectId, item.Name},
                SelectedItem = Source.OfType<ObjectPoolItem>().FirstOrDefault(item => Value != null && item.ObjectId.ToString() == Value.ToString())
            };

            if (selectFromList.ShowDialog()== DialogResult.OK)
            {
                // Runs only on OK. Setting the text afterwards fires TextChanged, which converts
                // the same id again.
                Value = JVConvert.ChangeType(selectFromList.SelectedItem.ObjectId, ParameterType);
                textBoxSelect.Text = Value.ToString();
            }
            // The dialog is disposed on both the OK path and the cancel path.
            selectFromList.Dispose();
        }
        #endregion

        #region Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            splitContainerListParameter = new SplitContainer();
            labelDescription = new Label();
            textBoxSelect = new TextBox();
            buttonSelect = new Button();
            ((ISupportInitialize)splitContainerListParameter).BeginInit();
            splitContainerListParameter.Panel1.SuspendLayout();
            splitContainerListParameter.Panel2.SuspendLayout();
            splitContainerListParameter.SuspendLayout();
            SuspendLayout();
            // 
            // splitContainerListParameter
            // 
            splitContainerListParameter.Dock = DockStyle.Fill;
            splitContainerListParameter.Location = new Point(0, 0);
            splitContainerListParameter.Name = "splitContainerListParameter";
            splitContainerListParameter.Panel1.Controls.Add(labelDescription);
            splitContainerListParameter.Panel2.Controls.Add(buttonSelect);
            splitContainerListParameter.Panel2.Controls.Add(textBoxSelect);
            splitContainerListParameter.Size = new Size(300, 27);
            splitContainerListParameter.SplitterDistance = 199;
            splitContainerListParameter.TabIndex = 0;
            // 
            // labelDescription
            // 
            labelDescription.AutoSize = true;
            labelDescription.Location = new Point(3, 7);
            labelDescription.Name = "labelDescription";
            labelDescription.Size = new Size(109, 13);
            labelDescription.TabIndex = 0;
            labelDescription.Text = "Parameter description";
            // 
            // textBoxSelect
            // 
            textBoxSelect.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textBoxSelect.Location = new Point(3, 4);
            textBoxSelect.Name = "textBoxSelect";
            textBoxSelect.Size = new Size(66, 20);
            textBoxSelect.TabIndex = 0;
            // 
            // buttonSelect
            // 
            buttonSelect.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonSelect.Location = new Point(66, 3);
            buttonSelect.Name = "buttonSelect";
            buttonSelect.Size = new Size(28, 21);
            buttonSelect.TabIndex = 1;
            buttonSelect.Text = "...";
            buttonSelect.UseVisualStyleBackColor = true;
            // 
            // ListParameter
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(splitContainerListParameter);
            MinimumSize = new Size(200, 27);
            Name = "ListParameter";
            Size = new Size(300, 27);
            splitContainerListParameter.Panel1.ResumeLayout(false);
            splitContainerListParameter.Panel1.PerformLayout();
            splitContainerListParameter.Panel2.ResumeLayout(false);
            splitContainerListParameter.Panel2.PerformLayout();
            ((ISupportInitialize)splitContainerListParameter).EndInit();
            splitContainerListParameter.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
    }
}
