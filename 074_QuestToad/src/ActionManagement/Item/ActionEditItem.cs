/*
 * Adapts an ActionItem to a DevExpress bar edit item. The constructor picks an editor repository
 * from the item's type, registers this control as the item's implementation, and copies the item's
 * state onto the bar item. Changes on the item arrive through UpdateAction and are copied onto the
 * control. User edits, clicks and Enabled changes flow back to the item and raise its events.
 * Handlers that write to the item first detach from UpdateAction so the change is not echoed back.
 * Combo entries track the item's list through ListChanged, and Dispose detaches handlers and
 * releases the editor and, when owned, the UI action.
 */
using System;
using System.Drawing;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Repository;
using Quest.Toad.Plugin;

namespace Quest.Toad.ActionManagement.Item {
	/// <summary>
	/// Represents an <see cref="BarEditItem"/> with <see cref="ActionItem"/>
        /// wrapper implementation
	/// </summary>
    internal sealed class ActionEditItem : BarEditItem, IActionControl, IActionItemImplementation {
		/// <summary>
		/// The wrapped action item
		/// </summary>
        private ActionItem item;
		/// <summary>
		/// Repository editor item
		/// </summary>
        private RepositoryItem repository;
		/// <summary>
		/// Entry for user interface action
		/// </summary>
        UIActionEntry uiAction;
		/// <summary>
		/// Track disposed state
		/// </summary>
		private bool disposed = false;

		/// <summary>
		/// Construct a <see cref="ActionEditItem"/> with given wrapped item
		/// </summary>
		/// <param name="item">The wrapped action item</param>
        /// <param name="uiAction">input UI action</param>
        public ActionEditItem(ActionItem item, UIActionEntry uiAction) {
			this.item = item;
            this.uiAction = uiAction;
			item.Implementation = this;
			item.UpdateAction += item_UpdateAction;
			ItemClick += ActionButtomItem_ItemClick;
			EditValueChanged += ActionEditItem_EditValueChanged;
			// Entries whose invocation point class is "default" are shown in bold.
			if (uiAction != null && uiAction.InvocationPoint.Class == "default") {
				Appearance.Font = new Font(Font, FontStyle.Bold);
				Appearance.Options.UseFont = true;
			}

			// ComboBox hides the text editor, so a value can only be picked from the list, while
			// ComboBoxEdit also allows typing. Types not listed leave repository null.
			switch (item.ItemType) {
				case ActionItemTypeEnum.ComboBox:
                    RepositoryItemComboBox comboDropDown = new RepositoryItemComboBox {
                        TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor
                    };
                    this.repository = comboDropDown;
                    item.Items.ListChanged += Items_ListChanged;
					ResetItems();
					break;

				case ActionItemTypeEnum.ComboBoxEdit:
                    RepositoryItemComboBox comboEditable = new RepositoryItemComboBox {
                        TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard
                    };
                    this.repository = comboEditable;
                    item.Items.ListChanged += Items_ListChanged;
					ResetItems();
					break;

				case ActionItemTypeEnum.Edit:
                    repository = new RepositoryItemTextEdit();
					break;

				case ActionItemTypeEnum.Check:
                    RepositoryItemCheckEdit check = new RepositoryItemCheckEdit {
                        ValueChecked = true,
                        ValueUnchecked = null
                    };
                    this.repository = check;
					break;
			}

			Edit = repository;

			// Initial sync: the handler ignores its arguments, so null is passed for both.
			item_UpdateAction(null, null);
		}

		void Items_ListChanged(object sender, System.ComponentModel.ListChangedEventArgs e) {
			// Mirrors one change by index so both lists keep the same order; for example, an item
			// added at index 2 inserts item.Items[2] at combo position 2. Reset rebuilds the whole
			// list.
			RepositoryItemComboBox combo = repository as RepositoryItemComboBox;
			switch (e.ListChangedType) {
				case System.ComponentModel.ListChangedType.ItemAdded:
					combo.Items.Insert(e.NewIndex, item.Items[e.NewIndex]);
					break;

				case System.ComponentModel.ListChangedType.ItemChanged:
					combo.Items[e.NewIndex] = item.Items[e.NewIndex];
					break;

				case System.ComponentModel.ListChangedType.ItemDeleted:
					combo.Items.RemoveAt(e.NewIndex);
					break;

				case System.ComponentModel.ListChangedType.Reset:
					ResetItems();
					break;
			}
		}

