/*
 * Provides a popup editor for binary grid cell values. A byte array is shown at once as a hex
 * dump, as ASCII, UTF-16 and UTF-8 text, and, when it decodes as a picture, as an image. Assigning
 * EditValue is the path that refreshes these views, so cut, paste, delete and load from file all
 * work by setting it. The control expects to sit inside a PopupContainerControl, whose owner edit
 * receives OK and Cancel and any load error. The hex viewer is created on first assignment and
 * removed on dispose, and the image scaling choice is kept in GridSettings.
 */
namespace Quest.Toad.Grid
{
	using System;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.IO;
	using System.Text;
	using System.Windows.Forms;

	using DevExpress.Utils.Menu;
	using DevExpress.XtraBars;
	using DevExpress.XtraEditors;
	using DevExpress.XtraEditors.Controls;
	using DevExpress.XtraEditors.Repository;
	using DevExpress.XtraTab;
	using Quest.Toad.Controls;
	using Quest.Toad.Processing;
	using Quest.Toad.Util;

	public sealed class BlobEditControl : BaseUserControl, IGridPopupEditor
	{
		#region Fields

		/// <summary>
		/// Null until DisplayByteViewer first creates it; ClearByteViewer removes and disposes it.
		/// </summary>
		private ByteViewer byteViewer;

		/// <summary>
		/// These encodings render the bytes into the text tabs and also turn clipboard text back
		/// into bytes.
		/// </summary>
		private ASCIIEncoding asciiEncoding = new ASCIIEncoding();
		private UnicodeEncoding unicodeEncoding = new UnicodeEncoding();
		private UTF8Encoding utf8Encoding = new UTF8Encoding();

		/// <summary>
		/// DBNull is stored as null by the setter; any other value is cast to byte[] there.
		/// </summary>
		private object editValue = null;
		private bool readOnly = true;
		/// <summary>
		/// Decoded picture for the current value, or null when the bytes are not an image; it
		/// enables the Image tab and makes Save write through Image.Save.
		/// </summary>
		private Image imageValueLargeObject = null;
		private SaveFileDialog saveFileDialog;
		private DevExpress.XtraBars.BarManager barManager;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		private DevExpress.XtraBars.PopupMenu popupMenu;
		private DevExpress.XtraBars.BarButtonItem barButtonItemCut;
		private DevExpress.XtraBars.BarButtonItem barButtonItemCopy;
		private DevExpress.XtraBars.BarButtonItem barButtonItemPaste;
		private DevExpress.XtraBars.BarButtonItem barButtonItemDelete;
		private DevExpress.XtraBars.BarButtonItem barButtonItemLoad;
		private DevExpress.XtraBars.BarButtonItem barButtonItemSave;
		private Panel pnlButtons;
		private Panel pnlClient;
		private PictureEdit picEdtImage;
		private System.ComponentModel.IContainer components;
		private Panel pnlRadioButtons1; 
		private SimpleButton btnCancel; 
		private SimpleButton btnOk; 
		private SimpleButton btnLaunchInEditor; 
		private SimpleButton btnSaveToFile; 
		private SimpleButton btnLoadFromFile; 
		private Panel pnlSimpleButtons;
		private OpenFileDialog openFileDialog;
		private Label lblView;
		private XtraTabControl xtraTabControl;
		private XtraTabPage xtraTabPageImage;
		private XtraTabPage xtraTabPageASCII;
		private XtraTabPage xtraTabPageUTF16;
		private XtraTabPage xtraTabPageUTF8;
		private ToolStrip toolStrip1;
		private Panel panelImage;
		private Panel panelImageToolbar;
		private ToolStripButton toolStripButtonScaleToFit;
		private XtraTabPage xtraTabPageHex;
		private MemoEdit memoEditASCII;
		private MemoEdit memoEditUTF16;
		private MemoEdit memoEditUTF8;

		#endregion Fields

		#region Constructors

