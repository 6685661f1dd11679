/*
 * Mirrors one plug-in ActionItem as a static bar item. It registers itself as the item's
 * implementation and copies the item's enabled state, caption, image index and width whenever the
 * item raises UpdateAction. Clicks are passed back through RaiseItemClicked.
 */
using System;

using DevExpress.XtraBars;

using Quest.Toad.Plugin;

namespace Quest.Toad.ActionManagement.Item
{
    /// <summary>
    /// A text item that shows a plug-in's ActionItem: caption, image and state follow the item.
    /// </summary>
    internal sealed class ActionStaticItem : BarStaticItem, IActionControl, IActionItemImplementation
    {
        private ActionItem item;
        private UIActionEntry uiAction;

        public ActionStaticItem(ActionItem item, UIActionEntry uiAction)
        {
            this.item = item;
            this.uiAction = uiAction;
            item.Implementation = this;
            item.UpdateAction += new EventHandler(item_UpdateAction);
            this.ItemClick += new ItemClickEventHandler(this.ActionStaticItem_ItemClick);
            // Copies the item's current state now rather than waiting for the first UpdateAction.
            item_UpdateAction(null, null);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unhooking both handlers and clearing Implementation leaves the item holding no
                // reference to this disposed control.
                this.item.UpdateAction -= new EventHandler(this.item_UpdateAction);
                this.ItemClick -= new ItemClickEventHandler(this.ActionStaticItem_ItemClick);
                this.item.Implementation = null;
            }
            base.Dispose(disposing);
        }

        private void ActionStaticItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.item.RaiseItemClicked();
        }

        private void item_UpdateAction(object sender, EventArgs e)
        {
            this.Enabled = this.item.Enabled;
            this.Caption = this.item.Caption;
            this.ImageIndex = this.item.ImageIndex;
            this.Width = this.item.Width;
        }

        public ActionItem Item => this.item;

        public UIActionEntry GetUIActionEntry()
        {
            return this.uiAction;
        }
    }
}
