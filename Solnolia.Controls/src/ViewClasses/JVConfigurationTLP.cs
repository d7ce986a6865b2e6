/*
 * Builds a settings table in which each row pairs a label with an editor control, and group header
 * rows indent the labels that follow them. StartGroupRow and EndGroupRow share the depth counter
 * and the indentation prefix, so calls to them should pair up. AddRow and StartGroupRow add
 * controls in order, so each label lands in column 0 and its editor or description in column 1.
 * Each row gets an absolute RowStyle of RowHeigth times its line count. ReturnRows reads column 1
 * back through ControlAt to produce parallel arrays of names and values.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Solnolia.Common.Components.Conversion;

namespace Solnolia.Controls.ViewClasses
{
  public class JVConfigurationTLP : TableLayoutPanel
  {
    /// <summary>
    /// OnCellPaint draws this pen over each cell's bounds first, then draws the dotted border over
    /// the same rectangle.
    /// </summary>
    private static readonly Pen BackgroundColor = new Pen(SystemColors.Window);
    private static readonly Padding JVMargin = new Padding(1);
    private static readonly Padding JVNullMargin = new Padding(0);
    private static readonly Padding GroupRowMargin = new Padding(1);

    /// <summary>
    /// Base height of one row in pixels; multi-line rows use a multiple of it.
    /// </summary>
    public static readonly int RowHeigth = 15;

    private static readonly FontFamily TextFontType = new FontFamily("Arial");
    private static readonly FontStyle TextFontStyle = FontStyle.Regular;
    private static readonly float TextFontSize = 8.25f; // = 11px
    private static readonly GraphicsUnit TextFontGraficsUnit = GraphicsUnit.Point;
    /// <summary>
    /// Built in the static constructor from the font fields above, and shared by every label and
    /// editor in every table.
    /// </summary>
    private static Font TextFont = null;
    /// <summary>
    /// Its dash style is set to dotted in the static constructor; all instances share this one pen.
    /// </summary>
    private static Pen JVCellBorderColor = new Pen(Color.Gray);
    private static readonly DashStyle JVCellBorderStyle = DashStyle.Dot;

    private ToolTip m_ToolTip;
    /// <summary>
    /// Number of currently open groups; StartGroupRow raises it and EndGroupRow lowers it.
    /// </summary>
    private int m_GroupShift;

    static JVConfigurationTLP()
    {
      TextFont = new Font(TextFontType, TextFontSize, TextFontStyle, TextFontGraficsUnit);
      JVCellBorderColor.DashStyle = JVCellBorderStyle;
    }

    /// <summary>
    /// Column styles are copied only when the array is non-empty; otherwise the default column
    /// count stays.
    /// </summary>
    public JVConfigurationTLP(Size size, ColumnStyle[] columnStyleList)
    {
      this.Padding = Padding.Empty;
      this.Margin = Padding.Empty;
      this.GrowStyle = TableLayoutPanelGrowStyle.AddRows;
      this.CellBorderStyle = TableLayoutPanelCellBorderStyle.None;

      if(null != columnStyleList && 0 < columnStyleList.Length)
      {
        this.ColumnCount = columnStyleList.Length;

        foreach (ColumnStyle columnStyle in columnStyleList)
        {
          this.ColumnStyles.Add(columnStyle);
        }
      }
      this.Size = new Size(size.Width - 1, size.Height - 1);

      {
        // Example: a size of 100 high becomes 99, and 99 / 15 = 6.6, which rounds up to 7 visible
        // rows.
        float numVisibleRows = (float)this.Size.Height / RowHeigth;
        this.m_VisibleRows = (int)System.Math.Ceiling(numVisibleRows);
      }
      // GrowStyle AddRows lets the layout add rows as controls are added beyond this count.
      this.RowCount = 1;

      this.m_ToolTip = new ToolTip();
    }

    /// <summary>
    /// Field initializers run before the constructor body, so the value computed in the constructor
    /// replaces this -1.
    /// </summary>
    private int m_VisibleRows = -1;
    /// <summary>
    /// Indentation prefix, two spaces for each open group.
    /// </summary>
    private string m_strGroupShift = string.Empty;

    /// <summary>
    /// A group header without a description spans both columns, so both lookups return the same
    /// label, and it is removed once. A row with nothing in column 0 is left untouched.
    /// </summary>
    public void RemoveRow(int rowIndex)
    {
      if(0 > rowIndex)
      {
        return;
      }
      Control label = this.ControlAt(0, rowIndex);
      Control value = this.ControlAt(1, rowIndex);
      if (null == label)
      {
        return;
      }

      this.Controls.Remove(label);
      if (value != label)
      {
        this.Controls.Remove(value);
      }
      this.RowCount -= 1;
    }

    /// <summary>
    /// Walks column 1 from row 0 and stops at the first row with no control there. The return value
    /// equals the length of both arrays.
    /// </summary>
    public int ReturnRows(out string[] names, out object[] values)
    {
      names = null;
      values = null;

      // The loop bound is one past RowCount; the null check below is what actually ends the walk.
      int rowCount = this.RowCount + 1;

      if (0 == rowCount)
      {
        return 0;
      }

      List<string> listNames = new List<string>(rowCount);
      List<object> listValues = new List<object>(rowCount);

        for (int rowNumber = 0; rowNumber < rowCount; rowNumber++)
        {
            Control control = this.ControlAt(1, rowNumber);

            if (null == control)
            {
                break;
            }

            // Exact type match, so a subclass of CheckBox falls through to the Text branch.
            if (true == control.GetType().Equals(typeof(CheckBox)))
            {
                listValues.Add(((CheckBox)control).Checked);
            }
            else if (true == control.GetType().Equals(typeof(JVExtendedTextBox)))
            {
                listValues.Add(((JVExtendedTextBox)control).OnButtonClickedData);
            }
            else
            {
                bool isHeader = false;
                // Header rows are skipped: a header label spanning both columns is what ControlAt
                // returns for column 1, and a description label carries a Tag of true.
                if ((1 < this.GetColumnSpan(control)) || ((null != control.Tag) && (JVConvert.TryConvertTo<bool>(control.Tag, out isHeader) && isHeader != false)))
                {
                    continue;
                }
                
                listValues.Add(control.Text);
            }

            // Skipped headers never reach this point, so names[i] always belongs to values[i].
            listNames.Add(control.Name);
        }

        names = listNames.ToArray();
        values = listValues.ToArray();

        return listNames.Count;

    }

    /// <summary>
    /// The control whose laid-out cell covers the position, as GetControlFromPosition gives it on
    /// Windows; Mono's GetControlFromPosition knows only positions that were set explicitly.
    /// </summary>
    private Control ControlAt(int column, int row)
    {
      // Linear scan over all controls where the first match wins, so ReturnRows costs rows times
      // controls.
      foreach (Control control in this.Controls)
      {
        TableLayoutPanelCellPosition position = this.GetPositionFromControl(control);
        // Example: a label at column 0 with span 2 covers columns 0 and 1, so ControlAt(1, row)
        // returns that label.
        if (position.Row == row && position.Column <= column && column < position.Column + this.GetColumnSpan(control))
        {
          return control;
        }
      }
      return null;
    }

    /// <summary>
    /// Adds a bold header row whose text carries the current indentation, while its Name stays
    /// unindented. It then opens a new group and returns the new depth.
    /// </summary>
    public int StartGroupRow(string label, string toolTipDescr, string description = null)
    {
      RowStyle rs = new RowStyle(SizeType.Absolute, RowHeigth);

      Label lbl = new Label();
      lbl.Text = this.m_strGroupShift + label;
      lbl.Name = label;
      lbl.BorderStyle = BorderStyle.None;
      lbl.BackColor = Color.Transparent;

      lbl.Margin = JVConfigurationTLP.GroupRowMargin;
      lbl.Padding = Padding.Empty;

      lbl.TextAlign = ContentAlignment.MiddleLeft;
      
      lbl.Font = new Font(JVConfigurationTLP.TextFont, FontStyle.Bold);

      lbl.Dock = DockStyle.Fill;
      // A Tag of true marks the label as a header, which ReturnRows skips.
      lbl.Tag = true;

      Label lblDescr = null;

      if(null != description)
      {
        lblDescr = new Label();
        lblDescr.Text = description;
        lblDescr.Name = description;
        lblDescr.BorderStyle = BorderStyle.None;
        lblDescr.BackColor = Color.Transparent;

        lblDescr.Margin = JVConfigurationTLP.GroupRowMargin;
        lblDescr.Padding = Padding.Empty;

        lblDescr.TextAlign = ContentAlignment.MiddleLeft;

        lblDescr.Font = new Font(JVConfigurationTLP.TextFont, FontStyle.Bold);

        lblDescr.Dock = DockStyle.Fill;
        lblDescr.Tag = true;
      }

      // Splits on the CR and LF characters separately and drops empty entries, so "A\r\nB" gives 2
      // lines and a row height of 30.
      string [] lines = lbl.Text.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

      int lblLines = lines.Length;

      if (0 < lblLines)
      {
        // The check holds only for two or more lines, so a single-line row keeps RowHeigth.
        if (rs.Height < (rs.Height * lblLines))
        {
          rs.Height = rs.Height * lblLines;
        }
      }

      this.RowStyles.Add(rs);

      this.Controls.Add(lbl);
      if(null == lblDescr)
      {
        // Without a description, the header takes both columns, so the next row starts in column
        // 0.
        SetColumnSpan(lbl, 2);
      }
      else 
      {
        this.Controls.Add(lblDescr);
      }

      this.RowCount += 1;

      if (false == string.IsNullOrEmpty(toolTipDescr))
      {
        this.m_ToolTip.SetToolTip(lbl, toolTipDescr);
      }

      // The new indentation applies to rows added after this header; the header itself used the
      // previous prefix.
      this.m_GroupShift++;
      this.m_strGroupShift += "  ";

      return this.m_GroupShift;
    }

    public int EndGroupRow()
    {
      this.m_GroupShift--;
      if (false == string.IsNullOrEmpty(this.m_strGroupShift))
      {
        // Removes the two spaces added by the matching StartGroupRow.
        this.m_strGroupShift = this.m_strGroupShift.Substring(0, this.m_strGroupShift.Length - 2);
      }
      return this.m_GroupShift;
    }

    /// <summary>
    /// The control's runtime type must exactly match the kind named by type, or -1 is returned with
    /// nothing added. On success it returns RowCount after the row is added.
    /// </summary>
    public int AddRow<ControlType>(SupportedRowControls type, ControlType control, string label, string toolTipDescr)
    {
      Control newControl = null;

      if (null == control)
      {
        return -1;
      }

      RowStyle rs = new RowStyle(SizeType.Absolute, RowHeigth);

      switch(type)
      {
        case SupportedRowControls.LabelRow:
          {
            if (false == control.GetType().Equals(typeof(Label)))
            {
              return -1;
            }
            // The cast goes through object because ControlType is an unconstrained generic type.
            Label instance = (Label)(object)control;
            this.InitLabel(instance, rs);
            newControl = instance;
          }
          break;
        case SupportedRowControls.TextBoxRow:
          {
            if (false == control.GetType().Equals(typeof(TextBox)))
            {
              return -1;
            }
            TextBox instance = (TextBox)(object)control;
            this.InitTextBox(instance, rs);
            newControl = instance;
          }
          break;
        case SupportedRowControls.CheckBoxRow:
          {
            if (false == control.GetType().Equals(typeof(CheckBox)))
            {
              return -1;
            }
            CheckBox instance = (CheckBox)(object)control;
            this.InitCheckBox(instance, rs);
            newControl = instance;
          }
          break;
        case SupportedRowControls.ComboBoxRow:
          {
            if (false == control.GetType().Equals(typeof(ComboBox)))
            {
              return -1;
            }
            ComboBox instance = (ComboBox)(object)control;
            this.InitComboBox(instance, rs);
            newControl = instance;
          }
          break;
        case SupportedRowControls.ExtendedTextBox:
          {
            if (false == control.GetType().Equals(typeof(JVExtendedTextBox)))
            {
              return -1;
            }
            JVExtendedTextBox instance = (JVExtendedTextBox)(object)control;
            this.InitExtendedTextBox(instance, rs);
            newControl = instance;
          }
          break;
        case SupportedRowControls.JVComboBox:
          {
            if (false == control.GetType().Equals(typeof(JVComboBox)))
            {
              return -1;
            }
            JVComboBox instance = (JVComboBox)(object)control;
            this.InitJVComboBox(instance, rs);
            newControl = instance;
          }
          break;
        default:
          return -1;
      }

      // The editor's init and the description both scale the same RowStyle. A 2-line TextBox makes
      // it 30, and a 2-line description then doubles it to 60.
      Label lbl = this.InitDescription(label, rs);

      if (null == lbl)
      {
        return -1;
      }

      // Labels are indented only inside a group.
      if (0 < this.m_GroupShift)
      {
        lbl.Text = this.m_strGroupShift + lbl.Text;
      }
      // Styles are added in row order, so each RowStyles entry matches its row.
      this.RowStyles.Add(rs);

      lbl.Font = JVConfigurationTLP.TextFont;
      newControl.Font = JVConfigurationTLP.TextFont;
      

      // The label goes in first so it fills column 0 and the editor fills column 1.
      this.Controls.Add(lbl);
      this.Controls.Add(newControl);

      this.RowCount += 1;

      lbl.Dock = DockStyle.Fill;
      newControl.Dock = DockStyle.Fill;

      if(false == string.IsNullOrEmpty(toolTipDescr))
      {
        this.m_ToolTip.SetToolTip(lbl, toolTipDescr);
        this.m_ToolTip.SetToolTip(newControl, toolTipDescr);
      }

      // On a new table, the first AddRow returns 2, because RowCount starts at 1.
      return this.RowCount;
    }

    protected override void OnCellPaint(TableLayoutCellPaintEventArgs e)
    {
      base.OnCellPaint(e);
      e.Graphics.DrawRectangle(JVConfigurationTLP.BackgroundColor, e.CellBounds);
      e.Graphics.DrawRectangle(JVConfigurationTLP.JVCellBorderColor, e.CellBounds);
    }

    private Label InitDescription(string descr, RowStyle rowStyle)
    {
      Label lbl = new Label();
      lbl.Margin = JVConfigurationTLP.JVMargin;
      lbl.Padding = Padding.Empty;
      lbl.BackColor = Color.Transparent;

      lbl.BorderStyle = BorderStyle.None;
      lbl.Text = descr;

      string [] lines = lbl.Text.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

      int lblLines = lines.Length;

      if (0 < lblLines)
      {
        if (rowStyle.Height < (rowStyle.Height * lblLines))
        {
          rowStyle.Height = rowStyle.Height * lblLines;
        }
      }

      return lbl;
    }

    private void InitLabel(Label newControl, RowStyle rowStyle)
    {
      newControl.BorderStyle = BorderStyle.None;
      newControl.BackColor = Color.Transparent;

      newControl.Margin = JVConfigurationTLP.JVMargin;
      newControl.Padding = Padding.Empty;

      string [] lines = newControl.Text.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

      int lblLines = lines.Length;

      if (0 < lblLines)
      {
        if (rowStyle.Height < (rowStyle.Height * lblLines))
        {
          rowStyle.Height = rowStyle.Height * lblLines;
        }
      }
    }

    private void InitTextBox(TextBox newControl, RowStyle rowStyle)
    {
      newControl.TextAlign = HorizontalAlignment.Center;
      newControl.BorderStyle = BorderStyle.None;
      newControl.BackColor = SystemColors.Window;

      newControl.Margin = JVConfigurationTLP.JVMargin;
      newControl.Padding = Padding.Empty;
      newControl.Multiline = true;

      newControl.WordWrap = true;

      // A TextBox's Lines keeps blank lines, unlike the label split, so empty lines also add
      // height.
      if (0 < newControl.Lines.Length)
      {
        if (rowStyle.Height < (rowStyle.Height * newControl.Lines.Length))
        {
          rowStyle.Height = rowStyle.Height * newControl.Lines.Length;
        }
      }
    }

    private void InitCheckBox(CheckBox newControl, RowStyle rowStyle)
    {
      newControl.CheckAlign = ContentAlignment.MiddleCenter;
      newControl.BackColor = Color.Transparent;

      newControl.Margin = JVConfigurationTLP.JVMargin;
      newControl.Padding = Padding.Empty;
    }

    private void InitComboBox(ComboBox newControl, RowStyle rowStyle)
    {
      newControl.BackColor = SystemColors.Window;

      newControl.Margin = JVConfigurationTLP.JVMargin;
      newControl.Padding = Padding.Empty;
    }

    private void InitExtendedTextBox(JVExtendedTextBox newControl, RowStyle rowStyle)
    {
      // The extended text box receives the height as it stands before the description label's line
      // count scales it.
      newControl.SetRowHeigth((int)rowStyle.Height);
      newControl.BorderStyle = BorderStyle.None;
      // Gives this control no right or bottom margin, unlike the 1-pixel margin used for the other
      // editors.
      newControl.Margin = new Padding(1, 1, 0, 0);
      newControl.BackColor = Color.Transparent;
      newControl.Padding = Padding.Empty;
    }

    private void InitJVComboBox(JVComboBox newControl, RowStyle rowStyle)
    {
      newControl.BorderStyle = BorderStyle.None;
      newControl.Margin = JVConfigurationTLP.JVMargin;
      newControl.Padding = Padding.Empty;
      newControl.BackColor = Color.Transparent;
    }
  }
}
