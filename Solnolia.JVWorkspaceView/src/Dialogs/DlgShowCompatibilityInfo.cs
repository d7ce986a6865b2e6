/*
 * Fills a list from the project's compatibility items, one row per feature element. The element's
 * parent supplies the file path and the element itself supplies the ID and relevance.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using Solnolia.JVWorkspace;

namespace Solnolia.JVWorkspaceView.Dialogs
{
    /// <summary>
    /// Lists the file-format features the project's files use, as its compatibility record holds
    /// them: file, feature key and relevance.
    /// </summary>
    public class DlgShowCompatibilityInfo : Form
    {
        public DlgShowCompatibilityInfo(JVProjectItem project)
        {
            var listView = new ListView { Name = "listViewItems", Location = new Point(10, 30), Size = new Size(460, 200), View = View.Details, FullRowSelect = true };
            listView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            listView.Columns.Add("File", 280);
            listView.Columns.Add("Feature", 80);
            listView.Columns.Add("Relevance", 80);
            // Each item is cast to XmlElement, so an item of another node type throws here.
            foreach (XmlElement key in project.CompatibilityHandler.Items)
            {
                // GetAttribute returns an empty string for a missing attribute, so such a cell is
                // simply blank.
                listView.Items.Add(new ListViewItem(new[] { ((XmlElement)key.ParentNode).GetAttribute("Path"), key.GetAttribute("ID"), key.GetAttribute("Relevance") }));
            }
            var buttonOK = new Button { Text = "OK", Location = new Point(395, 240), Size = new Size(75, 23), DialogResult = DialogResult.OK, Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            Controls.AddRange(new Control[] {
                new Label { Text = "The project uses these file format features, which older versions cannot read:", Location = new Point(10, 10), AutoSize = true },
                listView, buttonOK });
            AcceptButton = buttonOK;
            // Both Enter and Escape close the dialog through the one button.
            CancelButton = buttonOK;
            ClientSize = new Size(480, 273);
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Compatibility information - " + project.Name;
        }
    }
}
