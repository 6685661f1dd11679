using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;      // Image
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;          // XmlElement

using Quest.Toad.ConnectionManager;
using Quest.Toad.Debugger;
using Quest.Toad.Exceptions.Unhandled;
using Quest.Toad.Processing;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.Gui;
using Quest.Toad.Exceptions;

namespace Quest.Toad.Notification {
    /// <summary>
    /// This class manages the notification system between different components of the
    /// application.  It is a singleton class, that provides static methods to notify listeners
    /// of specific changes or events you can subscribe to listening for these events or for the
    /// specified changes.
    /// </summary>
    public sealed class NotificationManager {
        private static ConnectionCreatedEventHandler createNotification;
        private static ConnectionClosedEventHandler closedNotification;
        private static ConnectionChangedEventHandler changeNotification;
        private static ConnectionClosingEventHandler closingNotification;
        private static ConnectionModifiedEventHandler hierarchyNotification;
        private static ConnectionLockedEventHandler connectionLocked;
        private static EventHandler<ConnectionMoveEventArgs> connectionBeforeMove;
        private static EventHandler<ConnectionMoveEventArgs> connectionAfterMove;
        private static ReleaseConnectionLocksEventHandler releaseConnectionLocks;
        private static OutputHandler outputNotification;
        private static ADOConnectionCreatedHandler adoCreateNotification;
        private static ADOConnectionClosedHandler adoClosedNotification;
        private static ADOConnectionClosedHandler adoClosingNotification;
        private static ADOCommandCancelledHandler commandCancelledNotification;
        private static CurrentControlChangedHandler currentControlNotification;
        private static CurrentDocumentChangedHandler currentDocumentNotification;
        private static ApplicationActivedHandler activatedNotification;
        private static ApplicationDeactivedHandler deactivatedNotification;
        private static SettingsChangedHandler settingsChanged;
        private static RevertSettingsHandler revertSettings;
        private static EventHandler lazyIdleNotification;
        /// <summary>
        /// This makes the end of initialization log once, on the first LazyIdle call.
        /// </summary>
        private static bool firstIdle;

        /// <summary>
        /// The keys are read-only Trl parsers or _null, the key that means all objects. Entries are
        /// added and removed only under objectEventSyncRoot.
        /// </summary>
        private static readonly Dictionary<object, ObjectEvents> objectEvent = new Dictionary<object, ObjectEvents>();
        private static          object                           objectEventSyncRoot = new object();
        /// <summary>
        /// This is a sentinel key for sinks with no listen paths. Using a private object means it
        /// cannot collide with any path key.
        /// </summary>
        private static readonly object                           _null = new object();
        /// <summary>
        /// This is set by the first fatal failure in ExceptionDelegate. A second fatal failure
        /// exits at once.
        /// </summary>
        private static          bool                             fatalExceptionShutdown = false;

        /// <summary>
        /// Occurs when a connection has been created.
        /// </summary>
        public static event ConnectionCreatedEventHandler ConnectionCreatedEvent {
            add {
                createNotification += value;
            }
            remove {
                createNotification -= value;
            }
        }

        /// <summary>
        /// Occurs when a connection has been closed.
        /// </summary>
        public static event ConnectionClosedEventHandler ConnectionClosedEvent {
            add {
                closedNotification += value;
            }
            remove {
                closedNotification -= value;
            }
        }

        /// <summary>
        /// Occurs when a connection has changed.
        /// </summary>
        public static event ConnectionChangedEventHandler ConnectionChangedEvent {
            add {
                changeNotification += value;
            }
            remove {
                changeNotification -= value;
            }
        }

        /// <summary>
        /// Occurs when a connection is about to close; listeners may veto the close.
        /// </summary>
        public static event ConnectionClosingEventHandler ConnectionClosingEvent {
            add {
                closingNotification += value;
            }
            remove {
                closingNotification -= value;
            }
        }

        /// <summary>
        /// Occurs when the connection hierarchy has been modified.
        /// </summary>
        public static event ConnectionModifiedEventHandler ConnectionModifiedEvent {
            add {
                hierarchyNotification += value;
            }
            remove {
                hierarchyNotification -= value;
            }
        }

        /// <summary>
        /// Occurs when a connection is locked.
        /// </summary>
        public static event ConnectionLockedEventHandler ConnectionLockedEventHandler {
            add {
                connectionLocked += value;
            }
            remove {
                connectionLocked -= value;
            }
        }

        /// <summary>
        /// Occurs before a connection is moved.
        /// </summary>
        public static event EventHandler<ConnectionMoveEventArgs> ConnectionBeforeMoveEvent {
            add {
                connectionBeforeMove += value;
            }
            remove {
                connectionBeforeMove -= value;
            }
        }

        /// <summary>
        /// Occurs after a connection has been moved.
        /// </summary>
        public static event EventHandler<ConnectionMoveEventArgs> ConnectionAfterMoveEvent {
            add {
                connectionAfterMove += value;
            }
            remove {
                connectionAfterMove -= value;
            }
        }

        /// <summary>
        /// Occurs when the locks held on a connection should be released.
        /// </summary>
        public static event ReleaseConnectionLocksEventHandler ReleaseConnectionLocksEvent {
            add {
                releaseConnectionLocks += value;
            }
            remove {
                releaseConnectionLocks -= value;
            }
        }

        /// <summary>
        /// Occurs when output is sent to the output windows.
        /// </summary>
        public static event OutputHandler OutputEvent {
            add {
                outputNotification += value;
            }
            remove {
                outputNotification -= value;
            }
        }

        /// <summary>
        /// Occurs when an ADO.NET connection has been created.
        /// </summary>
        public static event ADOConnectionCreatedHandler ADOConnectionCreatedEvent {
            add {
                adoCreateNotification += value;
            }
            remove {
                adoCreateNotification -= value;
            }
        }

        /// <summary>
        /// Occurs when an ADO.NET connection has been closed.
        /// </summary>
        public static event ADOConnectionClosedHandler ADOConnectionClosedEvent {
            add {
                adoClosedNotification += value;
            }
            remove {
                adoClosedNotification -= value;
            }
        }

        /// <summary>
        /// Occurs when an ADO.NET connection is closing.
        /// </summary>
        public static event ADOConnectionClosedHandler ADOConnectionClosingEvent {
            add {
                adoClosingNotification += value;
            }
            remove {
                adoClosingNotification -= value;
            }
        }

        /// <summary>
        /// Occurs when an ADO.NET command has been cancelled.
        /// </summary>
        public static event ADOCommandCancelledHandler ADOCommandCancelledEvent {
            add {
                commandCancelledNotification += value;
            }
            remove {
                commandCancelledNotification -= value;
            }
        }

        /// <summary>
        /// Occurs when the focused control has changed.
        /// </summary>
        public static event CurrentControlChangedHandler CurrentControlChangedEvent {
            add {
                currentControlNotification += value;
            }
            remove {
                currentControlNotification -= value;
            }
        }

        /// <summary>
        /// Occurs when the current document has changed.
        /// </summary>
        public static event CurrentDocumentChangedHandler CurrentDocumentChangedEvent {
            add {
                currentDocumentNotification += value;
            }
            remove {
                currentDocumentNotification -= value;
            }
        }

        /// <summary>
        /// Occurs when the application has been activated.
        /// </summary>
        public static event ApplicationActivedHandler ApplicationActivatedEvent {
            add {
                activatedNotification += value;
            }
            remove {
                activatedNotification -= value;
            }
        }

        /// <summary>
        /// Occurs when the application has been deactivated.
        /// </summary>
        public static event ApplicationDeactivedHandler ApplicationDeactivatedEvent {
            add {
                deactivatedNotification += value;
            }
            remove {
                deactivatedNotification -= value;
            }
        }

        /// <summary>
        /// Occurs when the settings have changed.
        /// </summary>
        public static event SettingsChangedHandler SettingsChangedEvent {
            add {
                settingsChanged += value;
            }
            remove {
                settingsChanged -= value;
            }
        }

        /// <summary>
        /// Occurs when the settings should be reverted to their defaults.
        /// </summary>
        public static event RevertSettingsHandler RevertSettingsEvent {
            add {
                revertSettings += value;
            }
            remove {
                revertSettings -= value;
            }
        }

        /// <summary>
        /// Occurs when the application is idle.
        /// </summary>
        public static event EventHandler LazyIdleEvent {
            add {
                lazyIdleNotification += value;
            }
            remove {
                lazyIdleNotification -= value;
            }
        }

        /// <summary>
        /// This class is used to keep track of all listeners for the
        /// DBObject changes. It has delegates for the activity types.
        /// </summary>
        private sealed class ObjectEvents {
            // this array is resized on subscribing and unsubscribing, but it
            // is not resized on cleanup of weak references to not constantly
            // new allocate the array.
            public WeakReference[] Objects;

            /// <summary>
            /// Removes all objects, that have subscribed and been collected by GC.
            /// </summary>
            private void TrimObjectList() {
                List<WeakReference> list = null;
                // This is called only with the lock held. Entries are kept in their order; if none
                // is alive, Objects becomes null, which HasHandlers reports as no handlers.
                for(int i=0; Objects != null && i < Objects.Length; i++) {
                    WeakReference reference = Objects[i];
                    // IsAlive is used instead of Target, so the remaining objects are not kept
                    // alive during cleanup.
                    if(reference != null && reference.IsAlive) {
                        if(list == null) list = new List<WeakReference>();
                        list.Add(reference);
                    }
                }
                // if all references are collected, the
                // remaining array is null.
                this.Objects = list != null
                               ? list.ToArray()
                               : null;
            }

            /// <summary>
            /// Only a weak reference is kept, so a subscription does not keep the sink alive. A
            /// sink that is collected without unsubscribing is dropped during a later dispatch.
            /// </summary>
            public void AddObject(IDBObjectEventSink sink) {
                // The array is replaced, never resized in place. A dispatch loop running on an
                // older snapshot keeps a consistent length. An example growth step is 2 entries to
                // a new array of 3 with the new sink last.
                lock(this) {
                    if(this.Objects != null) {
                        WeakReference[] new_list = new WeakReference[this.Objects.Length + 1];
                        this.Objects.CopyTo(new_list, 0);
                        new_list[this.Objects.Length] = new WeakReference(sink);
                        this.Objects = new_list;
                    } else {
                        this.Objects = new WeakReference[] {new WeakReference(sink)};
                    }
                }
            }

