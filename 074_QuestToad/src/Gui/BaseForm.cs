using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Quest.Toad.Controls;
using Quest.Toad.Util;

namespace Quest.Toad.Gui
{
	/// <summary>
	/// Base of the application's top-level forms: skinned, with the help topic and shared image
	/// list providers, and remembered as the active Toad form while it has the focus.
	/// </summary>
	public class BaseForm : XtraForm
	{
		private static Form toadActiveForm;
		private IContainer components;
		protected HelpTopicProvider helpTopicProvider;
		protected GlobalImageListManager globalImageListManager;
		protected DevExpress.Utils.ToolTipController toolTip;

		public BaseForm()
		{
			this.components = new Container();
			this.helpTopicProvider = new HelpTopicProvider(this.components);
			this.globalImageListManager = new GlobalImageListManager(this.components);
			this.toolTip = new DevExpress.Utils.ToolTipController(this.components);
		}

		/// <summary>
		/// The Toad form activated last (null once it is closed).
		/// </summary>
		public static Form ToadActiveForm
		{
			get { return toadActiveForm; }
		}

		/// <summary>
		/// Whether the form comes back with the size it had when it was last closed.
		/// </summary>
		protected virtual bool RestoreSize
		{
			get { return true; }
		}

		protected override void OnLoad(EventArgs e)
		{
			if (RestoreSize && Global.Settings != null && Global.Settings.FormBounds[GetType().FullName] is Rectangle)
			{
				Rectangle bounds = (Rectangle)Global.Settings.FormBounds[GetType().FullName];
				if (FormBorderStyle == FormBorderStyle.Sizable || FormBorderStyle == FormBorderStyle.SizableToolWindow)
					Size = bounds.Size;
			}
			base.OnLoad(e);
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			if (RestoreSize && Global.Settings != null && WindowState == FormWindowState.Normal)
				Global.Settings.FormBounds[GetType().FullName] = Bounds;
			base.OnFormClosed(e);
		}

		protected override void OnActivated(EventArgs e)
		{
			toadActiveForm = this;
			base.OnActivated(e);
		}

		protected override void OnHandleDestroyed(EventArgs e)
		{
			if (ReferenceEquals(toadActiveForm, this))
				toadActiveForm = null;
			base.OnHandleDestroyed(e);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
				components = null;
			}
			base.Dispose(disposing);
		}
	}
}
