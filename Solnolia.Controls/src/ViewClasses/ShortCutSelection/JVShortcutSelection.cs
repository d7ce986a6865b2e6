/*
 * Lets the user build a keyboard shortcut from three modifier checkboxes and a key picked from a
 * fixed list, in a small tool window that hides itself when it loses focus. SetDefaultShortcut
 * seeds the controls and Reset restores that default. OK parses the key name into a Keys value,
 * ORs in the checked modifiers, hides the form and raises ShortCutSelected. Cancel restores the
 * default key and raises ShortCutSelectionAborted. Callers then read the outcome through
 * GetCreatedShortcut.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace Solnolia.Controls.ViewClasses.ShortCutSelection
{
    public partial class JVShortcutSelection : Form
    {
        /// <summary>
        /// Shortcut that Reset and Cancel return to; only SetDefaultShortcut replaces it.
        /// </summary>
        private JVShortcut m_DefaultShortcut;
        /// <summary>
        /// Keys value of the default shortcut, modifier flags included, cached whenever the default
        /// is set.
        /// </summary>
        private Keys m_DefaultKey;
        /// <summary>
        /// Current result, key plus Control/Alt/Shift flags. OK sets it from the controls, Cancel
        /// and Reset put the default back, and a failure in OK sets Keys.None.
        /// </summary>
        private Keys m_ActualSelectedKey;

        /// <summary>
        /// Both events are raised after the form is hidden. Neither fires when the form hides
        /// because it lost focus.
        /// </summary>
        public event Action ShortCutSelected;
        public event Action ShortCutSelectionAborted;

        /// <summary>
        /// OK turns the chosen entry into a Keys value with Enum.Parse, so each entry must be a
        /// Keys member name. The digits are the exception: OK prefixes them with D first.
        /// </summary>
        private string[] JVKeys = new string[]
            {
                "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M",
                "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z",
                "0", "1", "2", "3", "4", "5", "6", "7", "8", "9",
                "F1", "F2", "F3", "F4", "F5", "F6", "F7", "F8", "F9", "F10", "F11", "F12",
                Keys.Space.ToString(),
                Keys.Tab.ToString(),
                Keys.Return.ToString(),
                Keys.Back.ToString(),
                Keys.Insert.ToString(),
                Keys.Delete.ToString(),
                Keys.Next.ToString(),
                Keys.Prior.ToString(),
                Keys.End.ToString()
            };

        public JVShortcutSelection()
        {
            InitializeComponent();

            // This runs before the list is filled, so it cannot select anything in the combo box.
            // The reset call below makes the selection once the items exist.
            SetDefaultShortcut(new JVShortcut(Keys.None));
            cbKeySelection.Sorted = false;
            cbKeySelection.Items.AddRange(JVKeys);

            //Do this to set the values to default
            bReset_Click(null, null);

            // When the form is shown with ShowDialog, these become its return value for each
            // button.
            bOK.DialogResult = DialogResult.OK;
            bCancel.DialogResult = DialogResult.Cancel;
        }

        private void bOK_Click(object sender, EventArgs e)
        {
            try
            {
                string key = string.Empty;

                int selectedIndex = cbKeySelection.SelectedIndex;

                if (selectedIndex >= 0 && selectedIndex < cbKeySelection.Items.Count)
                {
                    //Extract the key which shall be saved from the shown content of the combobox
                    key = (string)cbKeySelection.Items[selectedIndex];
                }
                else
                {
                    // With no valid index, the combo text is looked up among the items. The lookup
                    // uses string equality, so the text must match an entry exactly, case
                    // included.
                    selectedIndex = cbKeySelection.Items.IndexOf(cbKeySelection.Text);

                    if (selectedIndex < 0)
                    {
                        MessageBox.Show("Please use a key from the dropdown box!", "Attention", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    else
                    {
                        //Extract the key which shall be saved from the shown content of the combobox
                        key = (string)cbKeySelection.Items[selectedIndex];
                    }
                }

                //Handle numeric keys. That keys are represented with a D and a number. e.g. "1" will be "D1"
                int result = -1;
                // Digit keys are named D0 to D9 in Keys, so "5" becomes "D5". "F5" does not parse
                // as an integer and passes unchanged. An unknown name makes Enum.Parse throw, and
                // the catch handles it.
                if (int.TryParse(key, out result))
                {
                    //numeric key detected --> Change it into a known pattern for the enum
                    key = "D" + key;
                }

                m_ActualSelectedKey = (Keys)Enum.Parse(typeof(Keys), key);

                // Example: key F5 with Ctrl and Shift checked gives F5 | Control | Shift.
                if (checkboxCtrl.Checked == true)
                {
                    m_ActualSelectedKey = m_ActualSelectedKey | Keys.Control;
                }

                if (checkboxAlt.Checked == true)
                {
                    m_ActualSelectedKey = m_ActualSelectedKey | Keys.Alt;
                }

                if (checkboxShift.Checked == true)
                {
                    m_ActualSelectedKey = m_ActualSelectedKey | Keys.Shift;
                }

                // The form is hidden before the event fires, so handlers already see the final
                // result through GetCreatedShortcut.
                Hide();

                if (ShortCutSelected != null)
                {
                    ShortCutSelected();
                }
            }
            catch (Exception exc)
            {
                // On any failure, the OK button's dialog result becomes Cancel and no key is kept.
                // The form hides without raising either event.
                bOK.DialogResult = DialogResult.Cancel;
                Trace.WriteLine("JVShortcut Error:" + exc.ToString());
                m_ActualSelectedKey = Keys.None;
                Hide();
            }
        }

        private void bCancel_Click(object sender, EventArgs e)
        {
            m_ActualSelectedKey = m_DefaultKey;
            Hide();

            if (ShortCutSelectionAborted != null)
            {
                ShortCutSelectionAborted();
            }
        }

        private void bReset_Click(object sender, EventArgs e)
        {
            // Each modifier flag the default has is checked in its box and removed from keys,
            // leaving the bare key for the combo box. Example: default Ctrl+Alt+Delete checks Ctrl
            // and Alt and leaves Delete.
            Keys keys = m_DefaultKey;
            m_ActualSelectedKey = m_DefaultKey;

            if (m_DefaultShortcut.IsCtrlModifier() == true)
            {
                checkboxCtrl.Checked = true;
                keys = keys & ~Keys.Control;
            }
            else
            {
                checkboxCtrl.Checked = false;
            }

            if (m_DefaultShortcut.IsAltModifier() == true)
            {
                checkboxAlt.Checked = true;
                keys = keys & ~Keys.Alt;
            }
            else
            {
                checkboxAlt.Checked = false;
            }

            if (m_DefaultShortcut.IsShiftModifier() == true)
            {
                checkboxShift.Checked = true;
                keys = keys & ~Keys.Shift;
            }
            else
            {
                checkboxShift.Checked = false;
            }

            cbKeySelection.SelectedItem = JVShortcut.RemoveNumericModifier(keys);
        }

        /// <summary>
        /// Each call builds a new shortcut. Before OK, or after Cancel, it holds the default key.
        /// </summary>
        public JVShortcut GetCreatedShortcut()
        {
            return new JVShortcut(m_ActualSelectedKey);
        }

        public JVShortcut GetDefaultShortcut()
        {
            return m_DefaultShortcut;
        }

        /// <summary>
        /// Replaces the default, resets the current result to it and copies its modifiers into the
        /// checkboxes. A modifier counts as set when its string property is non-empty. Returns the
        /// previous default.
        /// </summary>
        public JVShortcut SetDefaultShortcut(JVShortcut defaultKeys)
        {
            JVShortcut OldShortcut = m_DefaultShortcut;

            m_DefaultShortcut = defaultKeys;
            m_DefaultKey = m_DefaultShortcut.GetKeys();
            m_ActualSelectedKey = m_DefaultKey;

            if (string.IsNullOrEmpty(m_DefaultShortcut.AltModifier) == true)
            {
                checkboxAlt.Checked = false;
            }
            else
            {
                checkboxAlt.Checked = true;
            }

            if (string.IsNullOrEmpty(m_DefaultShortcut.ShiftModifier) == true)
            {
                checkboxShift.Checked = false;
            }
            else
            {
                checkboxShift.Checked = true;
            }

            if (string.IsNullOrEmpty(m_DefaultShortcut.CtrlModifier) == true)
            {
                checkboxCtrl.Checked = false;
            }
            else
            {
                checkboxCtrl.Checked = true;
            }

            // Selects the entry only when the default's Key string is among the listed names;
            // otherwise the old selection stays.
            int index = cbKeySelection.Items.IndexOf(m_DefaultShortcut.Key);
            if (index >= 0)
            {
                cbKeySelection.SelectedIndex = index;
            }
            return OldShortcut;
        }

        #region Overrides

        ///<summary>
        ///Perform set up on the form on Deactivate() call to make the form hide again
        ///</summary>
        ///<param name="e">An EventArgs that contains the event data</param> 
        protected override void OnDeactivate(System.EventArgs e)
        {
            // Hiding on deactivation makes the form act as a popup. The current result is left
            // unchanged and no event is raised.
            if (Visible == true)
            {
                Hide();
            }
            base.OnDeactivate(e);
        }

        ///<summary>
        ///Perform set up on the form on the OnLeave() call to make the form hide again
        ///</summary>
        ///<param name="e">An EventArgs that contains the event data</param> 
        protected override void OnLeave(System.EventArgs e)
        {
            if (Visible == true)
            {
                Hide();
            }
            base.OnLeave(e);
        }


        #endregion
    }
}
