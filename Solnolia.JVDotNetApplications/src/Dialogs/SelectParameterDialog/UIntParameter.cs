using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Linq;
using Solnolia.Common.Components.Conversion;

namespace Solnolia.JVDotNetApplications.Dialogs.SelectParameterDialog
{
    /// <summary>
    /// Definiert einen Unsinged-Int Parameter
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public partial class UIntParameter : UserControl, IParameter
    {
        public const string XmlTypeName = "UInt";

        public UIntParameter()
        {
            this.InitializeComponent();
            this.ParameterType = typeof(uint);
        }

        /// <summary>
        /// Gibt den Typ des Parameters an.
        /// </summary>
        public System.Type ParameterType { get; private set; }

        /// <summary>
        /// Parameterbeschreibung
        /// </summary>
        public string Description { private get; set; }

        /// <summary>
        /// Der Wert als Object.
        /// </summary>
        public object Value { get; set; }

        /// <summary>
        /// Laden XML spezefische Attribute zu.
        /// </summary>
        /// <param name="parent">XML ParentNode</param>
        /// <returns>returns true bei fehlerfreier Ausführung</returns>
        public bool CreateFromXml(XElement parent)
        {
            return true;
        }

        /// <summary>
        /// Benötigte Größe des Controls.
        /// </summary>
        public Size PreferedSize
        {
            get
            {
                // Breite anhand des Texts ermitteln
                Size s = TextRenderer.MeasureText(this.Description, this.Font);

                var h = s.Height < this.MinimumSize.Height ? this.MinimumSize.Height : s.Height;

                return new Size(s.Width + 100 + 20, h);
            }
        }

        /// <summary>
        /// Liefert den Parameter als Uint32
        /// </summary>
        public uint UInt32Value
        {
            get
            {
                if (this.Value != null)
                {
                    return JVConvert.ConvertTo<uint>(this.Value, 0u);
                }
                else
                {
                    return 0;
                }
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Grenzen der Eingabe ermitteln
            this.numericUpDownValue.DecimalPlaces = 0;
            this.numericUpDownValue.Increment = 1M;
            this.numericUpDownValue.Minimum = 0M;
            this.numericUpDownValue.Maximum = UInt32.MaxValue;

            // Value setzen
            this.numericUpDownValue.Value = this.UInt32Value;
            this.labelDescription.Text = this.Description;

            this.numericUpDownValue.ValueChanged += this.NumericUpDownValueValueChanged;
        }

        private void NumericUpDownValueValueChanged(object sender, System.EventArgs e)
        {
            this.Value = this.numericUpDownValue.Value;
        }
    }
}
