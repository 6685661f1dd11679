/*
 * Provides a toolbar drop-down button whose main part converts the SQL in the active editor to
 * embedded application code, and whose arrow opens a menu of conversion templates. The constructor
 * wires the popup, the click handler and a notification subscription that Dispose removes. The
 * menu is built lazily on its first popup from SqlConversion.GetTemplates and the default template
 * in EditorSettings. SettingsChanged clears the menu so the next popup rebuilds it with current
 * data. Picking a template stores it as the default, and the last menu item opens the application
 * code settings page.
 */
using System;
using Quest.Toad.ActionManagement;
using Quest.Toad.Util;
using DevExpress.XtraBars;
using Quest.Toad.Settings;
using Quest.Toad.Notification;
using System.Collections.Generic;
using System.ComponentModel;

namespace Quest.Toad.Editor
{
  public sealed class ActionApplicationCodeItem : BarButtonItem, IActionControl, ISettingsEventSink
  {
    private UIActionEntry entry;

    private PopupMenu menu;

    /// <summary>
    /// Private, so instances come only from CreateApplicationCodeControl. The popup menu exists
    /// from the start but stays empty until it is first opened.
    /// </summary>
    private ActionApplicationCodeItem(UIActionEntry entry, BarManager manager)
      : base(manager, null)
    {
      menu = new PopupMenu();
      menu.BeforePopup += new CancelEventHandler(menu_BeforePopup);

      this.entry = entry;

      this.Caption = entry.InvocationPoint.Action.Caption;
      this.PaintStyle = BarItemPaintStyle.CaptionInMenu;

      this.ButtonStyle = BarButtonStyle.DropDown;
      // With ActAsDropDown off, clicking the button raises ItemClick and only the arrow opens the
      // menu set as DropDownControl.
      ActAsDropDown = false;
      DropDownControl = menu;

      // Balanced by RemoveSubscriber in Dispose, so the notification list does not keep a disposed
      // item.
      NotificationManager.AddSubscriber(this);

      this.ItemClick += new ItemClickEventHandler(ActionApplicationCodeItem_ItemClick);
    }

    void menu_BeforePopup(object sender, CancelEventArgs e)
    {
        // An empty menu means it was never built or SettingsChanged cleared it; otherwise the
        // existing entries are reused.
        if (this.menu.ItemLinks.Count == 0)
        {
            PopulateData();
        }
    }

    void ActionApplicationCodeItem_ItemClick(object sender, ItemClickEventArgs e)
    {
      // When no document is active, or it is not an EditorForm, the click does nothing.
      var editor = Global.MainForm.ActiveDocument as EditorForm;
      if (editor != null)
      {
        editor.SqlToEmbeddedSql();
      }
    }

    private void PopulateData()
    {
      List<SqlConversionTemplate> templates = SqlConversion.GetTemplates();

      string defaultTemplate = EditorSettings.Instance.DefaultEmbeddedSqlTemplate;

      foreach (SqlConversionTemplate st in templates)
      {
        // Only the template whose name equals the stored default starts checked; with a null
        // default none is checked. Items share GroupIndex 1 so they behave as one exclusive group.
        BarCheckItem item = new BarCheckItem(this.Manager, (defaultTemplate != null && st.Name == defaultTemplate));
        item.Caption = st.Name;
        item.GroupIndex = 1;
        item.ItemClick += new ItemClickEventHandler(ClickedItem);
        item.Visibility = BarItemVisibility.Always;

        this.menu.AddItem(item);
      }
      BarButtonItem itemOption = new BarButtonItem(this.Manager, Global.GetString(typeof(ActionApplicationCodeItem), "Modify Application Code Templates..."));
      itemOption.GroupIndex = 2;
      itemOption.ItemClick += new ItemClickEventHandler(ClickedOptionItem);
      itemOption.Visibility = BarItemVisibility.Always;

      // BeginGroup puts a separator between the template list and the options entry.
      this.menu.AddItem(itemOption).BeginGroup = true;
    }

    void ClickedItem(object sender, ItemClickEventArgs e)
    {
      // The caption is the template name set in PopulateData, so it can be stored directly as the
      // default.
      EditorSettings.Instance.DefaultEmbeddedSqlTemplate = e.Item.Caption;
    }

    void ClickedOptionItem(object sender, ItemClickEventArgs e)
    {
        ShowSettingsInternal();
    }

    /// <summary>
    /// Built from localized pieces around the default template name, e.g. a default of "X" yields
    /// "Add X application code to a SQL statement"; with no default a fixed "language not set" text
    /// is returned.
    /// </summary>
    public static string AddApplicationCodeToolTip
    {
      get
      {
        string defaultTemplate = EditorSettings.Instance.DefaultEmbeddedSqlTemplate;
        if (defaultTemplate != null)
        {
          return Global.GetString(typeof(ActionApplicationCodeItem), "Add ") + defaultTemplate + Global.GetString(typeof(ActionApplicationCodeItem), " application code to a SQL statement");
        }
        else
        {
          return Global.GetString(typeof(ActionApplicationCodeItem), "Add application code to a SQL statement (language not set)");
        }
      }
    }

    public static string RemoveApplicationCodeToolTip
    {
      get
      {
        string defaultTemplate = EditorSettings.Instance.DefaultEmbeddedSqlTemplate;
        if (defaultTemplate != null)
        {
          return Global.GetString(typeof(ActionApplicationCodeItem), "Remove ") + defaultTemplate + Global.GetString(typeof(ActionApplicationCodeItem), " application code from a SQL statement");
        }
        else
        {
          return Global.GetString(typeof(ActionApplicationCodeItem), "Remove application code from a SQL statement (language not set)");
        }
      }
    }

    public static BarItem CreateApplicationCodeControl(UIActionEntry entry, BarManager manager)
    {
      return new ActionApplicationCodeItem(entry, manager);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        NotificationManager.RemoveSubscriber(this);
      }
      base.Dispose(disposing);
    }

    internal static void ShowSettingsInternal()
    {
        // Opens the options dialog on the editor's application code page; also used by the menu's
        // last entry.
        SettingForm.ShowOptions("SettingCategory:200Editor/SettingControl:008Application Code");
    }

    #region IActionControl Members

    public UIActionEntry GetUIActionEntry()
    {
      return entry;
    }

    public void SettingsChanged(object sender, EventArgs args)
    {
      // Dropping the links makes menu_BeforePopup rebuild the list, so the check mark follows the
      // new default.
      this.menu.ClearLinks();
    }

    public void RevertSettings(object sender, EventArgs args)
    {
    }

    #endregion
  }
}
