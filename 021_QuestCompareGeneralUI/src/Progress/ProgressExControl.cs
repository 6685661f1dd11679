/*
 * Shows progress either as a determinate bar or as a stretched image, and collects error text in a
 * read-only memo that the control grows to reveal. The constructor runs the designer setup and
 * then MyInitialize, which must follow it because it moves and toggles the designer's controls.
 * ErrMessage appends text and switches the cancel button to its close caption, and ClearErrors
 * undoes that. The cancel button disables itself and raises Abort.
 */
using System;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using System.ComponentModel;
using DevExpress.XtraEditors;

using Quest.Compare.General.SysInterfaces;

namespace Quest.Compare.General.UI.Progress
{
 	public partial class ProgressExControl : UserControlStyled
	{

		#region Resource strings
 		//constants are not translatable
  	public static readonly string res_ProgressExControl_ViewDetail = Resources.GetResString("ProgressExControl_ViewDetail");
 	  public static readonly string res_ProgressExControl_HideDetail = Resources.GetResString("ProgressExControl_HideDetail");
  	public static readonly string res_ProgressExControl_CloseOnCancel = Resources.GetResString("ProgressExControl_CloseOnCancel");
  	public static readonly string res_ProgressExControl_CancelOnCancel = Resources.GetResString("ProgressExControl_CancelOnCancel");
		//potential readonly variables that can be translated
		private static readonly string TextViewDetail = res_ProgressExControl_ViewDetail;
		private static readonly string TextHideDetail = res_ProgressExControl_HideDetail;
		private static readonly string CloseOnCancel = res_ProgressExControl_CloseOnCancel;
		private static readonly string CancelOnCancel = res_ProgressExControl_CancelOnCancel;
		#endregion

		#region Constructor
		public ProgressExControl()
		{
			InitializeComponent();
			MyInitialize();
		}
		#endregion
 
		#region My Initialize
		private void MyInitialize()
		{
			#region Determining of ProgressBar
			// Placing the determinate bar exactly over the image lets IsDetermined swap between
			// them without moving anything.
			ProgressDeterm.Location = ProgressNotDeterm.Location;
			ProgressDeterm.Size = ProgressNotDeterm.Size;
			ProgressDeterm.Visible = isDetermined;
			ProgressNotDeterm.Visible = !isDetermined;
			// Hiding the details button here also collapses the control to the main panel's height
			// through OpenMessageWindow, but only if the button starts visible, since the setter
			// compares with the current value.
			ViewDetailVisible = false;
			#endregion
			memoEditErr.Text = String.Empty;
			btn_cancel.Text = CancelOnCancel;
			// The first logo in the list is the default. Showing the details button without an
			// OnViewDetail handler switches to the second, so the list needs at least two images.
			pictureBox_logo.BackgroundImage = ilLogos.Images[0];
			
		}
		#endregion

		#region Events handling
		private void btn_View_Click(object sender, System.EventArgs e)
		{
			OpenMessageWindow = !OpenMessageWindow;
		}

		public event EventHandler Abort;
		private void btn_cancel_Click(object sender, System.EventArgs e)
		{
			// The button stays disabled after a cancel until ErrMessage re-enables it.
			btn_cancel.Enabled = false;
			if(Abort != null)
				Abort(sender,e);
		}
		#endregion

		#region Properties

		public bool IsDetermined
		{
			get {return isDetermined;}
			set
			{
				isDetermined = value;
				ProgressDeterm.Visible = isDetermined;
				ProgressNotDeterm.Visible = !isDetermined;
			}
		}

		[System.ComponentModel.DefaultValue("")]
		public string ErrMessage
		{
			get {return memoEditErr.Text;}
			set 
			{
				// Each assignment appends rather than replaces, so setting "a" then "b" reads back
				// as "ab"; only ClearErrors empties it.
				memoEditErr.Text += value;
				btn_cancel.Text = CloseOnCancel;
        btn_cancel.Enabled = true;
			}
		}

		public bool OpenMessageWindow
		{
			get	{return isMessageWindowOpened;	}
			set
			{
				isMessageWindowOpened = value;
				if(value)
				{
					// With the designer's 90-pixel main panel this gives 180, and the error panel
					// fills the remaining 90 below it.
					this.Height = 2*panelMain.Size.Height;
					btn_View.Text = TextHideDetail;
					if(!ViewDetailVisible)
						btn_View.Visible = value;
				}
				else
				{
					this.Height = panelMain.Size.Height;
					btn_View.Text = TextViewDetail;
				}
			}
		}

		public void ClearErrors()
		{
			memoEditErr.Text = string.Empty;
			btn_View.Text = TextViewDetail;
			OpenMessageWindow = false;
			btn_View.Visible = false;
			btn_cancel.Text = CancelOnCancel;
		}

		public bool ViewDetailVisible
		{
			get{return btn_View.Visible;}
			set
			{
				if(value!=ViewDetailVisible)
				{
					btn_View.Visible = value;
					OpenMessageWindow = false;
					btn_View.Visible = value;
				}
				if(value)
				{
					if(OnViewDetail!=null)
					{
						EventArgsAdv eaaViewDetail = new EventArgsAdv();
						eaaViewDetail.Tag = value;
						OnViewDetail(this,eaaViewDetail);
					}
					else
					{
						pictureBox_logo.BackgroundImage = ilLogos.Images[1];
					}
				}
			}
		}

		/// <summary>
		/// Image List for Forms Compare and Backup. Since Forms are designated in PI
		/// And only Viewer reference PI this is a hook to set Image list for embedded Progress
		/// </summary>
		public ImageList LogoImages
		{
			get{	return ilLogos;	}
			set{	ilLogos = value;	}
		}
		/// <summary>
		/// For Forms Compare and Backup - Now we can change the sizes
		/// </summary>
		public Quest.Compare.General.SysInterfaces.Progress.IProgressHelper ImageHelper
		{
			get{	return m_ImageHelper;	}
			set
			{
				m_ImageHelper = value;
				// The value must not be null, because its ProgressIL is read at once to replace
				// the logo list.
				ilLogos = value.ProgressIL;
			}
		}
		#endregion

		public event EventHandlerAdv OnViewDetail;
	}	
}
