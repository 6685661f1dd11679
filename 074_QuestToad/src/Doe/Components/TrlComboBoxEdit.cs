/*
 * A DevExpress combo box that lists the child trls of a source trl set through Trl, and refills
 * its items each time the popup opens. Items come from the source's filtered list when it supports
 * filtering, using a local filter when one is set and the global filter context otherwise, or else
 * from its plain list. A filter button opens the filter editor, and its image tracks the filter in
 * force. The popup, edit-value and selected-index handlers keep selectedValue, selectedTrl and
 * preExistedSelect in step with what was picked or typed, coordinating through
 * selectedValueChangedFlag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Quest.Toad.Filter;
using Quest.Toad.GlobalizedProperties;
using Quest.Toad.Notification;
using Quest.Toad.Settings;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors;
using System.Diagnostics.CodeAnalysis;

namespace Quest.Toad.Doe.Components {
   public class TrlComboBoxEdit : ComboBoxEdit {
      /// <summary>
      /// List item keyed by the trl's Name; the key is both the displayed text (ToString) and the
      /// basis for equality and ordering.
      /// </summary>
      private struct DBTrlKeyValuePair : IComparable {
         public DBTrlKeyValuePair(string key, ITrl value) {
            _key = key;
            _trl = value;
         }

         public string Key {
            get { return _key; }
         }

         public ITrl Value {
            get { return _trl; }
         }

         public override string ToString() {
            return _key;
         }

         /// <summary>
         /// Culture-sensitive comparison of keys; for any other type it returns -1, placing this
         /// item first.
         /// </summary>
         public int CompareTo(object obj) {
            if (obj is DBTrlKeyValuePair) {
               DBTrlKeyValuePair temp = (DBTrlKeyValuePair)obj;
               return _key.CompareTo(temp.Key);
            } else {
               return -1;
            }
         }

         public static bool operator ==(DBTrlKeyValuePair lhs, DBTrlKeyValuePair rhs) {
            return lhs.Key == rhs.Key;
         }

         public static bool operator !=(DBTrlKeyValuePair lhs, DBTrlKeyValuePair rhs) {
            return !(lhs == rhs);
         }

         /// <summary>
         /// Also equal to a string that matches the key, so an item compares equal to its name
         /// text, which lets the handlers below look items up by text.
         /// </summary>
         public override bool Equals(object obj) {
            if (obj is DBTrlKeyValuePair) {
               DBTrlKeyValuePair temp = (DBTrlKeyValuePair)obj;
               return temp == this;
            } else {
               return obj is string && obj.ToString() == _key;
            }
         }

         public override int GetHashCode() {
            return base.GetHashCode();
         }

         private string _key;
         private ITrl _trl;
      }
      /// <summary>
      /// Source whose children fill the list.
      /// </summary>
      private ITrl trl;
      /// <summary>
      /// When set, used in place of the global filter context for this source.
      /// </summary>
      private FilterInfo localFilterInfo;
      private TrlDisplayType displayType = TrlDisplayType.NameComment;
      /// <summary>
      /// True when the value taken from the popup matched a listed item; typing clears it.
      /// </summary>
      private bool preExistedSelect;
      [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
      private bool selectedValueChangedFlag;
      private string selectedValue = String.Empty;
      private bool showRestrict = true;
      private List<string> restrictList;
      private ITrl selectedTrl;
      private EditorButton filterButton;

      [Browsable(false)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public ITrl Trl
      {
         get { return trl; }
         // On a new source, the filter button is shown only for filterable sources, with the image
         // of the global filter for that source, and then the list is refilled.
         set {
            if (trl != value) {
               trl = value;

               // Check/set filter information
               ITrlFilter trlFilter = trl as ITrlFilter;
               if (trlFilter != null) {
                  filterButton.Visible = true;
                  filterButton.Image = Global.ImageList.Images[FilterInfo.FilterImageIndex(Global.Settings.FilterContext[trl])];
               } else {
                  filterButton.Visible = false;
               }

               // Populate
               PopulateList();
               SelectFirstItem();
            }

            // Must be clear on no sources!
            if (trl == null) {
               this.Properties.Items.Clear();
            }

            // Runs on every set, so assigning the same source still resets the selection to the
            // first item, or to none when the list is empty.
            SelectFirstItem();
         }
      }

      [Browsable(false)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public ITrl SelectedTrl
      {
         get
         {
            return selectedTrl;
         }

         // Adds the trl as the only item when the list is empty, then shows its name as the edit
         // value.
         set
         {
            selectedTrl = value;
            if (this.Properties.Items.Count <= 0) {
               this.Properties.Items.Add(new DBTrlKeyValuePair(selectedTrl.Name, selectedTrl));
            }
            this.EditValue = selectedTrl.Name;
         }
      }

      public FilterInfo LocalFilterinfo
      {
         get { return localFilterInfo; }
         // A non-null filter refreshes the button image at once; the items pick it up on the next
         // popup.
         set
         {
            localFilterInfo = value;
            if (localFilterInfo != null) {
               FilterContext_ContextChanged(null, new TrlContextCollection.TrlContextChangedArgs(null, value));
            }
         }
      }

      public TrlDisplayType DisplayType
      {
         get { return displayType; }
         set { displayType = value; }
      }

      /// <summary>
      /// Event handlers and the hidden filter button are only set up outside design mode.
      /// </summary>
      public TrlComboBoxEdit() {
         filterButton = new EditorButton(ButtonPredefines.Glyph, Global.GetString(typeof(TrlComboBoxEdit), "Define filter"));
         this.Properties.Buttons.Add(filterButton);

         if (!Global.InDesignMode) {
            // Hooking up event handlers
            this.QueryPopUp += TrlComboBoxEdit_QueryPopUp;
            this.CloseUp += TrlComboBoxEdit_CloseUp;
            this.ButtonClick += TrlComboBoxEdit_ButtonClick;
            Global.Settings.FilterContext.ContextChanged += FilterContext_ContextChanged;
            this.EditValueChanged += TrlComboBoxEdit_EditValueChanged;
            this.SelectedIndexChanged += TrlComboBoxEdit_SelectedIndexChanged;
            filterButton.Visible = false;
         }
      }

      protected override void Dispose(bool disposing) {
         if (disposing) {
            // Global.Settings.FilterContext outlives this control, so its handler is detached
            // here; otherwise the control would stay referenced.
            Global.Settings.FilterContext.ContextChanged -= FilterContext_ContextChanged;
         }
         base.Dispose(disposing);
      }

      public void SelectFirstItem() {
         if (this.Properties.Items.Count > 0) {
            SelectedIndex = 0;
         } else {
            SelectedIndex = -1;
         }
      }

      /// <summary>
      /// A confirmed dialog stores its result as the local filter and refreshes the button image,
      /// while a cancelled dialog (null) leaves both alone. The items change on the next popup.
      /// </summary>
      private void TrlComboBoxEdit_ButtonClick(object sender, ButtonPressedEventArgs e) {
         if (e.Button == filterButton && trl != null) {
            FilterInfo fi = FilterEditor.ShowDialog(trl, localFilterInfo);
            if (fi != null) {
               localFilterInfo = fi;
               FilterContext_ContextChanged(null, new TrlContextCollection.TrlContextChangedArgs(null, null));
            }
         }

      }

      /// <summary>
      /// Acts when the change is for no particular trl (null) or for this source; the image
      /// reflects the local filter if one is set, else the global one.
      /// </summary>
      private void FilterContext_ContextChanged(object sender, TrlContextCollection.TrlContextChangedArgs args) {
         if (args.Trl == null || trl == args.Trl) {
            if (localFilterInfo != null) {
               filterButton.Image = Global.ImageList.Images[FilterInfo.FilterImageIndex(localFilterInfo)];
            } else {
               filterButton.Image = Global.ImageList.Images[FilterInfo.FilterImageIndex(Global.Settings.FilterContext[trl])];
            }
         }
      }

      /// <summary>
      /// Matches the closing value against the items. A value that differs from the last one sets
      /// preExistedSelect to whether it is listed, and the same value keeps it true once true. The
      /// flag is set only when a new listed value was picked, so that EditValueChanged does not
      /// overwrite selectedTrl.
      /// </summary>
      private void TrlComboBoxEdit_CloseUp(object sender, CloseUpEventArgs e) {
         selectedValueChangedFlag = false;
         // The popup may return a repository item, whose TextValue is matched instead of its
         // string form; a null value counts as empty text.
         String s = e.Value is TrlComboBoxRepositoryItem ? (e.Value as TrlComboBoxRepositoryItem).TextValue : Convert.ToString(e.Value);
         int index = this.Properties.Items.IndexOf(s);
         if (s != selectedValue) {
            preExistedSelect = index >= 0;
            selectedValueChangedFlag = preExistedSelect;
         } else {
            preExistedSelect = (index >= 0) || preExistedSelect;
            selectedValueChangedFlag = false;
         }
         selectedValue = s;
         selectedTrl = null;
         if (index >= 0) {
            selectedTrl = ((DBTrlKeyValuePair)Properties.Items[index]).Value;
         }
         SelectedIndex = SelectedIndex;
      }

      /// <summary>
      /// Treats the text as typed unless a popup choice is being applied. It clears
      /// preExistedSelect, takes Text as the value, and selects and records the trl of an item
      /// whose key equals the text; the flag is cleared either way.
      /// </summary>
      private void TrlComboBoxEdit_EditValueChanged(object sender, System.EventArgs e) {
         if (!selectedValueChangedFlag) {
            preExistedSelect = false;
            selectedValue = Text;
            selectedTrl = null;
            if (this.Properties.Items.Contains(Text)) {
               SelectedIndex = this.Properties.Items.IndexOf(Text);
               if (SelectedIndex >= 0) {
                  selectedTrl = ((DBTrlKeyValuePair)Properties.Items[SelectedIndex]).Value;
               }
            }
         }
         selectedValueChangedFlag = false;
      }

      /// <summary>
      /// Sets selectedValue and selectedTrl from the chosen item, or to empty and null for index
      /// -1. The flag is raised only while this runs and is left false afterwards, even if an
      /// exception occurs.
      /// </summary>
      private void TrlComboBoxEdit_SelectedIndexChanged(object sender, System.EventArgs e) {
         selectedValueChangedFlag = true;
         try {
            selectedValue = String.Empty;
            selectedTrl = null;
            if (SelectedIndex >= 0) {
               selectedTrl = ((DBTrlKeyValuePair)Properties.Items[SelectedIndex]).Value;
               selectedValue = ((DBTrlKeyValuePair)Properties.Items[SelectedIndex]).Key;
            }
         } finally {
            selectedValueChangedFlag = false;
         }
      }

      public bool IsPreExistedSelect
      {
         get
         {
            return preExistedSelect;
         }

         set
         {
            preExistedSelect = value;
         }
      }

      public bool ShowRestrict
      {
         set
         {
            showRestrict = value;
         }
      }

      public List<string> RestrictList
      {
         set
         {
            restrictList = value;
         }
      }

      /// <summary>
      /// The list is refilled on every open, so filter and source changes show up without any other
      /// call.
      /// </summary>
      private void TrlComboBoxEdit_QueryPopUp(object sender, CancelEventArgs e) {
         PopulateList();
      }

      /// <summary>
      /// The items are always cleared, so a source with no list leaves the box empty.
      /// </summary>
      private void PopulateList() {
         TrlCollection trls = null;
         ITrlFilter trlFilter = trl as ITrlFilter;
         if (trlFilter != null) {
            if (localFilterInfo != null) {
               trls = trlFilter.GetFilteredTrls(localFilterInfo);
            } else {
               trls = trlFilter.GetFilteredTrls(Global.Settings.FilterContext[trl]);
            }
         } else {
            ITrlList trList = trl as ITrlList;
            if (trList != null) {
               trls = trList.GetTrls();
            }
         }
         Properties.Items.Clear();
         if (trls != null) {
            BeginUpdate();
            foreach (ITrl t in trls) {
               string text;
               // Display text; for NameComment, name EMP with comment Employees gives "EMP -
               // Employees". It is used only for the restrict test, since each item is keyed by
               // Name.
               switch (displayType) {
                  case TrlDisplayType.Description:
                     text = t.Description;
                     break;
                  case TrlDisplayType.NameComment:
                     text = t.Name;
                     ITrlComment trlComment = t as ITrlComment;
                     if (trlComment != null && trlComment.Comment != null && trlComment.Comment.Length > 0) {
                        text = text + " - " + trlComment.Comment;
                     }
                     break;
                  case TrlDisplayType.ObjectName:
                     text = TrlScheme.ObjectName(t);
                     break;
                  default:
                     text = t.Name;
                     break;
               }
               // An item is skipped only when ShowRestrict is false and restrictList contains its
               // display text.
               if (showRestrict || restrictList == null || !restrictList.Contains(text)) {
                  Properties.Items.Add(new DBTrlKeyValuePair(t.Name, t));
               }
            }
            EndUpdate();
         }
      }
   }
}
