/*
 * Drives the database explorer UI to test its object editors and reports the results to a log
 * file. RunTests takes settings from a startup dialog and runs RunTestsInternal either on the
 * calling thread or on a background thread. The run walks the explorer tree depth-first, clicking
 * Alter and Privileges menu items on object nodes and expecting a "no changes" script, then opens
 * each File > New item. A second thread closes confirmation and exception dialogs and records them
 * in static flags, which the tests read after waiting on KillerCheck. All UI work is marshalled to
 * the main form through InvokeAction.
 */
using Quest.Toad.ActionManagement;
using Quest.Toad.ConnectionManager;
using Quest.Toad.Db;
using Quest.Toad.Doe;
using Quest.Toad.Doe.Base;
using Quest.Toad.Exceptions;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Plugin;
using Quest.Toad.Util;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList.Nodes;
using Quest.Toad.DatabaseBrowser;
using Quest.Toad.Trl;
using TreeListNode = DevExpress.XtraTreeList.Nodes.TreeListNode;
using ConfirmationForm = Quest.Toad.Gui.Confirmations.ConfirmationForm;

namespace Quest.Toad.Tests.ExplorerDoe {
    public class AutoTester {

        /// <summary>
        /// Built from the settings pattern at the start of each run. WriteOutput appends to this
        /// path, so it must be set before the first log line.
        /// </summary>
        private static string _ouputFileName;
        private static Thread _dialogCloseThread;
        /// <summary>
        /// Tests reset this event and the dialog thread sets it after each scan. WaitOne therefore
        /// returns once the scan in progress or the next one ends. The dialog thread never sets it
        /// when CloseErrorDialogs is off, so every wait is guarded by that setting.
        /// </summary>
        private static readonly ManualResetEvent KillerCheck = new ManualResetEvent(false);
        /// <summary>
        /// These four fields are written by the dialog thread. InvokeAction(BarItemLink) clears the
        /// two flags, and the no-changes test clears all four after each form.
        /// </summary>
        private static bool _confirmationFormAppeared;
        private static string _confirmationFormMessage;
        private static bool _exceptionFormAppeared;
        private static string _exceptionFormMessage;
        /// <summary>
        /// Blocks a second run while one is in progress. It is cleared in RunTestsInternal's
        /// finally block.
        /// </summary>
        private static bool _running;
        private static int _testsTotal;
        private static int _testsPassed;
        private static int _testsFailed;
        /// <summary>
        /// Set by StopTesting and checked once per node. ProcessNode then throws
        /// OperationCanceledException, which every test catch rethrows.
        /// </summary>
        private static bool _stop;
        private static AutoTesterSettings _settings = new AutoTesterSettings();

        /// <summary>
        /// The nodes are copied to a list first, then each one is processed with all of its
        /// descendants.
        /// </summary>
        private static void RunExplorerAutoTests(bool selectedNodesOnly) {
            var explorerWrapper = new DbExplorerWrapper();
            var trees = selectedNodesOnly ? explorerWrapper.treeList.Selection.Cast<TreeListNode>().ToList() : explorerWrapper.treeList.Nodes.Cast<TreeListNode>().ToList();
            foreach (TreeListNode treeListNode in trees) {
                ProcessNode(treeListNode, explorerWrapper);
            }
        }