            public void RemoveObject(IDBObjectEventSink sink) {
                lock(this) {
                    if(this.Objects != null) {
                        List<WeakReference> list = null;
                        for(int i=0; Objects != null && i < Objects.Length; i++) {
                            WeakReference reference = Objects[i];
                            // Besides the given sink, entries that are already collected or null
                            // are dropped too. Every entry for this sink is removed, so a sink
                            // added twice under one key leaves completely. If nothing remains,
                            // Objects becomes null.
                            if(reference != null && reference.IsAlive && !ReferenceEquals(sink, reference.Target)) {
                                if(list == null) list = new List<WeakReference>();
                                list.Add(reference);
                            }
                        }
                        this.Objects = list != null
                                       ? list.ToArray()
                                       : null;
                    }
                }
            }

            /// <summary>
            /// This calls every live sink in array order. A sink added while this runs is not
            /// called, because the loop works on a snapshot.
            /// </summary>
            public void DoCreateHandler(object sender, DBObjectEventArgs args) {
                lock(this) {
                    if(this.Objects != null) {
                        // Sinks are only called on the user interface thread. A call from another
                        // thread is queued with the same arguments and returns at once. The lock
                        // statement releases the lock on return, so the queued call can take it
                        // again.
                        if(Global.InvokeRequired == true) {
                            Global.BeginInvoke(new DBObjectCreateHandler(this.DoCreateHandler) , new object[] {sender, args});
                            return;
                        }
                        bool has_released = false;
                        // This is a snapshot of the array. AddObject and RemoveObject always
                        // assign a new array and never change the old one, so the snapshot keeps
                        // its length even while the lock is released during a sink call. Only this
                        // loop writes nulls into it.
                        var local_list = Objects;
                        for(int i=0; i < local_list.Length; i++) {// local variable on purpose, the array may be replaced in the mean time.
                            WeakReference reference = local_list[i];
                            if(reference != null && reference.IsAlive) {
                                IDBObjectEventSink sink = reference.Target as IDBObjectEventSink;
                                if(sink != null) {
                                    Monitor.Exit(this);//exit to unlock the list during the event call
                                    try {
                                        sink.DBObjectCreateNotification(sender, args);
                                    } finally {
                                        Monitor.Enter(this);
                                    }
                                }

                            } else {
                                // A slot whose target was collected is cleared in the snapshot
                                // only. TrimObjectList then rebuilds Objects from the current
                                // array. Any array assigned meanwhile by Add or Remove has already
                                // dropped dead references, or will drop them on the next dispatch.
                                local_list[i] = null;
                                has_released = true;
                            }
                        }
                        if(has_released) this.TrimObjectList();
                    }
                }
            }

            public void DoAlterHandler(object sender, DBObjectEventArgs args) {
                lock(this) {
                    if(this.Objects != null) {
                        // A call from a worker thread is queued to the user interface thread and
                        // returns at once.
                        if(Global.InvokeRequired == true) {
                            Global.BeginInvoke(new DBObjectCreateHandler(this.DoAlterHandler) , new object[] {sender, args});
                            return;
                        }
                        bool hasReleased = false;
                        var local_list = Objects;
                        for(int i=0; i < local_list.Length; i++) {// local variable on purpose, the array may be replaced in the mean time.
                            WeakReference reference = local_list[i];
                            if(reference != null && reference.IsAlive) {
                                IDBObjectEventSink sink = reference.Target as IDBObjectEventSink;
                                if (sink != null) {
                                    // Same reason as in DoCreateHandler: the list is unlocked
                                    // while the sink runs, and the lock is re-entered in finally
                                    // even if the sink throws.
                                    Monitor.Exit(this);
                                    try {
                                        sink.DBObjectAlterNotification(sender, args);
                                    } finally {
                                        Monitor.Enter(this);
                                    }
                                }
                            } else {
                                local_list[i] = null;
                                hasReleased = true;                                
                            }
                        }
                        if(hasReleased) this.TrimObjectList();
                    }
                }
            }

            public void DoDropHandler(object sender, DBObjectEventArgs args) {
                lock(this) {
                    if(this.Objects != null) {
                        // A call from a worker thread is queued to the user interface thread and
                        // returns at once.
                        if(Global.InvokeRequired == true) {
                            Global.BeginInvoke(new DBObjectCreateHandler(this.DoDropHandler) , new object[] {sender, args});
                            return;
                        }
                        bool has_released = false;
                        var local_list = Objects;
                        for(int i=0; i < local_list.Length; i++) {
                            WeakReference reference = local_list[i];
                            if(reference != null && reference.IsAlive) {
                                IDBObjectEventSink sink = reference.Target as IDBObjectEventSink;
                                if (sink != null) {
                                    // Same reason as in DoCreateHandler: the list is unlocked
                                    // while the sink runs, and the lock is re-entered in finally
                                    // even if the sink throws.
                                    Monitor.Exit(this);
                                    try {
                                        sink.DBObjectDropNotification(sender, args);
                                    } finally {
                                        Monitor.Enter(this);
                                    }
                                }
                            } else {
                                local_list[i] = null;
                                has_released = true;
                            }
                        }
                        if(has_released) this.TrimObjectList();
                    }
                }
            }

            /// <summary>
            /// This boolean indicates if this class contains references to
            /// objects.
            /// </summary>
            public bool HasHandlers {
                // This is true while the array exists, even if all of its targets have since been
                // collected. Such entries are cleared only by the next dispatch or removal.
                get {
                    return !(this.Objects == null);
                }
            }
        }

        /// <summary>
        /// Adds a subscriber.
        /// </summary>
        /// <param name="subscriber">Object to subscribe.</param>
        public static void AddSubscriber(object subscriber) {
            // Check for Connection event sink interfaces
            if(subscriber is IConnectionEventSink) {
                IConnectionEventSink sink = ((IConnectionEventSink) subscriber);
                createNotification += sink.ConnectionCreatedHandler;
                closingNotification += sink.ConnectionClosingHandler;
                closedNotification += sink.ConnectionClosedHandler;
                changeNotification += sink.ConnectionChangedHandler;
                releaseConnectionLocks += sink.ReleaseConnectionLocksHandler;
            }
            // Check for Connection Hierarchy event sink interfaces
            if(subscriber is IConnectionHierarchyEventSink) {
                IConnectionHierarchyEventSink sink = ((IConnectionHierarchyEventSink) subscriber);
                hierarchyNotification += sink.ConnectionModifiedHandler;
            }
            // Check for IADOConnection event sink interfaces
            if(subscriber is IADOConnectionEventSink) {
                IADOConnectionEventSink sink = ((IADOConnectionEventSink) subscriber);
                adoCreateNotification += sink.ADOConnectionCreatedNotification;
                adoClosingNotification += sink.ADOConnectionClosingNotification;
                adoClosedNotification += sink.ADOConnectionClosedNotification;
                commandCancelledNotification += sink.ADOCommandCancelledNotification;
            }
            // Check for IDBObject event sink interfaces
            if(subscriber is IDBObjectEventSink) {
                IDBObjectEventSink sink = ((IDBObjectEventSink) subscriber);
                // The listen paths are read again here. RemoveSubscriber reads them again too, so
                // a sink must return the same paths each time, or its old entries are not found.
                IList<TrlReadOnlyParser> listenTrls = ConvertListenPaths(sink);
                if(listenTrls == null || listenTrls.Count == 0) {
                    // With no listen paths, the sink is stored under the shared _null key and
                    // receives alerts for every object.
                    AddActivityObject(_null, sink);
                } else {
                    foreach(TrlReadOnlyParser listenTrl in listenTrls) AddActivityObject(listenTrl, sink);
                }
            }
            // Check for IOutput event sink interfaces
            if(subscriber is IOutputEventSink) {
                IOutputEventSink sink = ((IOutputEventSink) subscriber);
                outputNotification += sink.OutputNotification;
            }
            // Check for ICurrentControl event sink interfaces
            if(subscriber is IFocusEventSink) {
                IFocusEventSink sink = ((IFocusEventSink) subscriber);
                currentControlNotification += ((IFocusEventSink)sink).CurrentControlChanged;
                currentDocumentNotification += ((IFocusEventSink)sink).CurrentDocumentChanged;
                activatedNotification += ((IFocusEventSink)sink).ApplicationActivated;
            }
            // Check for Settings event sink interfaces
            if(subscriber is ISettingsEventSink) {
                ISettingsEventSink sink = ((ISettingsEventSink) subscriber);
                settingsChanged += sink.SettingsChanged;
                revertSettings += sink.RevertSettings;
            }
            // Check for ILazyIdle event sink interfaces
            if(subscriber is ILazyIdleEventSink) {
                ILazyIdleEventSink sink = ((ILazyIdleEventSink) subscriber);
                lazyIdleNotification += sink.LazyIdle;
            }
            // Check for IException event sink interfaces
            if(subscriber is IExceptionEventSink ex_sink) {
                // A null HandledType marks a pre-process handler. Such handlers are kept in
                // subscription order and take no part in the type ordering.
                Type handled_type = ex_sink.HandledType;
                if(handled_type != null) {
                    // the new handler is inserted before the first handler
                    // of a base type of its handled type
                    int inserted_pos = 0;
                    // The list stays ordered so that a handler comes before every handler of one
                    // of its base types. The first handler that marks the exception handled stops
                    // dispatch, so the most specific type gets the first chance. For example, with
                    // [Exception], adding a handler for a subclass of Exception gives [subclass,
                    // Exception]. A handler whose type has no base in the list goes to the end.
                    foreach(IExceptionEventSink exceptionHandler in exceptionHandlers) {
                        if(handled_type.IsSubclassOf(exceptionHandler.HandledType)) {
                            // the new exception is subclass of the current handlers type
                            // hence we should insert this new handler before current
                            exceptionHandlers.Insert(inserted_pos, ex_sink);
                            break;
                        }
                        inserted_pos++;
                    }
                    // inserted_pos reaches Count only when the loop ran to the end without
                    // inserting. An empty list gives 0 == 0, so the first handler is appended.
                    if(inserted_pos == exceptionHandlers.Count) {
                        // no base type has been found for the new handler
                        // hence it is added to the list's end
                        exceptionHandlers.Add(ex_sink);
                    }
                    // The multicast delegate is rebuilt from scratch, so its invocation order
                    // matches the sorted list exactly. Appending with += would ignore the position
                    // chosen above.
                    exceptionEvent = null;
                    foreach(IExceptionEventSink exceptionHandler in exceptionHandlers) {//add all back
                        exceptionEvent += exceptionHandler.HandleException;
                    }
                } else { // pre process event sink
                    preProcessExceptionEvent += ex_sink.HandleException;
                }
            }
            // Check for IDebugger event sink interfaces
            if(subscriber is IDebugEventSink) {
                IDebugEventSink sink = ((IDebugEventSink) subscriber);
                watchAddedNotification += sink.WatchAdded;
                watchRemovedNotification += sink.WatchRemoved;
                watchChangedNotification += sink.WatchChanged;
                defaultContextChangedNotification += sink.DefaultContextChanged;
                breakpointAddedNotification += sink.BreakpointAdded;
                breakpointRemovedNotification += sink.BreakpointRemoved;
                breakpointChangedNotification += sink.BreakpointChanged;
                DebugStartedEvent += sink.DebugStarted;
                DebugStopEvent += sink.DebugStop;
                DebugContinueEvent += sink.DebugContinue;
                DebugEndedEvent += sink.DebugEnded;
            }
            // Check for IPersistentCache event sink interfaces
            if(subscriber is IPersistentCacheEventSink) {
                IPersistentCacheEventSink sink = ((IPersistentCacheEventSink) subscriber);
                persistentCacheChangeNotification += sink.PersistentCacheChange;
            }
        }