		public BlobEditControl()
		{
			InitializeComponent();
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// Read only when EditValue is assigned, so a change takes effect on the next assignment,
		/// where it disables Load and OK.
		/// </summary>
		public bool ReadOnly
		{
			get { return this.readOnly; }
			set { this.readOnly = value; }
		}

		public object EditValue
		{
			get
			{
				return this.editValue;
			}
			set
			{
				this.editValue = value;
				if (this.editValue == DBNull.Value) this.editValue = null;
				// Clears the previous picture first, so a null value or a failed decode leaves no
				// stale image behind.
				this.imageValueLargeObject = null;
				picEdtImage.Image = null;

				using (new Busy())
				{
					// Creates the hex viewer if needed, before SetBytes uses it below.
					DisplayByteViewer();

					if (this.editValue != null)
					{
						// A null result means the bytes are not a picture, which disables the
						// Image tab on the next line.
						this.imageValueLargeObject = ByteImageConverter.FromByteArray(ByteImageConverter.ToByteArray(this.editValue));
					}
					this.xtraTabPageImage.PageEnabled = (this.imageValueLargeObject != null);

					if (this.imageValueLargeObject != null)
					{
						this.picEdtImage.Image = this.imageValueLargeObject;
						// Sizes the picture to its natural pixels so the panel can scroll; an 800
						// by 600 image gives an 800 by 600 scroll area.
						this.picEdtImage.Size = new Size(this.imageValueLargeObject.Width, this.imageValueLargeObject.Height);
						this.panelImage.AutoScrollMinSize = new Size(this.picEdtImage.Width, this.picEdtImage.Height);
					}

					if (this.editValue == null)
					{
						this.byteViewer.SetBytes(new byte[0]);
						this.memoEditASCII.Text = string.Empty;
						this.memoEditUTF16.Text = string.Empty;
						this.memoEditUTF8.Text = string.Empty;
					}
					else
					{
						this.byteViewer.SetBytes((byte[])this.editValue);
						// Each tab decodes the same bytes on its own: bytes 48 00 69 00 read as
						// "Hi" in UTF-16, but in ASCII each letter is followed by a null
						// character.
						this.memoEditASCII.Text = this.asciiEncoding.GetString((byte[])this.editValue);
						this.memoEditUTF16.Text = this.unicodeEncoding.GetString((byte[])this.editValue);
						this.memoEditUTF8.Text = this.utf8Encoding.GetString((byte[])this.editValue);
					}
				}
				bool ro = this.ReadOnly;

				this.btnLoadFromFile.Enabled = !ro;
				this.btnOk.Enabled = !ro;
				// The text tabs stay read-only whatever ReadOnly says.
				this.memoEditASCII.Properties.ReadOnly = true;
				this.memoEditUTF16.Properties.ReadOnly = true;
				this.memoEditUTF8.Properties.ReadOnly = true;
			}
		}

		private Encoding CurrentEncoding
		{
			get
			{
				return null;
			}
		}

		#endregion Properties

		#region Private Methods

		/// <summary>
		/// The getter returns an image only when the clipboard offers the Bitmap format, otherwise
		/// null.
		/// </summary>
		private static Image ClipboardImage
		{
			get
			{
				IDataObject iData = Clipboard.GetDataObject();
				if (iData == null) return null;
				if (iData.GetDataPresent(DataFormats.Bitmap))
					return (Image)iData.GetData(DataFormats.Bitmap);
				else
					return null;
			}
			set
			{
				Clipboard.SetDataObject(value);
			}
		}
		/// <summary>
		/// Tries formats in order: plain text as ASCII bytes, Unicode text as UTF-16 bytes, the
		/// first dropped file's contents, then a serialized byte array; a directory or no match
		/// gives null.
		/// </summary>
		private byte[] ClipboardBytes
		{
			get
			{
				IDataObject iData = Clipboard.GetDataObject();
				if (iData == null) return null;
				if (iData.GetDataPresent(DataFormats.Text))
					return this.asciiEncoding.GetBytes((string)iData.GetData(DataFormats.Text));
				else if (iData.GetDataPresent(DataFormats.UnicodeText))
					return this.unicodeEncoding.GetBytes((string)iData.GetData(DataFormats.UnicodeText));
				else if (iData.GetDataPresent(DataFormats.FileDrop))
				{
					string[] dataFile = (string[])iData.GetData(DataFormats.FileDrop);
					string fileName = dataFile[0];
					if (IsDirectory(fileName)) return null;
					return GetBytesFromFile(fileName);
				}
				else if (iData.GetDataPresent(DataFormats.Serializable, true))
					return (byte[])iData.GetData(DataFormats.Serializable);
				else
					return null;
			}
		}
		/// <summary>
		/// Fit mode docks the picture to fill the panel with zoom and turns off scrolling, so the
		/// 10 by 10 size is overridden by the dock. Otherwise the picture is clipped at natural
		/// size in a scrolling panel. The choice is saved so later popups start the same way.
		/// </summary>
		private void ChangeImageScale()
		{
			if (this.toolStripButtonScaleToFit.Checked)
			{
				this.panelImage.AutoScroll = false;
				this.panelImage.AutoScrollMinSize = new Size(0, 0);
				this.picEdtImage.Size = new Size(10, 10);
				this.picEdtImage.Properties.SizeMode = PictureSizeMode.Zoom;
				this.picEdtImage.Dock = DockStyle.Fill;
			}
			else
			{
				this.picEdtImage.Dock = DockStyle.None;
				this.panelImage.AutoScroll = true;
				this.picEdtImage.Properties.SizeMode = PictureSizeMode.Clip;
				if (this.imageValueLargeObject != null)
				{
					this.picEdtImage.Size = new Size(this.imageValueLargeObject.Width, this.imageValueLargeObject.Height);
					this.panelImage.AutoScrollMinSize = new Size(this.picEdtImage.Width, this.picEdtImage.Height);
				}
			}
			GridSettings.Instance.ScaleImage = this.toolStripButtonScaleToFit.Checked;
		}
		/// <summary>
		/// Copies the shown picture if there is one, otherwise the hex viewer's bytes as
		/// Serializable data, which ClipboardBytes reads back.
		/// </summary>
		private void SaveToClipboard()
		{
			if (this.picEdtImage.Image != null)
			{
				ClipboardImage = this.picEdtImage.Image;
			}
			else
			{
				DataObject data = new DataObject(DataFormats.Serializable, byteViewer.GetBytes());
				Clipboard.SetDataObject(data);
			}
		}
		#region Private Methods

		private void ClearByteViewer()
		{
			if (byteViewer != null)
			{
				this.xtraTabPageHex.Controls.Remove(byteViewer);
				byteViewer.Dispose();
				byteViewer = null;
			}
		}
		private void SetContainerSize()
		{
			if (Parent.Parent == null)
			{
				this.Parent.Size = new Size(300, 300);
			}
		}

		/// <summary>
		/// Builds the viewer once and resizes Parent to the viewer plus a 6-pixel margin, so Parent
		/// must already be set when EditValue is first assigned.
		/// </summary>
		private void DisplayByteViewer()
		{
			if (byteViewer == null)
			{
				byteViewer = new ByteViewer();
				byteViewer.Dock = DockStyle.Fill;
				byteViewer.SetDisplayMode(DisplayMode.Hexdump);
				byteViewer.Resize += new EventHandler(byteViewer_Resize);
				byteViewer.MouseUp += new MouseEventHandler(byteViewer_MouseUp);

				byteViewer.Size = new Size(byteViewer.Size.Width, 300);
				Parent.Size = new Size(byteViewer.Size.Width + 6, byteViewer.Size.Height + 6);
				this.xtraTabPageHex.Controls.Add(byteViewer);
			}
		}
		/// <summary>
		/// Tries to load the file as an image first and re-encodes it as JPEG, so image files are
		/// stored converted rather than byte for byte. If that throws, the raw bytes are read. Any
		/// other failure sets an error on the owning popup edit and returns null, which clears the
		/// value.
		/// </summary>
		private byte[] GetBytesFromFile(string fileName)
		{
			try
			{
				byte[] fileBytes;
				try
				{
					using (Image bitmapImage = Image.FromFile(fileName))
					{
						fileBytes = ByteImageConverter.ToByteArray(bitmapImage, ImageFormat.Jpeg);
					}
				}
				catch
				{
					using (FileStream binFile = new FileStream(fileName, FileMode.Open))
					{
						fileBytes = new byte[binFile.Length];
						binFile.Read(fileBytes, 0, (int)binFile.Length);
					}
				}
				return fileBytes;
			}
			catch
			{
				((PopupContainerControl)Parent).OwnerEdit.ErrorText = Global.GetString(typeof(BlobEditControl), "Error loading file");
				return null;
			}
		}
		/// <summary>
		/// File.GetAttributes throws for a path that does not exist.
		/// </summary>
		private static bool IsDirectory(string fileName)
		{
			FileAttributes attr = File.GetAttributes(fileName);
			return ((attr & FileAttributes.Directory) == FileAttributes.Directory);
		}

		/// <summary>
		/// Decides whether Paste is enabled. A file drop counts only when it names exactly one path
		/// that is not a directory, and a rejected drop makes the answer false even if other
		/// formats are present.
		/// </summary>
		private static bool ClipboardDataPresent()
		{
			IDataObject iData = Clipboard.GetDataObject();
			if (iData == null) return false;

			if (iData.GetDataPresent(DataFormats.FileDrop))
			{
				string[] dataFile = (string[])iData.GetData(DataFormats.FileDrop);
				if (dataFile.Length != 1) return false;
				string fileName = dataFile[0];
				if (IsDirectory(fileName)) return false;
			}

			return iData.GetDataPresent(DataFormats.Text)
				|| iData.GetDataPresent(DataFormats.Bitmap)
				|| iData.GetDataPresent(DataFormats.Serializable)
				|| iData.GetDataPresent(DataFormats.FileDrop);
		}
		#endregion Private Methods

		#region Event Handlers

		/// <summary>
		/// Only edits that can be undone, taken as user edits, write the text back into editValue
		/// as bytes.
		/// </summary>
		private void memoEdit_EditValueChanged(object sender, EventArgs e)
		{
			MemoEdit edit = sender as MemoEdit;
			if (edit != null)
			{
				if (edit.CanUndo)
				{
					editValue = this.CurrentEncoding.GetBytes(edit.Text);
				}
			}
		}
		private void rbtn_CheckedChanged(object sender, EventArgs e)
		{ }
		/// <summary>
		/// Asks the owning popup edit to close and discard the edit.
		/// </summary>
		private void btnCancel_Click(object sender, EventArgs e)
		{
			PopupContainerControl pcc = this.Parent as PopupContainerControl;
			if (pcc != null && pcc.OwnerEdit != null) pcc.OwnerEdit.CancelPopup();
		}

		/// <summary>
		/// Closes the popup normally, unlike CancelPopup in btnCancel_Click.
		/// </summary>
		private void btnOk_Click(object sender, EventArgs e)
		{
			PopupContainerControl pcc = this.Parent as PopupContainerControl;
			if (pcc != null && pcc.OwnerEdit != null) pcc.OwnerEdit.ClosePopup();
		}

		private void byteViewer_Resize(object sender, EventArgs e)
		{
			if (byteViewer != null && this.Parent.Parent != null)
			{
				SetContainerSize();
			}
		}

		/// <summary>
		/// Rechecked each time the menu opens, because the value and the clipboard can change
		/// between openings.
		/// </summary>
		private void popupMenu_BeforePopup(object sender, System.ComponentModel.CancelEventArgs e)
		{
			this.barButtonItemCut.Enabled = (this.editValue != null);
			this.barButtonItemCopy.Enabled = (this.editValue != null);
			this.barButtonItemPaste.Enabled = ClipboardDataPresent();
			this.barButtonItemDelete.Enabled = (this.editValue != null);
			this.barButtonItemSave.Enabled = (this.editValue != null);
		}

		/// <summary>
		/// Copies before clearing; the clearing goes through EditValue so every view resets.
		/// </summary>
		private void barButtonItemCut_ItemClick(object sender, ItemClickEventArgs e)
		{
			this.SaveToClipboard();
			this.EditValue = null;
		}

		private void barButtonItemCopy_ItemClick(object sender, ItemClickEventArgs e)
		{
			this.SaveToClipboard();
		}

		/// <summary>
		/// A clipboard image wins and is stored as JPEG bytes. Otherwise ClipboardBytes decides,
		/// and its null result clears the value.
		/// </summary>
		private void barButtonItemPaste_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (ClipboardImage != null)
			{
				this.EditValue = ByteImageConverter.ToByteArray(ClipboardImage, ImageFormat.Jpeg);
				return;
			}
			this.EditValue = ClipboardBytes;
		}

