/*
 * A DataGrid that lists LED entries (LEDMapper values held in an ArrayList) in a read-only LED
 * column and a Source column whose value is picked from a hidden combo box laid over the current
 * cell. The constructor stores the list, InitializeComponent builds the columns, the combo box and
 * the rotary-encoder hookup, and ResetDataSource binds the list. Editing starts from Enter, a
 * click in the Source column, or the encoder's control-input event, and it ends through the
 * combo's end-editing event; SetEditingState guards the shared m_bIsEditing flag. The current cell
 * is held in column 1, and IsModified records whether any source changed.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;



namespace JVDeviceManager.Controls
{
	/// <summary>
	/// Summary description for DataGridLEDs.
	/// </summary>
	public class DataGridLEDs : System.Windows.Forms.DataGrid
	{
		const String cszControllerDisplay = "Controller/Display";
		const String cszDisplay = "Display";
		const String cszController = "Controller";

		public enum eLEDSource : int 
		{
			ControllerAndDisplay = 0,
			Display = 1,
			Controller = 2,
		};

		/// <summary>
		/// One grid row; the grid binds to its strLED and strLEDSource properties by name, so
		/// renaming them breaks the columns.
		/// </summary>
		public struct LEDMapper
		{
			string m_strLED;
			eLEDSource m_eLEDSource;

			public LEDMapper(int nLED, eLEDSource source)
			{
				// For example, nLED 3 gives "LED 3".
				m_strLED = "LED " + nLED.ToString();
				m_eLEDSource = source;

			}

			public string strLED  
			{
				get
				{
					return m_strLED;
				}
				set
				{
					m_strLED = value;
				}
			}

			public eLEDSource LEDSource
			{
				get
				{
					return m_eLEDSource;
				}
				set
				{
					m_eLEDSource = value;
				}
			}

			/// <summary>
			/// Text shown in the Source column; the setter parses through GetLEDSource, so a string
			/// written back from the combo box lands in the enum.
			/// </summary>
			public string strLEDSource
			{
				get
				{
					switch (m_eLEDSource)
					{
						case eLEDSource.ControllerAndDisplay:
							return DataGridLEDs.cszControllerDisplay;
						case eLEDSource.Display:
							return DataGridLEDs.cszDisplay;
						case eLEDSource.Controller:
							return DataGridLEDs.cszController;
						default:
							return "";
					}
				}
				set
				{
					m_eLEDSource = GetLEDSource(value);
				}
			}
			/// <summary>
			/// Inverse of strLEDSource; any unknown or empty string maps to Display instead of
			/// failing.
			/// </summary>
			public static eLEDSource GetLEDSource(string stringLEDSource)
			{
				switch (stringLEDSource)
				{
					case cszControllerDisplay:
						return eLEDSource.ControllerAndDisplay;
					case cszDisplay:
						return eLEDSource.Display;
					case cszController:
						return eLEDSource.Controller;
					default:
						return eLEDSource.Display;
				}
			}
		}

		/// <summary>
		/// These widths are subtracted from the control width before a third goes to the LED column
		/// and the rest to Source; a 240-pixel grid gives columns of 74 and 149.
		/// </summary>
		int m_ScrollbarWidth = 13;
		int m_BorderWidht = 4;

		protected RotaryEncoderManager m_rotMgr = null;

		public DataGridLEDs(ArrayList ledList)
		{
			m_LEDList = ledList;
			IsModified = false;

		}

		/// <summary>
		/// Builds the two columns (LED, source), the hidden combo box that edits the source and the
		/// rotary-encoder handling; called by the owning tab page once the grid is laid out. The
		/// list is bound by ResetDataSource once the page has filled it.
		/// </summary>
		public void InitializeComponent()
		{
			DataGridTableStyle tableStyle = new DataGridTableStyle();
			tableStyle.MappingName = "ArrayList";
			tableStyle.RowHeadersVisible = RowHeadersVisible;
			CaptionVisible = false;
			int width = Width - m_ScrollbarWidth - m_BorderWidht;

			DataGridTextBoxColumn ledColumn = new DataGridTextBoxColumn();
			ledColumn.MappingName = "strLED";
			ledColumn.HeaderText = "LED";
			ledColumn.ReadOnly = true;
			ledColumn.Width = width / 3;
			tableStyle.GridColumnStyles.Add(ledColumn);

			DataGridTextBoxColumn sourceColumn = new DataGridTextBoxColumn();
			sourceColumn.MappingName = "strLEDSource";
			sourceColumn.HeaderText = "Source";
			sourceColumn.ReadOnly = true;
			sourceColumn.Width = width - ledColumn.Width;
			tableStyle.GridColumnStyles.Add(sourceColumn);

			TableStyles.Clear();
			TableStyles.Add(tableStyle);

			cbEditTemp = new JVGridComboBox();
			cbEditTemp.DropDownStyle = ComboBoxStyle.DropDownList;
			cbEditTemp.Items.Add(cszControllerDisplay);
			cbEditTemp.Items.Add(cszDisplay);
			cbEditTemp.Items.Add(cszController);
			cbEditTemp.Visible = false;
			cbEditTemp.SelectedValueChanged += new EventHandler(cbEditTemp_SelectedValueChanged);
			cbEditTemp.OnEndEditing += new JVGridComboBox.OnEndEditingEventHandler(cbEditTemp_OnEndEditing);
			Controls.Add(cbEditTemp);

			m_rotMgr = new RotaryEncoderManager(this, cbEditTemp);
			m_rotMgr.processRotaryEncoder += new RotaryEncoderManager.ProcessRotaryEncoderEventHandler(processRotaryEncoder);

			VertScrollBar.ValueChanged += new EventHandler(VScrollBar_ValueChanged);

			m_FirstRowYPos = PreferredRowHeight;
		}

		/// <summary>
		/// Pushes the combo's choice into the current cell; IsModified is raised only when the
		/// chosen item is not the object already in the cell.
		/// </summary>
		private void cbEditTemp_SelectedValueChanged(object sender, System.EventArgs e)
		{
			DataGridCell currCell = CurrentCell;
			if(currCell.RowNumber >= 0)
			{
				DataGridCell currCell1 = CurrentCell;
				if(currCell1.ColumnNumber >= 0)
				{
					if(this[CurrentCell.RowNumber, CurrentCell.ColumnNumber] != cbEditTemp.SelectedItem)
					{
						IsModified = true;
					}

					this[CurrentCell.RowNumber, CurrentCell.ColumnNumber] = cbEditTemp.SelectedItem;
				}
			}
		}


		private bool m_isModified;

		public virtual bool IsModified
		{
			set
			{
				m_isModified = value;
			}
			get
			{
				return m_isModified;
			}
		}

		protected override void OnPaint(PaintEventArgs pea)
		{
			// Keeps the Source column current before every paint, so the combo box and key
			// handling always address column 1.
			CheckAndSetColumn(1);
			base.OnPaint (pea);
		}




        protected override void OnKeyDown(KeyEventArgs kea)
		{
			if (kea.KeyCode == Keys.Enter)
			{
				DataGridCell currCell = CurrentCell;
				if (currCell.RowNumber >= 0)
				{
					if(CurrentCell.ColumnNumber >= 0)
					{
						// Enter opens the combo as a keyboard edit, so ending that edit later goes
						// through ExitEditMode.
						SetEditingState(true, false);
					}
				}

			}
			base.OnKeyDown (kea);
		}

		protected override void OnCurrentCellChanged(System.EventArgs e)
		{
			// Setting CurrentCell raises this event again, but by then the column is already 1, so
			// there is no further change.
			CheckAndSetColumn(1);
			base.OnCurrentCellChanged (e);
		}



		private bool m_bIsEditing;
		private JVGridComboBox cbEditTemp;
		int m_FirstRowYPos = 0;

		/// <summary>
		/// The early return makes repeated requests harmless. When editing ends from the encoder,
		/// only focus goes back to the grid; a keyboard or mouse edit also asks the rotary manager
		/// to leave its modes with OK.
		/// </summary>
		private void SetEditingState(bool IsEditing, bool fromRotaryEncoder)
		{
			if(m_bIsEditing == IsEditing)
				return;

			if(IsEditing)
			{
					m_bIsEditing = true;
				cbEditTemp.Visible = IsEditing;

				RecalcComboBox();
				cbEditTemp.BringToFront();
				cbEditTemp.Focus();
				if (fromRotaryEncoder)
				{
					// Toggle left and pop up in combo box
					RotaryEncoderManager.keybd_event(((byte)RotaryEncoderManager.action.Left),0,
						RotaryEncoderManager.KEYEVENTF_KEYDOWN,0);
					RotaryEncoderManager.keybd_event(((byte)RotaryEncoderManager.action.Left),0,
						(RotaryEncoderManager.KEYEVENTF_KEYDOWN | 
						RotaryEncoderManager.KEYEVENTF_KEYUP),0);
				}

			}
			else
			{
				m_bIsEditing = false;
				if (fromRotaryEncoder)
				{
					this.Focus();
				}
				else
				{
					m_bIsEditing = false;

					// exit for dataGrid and go back to dataField where enter was hit from rotaryEncoder
					ExitEditMode();
					
				}
				// In both exit cases the combo is hidden and sent behind the grid.
				cbEditTemp.Visible = IsEditing;
				cbEditTemp.SendToBack();
			}		

		}

		private void ExitEditMode()
		{
			if(m_rotMgr != null)
			{
				m_rotMgr.ExitModesWithOK();
			}
		}
		protected override void OnMouseUp(MouseEventArgs mea)
		{
			Point point = new Point(mea.X, mea.Y);
			DataGrid.HitTestInfo hti = this.HitTest(point.X, point.Y);			

			// Only a click on a Source cell starts editing; the LED column and the headers are
			// ignored.
			if((hti.Type == DataGrid.HitTestType.Cell) && (hti.Column != 0))
			{
				if(hti.Column == 1)
				{
					SetEditingState(true, false);
				}

			}
			base.OnMouseUp (mea);
		}

		/// <summary>
		/// Commits the combo value unless the edit was cancelled, then closes editing. Losing focus
		/// takes the ExitEditMode path, and any other end returns focus to the grid. Always returns
		/// true.
		/// </summary>
		private bool cbEditTemp_OnEndEditing(object sender, bool cancel, bool focusLost)
		{
			DataGridCell currCell = CurrentCell;
			if (currCell.RowNumber >= 0)
			{
				DataGridCell currCell1 = CurrentCell;
				if(currCell1.ColumnNumber >= 0)
				{
					if (! cancel)
					{
						this[CurrentCell.RowNumber, CurrentCell.ColumnNumber] = cbEditTemp.SelectedItem;
					}
					SetEditingState(false, !focusLost);
				}

			}
			return true;
		}

		/// <summary>
		/// Scrolling moves the cell, so an open combo box is repositioned to follow it.
		/// </summary>
		private void VScrollBar_ValueChanged(object sender, System.EventArgs e)
		{
			if(m_bIsEditing)
			{
				RecalcComboBox();
			}
		}

		/// <summary>
		/// The header turns Salmon while the grid has input and goes back to the parent's color
		/// afterwards. Turning the knob sends Up or Down key presses to move one row, limited to
		/// the first and last rows of m_LEDList, and the control-input events open and close the
		/// combo box. Always returns false.
		/// </summary>
		protected virtual bool processRotaryEncoder(object sender, ProcessRotaryEncoderEventArgs e)
		{

			switch(e.Action)
			{
				case RotaryEncoderManager.action.EnterInput:
					this.HeaderBackColor = Color.Salmon;
					break;
				case RotaryEncoderManager.action.LeaveInput:
					this.HeaderBackColor = Parent.BackColor;
					break;
				case RotaryEncoderManager.action.ValueDown:
                    DataGridCell currCell = CurrentCell;
					if (currCell.RowNumber > 0)
					{
						RotaryEncoderManager.keybd_event(((byte)RotaryEncoderManager.action.Up),0,
							RotaryEncoderManager.KEYEVENTF_KEYDOWN,0);
						RotaryEncoderManager.keybd_event(((byte)RotaryEncoderManager.action.Up),0,
							(RotaryEncoderManager.KEYEVENTF_KEYDOWN | 
							RotaryEncoderManager.KEYEVENTF_KEYUP),0);

					}
					break;
				case RotaryEncoderManager.action.ValueUp:
					if(CurrentCell.RowNumber < m_LEDList.Count - 1)
					{
						RotaryEncoderManager.keybd_event(((byte)RotaryEncoderManager.action.Down),0,
							RotaryEncoderManager.KEYEVENTF_KEYDOWN,0);
						RotaryEncoderManager.keybd_event(((byte)RotaryEncoderManager.action.Down),0,
							(RotaryEncoderManager.KEYEVENTF_KEYDOWN | 
							RotaryEncoderManager.KEYEVENTF_KEYUP),0);
					}
					break;
				case RotaryEncoderManager.action.EnterControlInput:
					SetEditingState(true, true);
					break;
				case RotaryEncoderManager.action.LeaveControlInput:
					SetEditingState(false, true);
					break;
				case RotaryEncoderManager.action.Left:
					break;
				case RotaryEncoderManager.action.Right:
					break;
				case RotaryEncoderManager.action.Enter:
					break;
			}			

			return false;
		}

		/// <summary>
		/// Places the combo box over the Source cell of the current row and loads that cell's value
		/// into it.
		/// </summary>
		private void RecalcComboBox()
		{
			int rowNum = this.CurrentCell.RowNumber;
			int columnNum = 1;
			Rectangle rect = GetCellBounds(rowNum, columnNum);
			// m_FirstRowYPos is set to PreferredRowHeight; a cell whose top lies above it is moved
			// to Y -50, outside the visible area.
			if (m_FirstRowYPos > rect.Y)
			{
				rect.Y = (-50);
			}
			cbEditTemp.Bounds = rect;
			cbEditTemp.SelectedItem = this[rowNum, columnNum];
		}

		void CheckAndSetColumn(int column)
		{
			DataGridCell currCell = CurrentCell;
			if(currCell.ColumnNumber != column)
				this.CurrentCell = new DataGridCell(this.CurrentCell.RowNumber, column);

		}

		ArrayList m_LEDList;

		/// <summary>
		/// Call this once the list is filled; the table style finds the list through the mapping
		/// name ArrayList.
		/// </summary>
		public void ResetDataSource()
		{		
			DataSource = m_LEDList;
		}
    }
}
