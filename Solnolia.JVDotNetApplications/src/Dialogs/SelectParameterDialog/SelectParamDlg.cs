using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using Solnolia.JVDotNetApplications.Dialogs.Base;

namespace Solnolia.JVDotNetApplications.Dialogs.SelectParameterDialog
{
    /// <summary>
    /// Dialog zur Eingabe von Parameterwerten bzgl. eines Commands einer Commandline.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public partial class SelectParamDlg : DlgUserControlBase
    {
        public SelectParamDlg()
        {
            this.InitializeComponent();
            this.buttonOk.Click += this.ButtonOkClick;
        }

        /// <summary>
        /// Der Dialogtitel oder Group Title.
        /// </summary>
        public override string Text { get; set; } = string.Empty;

        /// <summary>
        /// Der Commandname, ohne diesen Parameter aufzurufen.
        /// </summary>
        public string Command { get; set; }

        /// <summary>
        /// Die Liste der Parameter die abgefragt werden sollen.
        /// </summary>
        public IEnumerable<IParameter> Parameters { get; set; }

        /// <summary>
        /// Gibt den CancelButton des Containers.
        /// </summary>
        public override IButtonControl CancelButton
        {
            get { return this.buttonCancel; }
        }

        /// <summary>
        /// Gibt den OkButton des Containers.
        /// </summary>
        public override IButtonControl OKButton
        {
            get { return this.buttonOk; }
        }

        protected override void OnLoad(System.EventArgs e)
        {
            // Wenn die Parameter nicht bereits gesetzt sind, dann laden.
            if (this.Parameters == null)
            {
                this.LoadParametersFromXml();
            }

            // Wenn noch immer keine Parameter vorhanden sind, abbrechen, sonst weiter laden
            if (this.Parameters == null)
            {
                this.OnCancel();
                return;
            }

            // Parameter den Controls zuweisen
            this.groupBoxParameters.Controls.AddRange(this.Parameters.OfType<Control>().ToArray());
            base.OnLoad(e);
            
            this.InitParameterLayout();
        }

        /// <summary>
        /// Laden der Parameter aus XML.
        /// </summary>
        private void LoadParametersFromXml()
        {
            string xml = null;

            if (this.m_CallbackSink != null)
            {
                // Holen der XML aus den Dialog Parametern.
                xml = this.m_CallbackSink.GetDlgParam();
            }

            // Wenn es keine XMl gibt, dann abbrechen.
            if (string.IsNullOrWhiteSpace(xml))
            {
                this.OnCancel();
                return;
            }

            // XML erzeugen
            XElement ele;
            var settings = new XmlReaderSettings
                               {
                                   DtdProcessing = DtdProcessing.Ignore,
                                   XmlResolver = null,
                                   IgnoreWhitespace = true
                               };
            using (var reader = XmlReader.Create(new StringReader(xml), settings))
            {
                ele = XElement.Load(reader);
            }

            // Wenn root knoten nicht gefunden wird, abbrechen
            if (!ele.Name.LocalName.Equals("SelectParameters", System.StringComparison.OrdinalIgnoreCase))
            {
                this.OnCancel();
                return;
            }

            // Command Attribut ermitteln, Falls nicht vorhanden, abbrechen.
            var commandAttribute = ele.Attribute("Command");
            if (commandAttribute == null)
            {
                this.OnCancel();
                return;
            }

            // Command setzen
            this.Command = commandAttribute.Value;

            // Wenn Caption leer dann Command und ansonsten Caption in Text setzen
            var captionAttribute = ele.Attribute("Caption");
            if (captionAttribute == null)
            {
                this.Text = "Command: " + this.Command;
            }
            else
            {
                this.Text = captionAttribute.Value;
            }

            // Parameter erzeugen
            this.Parameters = ele.Elements("Parameter").Select(GetParameter).Where(p => p != null).ToList();

            // Letztes Command ermitteln
            var lastCommandAttribute = ele.Attribute("LastCommand");
            this.SetLastCommandValues(lastCommandAttribute);
        }

        private void SetLastCommandValues(XAttribute lastCmdAttribute)
        {
            if (lastCmdAttribute == null || !lastCmdAttribute.Value.Contains(this.Command))
            {
                return;
            }

            // Textabschnitt der Parameter erhalten
            var parameterStr = lastCmdAttribute.Value.Replace(this.Command, string.Empty);

            // alle überflüssigen Zeichen entfernen und bereinigen
            parameterStr = parameterStr.Trim();
            parameterStr = parameterStr.Trim('(', ')');
            parameterStr = parameterStr.Trim();

            // Splitten nachParameter.
            string[] parameterValues = parameterStr.Split(',');

            // Wenn die Anzahl der Parameter aus der Zeile genau der Anzahl der Komponente entspricht, dann Werte ehrsetzen
            if (parameterValues.Length == this.Parameters.Count())
            {
                var allReplaced = this.Parameters.Select((param, index) => ReplaceValue(param, parameterValues[index])).All(val => true); 
            }
        }

        private static object ReplaceValue(IParameter parameter, string textValue)
        {
            object valueObj = Common.Components.Conversion.JVConvert.ChangeType(textValue.Trim(), parameter.ParameterType);

            if (valueObj != null)
            {
                parameter.Value = valueObj;
            }

            return valueObj;
        }

        /// <summary>
        /// Erzeugen eines Parameters anhand des XML Types
        /// </summary>
        /// <param name="xmlTypeName">TypeName des Parameters</param>
        /// <returns>ControlParameter</returns>
        private static IParameter CreateParameter(string xmlTypeName)
        {
            // Wenn kein xmlTypeName, dann raus
            if (string.IsNullOrWhiteSpace(xmlTypeName))
            {
                return null;
            }

            // Erzeugen Parameter abhängig von XMLTypeName
            if ("Bool".Equals(xmlTypeName, System.StringComparison.OrdinalIgnoreCase))
            {
                return new BoolParameter();
            }

            if ("UInt".Equals(xmlTypeName, System.StringComparison.OrdinalIgnoreCase))
            {
                return new UIntParameter();
            }

            if ("List".Equals(xmlTypeName, System.StringComparison.OrdinalIgnoreCase))
            {
                return new ListParameter();
            }

            return null;
        }

        /// <summary>
        /// Erzeugen eines Parameters anhand Definition aus dem ParameterNode.
        /// </summary>
        /// <param name="parameterNode">zu erzeugender Parameter</param>
        /// <returns>antsprechender ControlParameter</returns>
        internal static IParameter GetParameter(XElement parameterNode, int index)
        {
            // Dann sollen spezielle Eigenschaften geladen werden
            var typeAttribute = parameterNode.Attribute("Type");
            if (typeAttribute == null)
            {
                return null;
            }

            // Erzeugen des Parameters
            var parameter = CreateParameter(typeAttribute.Value);

            // Wenn Parameter nicht erzeugt wird, null returnen
            if (parameter == null)
            {
                return null;
            }

            // DescriptionAttribute holen oder Default setzen
            var descriptionAttribute = parameterNode.Attribute("Description");
            if (descriptionAttribute == null)
            {
                parameter.Description = (index + 1) + ".  " + typeAttribute.Value;
            }
            else
            {
                parameter.Description = (index + 1) + ".  " + descriptionAttribute.Value;
            }

            // Parameterspeziefische Eigenschaften von XML holen und Parameter ggf. der Elternsteuerung anhängen
            if (!parameter.CreateFromXml(parameterNode))
            {
                return null;
            }

            // DefaultValue einlesen
            var defValueAttribute = parameterNode.Attribute("DefaultValue");
            if (defValueAttribute != null)
            {
                parameter.Value = Common.Components.Conversion.JVConvert.ChangeType(
                    defValueAttribute.Value,
                    parameter.ParameterType);
            }

            return parameter;
            
        }

        /// <summary>
        /// Ermittlung der kleinstmöglichen GroupBox Size.
        /// </summary>
        /// <returns></returns>
        private System.Drawing.Size GetGroupBoxPreferedSize()
        {
            var parentRect = this.groupBoxParameters.DisplayRectangle;
            int height = parentRect.Top;

            // Breite des breitesten Controls ermitteln
            int width = 0;

            foreach (var control in this.groupBoxParameters.Controls)
            {
                var ctrlParameter = control as IParameter;
                if (ctrlParameter == null)
                {
                    continue;
                }

                var controlSize = ctrlParameter.PreferedSize;

                var w = controlSize.Width + this.groupBoxParameters.Padding.Horizontal;
                width = width < w ? w : width;
                height = height + controlSize.Height + 2;
            }

            return new System.Drawing.Size(
                (width + this.groupBoxParameters.Padding.Horizontal),
                (height + this.groupBoxParameters.Padding.Vertical));
        }

        /// <summary>
        /// Setzen der einzelnen Controlsize.
        /// </summary>
        private void SetParameterSize()
        {
            var parentRect = this.groupBoxParameters.DisplayRectangle;

            int left = parentRect.Left;
            int top = parentRect.Top;

            int width = parentRect.Width - this.groupBoxParameters.Padding.Horizontal;

            foreach (Control control in this.groupBoxParameters.Controls)
            {
                var ctrlParameter = control as IParameter;
                if (ctrlParameter == null)
                {
                    continue;
                }

                var controlSize = ctrlParameter.PreferedSize;
                control.Location = new System.Drawing.Point(left, top);
                control.Size = new System.Drawing.Size(width, controlSize.Height);
                top = top + control.Height + 2;
            }
        }

        private void InitParameterLayout()
        {
            // Definieren der kleinstmöglichen GroupBoxSize
            this.groupBoxParameters.MinimumSize = this.GetGroupBoxPreferedSize();
            this.panelScroll.AutoScrollMinSize = new System.Drawing.Size(
                this.groupBoxParameters.MinimumSize.Width + SystemInformation.VerticalScrollBarWidth,
                this.groupBoxParameters.MinimumSize.Height + SystemInformation.HorizontalScrollBarHeight);

            // Breite der GruoupBox muss mindestens der Breite des Panels entsprechen, sonst kommt ein vertikalers ScrollBar
            int width = (this.groupBoxParameters.MinimumSize.Width + SystemInformation.VerticalScrollBarWidth) >=
                            this.panelScroll.DisplayRectangle.Width
                            ? this.groupBoxParameters.MinimumSize.Width
                            : this.panelScroll.DisplayRectangle.Width;

            // Wir habe das Unteglück und seine HORIZONTALEN Scrollbalken, ohne diese die GroupHöhe nicht groß genug. 
            int height =
                (this.groupBoxParameters.MinimumSize.Height + SystemInformation.HorizontalScrollBarHeight) <
                this.panelScroll.DisplayRectangle.Height ? this.panelScroll.DisplayRectangle.Height : this.groupBoxParameters.MinimumSize.Height;
            this.groupBoxParameters.Size = new System.Drawing.Size(width, height);
            this.groupBoxParameters.MaximumSize = new System.Drawing.Size(width, height);

            this.SetParameterSize();
        }

        private void ButtonOkClick(object sender, System.EventArgs e)
        {
            if (this.m_CallbackSink == null)
            {
                return;
            }

            // Öffnen der Klammer.
            this.Command += "(";
            foreach (var param in this.Parameters)
            {
                this.Command += param.Value;
                this.Command += ", ";
            }

            // Letztes Komma löschen.
            if (this.Command.EndsWith(", ", System.StringComparison.Ordinal))
            {
                this.Command = this.Command.Substring(0, this.Command.LastIndexOf(", "));
            }

            // Schließen der Klammer
            this.Command += ")";

            this.m_CallbackSink.SetDlgParam(this.Command);
        }
    }
}
