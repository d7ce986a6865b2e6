/*
 * An IPv4 address entry of four fields of up to three digits; a dot or a full field moves on to the
 * next field. ToString gives the dotted address, or an empty string while every field is empty.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace Solnolia.Controls.ViewClasses.JVIPAddressControl
{
    public class IPAddressControl : UserControl
    {
        private readonly TextBox[] _fields = new TextBox[4];

        public IPAddressControl()
        {
            var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 7, RowCount = 1 };
            for (int i = 0; i < _fields.Length; i++)
            {
                if (i > 0)
                {
                    layout.Controls.Add(new Label { Text = ".", AutoSize = true, Anchor = AnchorStyles.Bottom });
                }
                var field = new TextBox { MaxLength = 3, Width = 32, Name = "Field" + i, TextAlign = HorizontalAlignment.Center };
                int index = i;
                field.KeyPress += (sender, e) => FieldKeyPress(index, e);
                field.TextChanged += (sender, e) => FieldTextChanged(index);
                _fields[i] = field;
                layout.Controls.Add(field);
            }
            Controls.Add(layout);
            Height = _fields[0].Height + 6;
        }

        private void FieldKeyPress(int index, KeyPressEventArgs e)
        {
            if (e.KeyChar == '.')
            {
                e.Handled = true;
                if (index < _fields.Length - 1 && _fields[index].TextLength > 0)
                {
                    _fields[index + 1].Focus();
                    _fields[index + 1].SelectAll();
                }
            }
            else if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar))
            {
                e.Handled = true;
            }
        }

        private void FieldTextChanged(int index)
        {
            int value;
            if (int.TryParse(_fields[index].Text, out value) && value > 255)
            {
                _fields[index].Text = "255";
            }
            if (_fields[index].TextLength == 3 && _fields[index].Focused && index < _fields.Length - 1)
            {
                _fields[index + 1].Focus();
                _fields[index + 1].SelectAll();
            }
        }

        public override string ToString()
        {
            return _fields.All(field => field.TextLength == 0)
                ? string.Empty
                : string.Join(".", _fields.Select(field => field.Text));
        }
    }
}