        /// <summary>
        /// This method takes a subscribed sink object and converts the
        /// listen paths to a correct list of trl paths. Values that are
        /// specified as string or as a Trl parser are converted
        /// to a read-only Trl parser.
        /// </summary>
        /// <param name="dbsink">The object sink, that is being subscribed.</param>
        /// <returns>Returns a list of converted Trl paths.</returns>
        private static IList<TrlReadOnlyParser>/*!*/ ConvertListenPaths(IDBObjectEventSink/*!*/ dbsink) {
            object[] paths = dbsink.GetListenPaths();
            // Null and empty are treated the same. The caller then subscribes the sink to all
            // objects.
            if(paths == null || paths.Length == 0) return null;
            var convertedPaths = new TrlReadOnlyParser[paths.Length];
            for(int i=0; i < paths.Length; i++) {
                object path = paths[i];
                TrlReadOnlyParser trl = path as TrlReadOnlyParser;
                if(trl == null) {
                    // A plain string is parsed into a read-only parser, so string and parser paths
                    // end up as keys of the same type.
                    if(path is string) {
                        trl = new TrlReadOnlyParser(path as string);
                    } else if (path is ITrlParser itrl) {
                        trl = new TrlReadOnlyParser(itrl);
                    } else {
                        // Any other item type stops the conversion. No key is stored for this
                        // sink, because this runs before AddActivityObject.
                        throw new NotSupportedException(@"Type of items returned by GetListenPath method must be either System.String or ITrlParser.");
                    }
                }
                convertedPaths[i] = trl;
            }
            return convertedPaths;
        }

        /// <summary>
        /// This private method adds a new event to the object events.
        /// </summary>
        /// <param name="key">This is the type of object this object is listening to.</param>
        /// <param name="dbsink">This is the object that should be added as an event sink for
        /// the specified objects and activities.</param>
        private static void AddActivityObject(object key, IDBObjectEventSink/*!*/ dbsink) {
            ObjectEvents events;
            // This is double-checked creation. The first lookup avoids the lock in the common
            // case. The second one, under the lock, stops two threads from both adding the key,
            // which Dictionary.Add would reject with an exception.
            if(!objectEvent.TryGetValue(key, out events)) {
                lock(objectEventSyncRoot) {
                    if(!objectEvent.TryGetValue(key, out events)) {
                        events = new ObjectEvents();
                        objectEvent.Add(key, events);
                    }
                }
            }
            // The sink is added outside objectEventSyncRoot. ObjectEvents has its own lock, so
            // adding sinks under other keys is not blocked.
            events.AddObject(dbsink);
        }

        /// <summary>
        /// Removes the DBObject event, which in turn removes the object added
        /// as an event sink.
        /// </summary>
        /// <param name="key">This is the DBObject key.</param>
        /// <param name="dbsink">This is the object that the events was registered
        /// under.</param>
        private static void RemoveActivityObject(object key, IDBObjectEventSink/*!*/ dbsink) {
            ObjectEvents events;
            // Removal runs fully under objectEventSyncRoot, so an emptied entry and its key are
            // dropped together. Later alerts then skip the lookup entirely.
            lock(objectEventSyncRoot) {
                if(objectEvent.TryGetValue(key, out events)) {
                    events.RemoveObject(dbsink);
                    // Once the last live sink is gone, the key is removed, so the dictionary does
                    // not grow with one entry per path ever listened to.
                    if(!events.HasHandlers) objectEvent.Remove(key);
                }
            }
        }

        /// <summary>
        /// Removes a subscriber.
        /// </summary>
        /// <param name="subscriber">Object to unsubscribe.</param>
        public static void RemoveSubscriber(object subscriber) {
            // Check for Connection event sink interfaces
            if(subscriber is IConnectionEventSink) {
                IConnectionEventSink sink = ((IConnectionEventSink) subscriber);
                closedNotification -= sink.ConnectionClosedHandler;
                closingNotification -= sink.ConnectionClosingHandler;
                createNotification -= sink.ConnectionCreatedHandler;
                changeNotification -= sink.ConnectionChangedHandler;
                releaseConnectionLocks -= sink.ReleaseConnectionLocksHandler;
            }
            // Check for Connection Hierarchy event sink interfaces
            if(subscriber is IConnectionHierarchyEventSink) {
                IConnectionHierarchyEventSink sink = ((IConnectionHierarchyEventSink) subscriber);
                hierarchyNotification -= sink.ConnectionModifiedHandler;
            }
            // Check for IADOConnection event sink interfaces
            if(subscriber is IADOConnectionEventSink) {
                IADOConnectionEventSink sink = ((IADOConnectionEventSink) subscriber);
                adoCreateNotification -= sink.ADOConnectionCreatedNotification;
                adoClosingNotification -= sink.ADOConnectionClosingNotification;
                adoClosedNotification -= sink.ADOConnectionClosedNotification;
                commandCancelledNotification -= sink.ADOCommandCancelledNotification;
            }
            // Check for IDBObject event sink interfaces
            if(subscriber is IDBObjectEventSink) {
                IDBObjectEventSink sink = ((IDBObjectEventSink) subscriber);
                IList<TrlReadOnlyParser> listenTrls = ConvertListenPaths(sink);
                if(listenTrls == null || listenTrls.Count == 0) RemoveActivityObject(_null, sink);
                else {
                    foreach(TrlReadOnlyParser listenTrl in listenTrls) RemoveActivityObject(listenTrl, sink);
                }
            }
            // Check for IOutput event sink interfaces
            if(subscriber is IOutputEventSink) {
                IOutputEventSink sink = ((IOutputEventSink) subscriber);
                outputNotification -= sink.OutputNotification;
            }
            // Check for ICurrentControl event sink interfaces
            if(subscriber is IFocusEventSink) {
                IFocusEventSink sink = ((IFocusEventSink) subscriber);
                currentControlNotification -= ((IFocusEventSink)sink).CurrentControlChanged;
                currentDocumentNotification -= ((IFocusEventSink)sink).CurrentDocumentChanged;
                activatedNotification -= ((IFocusEventSink)sink).ApplicationActivated;
            }
            // Check for Settings event sink interfaces
            if(subscriber is ISettingsEventSink) {
                ISettingsEventSink sink = ((ISettingsEventSink) subscriber);
                settingsChanged -= sink.SettingsChanged;
                revertSettings -= sink.RevertSettings;
            }
            // Check for ILazyIdle event sink interfaces
            if(subscriber is ILazyIdleEventSink) {
                ILazyIdleEventSink sink = ((ILazyIdleEventSink) subscriber);
                lazyIdleNotification -= sink.LazyIdle;
            }
            // Check for IException event sink interfaces
            if(subscriber is IExceptionEventSink) {
                IExceptionEventSink ex_sink = (subscriber as IExceptionEventSink);
                // Removal follows the same null HandledType split that AddSubscriber used, so the
                // handler comes out of the list it was added to.
                if(ex_sink.HandledType == null) {
                    // preprocess event sink
                    preProcessExceptionEvent -= ex_sink.HandleException;
                } else {
                    // ArrayList.Remove drops only the first matching entry. The delegate is then
                    // rebuilt so that it keeps matching the list.
                    exceptionHandlers.Remove(subscriber);// remove requested subscriber
                    exceptionEvent = null;
                    foreach(IExceptionEventSink exceptionHandler in exceptionHandlers) {//add all back
                        exceptionEvent += exceptionHandler.HandleException;
                    }
                }
            }
            // Check for IDebugger event sink interfaces
            if(subscriber is IDebugEventSink) {
                IDebugEventSink sink = ((IDebugEventSink) subscriber);
                watchAddedNotification -= sink.WatchAdded;
                watchRemovedNotification -= sink.WatchRemoved;
                watchChangedNotification -= sink.WatchChanged;
                defaultContextChangedNotification -= sink.DefaultContextChanged;
                breakpointAddedNotification -= sink.BreakpointAdded;
                breakpointRemovedNotification -= sink.BreakpointRemoved;
                breakpointChangedNotification -= sink.BreakpointChanged;
                DebugStartedEvent -= sink.DebugStarted;
                DebugStopEvent -= sink.DebugStop;
                DebugContinueEvent -= sink.DebugContinue;
                DebugEndedEvent -= sink.DebugEnded;
            }
            // Check for IPersistentCache event sink interfaces
            if(subscriber is IPersistentCacheEventSink) {
                IPersistentCacheEventSink sink = ((IPersistentCacheEventSink) subscriber);
                persistentCacheChangeNotification -= sink.PersistentCacheChange;
            }
        }