		/// <summary>
		/// Clears, then copies every entry in order. A null item list leaves the combo empty, and a
		/// non-combo editor is left untouched.
		/// </summary>
		private void ResetItems() {
			RepositoryItemComboBox combo = repository as RepositoryItemComboBox;
			if (combo != null) {
				combo.Items.Clear();
				if (item.Items != null) {
					foreach (object value in item.Items) {
						combo.Items.Add(value);
					}
				}
			}
		}

		void ActionEditItem_EditValueChanged(object sender, EventArgs e) {
			// Detached while writing so any UpdateAction raised by setting item.EditValue does not
			// copy the value back onto this control. The item's EditValueChanged is raised only
			// after reattaching.
			item.UpdateAction -= item_UpdateAction;

			item.EditValue = EditValue;

			item.UpdateAction += item_UpdateAction;
			item.RaiseEditValueChanged();
		}

		#region Dispose

		protected override void Dispose(bool disposing) {
			// The flag turns repeated Dispose calls into no-ops.
			if (!disposed) {
				disposed = true;

				if (disposing) {
					item.UpdateAction -= item_UpdateAction;
					item.Items.ListChanged -= Items_ListChanged;
					ItemClick -= ActionButtomItem_ItemClick;

					// The UI action is disposed only when its Item is this control.
					if (uiAction != null && uiAction.Item == this) {
						uiAction.Dispose();
					}
					repository.Dispose();

					// Clearing Implementation leaves the item without a reference to the disposed
					// control.
					item.Implementation = null;
				}

				base.Dispose(disposing);
			}
		}
		#endregion

		void ActionButtomItem_ItemClick(object sender, ItemClickEventArgs e) {
			item.RaiseItemClicked();
		}

		private void item_UpdateAction(object sender, EventArgs e) {
			// Guard against re-entry, because the Enabled setter below also writes item.Enabled.
			item.UpdateAction -= item_UpdateAction;

			Enabled = item.Enabled;
			Caption = item.Caption;
			ImageIndex = item.ImageIndex;
			Width = item.Width;

			// Each enum value maps to the same-named bar value; any unlisted value keeps the
			// current setting.
			switch (item.Visibility) {
				case ActionItemVisibilityEnum.Always:
					Visibility = BarItemVisibility.Always;
					break;

				case ActionItemVisibilityEnum.Never:
					Visibility = BarItemVisibility.Never;
					break;

				case ActionItemVisibilityEnum.OnlyInCustomizing:
					Visibility = BarItemVisibility.OnlyInCustomizing;
					break;

				case ActionItemVisibilityEnum.OnlyInRuntime:
					Visibility = BarItemVisibility.OnlyInRuntime;
					break;
			}

			switch (item.Display) {
				case ActionItemDisplayEnum.Caption:
					PaintStyle = BarItemPaintStyle.Caption;
					break;

				case ActionItemDisplayEnum.CaptionGlyph:
					PaintStyle = BarItemPaintStyle.CaptionGlyph;
					break;

				case ActionItemDisplayEnum.CaptionInMenu:
					PaintStyle = BarItemPaintStyle.CaptionInMenu;
					break;

				case ActionItemDisplayEnum.Standard:
					PaintStyle = BarItemPaintStyle.Standard;
					break;
			}

			EditValue = item.EditValue;

			item.UpdateAction += item_UpdateAction;
		}

		/// <summary>
		/// Gets or sets the action item enabled state
		/// </summary>
		public override bool Enabled {
			get { return base.Enabled; }
			set {
				base.Enabled = value;
				// A change made on the control is also pushed to the item, detached so it is not
				// echoed back through item_UpdateAction.
				item.UpdateAction -= item_UpdateAction;
				item.Enabled = value;
				item.UpdateAction += item_UpdateAction;
			}
		}

		#region IActionControl Members
		/// <summary>
		/// Gets internal wrapped <see cref="ActionItem"/> instance
		/// </summary>
		public ActionItem Item {
			get { return item; }
		}
		/// <summary>
		/// Gets the user interface action entry
		/// </summary>
		/// <returns>user interface action entry</returns>
		public UIActionEntry GetUIActionEntry() {
			// Null when the control was built without a UI action.
			return uiAction;
		}
		#endregion
	}
}
