/*
 * Shows memory figures for flash, RAM and up to two storage cards on a tab page. RecalcControls
 * calls CalculateMemory before the base. CalculateMemory builds a new Common.Memory on each call
 * and writes its sizes into the labels as whole kilobytes and free percentages. Card labels are
 * shown or hidden by the card count that the Memory object reports, and the card column headers
 * take their text from it.
 */
namespace JVDeviceManager
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	using Microsoft.Win32;

	/// <summary>
	/// Tab page showing flash, RAM and storage card memory information.
	/// </summary>
	public class TabPagesInfoMemory : TabPageBase
	{
		/// <summary>
		/// Labels form columns of total, available and free values; the description labels on the
		/// left name the rows of the upper flash and RAM block and of the lower card block.
		/// </summary>
		private System.Windows.Forms.Label lblTotalFlash;
		private System.Windows.Forms.Label lblDescPercentFree;
		private System.Windows.Forms.Label lblDescTotalMemory;
		private System.Windows.Forms.Label lblDescAvailableMemory;
		private System.Windows.Forms.Label lblFreeFlash;
		private System.Windows.Forms.Label lblAvailableFlash;
		private System.Windows.Forms.Label lblRAM;
		private System.Windows.Forms.Label lblFreeRAM;
		private System.Windows.Forms.Label lblAvailableRAM;
		private System.Windows.Forms.Label lblTotalRAM;
		private System.Windows.Forms.Label lblFlash;
		private System.Windows.Forms.Label lblStorageCard2;
		private System.Windows.Forms.Label lblFreeStorageCard2;
		private System.Windows.Forms.Label lblAvailableStorageCard2;
		private System.Windows.Forms.Label lblTotalStorageCard2;
		private System.Windows.Forms.Label lblStorageCard1;
		private System.Windows.Forms.Label lblFreeStorageCard1;
		private System.Windows.Forms.Label lblAvailableStorageCard1;
		private System.Windows.Forms.Label lblTotalStorageCard1;
		private System.Windows.Forms.Label lblDescPercentFreeCard;
		private System.Windows.Forms.Label lblDescTotalMemoryCard;
		private System.Windows.Forms.Label lblDescAvailableMemoryCard;

		public TabPagesInfoMemory() : base()
		{
			InitializeComponent();
			InternalInitializeComponent();
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.lblStorageCard2 = new System.Windows.Forms.Label();
			this.lblFreeStorageCard2 = new System.Windows.Forms.Label();
			this.lblAvailableStorageCard2 = new System.Windows.Forms.Label();
			this.lblTotalStorageCard2 = new System.Windows.Forms.Label();
			this.lblStorageCard1 = new System.Windows.Forms.Label();
			this.lblFreeStorageCard1 = new System.Windows.Forms.Label();
			this.lblAvailableStorageCard1 = new System.Windows.Forms.Label();
			this.lblTotalStorageCard1 = new System.Windows.Forms.Label();
			this.lblDescPercentFreeCard = new System.Windows.Forms.Label();
			this.lblDescTotalMemoryCard = new System.Windows.Forms.Label();
			this.lblDescAvailableMemoryCard = new System.Windows.Forms.Label();
			this.lblRAM = new System.Windows.Forms.Label();
			this.lblFreeRAM = new System.Windows.Forms.Label();
			this.lblAvailableRAM = new System.Windows.Forms.Label();
			this.lblTotalRAM = new System.Windows.Forms.Label();
			this.lblFlash = new System.Windows.Forms.Label();
			this.lblFreeFlash = new System.Windows.Forms.Label();
			this.lblAvailableFlash = new System.Windows.Forms.Label();
			this.lblTotalFlash = new System.Windows.Forms.Label();
			this.lblDescPercentFree = new System.Windows.Forms.Label();
			this.lblDescTotalMemory = new System.Windows.Forms.Label();
			this.lblDescAvailableMemory = new System.Windows.Forms.Label();
			// 
			// lblStorageCard2
			// 
			this.lblStorageCard2.Location = new System.Drawing.Point(169, 80);
			this.lblStorageCard2.Name = "lblStorageCard2";
			this.lblStorageCard2.Size = new System.Drawing.Size(123, 20);
			this.lblStorageCard2.Text = "RAM";
			this.lblStorageCard2.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblFreeStorageCard2
			// 
			this.lblFreeStorageCard2.Location = new System.Drawing.Point(206, 140);
			this.lblFreeStorageCard2.Name = "lblFreeStorageCard2";
			this.lblFreeStorageCard2.Size = new System.Drawing.Size(86, 20);
			this.lblFreeStorageCard2.Text = "0";
			this.lblFreeStorageCard2.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblAvailableStorageCard2
			// 
			this.lblAvailableStorageCard2.Location = new System.Drawing.Point(206, 120);
			this.lblAvailableStorageCard2.Name = "lblAvailableStorageCard2";
			this.lblAvailableStorageCard2.Size = new System.Drawing.Size(86, 20);
			this.lblAvailableStorageCard2.Text = "0";
			this.lblAvailableStorageCard2.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblTotalStorageCard2
			// 
			this.lblTotalStorageCard2.Location = new System.Drawing.Point(206, 100);
			this.lblTotalStorageCard2.Name = "lblTotalStorageCard2";
			this.lblTotalStorageCard2.Size = new System.Drawing.Size(86, 20);
			this.lblTotalStorageCard2.Text = "0";
			this.lblTotalStorageCard2.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblStorageCard1
			// 
			this.lblStorageCard1.Location = new System.Drawing.Point(44, 80);
			this.lblStorageCard1.Name = "lblStorageCard1";
			this.lblStorageCard1.Size = new System.Drawing.Size(119, 20);
			this.lblStorageCard1.Text = "Flash";
			this.lblStorageCard1.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblFreeStorageCard1
			// 
			this.lblFreeStorageCard1.Location = new System.Drawing.Point(77, 140);
			this.lblFreeStorageCard1.Name = "lblFreeStorageCard1";
			this.lblFreeStorageCard1.Size = new System.Drawing.Size(86, 20);
			this.lblFreeStorageCard1.Text = "0";
			this.lblFreeStorageCard1.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblAvailableStorageCard1
			// 
			this.lblAvailableStorageCard1.Location = new System.Drawing.Point(77, 120);
			this.lblAvailableStorageCard1.Name = "lblAvailableStorageCard1";
			this.lblAvailableStorageCard1.Size = new System.Drawing.Size(86, 20);
			this.lblAvailableStorageCard1.Text = "0";
			this.lblAvailableStorageCard1.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblTotalStorageCard1
			// 
			this.lblTotalStorageCard1.Location = new System.Drawing.Point(77, 100);
			this.lblTotalStorageCard1.Name = "lblTotalStorageCard1";
			this.lblTotalStorageCard1.Size = new System.Drawing.Size(86, 20);
			this.lblTotalStorageCard1.Text = "0";
			this.lblTotalStorageCard1.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblDescPercentFreeCard
			// 
			this.lblDescPercentFreeCard.Location = new System.Drawing.Point(4, 140);
			this.lblDescPercentFreeCard.Name = "lblDescPercentFreeCard";
			this.lblDescPercentFreeCard.Size = new System.Drawing.Size(67, 20);
			this.lblDescPercentFreeCard.Text = "Free:";
			// 
			// lblDescTotalMemoryCard
			// 
			this.lblDescTotalMemoryCard.Location = new System.Drawing.Point(4, 100);
			this.lblDescTotalMemoryCard.Name = "lblDescTotalMemoryCard";
			this.lblDescTotalMemoryCard.Size = new System.Drawing.Size(67, 20);
			this.lblDescTotalMemoryCard.Text = "Total:";
			// 
			// lblDescAvailableMemoryCard
			// 
			this.lblDescAvailableMemoryCard.Location = new System.Drawing.Point(4, 120);
			this.lblDescAvailableMemoryCard.Name = "lblDescAvailableMemoryCard";
			this.lblDescAvailableMemoryCard.Size = new System.Drawing.Size(67, 20);
			this.lblDescAvailableMemoryCard.Text = "Available:";
			// 
			// lblRAM
			// 
			this.lblRAM.Location = new System.Drawing.Point(225, 2);
			this.lblRAM.Name = "lblRAM";
			this.lblRAM.Size = new System.Drawing.Size(67, 20);
			this.lblRAM.Text = "RAM";
			this.lblRAM.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblFreeRAM
			// 
			this.lblFreeRAM.Location = new System.Drawing.Point(206, 62);
			this.lblFreeRAM.Name = "lblFreeRAM";
			this.lblFreeRAM.Size = new System.Drawing.Size(86, 20);
			this.lblFreeRAM.Text = "0";
			this.lblFreeRAM.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblAvailableRAM
			// 
			this.lblAvailableRAM.Location = new System.Drawing.Point(206, 42);
			this.lblAvailableRAM.Name = "lblAvailableRAM";
			this.lblAvailableRAM.Size = new System.Drawing.Size(86, 20);
			this.lblAvailableRAM.Text = "0";
			this.lblAvailableRAM.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblTotalRAM
			// 
			this.lblTotalRAM.Location = new System.Drawing.Point(206, 22);
			this.lblTotalRAM.Name = "lblTotalRAM";
			this.lblTotalRAM.Size = new System.Drawing.Size(86, 20);
			this.lblTotalRAM.Text = "0";
			this.lblTotalRAM.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblFlash
			// 
			this.lblFlash.Location = new System.Drawing.Point(96, 2);
			this.lblFlash.Name = "lblFlash";
			this.lblFlash.Size = new System.Drawing.Size(67, 20);
			this.lblFlash.Text = "Flash";
			this.lblFlash.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblFreeFlash
			// 
			this.lblFreeFlash.Location = new System.Drawing.Point(77, 62);
			this.lblFreeFlash.Name = "lblFreeFlash";
			this.lblFreeFlash.Size = new System.Drawing.Size(86, 20);
			this.lblFreeFlash.Text = "0";
			this.lblFreeFlash.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblAvailableFlash
			// 
			this.lblAvailableFlash.Location = new System.Drawing.Point(77, 42);
			this.lblAvailableFlash.Name = "lblAvailableFlash";
			this.lblAvailableFlash.Size = new System.Drawing.Size(86, 20);
			this.lblAvailableFlash.Text = "0";
			this.lblAvailableFlash.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblTotalFlash
			// 
			this.lblTotalFlash.Location = new System.Drawing.Point(77, 22);
			this.lblTotalFlash.Name = "lblTotalFlash";
			this.lblTotalFlash.Size = new System.Drawing.Size(86, 20);
			this.lblTotalFlash.Text = "0";
			this.lblTotalFlash.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblDescPercentFree
			// 
			this.lblDescPercentFree.Location = new System.Drawing.Point(4, 62);
			this.lblDescPercentFree.Name = "lblDescPercentFree";
			this.lblDescPercentFree.Size = new System.Drawing.Size(67, 20);
			this.lblDescPercentFree.Text = "Free:";
			// 
			// lblDescTotalMemory
			// 
			this.lblDescTotalMemory.Location = new System.Drawing.Point(4, 22);
			this.lblDescTotalMemory.Name = "lblDescTotalMemory";
			this.lblDescTotalMemory.Size = new System.Drawing.Size(67, 20);
			this.lblDescTotalMemory.Text = "Total:";
			// 
			// lblDescAvailableMemory
			// 
			this.lblDescAvailableMemory.Location = new System.Drawing.Point(4, 42);
			this.lblDescAvailableMemory.Name = "lblDescAvailableMemory";
			this.lblDescAvailableMemory.Size = new System.Drawing.Size(67, 20);
			this.lblDescAvailableMemory.Text = "Available:";
			// 
			// TabPagesInfoMemory
			// 
			this.Controls.Add(this.lblStorageCard2);
			this.Controls.Add(this.lblFreeStorageCard2);
			this.Controls.Add(this.lblAvailableStorageCard2);
			this.Controls.Add(this.lblTotalStorageCard2);
			this.Controls.Add(this.lblStorageCard1);
			this.Controls.Add(this.lblFreeStorageCard1);
			this.Controls.Add(this.lblAvailableStorageCard1);
			this.Controls.Add(this.lblTotalStorageCard1);
			this.Controls.Add(this.lblDescPercentFreeCard);
			this.Controls.Add(this.lblDescTotalMemoryCard);
			this.Controls.Add(this.lblDescAvailableMemoryCard);
			this.Controls.Add(this.lblRAM);
			this.Controls.Add(this.lblFreeRAM);
			this.Controls.Add(this.lblAvailableRAM);
			this.Controls.Add(this.lblTotalRAM);
			this.Controls.Add(this.lblFlash);
			this.Controls.Add(this.lblFreeFlash);
			this.Controls.Add(this.lblAvailableFlash);
			this.Controls.Add(this.lblTotalFlash);
			this.Controls.Add(this.lblDescPercentFree);
			this.Controls.Add(this.lblDescTotalMemory);
			this.Controls.Add(this.lblDescAvailableMemory);
			this.Text = "Memory";
			this.Name = "tabPageMemory";
			this.ResumeLayout(false);

		}
		#endregion

		private void InternalInitializeComponent()
		{
		}

		public override void RecalcControls()
		{
			this.CalculateMemory();
			base.RecalcControls ();
		}

		private void CalculateMemory()
		{
			// Layout is suspended while the labels change and resumed with false at the end, so no
			// immediate layout pass is forced.
			this.SuspendLayout ();

			Common.Memory memory = new Common.Memory();

			// show Flash Memory
			double dTemp = memory.DriveInfo.AvailableFreeSpace/1024.0;
			// Bytes are divided by 1024.0 and shown with no decimals, so 1536000 bytes gives 1500
			// KB.
			lblAvailableFlash.Text = string.Format ("{0:F0} KB", dTemp);
			dTemp = memory.DriveInfo.TotalSize/1024.0;
			lblTotalFlash.Text = string.Format ("{0:F0} KB", dTemp);
			// The free figure uses TotalFreeSpace, not AvailableFreeSpace. The P format multiplies
			// by 100, so 0.25 shows as 25.00 % in the current culture's style. With double
			// division, a zero TotalSize gives NaN or infinity text rather than an exception.
			dTemp = ((double)memory.DriveInfo.TotalFreeSpace / (double)memory.DriveInfo.TotalSize);
			lblFreeFlash.Text = string.Format ("{0:P}", dTemp);

			// show RAM
			dTemp = memory.MemoryInfo.AvailableFreeSpace/1024.0;
			lblAvailableRAM.Text = string.Format ("{0:F0} KB", dTemp);
			dTemp = memory.MemoryInfo.TotalSize/1024.0;
			lblTotalRAM.Text = string.Format ("{0:F0} KB", dTemp);
			dTemp = ((double)memory.MemoryInfo.TotalFreeSpace / (double)memory.MemoryInfo.TotalSize);
			lblFreeRAM.Text = string.Format ("{0:P}", dTemp);

			//show card info if any
			bool visible = memory.currentStorageCards > 0;
			this.lblDescTotalMemoryCard.Visible = visible;
			this.lblDescAvailableMemoryCard.Visible = visible;
			this.lblDescPercentFreeCard.Visible = visible;
			this.lblStorageCard1.Visible = visible;
			this.lblTotalStorageCard1.Visible = visible;
			this.lblAvailableStorageCard1.Visible = visible;
			this.lblFreeStorageCard1.Visible = visible;

			// The second card column appears only with two or more cards; one card shows just the
			// first column.
			visible = memory.currentStorageCards > 1;
			this.lblStorageCard2.Visible = visible;
			this.lblTotalStorageCard2.Visible = visible;
			this.lblAvailableStorageCard2.Visible = visible;
			this.lblFreeStorageCard2.Visible = visible;

			// Card headers are renamed at runtime, replacing the Flash and RAM texts set in the
			// designer.
			this.lblStorageCard1.Text = memory.strStorageCard1;
			this.lblStorageCard2.Text = memory.strStorageCard2;

			// show Storage Card1
			dTemp = memory.StorageCard1.AvailableFreeSpace/1024.0;
			// Card figures are written even when their labels are hidden.
			lblAvailableStorageCard1.Text = string.Format ("{0:F0} KB", dTemp);
			dTemp = memory.StorageCard1.TotalSize/1024.0;
			lblTotalStorageCard1.Text = string.Format ("{0:F0} KB", dTemp);
			dTemp = ((double)memory.StorageCard1.TotalFreeSpace / (double)memory.StorageCard1.TotalSize);
			lblFreeStorageCard1.Text = string.Format ("{0:P}", dTemp);

			//show Storage Card2
			dTemp = memory.StorageCard2.AvailableFreeSpace/1024.0;
			lblAvailableStorageCard2.Text = string.Format ("{0:F0} KB", dTemp);
			dTemp = memory.StorageCard2.TotalSize/1024.0;
			lblTotalStorageCard2.Text = string.Format ("{0:F0} KB", dTemp);
			dTemp = ((double)memory.StorageCard2.TotalFreeSpace / (double)memory.StorageCard2.TotalSize);
			lblFreeStorageCard2.Text = string.Format ("{0:P}", dTemp);

			this.ResumeLayout (false);
		}
	}
}
