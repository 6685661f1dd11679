/*
 * Builds toolbar drop-down buttons that generate DROP, CREATE, DELETE, ALTER, UPDATE, INSERT or
 * SELECT scripts and send them to an editor, the clipboard or a file. Each static Create…Control
 * factory makes an instance wired to one static output handler through the ScriptGenerator event.
 * Clicking the button, or one of the four sub-items rebuilt into its popup menu each time it
 * opens, reads the ITrl objects from the action entry's invocation point and raises
 * ScriptGenerator with the instance as sender. The handler then picks a target from
 * GetHandlerType, which falls back to the shared Global.Settings.LastScriptOutput value that
 * sub-item clicks overwrite.
 */
using System;
using System.Collections.Generic;
using System.Data;

using DevExpress.XtraBars;

using Quest.Toad.ActionManagement;
using Quest.Toad.Editor;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.DatabaseBrowser
{
  public sealed class BrowserActionDropDown : BarButtonItem, IActionControl
  {
    #region DROP Script

    /// <summary>
    /// The caption is looked up through Global.GetString, and the returned item is already wired to
    /// DropStmtOutputHandler.
    /// </summary>
    public static BarItem CreateDropStmtControl(UIActionEntry entry, BarManager manager)
    {
      BrowserActionDropDown dropDown = new BrowserActionDropDown(entry, manager, Global.GetString(typeof(BrowserActionDropDown), "D&rop script"), DropStmtOutputHandler);
      return dropDown;
    }

    /// <summary>
    /// Maps the target string to one of the BrowserCallbackActions DROP generators. A null target
    /// skips the switch. An unrecognised string matches no case, so nothing is generated.
    /// </summary>
    private static void DropStmtOutputHandler(object sender, ITrl[] trls)
    {
      string handlerType = GetHandlerType(sender);
      if (handlerType != null)
      {
        switch (handlerType)
        {
          case "editor":
            BrowserCallbackActions.GenerateDropStatementToEditor(sender, trls);
            break;
          case "clipboard":
            BrowserCallbackActions.GenerateDropStatement(sender, trls);
            break;
          case "file":
            BrowserCallbackActions.GenerateDropStatementToFile(sender, trls);
            break;
          case "appendeditor":
            // Appending uses the active editor or, failing that, the first open editor. With none
            // open, the original sender is passed on to the editor generator unchanged.
            EditorForm editorToAppend = FindEditorToAppend();
            if (editorToAppend != null)
              sender = editorToAppend;
            BrowserCallbackActions.GenerateDropStatementToEditor(sender, trls);
            break;
        }
      }
    }
    
    #endregion
    
    #region CREATE Script
    
    /// <summary>
    /// Builds the CREATE script item. It is routed like the DROP item, only to the CREATE
    /// generators.
    /// </summary>
    public static BarItem CreateCreateStmtControl(UIActionEntry entry, BarManager manager)
    {
      BrowserActionDropDown dropDown = new BrowserActionDropDown(entry, manager, Global.GetString(typeof(BrowserActionDropDown), "&Create script"),
        CreateStmtOutputHandler);
      return dropDown;
    }

    /// <summary>
    /// Uses the same four targets and the same append fallback as DropStmtOutputHandler.
    /// </summary>
    private static void CreateStmtOutputHandler(object sender, ITrl[] trls)
    {
      string handlerType = GetHandlerType(sender);
      if (handlerType != null)
      {
        switch (handlerType)
        {
          case "editor":
            BrowserCallbackActions.GenerateCreateStatementToEditor(sender, trls);
            break;
          case "clipboard":
            BrowserCallbackActions.GenerateCreateStatement(sender, trls);
            break;
          case "file":
            BrowserCallbackActions.GenerateCreateStatementToFile(sender, trls);
            break;
          case "appendeditor":
            EditorForm editorToAppend = FindEditorToAppend();
            if (editorToAppend != null)
              sender = editorToAppend;
            BrowserCallbackActions.GenerateCreateStatementToEditor(sender, trls);
            break;
        }
      }
    }

    #endregion

    #region DELETE statement

    /// <summary>
    /// Builds the DELETE statement item, routed to the DELETE generators.
    /// </summary>
    public static BarItem CreateDeleteStmtControl(UIActionEntry entry, BarManager manager)
    {
      BrowserActionDropDown dropDown = new BrowserActionDropDown(entry, manager, Global.GetString(typeof(BrowserActionDropDown), "&Delete statement"),
        DeleteStmtOutputHandler);
      return dropDown;
    }

    private static void DeleteStmtOutputHandler(object sender, ITrl[] trls)
    {
      string handlerType = GetHandlerType(sender);
      if (handlerType != null)
      {
        switch (handlerType)
        {
          case "editor":
            BrowserCallbackActions.GenerateDeleteStatementToEditor(sender, trls);
            break;
          case "clipboard":
            BrowserCallbackActions.GenerateDeleteStatement(sender, trls);
            break;
          case "file":
            BrowserCallbackActions.GenerateDeleteStatementToFile(sender, trls);
            break;
          case "appendeditor":
            EditorForm editorToAppend = FindEditorToAppend();
            if (editorToAppend != null)
              sender = editorToAppend;
            BrowserCallbackActions.GenerateDeleteStatementToEditor(sender, trls);
            break;
        }
      }
    }

    #endregion

    #region ALTER Script

    /// <summary>
    /// Builds the ALTER script item, routed to the ALTER generators.
    /// </summary>
    public static BarItem CreateAlterStmtControl(UIActionEntry entry, BarManager manager)
    {
      BrowserActionDropDown dropDown = new BrowserActionDropDown(entry, manager, Global.GetString(typeof(BrowserActionDropDown), "&Alter script"),
        AlterStmtOutputHandler);
      return dropDown;
    }

    private static void AlterStmtOutputHandler(object sender, ITrl[] trls)
    {
      string handlerType = GetHandlerType(sender);
      if (handlerType != null)
      {
        switch (handlerType)
        {
          case "editor":
            BrowserCallbackActions.GenerateAlterStatementToEditor(sender, trls);
            break;
          case "clipboard":
            BrowserCallbackActions.GenerateAlterStatement(sender, trls);
            break;
          case "file":
            BrowserCallbackActions.GenerateAlterStatementToFile(sender, trls);
            break;
          case "appendeditor":
            EditorForm editorToAppend = FindEditorToAppend();
            if (editorToAppend != null)
              sender = editorToAppend;
            BrowserCallbackActions.GenerateAlterStatementToEditor(sender, trls);
            break;
        }
      }
    }

    #endregion

    #region UPDATE statement

    /// <summary>
    /// Builds the UPDATE statement item, routed to the UPDATE generators.
    /// </summary>
    public static BarItem CreateUpdateStmtControl(UIActionEntry entry, BarManager manager)
    {
      BrowserActionDropDown dropDown = new BrowserActionDropDown(entry, manager, Global.GetString(typeof(BrowserActionDropDown), "&Update statement"),
        UpdateStmtOutputHandler);
      return dropDown;
    }

    private static void UpdateStmtOutputHandler(object sender, ITrl[] trls)
    {
      string handlerType = GetHandlerType(sender);
      if (handlerType != null)
      {
        switch (handlerType)
        {
          case "editor":
            BrowserCallbackActions.GenerateUpdateStatementToEditor(sender, trls);
            break;
          case "clipboard":
            BrowserCallbackActions.GenerateUpdateStatement(sender, trls);
            break;
          case "file":
            BrowserCallbackActions.GenerateUpdateStatementToFile(sender, trls);
            break;
          case "appendeditor":
            EditorForm editorToAppend = FindEditorToAppend();
            if (editorToAppend != null)
              sender = editorToAppend;
            BrowserCallbackActions.GenerateUpdateStatementToEditor(sender, trls);
            break;
        }
      }
    }

    #endregion

    #region INSERT statement

    /// <summary>
    /// Builds the INSERT statement item, routed to the INSERT generators.
    /// </summary>
    public static BarItem CreateInsertStmtControl(UIActionEntry entry, BarManager manager)
    {
      BrowserActionDropDown dropDown = new BrowserActionDropDown(entry, manager, Global.GetString(typeof(BrowserActionDropDown), "&Insert statement"),
        InsertStmtOutputHandler);
      return dropDown;
    }

    private static void InsertStmtOutputHandler(object sender, ITrl[] trls)
    {
      string handlerType = GetHandlerType(sender);
      if (handlerType != null)
      {
        switch (handlerType)
        {
          case "editor":
            BrowserCallbackActions.GenerateInsertStatementToEditor(sender, trls);
            break;
          case "clipboard":
            BrowserCallbackActions.GenerateInsertStatement(sender, trls);
            break;
          case "file":
            BrowserCallbackActions.GenerateInsertStatementToFile(sender, trls);
            break;
          case "appendeditor":
            EditorForm editorToAppend = FindEditorToAppend();
            if (editorToAppend != null)
              sender = editorToAppend;
            BrowserCallbackActions.GenerateInsertStatementToEditor(sender, trls);
            break;
        }
      }
    }

    #endregion

    #region SELECT statement

    /// <summary>
    /// Builds the SELECT statement item, routed to the SELECT generators.
    /// </summary>
    public static BarItem CreateSelectStmtControl(UIActionEntry entry, BarManager manager)
    {
      BrowserActionDropDown dropDown = new BrowserActionDropDown(entry, manager, Global.GetString(typeof(BrowserActionDropDown), "&Select statement"),
        SelectStmtOutputHandler);
      return dropDown;
    }

    private static void SelectStmtOutputHandler(object sender, ITrl[] trls)
    {
      string handlerType = GetHandlerType(sender);
      if (handlerType != null)
      {
        switch (handlerType)
        {
          case "editor":
            BrowserCallbackActions.GenerateSelectStatementToEditor(sender, trls);
            break;
          case "clipboard":
            BrowserCallbackActions.GenerateSelectStatement(sender, trls);
            break;
          case "file":
            BrowserCallbackActions.GenerateSelectStatementToFile(sender, trls);
            break;
          case "appendeditor":
            EditorForm editorToAppend = FindEditorToAppend();
            if (editorToAppend != null)
              sender = editorToAppend;
            BrowserCallbackActions.GenerateSelectStatementToEditor(sender, trls);
            break;
        }
      }
    }

    #endregion

    /// <summary>
    /// Prefers the main form's active document when it is an EditorForm. Otherwise it returns the
    /// first EditorForm in the document list, and it returns null when no editor is open.
    /// </summary>
    public static EditorForm FindEditorToAppend()
    {
      EditorForm editorToAppend = Global.MainForm.ActiveDocument as EditorForm;
      if(editorToAppend == null)
      {
        foreach (var document in Global.MainForm.Documents)
        {
          if(document is EditorForm)
          {
            editorToAppend = (EditorForm) document;
            break;
          }
        }
      }
      return editorToAppend;
    }

    #region ImplementIActionControl

    /// <summary>
    /// The action entry is returned by GetUIActionEntry, and every click reads its ITrl data from
    /// this entry. The popup menu is this button's drop-down.
    /// </summary>
    private UIActionEntry entry;
    private DevExpress.XtraBars.PopupMenu menu;

    private string hint = String.Empty;
    /// <summary>
    /// The format is fetched through Global.GetString so it can differ from "{0}".
    /// UpdateCaptionAndHint feeds actionName into it to build the caption.
    /// </summary>
    private string captionFormat = Global.GetString(typeof(BrowserActionDropDown), "{0}");
    private string actionName = String.Empty;

    /// <summary>
    /// Creates the popup menu and hooks BeforePopup, so the menu contents are built each time the
    /// menu opens rather than here.
    /// </summary>
    private void InitializeOwn()
    {

      ImageIndex = 291;
      menu = new DevExpress.XtraBars.PopupMenu();
      menu.BeforePopup += new System.ComponentModel.CancelEventHandler(menu_BeforePopup);

      // The button is split: clicking its main part raises ItemClick and reuses the last output
      // target, while the arrow opens the menu of targets.
      PaintStyle = BarItemPaintStyle.CaptionInMenu;
      ButtonStyle = BarButtonStyle.DropDown;
      ActAsDropDown = false;

      DropDownControl = menu;
      UpdateCaptionAndHint();
    }

    /// <summary>
    /// InitializeOwn runs before entry is assigned. This works because the menu is filled only on
    /// popup and clicks happen only after construction.
    /// </summary>
    public BrowserActionDropDown(UIActionEntry entry, BarManager manager, string actionText, GenerateScriptDelegate ScriptGeneratorHandler) :
      base(manager, null)
    {
      actionName = actionText;
      // A fresh GUID gives each instance a distinct item name.
      Name = Guid.NewGuid().ToString();
      InitializeOwn();
      ItemClick += new ItemClickEventHandler(BrowserActionDropDown_ItemClick);
      this.entry = entry;
      ImageIndex = 198;

      // The handler passed in becomes the only subscriber unless other code adds more through the
      // public event.
      ScriptGenerator += ScriptGeneratorHandler;
    }

    /// <summary>
    /// Rebuilding the menu on each opening creates new items with default fonts. Only the item
    /// whose Tag equals the saved output setting is set to bold, so it marks the target a plain
    /// click would use.
    /// </summary>
    void menu_BeforePopup(object sender, System.ComponentModel.CancelEventArgs e)
    {
      PopulateData();
      foreach (BarItemLink link in menu.ItemLinks)
      {
        if ((string)link.Item.Tag == Global.Settings.LastScriptOutput)
          ((BarButtonItem)link.Item).ItemAppearance.Normal.Font = new System.Drawing.Font(((BarButtonItem)link.Item).ItemAppearance.Normal.Font,
              System.Drawing.FontStyle.Bold);
      }
    }

    /// <summary>
    /// This handles the main part of the button, whose ItemClick item is this instance. The ITrl
    /// data is read from that instance's entry and goes through the same path as a sub-item click,
    /// without changing the saved target.
    /// </summary>
    private void BrowserActionDropDown_ItemClick(object sender, ItemClickEventArgs e)
    {
      BrowserActionDropDown dropDown = e.Item as BrowserActionDropDown;

      if (dropDown != null)
      {
        UpdateCaptionAndHint();
        ITrl[] trls = dropDown.GetUIActionEntry().UIInvocationPoint.GetDataTrls();
        MenuClickHandler(trls);
      }
    }

    /// <summary>
    /// Clears and re-adds four check-style items. Each item's Tag holds the target string that the
    /// output handlers switch on, and each item is handled by ClickedSubItem.
    /// </summary>
    private void PopulateData()
    {
      menu.ItemLinks.Clear();
      BarButtonItem item = null;

      item = new BarButtonItem(Manager, Global.GetString(typeof(BrowserActionDropDown), "To &Editor"));
      // The Tag strings must match the switch cases in the output handlers exactly, or a selection
      // generates nothing.
      item.Tag = "editor";
      item.ButtonStyle = BarButtonStyle.Check;
      item.ImageIndex = 278;
      item.ItemClick += new ItemClickEventHandler(ClickedSubItem);
      item.Visibility = BarItemVisibility.Always;
      menu.AddItem(item);

      item = new BarButtonItem(Manager, Global.GetString(typeof(BrowserActionDropDown), "&Append To Editor"));
      item.Tag = "appendeditor";
      item.ButtonStyle = BarButtonStyle.Check;
      item.ImageIndex = 453;
      item.ItemClick += new ItemClickEventHandler(ClickedSubItem);
      item.Visibility = BarItemVisibility.Always;
      menu.AddItem(item);

      item = new BarButtonItem(Manager, Global.GetString(typeof(BrowserActionDropDown), "To &Clipboard"));
      item.Tag = "clipboard";
      item.ButtonStyle = BarButtonStyle.Check;
      item.ImageIndex = 1;
      item.ItemClick += new ItemClickEventHandler(ClickedSubItem);
      item.Visibility = BarItemVisibility.Always;
      menu.AddItem(item);

      item = new BarButtonItem(Manager, Global.GetString(typeof(BrowserActionDropDown), "To &File"));
      item.Tag = "file";
      item.ButtonStyle = BarButtonStyle.Check;
      item.ImageIndex = 6;
      item.ItemClick += new ItemClickEventHandler(ClickedSubItem);
      item.Visibility = BarItemVisibility.Always;
      menu.AddItem(item);
    }



    /// <summary>
    /// Skips the update while Global.Settings is null. The hint text names the saved output target.
    /// </summary>
    private void UpdateCaptionAndHint()
    {
      if (Global.Settings != null)
      {
        Caption = String.Format(captionFormat, actionName);
        Hint = Global.GetString(typeof(BrowserActionDropDown), "Send script to {0}", Global.Settings.LastScriptOutput);
      }
    }

    /// <summary>
    /// Stores the chosen item's Tag as the shared last output before generating, so the handler's
    /// GetHandlerType reads the new value. For example, after "To &amp;File" the setting becomes
    /// "file", and a later plain button click also writes to a file.
    /// </summary>
    private void ClickedSubItem(object sender, ItemClickEventArgs e)
    {
      if (e.Item != null)
      {
        Global.Settings.LastScriptOutput = (string)e.Item.Tag;
        UpdateCaptionAndHint();
        ITrl[] trls = GetUIActionEntry().UIInvocationPoint.GetDataTrls();
        MenuClickHandler(trls);
      }
    }

    /// <summary>
    /// Does nothing when the invocation point returns no data or when no generator is subscribed.
    /// </summary>
    private void MenuClickHandler(ITrl[] trls)
    {
      if (trls != null && scriptGenerator != null)
      {
        // The sender is always this drop-down, so GetHandlerType falls back to the saved setting
        // unless the sender is an EditorControl.
        scriptGenerator(this, trls);
      }
    }

    /// <summary>
    /// Backing field for ScriptGenerator, invoked directly by MenuClickHandler.
    /// </summary>
    private GenerateScriptDelegate scriptGenerator;

    public delegate void GenerateScriptDelegate(object sender, ITrl[] trls);

    /// <summary>
    /// Uses the same snapshot-and-retry CompareExchange loop as a standard event, updating the
    /// delegate without a lock.
    /// </summary>
    public event BrowserActionDropDown.GenerateScriptDelegate ScriptGenerator
    {
      add
      {
        GenerateScriptDelegate comparer = scriptGenerator;
        GenerateScriptDelegate comparand;
        do
        {
          comparand = comparer;
          comparer = System.Threading.Interlocked.CompareExchange<GenerateScriptDelegate>(ref scriptGenerator, (GenerateScriptDelegate)Delegate.Combine(comparand, value), comparand);
        }
        while (comparer != comparand);
      }
      remove
      {
        GenerateScriptDelegate comparer = scriptGenerator;
        GenerateScriptDelegate comparand;
        do
        {
          comparand = comparer;
          comparer = System.Threading.Interlocked.CompareExchange<GenerateScriptDelegate>(ref scriptGenerator, (GenerateScriptDelegate)Delegate.Remove(comparand, value), comparand);
        }
        while (comparer != comparand);
      }
    }


    /// <summary>
    /// An EditorControl sender forces the editor target. Any other sender uses the saved setting,
    /// which may be null or a string that no handler case matches.
    /// </summary>
    private static string GetHandlerType(object sender)
    {
      if (sender is EditorControl)
      {
        return "editor";
      }

      return Global.Settings.LastScriptOutput;
    }


    public override string Hint
    {
      get { return hint; }
      set { return; }
    }

    /// <summary>
    /// Gives access to the action entry that supplied the ITrl data when a click generates a
    /// script.
    /// </summary>
    public UIActionEntry GetUIActionEntry()
    {
      return entry;
    }

    #endregion
  }
}