        /// <summary>
        /// Sends general output to output windows.
        /// </summary>
        /// <param name="sender">Object that sent the message.</param>
        /// <param name="category">Output type of the output.</param>
        /// <param name="text">Output text.</param>
        public static void SendOutput(object sender, OutputEventArgs.OutputCategory category, string text) {
            if(outputNotification != null)
                outputNotification(sender, new OutputEventArgs(
                    null, category, text, null, null, null, null));
        }

        /// <summary>
        /// Sends general output to output windows.
        /// </summary>
        /// <param name="sender">Object that sent the message.</param>
        /// <param name="imageIndex">Index of the image to show.</param>
        /// <param name="category">Output type of the output.</param>
        /// <param name="text">Output text.</param>
        public static void SendOutput(object sender, int imageIndex, OutputEventArgs.OutputCategory category, string text) {
            if(outputNotification != null) {
                Image image = null;
                // A negative index means the entry has no image.
                if(imageIndex >= 0) {
                    image = Global.GetImageListImage(imageIndex);
                }
                outputNotification(sender, new OutputEventArgs(
                                               image, category, text, null, null, null, null));
            }
        }

        /// <summary>
        /// Sends general output to output windows.
        /// </summary>
        /// <param name="sender">Object that sent the message.</param>
        /// <param name="imageIndex">Index of the image to show.</param>
        /// <param name="category">Output type of the output.</param>
        /// <param name="text">Output text.</param>
        /// <param name="row">Row where the text is located</param>
        /// <param name="col">Column where the text is located</param>
        public static void SendOutput(object sender, int imageIndex, OutputEventArgs.OutputCategory category, string text, int row, int col) {
            if(outputNotification != null) {
                Image image = null;
                if(imageIndex >= 0) {
                    image = Global.GetImageListImage(imageIndex);
                }
                outputNotification(sender, new OutputEventArgs(
                                               image, category, text, null, null, null, new NavigationPoint(row, col)));
            }
        }

        /// <summary>
        /// Sends general output to output windows.
        /// </summary>
        /// <param name="sender">Object that sent the message.</param>
        /// <param name="image">Image to show in the output window.</param>
        /// <param name="category">Output type of the output.</param>
        /// <param name="text">Output text.</param>
        /// <param name="linkLocation">String to display in private link token.</param>
        /// <param name="linkDelegate">Delegate to invoke when the text is clicked.</param>
        /// <param name="tag">Tag object to use as input to delegate.</param>
        public static void SendOutput(object sender, Image image, OutputEventArgs.OutputCategory category, string text,
            string linkLocation, OutputLinkHandler linkDelegate, object tag) {
            if(outputNotification != null)
                outputNotification(sender, new OutputEventArgs(
                                               image, category, text, linkLocation, tag, linkDelegate, null));
        }

        /// <summary>
        /// Sends general output to output windows.
        /// </summary>
        /// <param name="sender">Object that sent the message.</param>
        /// <param name="imageIndex">Index of the imaqge to show.</param>
        /// <param name="category">Output type of the output.</param>
        /// <param name="text">Output text.</param>
        /// <param name="linkLocation">String to display in private link token.</param>
        /// <param name="linkDelegate">Delegate to invoke when the text is clicked.</param>
        /// <param name="tag">Tag object to use as input to delegate.</param>
        public static void SendOutput(object sender, int imageIndex, OutputEventArgs.OutputCategory category, string text,
            string linkLocation, OutputLinkHandler linkDelegate, object tag) {
            if(outputNotification != null) {
                Image image = null;
                if(imageIndex >= 0) {
                    image = Global.GetImageListImage(imageIndex);
                }
                outputNotification(sender, new OutputEventArgs(
                                               image, category, text, linkLocation, tag, linkDelegate, null));
            }
        }

        /// <summary>
        /// Sends general output to output windows.
        /// </summary>
        /// <param name="sender">Object that sent the message.</param>
        /// <param name="image">Image to show in the output window.</param>
        /// <param name="category">Output type of the output.</param>
        /// <param name="text">Output text.</param>
        public static void SendOutput(object sender, Image image, OutputEventArgs.OutputCategory category, string text) {
            if(outputNotification != null)
                outputNotification(sender, new OutputEventArgs(
                                               image, category, text, null, null, null, null));
        }

        #region DocumentGroupImplementation


        private static DocumentGroupChangedHandler documentGroupChangedEvent;

        /// <summary>
        /// This event is triggered when a document has been changed
        /// and it requires notification to the document group.
        /// </summary>
        public static event DocumentGroupChangedHandler DocumentGroupChangedEvent {
            add {
                documentGroupChangedEvent += value;
            }
            remove {
                documentGroupChangedEvent -= value;
            }
        }

        #endregion

        #region exceptionImplementation

        /// <summary>
        /// The pre-process phase is skipped. Otherwise this runs before the typed handlers, whether
        /// or not the exception is already handled.
        /// </summary>
        private static ExceptionHandler overrideExceptionEvent;//trigger for every exception that is not pre-process only
        private static ExceptionHandler exceptionEvent;//trigger Exception post process exceptions
        private static ExceptionHandler preProcessExceptionEvent;//trigger exception pre-process exceptions
        /// <summary>
        /// The list holds typed handlers, each ordered before the handlers of its base types.
        /// exceptionEvent must always be rebuilt from it in this order.
        /// </summary>
        private static ArrayList exceptionHandlers = new ArrayList();

        /// <summary>
        /// This event is triggered for every exception that is not limited to the pre-process phase,
        /// before the typed exception handlers are called.
        /// </summary>
        public static event ExceptionHandler OverrideExceptionEvent {
            add {
                overrideExceptionEvent += value;
            }
            remove {
                overrideExceptionEvent -= value;
            }
        }

        #endregion

        #region Debugger Implementation

        private static WatchAddedHandler watchAddedNotification;
        private static WatchRemovedHandler watchRemovedNotification;
        private static WatchChangedHandler watchChangedNotification;
        private static EventHandler defaultContextChangedNotification;
        private static BreakpointAddedHandler breakpointAddedNotification;
        private static BreakpointRemovedHandler breakpointRemovedNotification;
        private static BreakpointChangedHandler breakpointChangedNotification;
        private static DebugStartedHandler debugStartedNotification;
        private static DebugStopHandler debugStopNotification;
        private static DebugContinueHandler debugContinueNotification;
        private static DebugEndedHandler debugEndedNotification;

        /// <summary>
        /// This event occurs when a watch has been added.
        /// </summary>
        public static event WatchAddedHandler WatchAddedEvent {
            add {
                watchAddedNotification += value;
            }
            remove {
                watchAddedNotification -= value;
            }
        }

        /// <summary>
        /// This event occurs when a watch has been removed.
        /// </summary>
        public static event WatchRemovedHandler WatchRemovedEvent {
            add {
                watchRemovedNotification += value;
            }
            remove {
                watchRemovedNotification -= value;
            }
        }

        /// <summary>
        /// This even occurs when a watch has changed in some way.
        /// </summary>
        public static event WatchChangedHandler WatchChangedEvent {
            add {
                watchChangedNotification += value;
            }
            remove {
                watchChangedNotification -= value;
            }
        }

        /// <summary>
        /// This event occurs when the default execution context changes.
        /// </summary>
        public static event EventHandler DefaultContextChangedEvent {
            add {
                defaultContextChangedNotification += value;
            }
            remove {
                defaultContextChangedNotification -= value;
            }
        }

        /// <summary>
        /// This event occurs when a breakpoint has been added.
        /// </summary>
        public static event BreakpointAddedHandler BreakpointAddedEvent {
            add {
                breakpointAddedNotification += value;
            }
            remove {
                breakpointAddedNotification -= value;
            }
        }

        /// <summary>
        /// This event occurs when a breakpoint has been removed.
        /// </summary>
        public static event BreakpointRemovedHandler BreakpointRemovedEvent {
            add {
                breakpointRemovedNotification += value;
            }
            remove {
                breakpointRemovedNotification -= value;
            }
        }

        /// <summary>
        /// This event occurs when the breakpoint has changed in some way.  This may
        /// be setting the breakpoint in the database, or enabling/disabling a
        /// breakpoint.
        /// </summary>
        public static event BreakpointChangedHandler BreakpointChangedEvent {
            add {
                breakpointChangedNotification += value;
            }
            remove {
                breakpointChangedNotification -= value;
            }
        }

        /// <summary>
        /// Occurs when a debug session has started.
        /// </summary>
        public static event DebugStartedHandler DebugStartedEvent {
            add {
                debugStartedNotification += value;
            }
            remove {
                debugStartedNotification -= value;
            }
        }

        /// <summary>
        /// Occurs when the execution instance has been paused using the
        /// debugger.
        /// </summary>
        public static event DebugStopHandler DebugStopEvent {
            add {
                debugStopNotification += value;
            }
            remove {
                debugStopNotification -= value;
            }
        }

        /// <summary>
        /// Occurs when the execution instance has been resumed and is
        /// debugging.
        /// </summary>
        public static event DebugContinueHandler DebugContinueEvent {
            add {
                debugContinueNotification += value;
            }
            remove {
                debugContinueNotification -= value;
            }
        }

        /// <summary>
        /// Occurs when the execution instance has ended.
        /// </summary>
        public static event DebugEndedHandler DebugEndedEvent {
            add {
                debugEndedNotification += value;
            }
            remove {
                debugEndedNotification -= value;
            }
        }

        #endregion

        #region Notification Cache Change
        private static PersistentCacheChangeHandler persistentCacheChangeNotification;

