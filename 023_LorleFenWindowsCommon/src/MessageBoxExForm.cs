using System;
using System.Windows.Forms;
using System.Drawing;

using LorleFen.Windows.Common.Resources;

namespace LorleFen.Windows.Common
{
	/// <summary>
	/// A dialog that sizes itself to its text, buttons and caption, within 60% of the working-area
	/// width and 90% of its height.
	/// </summary>
	internal class MessageBoxExForm : Form
	{
		// Padding around the form to give some space between the edge of the window and its contents	
		private const int LEFT_PADDING = 12;
		private const int RIGHT_PADDING = 12;
		private const int TOP_PADDING = 12;
		private const int BOTTOM_PADDING = 12;

		// Padding around the buttons to give some space between the edge of the window and its contents	
		private const int BUTTON_LEFT_PADDING = 4;
		private const int BUTTON_RIGHT_PADDING = 4;
		private const int BUTTON_TOP_PADDING = 12;
		private const int BUTTON_BOTTOM_PADDING = 4;

		// The minimum size of our buttons
		private const int MIN_BUTTON_HEIGHT = 23;
		private const int MIN_BUTTON_WIDTH = 74;

		// Padding added after the message, but before the buttons
		private const int ITEM_PADDING = 10;
		private const int ICON_MESSAGE_PADDING = 18;

		// Padding between the buttons
		private const int BUTTON_PADDING = 5;

		// Padding around the details controls
		private const int DETAILS_LEFT_PADDING = 4;
		private const int DETAILS_RIGHT_PADDING = 4;
		private const int DETAILS_TOP_PADDING = 12;
		private const int DETAILS_BOTTOM_PADDING = 12;

		/// <summary>
		/// Not read anywhere in this class.
		/// </summary>
		private const int DETAILS_HEIGHT = 40;

		private string caption;
		private string text;
		private string details;
		private bool detailsShowing = false;

		private string[] buttonCaptions;
		private DialogResult[] buttonResults;
		private Button[] buttons;
		private int acceptButtonIndex;
		private int cancelButtonIndex;

		private int maxLayoutWidth;
		private int maxLayoutHeight;

		private int maxWidth;
		private int maxHeight;

		/// <summary>
		/// The height without details showing. Hiding the details restores it.
		/// </summary>
		private int initialCalculatedHeight;

		// Cached values
		private Size iconSize;
		private MessageBoxEx.MessageBoxExIcon mbIcon;
		private Icon icon;

		#region Designer Code

		private RichTextBox rtbText;
		private RichTextBox rtbDetails;
		private Label lblShowDetails;
		private Button btnCopyToClipboard;
		private ToolTip toolTip1;
		private System.ComponentModel.IContainer components;

		#endregion Designer Code

		public MessageBoxExForm(string caption, string text, string details, MessageBoxEx.MessageBoxExIcon icon, string[] buttonCaptions, DialogResult[] buttonResults, int acceptButtonIndex, int cancelButtonIndex)	
		{
			// A null array throws NullReferenceException here rather than ArgumentException.
			if (buttonCaptions.Length == 0)
				throw new ArgumentException("The buttonCaptions argument must not be empty.");

			// SetButtons reads buttonResults[i] for every caption, so the two arrays must be the
			// same length.
			if (buttonResults.Length != buttonCaptions.Length)
				throw new ArgumentException("The buttonCaptions and buttonResults arguments must be the same length array.");

			this.caption = caption;
			this.text = text;
			this.details = details;
			this.mbIcon = icon;
			this.buttonCaptions = buttonCaptions;
			this.buttonResults = buttonResults;
			this.acceptButtonIndex = acceptButtonIndex;
			this.cancelButtonIndex = cancelButtonIndex;

			// Ensure we're hidden initially - this prevents any flicker
			Visible = false;

			Initialize();
		}

        protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);
		}

		private void Initialize()
		{
			// All sizing runs inside one suspended layout pass, so anchors do not move the
			// controls while they are being set up.
			SuspendLayout();
			try
			{
				InitializeComponent();

				// Calculate max width and height of form
				this.maxWidth = (int)(SystemInformation.WorkingArea.Width * 0.6D);
				this.maxHeight = (int)(SystemInformation.WorkingArea.Height * 0.9D);

				// Ensure we're hidden initially - this prevents any flicker
				Visible = false;

				// Setup initial size
				Size = new Size( maxWidth, maxHeight );

				// Cache usable max width and height
				this.maxLayoutWidth = ClientSize.Width - LEFT_PADDING - RIGHT_PADDING;
				this.maxLayoutHeight = ClientSize.Height - TOP_PADDING - BOTTOM_PADDING;

				// Set caption
				Text = caption;

				// Configure text
				rtbText.Text = text;

				// Configure details
				rtbDetails.Text = details;

				// Ensure that if we have no details, we show no details
				if ( details == "" )
				{
					this.lblShowDetails.Visible = false;
					this.rtbDetails.Visible = false;
				}

				// Ensure we're not by default showing the details
				DisplayDetails(false);

				// Set the icon on this form (this may resize the message control)
				SetStandardIcon();

				// Set the size of the message
				SetMessageSize();

				// Set the buttons for this form (this may resize the message)
				SetButtons();

				// Set the size of the form appropriately
				SetOptimumSize();

				// We now need to reposition and resize all controls now that the form
				// size has been fixed
				LayoutControls();

				// Finally, center the form
				CenterForm();
			}
			finally
			{
				ResumeLayout();
			}

		}

		/// <summary>
		/// Sets the icon for this message box, and calculates the required size for it too.
		/// </summary>
		private void SetStandardIcon()
		{	
			// iconSize comes from this clipboard bitmap, not from the system icon drawn in
			// OnPaint. That is why space is reserved even when mbIcon is None.
			Icon smallIcon = SYVETOResources.CopyToClipboard;

			// ImageConverter turns an Icon into its bitmap on .NET only (Mono's cannot), so the
			// bitmap is taken from the icon itself.
			this.btnCopyToClipboard.Image = smallIcon.ToBitmap();


			switch( mbIcon )
			{
				case MessageBoxEx.MessageBoxExIcon.Error:
					icon = SystemIcons.Error;
					break;

				case MessageBoxEx.MessageBoxExIcon.Exclamation:
					icon = SystemIcons.Exclamation;
					break;

				case MessageBoxEx.MessageBoxExIcon.Question:
					icon = SystemIcons.Question;
					break;

				default:
					icon = null;
					break;
			}
			
			if ( smallIcon == null ) 
					iconSize = new Size(0,0);
			else
				this.iconSize = new System.Drawing.Size(smallIcon.Width, smallIcon.Height);
		}

		private void SetMessageSize()
		{
			// First calculate the available size for these controls dependent on the icon and width
			// of the view.
			int iconWidth = maxLayoutWidth;

			// Width is taken off for the icon only when one will be drawn.
			if ( icon != null )
				iconWidth -= this.iconSize.Width + ICON_MESSAGE_PADDING;

			// We don't want our text in by the scrollbar
			iconWidth -= SystemInformation.VerticalScrollBarWidth;

			// Calculate the optimum size our message should be, given we don't want it to be
			// wider that than iconWidth (measured above)
			Size sz = MeasureString(rtbText.Text, iconWidth);

			// Because of the vertical scrollbar, we need to ensure there's room to display it too
			sz.Width += SystemInformation.VerticalScrollBarWidth;

			// Height of the control has to be at least the height of the icon set. It may be larger though if text is long
			// - this is taken care of by MeasureString
			sz.Height = Math.Max(this.iconSize.Height, sz.Height + SystemInformation.HorizontalScrollBarHeight);
			rtbText.Size = sz;
		}
		
		private void SetButtons()
		{
			// Create buttons
			this.buttons = new Button[ buttonCaptions.Length ];
			int buttonWidth = 0, buttonHeight = 0;

			Size sizeOf;
			Font btnFont = this.Font;
			Graphics graphics = this.CreateGraphics();
			try
			{
				for (int i = 0; i < buttonCaptions.Length; i++)
				{
					// Captions are measured against maxWidth, so a long caption widens every
					// button rather than wrapping.
					sizeOf = MeasureString(buttonCaptions[i], maxWidth, btnFont, graphics);
					// All buttons share the widest and tallest measurement, with a floor of 74x23.
					buttonWidth = Math.Max(buttonWidth, Math.Max(MIN_BUTTON_WIDTH, sizeOf.Width));
					buttonHeight = Math.Max(buttonHeight, Math.Max(MIN_BUTTON_HEIGHT, sizeOf.Height));

					buttons[i] = CreateButton(buttonCaptions[i], buttonResults[i]);
					buttons[i].TabIndex = i;
				}
				// The copy button tabs after every dialog button.
				this.btnCopyToClipboard.TabIndex = buttonCaptions.Length;
			}
			finally
			{
				if( graphics != null )
					graphics.Dispose();
			}

			// Give all buttons the same size
			for (int i = 0; i < buttons.Length; i++)
			{
				buttons[i].Size = new Size(buttonWidth + BUTTON_LEFT_PADDING + BUTTON_RIGHT_PADDING, buttonHeight);
			}
		}
		
		/// <summary>
		/// Always returns OK whichever button was pressed. MessageBoxEx reads form.DialogResult
		/// instead.
		/// </summary>
		public DialogResult Result
		{
			get
			{
				return DialogResult.OK;
			}
		}

		private Button CreateButton(string text, DialogResult dialogResult)
		{
			Button btn = new Button();
			btn.Text = text;

			btn.TextAlign = ContentAlignment.MiddleCenter;
			// FlatStyle.System leaves drawing to the OS theme.
			btn.FlatStyle = FlatStyle.System;
			btn.Click += new EventHandler( this.OnButtonClicked);

			// Setting DialogResult on the button closes the modal form when it is clicked.
			btn.DialogResult = dialogResult;

			// Add to form
			this.Controls.Add(btn);

			return btn;
		}

		private void LayoutControls()
		{
			// Position the message label
			if (icon == null)
			{
				rtbText.Location = new Point(LEFT_PADDING, 12);
			}
			else
			{
				rtbText.Location = new Point(LEFT_PADDING + iconSize.Width + ICON_MESSAGE_PADDING, 12);
			}

			// Position the buttons, centered, under the message label
			Size formClientSize = ClientSize;

			// For example, a client width of 400 and three 82-wide buttons with 5 between them
			// (256 in total) give positionX = 200 - 128 = 72.
			int formCenter = (int)((double)formClientSize.Width / 2.0D);
			int positionX = formCenter - (int)((double)GetWidthOfAllButtons() / 2.0D);

			// The button row uses BOTTOM_PADDING, while SetOptimumSize counts ITEM_PADDING for the
			// same gap.
			int positionY = TOP_PADDING + Math.Max(iconSize.Height, rtbText.Height) + BOTTOM_PADDING;

			// Set the location of each button
			for (int i = 0; i < buttons.Length; i++)
			{
				// The location is the correct position, plus the width of all the previous buttons plus padding, 
				// so each button is positioned properly.
				buttons[i].Location = new Point( positionX + i * BUTTON_PADDING + i * buttons[0].Width, positionY );
			}

			// Position show/hide details
			if (this.rtbDetails.Text != "")
			{
				lblShowDetails.Location = new Point( DETAILS_LEFT_PADDING, buttons[0].Bottom + DETAILS_TOP_PADDING );

				int lblMidPoint = lblShowDetails.Top + lblShowDetails.Height/2;

				this.btnCopyToClipboard.Top = lblMidPoint - this.btnCopyToClipboard.Height/2;
				this.btnCopyToClipboard.Left = this.ClientSize.Width - RIGHT_PADDING - this.btnCopyToClipboard.Width;
				
				// Position rtbDetails
				rtbDetails.SetBounds(DETAILS_LEFT_PADDING, lblShowDetails.Bottom + DETAILS_TOP_PADDING,
					this.ClientSize.Width - DETAILS_LEFT_PADDING - DETAILS_RIGHT_PADDING,
					this.ClientSize.Height - buttons[0].Bottom - DETAILS_TOP_PADDING - DETAILS_BOTTOM_PADDING);
			}
		}

		private int GetWidthOfAllButtons()
		{
			// The constructor rejects an empty captions array, so buttons[0] always exists.
			return buttons.Length * buttons[0].Width + (buttons.Length - 1) * BUTTON_PADDING;
		}

		private void SetOptimumSize()
		{
			// These are the non-client sizes, taken while the form is still at its maximum size.
			int borderWidth = Width - ClientSize.Width;
			int borderHeight = Height - ClientSize.Height;

			int messageWidth = (icon == null) ? rtbText.Width : iconSize.Width + ICON_MESSAGE_PADDING + rtbText.Width;
			int buttonsWidth = GetWidthOfAllButtons();

			// Calculate caption size - include room for caption buttons and icon
			Size captionSize = GetCaptionSize();
			int captionWidth = captionSize.Width + SystemInformation.SmallIconSize.Width + SystemInformation.CaptionButtonSize.Width;

			// Calculate width (maximum of message width, button width and caption width)
			int width = Math.Max(messageWidth, buttonsWidth);
			width = Math.Max(width, captionWidth);

			// Add margins and borders
			int optimumWidth = LEFT_PADDING + width + RIGHT_PADDING + borderWidth;

			// Constrain to minimum width
			if (optimumWidth < captionWidth)
			{
				optimumWidth = captionWidth;
			}

			// Calculate height (message height + button height)
			int height = TOP_PADDING + Math.Max(rtbText.Height, iconSize.Height) + ITEM_PADDING + buttons[0].Height + BOTTOM_PADDING + borderHeight;

			// If details are enabled, add spacing for this
			if (this.rtbDetails.Text != "")
				height += DETAILS_TOP_PADDING + lblShowDetails.Height;

			// Ensure height constrained to certain ratio of screen height.
			if ( height > maxHeight )
				rtbText.Height -= ( height - maxHeight );

			int optimumHeight = Math.Min(height, maxHeight);
			int constrainedWidth = Math.Min(optimumWidth, maxWidth);

			// Resize to the optimum size
			this.Size = new Size(constrainedWidth, optimumHeight);

			// The computed size becomes the minimum, so the form can never get smaller than its
			// content.
			this.MinimumSize = Size;

			if ( rtbDetails.Text == "" )
			{
				SizeGripStyle = SizeGripStyle.Hide;

				// We can't resize without details shown
				this.MaximumSize = Size; 
			}
			
			// Remember the initial calculated height for resize later
			this.initialCalculatedHeight = Size.Height;
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			return base.ProcessCmdKey(ref msg, keyData);
		}

		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			base.OnPaint (e);
			
			// Draw icon in the top left corner of the form
			if (icon != null)
			{
				e.Graphics.DrawIcon(icon, LEFT_PADDING, TOP_PADDING );
			}
		}

		private Size MeasureString(string str, int maxWidth, Font font, Graphics g)
		{
		   // GDI+ wraps the text at maxWidth. Ceiling rounds fractional sizes up, so the text is
		   // never clipped.
		   SizeF sizeF = g.MeasureString(str, font, maxWidth);
		   return new Size((int)Math.Ceiling(sizeF.Width), (int)Math.Ceiling(sizeF.Height));
		}

		private Size MeasureString(string str, int maxWidth, Font font)
		{
			Graphics g = this.CreateGraphics();

			Size size;
			using (g)
			{
				size = MeasureString(str, maxWidth, font, g);
			}

			return size;
		}

		private Size MeasureString(string str, int maxWidth)
		{
			return MeasureString(str, maxWidth, this.Font);
		}

		private void CenterForm()
		{
			// Uses the working area's size but not its origin, so on a display whose working area
			// is offset the form is not centred.
			int centerX = (SystemInformation.WorkingArea.Width - this.Width) / 2;
			int centerY = (SystemInformation.WorkingArea.Height - this.Height) / 2;

			this.Location = new System.Drawing.Point(centerX, centerY);
		}

		private Size GetCaptionSize()
		{
			Font font = this.Font;
			if (font == null)
			{
				// Used only when the form has no font.
				font = new Font("Tahoma", 11.0f);
			}

			// For example, maxWidth 1152 with a 36-pixel caption button and 2-pixel 3D borders
			// leaves 1152 - 36 - 4 = 1112 for the caption text.
			int width = maxWidth - SystemInformation.CaptionButtonSize.Width - SystemInformation.Border3DSize.Width * 2;
			Size size = MeasureString(this.Text, width, font);
			size.Width += SystemInformation.CaptionButtonSize.Width + SystemInformation.Border3DSize.Width * 2;
			return size;
		}

		private void OnButtonClicked(object sender, EventArgs e)
		{
			Button btn = sender as Button;
			if (btn == null)
				return;

			this.DialogResult = btn.DialogResult;
		}

		private void lblShowDetails_Click(object sender, EventArgs e)
		{
			ToggleShowDetails();
		}

		private void ToggleShowDetails()
		{
			DisplayDetails( !this.detailsShowing );
		}

		private void DisplayDetails( bool display )
		{
			this.detailsShowing = display;

			if ( this.detailsShowing )
			{
				this.lblShowDetails.Text = SYVETOResources.HideDetails;

				// Measure size of details
				Size details = MeasureString(this.rtbDetails.Text, Int32.MaxValue);

				// Add padding to client size height
				int reqHeight = this.ClientSize.Height +
						(this.MeasureString("|", 100).Height * rtbDetails.Lines.Length) + DETAILS_BOTTOM_PADDING 
						+ 2 * SystemInformation.BorderSize.Height;

				// Add horiz scroll bar height if needed
				if (details.Width > rtbDetails.Width)
					reqHeight += SystemInformation.HorizontalScrollBarHeight;

				// DO not allow resize off screen
				int maxAvail = SystemInformation.WorkingArea.Height/2 + this.maxHeight/2 - this.Location.Y;

				// Resize form
				ClientSize = new Size(ClientSize.Width, Math.Min(reqHeight, maxAvail));

				this.rtbDetails.Size = new Size( this.rtbDetails.Width, this.ClientSize.Height - DETAILS_BOTTOM_PADDING - this.rtbDetails.Top );
			}
			else
			{
				this.lblShowDetails.Text = SYVETOResources.ViewDetails;

				// Resize back to initial height
				this.Height = this.initialCalculatedHeight;
			}
		}
		
		private void lblShowDetails_MouseMove(object sender, MouseEventArgs e)
		{
			 // Change mouse cursor to pointer
			this.Cursor = Cursors.Hand;
		}

		private void lblShowDetails_MouseLeave(object sender, EventArgs e)
		{
			// Change mouse cursor back to default
			this.Cursor = Cursors.Default;
		}

		private void btnCopyToClipboard_Click(object sender, EventArgs e)
		{
			// The Clipboard calls need an STA thread, and they throw if another process holds the
			// clipboard.
			Clipboard.Clear();
			
			// The resource string is a format with slots 0 to 3: date, time, message and details.
			Clipboard.SetText(
				string.Format(SYVETOResources.MessageBoxExCopyToClipboardSeparator,
					DateTime.Now.ToLongDateString(),
					DateTime.Now.ToLongTimeString(),
					this.rtbText.Text,
					this.rtbDetails.Text));
		}

		private void MessageBoxExForm_Shown(object sender, EventArgs e)
		{
			// Focus and AcceptButton are set once the form is shown, because controls cannot take
			// focus before then. Indexes out of range are ignored.
			if ( this.buttons.Length > acceptButtonIndex && acceptButtonIndex >= 0 )
			{
				if (buttons[acceptButtonIndex].CanFocus)
				{
					buttons[acceptButtonIndex].Focus();
				}
			}

			if ( this.buttons.Length > acceptButtonIndex && acceptButtonIndex >= 0 )
				AcceptButton = buttons[acceptButtonIndex];

			// When the accept and cancel indexes are the same, no CancelButton is set, so Escape
			// does not close the form through this path.
			if ( this.buttons.Length > cancelButtonIndex && cancelButtonIndex >= 0 && cancelButtonIndex != acceptButtonIndex )
				CancelButton = buttons[cancelButtonIndex];

		}
		#region Designer Code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.rtbText = new System.Windows.Forms.RichTextBox();
			this.rtbDetails = new System.Windows.Forms.RichTextBox();
			this.lblShowDetails = new System.Windows.Forms.Label();
			this.btnCopyToClipboard = new System.Windows.Forms.Button();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// rtbText
			// 
			this.rtbText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.rtbText.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.rtbText.Location = new System.Drawing.Point(59, 12);
			this.rtbText.Name = "rtbText";
			this.rtbText.ReadOnly = true;
			this.rtbText.Size = new System.Drawing.Size(221, 65);
			this.rtbText.TabIndex = 1;
			this.rtbText.TabStop = false;
			this.rtbText.Text = "";
			// 
			// rtbDetails
			// 
			this.rtbDetails.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.rtbDetails.BackColor = System.Drawing.SystemColors.Window;
			this.rtbDetails.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.rtbDetails.Location = new System.Drawing.Point(12, 144);
			this.rtbDetails.Name = "rtbDetails";
			this.rtbDetails.ReadOnly = true;
			this.rtbDetails.Size = new System.Drawing.Size(268, 110);
			this.rtbDetails.TabIndex = 2;
			this.rtbDetails.TabStop = false;
			this.rtbDetails.Text = "";
			this.rtbDetails.WordWrap = false;
			// 
			// lblShowDetails
			// 
			this.lblShowDetails.AutoSize = true;
			this.lblShowDetails.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblShowDetails.Location = new System.Drawing.Point(25, 122);
			this.lblShowDetails.Name = "lblShowDetails";
			this.lblShowDetails.Size = new System.Drawing.Size(69, 13);
			this.lblShowDetails.TabIndex = 3;
			this.lblShowDetails.Text = "Show Details";
			this.lblShowDetails.MouseLeave += new System.EventHandler(this.lblShowDetails_MouseLeave);
			this.lblShowDetails.Click += new System.EventHandler(this.lblShowDetails_Click);
			this.lblShowDetails.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lblShowDetails_MouseMove);
			// 
			// btnCopyToClipboard
			// 
			this.btnCopyToClipboard.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCopyToClipboard.Location = new System.Drawing.Point(256, 116);
			this.btnCopyToClipboard.Name = "btnCopyToClipboard";
			this.btnCopyToClipboard.Size = new System.Drawing.Size(24, 24);
			this.btnCopyToClipboard.TabIndex = 5;
			this.toolTip1.SetToolTip(this.btnCopyToClipboard, "Copy to clipboard");
			this.btnCopyToClipboard.UseVisualStyleBackColor = true;
			this.btnCopyToClipboard.Click += new System.EventHandler(this.btnCopyToClipboard_Click);
			// 
			// MessageBoxExForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.Controls.Add(this.btnCopyToClipboard);
			this.Controls.Add(this.lblShowDetails);
			this.Controls.Add(this.rtbDetails);
			this.Controls.Add(this.rtbText);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MessageBoxExForm";
			this.Text = "MessageBoxEx";
			this.Shown += new System.EventHandler(this.MessageBoxExForm_Shown);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion Designer Code
	}
}
