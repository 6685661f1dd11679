/*
 * Mirrors a plugin action item onto a DevExpress bar button and keeps the two in step in both
 * directions. The constructor makes the button the item's implementation, subscribes to the item's
 * UpdateAction event and copies the item's state onto the button. Clicks are passed back to the
 * item, and check-style buttons also push their pressed state back as EditValue. Every write into
 * the item happens while item_UpdateAction is unsubscribed, so a change that starts at the button
 * does not loop back into a refresh. Dispose removes the subscriptions and detaches the button
 * from the item.
 */
using System;

using DevExpress.XtraBars;
using DevExpress.Utils;

using Quest.Toad.Plugin;

namespace Quest.Toad.ActionManagement.Item
{
    internal sealed class ActionButtonItem : BarButtonItem, IActionControl, IActionItemImplementation
    {
        /// <summary>
        /// The action item this button mirrors. It is read on every refresh and written when the
        /// user toggles the button or when Enabled is set.
        /// </summary>
        private ActionItem item;
        private UIActionEntry uiAction;
        /// <summary>
        /// Makes Dispose run its unsubscribing and detaching only once.
        /// </summary>
        private bool disposed;

        public ActionButtonItem(ActionItem item, UIActionEntry uiAction)
        {
            this.item = item;
            this.uiAction = uiAction;
            // Seeds EditValue with a bool before the first refresh, because item_UpdateAction
            // casts EditValue to bool and that cast throws on null or any other type.
            item.EditValue = this.Down;

            item.Implementation = this;
            item.UpdateAction += new EventHandler(item_UpdateAction);
            this.ItemClick += new ItemClickEventHandler(this.ActionButtomItem_ItemClick);

            // Entries whose invocation point class is "default" are drawn in bold.
            if (uiAction != null && uiAction.InvocationPoint.Class == "default")
            {
                this.Appearance.Font = new System.Drawing.Font(this.Font, System.Drawing.FontStyle.Bold);
                this.Appearance.Options.UseFont = true;
            }
            // Runs the first sync; the handler ignores its sender and arguments, so nulls are
            // passed.
            item_UpdateAction(null, null);
        }

        protected override void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                this.disposed = true;

                if (disposing)
                {
                    this.item.UpdateAction -= new EventHandler(this.item_UpdateAction);

                    this.ItemClick -= new ItemClickEventHandler(this.ActionButtomItem_ItemClick);
                    // DownChanged is removed unconditionally because it is attached only for
                    // check-style buttons.
                    this.DownChanged -= new ItemClickEventHandler(this.ActionToggleItem_DownChanged);

                    // The UI entry is disposed only while its Item is still this button, so an
                    // entry that now points at another control is left alone.
                    if (this.uiAction != null && object.ReferenceEquals(this.uiAction.Item, this))
                    {
                        this.uiAction.Dispose();
                    }
                    this.item.Implementation = null;
                }
                base.Dispose(disposing);
            }
        }

        private void ActionToggleItem_DownChanged(object sender, ItemClickEventArgs e)
        {
            // UpdateAction is detached during the write so that any update it triggers cannot
            // rerun the refresh and reset Down. Listeners are told through RaiseEditValueChanged
            // only after the handler is back.
            this.item.UpdateAction -= new System.EventHandler(this.item_UpdateAction);
            this.item.EditValue = this.Down;
            this.item.UpdateAction += new System.EventHandler(this.item_UpdateAction);
            this.item.RaiseEditValueChanged();
        }

        private void ActionButtomItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.item.RaiseItemClicked();
        }

        private void item_UpdateAction(object sender, EventArgs e)
        {
            // Both handlers are detached while properties are copied. Setting Down would otherwise
            // fire DownChanged and write back into the item. Setting Enabled also goes through the
            // override below, which writes item.Enabled.
            this.DownChanged -= this.ActionToggleItem_DownChanged;
            this.item.UpdateAction -= new EventHandler(this.item_UpdateAction);

            this.Enabled = this.item.Enabled;
            this.Caption = this.item.Caption;
            this.ImageIndex = this.item.ImageIndex;
            this.Width = this.item.Width;
            this.Down = (bool)this.item.EditValue;


            // A Button item becomes a plain button. Every other item type becomes a check button
            // whose Down state toggles.
            this.ButtonStyle = this.item.ItemType == ActionItemTypeEnum.Button ? BarButtonStyle.Default : BarButtonStyle.Check;

            // DownChanged is attached only after Down has been copied, so the copied state is not
            // reported back as a user toggle.
            this.DownChanged -= this.ActionToggleItem_DownChanged;
            if (this.ButtonStyle == BarButtonStyle.Check)
            {
                this.DownChanged += this.ActionToggleItem_DownChanged;
            }

            // Each value maps one to one. A value not listed here leaves Visibility unchanged, and
            // the same holds for PaintStyle below.
            switch (this.item.Visibility)
            {
                case ActionItemVisibilityEnum.Always:
                    this.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
                    break;
                case ActionItemVisibilityEnum.Never:
                    this.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                    break;
                case ActionItemVisibilityEnum.OnlyInCustomizing:
                    this.Visibility = DevExpress.XtraBars.BarItemVisibility.OnlyInCustomizing;
                    break;
                case ActionItemVisibilityEnum.OnlyInRuntime:
                    this.Visibility = DevExpress.XtraBars.BarItemVisibility.OnlyInRuntime;
                    break;
            }

            switch (this.item.Display)
            {
                case ActionItemDisplayEnum.Caption:
                    this.PaintStyle = BarItemPaintStyle.Caption;
                    break;
                case ActionItemDisplayEnum.CaptionGlyph:
                    this.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
                    break;
                case ActionItemDisplayEnum.CaptionInMenu:
                    this.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu;
                    break;
                case ActionItemDisplayEnum.Standard:
                    this.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.Standard;
                    break;
            }

            // Resubscribes at the end so that later changes to the item refresh the button again.
            this.item.UpdateAction += new System.EventHandler(this.item_UpdateAction);
        }

        /// <summary>
        /// Setting Enabled on the button also sets it on the item. The handler is detached so that
        /// the item's update does not call back into item_UpdateAction.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                base.Enabled = value;

                this.item.UpdateAction -= new System.EventHandler(this.item_UpdateAction);
                this.item.Enabled = value;
                this.item.UpdateAction += new System.EventHandler(this.item_UpdateAction);
            }
        }

        #region IActionControl Members

        public Quest.Toad.Plugin.ActionItem Item => this.item;

        public UIActionEntry GetUIActionEntry()
        {
            return this.uiAction;
        }


        #endregion
    }
}