		private void barButtonItemDelete_ItemClick(object sender, ItemClickEventArgs e)
		{
			this.EditValue = null;
		}

		private void barButtonItemLoad_ItemClick(object sender, ItemClickEventArgs e)
		{
			this.btnLoadFromFile_Click(sender, e);
		}

		private void barButtonItemSave_ItemClick(object sender, ItemClickEventArgs e)
		{
			this.btnSaveToFile_Click(sender, e);
		}

		/// <summary>
		/// Shows the shared context menu at the screen cursor position on a right click in the hex
		/// view.
		/// </summary>
		private void byteViewer_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				this.popupMenu.ShowPopup(Control.MousePosition);
			}
		}

		private void btnLoadFromFile_Click(object sender, EventArgs e)
		{
			if (this.openFileDialog.ShowDialog() == DialogResult.OK)
				this.EditValue = this.GetBytesFromFile(this.openFileDialog.FileName);
		}

		/// <summary>
		/// A decoded picture is saved with Image.Save; otherwise the raw bytes are written, giving
		/// an empty file when the value is null.
		/// </summary>
		private void btnSaveToFile_Click(object sender, EventArgs e)
		{
			if (this.saveFileDialog.ShowDialog() == DialogResult.OK)
			{
				if (this.imageValueLargeObject != null)
				{
					this.picEdtImage.Image.Save(this.saveFileDialog.FileName);
				}
				else
				{
					byte[] bytes = (byte[])this.editValue ?? new byte[0];
					using (FileStream binFile = new FileStream(this.saveFileDialog.FileName, FileMode.Create))
					{
						binFile.Write(bytes, 0, bytes.Length);
					}
				}
			}
		}

		/// <summary>
		/// Takes icons from the shared image list, then restores the saved scale setting and
		/// applies it before the first display.
		/// </summary>
		private void BlobEditControl_Load(object sender, EventArgs e)
		{
			this.btnLoadFromFile.ImageList = Global.ImageList;
			this.btnLoadFromFile.ImageIndex = 5;
			this.btnSaveToFile.ImageList = Global.ImageList;
			this.btnSaveToFile.ImageIndex = 48;
			this.btnLaunchInEditor.ImageList = Global.ImageList;
			this.btnLaunchInEditor.ImageIndex = 49;

			this.btnOk.ImageList = Global.ImageList;
			this.btnOk.ImageIndex = 15;
			this.btnCancel.ImageList = Global.ImageList;
			this.btnCancel.ImageIndex = 16;


			this.barManager.Images = Global.ImageList;

			this.barButtonItemCut.ImageIndex = 0;
			this.barButtonItemCopy.ImageIndex = 1;
			this.barButtonItemPaste.ImageIndex = 2;
			this.barButtonItemDelete.ImageIndex = 7;
			this.barButtonItemLoad.ImageIndex = 5;
			this.barButtonItemSave.ImageIndex = 48;


			this.toolStripButtonScaleToFit.Image = Global.ImageList.Images[430];
			this.toolStripButtonScaleToFit.Checked = GridSettings.Instance.ScaleImage;
			this.ChangeImageScale();
		}

		#endregion Event Handlers

		/// <summary>
		/// Toggles the check by hand, then applies and saves the new mode.
		/// </summary>
		private void toolStripButtonScaleToFit_Click(object sender, EventArgs e)
		{
			this.toolStripButtonScaleToFit.Checked = !this.toolStripButtonScaleToFit.Checked;
			this.ChangeImageScale();
		}
		#endregion Methods

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BlobEditControl));
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.pnlButtons = new System.Windows.Forms.Panel();
			this.pnlRadioButtons1 = new System.Windows.Forms.Panel();
			this.lblView = new System.Windows.Forms.Label();
			this.pnlSimpleButtons = new System.Windows.Forms.Panel();
			this.btnOk = new DevExpress.XtraEditors.SimpleButton();
			this.btnLaunchInEditor = new DevExpress.XtraEditors.SimpleButton();
			this.btnSaveToFile = new DevExpress.XtraEditors.SimpleButton();
			this.btnLoadFromFile = new DevExpress.XtraEditors.SimpleButton();
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			this.barManager = new DevExpress.XtraBars.BarManager(this.components);
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this.barButtonItemCut = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItemCopy = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItemPaste = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItemDelete = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItemLoad = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItemSave = new DevExpress.XtraBars.BarButtonItem();
			this.picEdtImage = new DevExpress.XtraEditors.PictureEdit();
			this.popupMenu = new DevExpress.XtraBars.PopupMenu(this.components);
			this.memoEditASCII = new DevExpress.XtraEditors.MemoEdit();
			this.memoEditUTF16 = new DevExpress.XtraEditors.MemoEdit();
			this.memoEditUTF8 = new DevExpress.XtraEditors.MemoEdit();
			this.pnlClient = new System.Windows.Forms.Panel();
			this.xtraTabControl = new DevExpress.XtraTab.XtraTabControl();
			this.xtraTabPageImage = new DevExpress.XtraTab.XtraTabPage();
			this.panelImage = new System.Windows.Forms.Panel();
			this.panelImageToolbar = new System.Windows.Forms.Panel();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.toolStripButtonScaleToFit = new System.Windows.Forms.ToolStripButton();
			this.xtraTabPageHex = new DevExpress.XtraTab.XtraTabPage();
			this.xtraTabPageASCII = new DevExpress.XtraTab.XtraTabPage();
			this.xtraTabPageUTF16 = new DevExpress.XtraTab.XtraTabPage();
			this.xtraTabPageUTF8 = new DevExpress.XtraTab.XtraTabPage();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.pnlButtons.SuspendLayout();
			this.pnlRadioButtons1.SuspendLayout();
			this.pnlSimpleButtons.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picEdtImage.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.popupMenu)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.memoEditASCII.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.memoEditUTF16.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.memoEditUTF8.Properties)).BeginInit();
			this.pnlClient.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.xtraTabControl)).BeginInit();
			this.xtraTabControl.SuspendLayout();
			this.xtraTabPageImage.SuspendLayout();
			this.panelImage.SuspendLayout();
			this.panelImageToolbar.SuspendLayout();
			this.toolStrip1.SuspendLayout();
			this.xtraTabPageASCII.SuspendLayout();
			this.xtraTabPageUTF16.SuspendLayout();
			this.xtraTabPageUTF8.SuspendLayout();
			this.SuspendLayout();
			// 
			// saveFileDialog
			// 
			resources.ApplyResources(this.saveFileDialog, "saveFileDialog");
			// 
			// pnlButtons
			// 
			this.pnlButtons.Controls.Add(this.pnlRadioButtons1);
			this.pnlButtons.Controls.Add(this.pnlSimpleButtons);
			resources.ApplyResources(this.pnlButtons, "pnlButtons");
			helpTopicProvider.SetHelpFile(this.pnlButtons, "");
			helpTopicProvider.SetHelpTopic(this.pnlButtons, "");
			this.pnlButtons.Name = "pnlButtons";
			// 
			// pnlRadioButtons1
			// 
			this.pnlRadioButtons1.Controls.Add(this.lblView);
			resources.ApplyResources(this.pnlRadioButtons1, "pnlRadioButtons1");
			helpTopicProvider.SetHelpFile(this.pnlRadioButtons1, "");
			helpTopicProvider.SetHelpTopic(this.pnlRadioButtons1, "");
			this.pnlRadioButtons1.Name = "pnlRadioButtons1";
			// 
			// lblView
			// 
			resources.ApplyResources(this.lblView, "lblView");
			helpTopicProvider.SetHelpFile(this.lblView, "");
			helpTopicProvider.SetHelpTopic(this.lblView, "");
			this.lblView.Name = "lblView";
			// 
			// pnlSimpleButtons
			// 
			this.pnlSimpleButtons.Controls.Add(this.btnOk);
			this.pnlSimpleButtons.Controls.Add(this.btnLaunchInEditor);
			this.pnlSimpleButtons.Controls.Add(this.btnSaveToFile);
			this.pnlSimpleButtons.Controls.Add(this.btnLoadFromFile);
			this.pnlSimpleButtons.Controls.Add(this.btnCancel);
			resources.ApplyResources(this.pnlSimpleButtons, "pnlSimpleButtons");
			helpTopicProvider.SetHelpFile(this.pnlSimpleButtons, "");
			helpTopicProvider.SetHelpTopic(this.pnlSimpleButtons, "");
			this.pnlSimpleButtons.Name = "pnlSimpleButtons";
			// 
			// btnOk
			// 
			helpTopicProvider.SetHelpFile(this.btnOk, "");
			helpTopicProvider.SetHelpTopic(this.btnOk, "");
			resources.ApplyResources(this.btnOk, "btnOk");
			this.btnOk.Name = "btnOk";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnLaunchInEditor
			// 
			helpTopicProvider.SetHelpFile(this.btnLaunchInEditor, "");
			helpTopicProvider.SetHelpTopic(this.btnLaunchInEditor, "");
			resources.ApplyResources(this.btnLaunchInEditor, "btnLaunchInEditor");
			this.btnLaunchInEditor.Name = "btnLaunchInEditor";
			// 
			// btnSaveToFile
			// 
			helpTopicProvider.SetHelpFile(this.btnSaveToFile, "");
			helpTopicProvider.SetHelpTopic(this.btnSaveToFile, "");
			resources.ApplyResources(this.btnSaveToFile, "btnSaveToFile");
			this.btnSaveToFile.Name = "btnSaveToFile";
			this.btnSaveToFile.Click += new System.EventHandler(this.btnSaveToFile_Click);
			// 
			// btnLoadFromFile
			// 
			helpTopicProvider.SetHelpFile(this.btnLoadFromFile, "");
			helpTopicProvider.SetHelpTopic(this.btnLoadFromFile, "");
			resources.ApplyResources(this.btnLoadFromFile, "btnLoadFromFile");
			this.btnLoadFromFile.Name = "btnLoadFromFile";
			this.btnLoadFromFile.Click += new System.EventHandler(this.btnLoadFromFile_Click);
			// 
			// btnCancel
			// 
			helpTopicProvider.SetHelpFile(this.btnCancel, "");
			helpTopicProvider.SetHelpTopic(this.btnCancel, "");
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// barManager
			// 
			this.barManager.DockControls.Add(this.barDockControlTop);
			this.barManager.DockControls.Add(this.barDockControlBottom);
			this.barManager.DockControls.Add(this.barDockControlLeft);
			this.barManager.DockControls.Add(this.barDockControlRight);
			this.barManager.Form = this;
			this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barButtonItemCut,
            this.barButtonItemCopy,
            this.barButtonItemPaste,
            this.barButtonItemDelete,
            this.barButtonItemLoad,
            this.barButtonItemSave});
			this.barManager.MaxItemId = 9;
			// 
			// barDockControlTop
			// 
			helpTopicProvider.SetHelpFile(this.barDockControlTop, "");
			helpTopicProvider.SetHelpTopic(this.barDockControlTop, "");
			// 
			// barDockControlBottom
			// 
			helpTopicProvider.SetHelpFile(this.barDockControlBottom, "");
			helpTopicProvider.SetHelpTopic(this.barDockControlBottom, "");
			// 
			// barDockControlLeft
			// 
			helpTopicProvider.SetHelpFile(this.barDockControlLeft, "");
			helpTopicProvider.SetHelpTopic(this.barDockControlLeft, "");
			// 
			// barDockControlRight
			// 
			helpTopicProvider.SetHelpFile(this.barDockControlRight, "");
			helpTopicProvider.SetHelpTopic(this.barDockControlRight, "");
			// 
			// barButtonItemCut
			// 
			resources.ApplyResources(this.barButtonItemCut, "barButtonItemCut");
			this.barButtonItemCut.Id = 0;
			this.barButtonItemCut.Name = "barButtonItemCut";
			this.barButtonItemCut.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemCut_ItemClick);
			// 
			// barButtonItemCopy
			// 
			resources.ApplyResources(this.barButtonItemCopy, "barButtonItemCopy");
			this.barButtonItemCopy.Id = 1;
			this.barButtonItemCopy.Name = "barButtonItemCopy";
			this.barButtonItemCopy.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemCopy_ItemClick);
			// 
			// barButtonItemPaste
			// 
			resources.ApplyResources(this.barButtonItemPaste, "barButtonItemPaste");
			this.barButtonItemPaste.Id = 2;
			this.barButtonItemPaste.Name = "barButtonItemPaste";
			this.barButtonItemPaste.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemPaste_ItemClick);
			// 
			// barButtonItemDelete
			// 
			resources.ApplyResources(this.barButtonItemDelete, "barButtonItemDelete");
			this.barButtonItemDelete.Id = 3;
			this.barButtonItemDelete.Name = "barButtonItemDelete";
			this.barButtonItemDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemDelete_ItemClick);
			// 
			// barButtonItemLoad
			// 
			resources.ApplyResources(this.barButtonItemLoad, "barButtonItemLoad");
			this.barButtonItemLoad.Id = 5;
			this.barButtonItemLoad.Name = "barButtonItemLoad";
			this.barButtonItemLoad.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemLoad_ItemClick);
			// 
			// barButtonItemSave
			// 
			resources.ApplyResources(this.barButtonItemSave, "barButtonItemSave");
			this.barButtonItemSave.Id = 6;
			this.barButtonItemSave.Name = "barButtonItemSave";
			this.barButtonItemSave.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemSave_ItemClick);
			// 
			// picEdtImage
			// 
			helpTopicProvider.SetHelpFile(this.picEdtImage, "");
			helpTopicProvider.SetHelpTopic(this.picEdtImage, "");
			resources.ApplyResources(this.picEdtImage, "picEdtImage");
			this.picEdtImage.MenuManager = this.barManager;
			this.picEdtImage.Name = "picEdtImage";
			this.barManager.SetPopupContextMenu(this.picEdtImage, this.popupMenu);
			this.picEdtImage.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
			this.picEdtImage.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Stretch;
			// 
			// popupMenu
			// 
			this.popupMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemCut),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemCopy),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemPaste),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemDelete),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemLoad, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemSave)});
			this.popupMenu.Manager = this.barManager;
			this.popupMenu.Name = "popupMenu";
			this.popupMenu.BeforePopup += new System.ComponentModel.CancelEventHandler(this.popupMenu_BeforePopup);
			// 
			// memoEditASCII
			// 
			resources.ApplyResources(this.memoEditASCII, "memoEditASCII");
			helpTopicProvider.SetHelpFile(this.memoEditASCII, "");
			helpTopicProvider.SetHelpTopic(this.memoEditASCII, "");
			this.memoEditASCII.MenuManager = this.barManager;
			this.memoEditASCII.Name = "memoEditASCII";
			this.barManager.SetPopupContextMenu(this.memoEditASCII, this.popupMenu);
			this.memoEditASCII.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
			this.memoEditASCII.Properties.ReadOnly = true;
			// 
			// memoEditUTF16
			// 
			resources.ApplyResources(this.memoEditUTF16, "memoEditUTF16");
			helpTopicProvider.SetHelpFile(this.memoEditUTF16, "");
			helpTopicProvider.SetHelpTopic(this.memoEditUTF16, "");
			this.memoEditUTF16.MenuManager = this.barManager;
			this.memoEditUTF16.Name = "memoEditUTF16";
			this.barManager.SetPopupContextMenu(this.memoEditUTF16, this.popupMenu);
			this.memoEditUTF16.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
			this.memoEditUTF16.Properties.ReadOnly = true;
			// 
			// memoEditUTF8
			// 
			resources.ApplyResources(this.memoEditUTF8, "memoEditUTF8");
			helpTopicProvider.SetHelpFile(this.memoEditUTF8, "");
			helpTopicProvider.SetHelpTopic(this.memoEditUTF8, "");
			this.memoEditUTF8.MenuManager = this.barManager;
			this.memoEditUTF8.Name = "memoEditUTF8";
			this.barManager.SetPopupContextMenu(this.memoEditUTF8, this.popupMenu);
			this.memoEditUTF8.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
			this.memoEditUTF8.Properties.ReadOnly = true;
			// 
			// pnlClient
			// 
			resources.ApplyResources(this.pnlClient, "pnlClient");
			this.pnlClient.Controls.Add(this.xtraTabControl);
			helpTopicProvider.SetHelpFile(this.pnlClient, "");
			helpTopicProvider.SetHelpTopic(this.pnlClient, "");
			this.pnlClient.Name = "pnlClient";
			// 
			// xtraTabControl
			// 
			resources.ApplyResources(this.xtraTabControl, "xtraTabControl");
			helpTopicProvider.SetHelpFile(this.xtraTabControl, "");
			helpTopicProvider.SetHelpTopic(this.xtraTabControl, "");
			this.xtraTabControl.Name = "xtraTabControl";
			this.xtraTabControl.SelectedTabPage = this.xtraTabPageImage;
			this.xtraTabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtraTabPageImage,
            this.xtraTabPageHex,
            this.xtraTabPageASCII,
            this.xtraTabPageUTF16,
            this.xtraTabPageUTF8});
			// 
			// xtraTabPageImage
			// 
			this.xtraTabPageImage.Controls.Add(this.panelImage);
			this.xtraTabPageImage.Controls.Add(this.panelImageToolbar);
			helpTopicProvider.SetHelpFile(this.xtraTabPageImage, "");
			helpTopicProvider.SetHelpTopic(this.xtraTabPageImage, "");
			this.xtraTabPageImage.Name = "xtraTabPageImage";
			resources.ApplyResources(this.xtraTabPageImage, "xtraTabPageImage");
			// 
			// panelImage
			// 
			resources.ApplyResources(this.panelImage, "panelImage");
			this.panelImage.Controls.Add(this.picEdtImage);
			helpTopicProvider.SetHelpFile(this.panelImage, "");
			helpTopicProvider.SetHelpTopic(this.panelImage, "");
			this.panelImage.Name = "panelImage";
			// 
			// panelImageToolbar
			// 
			resources.ApplyResources(this.panelImageToolbar, "panelImageToolbar");
			this.panelImageToolbar.Controls.Add(this.toolStrip1);
			helpTopicProvider.SetHelpFile(this.panelImageToolbar, "");
			helpTopicProvider.SetHelpTopic(this.panelImageToolbar, "");
			this.panelImageToolbar.Name = "panelImageToolbar";
			// 
			// toolStrip1
			// 
			helpTopicProvider.SetHelpFile(this.toolStrip1, "");
			helpTopicProvider.SetHelpTopic(this.toolStrip1, "");
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonScaleToFit});
			resources.ApplyResources(this.toolStrip1, "toolStrip1");
			this.toolStrip1.Name = "toolStrip1";
			// 
			// toolStripButtonScaleToFit
			// 
			this.toolStripButtonScaleToFit.Checked = true;
			this.toolStripButtonScaleToFit.CheckState = System.Windows.Forms.CheckState.Checked;
			this.toolStripButtonScaleToFit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonScaleToFit, "toolStripButtonScaleToFit");
			this.toolStripButtonScaleToFit.Name = "toolStripButtonScaleToFit";
			this.toolStripButtonScaleToFit.Click += new System.EventHandler(this.toolStripButtonScaleToFit_Click);
			// 
			// xtraTabPageHex
			// 
			helpTopicProvider.SetHelpFile(this.xtraTabPageHex, "");
			helpTopicProvider.SetHelpTopic(this.xtraTabPageHex, "");
			this.xtraTabPageHex.Name = "xtraTabPageHex";
			resources.ApplyResources(this.xtraTabPageHex, "xtraTabPageHex");
			// 
			// xtraTabPageASCII
			// 
			this.xtraTabPageASCII.Controls.Add(this.memoEditASCII);
			helpTopicProvider.SetHelpFile(this.xtraTabPageASCII, "");
			helpTopicProvider.SetHelpTopic(this.xtraTabPageASCII, "");
			this.xtraTabPageASCII.Name = "xtraTabPageASCII";
			resources.ApplyResources(this.xtraTabPageASCII, "xtraTabPageASCII");
			// 
			// xtraTabPageUTF16
			// 
			this.xtraTabPageUTF16.Controls.Add(this.memoEditUTF16);
			helpTopicProvider.SetHelpFile(this.xtraTabPageUTF16, "");
			helpTopicProvider.SetHelpTopic(this.xtraTabPageUTF16, "");
			this.xtraTabPageUTF16.Name = "xtraTabPageUTF16";
			resources.ApplyResources(this.xtraTabPageUTF16, "xtraTabPageUTF16");
			// 
			// xtraTabPageUTF8
			// 
			this.xtraTabPageUTF8.Controls.Add(this.memoEditUTF8);
			helpTopicProvider.SetHelpFile(this.xtraTabPageUTF8, "");
			helpTopicProvider.SetHelpTopic(this.xtraTabPageUTF8, "");
			this.xtraTabPageUTF8.Name = "xtraTabPageUTF8";
			resources.ApplyResources(this.xtraTabPageUTF8, "xtraTabPageUTF8");
			// 
			// BlobEditControl
			// 
			this.Controls.Add(this.pnlClient);
			this.Controls.Add(this.pnlButtons);
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			helpTopicProvider.SetHelpFile(this, "");
			helpTopicProvider.SetHelpTopic(this, "");
			this.Name = "BlobEditControl";
			resources.ApplyResources(this, "$this");
			this.Load += new System.EventHandler(this.BlobEditControl_Load);
			this.pnlButtons.ResumeLayout(false);
			this.pnlRadioButtons1.ResumeLayout(false);
			this.pnlRadioButtons1.PerformLayout();
			this.pnlSimpleButtons.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picEdtImage.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.popupMenu)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.memoEditASCII.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.memoEditUTF16.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.memoEditUTF8.Properties)).EndInit();
			this.pnlClient.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.xtraTabControl)).EndInit();
			this.xtraTabControl.ResumeLayout(false);
			this.xtraTabPageImage.ResumeLayout(false);
			this.xtraTabPageImage.PerformLayout();
			this.panelImage.ResumeLayout(false);
			this.panelImageToolbar.ResumeLayout(false);
			this.panelImageToolbar.PerformLayout();
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.xtraTabPageASCII.ResumeLayout(false);
			this.xtraTabPageUTF16.ResumeLayout(false);
			this.xtraTabPageUTF8.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// The viewer is created in code rather than in components, so it is removed and disposed
		/// here on its own.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.ClearByteViewer();
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
	}
}
