/*
 * Asks which languages of a resource file go into a CSV export, and the CSV file's name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Solnolia.JVWorkspace;

namespace Solnolia.Controls.Dialogs.DlgExportResourceToCSV
{
    /// <summary>
    /// One row of the language list; LocaleID carries the language's locale through to the caller,
    /// and Selected is filled only when LanguageSelection is read.
    /// </summary>
    public class JVResourceLanguageSelectionItem
    {
        public string Name { get; set; }

        public int LocaleID { get; set; }

        public bool Selected { get; set; }

        public override string ToString()
        {
            // The CheckedListBox has no DisplayMember, so this is the text shown for the row.
            return Name;
        }
    }

    /// <summary>
    /// Every language starts checked, and the CSV name starts empty until it is typed or picked
    /// with "...".
    /// </summary>
    public class DlgExportResourceToCSV : Form
    {
        private readonly CheckedListBox _languages = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
        private readonly TextBox _csvFileName = new TextBox { Dock = DockStyle.Fill };

        public DlgExportResourceToCSV(List<JVResourceLanguage> languages)
        {
            Text = "Export Resource to CSV";
            ShowInTaskbar = false;
            MinimizeBox = false;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            foreach (var language in languages)
            {
                // Items keep the order of the languages list, and each item is added with its
                // check set to true.
                _languages.Items.Add(new JVResourceLanguageSelectionItem { Name = language.Name, LocaleID = language.LocaleId }, true);
            }

            var browse = new Button { Text = "...", Dock = DockStyle.Right, Width = 30 };
            browse.Click += delegate
            {
                // FileName is filled from the current text, so browsing again starts from the name
                // already chosen.
                using (var saveDialog = new SaveFileDialog { Filter = "CSV files (*.csv)|*.csv", FileName = _csvFileName.Text })
                {
                    if (saveDialog.ShowDialog(this) == DialogResult.OK)
                    {
                        _csvFileName.Text = saveDialog.FileName;
                    }
                }
            };
            var file = new Panel { Dock = DockStyle.Bottom, Height = _csvFileName.Height };
            file.Controls.Add(_csvFileName);
            file.Controls.Add(browse);
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            // Docking runs from the last control to the first: buttons at the very bottom, the
            // file row above them, the label above that, and _languages fills the remaining space.
            Controls.AddRange(new Control[] { _languages, new Label { Text = "CSV file:", Dock = DockStyle.Bottom }, file, buttons });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>
        /// Rebuilt on every read from the list's own item objects, with their checks copied into
        /// Selected; unchecked languages are included with Selected false. Because the same objects
        /// come back each time, a later read also changes lists returned earlier.
        /// </summary>
        public List<JVResourceLanguageSelectionItem> LanguageSelection
        {
            get
            {
                var selection = _languages.Items.Cast<JVResourceLanguageSelectionItem>().ToList();
                for (int i = 0; i < selection.Count; i++)
                {
                    selection[i].Selected = _languages.GetItemChecked(i);
                }
                return selection;
            }
        }

        public string CSVFileName
        {
            // Returned exactly as typed or picked; no extension is added and an empty name is not
            // rejected here.
            get { return _csvFileName.Text; }
        }
    }
}