        /// <summary>
        /// A failure in this node's own steps propagates to the parent's loop and ends it, so the
        /// node's later siblings are skipped. Failures inside the child loop are logged here
        /// instead.
        /// </summary>
        private static void ProcessNode(TreeListNode treeListNode, DbExplorerWrapper explorerWrapper) {
            if (_stop) {
                throw new OperationCanceledException();
            }

            // A node no longer attached to a tree is skipped.
            if (treeListNode.TreeList == null) {
                return;
            }

            // The first column's text decides skipping: names starting with "SYS" in any case, a
            // name equal to "DSNDB06", and blank names are not visited.
            string key = treeListNode.GetDisplayText(treeListNode.TreeList.Columns[0]);
            if (key.ToUpperInvariant().StartsWith("SYS")) {
                return;
            }
            if (key.ToUpperInvariant() == "DSNDB06")
            {
                return;
            }
            if (key.TrimEnd().Length == 0) {
                return;
            }

            var trl = treeListNode.Tag as ITrl;
            var trlList = trl as ITrlList;
            if (trlList != null) {
                trlList.GetTrls();
            }

            // The node is made the only selection, so the popup menu items act on it. lastNode.txt
            // is overwritten after each object node, so it names the last object whose menu items
            // were tested.
            if (trl is ObjectTrl) {
                InvokeAction(() => {
                    treeListNode.TreeList.FocusedNode = treeListNode;
                    treeListNode.TreeList.Selection.Clear();
                    treeListNode.Selected = true;
                    treeListNode.TreeList.Refresh();
                });
                foreach (BarItemLink itemLink in explorerWrapper.popupMenu.ItemLinks) {
                    ProcessBarItemLink(itemLink, trl);
                }
                File.WriteAllText(Path.Combine(_settings.ResultsPath, "lastNode.txt"), trl.ToString());
            }
            // Children are visited only after the node reports Expanded, or after the ten-second
            // wait in WaitForCondition runs out.
            InvokeAction(() => treeListNode.Expanded = true);
            if (treeListNode.HasChildren) {
                WaitForCondition(() => {
                    ApplicationDoEvents();
                    return treeListNode.Expanded;
                });
            }
            try {
                foreach (TreeListNode node in treeListNode.Nodes) {
                    ProcessNode(node, explorerWrapper);
                }

            } catch (OperationCanceledException) {
                throw;
            } catch (Exception exc) {
                WriteOutput($"\r\n------------------------------------------------------------------\r\n{DateTime.Now}: Exception occurred when processing nodes of {((trl != null) ? trl.ToString() : key)}: {exc}    \r\n------------------------------------------------------------------\r\n");
            }
        }

        /// <summary>
        /// Only button links whose item is an IActionControl are tested. UpdateStatus runs before
        /// the tests read the link's Enabled state.
        /// </summary>
        private static void ProcessBarItemLink(BarItemLink itemLink, ITrl trl) {
            var barButtonItemLink = itemLink as BarButtonItemLink;
            if (barButtonItemLink == null) {
                return;
            }
            var actionControl = barButtonItemLink.Item as IActionControl;
            if (actionControl == null) {
                return;
            }
            var actionEntry = actionControl.GetUIActionEntry();
            actionEntry.UpdateStatus();

            if (_settings.RunAlterObjectWithNoChangesTest) {
                RunAlterWithNoChangesObjectTest(itemLink, trl);
            }
            if (_settings.RunObjectPrivilegesWithNoChangesTest) {
                RunEditPrivilegesWithNoChangesTest(itemLink, trl);
            }
        }

