/*
 * Converts a window placement value to and from "Top;Left" text so a property grid can show and
 * edit it as one line. ConvertTo writes the two unsigned numbers separated by a semicolon.
 * ConvertFrom splits the text, requires exactly two numbers, sets Top and Left on the
 * JVERWindowPlacement value taken from the DeploymentData being edited, and returns that value.
 * Any failure while parsing is reported as an ArgumentException that quotes the input text.
 */
namespace Solnolia.JVDotNetApplications.Dialogs.Properties.Deployment {
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using Solnolia.Common.Components.ComponentModel;

    /// <summary>
    /// Functionality:
    /// To give changes the possibility to snap in time be converted to a data type that can be edited.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix", Justification = "Compliant to .Net Framework.")]
    internal class DeploymentDataJVERWindowPlacementConverter : PropertySorter {
        #region public methods
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) {
            if (destinationType == typeof(DeploymentData.JVERWindowPlacementData)) return true;
            else return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
            if ((destinationType == typeof(string)) && (value is DeploymentData.JVERWindowPlacementData))
            {
                DeploymentData.JVERWindowPlacementData jverWindowPlacementData = (DeploymentData.JVERWindowPlacementData)value;
                // Example: Top 10 and Left 20 give "10;20", which ConvertFrom reads back into the
                // same pair.
                return String.Format("{0};{1}", jverWindowPlacementData.Top.ToString(), jverWindowPlacementData.Left.ToString());
            }
            else return base.ConvertTo(context, culture, value, destinationType);
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) {
            if (sourceType == typeof(string)) return true;
            else return base.CanConvertFrom(context, sourceType);
        }
              
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) {
            if (value is string) {
                string strTuple = (string)value;
                try {
                    // Semicolons and spaces both separate, and empty entries are dropped, so "10;
                    // 20" and "10 ;20" both yield ["10", "20"], while "10;20;30" yields three
                    // parts and is rejected by the next check.
                    string[] strFormatTupleParts = strTuple.Split(new char[] { ';', ' '}, StringSplitOptions.RemoveEmptyEntries);
                    if (strFormatTupleParts.Length != 2) throw new ArgumentException("Error: Four values expected. Found: " + strFormatTupleParts.Length);
                    // The edited object must be a DeploymentData; for any other instance the cast
                    // gives null, the next line throws, and the catch below turns that into the
                    // conversion error.
                    DeploymentData dataDeploy = context.Instance as DeploymentData;
                    DeploymentData.JVERWindowPlacementData jverWindowPlacementData = dataDeploy.JVERWindowPlacement;
                    UInt32 utemp;
                    // UInt32.Parse accepts only non-negative whole numbers, so "-5" or "abc"
                    // throws here and ends in the catch below.
                    utemp = UInt32.Parse(strFormatTupleParts[0]); 
                    jverWindowPlacementData.Top = utemp;
                    utemp = UInt32.Parse(strFormatTupleParts[1]);
                    jverWindowPlacementData.Left = utemp;
                    return jverWindowPlacementData;
                } 
                catch {
                    // Every exception from the block above, including the part-count check,
                    // surfaces as this one ArgumentException carrying the raw input text.
                    throw new ArgumentException("Error: Could not convert value '" + strTuple + "'");
                }
            } 
            else return base.ConvertFrom(context, culture, value);
        }
        #endregion
    }
}
