/*
 * Runs a background job that brings database objects under version control, grouped by the
 * repository manager that owns each object. A caller uses one of two entry points. One takes a
 * connection and an old setting and scans that connection's schemas and types. The other takes an
 * explicit array of objects and examines only those. Both start a worker thread and wait briefly
 * for it to signal that it has begun. The worker sorts objects into per-manager buckets (add,
 * conflict, remove, current), then deletes, resolves, writes files and adds, and finally saves and
 * commits each touched manager. Progress counters and the description are shared with the UI under
 * processLock, and Cancel sets a flag that the worker polls between steps.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using Quest.Toad.Cache;
using Quest.Toad.Db;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Notification;
using Quest.Toad.Plugin;
using Quest.Toad.Processing;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.VersionControl.Common;
using ConfirmationForm = Quest.Toad.Gui.Confirmations.ConfirmationForm;

namespace Quest.Toad.VersionControl
{
    /// <summary>
    /// Implements IBackgroundTask so the BackgroundProcess created on the worker thread can poll
    /// Description, TotalSteps and FinishedSteps and call Cancel while the job runs.
    /// </summary>
    internal sealed class AddToVersionControl : IBackgroundTask
    {
        /// <summary>
        /// Localized UI strings; GEN_SOURCE_DESC and EXAMINING_1 are format strings whose {0} is
        /// filled with an object's Description.
        /// </summary>
        private static readonly string VERSION_CONTROL = Global.GetString(typeof(AddToVersionControl), "Version Control", new object[0]);
        private static readonly string SEARCH_DESC = Global.GetString(typeof(AddToVersionControl), "Searching for objects to place under version control", new object[0]);
        private static readonly string DELETING = Global.GetString(typeof(AddToVersionControl), "Deleting files from version control", new object[0]);
        private static readonly string RESOLVING = Global.GetString(typeof(AddToVersionControl), "Resolving conflicts", new object[0]);
        private static readonly string GEN_SOURCE_DESC = Global.GetString(typeof(AddToVersionControl), "Generating sources of {0}", new object[0]);
        private static readonly string ADDING = Global.GetString(typeof(AddToVersionControl), "Adding objects to version control", new object[0]);
        private static readonly string NO_OBJECTS_ADDED = Global.GetString(typeof(AddToVersionControl), "No objects added and setting changes were not saved", new object[0]);
        private static readonly string FAILED_TO_ADD = Global.GetString(typeof(AddToVersionControl), "Some objects failed to add", new object[0]);
        private static readonly string USER_CANCELLED = Global.GetString(typeof(AddToVersionControl), "User cancelled", new object[0]);
        private static readonly string STATUS_SAVING = Global.GetString(typeof(AddToVersionControl), "Saving version control settings", new object[0]);
        private static readonly string EXAMINING_1 = Global.GetString(typeof(AddToVersionControl), "Examining {0} for version control", new object[0]);
        private static readonly string CANCELLING = Global.GetString(typeof(AddToVersionControl), "Cancelling version control operation...", new object[0]);
        // Connection which to add
        private Quest.Toad.Db.Connection connection = null;
        // Thread for async update
        private Thread myThread = null;
        // Trl objects if not from connection
        private ITrl[] trls = null;
  		// Old setting of removed control objects
        private RepositorySetting oldSetting = null;

        /// <summary>
        /// Written by Cancel on the caller's thread and read by the worker without a lock; volatile
        /// makes the write visible to the worker's next check.
        /// </summary>
        private volatile bool taskCancel = false;
        /// <summary>
        /// A value of -1 in taskFinished and taskTotal means no known count (indeterminate
        /// progress); both are read and written under processLock.
        /// </summary>
        private int taskFinished = -1;
        private int taskTotal = -1;
        private string taskDescription;
        /// <summary>
        /// Created at the start of the worker and disposed when the worker ends.
        /// </summary>
        private BackgroundProcess process;
        /// <summary>
        /// Guards taskFinished, taskTotal and taskDescription, which the worker writes and the
        /// progress properties read.
        /// </summary>
        private readonly object processLock = new object();
        /// <summary>
        /// Monitor used only for the start handshake between the starting thread and the worker.
        /// </summary>
        private readonly object threadStart = new object();

        // Update control variables (newly control existing objects)
        public void UpdateControlledObjectsBackground(IConnection connection, RepositorySetting oldSetting)
        {
            // If the connection is not a Db.Connection this is null; with trls also null, the
            // worker then scans nothing and finishes with empty buckets.
            this.connection = connection as Quest.Toad.Db.Connection;
            // Counters start at -1 so progress is indeterminate until scanning counts the objects.
            taskFinished = taskTotal = -1;
            taskDescription = SEARCH_DESC;

            // Kept for IsOldControlled and IsOldControlledNoMixed, which find objects that were
            // controlled before and now need removal, and for re-saving on cancel.
            this.oldSetting = oldSetting;

            // The thread starts while this thread holds threadStart; Monitor.Wait then releases
            // the lock so the worker can pulse it. If no pulse arrives, the caller returns after
            // 500 ms anyway.
            this.myThread = Toad.Plugin.Plugin.CreateThread(new ThreadStart(this.UpdateControlledObjectsThread));
            lock (this.threadStart)
            {
                this.myThread.Start();
                Monitor.Wait(this.threadStart, 500);
            }
        }

        // Update control with data in variables
        public void UpdateControlledObjectsBackground(ITrl[] trls)
        {
            // A null or empty array starts no thread and leaves every field unchanged.
            if (trls == null || trls.Length == 0) return;

            // A non-null trls makes the worker take the explicit-object branch instead of scanning
            // the connection.
            this.trls = trls;
            taskFinished = taskTotal = -1;
            taskDescription = string.Format(ADDING);

            this.myThread = Toad.Plugin.Plugin.CreateThread(new ThreadStart(this.UpdateControlledObjectsThread));
            lock (this.threadStart)
            {
                this.myThread.Start();
                Monitor.Wait(this.threadStart, 500);
            }
        }

        // UpdateControlledObjectsThread worker thread method
        private void UpdateControlledObjectsThread()
        {
			// Everything from here to the end runs on the worker thread.
			this.process = new BackgroundProcess(this);
			// Suspended for the whole run and resumed in the outer finally, so even early returns
			// and exceptions restore notifications.
			RepositoryManager.SuspendNotifications();
            try
            {
                // An early cancel shows the "no objects added" message; the outer finally still
                // resumes notifications and disposes the process.
                if (taskCancel)
                {
                    ConfirmationForm.Show(Confirmations.Generic, ConfirmationButtons.Ok, SystemIcons.Information, VERSION_CONTROL, NO_OBJECTS_ADDED, null, USER_CANCELLED);
                    return;
                }

                // TryEnter does not block. If the starting thread is already inside Monitor.Wait,
                // the lock is free and PulseAll wakes it. If the lock is still held, no pulse is
                // sent and the caller's wait runs to its timeout.
                if (Monitor.TryEnter(this.threadStart))
                {
                    Monitor.PulseAll(this.threadStart);
                    Monitor.Exit(this.threadStart);
                }

                if (taskCancel)
                {
                    ConfirmationForm.Show(Confirmations.Generic, ConfirmationButtons.Ok, SystemIcons.Information, VERSION_CONTROL, NO_OBJECTS_ADDED, null, USER_CANCELLED);
                    return;
                }

                // Records each manager touched in any bucket, together with a connection. The
                // inner finally unlocks, saves and commits each of them.
                Dictionary<RepositoryManager, IConnection> updateConnections = new Dictionary<RepositoryManager, IConnection>();

                try
                {
                    // Each bucket maps a manager to its objects; ListAdd does the grouping and
                    // drops objects with no manager.
                    Dictionary<RepositoryManager, List<ITrl>> addList = new Dictionary<RepositoryManager, List<ITrl>>();
                    Dictionary<RepositoryManager, List<ITrl>> conflictList = new Dictionary<RepositoryManager, List<ITrl>>();
                    Dictionary<RepositoryManager, List<ITrl>> removeList = new Dictionary<RepositoryManager, List<ITrl>>();
                    Dictionary<RepositoryManager, List<ITrl>> currentList = new Dictionary<RepositoryManager, List<ITrl>>();

                    // Without an explicit array, the connection's schemas and types are scanned;
                    // with one, only its objects are classified.
                    if (this.trls == null && connection != null)
                    {
                        FindTrlsToAdd(addList, conflictList, removeList, currentList);
                    }
                    else if (this.trls != null)
                    {
                        // The total is the array length, and each examined object advances
                        // finished by one, including objects with no manager.
                        lock (this.processLock)
                        {
                            this.taskTotal = this.trls.Length;
                            this.taskFinished = 0;
                        }

                        // Every object's cached entry is invalidated before the examination loop
                        // starts.
                        foreach (ITrl trl in this.trls)
                            LiveCache.InvalidateCache(trl.Location, false);

                        List<RepositoryManager> updatedManagers = new List<RepositoryManager>();

                        try
                        {
                            foreach (ITrl trl in this.trls)
                            {
                                UpdateDescription(string.Format(EXAMINING_1, trl.Description), taskTotal, taskFinished);

                                // Passing true to GetManager matches every other lookup in this
                                // class; a null result means the object is skipped but still
                                // counted.
                                RepositoryManager manager = RepositoryManager.GetManager(trl, true);
                                if (manager != null)
                                {
                                    // Objects the repository does not yet hold go to the add
                                    // bucket; held objects are checked for being current.
                                    if (!manager.InVersionControl(trl))
                                    {
                                        ListAdd(addList, trl);
                                    }
                                    else
                                    {
                                        string folder, path;

                                        // UpdateFiles runs only when the object's folder differs
                                        // from the manager's remembered UpToDateFolder. For
                                        // example, objects in folders A, A, B update A once and B
                                        // once, but A, B, A updates A twice because only the last
                                        // folder is remembered.
                                        if (manager.GetTrlLocation(trl, out folder, out path, false) && manager.UpToDateFolder != folder)
                                        {
                                            manager.UpdateFiles(folder, null);

                                            manager.UpToDateFolder = folder;
                                            if (!updatedManagers.Contains(manager)) updatedManagers.Add(manager);
                                        }

                                        // A held object that is not the current version goes to
                                        // the conflict bucket; otherwise it goes to current, which
                                        // needs no file work.
                                        if (!manager.IsCurrentVersion(trl, null))
                                        {
                                            ListAdd(conflictList, trl);
                                        }
                                        else
                                        {
                                            ListAdd(currentList, trl);
                                        }
                                    }
                                }

                                lock (this.processLock)
                                    this.taskFinished++;
                            }
                        }
                        finally
                        {
                            // Clears the remembered folder on every manager updated in this pass,
                            // even when the loop throws, so it does not carry over into later
                            // calls.
                            foreach (RepositoryManager manager in updatedManagers)
                            {
                                manager.UpToDateFolder = null;
                            }
                        }
                    }

                    // Progress restarts for the execution phase. Each add counts twice (generate
                    // sources, then add), each conflict and remove counts once, and current
                    // objects count zero. For example, 3 adds, 2 conflicts and 1 remove give
                    // 3*2+2+1 = 9 steps.
                    lock (this.processLock)
                    {
                        this.taskTotal = this.taskFinished = 0;

                        foreach (KeyValuePair<RepositoryManager, List<ITrl>> pair in addList)
                        {
                            // pair.Value[0] exists because ListAdd creates a list only when it
                            // adds an object. The first object's connection is used later to save
                            // that manager's settings.
                            if (!updateConnections.ContainsKey(pair.Key)) updateConnections.Add(pair.Key, pair.Value[0].Connection);
                            this.taskTotal += pair.Value.Count * 2; // Include generate sources
                        }

                        foreach (KeyValuePair<RepositoryManager, List<ITrl>> pair in conflictList)
                        {
                            if (!updateConnections.ContainsKey(pair.Key)) updateConnections.Add(pair.Key, pair.Value[0].Connection);
                            this.taskTotal += pair.Value.Count;
                        }

                        foreach (KeyValuePair<RepositoryManager, List<ITrl>> pair in removeList)
                        {
                            if (!updateConnections.ContainsKey(pair.Key)) updateConnections.Add(pair.Key, pair.Value[0].Connection);
                            this.taskTotal += pair.Value.Count;
                        }

                        foreach (KeyValuePair<RepositoryManager, List<ITrl>> pair in currentList)
                        {
                            if (!updateConnections.ContainsKey(pair.Key)) updateConnections.Add(pair.Key, pair.Value[0].Connection);
                            // Current objects are recorded in the manager's setting here; that
                            // setting is written by SaveSettingFile in the inner finally.
                            foreach (ITrl trl in pair.Value)
                                pair.Key.Setting.AddControl(trl);
                        }
                    }

                    // A cancel during scanning skips every deletion, resolution and add.
                    if (taskCancel)
                    {
                        ConfirmationForm.Show(Confirmations.Generic, ConfirmationButtons.Ok, SystemIcons.Information, VERSION_CONTROL, NO_OBJECTS_ADDED, null, USER_CANCELLED);

                        // The old setting is marked changed and saved again. The manager's own
                        // SaveSettingFile is used when a manager exists, is enabled and its
                        // provider can log in; otherwise RepositorySetting.SaveSetting writes it
                        // directly.
                        if (this.oldSetting != null)
                        {
							this.oldSetting.ProjectSetting.HasChanges = true;

                        	RepositoryManager probableUpdateManager = RepositoryManager.GetManager(this.oldSetting);

							if (probableUpdateManager == null || !probableUpdateManager.Setting.Enabled || !probableUpdateManager.Setting.ProviderSetting.CanLogin)
								RepositorySetting.SaveSetting(connection, this.oldSetting, false);
							else
								probableUpdateManager.SaveSettingFile(connection, true, false);
                        }

                        // Returning here still runs the inner finally (unlock, save, commit for
                        // each collected manager) and then the outer finally.
                        return;
                    }

                    // Failure messages keyed by object and ordered by TrlComparer. SortedList.Add
                    // throws for a key already present, whereas the indexer overwrites the
                    // message.
                    SortedList<ITrl, string> failed = new SortedList<ITrl, string>(new Actions.TrlComparer());
                    // Passed by ref so answers from the first prompt are reused for every later
                    // manager and object in the run.
                    IActionOptions genOptions = null;
                    IActionOptions options = null;

                    // Work runs in a fixed order: removals first, then conflict resolution, then
                    // adds.
                    if (removeList.Count > 0)
                    {
                        foreach (KeyValuePair<RepositoryManager, List<ITrl>> pair in removeList)
                        {
                            UpdateDescription(DELETING, taskTotal, taskFinished);
                            // Each manager gets one Delete call with its whole list, and progress
                            // advances by the list's size.
                            pair.Key.Delete(pair.Value);
                            lock (this.processLock)
                                this.taskFinished += pair.Value.Count;
                        }
                    }

                	if (conflictList.Count > 0)
                    {
                        foreach (KeyValuePair<RepositoryManager, List<ITrl>> pair in conflictList)
                        {
                            UpdateDescription(RESOLVING, taskTotal, taskFinished);
                            // The failed list is passed in so the manager can record objects it
                            // could not resolve alongside add failures.
                            pair.Key.ResolveCheckOutConflicts(ref options, ref genOptions, failed, pair.Value, false);
                            lock (this.processLock)
                                this.taskFinished += pair.Value.Count;
                        }
                    }

                    if (addList.Count > 0)
                        AddTrlsToVersionControl(ref options, addList, failed);

                    // Each failed object has its control entry removed from its manager before a
                    // single message lists all failures.
                    if (failed.Count > 0)
                    {
                        foreach (ITrl trl in failed.Keys)
                        {
                            RepositoryManager manager = RepositoryManager.GetManager(trl, true);
                            if (manager != null)
                            {
                                manager.RemoveControl(trl);
                            }
                        }

                        DisplayFailureMessage(failed, VERSION_CONTROL, FAILED_TO_ADD);
                    }

                    // Back to indeterminate progress while the finally block saves and commits.
                    lock (this.processLock)
                        this.taskFinished = this.taskTotal = -1;
                }
                catch (Exception ex)
                {
                    // Reported, not rethrown; the inner finally still saves and commits the
                    // managers collected so far.
                    NotificationManager.Exception(this, ex);
                }
                finally
                {
                    // For each touched manager, in this order: unlock its log file, save its
                    // settings with the recorded connection, then commit.
                    foreach (KeyValuePair<RepositoryManager, IConnection> pair in updateConnections)
                    {
						pair.Key.UnlockLogFile(null);
						pair.Key.SaveSettingFile(pair.Value, true, false);
                        pair.Key.Commit();
                    }

                    // The process is disposed and nulled here. The outer finally disposes it only
                    // when this point was never reached, for example after the early cancel
                    // returns before the inner try.
                    lock (this.myThread)
                    {
                        this.process.Dispose();
                        this.process = null;
                    }
                }
            }
            catch (Exception ex)
            {
                NotificationManager.Exception(this, ex);
            }
            finally
            {
                // Pairs with SuspendNotifications at the start of the worker.
                RepositoryManager.ResumeNotifications();
                if (this.process != null)
                    this.process.Dispose();
            }
        }

        // Updates process description
        private void UpdateDescription(string message, int total, int finished)
        {
            // A null or empty message keeps the current description, while the counters are always
            // overwritten. Most callers pass the current field values, so usually only the text
            // changes.
            lock (this.processLock)
            {
                if (!string.IsNullOrEmpty(message))
                    taskDescription = message;

                this.taskTotal = total;
                this.taskFinished = finished;
            }
        }

        // Add list of trls to version control, store failure in failed list
        private void AddTrlsToVersionControl(ref IActionOptions options, Dictionary<RepositoryManager, List<ITrl>> addList, SortedList<ITrl, string> failed)
        {
            // Works per manager in two phases: first write files for each object one by one, then
            // make a single Add call for the objects that remain.
            try
            {
                foreach (KeyValuePair<RepositoryManager, List<ITrl>> pair in addList)
                {
                    Dictionary<string, ITrl> locations = null;

                    // Iterates a copy because the catch below removes failed objects from
                    // pair.Value, which is the list later passed to Add.
                    foreach (ITrl trl in pair.Value.ToArray()) // Allow change of collection while enumerating
                    {
                        try
                        {
                            UpdateDescription(string.Format(GEN_SOURCE_DESC, trl.Description), taskTotal, taskFinished);

                            ITrlSource source = trl as ITrlSource;

                            string folder, path;
                            // The source file is written only for ITrlSource objects for which the
                            // manager returns a location. A read-only flag is cleared and a
                            // missing directory is created first so WriteAllText can succeed.
                            if (source != null && pair.Key.GetTrlLocation(trl, out folder, out path, false))
                            {
                                FileInfo file = new FileInfo(path);
                                if (file.Exists && file.IsReadOnly) file.IsReadOnly = false;
                                if (!file.Directory.Exists) file.Directory.Create();
                                File.WriteAllText(path, source.RecreateSource);
                                // AddPrompt is called only while options is still null, so the
                                // first file written in the whole run decides the options reused
                                // afterwards.
                                if (options == null)
                                    options = pair.Key.AddPrompt(Global.GetString(typeof(AddToVersionControl), "Add file", new object[0]), path, null, false);
                            }

                            // The location returned with the last argument true receives the
                            // manager's alter stamp text, written the same way as the source file.
                            if (pair.Key.GetTrlLocation(trl, out folder, out path, true))
                            {
                                FileInfo file = new FileInfo(path);
                                if (file.Exists && file.IsReadOnly) file.IsReadOnly = false;
                                if (!file.Directory.Exists) file.Directory.Create();
                                File.WriteAllText(path, pair.Key.GetAlterStamp());
                                if (options == null)
                                    options = pair.Key.AddPrompt(Global.GetString(typeof(AddToVersionControl), "Add file", new object[0]), path, null, false);
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any failure records the processed exception message and drops the
                            // object from the list, so it is not passed to Add.
                            ex = NotificationManager.PreProcessException(ex);
                            failed.Add(trl, ex.Message);
                            pair.Value.Remove(trl);
                        }
                        // Advances once per object whether it succeeded or failed; this is the
                        // "generate sources" half of the double count.
                        lock (this.processLock)
                            this.taskFinished++;

                        // A cancel stops file generation for this manager right after the current
                        // object.
                        if (taskCancel) break;
                    }

                    // On cancel, every object still in this manager's list, including those whose
                    // files were written, is recorded as failed with the cancelling text. No Add
                    // is made, and later managers are not processed.
                    if (taskCancel)
                    {
                        foreach (ITrl trl in pair.Value)
                            failed.Add(trl, CANCELLING);

                        return;
                    }

                    UpdateDescription(ADDING, taskTotal, taskFinished);
                    // Add returns one result per file; only unsuccessful results are acted on.
                    foreach (IRevisionInfo info in pair.Key.Add(pair.Value, false, ref options))
                    {
                        if (!info.Success)
                        {
                            // The map from file name to object is built once, only when the first
                            // failure appears, with case-insensitive keys. It maps Add's file
                            // names back to objects.
                            if (locations == null)
                            {
                                locations = new Dictionary<string, ITrl>(StringComparer.InvariantCultureIgnoreCase);
                                pair.Key.GetTrlLocations(pair.Value, locations, true);
                            }

                            // The indexer replaces any earlier message for the same object rather
                            // than throwing.
                            failed[locations[info.Name]] = info.Message;
                        }
                    }
                
                    // Second half of the double count for this manager's objects, whether or not
                    // Add reported failures.
                    lock (this.processLock)
                        this.taskFinished += pair.Value.Count;
                }
            }
            finally
            {
                // Runs even on cancel or exception, switching to the saving description with
                // indeterminate progress.
                UpdateDescription(STATUS_SAVING, -1, -1);
            }
        }

        // Is old control
        private bool IsOldControlled(ITrl trl)
        {
            // Counts mixed control in the old setting as well; used for schema and type
            // containers.
            return oldSetting != null && (oldSetting.IsControlled(trl) || oldSetting.IsMixedControlled(trl));
        }

        // Is old control
        private bool IsOldControlledNoMixed(ITrl trl)
        {
            // Ignores mixed control; used for individual objects, so only objects fully controlled
            // before are queued for removal.
            return oldSetting != null && oldSetting.IsControlled(trl);
        }
        
        // Find trls to be added under version control
        private void FindTrlsToAdd(Dictionary<RepositoryManager, List<ITrl>> addList, Dictionary<RepositoryManager, List<ITrl>> conflictList, Dictionary<RepositoryManager, List<ITrl>> removeList, Dictionary<RepositoryManager, List<ITrl>> currentList)
        {
            // Both the connection's schema list and type list are required; if either is not an
            // ITrlList, the buckets stay empty.
            ITrlList schemas = connection.SchemaTrl as ITrlList;
            ITrlList types = connection.TypeTrl as ITrlList;
            if (schemas == null || types == null) return;

            TrlCollection trls = schemas.GetTrls();
            // Each schema counts as one step; its contents are added to the total later by
            // AddTrlsFromList and RemoveOldTrls.
            lock (this.processLock)
                taskTotal += trls.Count;
            
            // For each schema: if it is currently controlled (fully or mixed), scan each type's
            // container within it. If it was controlled before, only collect removals. Otherwise
            // remove its step from the total.
            foreach (ITrl trl in trls)
            {
                if (taskCancel) break;

                UpdateDescription(string.Format(EXAMINING_1, trl.Description), taskTotal, taskFinished);

                if (RepositoryManager.IsControlled(trl) || RepositoryManager.IsMixedControlled(trl))
                {
                    foreach (ITrl child in types.GetTrls())
                    {
                        if (taskCancel) break;

                        string loc = child.Location;
                        // A container path is built from each type that is not an ITrlType, or is
                        // one marked InSchema. For example, type location "X" and schema "S" give
                        // "X/" + Encode("S").
                        if (!(child is ITrlType) || ((ITrlType)child).InSchema)
                        {
                            loc = loc + "/" + TrlParser.Encode(trl.Name);
                            ITrl obj = TrlScheme.CreateTrl(loc);
                            ITrlList list = obj as ITrlList;
                            // Only list-shaped containers that the connection's version control
                            // extension supports are examined; others take their step back off the
                            // total.
                            if (list != null && connection.GetVersionControlExtension().GetVCSupported(obj))
                            {
                                if (taskCancel) break;

                                UpdateDescription(string.Format(EXAMINING_1, obj.Description), taskTotal, taskFinished);

                                // A currently controlled container has its objects classified; one
                                // controlled only in the old setting has its objects collected for
                                // removal.
                                if (RepositoryManager.IsControlled(obj) || RepositoryManager.IsMixedControlled(obj))
                                {
                                    AddTrlsFromList(addList, conflictList, removeList, currentList, list);
                                }
                                else if (IsOldControlled(obj))
                                {
                                    RemoveOldTrls(list, removeList);
                                }

                                lock (this.processLock)
                                    taskFinished++;
                            }
                            else
                            {
                                lock (this.processLock)
                                    taskTotal--;
                            }
                        }
                        else
                        {
                            // Types outside schemas are handled in the second pass below, so their
                            // step is taken off the total here.
                            lock (this.processLock)
                                taskTotal--;
                        }
                    }
                }
                else if (IsOldControlled(trl))
                {
                    // A schema that is no longer controlled only feeds removals, with no per-type
                    // progress; the schema counts as one finished step after its types.
                    foreach (ITrl child in types.GetTrls())
                    {
                        if (taskCancel) break;

                        string loc = child.Location;
                        if (!(child is ITrlType) || ((ITrlType)child).InSchema) 
                        {
                            loc = loc + "/" + TrlParser.Encode(trl.Name);
                            ITrl obj = TrlScheme.CreateTrl(loc);
                            if (connection.GetVersionControlExtension().GetVCSupported(obj) && IsOldControlled(obj))
                            {
                                ITrlList list = obj as ITrlList;
                                if (list != null)
                                    RemoveOldTrls(list, removeList);
                            }
                        }
                    }

                    lock (this.processLock)
                        taskFinished++;
                }
                else
                {
                    lock (this.processLock)
                        taskTotal--;
                }
            }

            if (taskCancel) return;

            // Second pass over types not held in a schema, each used directly as a container with
            // no schema part in its location. The continue skips the old-control check once a type
            // is currently controlled.
            foreach (ITrl child in types.GetTrls())
            {
                if (child is ITrlType && !((ITrlType)child).InSchema && connection.GetVersionControlExtension().GetVCSupported(child))
                {
                    ITrlList childList = child as ITrlList;

                    if (childList != null)
                    {
                        if (RepositoryManager.IsControlled(child) || RepositoryManager.IsMixedControlled(child))
                        {
                            AddTrlsFromList(addList, conflictList, removeList, currentList, childList);
                            continue;
                        }
                    }

                    if (childList != null && IsOldControlled(child))
                    {
                        RemoveOldTrls(childList, removeList);
                    }
                }
            }
        }

        // Add trls found in list add to managed lists
        private void AddTrlsFromList(Dictionary<RepositoryManager, List<ITrl>> addList, Dictionary<RepositoryManager, List<ITrl>> conflictList, Dictionary<RepositoryManager, List<ITrl>> removeList, Dictionary<RepositoryManager, List<ITrl>> currentList, ITrlList list)
        {
            // Adds the container's object count to the total, invalidates each object's cache
            // entry, then classifies each object into a bucket.
            TrlCollection trls = list.GetTrls();

            lock (this.processLock)
                this.taskTotal += trls.Count;

            foreach (ITrl trl in trls)
                LiveCache.InvalidateCache(trl.Location, false);

            // Limits UpdateFiles to one call per container: the folder of the first in-repository
            // object with a location is refreshed, and later objects do not trigger another
            // update.
            bool setUpToDate = false;

            List<RepositoryManager> updatedManagers = new List<RepositoryManager>();
            
            try
            {
                foreach (ITrl trl in trls)
                {
                    if (taskCancel) break;

                    // Skips nulls, objects already in the add bucket and non-source objects; all
                    // of them still count as finished.
                    if (trl != null && !ListContains(addList, trl) && trl is ITrlSource)
                    {
                        UpdateDescription(string.Format(EXAMINING_1, trl.Description), taskTotal, taskFinished);

                        if (RepositoryManager.IsSupported(trl))
                        {
                            // Objects the setting marks as controlled are checked against the
                            // repository after CheckLogin; the rest may be removal candidates.
                            if (RepositorySetting.IsControlledFast(trl))
                            {
                                RepositoryManager manager = RepositoryManager.GetManager(trl, true);
                                if (manager != null)
                                {
                                    manager.CheckLogin();

                                    if (!manager.InVersionControl(trl))
                                    {
                                        ListAdd(addList, trl);
                                    }
                                    else
                                    {
                                        string folder, path;
                                        if (!setUpToDate && manager.GetTrlLocation(trl, out folder, out path, false))
                                        {
                                            manager.UpdateFiles(folder, null);

                                            manager.UpToDateFolder = folder;
                                            if (!updatedManagers.Contains(manager)) updatedManagers.Add(manager);
                                            setUpToDate = true;
                                        }

                                        // Same split as in the explicit-object branch: an outdated
                                        // object goes to conflict, a current one to current.
                                        if (!manager.IsCurrentVersion(trl, null))
                                        {
                                            ListAdd(conflictList, trl);
                                        }
                                        else
                                        {
                                            ListAdd(currentList, trl);
                                        }
                                    }
                                }
                            }
                            else if (!ListContains(removeList, trl))
                            {
                                // Only objects fully controlled in the old setting, and not
                                // already queued, go to removal. Unlike RemoveOldTrls, this path
                                // does not check InVersionControl.
                                if (IsOldControlledNoMixed(trl))
                                {
                                    ListAdd(removeList, trl);
                                }
                            }
                        }
                    }

                    lock (this.processLock)
                        taskFinished++;
                }
            }
            finally
            {
                // Clears the remembered folder on each manager updated here, even if
                // classification throws.
                foreach (RepositoryManager manager in updatedManagers)
                    manager.UpToDateFolder = null;
            }
        }

        // Add to dictionary list
        private static void ListAdd(Dictionary<RepositoryManager, List<ITrl>> list, ITrl trl)
        {
            // An object with no manager is dropped silently. A list is created on the first add,
            // so stored lists are never empty; duplicates are not filtered here.
            RepositoryManager manager = RepositoryManager.GetManager(trl, true);
            if (manager != null)
            {
                List<ITrl> trls;
                if (!list.TryGetValue(manager, out trls))
                    list.Add(manager, trls = new List<ITrl>());
                trls.Add(trl);
            }
        }
        
        // Does add list contain trl
        private static bool ListContains(Dictionary<RepositoryManager, List<ITrl>> list, ITrl trl)
        {
            List<ITrl> trls;
            RepositoryManager manager = RepositoryManager.GetManager(trl, true);
            // Returns false when the object has no manager; otherwise it does a linear search of
            // that manager's list.
            return manager != null && list.TryGetValue(manager, out trls) && trls.Contains(trl);
        }

        // Find all trls to remove from list
        private void RemoveOldTrls(ITrlList list, Dictionary<RepositoryManager, List<ITrl>> removeList)
        {
            // Adds the container's object count to the total. It queues only source objects that
            // are supported, fully controlled in the old setting and still present in the
            // repository.
            TrlCollection trls = list.GetTrls();

            lock (this.processLock)
                taskTotal += trls.Count;

            foreach (ITrl trl in trls)
            {
                if (taskCancel) break;

                if (trl != null && !ListContains(removeList, trl) && trl is ITrlSource)
                {
                    UpdateDescription(string.Format(EXAMINING_1, trl.Description), taskTotal, taskFinished);

                    if (RepositoryManager.IsSupported(trl) && IsOldControlledNoMixed(trl))
                    {
                        RepositoryManager manager = RepositoryManager.GetManager(trl, true);
                        if (manager != null)
                        {
                            if (manager.InVersionControl(trl))
                            {
                                ListAdd(removeList, trl);
                            }
                        }
                    }
                }

                lock (this.processLock)
                    taskFinished++;
            }
        }

        // Display list of failures, so user can determine what to do
        private void DisplayFailureMessage(SortedList<ITrl, string> failed, string caption, string text)
        {
            // Builds one "name: message" line per failure in TrlComparer order, joined by CRLF,
            // with capacity estimated at 100 characters per entry.
            StringBuilder message = new StringBuilder(failed.Count * 100);
            foreach (ITrl trl in failed.Keys)
            {
                if (message.Length > 0)
                    message.AppendFormat("\r\n{0}: {1}", TrlScheme.ObjectName(trl), failed[trl]);
                else
                    message.AppendFormat("{0}: {1}", TrlScheme.ObjectName(trl), failed[trl]);
            }

            ConfirmationForm.Show(Confirmations.Generic, ConfirmationButtons.Ok, SystemIcons.Information, caption, text, null, message.ToString());
        }

        // Property Description
        public string Description
        {
            get
            {
                lock (this.processLock)
                    return taskDescription;
            }
        }

        // Property CanCancel
        public bool CanCancel
        {
            // Always true; cancellation works through the taskCancel flag, which the worker polls
            // between steps.
            get { return true; }
        }

        // Property TotalSteps
        public int TotalSteps
        {
            get
            {
                lock (this.processLock)
                    return taskTotal;
            }
        }

        // Property Processing
        public bool Processing
        {
            // Always true, including before the worker starts and after it ends.
            get { return true; }
        }

        // Property FinishedSteps
        public int FinishedSteps
        {
            get
            {
                lock (this.processLock)
                    return taskFinished;
            }
        }

        // Cancels the associated process
        public void Cancel()
        {
            // The flag is set outside the lock because it is volatile. The worker notices it only
            // at its next check, so the current step, such as a manager's Delete or Add call,
            // finishes first.
            taskCancel = true;
            lock (this.processLock)
                taskDescription = CANCELLING;
        }
    }
}