        /// <summary>
        /// Opens File &gt; New by caption and, starting at the "&amp;Alias..." item, clicks every
        /// visible, enabled action item. Earlier items are skipped. A test passes when a new form
        /// opens and no dialog appeared. The new form is closed in the finally block, after
        /// switching a BaseDoeForm to its SQL page.
        /// </summary>
        private static void RunMainMenuCreateObjectTest() {
            if (!_settings.RunMainMenuCreateObjectTest) {
                return;
            }
            var activeDatabaseBrowserForm = Global.MainForm.ActiveDocument as DatabaseBrowserForm;
            if (activeDatabaseBrowserForm == null) {
                throw new InvalidOperationException("Explorer must be opened.");
            }
            BarSubItemLink fileBarItemLink = null;
            foreach (BarItemLink itemLink in Global.MainForm.BarManager.MainMenu.ItemLinks) {
                if (itemLink.Caption == "&File") {
                    fileBarItemLink = (BarSubItemLink) itemLink;
                    break;
                }
            }
            if (fileBarItemLink == null) {
                throw new ApplicationException("Cannot find \"&File\"");
            }

            fileBarItemLink.OpenMenu();
            BarSubItemLink newBarItemLink = null;
            foreach (BarItemLink itemLink in fileBarItemLink.Item.ItemLinks) {
                if (itemLink.Caption == "&New") {
                    newBarItemLink = (BarSubItemLink) itemLink;
                    break;
                }
            }
            if (newBarItemLink == null) {
                throw new ApplicationException("Cannot find \"&New\"");
            }

            newBarItemLink.OpenMenu();
            var delayTestsStartWithAlias = false;
            foreach (BarItemLink link in newBarItemLink.Item.ItemLinks) {
                try {
                    if (!delayTestsStartWithAlias && link.Caption != "&Alias...") {
                        continue;
                    }
                    delayTestsStartWithAlias = true;

                    var actionControl = link.Item as IActionControl;
                    if (actionControl == null) {
                        continue;
                    }

                    var actionEntry = actionControl.GetUIActionEntry();
                    actionEntry.UpdateStatus();

                    if (!link.Visible || !link.Enabled) {
                        continue;
                    }

                    link.Focus();
                    _testsTotal++;

                    int formsCountBefore = Application.OpenForms.Count;
                    var newForm = InvokeAction(link);
                    // When no new form appeared, InvokeAction returns a form that was already
                    // open, so this throws before the try/finally and nothing is closed.
                    if (_confirmationFormAppeared || _exceptionFormAppeared || Application.OpenForms.Count <= formsCountBefore) {
                        throw new ApplicationException("No new form was opened.");
                    }
                    var doeForm = newForm as BaseDoeForm;
                    try {
                        if (doeForm != null) {
                            InvokeAction(() => {
                                doeForm.ActivePage = doeForm.SqlPageControl;
                            });
                        }
                        _testsPassed++;
                        if (_settings.LogPassedTests) {
                            WriteOutput(string.Format("{0}: {1} test passed for {2}.\r\n", DateTime.Now, "Create object", link.Caption));
                        }
                    } finally {
                        InvokeAction(newForm.Close);
                    }
                } catch (OperationCanceledException) {
                    throw;
                } catch (Exception exc) {
                    _testsFailed++;
                    LogTestException("Create object", link.Caption, exc);
                }
            }
        }

        private static void RunAlterWithNoChangesObjectTest(BarItemLink itemLink, ITrl trl) {
            RunBaseDoeFormWithNoChangesTest(itemLink, trl, IsAlterObjectMenuItem, "Alter");
        }

        private static void RunEditPrivilegesWithNoChangesTest(BarItemLink itemLink, ITrl trl) {
            // Matches captions that, without '&', end in "Privileges..." or "Permissions...".
            RunBaseDoeFormWithNoChangesTest(itemLink, trl, link => link.Caption.Replace("&", "").EndsWith("Privileges...") || link.Caption.Replace("&", "").EndsWith("Permissions..."), "Privileges");
        }

