/*
 * Extends the DevExpress tooltip controller so its OnFormDeactivate handler follows the form that
 * holds the active control. SubscribeFormEvents moves the single Deactivate subscription to that
 * form, or to its MDI parent, and Dispose releases it.
 */
using System;

namespace Quest.Toad.Controls {
  /// <summary>
  /// Implements the additional functionality of the ToolTipController control.
  /// </summary>
  public class ToadToolTipController : DevExpress.Utils.ToolTipController {
    private System.Windows.Forms.Form subscribedForm;

    public ToadToolTipController(System.ComponentModel.IContainer container)
      : base(container) {
    }

    public ToadToolTipController() {
    }

    protected override void Dispose(bool disposing) {
      if (disposing && subscribedForm != null) {
        subscribedForm.Deactivate -= new System.EventHandler(this.OnFormDeactivate);
        subscribedForm = null;
      }

      base.Dispose(disposing);
    }

    protected override void SubscribeFormEvents() {
      // Remove event handler (if any).
      if (subscribedForm != null) {
        subscribedForm.Deactivate -= new System.EventHandler(this.OnFormDeactivate);
        subscribedForm = null;
      }

      // Add new event handler.
      if (base.ActiveControl != null) {
        subscribedForm = base.ActiveControl.FindForm();
        if (subscribedForm != null) {
          // An MDI child is swapped for its MDI parent, and the parent's Deactivate is the event
          // that gets subscribed.
          if (subscribedForm.IsMdiChild && subscribedForm.MdiParent != null)
            subscribedForm = subscribedForm.MdiParent;
          // Removing before adding keeps one subscription even if the same form was already
          // hooked.
          subscribedForm.Deactivate -= new System.EventHandler(this.OnFormDeactivate);
          subscribedForm.Deactivate += new System.EventHandler(this.OnFormDeactivate);
        }
      }
    }
  }
}
