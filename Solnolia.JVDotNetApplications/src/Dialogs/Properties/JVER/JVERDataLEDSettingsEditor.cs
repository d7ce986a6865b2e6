/*
 * Gives the property grid a modal editor for the LED settings. It opens a form with one grid row
 * per LED: the number is read-only and the write source is picked from the descriptions of all
 * LEDWriteAccessType values. On OK it maps each chosen description back to a value and updates the
 * changed entries in place. It returns the same settings object, marked dirty only when something
 * changed.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Solnolia.Common.Components.Reflection;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Common.DataTypes.Properties;

namespace Solnolia.JVDotNetApplications.Dialogs.Properties.JVER
{
    /// <summary>
    /// Edits which side writes each LED of the LED driver: a list of the LEDs with their write source.
    /// </summary>
    [ComVisible(false)]
    internal class JVERDataLEDSettingsEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Any other value, or a missing provider or editor service, is handed back untouched.
            if (!(value is JVERData.LEDSettingsData) || provider == null)
            {
                return value;
            }
            var editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            if (editorService == null)
            {
                return value;
            }

            var settings = (JVERData.LEDSettingsData)value;
            // A description's position in this array is later cast back to the enum value.
            var sources = Enum.GetValues(typeof(LEDWriteAccessType)).Cast<LEDWriteAccessType>()
                .Select(source => new EnumType<LEDWriteAccessType>(source).Description).ToArray();

            using (var form = new Form { Text = "LED Settings", Width = 320, Height = 400, FormBorderStyle = FormBorderStyle.SizableToolWindow, StartPosition = FormStartPosition.CenterParent })
            using (var grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false })
            {
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
                grid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "LED", ReadOnly = true });
                var sourceColumn = new DataGridViewComboBoxColumn { HeaderText = "Source", AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill };
                sourceColumn.Items.AddRange(sources);
                grid.Columns.Add(sourceColumn);
                // Rows are added in list order, and adding and deleting rows is turned off, so row
                // i belongs to LEDDataList[i].
                foreach (var led in settings.LEDDataList)
                {
                    grid.Rows.Add(led.m_nNumber, led.m_eSource.Description);
                }
                form.Controls.Add(grid);
                form.Controls.Add(ok);
                form.AcceptButton = ok;

                // Any result other than OK discards the grid's choices.
                if (editorService.ShowDialog(form) != DialogResult.OK)
                {
                    return value;
                }

                // Commits a cell still being edited, so the last combo box choice is read.
                grid.EndEdit();
                for (int i = 0; i < settings.LEDDataList.Count; i++)
                {
                    var led = settings.LEDDataList[i];
                    // A description not found gives index -1; the check below skips it.
                    var source = (LEDWriteAccessType)Array.IndexOf(sources, grid.Rows[i].Cells[1].Value as string);
                    if (!led.m_eSource.EnumValue.Equals(source) && (int)source >= 0)
                    {
                        led.m_eSource = new EnumType<LEDWriteAccessType>(source);
                        // The changed entry is written back at the same index of the list.
                        settings.LEDDataList[i] = led;
                        settings.IsDirty = true;
                    }
                }
            }
            return settings;
        }
    }
}