        /// <summary>
        /// Shared body of the Alter and Privileges tests. A test is counted only when the link is
        /// enabled and passes the condition. It passes when the SQL page's script, trimmed, is
        /// exactly "-- No changes detected" and no dialog appeared. For example, "-- No changes
        /// detected\r\n" passes. In the finally block the form is closed and every dialog flag and
        /// message is cleared, so the next test starts clean.
        /// </summary>
        private static void RunBaseDoeFormWithNoChangesTest(BarItemLink itemLink, ITrl trl, Predicate<BarItemLink> condition, string testName) {
            try {
                if (!itemLink.Enabled || !condition(itemLink)) {
                    return;
                }
                _testsTotal++;

                var form = InvokeAction(itemLink) as BaseDoeForm;
                // Not a BaseDoeForm: after a dialog-thread scan, a recorded dialog counts as a
                // failure. Otherwise an exception is thrown and logged.
                if (form == null) {
                    ApplicationDoEvents();
                    if (_settings.CloseErrorDialogs) {
                        KillerCheck.Reset();
                        KillerCheck.WaitOne();
                    }
                    if (_confirmationFormAppeared || _exceptionFormAppeared) {
                        _testsFailed++;
                        WriteTestDialogFormError(trl, testName);
                        return;
                    }
                    throw new ApplicationException("Cannot get BaseDoeForm.");
                }
                WaitForCondition(() => {
                    ApplicationDoEvents();
                    return form.ActivePage.Enabled;
                });

                try {
                    ApplicationDoEvents();
                    InvokeAction(() => {
                        form.ActivePage = form.SqlPageControl;
                    });
                    string script = null;
                    // The wait ends as soon as the script is anything but the placeholder text,
                    // including null. Null is then reported as "<null>".
                    var scriptCondition = new Condition(() => {
                        script = ((ScriptPageControl)form.SqlPageControl).Script;
                        if (script != null) {
                            script = script.TrimEnd();
                        }
                        return script != "-- Generating script...";
                    });
                    WaitForCondition(scriptCondition);
                    ApplicationDoEvents();
                    if (_settings.CloseErrorDialogs) {
                        KillerCheck.Reset();
                        KillerCheck.WaitOne();
                    }
                    if (script == null || script.Trim() != "-- No changes detected") {
                        _testsFailed++;
                        WriteOutput($"\r\n------------------------------------------------------------------\r\n{DateTime.Now}: {testName} test failed for {trl}.\r\n    Result script is: {script ?? "<null>"}\r\n------------------------------------------------------------------\r\n");
                    } else if (_confirmationFormAppeared || _exceptionFormAppeared) {
                        _testsFailed++;
                        WriteTestDialogFormError(trl, testName);
                    } else {
                        _testsPassed++;
                        if (_settings.LogPassedTests) {
                            WriteTestPassed(trl, testName);
                        }
                    }
                } finally {
                    Thread.Sleep(250);
                    InvokeAction(form.Close);
                    _confirmationFormAppeared = _exceptionFormAppeared = false;
                    _exceptionFormMessage = _confirmationFormMessage = null;
                }
            } catch (OperationCanceledException) {
                throw;
            } catch (Exception exc) {
                _testsFailed++;
                LogTestException(testName, trl.ToString(), exc);
            }
        }

        /// <summary>
        /// Messages are pumped only when the tests run on the UI thread. From the background
        /// thread, the UI thread pumps its own messages.
        /// </summary>
        private static void ApplicationDoEvents() {
            if (!_settings.StartInSeparateThread) {
                Application.DoEvents();
            }
        }

        private static void WriteTestPassed(ITrl trl, string testName) {
            WriteOutput($"{DateTime.Now}: {testName} test passed for {trl}.\r\n");
        }

        /// <summary>
        /// Takes effect when ProcessNode reaches its next node.
        /// </summary>
        public static void StopTesting() {
            _stop = true;
        }

