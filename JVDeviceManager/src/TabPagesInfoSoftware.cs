/*
 * Shows software information from a DialogDataInfo buffer: four labels for OS and image data and a
 * list of files with their product versions. Each list item keeps the full file name in a third
 * subitem. The first paint after each reload shortens the visible names to the File column width,
 * and m_FitFileNames stops that from repeating on later paints.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace JVDeviceManager
{
	/// <summary>
	/// Summary description for TabPagesInfoSoftware.
	/// </summary>
	public class TabPagesInfoSoftware : TabPageBase
	{
		bool m_FitFileNames;
		private JVDeviceManager.JVListView lvSWVersion;
		private System.Windows.Forms.Label lblOSVersion;
		private System.Windows.Forms.Label lblOS;
		private System.Windows.Forms.Label lblImageDate;
		private System.Windows.Forms.Label lblImageVersion;
		#region Component Designer generated code
		public TabPagesInfoSoftware()
		{
			m_FitFileNames = false;

			InitializeComponent();
			InternalInitializeComponent();
		}

		private void InitializeComponent() 
		{
			this.SuspendLayout();
			this.Name    = "tabPageSoftware";
			this.Text    = "Software";

			// 
			// lvSWVersion
			// 
			this.lvSWVersion = new JVListView();
			this.lvSWVersion.Location = new System.Drawing.Point(0, 48);
			this.lvSWVersion.Name = "lvSWVersion";
			this.lvSWVersion.Size = new System.Drawing.Size(310, 110);
			this.lvSWVersion.TabIndex = 3;
			this.lvSWVersion.FullRowSelect = true;
			this.lvSWVersion.View = System.Windows.Forms.View.Details;
			this.lvSWVersion.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;

			this.Controls.Add(this.lvSWVersion);
			// 
			// lblImageVersion
			// 
			this.lblImageVersion = new System.Windows.Forms.Label();
			this.lblImageDate = new System.Windows.Forms.Label();
			this.lblOS = new System.Windows.Forms.Label();
			this.lblOSVersion = new System.Windows.Forms.Label();

			this.lblImageVersion.Location = new System.Drawing.Point(3, 0);
			this.lblImageVersion.Name = "lblImage";
			this.lblImageVersion.Size = new System.Drawing.Size(149, 20);
			//
			// lblImageDate
			//
			this.lblImageDate.Location = new System.Drawing.Point(166, 0);
			this.lblImageDate.Name = "lblImageDate";
			this.lblImageDate.Size = new System.Drawing.Size(141, 20);
			//
			// lblOS
			//
			this.lblOS.Location = new System.Drawing.Point(3, 20);
			this.lblOS.Name = "lblOS";
			this.lblOS.Size = new System.Drawing.Size(149, 20);
			//
			// lblOSVersion
			//
			this.lblOSVersion.Location = new System.Drawing.Point(166, 20);
			this.lblOSVersion.Name = "lblOSVersion";
			this.lblOSVersion.Size = new System.Drawing.Size(141, 20);

			this.Controls.Add(this.lblOSVersion);
			this.Controls.Add(this.lblOS);
			this.Controls.Add(this.lblImageDate);
			this.Controls.Add(this.lblImageVersion);

			this.ResumeLayout(false);
		}

		/// <summary>
		/// File gets five eighths of the list width, computed with integer division. Version gets
		/// the rest less a margin of 19, or 13 on a smartphone. For a width of 306, File is 38*5 =
		/// 190 and Version is 306-190-19 = 97.
		/// </summary>
		private void InternalInitializeComponent() 
		{
			this.SuspendLayout();

			int fileWidth, diff;
			Size listSize = lvSWVersion.ClientSize;

			fileWidth = (listSize.Width / 8) * 5;

			lvSWVersion.Columns.Add("File", fileWidth, HorizontalAlignment.Left);

			diff = 19;

			if (Program.IsSmartPhone) diff = 13;

			lvSWVersion.Columns.Add("Version",lvSWVersion.ClientSize.Width - fileWidth - diff, HorizontalAlignment.Left);

			this.ResumeLayout(false);
		}
		#endregion

		public override bool ReloadFromDialogData() 
		{
			// show the latest committed values from the device
			DialogDataInfo dialogData = (DialogDataInfo) m_dialogData;
			lblOSVersion.Text =  "Version: " + dialogData.m_osVersion;
			lblOS.Text =  "OS: " + dialogData.m_os;
			lblImageDate.Text  = "Build Date: " + dialogData.m_imageDate;
			lblImageVersion.Text = "Image: " + dialogData.m_imageVersion;

			ListViewItem item;

			lvSWVersion.Items.Clear();
			// Cleared so the next paint fits the newly added names.
			m_FitFileNames = false;

			foreach (string file in dialogData.m_files)
			{
				item = new ListViewItem(file);
				item.SubItems.Add(Common.FileVersionInfo.GetVersionInfo(file).ProductVersion);
				item.SubItems.Add(file);

				lvSWVersion.Items.Add(item);
			}

			return true;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (!m_FitFileNames)
			{
				String	fitFile;
				foreach (ListViewItem item in lvSWVersion.Items)
				{
					if (item.SubItems[2] != null)
					{
						fitFile = JVDeviceManager.Utils.FitFullNameToWidth(e.Graphics, 
							item.SubItems[2].Text, lvSWVersion.Columns[0].Width, lvSWVersion.Font);

						item.Text = fitFile;
					}
				}

				m_FitFileNames = true;
			}

			base.OnPaint (e);
		}
	}
}
