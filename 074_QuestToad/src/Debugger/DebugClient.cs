/*
 * Coordinates debugging across database connections through static state: one global sorted
 * breakpoint list, one watch list, and a cache of one debug provider per connection and code
 * language, built by reflection from a facility lookup. Editor actions call the breakpoint, watch
 * and execution methods, which resolve the provider through Provider and forward to it. The
 * provider reports each stop back through ExecutionFinished, which either asks it to keep stepping
 * without notifying anyone or publishes a stop, a breakpoint hit or the end of the run. Run state
 * and trace data are held per provider in providerData and debuggerTraces. Init must run once so
 * the instance can end debugging when a connection closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.XtraBars;
using Quest.Toad;
using Quest.Toad.Db;
using Quest.Toad.Debugger.Trace;
using Quest.Toad.ScriptResults;
using Quest.Toad.Editor;
using Quest.Toad.Exceptions;
using Quest.Toad.Expression;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Notification;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.Util.Iterators;

namespace Quest.Toad.Debugger {

    /// <summary>
    /// All state is static; the one instance exists only to receive connection events, and the
    /// methods below need no instance.
    /// </summary>
    public sealed class DebugClient: IConnectionEventSink {

        /// <summary>
        /// Sorted after every add and move so the BinarySearch calls in ExecutionFinished and
        /// ProviderEnableBreakpoint can find an entry by location; several entries may share one
        /// location.
        /// </summary>
        private static List<Breakpoint> breakpoints = new List<Breakpoint>();
        /// <summary>
        /// Untyped list that AddWatch fills with Watch objects only; GetWatches converts it to a
        /// Watch array.
        /// </summary>
        private static ArrayList watches = new ArrayList();
        /// <summary>
        /// Two-level cache: connection, then code language, to its provider. Provider,
        /// CloseDebugging, Started, Running and the trace toggles read or change it under
        /// lock(providers).
        /// </summary>
        private static Dictionary<IConnection, Dictionary<string, IDebugProvider>> providers = new Dictionary<IConnection, Dictionary<string, IDebugProvider>>();
        /// <summary>
        /// Run state for a provider from StartExecution until the Done stop: the step mode last
        /// requested, the recursion level of the last shown stop, the trace flag and the start
        /// location.
        /// </summary>
        private static Dictionary<IDebugProvider, DebugExecutionArgs> providerData = new Dictionary<IDebugProvider, DebugExecutionArgs>();
        /// <summary>
        /// Created lazily by AddTrace and saved and dropped by StopTrace, so each run or reset
        /// starts a fresh DebugTrace.
        /// </summary>
        private static Dictionary<IDebugProvider, DebugTrace> debuggerTraces = new Dictionary<IDebugProvider, DebugTrace>();
        /// <summary>
        /// -1 means no context has been chosen; ExecutionFinished resets it to -1 on every stop,
        /// and watches whose own level is -1 borrow this value during evaluation.
        /// </summary>
        private static int defaultContext = -1;
        /// <summary>
        /// Matches text that begins with optional whitespace, the word select in any case and at
        /// least one whitespace; "  SELECT x" matches, "selected" does not.
        /// </summary>
        private static Regex selectRegex = new Regex(@"^\s*select\s+", RegexOptions.IgnoreCase | RegexOptions.Singleline);

        #region Constructor and internal stuff

        // Private; the single instance is created by Init
        private DebugClient() 
        {
            // Subscribing is what makes ConnectionClosingHandler run; the object is not stored
            // anywhere in this class.
            NotificationManager.AddSubscriber(this);
        }

        /// <summary>
        /// Passed to the evaluator as its opaque tag and cast back in IdentifierEvaluationCallback,
        /// so the callback knows both the parent watch and the provider to query.
        /// </summary>
        private sealed class EvaluationData {
            public readonly Watch Watch;
            public readonly IDebugProvider Provider;
            public EvaluationData(Watch watch, IDebugProvider provider) {
                this.Watch = watch;
                Provider = provider;
            }
        }


        /// <summary>
        /// Called by Evaluator for each identifier in a watch expression. The whole watch name is
        /// fetched as the watch itself; any other identifier becomes a new Watch with the parent's
        /// context type and level. Example: watch "a + b" at level -1 with DefaultContext 2
        /// evaluates a and b as separate level-2 watches.
        /// </summary>
        private static object IdentifierEvaluationCallback(object tag, string identifier) {
            
            EvaluationData data = (EvaluationData)tag;
            // Saved so only a -1 level is swapped for the default context and then put back.
            int oldLevel = data.Watch.ContextLevel;

            try {

                // Keep debugger context during evaluation
                if (oldLevel == -1) {
                    // Borrows the frame chosen for the current stop; DefaultContext itself may
                    // still be -1 if none was chosen since the last stop.
                    data.Watch.ContextLevel = DefaultContext;
                }

                // Evaluate original watch
                if (identifier == data.Watch.Name) {
                    return data.Provider.GetWatch(data.Watch);
                }
            
                // Or evaluate contextual identifier
                else {
                    Watch w = new Watch(data.Watch.ContextType, data.Watch.ContextLevel, identifier);
                    // Copied so nested identifiers follow the same evaluation setting as the
                    // parent watch.
                    w.EvaluateIdentifiers = data.Watch.EvaluateIdentifiers;
                    return data.Provider.GetWatch(w);
                }
            }

            // Restore following evaluation
            finally {
                // Runs even when GetWatch throws, so the stored watch keeps level -1 and follows
                // whatever context is current at later stops.
                if (oldLevel == -1) {
                    data.Watch.ContextLevel = oldLevel;
                }
            }
        }

        #endregion

        #region Breakpoint public interface

        /// <summary>
        /// Returns false without any change when a temporary breakpoint equals a permanent one
        /// already listed. Otherwise the breakpoint is listed, announced and applied through the
        /// provider; a rejected location triggers AdjustBreakpoints for the code object, and a
        /// different line reported by the provider moves the entry there.
        /// </summary>
        public static bool AddBreakpoint(Breakpoint breakpoint) {
            if (breakpoint.Temporary) {
                // IndexOf uses Breakpoint's Equals, so it finds any entry considered equal, not
                // necessarily this same object.
                int idx = breakpoints.IndexOf(breakpoint);
                if (idx != -1 && !breakpoints[idx].Temporary) {
                    return false;
                }
            }
            // Set before the notification so subscribers already see the breakpoint as added.
            breakpoint.Added = true;
            breakpoints.Add(breakpoint);
            NotificationManager.BreakpointAdded(breakpoint, breakpoint);
            // Re-sorted so the binary searches by location keep working.
            breakpoints.Sort();

            // Provider can throw for non-code or unsupported code; by then the breakpoint is
            // already listed and announced.
            IDebugProvider provider = Provider(breakpoint.Location.CodeTrl);

            // On rejection, every breakpoint in the same code object, this one included, is
            // checked against the breakable lines and moved or removed per the AdjustBreakpoints
            // setting.
            if (!provider.ApplyBreakpoint(breakpoint.Location)) {
                AdjustBreakpoints(breakpoint.Location.CodeTrl);
            }

            if (breakpoint.Location.ActualLine > 0 && breakpoint.Location.Line != breakpoint.Location.ActualLine) {
                breakpoints.Remove(breakpoint);
                NotificationManager.BreakpointRemoved(breakpoint, breakpoint);
                breakpoint.Added = true;
                breakpoint.Location.Line = breakpoint.Location.ActualLine;
                // Keeps one entry per location when another breakpoint already sits at the new
                // line; in that case this one stays out of the list.
                if (!breakpoints.Contains(breakpoint)) {
                    breakpoints.Add(breakpoint);
                    breakpoints.Sort();
                    NotificationManager.BreakpointAdded(breakpoint, breakpoint);
                }
            }

            return true;
        }

        /// <summary>
        /// Same guard as AddBreakpoint: a temporary breakpoint cannot remove a permanent one equal
        /// to it. The result is the provider's ClearBreakpoint answer, returned after the local
        /// list and notification have already changed.
        /// </summary>
        public static bool RemoveBreakpoint(Breakpoint breakpoint) {
            if (breakpoint.Temporary) {
                int idx = breakpoints.IndexOf(breakpoint);
                if (idx != -1 && !breakpoints[idx].Temporary) {
                    return false;
                }
            }
            // Drops the first entry equal by Equals; a breakpoint not in the list leaves it
            // unchanged.
            breakpoints.Remove(breakpoint);
            breakpoint.Added = false;
            NotificationManager.BreakpointRemoved(breakpoint, breakpoint);

            IDebugProvider provider = Provider(breakpoint.Location.CodeTrl);

            // The provider is looked up after the local removal, so if Provider throws, the
            // breakpoint is already gone from the list.
            return provider.ClearBreakpoint(breakpoint.Location);



        }

        /// <summary>
        /// A copy of the list; changing the array does not change the list, though the Breakpoint
        /// objects are shared.
        /// </summary>
        public static Breakpoint[] GetBreakpoints() {
            return breakpoints.ToArray();
        }

        #endregion

        #region Execution public interface

        /// <summary>
        /// Resets breakpoint states on the start connection, starts the provider, and stores fresh
        /// run state with FirstLine, which ExecutionFinished uses on the first stop to focus the
        /// editor and adjust breakpoints.
        /// </summary>
        public static void StartExecution(DebugStart startInfo) {
            foreach (Breakpoint breakpoint in breakpoints) {
                // Only breakpoints on the same connection as the code being started are touched.
                if (breakpoint.Location.CodeTrl.Connection == startInfo.CodeTrl.Connection ) {
                    if (breakpoint.BreakpointState == BreakpointState.Enabled) {
                        // Taken in order, the two checks send an Enabled breakpoint through
                        // Invalid and then back to Enabled, and move Invalid and Unknown ones to
                        // Enabled.
                        breakpoint.BreakpointState = BreakpointState.Invalid;
                    }
                    if (breakpoint.BreakpointState == BreakpointState.Invalid ||
                        breakpoint.BreakpointState == BreakpointState.Unknown
                    ) {
                        breakpoint.BreakpointState = BreakpointState.Enabled;
                    }
                }
            }

            {
                // May throw before any run state is stored, leaving providerData unchanged.
                IDebugProvider provider = Provider(startInfo.CodeTrl);
                provider.StartExecution(startInfo);
                // The trace request is copied into the run state before the start object is
                // cleared, so DebugStarted subscribers see Trace false while the run keeps
                // tracing.
                providerData[provider] = new DebugExecutionArgs(startInfo.Trace, new CodeLocation(startInfo.CodeTrl, startInfo.Line), ExecutionState.FirstLine);
                startInfo.Trace = false;
                NotificationManager.DebugStarted(startInfo, startInfo);
            }
        }

        /// <summary>
        /// For each provider of the connection, enabled breakpoints it owns become Invalid, then
        /// the provider is disposed if it supports IDisposable, and the connection leaves the cache
        /// so the next Provider call builds a new provider.
        /// </summary>
        public static void CloseDebugging(Connection connection) {
            lock (providers) {
                Dictionary<string, IDebugProvider> lp;

                if (providers.TryGetValue(connection, out lp)) {
                    foreach (IDebugProvider provider in lp.Values) {
                        foreach (Breakpoint breakpoint in breakpoints) {
                            // Provider is called while holding the lock; C# locks are reentrant on
                            // the same thread, so its own lock(providers) does not block. The
                            // object casts force a reference comparison.
                            if (breakpoint.BreakpointState == BreakpointState.Enabled && (object)provider == (object)Provider(breakpoint.Location.CodeTrl)) {
                                breakpoint.BreakpointState = BreakpointState.Invalid;
                            }
                        }

                        IDisposable disposable = provider as IDisposable;
                        if (disposable != null) {
                            disposable.Dispose();
                        }

                        // Only for connections whose Type is "Sybase" and providers deriving from
                        // DebugProviderBase is the Removed flag set, after disposal.
                        if (provider is DebugProviderBase && connection.Type.Equals("Sybase")) {
                            ((DebugProviderBase) provider).Removed = true;
                        }
                    }

                    providers.Remove(connection);
                }
            }
        }

        public static IDataParameter[] CallbackParameters(CodeLocation location) {
            IDebugProvider provider = Provider(location.CodeTrl);
            return provider.CallbackParameters(location);
        }

        public static string DefaultCallback(CodeLocation location, IDataParameter[] parameters) {
            IDebugProvider provider = Provider(location.CodeTrl);
            return provider.DefaultCallback(location, parameters);
        }

        /// <summary>
        /// Back-step requests are dropped without error when the provider cannot step back; any
        /// other request needs a started provider. The requested mode is stored so
        /// ExecutionFinished can judge the next stop; when every line is being traced, the provider
        /// is asked for single steps and ExecutionFinished keeps stepping until the stored mode is
        /// met.
        /// </summary>
        public static void ContinueExecute(CodeLocation lastLocation, ExecutionState executionState) {
            IDebugProvider provider = Provider(lastLocation.CodeTrl);

            if (!provider.CanStepBack && executionState == ExecutionState.StepIntoBack) {
                return;
            }

            if (!provider.Started) {
                throw new DebuggerNotStartedException();
            }

            // The Dictionary indexer throws KeyNotFoundException when no run state exists, for
            // example before StartExecution or after the Done stop removed it.
            DebugExecutionArgs providerData = DebugClient.providerData[provider];

            providerData.SetState(executionState);
            provider.ContinueExecute(providerData.Trace && DebuggerSettings.Instance.CollectEveryLine ? ExecutionState.StepInto : executionState);
            // Subscribers get a new args object, separate from the stored run state.
            NotificationManager.DebugContinue(lastLocation, new DebugExecutionArgs(lastLocation, executionState));
        }

        /// <summary>
        /// Called for each stop the provider reports; stops with no run state are ignored. The
        /// method decides whether the stop satisfies the step the user asked for. If not, it asks
        /// the provider to continue and returns without notifying; otherwise it stores the
        /// recursion level, resets the default context and publishes DebugStop or DebugEnded.
        /// </summary>
        public static void ExecutionFinished(IDebugProvider provider, DebugExecutionArgs args) {
            DebugExecutionArgs providerData;
            DebugClient.providerData.TryGetValue(provider, out providerData);
            if (providerData == null) {
                return;
            }
            // The stored state stays FirstLine only until the first ContinueExecute replaces it,
            // so this branch runs on the first stop of a run.
            if (providerData.State == ExecutionState.FirstLine) {
                DebugMediator.FocusCodeLocation(args.Location);
                AdjustBreakpoints(args.Location.CodeTrl);
            }
            // Negative means unknown and is derived from the call stack depth: three locations
            // give level 2.
            if (args.RecursionLevel < 0) {
                args.SetRecursionLevel(provider.GetCurrentCallStack().GetLocations().Length - 1);
            }

            // In every-line mode each stop is traced, including the intermediate ones skipped
            // below; otherwise only stops shown to the user are traced further down.
            if (providerData.Trace && DebuggerSettings.Instance.CollectEveryLine) {
                AddTrace(provider, args);
            }

            int i = -1;
            if (args.Location != null) {
                // A negative result means no breakpoint is listed at this location.
                i = breakpoints.BinarySearch(new Breakpoint(args.Location), new Breakpoint.BreakpointLocationComparer());
            }

            // A lost provider or a Done stop ends the run regardless of breakpoints or step mode.
            if (!provider.Started || args.State == ExecutionState.Done) {
                // Lost communication, so dont step back but finish execution
                args.SetState(ExecutionState.Done);
            } else if (args.State == ExecutionState.Exception) {
                // Nothing to do here. That's it.
                args.SetState(providerData.State);
            } else {
                bool breakpoint = false;
                if (i >= 0) {
                    // Walks forward over adjacent entries at the same location. The loop does not
                    // stop at the first hit, so LocationBreak runs for every such entry; any
                    // single hit counts.
                    for (int idx = i; idx < breakpoints.Count; idx++) {
                        Breakpoint tbp = breakpoints[idx];
                        if (!tbp.Location.Equals(args.Location)) {
                            break;
                        }
                        if (tbp.LocationBreak(provider)) {
                            breakpoint = true;
                        }
                    }
                }
                if (!breakpoint) {
                    // Step out keeps going while the stop is at or deeper than the level of the
                    // last shown stop. Example: from level 2, stops at 2 or 3 continue and a stop
                    // at 1 is shown.
                    if (providerData.State == ExecutionState.StepOutOf) {
                        if (args.RecursionLevel >= providerData.RecursionLevel) {
                            provider.ContinueExecute((providerData.Trace && DebuggerSettings.Instance.CollectEveryLine) ? ExecutionState.StepInto : ExecutionState.StepOut);
                            return;
                        }
                    } else if (providerData.State == ExecutionState.StepOver) {
                        // Step over continues only for deeper stops, inside a call: from level 2,
                        // a stop at 3 continues and one at 2 or 1 is shown.
                        if (args.RecursionLevel > providerData.RecursionLevel) {
                            provider.ContinueExecute((providerData.Trace && DebuggerSettings.Instance.CollectEveryLine) ? ExecutionState.StepInto : ExecutionState.StepOut);
                            return;
                        }
                    } else if (providerData.State == ExecutionState.Breakpoint) {
                        // In Breakpoint mode every stop that is not a breakpoint hit continues.
                        provider.ContinueExecute((providerData.Trace && DebuggerSettings.Instance.CollectEveryLine) ? ExecutionState.StepInto : ExecutionState.StepOut);
                        return;
                    } else if (providerData.State == ExecutionState.StepOutOfBack) {
                        // Backward step out continues on the same rule as step out but never past
                        // a stop reported as FirstLine.
                        if (args.RecursionLevel >= providerData.RecursionLevel && args.State != ExecutionState.FirstLine) {
                            provider.ContinueExecute((providerData.Trace && DebuggerSettings.Instance.CollectEveryLine) ? ExecutionState.StepIntoBack : ExecutionState.StepOutBack);
                            return;
                        }
                    } else if (providerData.State == ExecutionState.StepOverBack) {
                        // Backward step over continues while the stop is deeper than the level of
                        // the last shown stop, as step over does.
                        if (args.RecursionLevel > providerData.RecursionLevel) {
                            provider.ContinueExecute((providerData.Trace && DebuggerSettings.Instance.CollectEveryLine) ? ExecutionState.StepIntoBack : ExecutionState.StepOutBack);
                            return;
                        }
                    }

                    // A stop that ends the step is shown with the mode that was requested, such as
                    // StepOver.
                    args.SetState(providerData.State);
                } else {
                    // Yes - We got to a breakpoint. -
                    // Just set the debugstate back to BreakPoint so the editor
                    // can notice we ran into one :)
                    args.SetState(ExecutionState.Breakpoint);
                }
            }
            
            // Remembered so the next step request compares levels against this stop.
            providerData.SetRecursionLevel(args.RecursionLevel);

            // Written to the field, not the property, so no DefaultContextChanged notification is
            // sent for this reset.
            defaultContext = -1;
            try {
                if (args.State == ExecutionState.Done) {
                    // Subscribers are told first, then the trace is saved and the run state
                    // removed, so any later stop from this provider returns early.
                    NotificationManager.DebugEnded(provider, new ConnectionEventArgs(providerData.Location.CodeTrl.Connection));
                    StopTrace(provider);
                    DebugClient.providerData.Remove(provider);
                } else {
                    if (providerData.Trace && !DebuggerSettings.Instance.CollectEveryLine) {
                        AddTrace(provider, args);
                    }
                    NotificationManager.DebugStop(provider, args);
                }
            } catch (Exception err) {
                // Failures in subscribers or trace handling are reported through notifications
                // instead of reaching the provider that reported the stop.
                NotificationManager.Exception(provider, err);
            }
        }

        /// <summary>
        /// Saves and forgets the provider's trace so the next AddTrace starts a new DebugTrace.
        /// </summary>
        private static void StopTrace(IDebugProvider provider) {
            if (debuggerTraces.ContainsKey(provider)) {
                debuggerTraces[provider].SaveTrace();
                debuggerTraces.Remove(provider);
            }
        }

        /// <summary>
        /// The first traced stop creates the trace, rooted at that stop's location.
        /// </summary>
        private static void AddTrace(IDebugProvider provider, DebugExecutionArgs args) {
            if (!debuggerTraces.ContainsKey(provider)) {
                debuggerTraces.Add(provider, new DebugTrace(args.Location));
            }
            debuggerTraces[provider].AddTraceLine(provider, args);
        }

        /// <summary>
        /// Needs a started provider; throws DebuggerNotStartedException otherwise.
        /// </summary>
        public static CallStack GetCurrentCallStack(CodeLocation lastLocation) {
            IDebugProvider provider = Provider(lastLocation.CodeTrl);

            if (!provider.Started) {
                throw new DebuggerNotStartedException();
            }

            return provider.GetCurrentCallStack();
        }

        /// <summary>
        /// Needs a started provider; the context type and level select which scope's variables the
        /// provider returns.
        /// </summary>
        public static Watch[] GetAllWatches(CodeLocation lastLocation, ContextType contextType, int contextLevel) {
            IDebugProvider provider = Provider(lastLocation.CodeTrl);

            if (!provider.Started) {
                throw new DebuggerNotStartedException();
            }

            return provider.GetAllWatches(contextType, contextLevel);
        }

        #endregion

        #region Watch public interface

        /// <summary>
        /// Only stores and announces the watch; values are fetched separately through GetWatch.
        /// </summary>
        public static void AddWatch(Watch watch) {
            watches.Add(watch);
            watch.Added = true;
            NotificationManager.WatchAdded(watch, watch);
        }

        public static void RemoveWatch(Watch watch) {
            watches.Remove(watch);
            watch.Added = false;
            NotificationManager.WatchRemoved(watch, watch);
        }

        public static Watch[] GetWatches() {
            return (Watch[]) watches.ToArray(typeof(Watch));
        }

        /// <summary>
        /// Gets watch results (runs select-type queries in ad hoc mode). 
        /// Usage of variables (starting with '@' or ':') is allowed and they will be replaced by watch values.
        /// A single result row is returned by itself, otherwise all rows are returned as an array.
        /// Can be used only when provider exists for editor.
        /// </summary>     
        public static object GetWatch(ITrl codeTrl, Watch watch) {
            // Resolved first, so a watch on code without a debug provider throws even when it is a
            // query.
            IDebugProvider provider = Provider(codeTrl);

            // Anything not starting with select goes through the expression evaluator, which
            // resolves each identifier via IdentifierEvaluationCallback.
            if (!selectRegex.IsMatch(watch.Name)) {
                Evaluator evaluator = new Evaluator();
                evaluator.SetIdentifierEvaluationHandler(IdentifierEvaluationCallback);
                return evaluator.Evaluate(new EvaluationData(watch, provider), watch.Name);
            }

            DefaultTokenizer tokenizer = new DefaultTokenizer(watch.Name);
            // Tokenized with SQL identifier rules; only identifier tokens beginning with @ or :
            // are replaced.
            tokenizer.SqlIdentifiers = true;
            Token token;
            while ((token = tokenizer.NextToken()) != null) {
                if (token.Type == TokenType.Identifier) {
                    if (token.Value.StartsWith("@") || token.Value.StartsWith(":")) {
                        // Each variable is fetched as its own watch in the parent watch's context
                        // type and level.
                        object value = provider.GetWatch(new Watch(watch.ContextType, watch.ContextLevel, token.Value));
                        object result;
                        // Wrapped values are unwrapped to their plain value; anything else is used
                        // as returned.
                        IEvaluatorValue eval = value as IEvaluatorValue;
                        if (eval != null) {
                            result = eval.Value;
                        }
                        else {
                            IWatchValue wv = value as IWatchValue;
                            if (wv != null) {
                                result = wv.Value;
                            }
                            else {
                                result = value;
                            }
                        }
                        string replaceString = null;
                        string replaceText = result as string;
                        if (replaceText != null) {
                            // Strings are quoted with embedded quotes doubled, so abc'd becomes
                            // 'abc''d'.
                            replaceString = "'" + replaceText.Replace("'", "''") + "'";
                        }
                        else if (result != null) {
                            // Other values use ToString, so 42 becomes 42.
                            replaceString = result.ToString();
                        }
                        if (replaceString == null) {
                            // A null value becomes the SQL keyword NULL.
                            replaceString = "NULL";
                        }
                        // Rewrites the token in place; tokenizer.ToString() below yields the
                        // rewritten statement.
                        tokenizer.ReplaceLastToken(replaceString);
                    }
                }
            }

            // Runs on the code object's own connection.
            IDataReader reader = codeTrl.Connection.Query(tokenizer.ToString());
            int count = 0;
            SimpleArrayValue array = new SimpleArrayValue();
            do {
                // One buffer per result set, sized to its column count and reused for each row.
                object[] values = new object[reader.FieldCount];
                while (reader.Read()) {
                    count++;
                    // The row count spans all result sets. Example: limit 2 and three rows in the
                    // first set: two rows are kept, the third breaks; in the next set the first
                    // Read makes the count 4, so nothing more is kept.
                    if (count > DebuggerSettings.Instance.MaxQueryLines) {
                        break;
                    }
                    SimpleDictionaryValue dictionary = new SimpleDictionaryValue();
                    reader.GetValues(values);
                    int i = 0;
                    foreach (object value in values) {
                        string name = reader.GetName(i);
                        int j = 0;
                        // Repeated column names get numbered suffixes: three columns named ID
                        // become ID, ID_1 and ID_2.
                        while (dictionary.Dictionary.Contains(name)) {
                            j++;
                            name = reader.GetName(i) + "_" + j;
                        }
                        dictionary.Add(name, value);
                        i++;
                    }
                    array.Add(dictionary);
                }
            } while (reader.NextResult());
            reader.Close();
            // A single row comes back as its dictionary; no rows or several rows come back as the
            // array, which may be empty.
            if (array.Array.Count == 1) {
                return array.Array[0];
            }
            return array;
        }

        #endregion

        #region Provider business

        public static int[] BreakableLines(ITrl trl) {
            IDebugProvider provider = Provider(trl);
            return provider.BreakableLines(trl);
        }

        /// <summary>
        /// Runs after a rejected breakpoint and on the first stop of a run. Each breakpoint in trl
        /// whose line is not breakable is moved to a nearby breakable line or removed, per the
        /// AdjustBreakpoints setting. Nothing happens when the provider returns null or no lines.
        /// </summary>
        private static void AdjustBreakpoints(ITrl trl) {
            IDebugProvider provider = Provider(trl);
            int[] lines = provider.BreakableLines(trl);
            if (lines != null && lines.Length > 0) {
                // The loop body can remove entries from breakpoints, so the list is walked through
                // IterIsolate rather than directly.
                foreach (Breakpoint point in new IterIsolate(breakpoints)) {
                    if (point.Location.CodeTrl != null && point.Location.CodeTrl.Equals(trl)) {
                        bool found = false;
                        foreach (int line in lines) {
                            if (line == point.Location.Line) {
                                found = true;
                                break;
                            }
                        }
                        if (!found) {
                            bool remove = true;
                            switch ((AdjustBreakpointType) DebuggerSettings.Instance.AdjustBreakpoints) {
                                case AdjustBreakpointType.NextValidLine:
                                    foreach (int line in lines) {
                                        if (line >= point.Location.Line) {
                                            remove = false;
                                            MoveOrRemoveBreakpoint(point, line);
                                            break;
                                        }
                                    }
                                    break;
                                case AdjustBreakpointType.PreviousValidLine:
                                    // Walks the list from its end for the nearest earlier line:
                                    // with 3, 7, 12, a breakpoint at 5 goes to 3, and one at 2 is
                                    // removed.
                                    foreach (int line in new IterReverse(lines)) {
                                        if (line < point.Location.Line) {
                                            remove = false;
                                            MoveOrRemoveBreakpoint(point, line);
                                            break;
                                        }
                                    }
                                    break;
                                // Leaves remove true; any other setting value also falls through
                                // with remove true.
                                case AdjustBreakpointType.Remove:
                                    break;
                            }
                            if (remove) {
                                RemoveBreakpoint(point);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// If another breakpoint already sits at the target line, this one is removed instead of
        /// duplicated. Otherwise the old location is cleared at the provider and the new one
        /// applied; success updates the location and re-sorts, failure removes the breakpoint and
        /// reports an information message.
        /// </summary>
        private static void MoveOrRemoveBreakpoint(Breakpoint point, int newLine) {
            CodeLocation newLocation = new CodeLocation(point.Location.CodeTrl, newLine);

            foreach (Breakpoint breakpoint in breakpoints) {
                if (breakpoint != point && breakpoint.Location.Equals(newLocation)) {
                    RemoveBreakpoint(point);
                    return;
                }
            }

            IDebugProvider provider = Provider(point.Location.CodeTrl);

            // Cleared before applying so the provider does not hold the breakpoint on both lines.
            provider.ClearBreakpoint(point.Location);
            if (provider.ApplyBreakpoint(newLocation)) {
                point.Location = newLocation;
                // Re-sorted because the location, the search key, changed.
                breakpoints.Sort();
            } else {
                RemoveBreakpoint(point);
                NotificationManager.Exception(provider, new InformationException(Global.GetString(typeof(DebugClient), "Unable to set breakpoint")));
            }
        }


        /// <summary>
        /// Tries a key built from the connection type and the trimmed language, then a generic key
        /// for any database with the language as given. Example: type T and language "L" give
        /// "Database:T/Connection:T/Debugger:L", then "Database:Any/Connection:Any/Debugger:L".
        /// </summary>
        private static Facility DebugFacility(ITrl trl) {
            // The cast throws for a trl that is not ITrlCode; CanDebug checks the type before
            // calling.
            string language = ((ITrlCode) trl).Language;

            string s = String.Format("Database:{0}/Connection:{1}/Debugger:{2}", trl.Connection.Type, trl.Connection.Type, language.Trim());
            Facility result = FacilityFactory.GetFacility(s);

            if (result == null) {
                s = String.Format("Database:Any/Connection:Any/Debugger:{0}", language);
                result = FacilityFactory.GetFacility(s);
            }

            return result;
        }


        public static bool CanDebug(ITrl trl) {
            // The null connection check runs before DebugFacility, which reads
            // trl.Connection.Type.
            return trl is ITrlCode && trl.Connection != null && DebugFacility(trl) != null;
        }


        /// <summary>
        /// Returns the cached provider for the connection and language, or builds one: the
        /// facility's type is created through its parameterless constructor, cached, then
        /// initialized with the connection. Any failure while building is rethrown as a "No
        /// debugger available" InformationException, including the missing-facility one thrown
        /// inside the try.
        /// </summary>
        public static IDebugProvider Provider(ITrl trl) {
            lock (providers) {
                ITrlCode trlCode = trl as ITrlCode;
                if (trlCode != null) {

                    // Checked before the cache, so even a cached provider is not returned for code
                    // that fails this test.
                    if (!trlCode.CanDebugInformation()) {
                        throw new InformationException(SystemIcons.Error, Global.GetString(typeof(DebugClient), "This object is not code"));
                    }

                    string p = trlCode.Language;

                    if (providers.ContainsKey(trl.Connection)) {

                        Dictionary<string, IDebugProvider> lp = providers[trl.Connection];

                        if (lp.ContainsKey(p)) {
                            return lp[p];
                        }
                    } else {
                        // The per-connection map is created before building, so a failed build
                        // still leaves an empty entry for the connection.
                        providers[trl.Connection] = new Dictionary<string, IDebugProvider>();
                    }

                    try {
                        IDebugProvider result = null;
                        Facility facility = DebugFacility(trl);
                        if (facility == null) {
                            throw new InformationException(SystemIcons.Error, Global.GetString(typeof(DebugClient), "No debugger facility available for this kind of code"));
                        } else {
                            Type t = facility.ImplementationType;
                            ConstructorInfo cons = t.GetConstructor(new Type[0]);
                            result = (IDebugProvider) cons.Invoke(new object[0]);
                            // The provider is stored before Initialize runs. If Initialize throws,
                            // the entry is removed again, and the error is passed on wrapped as
                            // a "no debugger" message.
                            providers[trl.Connection][p] = result;
                            try {
                                result.Initialize((Connection)trl.Connection);
                            } catch {
                                providers[trl.Connection].Remove(p);
                                throw;
                            }
                            return result;
                        }
                    } catch (Exception err) {
                        throw new InformationException(SystemIcons.Error, Global.GetString(typeof(DebugClient), "No debugger available for this kind of code"), err);
                    }
                }

                // A trl that is not ITrlCode, or a null trl, ends here.
                throw new InformationException(SystemIcons.Error, Global.GetString(typeof(DebugClient), "This object is not code"));
            }
        }

        /// <summary>
        /// True when any cached provider on any connection reports Started.
        /// </summary>
        public static bool Started {
            get {
                lock (providers) {
                    foreach (Dictionary<string, IDebugProvider> lp in providers.Values) {
                        foreach (IDebugProvider provider in lp.Values) {
                            if (provider.Started) {
                                return true;
                            }
                        }
                    }
                    return false;
                }
            }
        }

        public static void ProviderEnableBreakpoint(CodeLocation location) {
            // Enables only the entry BinarySearch lands on; with several entries at one location
            // the others are unchanged, and no match does nothing.
            int idx = breakpoints.BinarySearch(new Breakpoint(location), new Breakpoint.BreakpointLocationComparer());

            if (idx >= 0) {
                breakpoints[idx].SetBreakpointEnabled();
            }
        }

        /// <summary>
        /// True when any cached provider on any connection reports Running.
        /// </summary>
        public static bool Running {
            get {
                lock (providers) {
                    foreach (Dictionary<string, IDebugProvider> lp in providers.Values) {
                        foreach (IDebugProvider provider in lp.Values) {
                            if (provider.Running) {
                                return true;
                            }
                        }
                    }
                    return false;
                }
            }
        }

        #endregion

        #region Execute scripts after compile in debug mode

        public static string PreCompileWithDebugSql(string name) {
            // Returns the pre-compile SQL text for the current global connection.
            return CommonSql.PreCompileDebugMode.String(Global.CurrentConnection);
        }

        public static string PostCompileWithDebugSql(string name) {
            // Returns the post-compile SQL text for the current global connection.
            return CommonSql.PostCompileDebugMode.String(Global.CurrentConnection);
        }

        /// <summary>
        /// The parameter spec is a comma-separated list of Direction|DbType|value entries, each
        /// needing at least three fields; Enum.Parse matches the names case-sensitively. Example:
        /// "Input|String|name" yields an input string parameter holding the object's Name,
        /// "fullname" yields TrlScheme.ObjectName, and any other third field is used literally.
        /// </summary>
        public static void ExecutePreCompileSql(ITrl name, Connection connection, IDbConnection dbConnection) {
            string executeSql = CommonSql.PreCompileDebugMode.String(connection);
            string executeParams = CommonSql.PreCompileDebugModeParam.String(connection);
            ArrayList prms = new ArrayList();
            // With both SQL and a spec the call is parameterized.
            if (executeSql.Length > 0 && executeParams.Length > 0) {
                foreach (string s in executeParams.Split(',')) {
                    string[] ss = s.Split('|');
                    IDataParameter prm = connection.CreateParameter(null, null);
                    prm.Direction = (ParameterDirection)Enum.Parse(typeof(ParameterDirection), ss[0]);
                    prm.DbType = (DbType)Enum.Parse(typeof(DbType), ss[1]);
                    if (ss[2] == "name" && name != null) {
                        prm.Value = name.Name;
                    } else if (ss[2] == "fullname" && name != null) {
                        prm.Value = Quest.Toad.Trl.TrlScheme.ObjectName(name);
                    } else {
                        prm.Value = ss[2];
                    }
                    prms.Add(prm);
                }

                connection.Execute(dbConnection, executeSql, prms.ToArray());
            } else if (executeSql.Length > 0 && name != null) {
            
                // Without a spec the SQL runs only when a code object is given, with an empty
                // parameter array.
                connection.Execute(dbConnection, executeSql, prms.ToArray());
            }
        }

        /// <summary>
        /// Parses the parameter spec as ExecutePreCompileSql does; without a spec, the SQL is a
        /// format string instead.
        /// </summary>
        public static void ExecutePostCompileSql(ITrl name, Connection connection, IDbConnection dbConnection) {
            string executeSql = CommonSql.PostCompileDebugMode.String(connection);
            string executeParams = CommonSql.PostCompileDebugModeParam.String(connection);
            ArrayList prms = new ArrayList();
            if (executeSql.Length > 0 && executeParams.Length > 0) {
                foreach (string s in executeParams.Split(',')) {
                    string[] ss = s.Split('|');
                    IDataParameter prm = connection.CreateParameter(null, null);
                    prm.Direction = (ParameterDirection)Enum.Parse(typeof(ParameterDirection), ss[0]);
                    prm.DbType = (DbType)Enum.Parse(typeof(DbType), ss[1]);
                    if (ss[2] == "name" && name != null) {
                        prm.Value = name.Name;
                    } else if (ss[2] == "fullname" && name != null) {
                        prm.Value = Quest.Toad.Trl.TrlScheme.ObjectName(name);
                    } else {
                        prm.Value = ss[2];
                    }
                    prms.Add(prm);
                }

                connection.Execute(dbConnection, executeSql, prms.ToArray());
            } else if (executeSql.Length > 0 && name != null) {
                // Without a spec, {0} in the SQL is replaced by the object type from TrlParser and
                // {1} by its ObjectName form.
                TrlParser parser = new TrlParser(name);
                string objectName = Quest.Toad.Trl.TrlScheme.ObjectName(name);
                string objectType = parser.Type;
                connection.Execute(dbConnection, string.Format(executeSql, objectType, objectName));
            }
        }

        #endregion

        #region Debugger context, trace and script results

        /// <summary>
        /// The setter notifies DefaultContextChanged; ExecutionFinished bypasses it when resetting
        /// to -1.
        /// </summary>
        public static int DefaultContext {
            get {
                return defaultContext;
            }
            set {
                defaultContext = value;
                NotificationManager.DefaultContextChanged(null);
            }
        }

        /// <summary>
        /// Toggles the trace flag of a started provider that is stopped. The break leaves only the
        /// inner loop, so when several connections have such a provider, the last connection
        /// visited wins.
        /// </summary>
        public static void CollectTrace() {
            DebugExecutionArgs trace = null;
            lock (providers) {
                foreach (Dictionary<string, IDebugProvider> lp in providers.Values) {
                    foreach (IDebugProvider provider in lp.Values) {
                        if (provider.Started && !provider.Running) {
                            trace = providerData[provider];
                            break;
                        }
                    }
                }
            }
            if (trace != null) {
                trace.Trace = !trace.Trace;
            }
        }

        /// <summary>
        /// Keeps the trace toggle button in step with the debugger. It is disabled and released
        /// when no editor is active, when the editor already has a TraceTrl, or when no stopped
        /// provider has run state; otherwise it is enabled and pressed while tracing is on.
        /// </summary>
        public static void CollectTraceIdle(BarItem item) {
            BarButtonItem button = (BarButtonItem)item;
            if (button.ButtonStyle != BarButtonStyle.Check) {
                button.ButtonStyle = BarButtonStyle.Check;
            }
            EditorForm ed = Global.MainForm.ActiveDocument as EditorForm;
            if (ed != null) {
                if (ed.TraceTrl != null) {
                    if (item.Enabled) {
                        item.Enabled = false;
                        button.Down = false;
                    }
                    return;
                }

                DebugExecutionArgs trace = null;
                lock (providers) {
                    foreach (Dictionary<string, IDebugProvider> lp in providers.Values) {
                        foreach (IDebugProvider provider in lp.Values) {
                            // TryGetValue sets trace to null when it misses, so a later stopped
                            // provider without run state clears an earlier find.
                            if (provider.Started && !provider.Running && providerData.TryGetValue(provider, out trace)) {
                                if (debuggerTraces.ContainsKey(provider) && !debuggerTraces[provider].Open) {
                                    // Hack to reset the DebugTrace Connection so it doesn't always 
                                    // use the connection from the EditorForm that created it.
                                    StopTrace(provider);
                                    // Turned off so a new trace starts only when the user toggles
                                    // it again.
                                    trace.Trace = false;
                                }
                                // Leaves only the inner loop; providers of later connections are
                                // still checked.
                                break;
                            }
                        }
                    }
                }
                if (trace != null) {
                    if (!item.Enabled) {
                        item.Enabled = true;
                    }
                    if (button.Down != trace.Trace) {
                        button.Down = trace.Trace;
                    }
                } else {
                    if (item.Enabled) {
                        item.Enabled = false;
                        button.Down = false;
                    }
                }
            } else {
                if (item.Enabled) {
                    item.Enabled = false;
                    button.Down = false;
                }
            }
        }

        /// <summary>
        /// Adds the result to the trace of each started, tracing provider on the result's
        /// connection, then shows it on the UI thread.
        /// </summary>
        public static void ShowCommandResultCallback(object sender, ScriptEngineEventArgs args) {
            Dictionary<string, IDebugProvider> d;
            if (providers.TryGetValue(args.Result.Connection, out d)) {
                DebugExecutionArgs da;
                DebugTrace db;
                foreach (KeyValuePair<string, IDebugProvider> pair in d) {
                    if (pair.Value.Started && providerData.TryGetValue(pair.Value, out da) && da.Trace && debuggerTraces.TryGetValue(pair.Value, out db)) {
                        db.AddResult(args.Result);
                    }
                }
            }

            if (Global.InvokeRequired) {
                Global.Invoke(new ScriptEngineEventHandler(ShowCommandResultCallbackInternal), new object[] { sender, args });
            } else {
                ShowCommandResultCallbackInternal(sender, args);
            }
        }

        /// <summary>
        /// For errors other than InformationException the user is asked whether to continue, and No
        /// sets args.Cancel. The result goes to every debugging editor on the same connection that
        /// has a results control, or to the general results view when none does.
        /// </summary>
        private static void ShowCommandResultCallbackInternal(object sender, ScriptEngineEventArgs args) {
            CommandResult cr = args.Result;
            if (cr.Exception != null && !(cr.Exception is InformationException)) {
                DialogResult result = ConfirmationForm.Show(
                    Confirmations.EditorIgnoreAndContinue,
                    ConfirmationButtons.YesNo,
                    SystemIcons.Warning,
                    Global.GetString(typeof(ScriptResultsControl), "Script Execution Error"),
                    Global.GetString(typeof(ScriptResultsControl), "{0}\n\nIgnore error and continue execution?", cr.Exception.Message), 
                    (string)null,
                    cr.Exception.InnerException == null ? null : cr.Exception.InnerException.Message);
                
                if (result == DialogResult.No) {
                    args.Cancel = true;
                }
            }
            bool Added = false;
            foreach (DocumentForm doc in Global.MainForm.Documents) {
                EditorForm form = doc as EditorForm;
                if (form != null && form.EditorState == EditorStateEnum.Debugging &&
                    form.Connection == args.Result.Connection && form.ScriptResultControl != null
                    ) {
                    form.ScriptResultControl.AddCommandResult(cr);
                    Added = true;
                }
            }
            if (!Added) {
                ScriptResultsControl.ShowCommandResult(cr, false);
            }
        }

        /// <summary>
        /// Marshals itself onto the UI thread with BeginInvoke, then passes the result to
        /// PrePostCommandResult in each matching debugging editor; with no match it is not shown
        /// anywhere.
        /// </summary>
        public static void ShowPreCommandResultCallback(object sender, ScriptEngineEventArgs args) {
            if (Global.InvokeRequired) {
                Global.BeginInvoke(new ScriptEngineEventHandler(ShowPreCommandResultCallback), new object[] { sender, args });
            } else {
                foreach (DocumentForm doc in Global.MainForm.Documents) {
                    EditorForm form = doc as EditorForm;
                    if (form != null && form.EditorState == EditorStateEnum.Debugging &&
                        form.Connection == args.Result.Connection && form.ScriptResultControl != null
                        ) {
                        form.ScriptResultControl.PrePostCommandResult(args.Result);
                    }
                }
            }
        }
        #endregion
        public static void Init() {
            // Each call creates and subscribes another instance; nothing here keeps a reference to
            // it.
            new DebugClient();
        }
        #region IConnectionEventSink implementation
        /// <summary>
        /// Created, changed, closed and lock-release events need no action from the debugger.
        /// </summary>
        public void ConnectionCreatedHandler(object sender, ConnectionEventArgs e) {
        }

        public void ConnectionChangedHandler(object sender, ConnectionEventArgs e) {
        }

        public void ConnectionClosingHandler(object sender, ConnectionClosingEventArgs e) {
            // Debugging ends only for a closing that is allowed and a connection with cached
            // providers; the cast requires the connection to be a Connection.
            if (e.CanClose && providers.ContainsKey(e.Connection)) {
                CloseDebugging((Connection)e.Connection);
            }
        }

        public void ConnectionClosedHandler(object sender, ConnectionEventArgs e) {
        }

        public void ReleaseConnectionLocksHandler(object sender, ConnectionEventArgs args) {
        }
        #endregion IConnectionEventSink implementation
    }
}