        /// <summary>
        /// Scope text: with 3 nodes selected it reads "Selected nodes (3 selected)". With one node
        /// it shows the node's ITrl Name, or its first-column text. With none, the scope option is
        /// hidden. Cancelling the dialog starts nothing.
        /// </summary>
        internal static void RunTests() {
            var explorerWrapper = new DbExplorerWrapper();
            string scopeDisplayedText = null;
            if (explorerWrapper.treeList.Selection.Count > 1) {
                scopeDisplayedText = $"Selected nodes ({explorerWrapper.treeList.Selection.Count} selected)";
            } else if (explorerWrapper.treeList.Selection.Count == 1) {
                var node = explorerWrapper.treeList.Selection[0];
                scopeDisplayedText = $"Selected node \"{(node.Tag is ITrl ? ((ITrl)node.Tag).Name : node.GetDisplayText(node.TreeList.Columns[0]))}\"";
            }

            var form = new AutoTesterStartupForm();
            form.Settings = _settings;
            form.SetScopeVisible(scopeDisplayedText != null, scopeDisplayedText);
            if (form.ShowDialog() != DialogResult.OK) {
                return;
            }
            _settings = form.Settings;
            _settings.ExplorerSelectedNodesOnly = form.ScopeIsSelectedNode;
            if (_settings.StartInSeparateThread) {
                new Thread(RunTestsInternal) {
                    IsBackground = true,
                    Name = "autoTestThread"
                }.Start();
                return;
            }
            RunTestsInternal();
        }

        /// <summary>
        /// Order matters: the log path is built and the old file deleted before any WriteOutput
        /// call, and counters are zeroed. The dialog thread starts before any test and is aborted
        /// in the finally block. Test exceptions, cancellation included, are logged, and the
        /// summary is still shown.
        /// </summary>
        private static void RunTestsInternal() {
            if (_running) {
                throw new InvalidOperationException("Already running");
            }
            _running = true;
            try {
                _stop = false;

                long beforePhysicalMemorySize;
                long beforeVirtualMemorySize;
                GetCurrentMemoryUsage(out beforePhysicalMemorySize, out beforeVirtualMemorySize);

                // Placeholders {testtype}, {dbname}, {date} and {time} are replaced; for example,
                // {time} at 2:05 PM becomes "14.05".
                _ouputFileName = _settings.LogFilePathPattern.Replace("{testtype}", "Explorer").Replace("{dbname}", Plugin.Plugin.CurrentConnection.Name).Replace("{date}", DateTime.Now.ToString("yyyy-MM-dd")).Replace("{time}", DateTime.Now.ToString("HH.mm"));
                Directory.CreateDirectory(Path.GetDirectoryName(_ouputFileName));
                File.Delete(_ouputFileName);

                _testsTotal = 0;
                _testsPassed = 0;
                _testsFailed = 0;
                WriteOutput($"Database: {Plugin.Plugin.CurrentConnection.Name}\r\n");
                try {
                    _dialogCloseThread = new Thread(ErrorDialogsKiller);
                    _dialogCloseThread.IsBackground = true;
                    _dialogCloseThread.Start();

                    WriteOutput("\r\n------------------------------------------------------------------\r\n\r\n");
                    RunExplorerAutoTests(_settings.ExplorerSelectedNodesOnly);
                    RunMainMenuCreateObjectTest();
                } catch (Exception exc) {
                    WriteOutput($"\n------------------------------------------------------------------\n{DateTime.Now}: Exception occured: {exc}\n------------------------------------------------------------------\n");
                } finally {
                    if (_dialogCloseThread != null) {
                        _dialogCloseThread.Abort();
                    }
                }

                long afterVirtualMemorySize;
                long afterPhysicalMemorySize;
                GetCurrentMemoryUsage(out afterPhysicalMemorySize, out afterVirtualMemorySize);
                var message = $"Testing completed.\n\nTests passed:{'\t'}{_testsPassed}\nTests failed:{'\t'}{_testsFailed}\n\nTotal:{'\t'}{'\t'}{_testsTotal}\n";
                // Sizes are bytes divided by 1048576 with integer division, so 157286400 bytes is
                // shown as 150 and any remainder is dropped.
                message += $"\n\nMemory usage (Mb):\n Physical:{'\t'}{beforePhysicalMemorySize / 1048576}  =>  {afterPhysicalMemorySize / 1048576},  diff = {(afterPhysicalMemorySize - beforePhysicalMemorySize) / 1048576}\n Virtual:{'\t'}{beforeVirtualMemorySize / 1048576}  =>  {afterVirtualMemorySize / 1048576},  diff = {(afterVirtualMemorySize - beforeVirtualMemorySize) / 1048576}";
                MessageBox.Show(message, "Testing results", MessageBoxButtons.OK, MessageBoxIcon.Information);
                WriteOutput($"\n\n\n------------------------------------------------------------------\n{message}");

                // The log is opened with its associated program once the run is done.
                if (File.Exists(_ouputFileName)) {
                    System.Diagnostics.Process.Start(_ouputFileName);
                }
            } catch (Exception exc) {
                MessageBox.Show(exc.ToString());
            } finally {
                _running = false;
            }
        }

