/*
 * Drives a toolbar combo box that switches between showing all sessions and only active ones. The
 * choice is kept in a static flag shared by every instance. Picking an item sets the flag and
 * raises the static ValueChanged event. Each instance handles that event by rewriting its own
 * shown text, with its edit handler detached during the rewrite. Instances are created only
 * through CreateControl.
 */
using System;

using DevExpress.XtraBars;
using DevExpress.XtraEditors.Repository;

using Quest.Toad.ActionManagement;
using Quest.Toad.Util;

namespace Quest.Toad.MySQL
{
	public sealed class ActionBarSession : BarEditItem, IActionControl
	{
		private UIActionEntry entry;
		private static bool active;

		private ActionBarSession(UIActionEntry entry, BarManager manager)
		{
			this.entry = entry;
			this.Manager = manager;

			comboRepository = new RepositoryItemComboBox();
			comboRepository.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;

			comboRepository.Items.Add(Global.GetString(typeof(ActionBarSession), "All"));
			comboRepository.Items.Add(Global.GetString(typeof(ActionBarSession), "Active"));

			Edit = comboRepository;

			this.Width = 80;

			ValueChanged += ActionBarSession_ValueChanged;
			// Calling the handler directly shows the current shared value in a new item. It is
			// also what first attaches the EditValueChanged handler.
			ActionBarSession_ValueChanged(null, null);
		}

		private void ActionBarSession_EditValueChanged(object sender, EventArgs e)
		{
			// The flag is true only when the selected text equals the localized "Active" string.
			// Anything else, including null, counts as All.
			active = Global.GetString(typeof(ActionBarSession), "Active").Equals(this.EditValue);
			// Raising the static event updates every instance, this one included.
			ValueChanged(this, null);
		}

		private void ActionBarSession_ValueChanged(object sender, EventArgs e)
		{
			// Detaching first keeps the assignment below from re-entering the edit handler and
			// raising the event again.
			this.EditValueChanged -= ActionBarSession_EditValueChanged;
			this.EditValue = Active ? Global.GetString(typeof(ActionBarSession), "Active") : Global.GetString(typeof(ActionBarSession), "All");
			this.EditValueChanged += ActionBarSession_EditValueChanged;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The event is static, so without unsubscribing it would keep this item reachable
				// and keep updating it.
				ValueChanged -= ActionBarSession_ValueChanged;
				this.EditValueChanged -= ActionBarSession_EditValueChanged;
			}
			base.Dispose(disposing);
		}

		public static BarItem CreateControl(UIActionEntry entry, BarManager manager)
		{
			return new ActionBarSession(entry, manager);
		}

		public static bool Active
		{
			get { return active; }
		}

		public static event EventHandler ValueChanged;
		private RepositoryItemComboBox comboRepository;

		#region IActionControl Members

		public UIActionEntry GetUIActionEntry()
		{
			return entry;
		}
		#endregion
	}
}