        public static event PersistentCacheChangeHandler PersistentCacheChangeEvent {
            add {
                persistentCacheChangeNotification += value;
            }
            remove {
                persistentCacheChangeNotification -= value;
            }
        }

        #endregion

        /// <summary>
        /// Notifies all listeners that a connection has been created.
        /// </summary>
        /// <param name="sender">The controller object that made the notification.</param>
        /// <param name="e">Event args composed of the connection that was created.</param>
        public static void ConnectionCreated(object sender, ConnectionEventArgs e) {
            if(createNotification != null) {
                // A call from another thread queues this same method with its original arguments,
                // so the logging below happens only on the user interface thread.
                if(Global.InvokeRequired == true) {
                    Global.BeginInvoke(new ConnectionCreatedEventHandler(
                                           ConnectionCreated), new object[] {sender, e});
                    return;
                }
                try {
                    StringBuilder category = new StringBuilder();
                    // The busy state lasts for the log entry and the whole listener call.
                    using(Busy _ = new Busy()) {
                        if(e.Connection.SqlCategory != null) {
                            foreach(string value in e.Connection.SqlCategory) {
                                category.Append(value);
                                category.Append(".");
                            }
                        }
                        category.Append(e.Connection.Version);
                        // Write Processing Log Section
                        ActionManagement.ActionInvoker.AppendLogEntry(
                            @"NewConnection." + e.Connection.Type.Replace(' ', '_'),
                            e.Connection.ServerDescription);
                        createNotification(sender, e);
                    }
                } catch(Exception exception) {
                    // Handle exception and log
                    Exception(sender, exception);
                }
            }
        }

        /// <summary>
        /// Notifies all listeners that the connection has changed.
        /// </summary>
        /// <param name="sender">Object that sent the notification.</param>
        /// <param name="connection">Connection that changed.</param>
        public static void ConnectionChanged(object sender, Db.Connection connection) {
            if(changeNotification != null) {
                if(Global.InvokeRequired == true) {
                    // Queued calls go to the Internal method, which also reports listener
                    // exceptions through Exception. A direct call on the user interface thread
                    // lets them reach the caller.
                    Global.BeginInvoke(new ConnectionChangedEventHandler(
                                           InternalConnectionChanged), new object[] {sender, new ConnectionEventArgs(connection)});
                    return;
                }
                // The user interface updates are suspended while listeners react, and finally
                // resumes them even if a listener throws.
                BeginUpdate();
                try {
                    changeNotification(sender, new ConnectionEventArgs(connection));
                } finally {
                    EndUpdate();
                }
            }
        }

        /// <summary>
        /// Notifies all listeners that the connection locks should be released.
        /// </summary>
        /// <param name="sender">Object that sent the request.</param>
        /// <param name="connection">Connection that is closing.</param>
        public static void ReleaseConnectionLocks(object sender, Db.Connection connection) {
            if(releaseConnectionLocks != null) {
                if(Global.InvokeRequired == true) {
                    Global.BeginInvoke(new ReleaseConnectionLocksEventHandler(
                                           InternalReleaseConnectionLocks), new object[] {sender, new ConnectionEventArgs(connection)});
                    return;
                }
                releaseConnectionLocks(sender, new ConnectionEventArgs(connection));
            }
        }

        /// <summary>
        /// This handles the <see cref="ConnectionClosingEvent"/>.  It checks the
        /// <see cref="ConnectionClosingEventHandler"/> and uses the
        /// <see cref="ConnectionHierarchy.QueryConnectionCanClose"/> to be sure
        /// there are no child components that mean the connection cannot close.
        /// </summary>
        /// <param name="sender">Object that sent the request.</param>
        /// <param name="connection">Connection that is trying to close.</param>
        /// <returns>Returns true or false based on if the connection can close.</returns>
        public static bool ConnectionClosing(object sender, Db.Connection connection) {
            // The check runs even with no closing listener, because the connection hierarchy is
            // always consulted.
            ConnectionClosingEventArgs args = new ConnectionClosingEventArgs(connection);
            if(Global.InvokeRequired == true) {
                // Invoke is synchronous on purpose: the caller needs args.CanClose filled in
                // before returning. BeginInvoke would return the default value at once.
                Global.Invoke(new ConnectionClosingEventHandler(
                                  InternalConnectionClosing), new object[] {sender, args});
            } else {
                InternalConnectionClosing(sender, args);
            }
            return args.CanClose;
        }

        /// <summary>
        /// Notifies all listeners that the connection has been closed.
        /// </summary>
        /// <param name="sender">Object that sent the request.</param>
        /// <param name="connection">Connection that is closing.</param>
        public static void ConnectionClosed(object sender, Db.Connection connection) {
            if(closedNotification != null) {
                if(Global.InvokeRequired == true) {
                    Global.BeginInvoke(new ConnectionClosedEventHandler(
                                           InternalConnectionClosed), new object[] {sender, new ConnectionEventArgs(connection)});
                    return;
                }
                // This uses the Internal method on both paths, so hierarchy removal and exception
                // reporting are the same whichever thread calls.
                InternalConnectionClosed(sender, new ConnectionEventArgs(connection));
            }
        }

        /// <summary>
        /// Notifies all listeners that the connection hierarchy has been modified.
        /// </summary>
        /// <param name="sender">Object that sent the request.</param>
        /// <param name="e">Event argument that contains information about the modification.</param>
        public static void ConnectionModified(object sender, ConnectHierarchyEventArgs e) {
            if(hierarchyNotification != null) {
                if(Global.InvokeRequired == true) {
                    Global.BeginInvoke(new ConnectionModifiedEventHandler(
                                           ConnectionModified), new object[] {sender, e});
                    return;
                }
                hierarchyNotification(sender, e);
            }
        }

        /// <summary>
        /// Notifies all listeners that the connection is locked.
        /// </summary>
        /// <param name="sender">Object that sent the request.</param>
        /// <param name="args">Event argument that contains information about the modification.</param>
        public static void ConnectionLocked(object sender, ConnectionLockedEventArgs args) {
            if(connectionLocked != null) {
                if(Global.InvokeRequired == true) {
                    Global.BeginInvoke(new ConnectionLockedEventHandler(
                                           ConnectionLocked), new object[] {sender, args});
                    return;
                }
                connectionLocked(sender, args);
            }
        }

        /// <summary>
        /// Notifies all listeners that the move action is about to be performed.
        /// </summary>
        /// <param name="sender">Object that sent the request.</param>
        /// <param name="e">Event argument that contains information about move action.</param>
        public static void ConnectionBeforeMove(object sender, ConnectionMoveEventArgs e) {
            if(connectionBeforeMove != null) {
                if(Global.InvokeRequired == true) {
                    Global.BeginInvoke(new EventHandler<ConnectionMoveEventArgs>(
                                           ConnectionBeforeMove), new object[] {sender, e});
                    return;
                }
                connectionBeforeMove(sender, e);
            }
        }

        /// <summary>
        /// Notifies all listeners that the move action has been performed.
        /// </summary>
        /// <param name="sender">Object that sent the request.</param>
        /// <param name="e">Event argument that contains information about move action.</param>
        public static void ConnectionAfterMove(object sender, ConnectionMoveEventArgs e) {
            if(connectionAfterMove != null) {
                if(Global.InvokeRequired == true) {
                    Global.BeginInvoke(new EventHandler<ConnectionMoveEventArgs>(
                                           ConnectionAfterMove), new object[] {sender, e});
                    return;
                }
                connectionAfterMove(sender, e);
            }
        }

        /// <summary>
        /// Notifies that the IDbConnection (ADO.NET connection) has been created.
        /// </summary>
        /// <param name="sender">Object that sent the request.</param>
        /// <param name="connection">Connection that was created.</param>
        /// <param name="adoConnection">IDbConnection (ADO.NET connection) that was created.</param>
        public static void ADOConnectionCreated(object sender, Db.Connection connection, IDbConnection/*!*/ adoConnection) {
            // ADO notifications are raised on the calling thread with no thread switch, so
            // listeners must handle being called from any thread.
            if(adoCreateNotification != null)
                adoCreateNotification(sender, new ADOConnectionEventArgs(connection, adoConnection, null));
        }

        /// <summary>
        /// Notifies that the IDbConnection (ADO.NET connection) has been closed.
        /// </summary>
        /// <param name="sender">Object that sent the request.</param>
        /// <param name="connection">Connection that closed.</param>
        /// <param name="adoConnection">IDbConnection (ADO.NET connection) that was closed.</param>
        public static void ADOConnectionClosed(object sender, Db.Connection connection, IDbConnection adoConnection) {
            if(adoClosedNotification != null)
                adoClosedNotification(sender, new ADOConnectionEventArgs(connection, adoConnection, null));
        }

        /// <summary>
        /// Notifies that the IDbConnection (ADO.NET connection) is closing.
        /// </summary>
        /// <param name="sender">Object that sent the request.</param>
        /// <param name="connection">Connection that is about to close.</param>
        /// <param name="adoConnection">IDbConnection (ADO.NET connection) that is being closed.</param>
        public static void ADOConnectionClosing(object sender, Db.Connection connection, IDbConnection/*!*/ adoConnection) {
            if(adoClosingNotification != null)
                adoClosingNotification(sender, new ADOConnectionEventArgs(connection, adoConnection, null));
        }

        /// <summary>
        /// Notifies that the IDbConnection (ADO.NET connection) command has been cancelled.
        /// </summary>
        /// <param name="sender">Object that sent the request.</param>
        /// <param name="connection">Connection that sent the command.</param>
        /// <param name="command">IDbCommand that has been cancelled.</param>
        public static void ADOCommandCancelled(object sender, Db.Connection connection, IDbCommand/*!*/ command) {
            if(commandCancelledNotification != null)
                commandCancelledNotification(sender, new ADOConnectionEventArgs(connection, command.Connection, command));
        }

        public static void DBObjectAlert(object sender, ITrl trl, ObjectActivity activity) {
            DBObjectAlert(sender, trl, activity, (XmlElement)null);
        }

