/*
 * A toolbar combo box lets the user pick a zoom percentage for diagrams and keeps it in step with
 * the active diagram. CreateControl builds one shared instance, fills it with 25% to 250% in steps
 * of 5 and subscribes it to focus notifications. Picking an entry strips the percent sign and sets
 * the active DiagramForm's Zoom. When a DiagramForm becomes the current document, its zoom is
 * written back into the box. Code-driven updates detach the change handler first, so they don't
 * push the value back into the diagram.
 */
using System;
using System.Collections.Generic;
using DevExpress.XtraBars.Docking;
using Quest.Toad.ActionManagement;

using Quest.Toad.Notification;
using Quest.Toad.Util;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraBars;

namespace Quest.Toad.Diagramming
{
    public sealed class ActionBarZoom : BarEditItem, IActionControl, IFocusEventSink
    {
        UIActionEntry entry;
        RepositoryItemComboBox comboRepository;

        /// <summary>
        /// Set on the first CreateControl call; later calls return it and ignore their arguments.
        /// </summary>
        static ActionBarZoom instance;

        //-----------------------------------------------------------------

        ActionBarZoom(UIActionEntry entry, BarManager manager)
        {
            this.entry = entry;
            this.Manager = manager;

            this.comboRepository = new RepositoryItemComboBox();
            // Users can only choose listed entries, each ending in '%', which the change handler
            // strips.
            this.comboRepository.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.Edit = this.comboRepository;
            this.Width = 80;

            this.EditValueChanged += this.Edit_EditValueChanged;

            // Removed again in Dispose.
            NotificationManager.AddSubscriber(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                NotificationManager.RemoveSubscriber(this);
            }
            base.Dispose(disposing);
        }

        internal static ActionBarZoom Instance
        {
            get { return instance; }
        }

        internal static string Text
        {
            // Null until CreateControl has run.
            get { return instance == null ? null : (string)instance.EditValue; }
            set
            {
                var theItem = Instance;
                if (theItem != null)
                {
                    // Detached so setting the text doesn't rezoom the active diagram.
                    theItem.EditValueChanged -= theItem.Edit_EditValueChanged;
                    Instance.EditValue = value;
                    theItem.EditValueChanged += theItem.Edit_EditValueChanged;
                }
            }
        }

        public static BarItem CreateControl(UIActionEntry entry, BarManager manager)
        {
            if (instance == null)
            {
                instance = new ActionBarZoom(entry, manager);
                instance.PopulateZoomList();
            }
            return instance;
        }

        public UIActionEntry GetUIActionEntry()
        {
            return this.entry;
        }

        private void Edit_EditValueChanged(object sender, EventArgs e)
        {
            var main = Global.MainForm;
            var df = main.ActiveDocument as DiagramForm;
            if (df != null)
            {
                string sValue = (string)this.EditValue;
                // For example, "150%" becomes "150" and parses to 150.
                sValue = sValue.Remove(sValue.Length - 1, 1);
                int value = int.Parse(sValue);
                df.Zoom = value;
            }

        }

        void PopulateZoomList()
        {
            this.comboRepository.BeginUpdate();
            string format = "{0}%";
            try
            {
                this.comboRepository.Items.Clear();
                // Yields 46 entries: (250 - 25) / 5 + 1.
                for (int i = 25; i <= 250; i+=5)
                {
                    comboRepository.Items.Add(String.Format(format, i));
                }
                // The change handler is already attached here, so this also zooms an active
                // DiagramForm to 100.
                this.EditValue = "100%";
            }
            finally
            {
                this.comboRepository.EndUpdate();
            }
        }

        void IFocusEventSink.CurrentControlChanged(object sender, EditControlEventArgs args)
        {
        }

        void IFocusEventSink.CurrentDocumentChanged(object sender, EditControlEventArgs args)
        {
            var df = args.Control as DiagramForm;
            if (df != null)
            {
                this.EditValueChanged -= this.Edit_EditValueChanged;
                // A zoom of 75 shows as "75%".
                this.EditValue = String.Format("{0}%", df.Zoom);
                this.EditValueChanged += this.Edit_EditValueChanged;
            }
        }

        void IFocusEventSink.ApplicationActivated(object sender, EventArgs args)
        {
        }


    }
}
