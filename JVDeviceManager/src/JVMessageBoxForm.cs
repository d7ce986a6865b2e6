/*
 * Shows a message with OK and Cancel buttons in a fixed dialog whose result is set by the button
 * pressed, and Escape or the Cancel key act as Cancel. Message and Caption write straight into the
 * label and the title bar. On load the form is first stretched to its maximum size (90% of the
 * primary screen's working area, with the width capped at 500), then SetOptimumSize fits it to the
 * label and the measured caption width, and CenterForm centres it. The caption is measured in the
 * system caption font, read through SystemParametersInfo, or in Arial 10 when that read fails.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace JVDeviceManager
{
	public class JVMessageBoxForm : System.Windows.Forms.Form	
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#region "Interops"
		/// <summary>
		/// Gaps in pixels around the dialog content, used when fitting the form to its message.
		/// </summary>
		private const int LEFT_PADDING = 12;
		private const int RIGHT_PADDING = 12;
		private const int TOP_PADDING = 12;
		private const int BOTTOM_PADDING = 12;

		private const int BUTTON_LEFT_PADDING = 4;
		private const int BUTTON_RIGHT_PADDING = 4;
		private const int BUTTON_TOP_PADDING = 4;
		private const int BUTTON_BOTTOM_PADDING = 4;
		private const int MIN_BUTTON_HEIGHT = 23;
		private const int MIN_BUTTON_WIDTH = 74;
		private const int ITEM_PADDING = 10;
		private const int ICON_MESSAGE_PADDING = 15;
		private const int BUTTON_PADDING = 5;

		// Image List indexes
		private const int IMAGE_INDEX_EXCLAMATION = 0;
		private const int IMAGE_INDEX_QUESTION = 1;
		private const int IMAGE_INDEX_STOP = 2;
		/// <summary>
		/// Evaluates to 3, the index after the stop icon.
		/// </summary>
		private const int IMAGE_INDEX_INFORMATION = IMAGE_INDEX_STOP + 1;
		// system parameters info constants
		private const int SPI_GETNONCLIENTMETRICS = 41;

		// font constraints
		private const int LF_FACESIZE = 32;
		private const int SC_CLOSE = 0xF060;
		private const int MF_BYCOMMAND = 0x00000000;
		private const int MF_GRAYED = 0x00000001;
		private const int MF_ENABLED = 0x00000000;

		[DllImport("coredll.dll", CharSet=CharSet.Auto, SetLastError=true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		extern private static bool SystemParametersInfo(
			int uiAction, int uiParam, 
			ref NONCLIENTMETRICS ncMetrics, int fWinIni);

		[DllImport("coredll.dll", CharSet=CharSet.Auto)]
		extern private static IntPtr GetSystemMenu(
			IntPtr hWnd, bool bRevert);

		[DllImport("coredll.dll", CharSet=CharSet.Auto)]
		extern private static bool EnableMenuItem(
			IntPtr hMenu, uint uIDEnableItem, uint uEnable);

		/// <summary>
		/// Sequential layout with the Auto charset lets the marshaller match the native font
		/// record; the face name is a fixed 32-character inline buffer.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, 
			 CharSet=CharSet.Auto)]
		private struct LOGFONT
		{
			public Int32 lfHeight;
			public Int32 lfWidth;
			public Int32 lfEscapement;
			public Int32 lfOrientation;
			public Int32 lfWeight;
			public byte lfItalic;
			public byte lfUnderline;
			public byte lfStrikeOut;
			public byte lfCharSet;
			public byte lfOutPrecision;
			public byte lfClipPrecision;
			public byte lfQuality;
			public byte lfPitchAndFamily;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=LF_FACESIZE)]
			public string lfFaceSize;
		};
		/// <summary>
		/// Native layout for SPI_GETNONCLIENTMETRICS; cbSize must hold the marshalled size before
		/// the call, as GetCaptionFont sets it.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, 
			 CharSet=CharSet.Auto)]
		private struct NONCLIENTMETRICS
		{
			public Int32 cbSize;
			public Int32 iBorderWidth;
			public Int32 iScrollWidth;
			public Int32 iScrollHeight;
			public Int32 iCaptionWidth;
			public Int32 iCaptionHeight;
			public LOGFONT lfCaptionFont;
			public Int32 iSmCaptionWidth;
			public Int32 iSmCaptionHeight;
			public LOGFONT lfSmCaptionFont;
			public Int32 iMenuWidth;
			public Int32 iMenuHeight;
			public LOGFONT lfMenuFont;
			public LOGFONT lfStatusFont;
			public LOGFONT lfMessageFont;
		}

		private System.Windows.Forms.MainMenu mainMenu1;
		private JVButton btnOK;
		private JVButton btnCancel;
		private System.Windows.Forms.Label lblMessage;	

		private string m_message;

		private string m_caption;

		private int m_maxLayoutWidth;

		private int m_maxLayoutHeight;

		/// <summary>
		/// Upper limits for the outer form size, fixed in the constructor.
		/// </summary>
		private int m_maxWidth;

		private int m_maxHeight;
		#endregion // Internal Type definition

		#region "Dispose"
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion // Dispose
		#region "Windows Form Designer generated code"
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.btnOK = new JVButton();
			this.btnCancel = new JVButton();
			this.lblMessage = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// btnOK
			// 
			this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.btnOK.Location = new System.Drawing.Point(12, 74);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(74, 23);
			this.btnOK.TabIndex = 0;
			this.btnOK.Text = "&OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.btnCancel.Location = new System.Drawing.Point(91, 74);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(74, 23);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "&Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// lblMessage
			// 
			this.lblMessage.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.lblMessage.Location = new System.Drawing.Point(12, 12);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new System.Drawing.Size(273, 50);
			// 
			// JVMessageBoxForm
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.ClientSize = new System.Drawing.Size(298, 100);
			this.Controls.Add(this.lblMessage);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "JVMessageBoxForm";
			this.ResumeLayout(false);
		}
		#endregion // Windows Form Designer generated code

		public JVMessageBoxForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// KeyPreview lets the form see Escape even while a button has focus.
			this.KeyPreview = true;
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.JVMessageBoxForm_KeyDown);
			// For example, a working area 240 pixels wide gives 216; from about 556 pixels upward
			// the result is 500.
			m_maxWidth = (int)(Screen.PrimaryScreen.WorkingArea.Width*0.9);
			if(m_maxWidth >500)
				m_maxWidth = 500;
			
			// The height has only the 90% limit and no fixed cap.
			m_maxHeight = (int)(Screen.PrimaryScreen.WorkingArea.Height * 0.9);
		}

		private void JVMessageBoxForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				// Both keys reuse the Cancel button handler, and Handled stops further processing
				// of the key.
				case Keys.Cancel:
				case Keys.Escape:
					btnCancel_Click(sender, e);
					e.Handled = true;
					break;
				default:
					break;
			}
		}
		#region "Public Properties"
		public String Message
		{
			get
			{
				return m_message;
			}

			set
			{
				m_message = value;
				lblMessage.Text = value;
			}
		}

		public String Caption
		{
			get
			{
				return m_caption;
			}
			set
			{
				m_caption = value;
				this.Text = m_caption;
			}
		}

		#endregion // Public Properties

		#region "Overrides"
		/// <summary>
		/// The order matters: the form first takes its maximum size so the label, anchored on all
		/// sides, grows with it; SetOptimumSize then reads that label size, and centring comes last
		/// because it needs the final size.
		/// </summary>
		protected override void OnLoad(System.EventArgs e)
		{
			// Initialize default width and height
			Size = new Size(m_maxWidth, m_maxHeight);

			// Set maximum layout width and height
			m_maxLayoutWidth = ClientSize.Width - LEFT_PADDING - RIGHT_PADDING;
			m_maxLayoutHeight = ClientSize.Height - TOP_PADDING - BOTTOM_PADDING;

			SetOptimumSize();
			LayoutControls();
			CenterForm();			

			base.OnLoad(e);
		}	
		
		#endregion // Overrides
		#region "Events"
		/// <summary>
		/// Setting DialogResult before Close makes ShowDialog return OK.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();

		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = System.Windows.Forms.DialogResult.Cancel;
			Close();
		}

		#endregion // Events

		#region "Layout Routines"
		private void SetOptimumSize()
		{
			// Initialize sizing parameters
			int borderWidth = Width - ClientSize.Width;
			int borderHeight = Height - ClientSize.Height;
			int messageWidth = lblMessage.Width;
			int minButtonWidth = MIN_BUTTON_WIDTH;

			// Get size required to display the caption
			Size captionSize = GetCaptionSize();
			// The caption width becomes a lower limit for the width computed next; a 200-pixel
			// label, the 74-pixel button minimum and 4-pixel borders give 12 + (12 + 200 + 12) +
			// 12 + 4 = 252.
			int minCaptionWidth = captionSize.Width;

			// Get a combination of image and text width
			int mootWidth = LEFT_PADDING + 
				Math.Max(messageWidth, minButtonWidth) +
				RIGHT_PADDING;

			// Find the optimum width required to display the text
			int widthRequired = LEFT_PADDING +  mootWidth + RIGHT_PADDING + borderWidth;

			// Recompute the width including the caption
			if(widthRequired < minCaptionWidth)
				widthRequired = minCaptionWidth;

			/// Find the height
			int heightRequired = TOP_PADDING + lblMessage.Height + MIN_BUTTON_HEIGHT +
				BOTTOM_PADDING + borderHeight;

			// When the label would push the form past m_maxHeight, the label is shortened by the
			// excess so the total fits.
			if(heightRequired > m_maxHeight)
				this.lblMessage.Height =  this.lblMessage.Height - (heightRequired - m_maxHeight);
			
			// Both dimensions are limited to the maxima set in the constructor.
			int layoutHeight = Math.Min(heightRequired, m_maxHeight);
			int layoutWidth = Math.Min(widthRequired, m_maxWidth);
			Size = new Size(layoutWidth, layoutHeight);

			// The height is then set to 130 pixels, so only the computed width is kept.
			Size = new Size(this.Size.Width, 130 );


		}

		private void LayoutControls()
		{
		}

		/// <summary>
		/// Width needed to show the title text in the caption font; this method owns the font and
		/// disposes of it after measuring.
		/// </summary>
		private System.Drawing.Size GetCaptionSize()
		{
			System.Drawing.Font font = GetCaptionFont();
			if(font == null)
				font = new Font("Arial", 10, FontStyle.Regular);
			
			SizeF size;
			using (Graphics g = CreateGraphics())
				size = g.MeasureString(this.Text, font);
			font.Dispose();

			// Only for the close button
			size.Width = size.Width + 2 * (12);

			return size.ToSize();
		}

		private void CenterForm()
		{
			// For example, a 240 by 294 working area and a 216 by 130 form give a location of (12,
			// 82).
			int leftPos = (Screen.PrimaryScreen.WorkingArea.Width - Width) / 2;
			int topPos = (Screen.PrimaryScreen.WorkingArea.Height - Height) / 2;
			Location = new Point(leftPos, topPos);
		}

		/// <summary>
		/// Returns the system caption font, or null when SystemParametersInfo reports failure or
		/// throws, in which case GetCaptionSize falls back to Arial.
		/// </summary>
		private System.Drawing.Font GetCaptionFont()
		{
			NONCLIENTMETRICS ncm = new NONCLIENTMETRICS();
			ncm.cbSize = Marshal.SizeOf(typeof(NONCLIENTMETRICS));

			try
			{
				bool ret = JVMessageBoxForm.SystemParametersInfo(SPI_GETNONCLIENTMETRICS, ncm.cbSize, ref ncm, 0);
				if(ret)
				{
					// FromLogFont creates a new Font, which the caller must dispose of.
					return Font.FromLogFont(ncm.lfCaptionFont);
					
				}
				else // If a error occurs
				{
					int lError = Marshal.GetLastWin32Error();
					return null;
				}
			}
			catch(System.Exception)
			{
			}
			
			return null;
		}


		#endregion // Layout Routines
	}
}