        /// <summary>
        /// Collecting twice, around WaitForPendingFinalizers, also frees objects released by
        /// finalizers. Refresh makes the Process object report current values instead of cached
        /// ones.
        /// </summary>
        private static void GetCurrentMemoryUsage(out long physicalMemorySize, out long virtualMemorySize) {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
            var p = System.Diagnostics.Process.GetCurrentProcess();
            p.Refresh();
            physicalMemorySize = p.WorkingSet64;
            virtualMemorySize = p.VirtualMemorySize64;
        }

        private delegate bool Condition();

        /// <summary>
        /// Sleeps before each check and gives up after 10 seconds without any signal. Callers must
        /// check the outcome themselves.
        /// </summary>
        private static void WaitForCondition(Condition exitCondition) {
            TimeSpan maxWaitInteval = TimeSpan.FromMilliseconds(10000);
            var start = DateTime.Now;
            while (start + maxWaitInteval > DateTime.Now) {
                Thread.Sleep(Global.ApplicationEventsCycleWaitInterval);
                if (exitCondition()) {
                    return;
                }
            }
        }

        /// <summary>
        /// Example: a confirmation dialog whose label read "Done" gives: Confirmation form
        /// appeared, message: "Done". The exception message wins when both messages are set, and
        /// with neither set nothing follows "appeared".
        /// </summary>
        private static string GetDialogFormErrorMessage() {
            return (_exceptionFormAppeared ? "Exception" : "Confirmation") + " form appeared" + ((_exceptionFormMessage ?? _confirmationFormMessage) != null ? ", message: \"" + (_exceptionFormMessage ?? _confirmationFormMessage) + "\"" : null);
        }

        private static void WriteTestDialogFormError(ITrl trl, string testName) {
            WriteOutput($"\n------------------------------------------------------------------\n{DateTime.Now}: {testName} test failed for {trl}: {GetDialogFormErrorMessage()}\n------------------------------------------------------------------\n");
        }

        /// <summary>
        /// Looks up a non-public instance field on the object's runtime type. It throws when the
        /// field is missing, and the cast throws when the value is not a T.
        /// </summary>
        internal static T GetFieldValue<T>(object obj, string fieldName) {
            if (obj == null) {
                throw new ArgumentNullException("obj");
            }
            if (fieldName == null) {
                throw new ArgumentNullException("fieldName");
            }

            FieldInfo lastRefFieldInfo = obj.GetType().GetField(fieldName, BindingFlags.NonPublic | BindingFlags.Instance);
            if (lastRefFieldInfo == null) {
                throw new ApplicationException($"Cannot fing field {fieldName} in type {obj.GetType().FullName}");
            }
            var value = (T) lastRefFieldInfo.GetValue(obj);
            return value;
        }

        /// <summary>
        /// Example: "&amp;Alter Table..." becomes "Alter Table..." and matches. "Alter Test" and
        /// captions ending in "in Editor" do not.
        /// </summary>
        private static bool IsAlterObjectMenuItem(BarItemLink link) {
            var caption = link.Caption.Replace("&", "");
            return caption.StartsWith("Alter") && caption != "Alter Test" && !caption.EndsWith("in Editor");
        }