        /// <summary>
        /// Notifications listeners when an object has changed.  This is used when an object has been
        /// created, altered, or dropped.
        /// </summary>
        /// <param name="sender">Object that sent the notification.</param>
        /// <param name="trl">Trl that references the object in use.</param>
        /// <param name="activity">Activity that occured with the object.</param>
        /// <param name="data">XML data that references the object.</param>
        public static void DBObjectAlert(object sender, ITrl trl, ObjectActivity activity, XmlElement data) {
            InternalDBObjectAlert(sender, trl, activity,
                new DBObjectEventArgs(trl, activity, data));
        }

        /// <summary>
        /// Notifications listeners when an object has changed.  This is used when an object has been
        /// created, altered, or dropped.
        /// </summary>
        /// <param name="sender">Object that sent the notification.</param>
        /// <param name="trl">Trl that references the object in use.</param>
        /// <param name="activity">Activity that occured with the object.</param>
        /// <param name="image">Image that refers to the object.</param>
        /// <param name="data">XML data that references the object.</param>
        public static void DBObjectAlert(object sender, ITrl trl, ObjectActivity activity, byte[] image, XmlElement data) {
            InternalDBObjectAlert(sender, trl, activity,
                new DBObjectEventArgs(trl, activity, image, data));
        }

        /// <summary>
        /// Notifications listeners when an object has changed.  This is used when an object has been
        /// created, altered, or dropped.
        /// </summary>
        /// <param name="sender">Object that sent the notification.</param>
        /// <param name="trl">Trl that references the object in use.</param>
        /// <param name="activity">Activity that occured with the object.</param>
        /// <param name="createScript">SQL that was used to create the object.</param>
        /// <param name="alterScript">SQL that was used to create the object.</param>
        /// <param name="data">XML data that references the object.</param>
        public static void DBObjectAlert(object sender, ITrl trl, ObjectActivity activity, string createScript,
                                         string alterScript, XmlElement data) {
            InternalDBObjectAlert(sender, trl, activity,
                new DBObjectEventArgs(trl, activity, createScript, alterScript, data));
        }

        /// <summary>
        /// This private method processes all the DBObject listeners to notify them using the various
        /// notification method for the list of activities they are subscribed to.
        /// </summary>
        /// <remarks>
        /// Listeners are looked up for the trl itself and then for each of its parent paths, so for
        /// <c>oracle://server/user/package/function</c> the subscribers of <c>oracle://server/user/package</c>,
        /// <c>oracle://server/user</c> and <c>oracle://server</c> are notified as well. Finally the subscribers
        /// that listen to all objects are notified.
        /// </remarks>
        /// <param name="sender">Event sender.</param>
        /// <param name="trl">Location.</param>
        /// <param name="activity">Activity performed.</param>
        /// <param name="args">Event arguments trasferred through the listeners.</param>
        private static void InternalDBObjectAlert(object sender, ITrl trl, ObjectActivity activity, DBObjectEventArgs args) {
            string location       = trl.Location;
            // Listener keys are read-only parsers created in ConvertListenPaths, so the trl is
            // converted to the same type before the dictionary lookup.
            object listenerSubject = trl.Parser.AsReadOnly();
            int indexFormSingleLocation;
            {
                int separatorStart = location.IndexOf("://");
                indexFormSingleLocation = separatorStart>0?separatorStart+3://point this value right after the first :// to find the end of root connection name
                                              0;//no scheme in the location
            }

            while(true) {
                ObjectEvents objectEvents;
                // The lookup is made without objectEventSyncRoot. Writers change the dictionary
                // only while holding that lock, and a missing key just means there is no listener
                // at this level.
                objectEvent.TryGetValue(listenerSubject, out objectEvents);
                if(objectEvents != null) {
                    // Activities other than Create, Alter and Drop notify no one, but the walk up
                    // the parents still runs.
                    switch(activity) {
                        case ObjectActivity.Create    : objectEvents.DoCreateHandler(sender, args); break;
                        case ObjectActivity.Alter     : objectEvents.DoAlterHandler(sender, args); break;
                        case ObjectActivity.Drop      : objectEvents.DoDropHandler(sender, args); break;
                    }
                }

                //cut off after last slash
                int indexOfSlash = location.LastIndexOf('/');
                // A slash at or past the limit means a parent path is left. Each parent is looked
                // up as a new read-only parser, the same type that ConvertListenPaths stores as a
                // key.
                if(indexOfSlash >= indexFormSingleLocation) {
                    location = location.Substring(0, indexOfSlash);
                    listenerSubject = new TrlReadOnlyParser(location);
                } else {
                    // An empty location means the all-objects listeners (key _null) were notified
                    // in the previous pass. Ending here guarantees that they get each alert
                    // exactly once, after every path-specific listener.
                    if(location.Length == 0) {
                        //the subscribers to all objects have been notified
                        return;
                    } else {
                        //notify the subscribers that listen to all objects
                        location = String.Empty;
                        listenerSubject = _null;
                    }
                }
            }
        }
        
        /// <summary>
        /// Triggers a current control changed notification event.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="control">Control that has focus.</param>
        /// <param name="editControl">Object providing editing services for the control.</param>
        public static void CurrentControlChanged(object sender, Control control, IEditControl editControl) {
            if(currentControlNotification != null) {
                if(Global.InvokeRequired == true) {
                    Global.BeginInvoke(new CurrentControlChangedHandler(
                                           InternalCurrentControlChanged), new object[] {sender,
                            new EditControlEventArgs(control, editControl)});
                    return;
                }
                currentControlNotification(sender, new EditControlEventArgs(control, editControl));
            }
        }

        /// <summary>
        /// Triggers the current document changed notification event.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="control">Control that has focus.</param>
        /// <param name="editControl">Object providing editing services for the control.</param>
        public static void CurrentDocumentChanged(object sender, Control control, IEditControl editControl) {
            if(currentDocumentNotification != null) {
                if(Global.InvokeRequired == true) {
                    Global.BeginInvoke(new CurrentDocumentChangedHandler(
                                           InternalCurrentDocumentChanged), new object[] {sender,
                            new EditControlEventArgs(control, editControl)});
                    return;
                }
                // The updates are suspended for the whole notification and resumed in finally.
                BeginUpdate();
                try {
                    currentDocumentNotification(sender, new EditControlEventArgs(control, editControl));
                } finally {
                    EndUpdate();
                }
            }
        }

        /// <summary>
        /// Trigger the application activated notification event.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        public static void ApplicationActivated(object sender) {
            if(activatedNotification != null) {
                if(Global.InvokeRequired == true) {
                    // This queues the Internal method, which passes listener exceptions to
                    // Exception.
                    Global.BeginInvoke(new ApplicationActivedHandler(
                                           InternalApplicationActivated), new object[] {sender, null});
                    return;
                }
                activatedNotification(sender, null);
            }
        }

