/*
 * Hosts the schema compare control as a document window in the host application and links the two.
 * The constructor creates the control, subscribes to its script, help, project-change and
 * exception events, and docks it to fill the form. Generated scripts open in the editor over a new
 * MySQL connection, and exceptions go to the host. Public commands and the Can/Do overrides
 * forward to SchemaCompareIntf. ActionIdleItems sets a button's Enabled and Down from the
 * control's capabilities and filter flags. OnLoad supplies the host's MySQL connections to the
 * control and, unless a file was opened, starts a one-shot timer that creates a new project.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Threading;
using System.Windows.Forms;

using DevExpress.XtraBars;
using DevExpress.XtraEditors.Controls;

using Quest.Compare.Schema.MySQL.UI;
using Quest.Compare.General.UI;
using Quest.Compare.General.SysInterfaces;

using Quest.Toad.Db;
using Quest.Toad.Gui;
using Quest.Toad.Plugin;

namespace Quest.Compare.Schema.MySQL.Wrapper
{
    public partial class SchemaCompareForm : DocumentForm, IItemPublisher
    {
        /// <summary>
        /// Disposed in Dispose(true) when it is not null.
        /// </summary>
        private Container components;
        /// <summary>
        /// Created in the constructor before anything else uses it; every command and override
        /// below reaches the comparison through it.
        /// </summary>
        private SchemaCompareTOAD m_cSchemaCompare;
        /// <summary>
        /// TOAD static string constants (language-dependent)
        /// </summary>
        public static readonly string SchemaForm_Files = ResourceLoader.GetResString("SchemaForm_Files");

        /// <summary>
        /// Switches a BarButtonItem to check style so that its Down value is drawn as a pressed
        /// toggle; other item kinds are left alone, and the style is assigned only when it differs.
        /// </summary>
        private void CheckEnabled(BarItem item)
        {
            if (item is BarButtonItem)
            {
                BarButtonItem bi = (BarButtonItem)item;

                if (bi.ButtonStyle != BarButtonStyle.Check)
                {
                    bi.ButtonStyle = BarButtonStyle.Check;
                }
            }
        }

        /// <summary>
        /// Created only by OnLoad when connect-on-startup applies, and disposed on its first tick.
        /// </summary>
        private System.Windows.Forms.Timer m_newconnecttimer;

        /// <summary>
        /// The script goes to the editor only when OpenConnection returns a connection; on null it
        /// is dropped without a message.
        /// </summary>
        private void m_cSchemaCompare_ScriptGenerated(object sender, ScriptMyGeneratedEventArgs e)
        {
            // A fresh mediator for the MySQL provider is filled from the event's connection
            // parameters, so the editor connects to the database the script was generated for.
            IConnectMediator mediator = Plugin.CreateConnectionMediator("MySQL");
            ConnectParamsFactory.AssignTo(e.ConnectParams, mediator);
            IConnection cn = Plugin.OpenConnection(mediator);
            if (null != cn) Plugin.OpenScriptInEditor(e.ScriptText, cn, mediator.Database);
        }

        private void m_cSchemaCompare_HelpActivated(object sender, HelpEventArgsAdv e)
        {
            string file;
            // Chooses between the two help files by e.From40 and shows the topic by its page id in
            // that file.
            if (e.From40) file = "TS40.CHM"; else file = "TS45.CHM";
            Plugin.ShowHelpTopic(e.HelpPageID, file);
        }

        private void m_cSchemaCompare_ProjectModified(object sender, ProjectChangedEventArgs e)
        {
            // Copies the control's project state onto this document, so the form's modified flag
            // and file name follow the project.
            IsModified = e.ProjectModified;
            FileName = e.FileName;
        }

        /// <summary>
        /// Используется для более быстрого параллельного переключения состояний кнопок и меню. 
        /// </summary>
        /// <param name="baritem">Пункт меню для переключения состояния</param>
        /// <param name="state">Соответствующее новое состояние пункта меню.</param>
        private void ApplyIfNeeds(BarButtonItem baritem, MenuItemStates state)
        {
            // BeginUpdate and EndUpdate group both assignments into one update, and the finally
            // block runs EndUpdate even if a setter throws; a property is written only when its
            // value changes.
            baritem.BeginUpdate();
            try
            {
                if (baritem.Enabled != state.Enabled)
                {
                    baritem.Enabled = state.Enabled;
                }

                if (baritem.Down != state.Down)
                {
                    baritem.Down = state.Down;
                }
            }
            finally
            {
                baritem.EndUpdate();
            }
        }

        public SchemaCompareForm()
        {
            // Runs before InitializeComponent and before the compare control is created.
            OnceCalledStarter.StartOnce();

            InitializeComponent();

            m_cSchemaCompare = new SchemaCompareTOAD();

            // Handlers are attached before PrepareMenuForTOAD runs and before the control joins
            // the form, so events raised from then on reach this form.
            m_cSchemaCompare.ScriptGenerated += new ScriptMyGeneratedEventHandler(m_cSchemaCompare_ScriptGenerated);
            m_cSchemaCompare.HelpActivated += new HelpEventHandlerAdv(m_cSchemaCompare_HelpActivated);
            m_cSchemaCompare.ProjectModified += new ProjectChangedEventHandler(m_cSchemaCompare_ProjectModified);
            // This handler is removed again in Dispose.
            SchemaComparePanel.ExceptionRaised += new DevExpress.XtraEditors.Controls.ExceptionEventHandler(m_cSchemaCompare_ExceptionRaised);

            m_cSchemaCompare.PrepareMenuForTOAD();

            m_cSchemaCompare.Dock = System.Windows.Forms.DockStyle.Fill;
            Controls.Add(m_cSchemaCompare);

            // A new form starts with no file name until a project is opened or saved.
            FileName = string.Empty;
        }

        /// <summary> 
        /// Освободить все используемые ресурсы.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                // Detaches the handler added in the constructor, so the panel's event no longer
                // refers to this disposed form.
                SchemaComparePanel.ExceptionRaised -= new DevExpress.XtraEditors.Controls.ExceptionEventHandler(m_cSchemaCompare_ExceptionRaised);
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the form's initial size, an empty help topic, and its name and caption.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();

            this.ClientSize = new System.Drawing.Size(472, 414);

            helpTopicProvider.SetHelpTopic(this, "");

            this.Name = "CnSForm";
            this.Text = "CnSForm";
            this.ResumeLayout(false);
        }
        /// <summary>
        /// Создает новый проект синхронизации
        /// </summary>
        public void NewProject()
        {
            bool DataComparison_NewProjectCreated = m_cSchemaCompare.SchemaCompareIntf.NewProject();
            // Only a created project marks the document modified and clears its file name, so it
            // counts as unsaved and a later save needs a new path; when NewProject returns false,
            // nothing changes.
            if (DataComparison_NewProjectCreated)
            {
                IsModified = true;
                this.FileName = string.Empty;
            }
        }

        /// <summary>
        /// Переключает выделение объектов сравнения
        /// </summary>
        public void ToggleCheck()
        {
            // Inverts the check-all state: true becomes false, false becomes true.
            m_cSchemaCompare.SchemaCompareIntf.CheckedAll = !m_cSchemaCompare.SchemaCompareIntf.CheckedAll;
        }

        /// <summary>
        /// Создает снимок схемы.
        /// </summary>
        public void MakeSnapshot()
        {
            m_cSchemaCompare.SchemaCompareIntf.MakeSnapshot();
        }

        /// <summary>
        /// Генерирует скрипт синхронизации .
        /// </summary>
        public void Synchronize()
        {
            m_cSchemaCompare.SchemaCompareIntf.Synchronize();
        }

        /// <summary>
        /// Переключает состояния кнопок меню и тулбара плагина.
        /// </summary>
        public void ActionIdleItems(BarItem item)
        {
            // Does nothing until the compare control exists.
            if (m_cSchemaCompare == null) return;
            if (item is BarButtonItem)
            {
                BarButtonItem bi = (BarButtonItem)item;
                // The state starts from the button's current values, so a case that sets only
                // Enabled leaves Down unchanged. Names not listed below get no change at all.
                MenuItemStates state = new MenuItemStates();
                state.Enabled = bi.Enabled;
                state.Down = bi.Down;
                switch (bi.Name)
                {
                    case "ShowSchemaCompareControl":
                        state.Enabled = true;
                        ApplyIfNeeds(bi, state);
                        break;
                    case "aCompareNewProject":
                        state.Enabled = true;
                        ApplyIfNeeds(bi, state);
                        break;
                    case "bCompareCreateSnapshot":
                        state.Enabled = true;
                        ApplyIfNeeds(bi, state);
                        break;
                    case "cCompareRefreshTree":
                        state.Enabled = m_cSchemaCompare.CouldRefresh;
                        ApplyIfNeeds(bi, state);
                        break;
                    case "SubObjectFilterToggle":
                        state.Enabled = m_cSchemaCompare.CouldCheck;
                        ApplyIfNeeds(bi, state);
                        break;
                    // In each filter case Down shows the filter flag only while the button is
                    // enabled. For example, with CouldCheck false, Enabled and Down are both false
                    // whatever the flag holds.
                    case "FilterToggleEqual":
                        CheckEnabled(item);
                        state.Enabled = m_cSchemaCompare.CouldCheck;
                        state.Down = state.Enabled ? m_cSchemaCompare.SchemaCompareIntf.Filter.DiffFilter.Equal : false;
                        ApplyIfNeeds(bi, state);
                        break;
                    case "FilterToggleNonEqual":
                        CheckEnabled(item);
                        state.Enabled = m_cSchemaCompare.CouldCheck;
                        state.Down = state.Enabled ? m_cSchemaCompare.SchemaCompareIntf.Filter.DiffFilter.Modified : false;
                        ApplyIfNeeds(bi, state);
                        break;
                    case "FilterToggleMissing":
                        CheckEnabled(item);
                        state.Enabled = m_cSchemaCompare.CouldCheck;
                        state.Down = state.Enabled ? m_cSchemaCompare.SchemaCompareIntf.Filter.DiffFilter.Deleted : false;
                        ApplyIfNeeds(bi, state);
                        break;
                    case "FilterToggleAdded":
                        CheckEnabled(item);
                        state.Enabled = m_cSchemaCompare.CouldCheck;
                        state.Down = state.Enabled ? m_cSchemaCompare.SchemaCompareIntf.Filter.DiffFilter.Added : false;
                        ApplyIfNeeds(bi, state);
                        break;
                    case "dToggleCheck":
                        state.Enabled = m_cSchemaCompare.CouldCheck;
                        ApplyIfNeeds(bi, state);
                        break;
                    case "eCompareSynchronize":
                        state.Enabled = m_cSchemaCompare.CouldSynchronize;
                        // The synchronize button is also forced to show both caption and glyph.
                        if (bi.PaintStyle != BarItemPaintStyle.CaptionGlyph)
                        {
                            bi.PaintStyle = BarItemPaintStyle.CaptionGlyph;
                        }
                        ApplyIfNeeds(bi, state);
                        break;

                    case "FilterToggleTables":
                        CheckEnabled(item);
                        state.Enabled = m_cSchemaCompare.CouldCheck;
                        state.Down = state.Enabled ? m_cSchemaCompare.SchemaCompareIntf.Filter.ObjFilter.Tables : false;
                        ApplyIfNeeds(bi, state);
                        break;
                    case "FilterToggleViews":
                        state.Enabled = m_cSchemaCompare.CouldCheck;
                        state.Down = state.Enabled ? m_cSchemaCompare.SchemaCompareIntf.Filter.ObjFilter.Views : false;
                        CheckEnabled(item);
                        ApplyIfNeeds(bi, state);
                        break;
                    case "FilterToggleSP":
                        CheckEnabled(item);
                        state.Enabled = m_cSchemaCompare.CouldCheck;
                        state.Down = state.Enabled ? m_cSchemaCompare.SchemaCompareIntf.Filter.ObjFilter.Procedures : false;
                        ApplyIfNeeds(bi, state);
                        break;
                    case "FilterToggleUDF":
                        CheckEnabled(item);
                        state.Enabled = m_cSchemaCompare.CouldCheck;
                        state.Down = state.Enabled ? m_cSchemaCompare.SchemaCompareIntf.Filter.ObjFilter.Functions : false;
                        ApplyIfNeeds(bi, state);
                        break;
                    case "FilterToggleTriggers":
                        CheckEnabled(item);
                        state.Enabled = m_cSchemaCompare.CouldCheck;
                        state.Down = state.Enabled ? m_cSchemaCompare.SchemaCompareIntf.Filter.ObjFilter.Triggers : false;
                        ApplyIfNeeds(bi, state);
                        break;
                    case "FilterToggleUsers":
                        CheckEnabled(item);
                        state.Enabled = m_cSchemaCompare.CouldCheck;
                        state.Down = state.Enabled ? m_cSchemaCompare.SchemaCompareIntf.Filter.ObjFilter.Users : false;
                        ApplyIfNeeds(bi, state);
                        break;
                }
            }
        }

        /// <summary>
        /// Passes the exception to the plugin host's exception handler. Processes exceptions from synchronization process
        /// </summary>
        /// <param name="sender">Exception sender</param>
        /// <param name="exception">Exception object</param>
        public static void SendException(object sender, Exception exception)
        {
            // The call is wrapped so that a failure inside the host's handler never propagates
            // back to the code reporting the exception.
            try { Plugin.Exception(sender, exception); }
            catch { }
        }

        private void m_cSchemaCompare_ExceptionRaised(object sender, ExceptionEventArgs e)
        {
            // Reports with this form as the sender rather than the panel that raised the event.
            SendException(this, e.Exception);
        }

        /// <summary>
        /// Подсветка фильтра 
        /// </summary>
        public void ToggleFilterEqual()
        {
            // Each toggle method below inverts one filter flag. ActionIdleItems then shows the new
            // flag through the matching button's Down state.
            m_cSchemaCompare.SchemaCompareIntf.Filter.DiffFilter.Equal = !m_cSchemaCompare.SchemaCompareIntf.Filter.DiffFilter.Equal;
            
        }

        /// <summary>
        /// Подсветка фильтра 
        /// </summary>
        public void ToggleFilterNonEqual()
        {
            m_cSchemaCompare.SchemaCompareIntf.Filter.DiffFilter.Modified = !m_cSchemaCompare.SchemaCompareIntf.Filter.DiffFilter.Modified;
        }

        /// <summary>
        /// Подсветка фильтра 
        /// </summary>
        public void ToggleFilterAdded()
        {
            m_cSchemaCompare.SchemaCompareIntf.Filter.DiffFilter.Added = !m_cSchemaCompare.SchemaCompareIntf.Filter.DiffFilter.Added;
        }

        /// <summary>
        /// Подсветка фильтра 
        /// </summary>
        public void ToggleFilterMissing()
        {
            m_cSchemaCompare.SchemaCompareIntf.Filter.DiffFilter.Deleted = !m_cSchemaCompare.SchemaCompareIntf.Filter.DiffFilter.Deleted;
        }

        /// <summary>
        /// Подсветка фильтра 
        /// </summary>
        public void ToggleTables()
        {
            m_cSchemaCompare.SchemaCompareIntf.Filter.ObjFilter.Tables = !m_cSchemaCompare.SchemaCompareIntf.Filter.ObjFilter.Tables;
        }

        /// <summary>
        /// Подсветка фильтра 
        /// </summary>
        public void ToggleViews()
        {
            m_cSchemaCompare.SchemaCompareIntf.Filter.ObjFilter.Views = !m_cSchemaCompare.SchemaCompareIntf.Filter.ObjFilter.Views;
        }

        /// <summary>
        /// Подсветка фильтра 
        /// </summary>
        public void ToggleSP()
        {
            m_cSchemaCompare.SchemaCompareIntf.Filter.ObjFilter.Procedures = !m_cSchemaCompare.SchemaCompareIntf.Filter.ObjFilter.Procedures;
        }

        /// <summary>
        /// Подсветка фильтра 
        /// </summary>
        public void ToggleUDF()
        {
            m_cSchemaCompare.SchemaCompareIntf.Filter.ObjFilter.Functions = !m_cSchemaCompare.SchemaCompareIntf.Filter.ObjFilter.Functions;
        }
        /// <summary>
        /// Подсветка фильтра 
        /// </summary>
        public void ToggleTriggers()
        {
            m_cSchemaCompare.SchemaCompareIntf.Filter.ObjFilter.Triggers = !m_cSchemaCompare.SchemaCompareIntf.Filter.ObjFilter.Triggers;
        }

        /// <summary>
        /// Подсветка фильтра 
        /// </summary>
        public void ToggleUsers()
        {
            m_cSchemaCompare.SchemaCompareIntf.Filter.ObjFilter.Users = !m_cSchemaCompare.SchemaCompareIntf.Filter.ObjFilter.Users;
        }

        /// <summary>
        /// Only sets the caption-and-glyph paint style on a button; Enabled is not changed, and
        /// items that are not buttons are ignored.
        /// </summary>
        public void SynchronizeEnabled(BarItem item)
        {
            if (item is BarButtonItem)
            {
                ((BarButtonItem)item).PaintStyle = BarItemPaintStyle.CaptionGlyph;
            }

        }
        public delegate bool MethodInvokerReturnBool();

        public override string ModuleCaption()
        {
            // The caption comes from the product name in Parameters.
            return global::Quest.Compare.Schema.MySQL.UI.Parameters.ProductName;
        }

        public override bool CanPrint
        {
            get { return true; }
        }
        
        public override PrintDocument GetPrintDocument()
        {
            // Printing is always reported as available, and the print document comes from the base
            // form unchanged.
            return base.GetPrintDocument();
        }


        public override bool CanClose
        {
            get
            {
                // Closing is never blocked by this form.
                return true;
            }
        }

        public override void DoFileOpen(string file)
        {
            // Set first so that OnLoad, if it has not run yet, does not start the connect timer
            // for a document opened from a file.
            m_OpenFlag = true;
            FileName = file;
            base.DoFileOpen(file);
            m_cSchemaCompare.SchemaCompareIntf.Open(file);
            // Reset last so the freshly opened document ends up unmodified, even if loading
            // changed the flag along the way.
            IsModified = false;
        }

        public override bool CanRefresh
        {
            get
            {
                return m_cSchemaCompare.CouldRefresh;
            }
        }

        public override void DoRefresh()
        {
            // Checks CouldRefresh again, so a refresh request made while refresh is unavailable
            // does nothing.
            if (m_cSchemaCompare.CouldRefresh)
                m_cSchemaCompare.SchemaCompareIntf.RefreshData();
        }

        public override bool Passthrough
        {
            get
            {
                return false;
            }
        }

        public override string FilterForSave
        {
            get
            {
                // A resource string loaded once when the class is initialized.
                return SchemaForm_Files;
            }
        }

        public override bool CanSaveFile
        {
            get
            {
                return m_cSchemaCompare.CouldSave;
            }
        }

        public override bool CanSaveFileAs
        {
            get
            {
                return m_cSchemaCompare.CouldSaveAs;
            }
        }

        public override void DoFileSave(string file)
        {
            base.DoFileSave(file);
            // Both save paths write the project through SaveAs to the given path after the base
            // form handles the file.
            m_cSchemaCompare.SchemaCompareIntf.SaveAs(file);
        }

        public override void DoFileSaveAs(string file)
        {
            base.DoFileSaveAs(file);
            m_cSchemaCompare.SchemaCompareIntf.SaveAs(file);
        }

        /// <summary>
        /// Set only by DoFileOpen and read by OnLoad.
        /// </summary>
        private bool m_OpenFlag;

        protected override void OnLoad(EventArgs e)
        {
            // Supplies the host's MySQL connections whenever the control asks for a connection
            // list.
            m_cSchemaCompare.SchemaCompareIntf.RequestConnectionListExternal +=
              delegate(object sender, RequestConnectionListEventArgs args)
              {
                  // With no host MySQL connections, Handled stays false and the control uses its
                  // own list.
                  if (Plugin.AvailableConnections == null)
                      return;

                  // Sized for all host connections, though only the MySQL ones are added.
                  IList<ConnectParams> cpList = new List<ConnectParams>(Plugin.AvailableConnections.Length);
                  // Counts only MySQL entries, so the active index is a position in the filtered
                  // list. For example, with connections [other, MySQL A, MySQL B] and B current,
                  // ActiveConnectionIndex becomes 1.
                  int index = -1;
                  foreach(IConnectMediator cm in Plugin.AvailableConnections)
                  {
                      if(cm.ProviderType == "MySQL")
                      {
                          cpList.Add(ConnectParamsFactory.CreateFrom(cm));
                          index++;
                          // Only the first match is recorded, and only when the request came in
                          // with a negative index; an index already set is kept.
                          if(args.ActiveConnectionIndex < 0 && Plugin.CurrentConnection != null &&
                              Plugin.CurrentConnection.ConnectOptions == cm)
                            args.ActiveConnectionIndex = index;
                      }
                  }

                  args.ConnectionList = cpList;
                  // An empty list leaves Handled false.
                  args.Handled = cpList.Count > 0;
              };


            // The handler is attached before the base load runs.
            base.OnLoad(e);
            
            // With connect-on-startup set, a 500 ms timer delays the connect so the form can
            // finish loading first; a document opened from a project file connects by its project.
            if (Options.Instance.GeneralPageOptions.ConnectOnStartup && !m_OpenFlag)
            {
                this.m_newconnecttimer = new System.Windows.Forms.Timer();
                this.m_newconnecttimer.Interval = 500;
                this.m_newconnecttimer.Enabled = true;
                this.m_newconnecttimer.Tick += new EventHandler(m_newconnecttimer_Tick);
            }
        }

        /// <summary>
        /// Fires once after the form has loaded and opens a new project (its connect dialog).
        /// </summary>
        private void m_newconnecttimer_Tick(object sender, EventArgs e)
        {
            // The timer is stopped and disposed before NewProject runs, so it cannot tick a second
            // time while the new-project dialog is open.
            m_newconnecttimer.Enabled = false;
            m_newconnecttimer.Dispose();
            NewProject();
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            m_cSchemaCompare.SchemaCompareIntf.RequestConnectionListExternal -=
                delegate(object sender, RequestConnectionListEventArgs args) { return; };

            base.OnHandleDestroyed(e);
        }

        #region IItemPublisher Members

        /// <summary>
        /// Created lazily as an empty array; the same instance is returned on every call.
        /// </summary>
        private ActionItem[] bStatusitems;

        ActionItem[] IItemPublisher.GetActionItems()
        {
            if (bStatusitems == null)
            {
                bStatusitems = new ActionItem[0];
            }
            return bStatusitems;
        }

        /// <summary>
        /// Nothing to release, since this form publishes no action items.
        /// </summary>
        void IItemPublisher.RemovedActionItems(ActionItem[] items)
        {
        }

        #endregion
    }
}