        /// <summary>
        /// Clears the dialog flags, then calls the non-public static UIActionEntry.Invoke through
        /// reflection on the UI thread, as a click would. It waits until a dialog is recorded or
        /// the number of open forms grows. The last open form is returned even after a timeout, so
        /// it may be a form that was already open.
        /// </summary>
        private static Form InvokeAction(BarItemLink itemLink) {
            if (itemLink == null) {
                throw new ArgumentNullException("itemLink");
            }

            _confirmationFormAppeared = false;
            _exceptionFormAppeared = false;
            var args = new ItemClickEventArgs(itemLink.Item, itemLink);

            var invoker = typeof (UIActionEntry).GetMethod("Invoke", BindingFlags.Static | BindingFlags.NonPublic);

            int formsCountInitial = Application.OpenForms.Count;
            
            InvokeAction(() => invoker.Invoke(null, new object[] {itemLink, args}));
            Condition condition = () =>
            {
                Application.DoEvents();
                return _confirmationFormAppeared || _exceptionFormAppeared || Application.OpenForms.Count > formsCountInitial;
            };
            WaitForCondition(condition);
           
            var newForm = Application.OpenForms[Application.OpenForms.Count - 1];
            return newForm;
        }

        /// <summary>
        /// Exits at once when CloseErrorDialogs is off. Otherwise, every 500 ms it scans the open
        /// forms from last to first, so closing one does not shift the forms still to be checked.
        /// Modal confirmation and exception dialogs have their message recorded and are closed. It
        /// runs until RunTestsInternal aborts the thread.
        /// </summary>
        private static void ErrorDialogsKiller() {
            if (!_settings.CloseErrorDialogs) {
                return;
            }
            while (true) {
                Thread.Sleep(500);
                FormCollection forms = Application.OpenForms;
                try {
                    for (int i = forms.Count - 1; i >= 0; i--) {
                        Form form = forms[i];
                        if (!form.Modal) {
                            continue;
                        }
                        var dialogForm = form.Controls[0] as ConfirmationForm;
                        if (dialogForm != null) {
                            var messageLabel = GetFieldValue<Control>(dialogForm, "messageLabel");
                            if (messageLabel != null) {
                                // Control.Invoke needs a window handle, so the thread waits one
                                // second for it before reading the label on the UI thread.
                                if (!dialogForm.IsHandleCreated) {
                                    Thread.Sleep(1000);
                                }
                                messageLabel.Invoke((MethodInvoker) delegate { _confirmationFormMessage = messageLabel.Text; });
                            } else {
                                _confirmationFormMessage = null;
                            }
                            _confirmationFormAppeared = true;
                            InvokeAction(form.Close);
                        }
                        var exceptionForm = form as ExceptionForm;
                        if (exceptionForm != null) {
                            var exception = GetFieldValue<Exception>(exceptionForm, "exception");
                            _exceptionFormMessage = exception.ToString();
                            _exceptionFormAppeared = true;
                            InvokeAction(exceptionForm.Close);
                        }
                    }
                } catch (Exception) {
                    // The next pass scans the open forms again.
                }

                KillerCheck.Set();
            }
            // ReSharper disable once FunctionNeverReturns
        }

        /// <summary>
        /// Calls from other threads run synchronously on the main form's thread. On that thread,
        /// the action runs directly.
        /// </summary>
        internal static void InvokeAction(Action action) {
            if (Global.MainForm.InvokeRequired) {
                Global.MainForm.Invoke(action);
            } else {
                action();
            }
        }

        /// <summary>
        /// The file is created by the first append of a run.
        /// </summary>
        private static void WriteOutput(string message) {
            File.AppendAllText(_ouputFileName, message);
        }

        private static void LogTestException(string testName, string itemName, Exception exc) {
            WriteOutput($"\n------------------------------------------------------------------\n{DateTime.Now}: {testName} test failed for {itemName} with exception: {exc}\n------------------------------------------------------------------\n");
        }
    }
} 
