/*
 * Re-applies a form's ordered list of cleansing rules and lets the user edit one rule at a time,
 * either from icons drawn in the grid's column headers or from the rule tree. reloadThread and
 * reloadThreadPlus run on worker threads. Each one resets the engine's input table, applies each
 * CleansingAction in engine.ActionsList through ApplyThread, and sends every control change
 * through Global.Invoke. When the run ends, it raises the et handler for success or the eu handler
 * for failure. clickRule opens the editor dialog for a rule's type, puts the edited rule into the
 * same list position and calls doReload, which adds handlers that put the old rule back if the
 * reload fails. The stopBackground and engine.StopCurrentAction flags let a running reload be
 * cancelled, and cancelling restores the table captured when the run began.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Db;
using Quest.Toad.Editor;
using Quest.Toad.Grid;
using ActiproSoftware.SyntaxEditor;
using Quest.FastData;
using Quest.Toad.Util;
using Quest.Toad.Controls;
using Quest.Toad.Processing;
using DevExpress.XtraGrid.Views.Grid;

using System.Drawing.Printing;
using DevExpress.Utils;
using DevExpress.Data;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

using DevExpress.XtraGrid;
using System.Drawing.Imaging;
using DevExpress.XtraGrid.Columns;

using DevExpress.XtraTreeList;
using DevExpress.Utils.Menu;
using DevExpress.XtraPrinting;

using DevExpress.XtraGrid.Export;
using Quest.Toad.DataCleansing.Utilities;

namespace Quest.Toad.DataCleansing
{
    public partial class DataBrowsingForm : Quest.Toad.Gui.ActionDocument, ToadGridControl.ILoadData, IBackgroundTask, IHasConnection
    {
        #region Implementations of ReloadData, synronize version only for now
        /// <summary>
        /// Re-applies every rule in engine.ActionsList, in list order, starting from the engine's
        /// original table. RefreshRule, clickRule and doReload each start it on a new Thread, so
        /// every control access goes through Global.Invoke, which waits, or Global.BeginInvoke,
        /// which queues. The finally block is what runs when stopBackground makes the loop return
        /// early, so the cancellation cleanup lives there and not after the loop.
        /// </summary>
        private void reloadThread()
        {
            // The finally block assigns this back to engine.InputTable only when both
            // stopBackground and engine.StopCurrentAction are set.
            FastTable currentInput = engine.GetOriginalTable();//this is the template to be resotred  if we are in the middle of force shutdown
            // True only when this call created processingRule. Only then does the call dispose
            // that BackgroundProcess and, after a cancellation, reset the controls and handlers,
            // so a reload started while another process exists leaves that process alone.
            bool needTheWheel = false;
            if (processingRule == null)
            {
                Global.Invoke(() =>
                {
                    ruleProgressLabel.Text = Global.GetString(typeof(DataBrowsingForm), "Processing rule(s). Please wait...");
                });
                // Both stop flags are cleared only when a new BackgroundProcess is started here,
                // so a stop request left over from an earlier run does not end this run at once.
                this.stopBackground = false;
                this.engine.StopCurrentAction = false;
                needTheWheel = true;
                processingRule = new BackgroundProcess(this);
            }
            try
            {
                Global.Invoke(() =>
                {
                    // The output grid and the rule tree are hidden or disabled for the whole run,
                    // so rules cannot be edited or rows browsed while ApplyThread changes the
                    // table. The normal path and the cancellation path both turn them back on.
                    outputGrid.Visible = false;
                    progressBarControl1.Properties.Stopped = false;
                    toadTreeList1.Enabled = false;
                });
                // The handle is written back to FocusedRowHandle after the rules finish, on the
                // success path and the handled-failure path alike.
                int saved = this.outputGrid.CurrentView.FocusedRowHandle;// for restoring the row position, this is a aggrsive change since grouping and stuff might delete the row
                engine.Limiter = false;//to prevent circular call and infinite loop
                // Starting from GetOriginalTable means each reload applies every rule again from
                // the beginning, not on top of the previous output.
                engine.InputTable = engine.GetOriginalTable();
                // Limiter goes back to true at once, so its false value covers only the single
                // assignment above.
                engine.Limiter = true;
                Global.Invoke(() =>
                {
                    // Rebinds the grid to the reset input before any rule runs.
                    this.SetSourceData();
                });

                int previousTable = this.historyMarker;//the marker is used as an index for where it should stop if the thread get interrupted
                // Set only when the eu failure handler is raised, and then it stops the et success
                // handler from also being raised. If eu is null, a failed run can still raise et.
                bool failureRaised = false;

                try
                {
                    // Rules are applied one at a time in list order. The loop checks
                    // stopBackground only after a rule has finished, so a stop request takes
                    // effect between rules, not inside one.
                    foreach (CleansingAction cAction in engine.ActionsList)
                    {
                        switch (cAction.CleansingType)
                        {
                            // Rules that add a column or a group also need a matching grid column
                            // once they have been applied.
                            case CleansingTypes.AddColumn:
                            case CleansingTypes.AddGroup:
                                this.ApplyThread(cAction);
                                AddGridColumn(cAction);
                                break;
                            case CleansingTypes.FindDuplicates:
                                this.ApplyThread(cAction);
                                Global.Invoke(() =>
                                {
                                    // The duplicates grid is rebound to the engine's
                                    // DuplicatesTable. The label shows the count, for example "3
                                    // Duplicates Found" for three rows, and shows the plain title
                                    // when the table is null or empty.
                                    duplicatesGrid.DataSource = engine.DuplicatesTable;
                                    if (engine.DuplicatesTable != null && engine.DuplicatesTable.Rows.Count > 0)
                                        toadLabel1.Text = engine.DuplicatesTable.Rows.Count + " Duplicates Found";
                                    else
                                        toadLabel1.Text = "Duplicates";
                                });
                                // Marks the duplicates panel as shown. clickRule clears this again
                                // when the duplicates dialog is cancelled.
                                DupeVisible = true;
                                break;
                            case CleansingTypes.FindAndReplace:
                            case CleansingTypes.Filter: this.ApplyThread(cAction);
                                break;
                            // An unknown rule type throws inside the inner try, so it reaches the
                            // catch below and is reported in the troubleshooting dialog like any
                            // other rule failure.
                            default: throw new NotImplementedException();
                        }
                        // Returning here skips the normal restore of the controls further down.
                        // The finally block does that work when this call owns processingRule.
                        if (stopBackground) return;
                    }
                }
                catch (Exception e)
                {
                    // The BackgroundProcess is disposed and set to null here, so the later checks
                    // of processingRule find null and do not dispose it a second time.
                    if (processingRule != null && needTheWheel)
                    {
                        Global.Invoke(() =>
                        {
                            this.progressBarControl1.Properties.Stopped = true;
                        });
                        processingRule.Dispose();
                        processingRule = null;
                    }

                    // Drops the history entries added by the failed run. For example, with
                    // previousTable 3 and historyMarker 5, RemoveRange(4, 2) removes entries 4 and
                    // 5 and the marker goes back to 3.
                    if (previousTable < this.historyMarker)
                    {
                        this.historyList.RemoveRange(previousTable + 1, this.historyMarker - previousTable);
                        this.historyMarker = previousTable;
                    }
                    Global.Invoke(() =>
                    {
                        // Invoke blocks the worker until the modal dialog is closed, so the
                        // failure handler is not raised while the dialog is open. The optional
                        // "troubleshoot" entry in Exception.Data must hold a string, because it is
                        // cast directly.
                        TroubleshootForm tsForm = new TroubleshootForm();
                        tsForm.ErrorText = e.Message;
                        if (e.Data.Contains("troubleshoot"))
                            tsForm.TroubleshootText = (string)e.Data["troubleshoot"];
                        tsForm.ShowDialog();
                    });

                    // A cancelled run reports no failure and leaves the cleanup to the finally
                    // block.
                    if (this.stopBackground)
                        return;
                    if (eu != null)
                    {
                        // BeginInvoke queues the handler on the UI thread without waiting, so the
                        // worker goes on to restore the grid before the handler runs.
                        Global.BeginInvoke(() => { eu(this, new EventArgs()); });
                        failureRaised = true;
                    }
                }
                // This is reached after success and after a handled failure, so the grid and tree
                // come back in both cases.
                Global.Invoke(() =>
                {
                    outputGrid.Visible = true;
                    progressBarControl1.Properties.Stopped = true;
                    toadTreeList1.Enabled = true;
                    this.outputGrid.CurrentView.FocusedRowHandle = saved;
                    this.UpdateActionMap();
                });
                if (processingRule != null && needTheWheel)
                {
                    Global.Invoke(() =>
                    {
                        this.progressBarControl1.Properties.Stopped = true;
                    });
                    processingRule.Dispose();
                    processingRule = null;
                }
                // Checked again because a stop may be requested while the controls above were
                // being restored.
                if (this.stopBackground) return;
                // et is raised only when no failure handler was raised. RefreshRule and the Abort
                // paths in clickRule set it to null, so those reloads raise no success handler.
                if (et != null && !failureRaised)
                {
                    Global.BeginInvoke(() =>
                    {
                        et(this, new EventArgs());
                    });
                }
            }
            finally
            {
                // Cancellation is recognised only when both flags are set. stopBackground alone
                // ends the loop but keeps whatever table the rules had produced so far.
                if (this.stopBackground)
                    if (this.engine.StopCurrentAction)
                    {
                        Global.Invoke(() =>
                        {
                            ruleProgressLabel.Text = Global.GetString(typeof(DataBrowsingForm), "Canceling processing and restoring original table; A refresh or reexecute is recommended.");
                        });
                        engine.StopCurrentAction = false;
                        // DoNotConvert and Limiter are both switched for this one assignment and
                        // put back right after, so their effect is limited to restoring
                        // currentInput.
                        engine.DoNotConvert = true;
                        engine.Limiter = false;
                        engine.InputTable = currentInput;
                        engine.Limiter = true;
                        engine.DoNotConvert = false;
                    }

                // Disposes processingRule if no earlier path has done so. Because it is set to
                // null after disposal, this block does nothing when disposal has already happened.
                if (processingRule != null && needTheWheel)
                {
                    Global.Invoke(() =>
                    {
                        this.progressBarControl1.Properties.Stopped = true;
                    });
                    processingRule.Dispose();
                    processingRule = null;
                }

                // Only the call that owns processingRule resets after a cancellation. It turns the
                // controls back on, drops er, es, eu and et so no earlier handler fires later, and
                // clears both stop flags so the next reload starts without a pending stop.
                if (this.stopBackground)
                    if (needTheWheel)
                        Global.Invoke(() =>
                        {
                            outputGrid.Visible = true;
                            toadTreeList1.Enabled = true;
                            this.er = null;
                            this.es = null;
                            this.eu = null;
                            this.et = null;
                            this.stopBackground = false;
                            this.engine.StopCurrentAction = false;
                            this.UpdateActionMap();
                            this.SetSourceData();
                        });
            }

        }
        /// <summary>
        /// Runs the same rule pass as reloadThread, except that the starting table comes in as the
        /// thread argument instead of from GetOriginalTable. It also neither saves nor restores the
        /// focused grid row. The parameter is an object so the method can serve as a parameterized
        /// thread start. An argument that is not a FastTable throws InvalidCastException before any
        /// rule runs.
        /// </summary>
        private void reloadThreadPlus(object arg)
        {
            // Captures the original table, not the argument, so a cancelled run goes back to the
            // original and not to the table that was passed in.
            FastTable currentInput = engine.GetOriginalTable();//this is the template to be resotred  if we are in the middle of force shutdown
            bool needTheWheel = false;
            if (processingRule == null)
            {
                Global.Invoke(() =>
                {
                    ruleProgressLabel.Text = Global.GetString(typeof(DataBrowsingForm), "Processing rule(s). Please wait...");
                });
                this.stopBackground = false;
                this.engine.StopCurrentAction = false;
                needTheWheel = true;
                processingRule = new BackgroundProcess(this);
            }
            try
            {
                FastTable input = (FastTable)arg;

                Global.Invoke(() =>
                {
                    outputGrid.Visible = false;
                    progressBarControl1.Properties.Stopped = false;
                    toadTreeList1.Enabled = false;
                });


                // The argument becomes the engine's input, so the caller chooses the starting
                // table. Limiter is switched around the assignment in the same way as in
                // reloadThread.
                engine.Limiter = false;//to prevent circular call and infinite loop
                engine.InputTable = input;
                engine.Limiter = true;
                Global.Invoke(() =>
                {
                    this.SetSourceData();
                });

                int previousTable = this.historyMarker;//the marker is used as an index for where it should stop if the thread get interrupted
                bool failureRaised = false;

                // Unlike reloadThread, this checks for a stop before the first rule, so a stop
                // requested while the input was being set ends the run with no rule applied, and
                // the finally block does the cleanup.
                if (stopBackground)
                    return;

                try
                {
                    // Dispatches the same way as reloadThread: add-column and add-group rules also
                    // get a grid column, duplicate finding rebinds the duplicates grid, and an
                    // unknown type throws into the catch below.
                    foreach (CleansingAction cAction in engine.ActionsList)
                    {
                        switch (cAction.CleansingType)
                        {
                            case CleansingTypes.AddColumn:
                            case CleansingTypes.AddGroup:
                                this.ApplyThread(cAction);
                                AddGridColumn(cAction);
                                break;
                            case CleansingTypes.FindDuplicates:
                                this.ApplyThread(cAction);
                                Global.Invoke(() =>
                                {
                                    duplicatesGrid.DataSource = engine.DuplicatesTable;
                                    if (engine.DuplicatesTable != null && engine.DuplicatesTable.Rows.Count > 0)
                                        toadLabel1.Text = engine.DuplicatesTable.Rows.Count + " Duplicates Found";
                                    else
                                        toadLabel1.Text = "Duplicates";
                                });
                                DupeVisible = true;
                                break;
                            case CleansingTypes.FindAndReplace:
                            case CleansingTypes.Filter: this.ApplyThread(cAction);
                                break; default: throw new NotImplementedException();
                        }
                        if (stopBackground)
                            return;
                    }
                }
                catch (Exception e)
                {
                    if (processingRule != null && needTheWheel)
                    {
                        Global.Invoke(() =>
                        {
                            this.progressBarControl1.Properties.Stopped = true;
                        });
                        processingRule.Dispose();
                        processingRule = null;
                    }

                    // Rolls back the history entries added during this run, as in reloadThread.
                    if (previousTable < this.historyMarker)
                    {
                        this.historyList.RemoveRange(previousTable + 1, this.historyMarker - previousTable);
                        this.historyMarker = previousTable;
                    }
                    Global.Invoke(() =>
                    {
                        TroubleshootForm tsForm = new TroubleshootForm();
                        tsForm.ErrorText = e.Message;
                        if (e.Data.Contains("troubleshoot"))
                            tsForm.TroubleshootText = (string)e.Data["troubleshoot"];
                        tsForm.ShowDialog();
                    });
                    if (this.stopBackground)
                        return;
                    // As in reloadThread, raising eu here stops et from being raised below.
                    if (eu != null)
                    {
                        Global.BeginInvoke(() => { eu(this, new EventArgs()); });
                        failureRaised = true;
                    }
                }
                // Unlike reloadThread, this does not restore FocusedRowHandle, because no row
                // handle was saved.
                Global.Invoke(() =>
                {
                    outputGrid.Visible = true;
                    progressBarControl1.Properties.Stopped = true;
                    toadTreeList1.Enabled = true;
                    this.UpdateActionMap();
                });

                if (processingRule != null && needTheWheel)
                {
                    Global.Invoke(() =>
                    {
                        this.progressBarControl1.Properties.Stopped = true;
                    });
                    processingRule.Dispose();
                    processingRule = null;
                }
                if (this.stopBackground)
                    return;
                if (et != null && !failureRaised)
                {
                    Global.BeginInvoke(() => { et(this, new EventArgs()); });
                }
            }
            finally
            {
                if (processingRule != null && needTheWheel)
                {
                    Global.Invoke(() =>
                    {
                        this.progressBarControl1.Properties.Stopped = true;
                    });
                    processingRule.Dispose();
                    processingRule = null;
                }
                // A single condition here does the same test as the nested checks in reloadThread.
                // It restores the table captured at the start, not the argument.
                if (this.stopBackground && this.engine.StopCurrentAction)
                {
                    Global.Invoke(() =>
                    {
                        ruleProgressLabel.Text = Global.GetString(typeof(DataBrowsingForm), "Canceling processing and restoring original table; A refresh or reexecute is recommended.");
                    });
                    engine.StopCurrentAction = false;
                    engine.DoNotConvert = true;
                    engine.Limiter = false;
                    engine.InputTable = currentInput;
                    engine.Limiter = true;
                    engine.DoNotConvert = false;
                }
                if (this.stopBackground)
                    if (needTheWheel)
                        Global.Invoke(() =>
                        {
                            outputGrid.Visible = true;
                            toadTreeList1.Enabled = true;
                            this.er = null;
                            this.es = null;
                            this.eu = null;
                            this.et = null;
                            this.stopBackground = false;
                            this.engine.StopCurrentAction = false;
                            this.UpdateActionMap();
                            this.SetSourceData();
                        });
            }

        }
        /// <summary>
        /// Re-runs all rules on a new thread with the success handler cleared. eu is left as it is,
        /// so a failure handler that is already set is still raised if a rule throws.
        /// </summary>
        private void RefreshRule()
        {
            this.et = null;
            Thread threadRepease = new Thread(reloadThread);
            threadRepease.Start();
        }
        #endregion

        #region UI Clicking Implementations
        /// <summary>
        /// Acts only when headerIconClicked is true and the left button was released. actionHit
        /// must then be a valid index into engine.ActionsList, because ElementAt throws otherwise.
        /// </summary>
        private void DataBrowsingForm_MouseUp(object sender, MouseEventArgs e)
        {
            if (headerIconClicked == true && e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                CleansingAction action = engine.ActionsList.ElementAt(actionHit);//save original, for restore if reject in clickRule
                clickRule(action, actionHit);// its a slow function to recalculate and reapply all the other rules, so if anything doesn't go well ,recalcuating everything
                // The flags are cleared after the dialog closes, so the next mouse-up does not
                // open it again. Sorting on the output grid is then set to No.
                headerIconClicked = false;
                actionHit = -1;
                outputGrid.AllowSort = SettingOverride.No;
            }
        }
        /// <summary>
        /// Opens the editor for the rule whose tree node is under the mouse. A click on empty space
        /// finds no node and does nothing. Each node's Tag carries its CleansingAction, and IndexOf
        /// turns that rule into the list position that clickRule replaces.
        /// </summary>
        private void toadTreeList1_Click(object sender, EventArgs e)
        {
            Point point = toadTreeList1.PointToClient(Control.MousePosition);
            DevExpress.XtraTreeList.Nodes.TreeListNode node = toadTreeList1.CalcHitInfo(point).Node;
            if (node != null)
            {
                CleansingAction action = node.Tag as CleansingAction;
                int actionHit = engine.ActionsList.IndexOf(action);

                clickRule(action, actionHit);
            }
        }
        /// <summary>
        /// Opens the dialog for the rule's type, filled in from the rule, and treats the result the
        /// same way for every type. OK with a rule replaces the rule at actionHit and reloads
        /// through doReload. OK without a rule shows a message unless Global.BatchMode is set.
        /// Abort removes the rule and re-applies the rest with both handlers cleared. Cancel
        /// changes nothing, except for duplicates, where it hides the duplicates panel.
        /// </summary>
        private void clickRule(CleansingAction action, int actionHit)
        {
            // No dialog opens and no rule changes while editorChanged() reports a change. Only a
            // message is shown.
            if (editorChanged())
            {
                ConfirmationForm.Show(Global.GetString(typeof(DataBrowsingForm), "Please execute new query before proceding"), new ConfParam[] { });
                return;
            }
            switch (action.CleansingType)
            {

                #region AddColumn
                case CleansingTypes.AddColumn:
                    using (CalcColumnForm rdmCol = new CalcColumnForm())
                    {

                        rdmCol.DataView = gridView;
                        rdmCol.Fields = engine.GetInputTable().Columns; //for the sysntax highlighting
                        rdmCol.Option = action;
                        DialogResult finalResult = rdmCol.ShowDialog();
                        CleansingAction opAction = rdmCol.Option;

                        if (finalResult == System.Windows.Forms.DialogResult.OK && opAction != null)//settings are correct
                        {
                            // The old rule is kept so doReload can put it back if re-applying the
                            // list with the new rule fails. Replacing it in place keeps the rule's
                            // position, and that position decides when the rule runs.
                            CleansingAction saved = engine.ActionsList[actionHit];
                            engine.ActionsList.RemoveAt(actionHit);
                            engine.ActionsList.Insert(actionHit, opAction);
                            doReload(actionHit, saved);
                        }
                        else if (finalResult == System.Windows.Forms.DialogResult.OK && opAction == null)//no entry and OK is selected
                        {
                            if (!Global.BatchMode)
                                ConfirmationForm.Show(Global.GetString(typeof(DataBrowsingForm), "No action entered. Please enter in a proper action, and try again."));
                        }
                        else if (finalResult == System.Windows.Forms.DialogResult.Abort)//abort was selected (in case of editing title/descriptions without making other changes)
                        {
                            engine.ActionsList.RemoveAt(actionHit);
                            // Both handlers are set to null, so removing a rule raises neither the
                            // success handler nor the failure handler of an earlier doReload.
                            et = null;
                            eu = null;
                            Thread threadRestore = new Thread(reloadThread);
                            threadRestore.Start();
                        }
                    }
                    break;
                #endregion
                #region AddGroup
                case CleansingTypes.AddGroup:
                    using (GroupingForm grpArg = new GroupingForm())
                    {
                        // The grouping dialog gets the same column list from GetInputTable that
                        // the calculated-column dialog uses.
                        grpArg.Fields = engine.GetInputTable().Columns;
                        grpArg.Option = action;

                        DialogResult finalResult = grpArg.ShowDialog(); // bring up the form again
                        CleansingAction opAction = grpArg.Option;

                        if (finalResult == System.Windows.Forms.DialogResult.OK && opAction != null)//settings are correct
                        {
                            CleansingAction saved = engine.ActionsList[actionHit];
                            engine.ActionsList.RemoveAt(actionHit);
                            engine.ActionsList.Insert(actionHit, opAction);
                            doReload(actionHit, saved);
                        }
                        else if (finalResult == System.Windows.Forms.DialogResult.OK && opAction == null)//no entry and OK is selected
                        {
                            if (!Global.BatchMode)
                                ConfirmationForm.Show(Global.GetString(typeof(DataBrowsingForm), "No action entered. Please enter in a proper action, and try again."));
                        }
                        else if (finalResult == System.Windows.Forms.DialogResult.Abort)//abort was selected
                        {
                            engine.ActionsList.RemoveAt(actionHit);
                            et = null;
                            eu = null;
                            Thread threadRestore = new Thread(reloadThread);
                            threadRestore.Start();
                        }
                        break;
                    }
                #endregion
                #region Filter
                case CleansingTypes.Filter:
                    using (FilterForm fltForm = new FilterForm())
                    {
                        // provide quality of life support regards to the connection
                        fltForm.Grid = this.outputGrid.GridControl;
                        fltForm.Connection = this.Connection;


                        fltForm.Option = action;
                        DialogResult finalResult = fltForm.ShowDialog(); // bring up the form again

                        if (finalResult == System.Windows.Forms.DialogResult.OK)
                        {
                            CleansingAction opAction = fltForm.Option;

                            if (opAction != null)//settings are correct
                            {
                                CleansingAction saved = engine.ActionsList[actionHit];
                                engine.ActionsList.RemoveAt(actionHit);
                                engine.ActionsList.Insert(actionHit, opAction);
                                doReload(actionHit, saved);
                            }
                            else//no entry and OK is selected
                            {
                                if (!Global.BatchMode)
                                    ConfirmationForm.Show(Global.GetString(typeof(DataBrowsingForm), "No action entered. Please enter in a proper action, and try again."));
                            }
                        }
                        else if (finalResult == System.Windows.Forms.DialogResult.Abort)//abort was selected (in case of editing title/descriptions without making other changes)
                        {
                            engine.ActionsList.RemoveAt(actionHit);
                            et = null;
                            eu = null;
                            Thread threadRestore = new Thread(reloadThread);
                            threadRestore.Start();
                        }
                        break;
                    }
                #endregion
                #region FindAndReplace
                case CleansingTypes.FindAndReplace:
                    using (FindReplaceForm fr = new FindReplaceForm())
                    {
                        // columns here is a field of this form, not the engine input columns
                        // handed to the calculated-column and grouping dialogs.
                        fr.Columns = columns;
                        fr.DataGrid = this.outputGrid.GridControl; // for quality of life support 

                        fr.Option = action;
                        DialogResult finalResult = fr.ShowDialog(); // bring up the form again
                        if (finalResult == System.Windows.Forms.DialogResult.OK)
                        {
                            if (fr.Option != null)//settings are correct
                            {
                                CleansingAction saved = engine.ActionsList[actionHit];
                                engine.ActionsList.RemoveAt(actionHit);
                                engine.ActionsList.Insert(actionHit, fr.Option);
                                doReload(actionHit, saved);
                            }
                            else//no entry and OK is selected
                            {
                                if (!Global.BatchMode)
                                    ConfirmationForm.Show(Global.GetString(typeof(DataBrowsingForm), "No action entered. Please enter in a proper action, and try again."));
                            }
                        }
                        else if (finalResult == System.Windows.Forms.DialogResult.Abort)
                        {
                            engine.ActionsList.RemoveAt(actionHit);
                            et = null;
                            eu = null;
                            Thread threadRestore = new Thread(reloadThread);
                            threadRestore.Start();
                        }
                        break;
                    }
                #endregion
                #region FindDuplicates
                case CleansingTypes.FindDuplicates:
                    using (DuplicateForm df = new DuplicateForm())
                    {
                        df.Columns = columns;
                        df.Option = action;
                        // The dialog is given the table currently bound to the duplicates grid,
                        // cast to FastTable, so it can show the duplicates from the last run. A
                        // null data source passes null.
                        df.DupRows = (FastTable)duplicatesGrid.DataSource;
                        DialogResult finalResult = df.ShowDialog(); // bring up the form again
                        CleansingAction opAction = df.Option;
                        if (finalResult == System.Windows.Forms.DialogResult.OK && opAction != null)//settings are correct
                        {
                            CleansingAction saved = engine.ActionsList[actionHit];
                            engine.ActionsList.RemoveAt(actionHit);
                            engine.ActionsList.Insert(actionHit, opAction);
                            doReload(actionHit, saved);
                        }
                        else if (finalResult == System.Windows.Forms.DialogResult.OK && opAction == null)//no entry and OK is selected
                        {
                            if (!Global.BatchMode)
                                ConfirmationForm.Show(Global.GetString(typeof(DataBrowsingForm), "No action entered. Please enter in a proper action, and try again."));
                        }
                        else if (finalResult == System.Windows.Forms.DialogResult.Abort)
                        {
                            // While still in the thread of the UI Thread because the engine.ActionsList is not thread safe(add and removes is not syncronized)/immutable
                            // this is the faster route
                            engine.ActionsList.RemoveAt(actionHit);
                            et = null;
                            eu = null;
                            Thread threadRestore = new Thread(reloadThread);
                            threadRestore.Start();
                        }
                        else if (finalResult == System.Windows.Forms.DialogResult.Cancel)
                        {
                            // Just Hide the form part
                            DupeVisible = false;
                        }
                        break;
                    }
                #endregion
                // Any other rule type throws on the UI thread, because clickRule runs from event
                // handlers and not inside a reload's try.
                default:
                    throw new NotImplementedException();
            }
        }
        /// <summary>
        /// Re-applies the rules after an edit and sets up a rollback. The lambda added to
        /// reloadFailed removes the changed rule, puts the saved rule back at actionHit and reloads
        /// again. The lambda added to postReload only clears both handlers. Both lambdas capture
        /// actionHit, saved and changed from this call.
        /// </summary>
        void doReload(int actionHit, CleansingAction saved) //encapsulate the method
        {
            // Read back from the list instead of being passed in, so it is the same instance
            // clickRule just inserted, which Remove later looks for.
            CleansingAction changed = engine.ActionsList[actionHit];
            reloadFailed += (object sender, EventArgs e) =>
            {
                // Clearing eu and et first means the rollback reload raises no handler, so a
                // rollback that also fails does not start another rollback.
                eu = null;
                et = null;
                // On failure the changed rule is taken out (the engine has already removed it
                // when it was the rule that threw), the old rule is put back at its first
                // position and everything is reloaded.
                engine.ActionsList.Remove(changed);
                engine.ActionsList.Insert(actionHit, saved);
                Thread thread = new Thread(reloadThread);
                thread.Start();
            };
            postReload += (object sender, EventArgs e) =>
            {
                eu = null;
                et = null;
            };
            // Starts the reload on a worker thread and returns at once. The result arrives later
            // through the handlers.
            Thread threadRepease = new Thread(reloadThread);
            threadRepease.Start();
        }
        /// <summary>
        /// Shows a tooltip for the rule under the mouse in the tree, made of its description, its
        /// apply summary and a hint about editing and reordering. Any exception, such as a node Tag
        /// that is not a CleansingAction, is caught and leaves no tooltip.
        /// </summary>
        private void toolTip_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
        {

            try
            {
                DevExpress.XtraTreeList.TreeListHitInfo htInfo = toadTreeList1.CalcHitInfo(e.ControlMousePosition);
                // A tooltip is built only when the pointer is over both a node and a column.
                if ((htInfo.Node != null) && (htInfo.Column != null))
                {
                    string str = null;

                    str = ((CleansingAction)htInfo.Node.Tag).Description + Environment.NewLine +
                        ((CleansingAction)htInfo.Node.Tag).ApplySummary + Environment.NewLine +
                        "Double click to edit the rule. Drag and drop to change the ordering.";

                    e.Info = new ToolTipControlInfo(htInfo.Node, str);
                }
            }
            catch
            {
            }
                      
        
        }
        //the function related to events in drawing the smart actions in the header part of the grid control
        private static float GetTransparency(object sender, ColumnHeaderCustomDrawEventArgs e, Rectangle destRect)
        {
            // Works out the alpha factor for a header rule icon from the header's draw state. It
            // is 0.4 normally and 0.6 when the header is hot. When the header is pressed it is 0.9
            // if the mouse is inside this icon's rectangle and 0.8 otherwise, so a pressed header
            // highlights the icon that is actually under the pointer.
            Point mousePos = ((GridView)sender).GridControl.PointToClient(Control.MousePosition);
            float transparency = 0.4f;
            switch (((DevExpress.Utils.Drawing.ObjectInfoArgs)e.Info).State)
            {
                case DevExpress.Utils.Drawing.ObjectState.Hot:
                    transparency = 0.6f;
                    break;
                case DevExpress.Utils.Drawing.ObjectState.Pressed:
                    if (destRect.Contains(mousePos))
                        transparency = 0.9f;
                    else
                        transparency = 0.8f;
                    break;
            }
            return transparency;
        }
        /// <summary>
        /// Draws one rule icon inside a column header and returns the rectangle it covers, or
        /// Rectangle.Empty when the icon would not fit. position counts icons from the header's
        /// right edge, so several rules on one column line up side by side.
        /// </summary>
        private Rectangle DrawSmartTag(object sender, ColumnHeaderCustomDrawEventArgs e, CleansingAction action, int position)
        {
            switch (action.CleansingType)
            {
                case CleansingTypes.FindAndReplace: image = Quest.Toad.Properties.Resources.FindReplace;
                    break;
                case CleansingTypes.Filter: image = Quest.Toad.Properties.Resources.Filter;
                    break;
                case CleansingTypes.AddColumn: image = Quest.Toad.Properties.Resources.AddColumn;
                    break;
                case CleansingTypes.AddGroup: image = Quest.Toad.Properties.Resources.Group;
                    break;
                case CleansingTypes.FindDuplicates: image = Quest.Toad.Properties.Resources.Duplicates;
                    break;
                default: image = Quest.Toad.Properties.Resources.Unknown;
                    break;
            }
            image.Tag = action;
            // multiple rules, might have two method, one DrawSmartTag and another with 
            Color fontColor = e.Appearance.ForeColor;
            // Left edge of the icon. For a header at X 100 with width 120, a 16-pixel icon at
            // position 2 starts at 100 + 120 - 18 * 2 = 184. At position 7 it would start at 94,
            // left of the header, so nothing is drawn.
            int stuff = e.Bounds.X + e.Bounds.Width - (image.Width + 2) * position;
            if (stuff >= e.Bounds.X)
            {
                Point pos = new Point(stuff, e.Info.TopLeft.Y);
                Rectangle posRect = new Rectangle(pos, image.Size);
                float transparency = GetTransparency(sender, e, posRect);
                // The diagonal scales the red, green and blue channels by the negated components
                // of the header's font color, and scales the alpha channel by the transparency
                // worked out above.
                float[][] array =
                {
                    new float[] {-fontColor.R, 0, 0, 0, 0},
                    new float[] {0, -fontColor.G, 0, 0, 0},
                    new float[] {0, 0, -fontColor.B, 0, 0},
                    new float[] {0, 0, 0, transparency, 0},
                    new float[] {0, 0, 0, 0, 1}
                };

                ColorMatrix matrix = new ColorMatrix(array);

                using (ImageAttributes imageAttributes = new ImageAttributes())
                {
                    // The matrix is used only when action.RowNum differs from the Count of the
                    // FastTable bound to the output grid. Otherwise the icon is drawn with its
                    // stored colors. The grid's data source must be a FastTable, or the cast
                    // throws.
                    if (action.RowNum != ((FastTable)outputGrid.DataSource).Count)
                        imageAttributes.SetColorMatrix(matrix);
                    e.Cache.Paint.DrawImage(e.Graphics, image, posRect, 0, 0, image.Width,
                        image.Height, GraphicsUnit.Pixel, imageAttributes);
                }
                return posRect;
            }
            return Rectangle.Empty;
        }
        #endregion


        #region Force Rows Resizesh

        /// <summary>
        /// Public entry point for a sample refresh. It only passes the call on to DoRefresh.
        /// </summary>
        public void RefreshSampleData()
        {
            this.DoRefresh();
        }

        #endregion
    }
}
