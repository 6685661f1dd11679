/*
 * Models a toolbar or menu action item whose display state is pushed to a separate implementation
 * object. Most property setters store the new value and call RaiseUpdate only when it actually
 * differs. RaiseUpdate fires UpdateAction only once Implementation has been assigned, so changes
 * made before that are stored quietly. Click, enabled and edit-value notifications are not
 * triggered by the setters; callers raise them through the public Raise methods. Event
 * subscriptions are swapped in with a lock-free compare-and-exchange loop. Dispose disposes the
 * implementation when it is IDisposable and drops every subscriber.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Quest.Toad.Exceptions;

namespace Quest.Toad.Plugin
{
  public sealed class ActionItem:IDisposable {
    private ActionItemTypeEnum itemType = ActionItemTypeEnum.Button;
    private ActionItemDisplayEnum display = ActionItemDisplayEnum.Standard;
    private ActionItemVisibilityEnum visibility;
    /// <summary>
    /// -1 is the value the constructors without an image index store.
    /// </summary>
    private int imageIndex = -1;
    private string caption = null;
    private string name = null;
    private object editValue = null;
    private int width = 0;
    private bool enabled = true;
    private object implementation;

    /// <summary>
    /// Created on first access to Items, so an item that never uses sub-items allocates no
    /// collection.
    /// </summary>
    private ActionItemItemCollection items = null;
    public int ImageIndex {
      get { return this.imageIndex; }
      // Unlike most other setters, this raises an update even when the index is unchanged.
      set {
        this.imageIndex = value;
        RaiseUpdate();
      }
    }
    public string Name {
      get { return this.name; }
      // Changing the name never raises an update.
      set { this.name = value; }
    }
    /// <remarks>
    /// Can only change between button and toggle after creation.
    /// </remarks>
    public ActionItemTypeEnum ItemType {
      get { return this.itemType; }
      // Setting the current value is a no-op. Otherwise only Button to Toggle or Toggle to Button
      // is accepted, and any other change throws BaseException. A successful switch does not call
      // RaiseUpdate.
      set {
        if (this.itemType != value) {
          if (this.itemType == ActionItemTypeEnum.Button && value ==
              ActionItemTypeEnum.Toggle) {
            this.itemType = value;
          }
          else if (this.itemType == ActionItemTypeEnum.Toggle && value ==
                     ActionItemTypeEnum.Button) {
            this.itemType = value;
          }
          else {
            throw new Exceptions.BaseException("Invalid post constructor change of " +
                "ItemType. Only allowed to change from button to toggle or back.");
          }
        }
      }
    }
    public ActionItemDisplayEnum Display {
      get { return this.display; }
      set {
        if (this.display != value) {
          this.display = value;
          RaiseUpdate();
        }
      }
    }
    public ActionItemVisibilityEnum Visibility {
      get { return this.visibility; }
      set {
        if (this.visibility != value) {
          this.visibility = value;
          RaiseUpdate();
        }
      }
    }
    public string Caption {
      get { return this.caption; }
      set {
        if (this.caption != value) {
          this.caption = value;
          RaiseUpdate();
        }
      }
    }
    public int Width {
      get { return this.width; }
      set {
        if (this.width != value) {
          this.width = value;
          RaiseUpdate();
        }
      }
    }
    public ActionItemItemCollection Items {
      get {
        if (this.items == null) {
          this.items = new ActionItemItemCollection();
        }
        return this.items;
      }
    }
    public object EditValue {
      get { return this.editValue; }
      set {
        // On object values, != compares references, so assigning a separately boxed 5 over a
        // stored boxed 5 counts as a change and raises an update.
        if (this.editValue != value) {
          this.editValue = value;
          RaiseUpdate();
        }
      }
    }
    public bool Enabled {
      get { return this.enabled; }
      set {
        // Only RaiseUpdate runs here; EnabledChanged subscribers are notified only when
        // RaiseEnabledChanged is called.
        if (this.enabled != value) {
          this.enabled = value;
          RaiseUpdate();
        }
      }
    }

    public ActionItem(ActionItemTypeEnum itemType, int imageIndex, string caption) {
      this.imageIndex = imageIndex;
      this.itemType = itemType;
      this.caption = caption;
    }
    public ActionItem(ActionItemTypeEnum itemType, string caption) {
      this.itemType = itemType;
      this.imageIndex = -1;
      this.caption = caption;
    }
    public ActionItem(int imageIndex, string caption) {
      this.imageIndex = imageIndex;
      this.itemType = ActionItemTypeEnum.Button;
      this.caption = caption;
    }
    public ActionItem(string caption) {
      this.itemType = ActionItemTypeEnum.Button;
      this.imageIndex = -1;
      this.caption = caption;
    }

    /// <summary>
    /// Backing delegate for ItemClicked, updated atomically by the accessors below.
    /// </summary>
    private EventHandler itemClicked;
    public event EventHandler ItemClicked {
      // Reads the current delegate, builds the combined one, and publishes it only if the field
      // still holds what was read. If another thread swapped it in between, CompareExchange
      // returns that newer value and the loop retries from it, so no concurrent subscription is
      // lost.
      add {
        EventHandler eh = this.itemClicked;
        EventHandler expected;
        do {
          expected = eh;
          EventHandler combined = (EventHandler)Delegate.Combine(expected, value);
          eh = System.Threading.Interlocked.CompareExchange(ref this.itemClicked, combined, expected);
        } while (eh != expected);
      }
      // Same retry loop as add, using Delegate.Remove. Removing a handler that was never added
      // leaves the list as it is.
      remove {
        EventHandler eh = this.itemClicked;
        EventHandler expected;
        do {
          expected = eh;
          EventHandler remaining = (EventHandler)Delegate.Remove(expected, value);
          eh = System.Threading.Interlocked.CompareExchange(ref this.itemClicked, remaining, expected);
        } while (eh != expected);
      }
    }
    private EventHandler enabledChanged;
    public event EventHandler EnabledChanged {
      add {
        EventHandler eh = this.enabledChanged;
        EventHandler expected;
        do {
          expected = eh;
          EventHandler combined = (EventHandler)Delegate.Combine(expected, value);
          eh = System.Threading.Interlocked.CompareExchange(ref this.enabledChanged, combined, expected);
        } while (eh != expected);
      }
      remove {
        EventHandler eh = this.enabledChanged;
        EventHandler expected;
        do {
          expected = eh;
          EventHandler remaining = (EventHandler)Delegate.Remove(expected, value);
          eh = System.Threading.Interlocked.CompareExchange(ref this.enabledChanged, remaining, expected);
        } while (eh != expected);
      }
    }
    private EventHandler editValueChanged;
    public event EventHandler EditValueChanged {
      add {
        EventHandler eh = this.editValueChanged;
        EventHandler expected;
        do {
          expected = eh;
          EventHandler combined = (EventHandler)Delegate.Combine(expected, value);
          eh = System.Threading.Interlocked.CompareExchange(ref this.editValueChanged, combined, expected);
        } while (eh != expected);
      }
      remove {
        EventHandler eh = this.editValueChanged;
        EventHandler expected;
        do {
          expected = eh;
          EventHandler remaining = (EventHandler)Delegate.Remove(expected, value);
          eh = System.Threading.Interlocked.CompareExchange(ref this.editValueChanged, remaining, expected);
        } while (eh != expected);
      }
    }
    /// <summary>
    /// Invoked with null event arguments; nothing happens when there are no subscribers.
    /// </summary>
    public void RaiseItemClicked() {
      if (this.itemClicked != null) {
        this.itemClicked(this, null);
      }
    }
    public void RaiseEnabledChanged() {
      if (this.enabledChanged != null) {
        this.enabledChanged(this, null);
      }
    }
    public void RaiseEditValueChanged() {
      if (this.editValueChanged != null) {
        this.editValueChanged(this, null);
      }
    }
    private EventHandler updateAction;
    public event EventHandler UpdateAction {
      add {
        EventHandler eh = this.updateAction;
        EventHandler expected;
        do {
          expected = eh;
          EventHandler combined = (EventHandler)Delegate.Combine(expected, value);
          eh = System.Threading.Interlocked.CompareExchange(ref this.updateAction, combined, expected);
        } while (eh != expected);
      }
      remove {
        EventHandler eh = this.updateAction;
        EventHandler expected;
        do {
          expected = eh;
          EventHandler remaining = (EventHandler)Delegate.Remove(expected, value);
          eh = System.Threading.Interlocked.CompareExchange(ref this.updateAction, remaining, expected);
        } while (eh != expected);
      }
    }
    /// <summary>
    /// Runs only when Implementation is non-null and UpdateAction has at least one handler;
    /// otherwise the change is not reported.
    /// </summary>
    private void RaiseUpdate() {
      if (this.implementation != null) {
        if (this.updateAction != null) {
          this.updateAction(this, null);
        }
      }
    }
    /// <summary>
    /// Assigning this does not raise an update, so state changed earlier is not pushed until the
    /// next effective property change.
    /// </summary>
    public object Implementation {
      get { return this.implementation; }
      set { this.implementation = value; }
    }

    /// <summary>
    /// The implementation reference itself is kept after disposal; only the four handler fields are
    /// cleared, so later Raise calls do nothing.
    /// </summary>
    public void Dispose() {
      IDisposable disposable = this.implementation as IDisposable;
      if (disposable != null) {
        disposable.Dispose();
      }
      this.updateAction = null;
      this.enabledChanged = null;
      this.editValueChanged = null;
      this.itemClicked = null;
    }
  }
}
