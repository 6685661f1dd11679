using System;
using System.Windows.Forms;
using DevExpress.XtraBars;
using Quest.Toad.Trl;

namespace Quest.Toad.Dov
{
	/// <summary>
	/// Base of the object detail views: shows one trl and refreshes whenever that trl reports
	/// new data; MainControl, PopupMenu and BarManager are where the view's actions go (its
	/// context menu takes the actions of its invocation point, see SimpleExtensible).
	/// </summary>
	public class DovUserControl : Quest.Toad.Controls.BaseUserControl, ActionManagement.ISimpleExtensible
	{
		private ITrl trl;

		public virtual ITrl Trl
		{
			get { return trl; }
			set
			{
				ITrlUpdate old = trl as ITrlUpdate;
				if (old != null)
					old.Updated -= TrlUpdatedHandler;
				trl = value;
				ITrlUpdate upd = trl as ITrlUpdate;
				if (upd != null)
					upd.Updated += TrlUpdatedHandler;
				if (trl != null)
					TrlUpdated(trl, EventArgs.Empty);
			}
		}

		private void TrlUpdatedHandler(object sender, EventArgs e)
		{
			if (IsDisposed)
				return;
			if (InvokeRequired)
				BeginInvoke(new EventHandler(TrlUpdatedHandler), sender, e);
			else
				TrlUpdated(sender, e);
		}

		/// <summary>Shows the data of the trl (the sender).</summary>
		protected virtual void TrlUpdated(object sender, EventArgs eventArgs)
		{
		}

		private Db.IConnection connection;

		/// <summary>The connection of the view; the trl's own connection unless one is set.</summary>
		public Db.IConnection Connection
		{
			get { return connection ?? (trl == null ? null : trl.Connection); }
			set { connection = value; }
		}

		/// <summary>The name of the action invocation point the view's actions extend.</summary>
		public string InvocationPoint { get; set; }

		/// <summary>The module whose actions the view's context menu offers, as the browser's other views.</summary>
		public virtual string ModuleName
		{
			get { return "DatabaseBrowser"; }
		}

		public virtual Control MainControl
		{
			get { return this; }
		}

		public virtual PopupMenu PopupMenu
		{
			get { return null; }
		}

		public virtual BarManager BarManager
		{
			get { return null; }
		}

		public virtual int GetSelCount()
		{
			return 0;
		}

		public virtual ITrl[] GetDataTrls()
		{
			return new ITrl[0];
		}

		public virtual ITrl GetContextTrl()
		{
			return Trl;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				Trl = null;
			base.Dispose(disposing);
		}
	}
}
