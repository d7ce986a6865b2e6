/*
 * Entry of an IPv4 address in four fields of up to three digits. A '.' or the third digit cedes the
 * focus to the next field, a backspace in an empty field to the previous one. ToString gives the
 * address as dotted text, or an empty string while nothing is entered.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace Solnolia.Controls.ViewClasses.JVIPAddressControl
{
    public class IPAddressControl : UserControl
    {
        /// <summary>
        /// The four fields in display order. Each field's Tag holds its index in this array, which
        /// the handlers use to find the neighbouring field.
        /// </summary>
        private readonly TextBox[] _fields = new TextBox[4];

        public IPAddressControl()
        {
            // WrapContents is off so the four fields and three dot labels stay on one row whatever
            // the width.
            var layout = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false, Margin = Padding.Empty };
            for (int i = 0; i < _fields.Length; i++)
            {
                // A dot label goes before every field but the first, which gives three separators.
                if (i > 0)
                {
                    layout.Controls.Add(new Label { Text = ".", AutoSize = true, Margin = Padding.Empty });
                }
                // OnFieldTextChanged compares against MaxLength 3 to move on, and Tag = i is what
                // the handlers read back as the index.
                _fields[i] = new TextBox { MaxLength = 3, Width = 26, Margin = Padding.Empty, Tag = i };
                _fields[i].KeyPress += OnFieldKeyPress;
                _fields[i].TextChanged += OnFieldTextChanged;
                layout.Controls.Add(_fields[i]);
            }
            Controls.Add(layout);
        }

        private void OnFieldKeyPress(object sender, KeyPressEventArgs e)
        {
            var field = (TextBox) sender;
            int index = (int) field.Tag;
            if (e.KeyChar == '.')
            {
                CedeFocus(new CedeFocusEventArgs { FieldIndex = index, Direction = Direction.Forward, Selection = Selection.All });
            }
            else if (e.KeyChar == '\b' && field.TextLength == 0)
            {
                CedeFocus(new CedeFocusEventArgs { FieldIndex = index, Direction = Direction.Reverse, Action = Action.End });
            }
            // This also runs after a focus move: digits and backspace pass through, and every
            // other key, the '.' included, is swallowed and never shows in the text.
            e.Handled = !char.IsDigit(e.KeyChar) && e.KeyChar != '\b';
        }

        private void OnFieldTextChanged(object sender, EventArgs e)
        {
            var field = (TextBox) sender;
            // A field that reaches three characters without having the focus, for example when its
            // text is set from code, does not move the focus.
            if (field.Focused && field.TextLength == field.MaxLength)
            {
                CedeFocus(new CedeFocusEventArgs { FieldIndex = (int) field.Tag, Direction = Direction.Forward, Selection = Selection.All });
            }
        }

        private void CedeFocus(CedeFocusEventArgs e)
        {
            // Backspace in field 0 gives -1 and a forward move from field 3 gives 4; both are out
            // of range, so the focus stays where it is.
            int next = e.FieldIndex + (e.Direction == Direction.Forward ? 1 : -1);
            if (next < 0 || next >= _fields.Length)
            {
                return;
            }

            TextBox field = _fields[next];
            field.Focus();
            // A forward move selects the whole next field so typing replaces it, and a reverse
            // move puts the caret after the last character.
            if (e.Selection == Selection.All)
            {
                field.SelectAll();
            }
            else if (e.Action == Action.End)
            {
                field.Select(field.TextLength, 0);
            }
        }

        public override string ToString()
        {
            // Fields "192", "168", "" and "1" give "192.168..1"; only when all four are empty is
            // the result empty.
            return _fields.All(field => field.TextLength == 0) ? string.Empty : string.Join(".", _fields.Select(field => field.Text));
        }
    }
}
