/*
 * Shows the project's resource items as a sorted checked list and exchanges the choice with the
 * host as one ';'-separated string. The constructor looks up the project by guid. OnLoad reads the
 * host's string through the callback sink and checks the matching names. The OK button writes the
 * checked names back through the same sink.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.JVDotNetApplications.Dialogs.Base;
using Solnolia.JVWorkspace;

namespace Solnolia.JVDotNetApplications.Dialogs.Ressources
{
    /// <summary>
    /// Chooses which resource files of the project an item includes. The host hands in the included
    /// file names separated by ';' and takes back the checked ones in the same form.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class DlgResourceIncludes : DlgUserControlBase
    {
        private readonly JVProjectItem m_ProjectItem;
        /// <summary>
        /// CheckOnClick toggles an item with a single click, and Sorted orders the names
        /// alphabetically regardless of the order the project yields them in.
        /// </summary>
        private readonly CheckedListBox listResources = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true, Sorted = true };
        private readonly Button buttonOk = new Button { Text = "OK", Dock = DockStyle.Right, DialogResult = DialogResult.OK };
        private readonly Button buttonCancel = new Button { Text = "Cancel", Dock = DockStyle.Right, DialogResult = DialogResult.Cancel };

        public DlgResourceIncludes(Guid guidProject)
        {
            m_ProjectItem = Model.Instance.GetProjectFromGuid(guidProject);
            // Cancel is added last, so it docks rightmost with OK to its left. The list is added
            // before this panel, so the panel takes the bottom and the list fills the rest.
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = buttonOk.Height + 6, Padding = new Padding(3) };
            buttons.Controls.Add(buttonOk);
            buttons.Controls.Add(buttonCancel);
            Controls.Add(listResources);
            Controls.Add(buttons);
            buttonOk.Click += buttonOk_Click;
            Size = new Size(300, 250);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Without a callback sink or a found project, the list stays empty.
            if (m_CallbackSink == null || m_ProjectItem == null)
            {
                return;
            }
            // Example: "a.res; B.res;;" gives the set {a.res, B.res}. Empty entries are dropped
            // and the names are trimmed. Matching ignores case.
            var included = new HashSet<string>((m_CallbackSink.GetDlgParam() ?? string.Empty)
                .Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(name => name.Trim()), StringComparer.OrdinalIgnoreCase);
            var resources = new List<JVWorkspaceItemBase>();
            m_ProjectItem.FindChildItems(WorkspaceItemType.Resource, true, resources);
            // Distinct compares names exactly, so names that differ only in case appear twice, and
            // both are checked if either one was included.
            foreach (var resource in resources.Select(item => item.Name).Distinct())
            {
                listResources.Items.Add(resource, included.Contains(resource));
            }
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            if (m_CallbackSink != null)
            {
                // Only checked names go back, in the sorted list order and with no trailing ';'.
                // No check at all gives an empty string.
                m_CallbackSink.SetDlgParam(string.Join(";", listResources.CheckedItems.Cast<string>()));
            }
        }

        public override IButtonControl OKButton { get { return buttonOk; } }

        public override IButtonControl CancelButton { get { return buttonCancel; } }

        public override string Text { get { return "Resource includes"; } }
    }
}