        /// <summary>
        /// Trigger the application deactivated notification event.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        public static void ApplicationDeactivated(object sender) {
            if(deactivatedNotification != null) {
                if(Global.InvokeRequired == true) {
                    Global.BeginInvoke(new ApplicationActivedHandler(
                                           InternalApplicationDeactivated), new object[] {sender, null});
                    return;
                }
                deactivatedNotification(sender, null);
            }
        }

        /// <summary>
        /// Triggers the settings changed event.  This notifies all <see cref="ISettingsEventSink"/>s and
        /// tells them a settings property has changed and they should refresh
        /// themselves.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        public static void SettingChanged(object sender) {
            if(settingsChanged != null) {
                if(Global.InvokeRequired == true) {
                    // This queues the Internal method, which passes listener exceptions to
                    // Exception.
                    Global.BeginInvoke(new System.EventHandler(
                                           InternalSettingChanged), new object[] {sender, null});
                    return;
                }
                settingsChanged(sender, null);
            }
        }

        /// <summary>
        /// Triggers the revert settings event.  This notifies all <see cref="ISettingsEventSink"/>s and
        /// tells them they should revert themselves to the default
        /// values.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        public static void RevertDefaults(object sender) {
            if(revertSettings != null) {
                if(Global.InvokeRequired == true) {
                    Global.BeginInvoke(new System.EventHandler(
                                           InternalRevertSettings), new object[] {sender, null});
                    return;
                }
                revertSettings(sender, null);
            }
        }

        /// <summary>
        /// Trigger the watch added event.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="watch">Watch that was added.</param>
        public static void WatchAdded(object sender, Watch watch) {
            if(watchAddedNotification != null) {
                if(Global.InvokeRequired == true) {
                    Global.BeginInvoke(new WatchAddedHandler(
                                           InternalWatchAdded), new object[] {sender, watch});
                    return;
                }
                watchAddedNotification(sender, watch);
            }
        }

        /// <summary>
        /// Trigger the watch removed event.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="watch">Watch that was removed.</param>
        public static void WatchRemoved(object sender, Watch watch) {
            if(watchRemovedNotification != null) {
                if(Global.InvokeRequired == true) {
                    Global.BeginInvoke(new WatchRemovedHandler(
                                           InternalWatchRemoved), new object[] {sender, watch});
                    return;
                }
                watchRemovedNotification(sender, watch);
            }
        }

        /// <summary>
        /// Trigger the watch changed event.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="watch">Watch that changed.</param>
        public static IAsyncResult WatchChanged(object sender, Watch watch) {
            if(watchChangedNotification != null) {
                // This is always queued, even when already on the user interface thread. The
                // caller gets no IAsyncResult back.
                Global.BeginInvoke(
                    new WatchChangedHandler(
                        InternalWatchChanged), new object[] {sender, watch});
            }
            return null;
        }

        /// <summary>
        /// Trigger the default context changed event.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        public static void DefaultContextChanged(object sender) {
            if(defaultContextChangedNotification != null) {
                if(Global.InvokeRequired == true) {
                    Global.BeginInvoke(new EventHandler(
                                           InternalDefaultContextChanged), new object[] {sender, new EventArgs()});
                    return;
                }
                defaultContextChangedNotification(sender, new EventArgs());
            }
        }

        /// <summary>
        /// Trigger the breakpoint added event.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="breakpoint">Breakpoint that was added.</param>
        public static void BreakpointAdded(object sender, Breakpoint breakpoint) {
            if(breakpointAddedNotification != null) {
                if(Global.InvokeRequired == true) {
                    Global.BeginInvoke(new BreakpointAddedHandler(
                                           InternalBreakpointAdded), new object[] {sender, breakpoint});
                    return;
                }
                breakpointAddedNotification(sender, breakpoint);
            }
        }

        /// <summary>
        /// Trigger the breakpoint removed event.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="breakpoint">Breakpoint that was removed.</param>
        public static void BreakpointRemoved(object sender, Breakpoint breakpoint) {
            if(breakpointRemovedNotification != null) {
                if(Global.InvokeRequired == true) {
                    Global.BeginInvoke(new BreakpointRemovedHandler(
                                           InternalBreakpointRemoved), new object[] {sender, breakpoint});
                    return;
                }
                breakpointRemovedNotification(sender, breakpoint);
            }
        }

        /// <summary>
        /// Trigger the breakpoint changed event.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="args">Arguments used which include the breakpoint that was changed.</param>
        public static IAsyncResult BreakpointChanged(object sender, BreakpointChangedArgs args) {
            if(breakpointChangedNotification != null)
                return Global.BeginInvoke(breakpointChangedNotification, new object[] {sender, args});
            return null;
        }

        /// <summary>
        /// Trigger the debug started event.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="args">Arguments about the execution context.</param>
        public static void DebugStarted(object sender, DebugStart args) {
            if(debugStartedNotification != null) {
                if(Global.InvokeRequired == true) {
                    Global.BeginInvoke(new DebugStartedHandler(
                                           InternalDebugStarted), new object[] {sender, args});
                    return;
                }
                debugStartedNotification(sender, args);
            }
        }

        /// <summary>
        /// Trigger the debug stop event.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="args">Arguments about the execution context.</param>
        public static void DebugStop(object sender, DebugExecutionArgs args) {
            if(debugStopNotification != null) {
                if(Global.InvokeRequired == true) {
                    Global.BeginInvoke(new DebugStopHandler(
                                           InternalDebugStop), new object[] {sender, args});
                    return;
                }
                debugStopNotification(sender, args);
            }
        }

        /// <summary>
        /// Trigger the debug continue event.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="args">Arguments about the execution context.</param>
        public static void DebugContinue(object sender, DebugExecutionArgs args) {
            if(debugContinueNotification != null) {
                if(Global.InvokeRequired == true) {
                    Global.BeginInvoke(new DebugContinueHandler(
                                           InternalDebugContinue), new object[] {sender, args});
                    return;
                }
                debugContinueNotification(sender, args);
            }
        }

        /// <summary>
        /// Trigger the debug ended event.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="args">Arguments about the execution context.</param>
        public static void DebugEnded(object sender, ConnectionEventArgs args) {
            if(debugEndedNotification != null) {
                if(Global.InvokeRequired == true) {
                    Global.BeginInvoke(new DebugEndedHandler(
                                           InternalDebugEnded), new object[] {sender, args});
                    return;
                }
                debugEndedNotification(sender, args);
            }
        }

        /// <summary>
        /// Trigger the document group changed event.
        /// </summary>
        /// <param name="sender">Sender of the event, typically
        /// the document that changed.</param>
        /// <param name="args">The contents that hold the new
        /// data.</param>
        public static void DocumentGroupChanged(object sender, DocumentGroupChangedEventArgs args) {
            if(documentGroupChangedEvent != null) {
                if(Global.InvokeRequired == true) {
                    Global.BeginInvoke(new DocumentGroupChangedHandler(
                                           InternalDocumentGroupChanged), new object[] {sender, args});
                    return;
                }
                documentGroupChangedEvent(sender, args);
            }
        }

        // Event Helper Functions
        private static void InternalConnectionChanged(object sender, ConnectionEventArgs args) {
            BeginUpdate();
            try {
                if(changeNotification != null) changeNotification(sender, args);
            } catch(Exception e) {
                Exception(sender, e);
            } finally {
                EndUpdate();
            }
        }

        private static void InternalReleaseConnectionLocks(object sender, ConnectionEventArgs args) {
            try {
                if(releaseConnectionLocks != null) releaseConnectionLocks(sender, args);
            } catch(Exception e) {
                Exception(sender, e);
            }
        }

        /// <summary>
        /// The listeners run in subscription order; the connection hierarchy check runs last.
        /// </summary>
        private static void InternalConnectionClosing(object sender, ConnectionClosingEventArgs args) {
            // every listener may veto the close; the first veto ends the query.
            if(closingNotification != null) {

                // Each closing listener is called on its own so that the first veto stops the
                // rest. Listeners after a veto are never asked.
                foreach(ConnectionClosingEventHandler handler in closingNotification.GetInvocationList()) {
                    handler(sender, args);
                    if(!args.CanClose) return;
                }
            }
            // Now check with the connection manager, to see if there are sub-items
            // that should cause this to fail.
            args.CanClose = ConnectionHierarchy.QueryConnectionCanClose((Db.Connection)args.Connection);
        }

        private static void InternalConnectionClosed(object sender, ConnectionEventArgs args) {
            try {
                // Disconnect from the connection hierarchy
                ConnectionHierarchy.Instance.RemoveConnection((Db.Connection)args.Connection);
                if(closedNotification != null) closedNotification(sender, args);
            } catch(Exception e) {
                Exception(sender, e);
            }
        }

        private static void InternalCurrentControlChanged(object sender, EditControlEventArgs args) {
            try {
                if(currentControlNotification != null) currentControlNotification(sender, args);
            } catch(Exception e) {
                Exception(sender, e);
            }
        }

        private static void InternalCurrentDocumentChanged(object sender, EditControlEventArgs args) {
            BeginUpdate();
            try {
                if(currentDocumentNotification != null) currentDocumentNotification(sender, args);
            } catch(Exception e) {
                Exception(sender, e);
            } finally {
                EndUpdate();
            }
        }

        private static void InternalApplicationActivated(object sender, EventArgs args) {
            try {
                if(activatedNotification != null) activatedNotification(sender, args);
            } catch(Exception e) {
                Exception(sender, e);
            }
        }

        private static void InternalApplicationDeactivated(object sender, EventArgs args) {
            try {
                if(deactivatedNotification != null) deactivatedNotification(sender, args);
            } catch(Exception e) {
                Exception(sender, e);
            }
        }

        private static void InternalSettingChanged(object sender, EventArgs args) {
            try {
                if(settingsChanged != null) settingsChanged(sender, args);
            } catch(Exception e) {
                Exception(sender, e);
            }
        }

        private static void InternalRevertSettings(object sender, EventArgs args) {
            try {
                if(revertSettings != null) revertSettings(sender, args);
            } catch(Exception e) {
                Exception(sender, e);
            }
        }

        private static void InternalWatchAdded(object sender, Watch watch) {
            try {
                if(watchAddedNotification != null) watchAddedNotification(sender, watch);
            } catch(Exception e) {
                Exception(sender, e);
            }
        }

        private static void InternalWatchRemoved(object sender, Watch watch) {
            try {
                if(watchRemovedNotification != null) watchRemovedNotification(sender, watch);
            } catch(Exception e) {
                Exception(sender, e);
            }
        }

        private static void InternalWatchChanged(object sender, Watch watch) {
            try {
                if(watchChangedNotification != null) watchChangedNotification(sender, watch);
            } catch(Exception e) {
                Exception(sender, e);
            }
        }

        private static void InternalDefaultContextChanged(object sender, EventArgs args) {
            try {
                if(defaultContextChangedNotification != null) defaultContextChangedNotification(sender, args);
            } catch(Exception e) {
                Exception(sender, e);
            }
        }

        private static void InternalBreakpointAdded(object sender, Breakpoint breakpoint) {
            try {
                if(breakpointAddedNotification != null) breakpointAddedNotification(sender, breakpoint);
            } catch(Exception e) {
                Exception(sender, e);
            }
        }

        private static void InternalBreakpointRemoved(object sender, Breakpoint breakpoint) {
            try {
                if(breakpointRemovedNotification != null) breakpointRemovedNotification(sender, breakpoint);
            } catch(Exception e) {
                Exception(sender, e);
            }
        }

        private static void InternalDebugStarted(object sender, DebugStart args) {
            try {
                if(debugStartedNotification != null) debugStartedNotification(sender, args);
            } catch(Exception e) {
                Exception(sender, e);
            }
        }

        private static void InternalDebugStop(object sender, DebugExecutionArgs args) {
            try {
                if(debugStopNotification != null) debugStopNotification(sender, args);
            } catch(Exception e) {
                Exception(sender, e);
            }
        }

        private static void InternalDebugContinue(object sender, DebugExecutionArgs args) {
            try {
                if(debugContinueNotification != null) debugContinueNotification(sender, args);
            } catch(Exception e) {
                Exception(sender, e);
            }
        }

        private static void InternalDebugEnded(object sender, ConnectionEventArgs args) {
            try {
                if(debugEndedNotification != null) debugEndedNotification(sender, args);
            } catch(Exception e) {
                Exception(sender, e);
            }
        }

        private static void InternalDocumentGroupChanged(object sender, DocumentGroupChangedEventArgs args) {
            try {
                if(documentGroupChangedEvent != null) documentGroupChangedEvent(sender, args);
            } catch(Exception e) {
                Exception(sender, e);
            }
        }

        /// <summary>
        /// Issues a lazy background notification.  Typically this triggers idle time processing like
        /// components updating themselves.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        public static void LazyIdle(object sender) {
            // The end of initialization is logged once, on the first idle call, whether or not
            // anyone listens.
            if(firstIdle == false) {
                ActionManagement.ActionInvoker.AppendLogEntry(
                    @"ApplicationInitializationEnded", null);
                firstIdle = true;
            }
            if(lazyIdleNotification != null) {
                if(Global.InvokeRequired == true) {
                    // The current delegate is captured when the call is queued, so a listener
                    // added later is not called by this queued call.
                    Global.BeginInvoke(new EventHandler(
                                           lazyIdleNotification), new object[] {sender, null});
                    return;
                }
                lazyIdleNotification(sender, null);
            }
        }

        /// <summary>
        /// This event handler provides notification to the PersistentCache management so that the
        /// information can be saved.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Arguments of this event.</param>
        public static void PersistentCacheChange(object sender, PersistentCacheArgs e) {
            if(persistentCacheChangeNotification != null) {
                if(Global.InvokeRequired == true) {
                    // The delegate is captured when the call is queued, as in LazyIdle.
                    Global.BeginInvoke(new PersistentCacheChangeHandler(
                                           persistentCacheChangeNotification), new object[] {sender, e});
                    return;
                }

                persistentCacheChangeNotification(sender, e);
            }
        }

        /// <summary>
        /// Notifies the exception manager that an exception has occured for the
        /// specified sender.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="exception">Exception to notify.  Typically this is a BaseException.</param>
        public static void Exception(object sender, Exception exception) {
            // the exception is always processed asynchronously on the main thread.
            Global.BeginInvoke(new ExceptionHandler(ExceptionDelegate), new object[] {sender,
                    new ExceptionEventArgs(exception)});
        }

        /// <summary>
        /// Notifies the exception manager that an exception has occured for the
        /// specified sender.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="exception">Exception to notify.  Typically this is a BaseException.</param>
        /// <param name="forceDialog">Force the exception handling mechanism to bypass other types of exception logging or handling
        /// and just show the exception dialog, because the exception is in some way unrecoverable.</param>
        public static void Exception(object sender, Exception exception, bool forceDialog) {
            MainForm mainForm = Global.MainForm;
            if (mainForm != null) {
                mainForm.WakeFromBatch();                
            }

            // This goes straight to the main form when it exists, and the handler dialog is forced
            // unless a handler marks the exception handled.
            if (mainForm != null) {
                mainForm.BeginInvoke(new ExceptionHandler(ExceptionDelegate), new object[] {sender,
                        new ExceptionEventArgs(exception, false, forceDialog)});
            } else {
                Global.BeginInvoke(new ExceptionHandler(ExceptionDelegate), new object[] {sender,
                        new ExceptionEventArgs(exception, false, forceDialog)});
            }
        }

        /// <summary>
        /// Notifications the exception hanlding listeners of a new processed exception.
        /// </summary>
        /// <param name="exception">The exception to be processed.</param>
        /// <returns>The exception to be thrown.</returns>
        public static Exception PreProcessException(Exception exception) {
            ExceptionEventArgs args = new ExceptionEventArgs(exception, true);
            if(Global.InvokeRequired == true) {
                // This is synchronous, so pre-process handlers can replace args.Exception before
                // the caller throws it. The event args are created with the pre-process-only flag,
                // so the override and typed handlers are skipped.
                Global.Invoke(new ExceptionHandler(ExceptionDelegate), new object[] {null, args});
            } else {
                ExceptionDelegate(null, args);
            }
            // This may be a different exception than the one passed in, if a pre-process handler
            // replaced it.
            return args.Exception;
        }

        /// <summary>
        /// This drops the form-holding delegates at shutdown so the forms can be collected. The
        /// other events keep their subscribers.
        /// </summary>
        internal static void EndNotification() {
            // Release references to forms
            currentDocumentNotification = null;
            currentControlNotification = null;
            changeNotification = null;
            closingNotification = null;
            breakpointChangedNotification = null;
            breakpointRemovedNotification = null;
            breakpointAddedNotification = null;
            watchChangedNotification = null;
            watchRemovedNotification = null;
            watchAddedNotification = null;
            lazyIdleNotification = null;
        }

        /// <summary>
        /// Initializes new instance of the class. 
        /// </summary>
        private NotificationManager() {
        }

        /// <summary>
        /// This reverses BeginUpdate in mirror order. It does nothing if the main form is missing
        /// or not yet created, which matches BeginUpdate doing nothing in the same case.
        /// </summary>
        private static void EndUpdate() {
            if(Global.MainForm != null && Global.MainForm.Created) {
                Global.MainForm.BarManager.EndUpdate();
                Global.ResumeUpdate();
            }
        }

        /// <summary>
        /// The global update is suspended before the bar manager's update starts. EndUpdate
        /// reverses these two steps in mirror order, so the calls nest correctly.
        /// </summary>
        private static void BeginUpdate() {
            if(Global.MainForm != null && Global.MainForm.Created) {
                Global.SuspendUpdate();
                Global.MainForm.BarManager.BeginUpdate();
            }
        }

        /// <summary>
        /// The order is: pre-process handlers, then override listeners, then typed handlers. Any
        /// failure falls back to the error dialog, and if even that fails, the process shuts down.
        /// </summary>
        private static void ExceptionDelegate(object sender, ExceptionEventArgs args) {
            try {
                // the pre process handlers are notified first, until one of them handles the exception.
                if (preProcessExceptionEvent != null) {
                    // The pre-process handlers run in subscription order, and the first one that
                    // sets Handled stops the rest.
                    foreach(ExceptionHandler handler in preProcessExceptionEvent.GetInvocationList()) { // notifies all handles of exceptions
                        handler(sender, args);
                        if(args.Handled) break;
                    }
                }
                // The override listeners run even when a pre-process handler already set Handled.
                // Only pre-process-only exceptions skip them.
                if (overrideExceptionEvent != null && !args.OnlyPreProcess)
                {
                    overrideExceptionEvent(sender, args);
                }                
                
                // The typed handlers run only for exceptions not yet handled, in the sorted order
                // kept in exceptionHandlers.
                if (exceptionEvent != null && !args.OnlyPreProcess && !args.Handled) {
                    foreach(ExceptionHandler handler in exceptionEvent.GetInvocationList()) {
                        handler(sender, args);
                        if(args.Handled) break;
                    }
                }
            } catch(Exception e) {
                try {
                    // If a handler throws, the original exception and then the handler's own
                    // failure are each shown in the dialog.
                    ExceptionForm.ShowDialog(args.Exception);
                    Exception another_e = new BaseException("Encountered exception while processing exception", e);
                    ExceptionForm.ShowDialog(another_e);
                } catch(Exception fatal) {

                    //could not even handle exceptions, so give up
                    if(fatalExceptionShutdown) {
                        //avoid any endless loops
                        Environment.Exit(1);
                    }
                    fatalExceptionShutdown = true;
                    // Every step of the shutdown may fail. The outer catch makes sure
                    // Environment.Exit is still reached.
                    try {
                        try {
                            ExceptionLogger.WriteException(fatal);
                        } catch {
                            //do not even try to log anything
                        }
                        // The shutdown thread is started first. The exceptions are then added
                        // while it runs, and it is joined afterwards.
                        var thread = ForceApplicationShutdown.ProcessUnhandledExcsAndShutdownApplication(fatal);
                        try {
                            ExceptionLogger.WriteException(e);
                        } catch {
                            //do not even try to log anything
                        }
                        ForceApplicationShutdown.AddUnhandledExceptionInfo(e);
                        // The whole inner exception chain is logged and passed on, starting with
                        // the exception that was being handled.
                        for(Exception inner=args.Exception; inner != null; inner=inner.InnerException) {
                            try {
                                ExceptionLogger.WriteException(inner);
                            } catch {
                                //do not even try to log anything
                            }
                            ForceApplicationShutdown.AddUnhandledExceptionInfo(inner);
                        }
                        thread.Join();
                        if(Thread.CurrentThread.ManagedThreadId != Global.MainManagedThreadId) {
                            // With a -1 timeout a thread joining itself waits indefinitely, so a
                            // non-main thread never returns from here while the process shuts
                            // down.
                            Thread.CurrentThread.Join(-1);
                        }
                    } catch {
                        //no code in here to avoid further more exceptions
                    }
                    //avoid any endless loops
                    Environment.Exit(1);
                }
            }
        }

        /// <summary>
        /// This delegate handles the notification of a watch added.
        /// </summary>
        public delegate void WatchAddedHandler(object sender, Watch args);

        /// <summary>
        /// This delegate handles the notification of a watch removed.
        /// </summary>
        public delegate void WatchRemovedHandler(object sender, Watch args);

        /// <summary>
        /// This delegate handles the notification of a watch changed.
        /// </summary>
        public delegate void WatchChangedHandler(object sender, Watch args);

        /// <summary>
        /// This delegate handles the notification of a breakpoint added.
        /// </summary>
        public delegate void BreakpointAddedHandler(object sender, Breakpoint args);

        /// <summary>
        /// This delegate handles the notification of a breakpoint removed.
        /// </summary>
        public delegate void BreakpointRemovedHandler(object sender, Breakpoint args);

        /// <summary>
        /// This delegate handles the notification of a breakpoint changed.
        /// </summary>
        public delegate void BreakpointChangedHandler(object sender, BreakpointChangedArgs args);

        /// <summary>
        /// This delegate handles the notification of a debugger begins debugging.
        /// </summary>
        public delegate void DebugStartedHandler(object sender, DebugStart args);

        /// <summary>
        /// This delegate handles the notification of a debugger has paused debugging.
        /// </summary>
        public delegate void DebugStopHandler(object sender, DebugExecutionArgs args);

        /// <summary>
        /// This delegate handles the notification of a debugger has resumed.
        /// </summary>
        public delegate void DebugContinueHandler(object sender, DebugExecutionArgs args);

        /// <summary>
        /// This delegate handles the notification of the debugger has ended.
        /// </summary>
        public delegate void DebugEndedHandler(object sender, ConnectionEventArgs args);

        /// <summary>
        /// This delegate handles the notification that a connection hierarchy has been modified.
        /// </summary>
        public delegate void ConnectionModifiedEventHandler(object sender, ConnectHierarchyEventArgs e);

        /// <summary>
        /// This delegate handles the notification of a change in the persistent cache.
        /// </summary>
        public delegate void PersistentCacheChangeHandler(object sender, PersistentCacheArgs args);
    }
}
