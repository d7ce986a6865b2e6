/*
 * Hosts an editor that shows each ISO table color next to the color it maps to, and lets the user
 * change the mapped color. The constructor parses a '|'-separated color string into a
 * ColorMappingModel for the tree view. The mapped-color node control runs in virtual mode, so its
 * handlers read and write each row's ColorMappingData. Its dotted button opens a palette dialog
 * for the current row, and ColorMapping turns the model back into a '|'-separated string.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Solnolia.Common.Components.ComponentModel;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Controls.Properties;
using Solnolia.Controls.TreeListView.Tree;
using Solnolia.Controls.TreeListView.Tree.NodeControls;
using Solnolia.Controls.Dialogs;

namespace Solnolia.Controls.UserControls
{
	/// <summary>
	/// Summary description for UCColorMapping.
	/// </summary>
	public class UCColorMapping : System.Windows.Forms.UserControl
	{
		private JetColorMappingAttribute.ColorMappingType _colorMappingType;

		private System.ComponentModel.IContainer components;
		private TreeViewAdv _treeView;
		private TreeColumn _columnColorTable;
		private NodeColorBox _nodeColorTableColorBox;
		private NodeTextBox _nodeColorTableTextBox;
		private TreeColumn _columnMappedColor;
		private NodeColorBox _nodeMappedColorColorBox;
		private NodeTextWithDottedButton _nodeMappedColorTextWithDottedButton;

		/// <summary>
		/// Returns an empty string when there is no tree view, no model, or a model of another
		/// type.
		/// </summary>
		public string ColorMapping
		{
			get
			{
				if (_treeView != null && _treeView.Model != null)
				{
					ColorMappingModel colorMappingModel = _treeView.Model as ColorMappingModel;
					if (colorMappingModel == null)
					{
						return "";
					}
					List<JetColor> colorMapping = colorMappingModel.ColorMapping;
					string colors = "";
					foreach (JetColor cMapping in colorMapping)
					{
						colors += cMapping.ToHtmlColorString() + "|";
					}

					// Each color is followed by '|', and the Trim removes the trailing one: for
					// two colors a and b, "a|b|" becomes "a|b".
					return colors.Trim(new char[] { '|' });
				}
				return "";
			}
		}

		public UCColorMapping(JetColorMappingAttribute.ColorMappingType colorMappingType, string colorMapping)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			_colorMappingType = colorMappingType;

			List<JetColor> jColorMapping = new List<JetColor>(ISOColorTable.MaxColors);
			// Each '|'-separated part becomes one JetColor, so the string must have exactly
			// ISOColorTable.MaxColors parts or the model constructor throws.
			List<string> colors = new List<string>(colorMapping.Split(new char[] { '|' }));
			foreach (string color in colors)
			{
				JetColor jColor = new JetColor(color);
				jColorMapping.Add(jColor);
			}

			_treeView.Model = new ColorMappingModel(_treeView, _colorMappingType, jColorMapping);
			// For any other mapping type, Text keeps its current value.
			switch (_colorMappingType)
			{
			case JetColorMappingAttribute.ColorMappingType.colorMappingType256To16:
				Text = Resources.DlgColoMappingText256To16;
				break;
			case JetColorMappingAttribute.ColorMappingType.colorMappingType256To2:
				Text = Resources.DlgColoMappingText256To2;
				break;
			}

			_nodeMappedColorTextWithDottedButton.ButtonPressed += new EventHandler<ButtonEventArgs>(_nodeMappedColorTextWithDottedButton_ButtonPressed);
		}

		private void _nodeMappedColorTextWithDottedButton_ButtonPressed(object sender, ButtonEventArgs e)
		{
			JetColor oldValue = e.OldValue as JetColor;
			if (oldValue == null)
			{
				return;
			}

			JetColorDialog dlg = new JetColorDialog();
			ISOColorTable.ColorType colorType;
			// The 256To16 type offers the 16-color palette and the 256To2 type offers the Colors4
			// palette. Any other type disposes the dialog and opens nothing.
			switch (_colorMappingType)
			{
			case JetColorMappingAttribute.ColorMappingType.colorMappingType256To16:
				colorType = ISOColorTable.ColorType.Colors16;
				break;
			case JetColorMappingAttribute.ColorMappingType.colorMappingType256To2:
				colorType = ISOColorTable.ColorType.Colors4;
				break;
			default:
				dlg.Dispose();
				return;
			}

			List<JetColor> isoColorTable = ISOColorTable.GetISOColorTable(colorType);
			List<Color> isoSystemColorTable = new List<Color>();
			foreach (JetColor isoColor in isoColorTable)
			{
				isoSystemColorTable.Add(isoColor.GetColor());
			}
			dlg.Colors = isoSystemColorTable;
			dlg.SelectedColor = oldValue.GetColor();
			dlg.ColorSize = new Size(15, 15);
			dlg.ButtonPadding = new Padding(1);

			// The new color is written only on OK. It is stored on the current node and that row
			// is redrawn, so the color box in the same column shows it as well.
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				JetColor newValue = new JetColor(dlg.SelectedColor);

				_nodeMappedColorTextWithDottedButton.SetValue(_treeView.CurrentNode, newValue);
				_treeView.RedrawNode(_treeView.CurrentNode);
			}
			dlg.Dispose();
		}

		/// <summary>
		/// Decides per row whether the mapped color can be edited. The rows below colorTable are
		/// locked. With 256To16, rows 0 to 15 are locked and row 16 onward are editable. For any
		/// other type, colorTable stays 0 and every row is editable.
		/// </summary>
		private void _nodeMappedColorTextWithDottedButton_IsEditEnabledValueNeeded(object sender, NodeControlValueEventArgs e)
		{
			ColorMappingData cMapping = e.Node.Tag as ColorMappingData;
			if (cMapping != null)
			{
				int colorTable = 0;
				switch (_colorMappingType)
				{
				case JetColorMappingAttribute.ColorMappingType.colorMappingType256To16:
					colorTable = 16;
					break;
				case JetColorMappingAttribute.ColorMappingType.colorMappingType256To2:
					colorTable = 2;
					break;
				}

				if (e.Node.Index >= colorTable)
				{
					e.Value = true;
				}
				else
				{
					e.Value = false;
				}
			}
		}

		/// <summary>
		/// Because the control is in virtual mode, the displayed value comes from the row's
		/// ColorMappingData and not from a bound property.
		/// </summary>
		private void _nodeMappedColorTextWithDottedButton_ValueNeeded(object sender, NodeControlValueEventArgs e)
		{
			ColorMappingData cMapping = e.Node.Tag as ColorMappingData;
			if (cMapping != null)
			{
				e.Value = cMapping.ColorMapped;
			}
		}

		private void _nodeMappedColorTextWithDottedButton_ValuePushed(object sender, NodeControlValueEventArgs e)
		{
			// Writes back only when the row holds a ColorMappingData and the value is a JetColor;
			// any other value is ignored.
			ColorMappingData cMapping = e.Node.Tag as ColorMappingData;
			JetColor color = e.Value as JetColor;
			if (cMapping != null && color != null)
			{
				cMapping.ColorMapped = color;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The designer components are disposed only on an explicit Dispose call, not during
			// finalization.
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this._treeView = new TreeViewAdv();
			this._columnColorTable = new TreeColumn();
			this._columnMappedColor = new TreeColumn();
			this._nodeColorTableColorBox = new NodeColorBox();
			this._nodeColorTableTextBox = new NodeTextBox();
			this._nodeMappedColorColorBox = new NodeColorBox();
			this._nodeMappedColorTextWithDottedButton = new NodeTextWithDottedButton();
			this.SuspendLayout();
			// 
			// _treeView
			// 
			this._treeView.BackColor = System.Drawing.SystemColors.Window;
			this._treeView.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this._treeView.Columns.Add(this._columnColorTable);
			this._treeView.Columns.Add(this._columnMappedColor);
			this._treeView.DefaultToolTipProvider = null;
			this._treeView.Dock = System.Windows.Forms.DockStyle.Fill;
			this._treeView.DragDropMarkColor = System.Drawing.Color.Black;
			this._treeView.KeepNodesExpanded = true;
			this._treeView.LineColor = System.Drawing.SystemColors.ControlDark;
			this._treeView.Location = new System.Drawing.Point(0, 0);
			this._treeView.Model = null;
			this._treeView.Name = "_treeView";
			this._treeView.NodeControls.Add(this._nodeColorTableColorBox);
			this._treeView.NodeControls.Add(this._nodeColorTableTextBox);
			this._treeView.NodeControls.Add(this._nodeMappedColorColorBox);
			this._treeView.NodeControls.Add(this._nodeMappedColorTextWithDottedButton);
			this._treeView.SelectedNode = null;
			this._treeView.ShowLines = false;
			this._treeView.Size = new System.Drawing.Size(291, 359);
			this._treeView.TabIndex = 5;
			this._treeView.Text = "treeViewAdv1";
			this._treeView.UseColumns = true;
			// 
			// _columnColorTable
			// 
			this._columnColorTable.Header = "Color Table";
			this._columnColorTable.SortOrder = System.Windows.Forms.SortOrder.None;
			this._columnColorTable.TooltipText = null;
			this._columnColorTable.Width = 130;
			// 
			// _columnMappedColor
			// 
			this._columnMappedColor.Header = "Mapped Color";
			this._columnMappedColor.SortOrder = System.Windows.Forms.SortOrder.None;
			this._columnMappedColor.TooltipText = null;
			this._columnMappedColor.Width = 140;
			// 
			// _nodeColorTableColorBox
			// 
			this._nodeColorTableColorBox.DataPropertyName = "ColorColorTable";
			this._nodeColorTableColorBox.FixedSize = false;
			this._nodeColorTableColorBox.LeftMargin = 0;
			this._nodeColorTableColorBox.ParentColumn = this._columnColorTable;
			// 
			// _nodeColorTableTextBox
			// 
			this._nodeColorTableTextBox.DataPropertyName = "ColorColorTable";
			this._nodeColorTableTextBox.EditEnabled = false;
			this._nodeColorTableTextBox.FixedSize = false;
			this._nodeColorTableTextBox.IncrementalSearchEnabled = true;
			this._nodeColorTableTextBox.LeftMargin = 3;
			this._nodeColorTableTextBox.ParentColumn = this._columnColorTable;
			// 
			// _nodeMappedColorColorBox
			// 
			this._nodeMappedColorColorBox.DataPropertyName = "ColorMapped";
			this._nodeMappedColorColorBox.FixedSize = false;
			this._nodeMappedColorColorBox.LeftMargin = 0;
			this._nodeMappedColorColorBox.ParentColumn = this._columnMappedColor;
			// 
			// _nodeMappedColorTextWithDottedButton
			// 
			this._nodeMappedColorTextWithDottedButton.ButtonText = "...";
			this._nodeMappedColorTextWithDottedButton.DataPropertyName = "ColorMapped";
			this._nodeMappedColorTextWithDottedButton.FixedSize = false;
			this._nodeMappedColorTextWithDottedButton.IncrementalSearchEnabled = true;
			this._nodeMappedColorTextWithDottedButton.LeftMargin = 3;
			this._nodeMappedColorTextWithDottedButton.ParentColumn = this._columnMappedColor;
			this._nodeMappedColorTextWithDottedButton.VirtualMode = true;
			this._nodeMappedColorTextWithDottedButton.IsEditEnabledValueNeeded += new System.EventHandler<Solnolia.Controls.TreeListView.Tree.NodeControls.NodeControlValueEventArgs>(this._nodeMappedColorTextWithDottedButton_IsEditEnabledValueNeeded);
			this._nodeMappedColorTextWithDottedButton.ValueNeeded += new System.EventHandler<Solnolia.Controls.TreeListView.Tree.NodeControls.NodeControlValueEventArgs>(this._nodeMappedColorTextWithDottedButton_ValueNeeded);
			this._nodeMappedColorTextWithDottedButton.ValuePushed += new System.EventHandler<Solnolia.Controls.TreeListView.Tree.NodeControls.NodeControlValueEventArgs>(this._nodeMappedColorTextWithDottedButton_ValuePushed);
			// 
			// UCColorMapping
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._treeView);
			this.Name = "UCColorMapping";
			this.Size = new System.Drawing.Size(291, 359);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
