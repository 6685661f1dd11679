/*
 * Base for objects edited in a property grid. It implements the custom type descriptor by
 * delegating to the standard TypeDescriptor and wraps each visible property in a globalized
 * descriptor. Hooks that subclasses override filter those properties, force them read-only and
 * sort them. The wrapped collection is cached until OnPropertiesUpdated clears it, so changes to
 * visibility, read-only state or recorded per-property exceptions take effect only after that
 * call. It also records validation exceptions per property, gathers required-field and exception
 * errors, follows renames of referenced TRL locations and merges property-updated notifications
 * into one asynchronous dispatch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Data;
using System.Drawing.Design;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Quest.Toad;
using Quest.Toad.Exceptions;
using Quest.Toad.Notification;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.GlobalizedProperties {
    [Serializable]
    public class GlobalizedObject: ICustomTypeDescriptor, IDisposable {
        #region Variables

        /// <summary>
        /// Key under which the PropertiesUpdated handlers are stored in the lazily created handler
        /// list.
        /// </summary>
        [NonSerialized]
        private static readonly object propertiesUpdatedEvent = new object();
        /// <summary>
        /// Exceptions recorded by InvalidValue, keyed by property name; they are attached to
        /// descriptors when GetProperties rebuilds its cache.
        /// </summary>
        [NonSerialized]
        private Dictionary<string, Exception> exceptions;
        /// <summary>
        /// For a property name, the other properties whose exceptions are cleared together with it.
        /// </summary>
        [NonSerialized]
        private Dictionary<string, string[]> exceptionOtherProperties;
        [NonSerialized]
        private TrlCollection usedTrls = null;
        /// <summary>
        /// Pending asynchronous notification; while it has not completed, further updates do not
        /// queue another one.
        /// </summary>
        [NonSerialized]
        private IAsyncResult updateInvoked = null;
        /// <summary>
        /// Cache shared by both GetProperties overloads; null means it is rebuilt on the next call.
        /// </summary>
        [NonSerialized]
        private PropertyDescriptorCollection globalizedProps = null;
        [NonSerialized]
        private EventHandlerList events = null;

        #endregion Variables

        #region Methods

        /// <summary>
        /// Passing true to TypeDescriptor skips this object's own custom descriptor, which keeps
        /// these delegating methods from recursing back into themselves.
        /// </summary>
        public string GetClassName() {
            return TypeDescriptor.GetClassName(this, true);
        }

        public AttributeCollection GetAttributes() {
            return TypeDescriptor.GetAttributes(this, true);
        }

        public string GetComponentName() {
            return TypeDescriptor.GetComponentName(this, true);
        }

        public TypeConverter GetConverter() {
            return TypeDescriptor.GetConverter(this, true);
        }

        public EventDescriptor GetDefaultEvent() {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        public PropertyDescriptor GetDefaultProperty() {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }

        public object GetEditor(Type editorBaseType) {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes) {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        public EventDescriptorCollection GetEvents() {
            return TypeDescriptor.GetEvents(this, true);
        }

        /// <summary>
        /// Built once and cached. Because both overloads share the cache, the attribute filter only
        /// matters on the call that builds it. Each property that passes PropertyFilter is wrapped,
        /// marked read-only if ForceReadOnly says so, and given any recorded exception; the result
        /// is then sorted by PropertySorter.
        /// </summary>
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes) {
            if (globalizedProps == null) {
                PropertyDescriptorCollection oProps = TypeDescriptor.GetProperties(this, attributes, true);
                globalizedProps = new PropertyDescriptorCollection(null);
                foreach (PropertyDescriptor oProp in oProps) {
                    if (PropertyFilter(oProp)) {
                        GlobalizedPropertyDescriptor gProp = new GlobalizedPropertyDescriptor(this, oProp);
                        if (ForceReadOnly(oProp)) {
                            gProp.SetForceReadOnly(true);
                        }
                        if (exceptions != null && exceptions.ContainsKey(oProp.Name)) {
                            gProp.Exception = exceptions[oProp.Name];
                        }
                        globalizedProps.Add(gProp);
                    }
                }
                globalizedProps = globalizedProps.Sort((IComparer)new PropertySorter());
            }
            return globalizedProps;
        }

        /// <summary>
        /// Same build as the attribute overload, without an attribute filter.
        /// </summary>
        public PropertyDescriptorCollection GetProperties() {
            if (globalizedProps == null) {
                PropertyDescriptorCollection oProps = TypeDescriptor.GetProperties(this, true);
                globalizedProps = new PropertyDescriptorCollection(null);
                foreach (PropertyDescriptor oProp in oProps) {
                    if (PropertyFilter(oProp)) {
                        GlobalizedPropertyDescriptor gProp = new GlobalizedPropertyDescriptor(this, oProp);
                        if (ForceReadOnly(oProp)) {
                            gProp.SetForceReadOnly(true);
                        }
                        if (exceptions != null && exceptions.ContainsKey(oProp.Name)) {
                            gProp.Exception = exceptions[oProp.Name];
                        }
                        globalizedProps.Add(gProp);
                    }
                }
                globalizedProps = globalizedProps.Sort((IComparer)new PropertySorter());
            }
            return globalizedProps;
        }

        /// <summary>
        /// A property whose editor is the RequiredEditor counts as missing when its value is null,
        /// an empty string or an enumerable with no items. The error text comes from a
        /// RequiredAttribute if one is present, otherwise from the shared default. An
        /// ExceptionAttribute adds its error unless it holds an IgnoredException.
        /// </summary>
        public Doe.ScriptErrorCollection CheckRequired(Toad.Doe.Base.DoePageControl page, Control control) {
            Doe.ScriptErrorCollection coll = new Doe.ScriptErrorCollection();
            foreach (PropertyDescriptor oProp in GetProperties()) {
                RequiredAttribute requiredAttr = null;
                ExceptionAttribute exceptionAttr = null;
                bool reqd = false;
                string requiredEditorName = typeof(RequiredEditor).AssemblyQualifiedName;
                foreach (Attribute a in oProp.Attributes) {
                    EditorAttribute ed = a as EditorAttribute;
                    if (ed != null && ed.EditorTypeName == requiredEditorName) {
                        object val = oProp.GetValue(this);
                        string str = val as string;
                        if (val == null || (str != null && str.Length == 0)) {
                            reqd = true;
                        } else {
                            System.Collections.IEnumerable list = val as System.Collections.IEnumerable;
                            if (list != null && !list.GetEnumerator().MoveNext()) {
                                reqd = true;
                            }
                        }
                    }
                    // Only the first attribute of each kind is kept.
                    if (requiredAttr == null) {
                        requiredAttr = a as RequiredAttribute;
                    }
                    if (exceptionAttr == null) {
                        exceptionAttr = a as ExceptionAttribute;
                    }
                }
                if (reqd) {
                    if (requiredAttr != null) {
                        coll.Add(requiredAttr.ErrorDescription(page, control, oProp));
                    } else {
                        coll.Add(RequiredAttribute.GetScriptError(page, control, oProp));
                    }
                }
                if (exceptionAttr != null && !(exceptionAttr.Exception is IgnoredException)) {
                    coll.Add(exceptionAttr.ErrorDescription(page, control, oProp));
                }
            }
            return coll;
        }

        public object GetPropertyOwner(PropertyDescriptor pd) {
            return this;
        }

        /// <summary>
        /// Linear search of the cached collection; returns null when no property has that name.
        /// </summary>
        public PropertyDescriptor GetProperty(string propertyname) {
            return (from propDescPar in GetProperties().Cast<PropertyDescriptor>()
                    where propDescPar.Name == propertyname
                    select propDescPar).FirstOrDefault();
        }

        #endregion Methods

        #region Virtual Methods

        /// <summary>
        /// Return false to hide a property; the result is cached until the next
        /// OnPropertiesUpdated.
        /// </summary>
        protected virtual bool PropertyFilter(PropertyDescriptor oProp) {
            return true;
        }

        protected virtual bool ForceReadOnly(PropertyDescriptor oProp) {
            return false;
        }

        #endregion Virtual Methods

        #region Events

        /// <summary>
        /// Created on first access, so objects without subscribers allocate no handler list.
        /// </summary>
        protected EventHandlerList Events {
            get {
                if (events == null) {
                    events = new EventHandlerList();
                }
                return events;
            }
        }

        public event EventHandler PropertiesUpdated {
            add {
                Events.AddHandler(propertiesUpdatedEvent, value);
            }
            remove {
                Events.RemoveHandler(propertiesUpdatedEvent, value);
            }
        }

        /// <summary>
        /// Always drops the descriptor cache. The handler call is posted through
        /// Global.BeginInvoke, and only when no earlier post is still pending, so a burst of
        /// updates before delivery yields one notification.
        /// </summary>
        public virtual void OnPropertiesUpdated(object sender, EventArgs args) {
            globalizedProps = null;
            if (events != null) {
                EventHandler handler = (EventHandler)events[propertiesUpdatedEvent];
                if (handler != null && (updateInvoked == null || updateInvoked.IsCompleted)) {
                    updateInvoked = Global.BeginInvoke(new EventHandler(InternalPropertiesUpdated), sender, args);
                }
            }
        }

        /// <summary>
        /// Reads the handler again at delivery, so subscribers removed in the meantime are skipped;
        /// the sender passed on is always this object.
        /// </summary>
        private void InternalPropertiesUpdated(object sender, EventArgs args) {
            if (events != null) {
                EventHandler handler = (EventHandler)events[propertiesUpdatedEvent];
                if (handler != null) {
                    handler(this, args);
                }
            }
        }

        #endregion Events

        #region TRL update

        /// <summary>
        /// Keeps one entry per location: an existing TRL with the same location is removed and the
        /// new one is appended at the end.
        /// </summary>
        public void AddUsedTrl(ITrl trl) {
            if (usedTrls == null) {
                usedTrls = new TrlCollection();
            }
            int idx = usedTrls.IndexOf(trl.Location);
            if (idx >= 0) {
                usedTrls.RemoveAt(idx);
            }
            usedTrls.Add(trl);
        }

        /// <summary>
        /// Invalidates the cache of each recorded TRL that implements ITrlCache; its signature lets
        /// it serve as an event handler.
        /// </summary>
        public void RefreshTrls(object sender, EventArgs e) {
            if (usedTrls != null) {
                foreach (ITrl trl in usedTrls) {
                    ITrlCache cache = trl as ITrlCache;
                    if (cache != null) {
                        cache.InvalidateCache();
                    }
                }
            }
        }

        /// <summary>
        /// Only properties with a TrlEditorAttribute are examined, and only their first such
        /// attribute. In a collection property, each entry at the old location is replaced by a new
        /// TRL on the same connection, or removed when the new location is null. A single TRL
        /// property is replaced or cleared the same way. Changed values are written back and an
        /// update is raised.
        /// </summary>
        public void TrlRenamed(object sender, Doe.Base.RenamedTrlArgs args) {
            foreach (PropertyDescriptor p in GetProperties()) {
                foreach (Attribute a in p.Attributes) {
                    if (a is TrlEditorAttribute) {
                        if (p.PropertyType == typeof(TrlCollection)) {
                            bool modified = false;
                            TrlCollection coll = p.GetValue(this) as TrlCollection;
                            if (coll == null) {
                                break;
                            }

                            for (int i = 0; i < coll.Count; i++) {
                                ITrl trl = coll[i];
                                if (trl.Location == args.OldLocation) {
                                    modified = true;
                                    coll.RemoveAt(i);
                                    if (args.NewLocation != null) {
                                        coll.Insert(i, TrlScheme.CreateTrl(args.NewLocation, trl.Connection));
                                    }
                                }
                            }
                            // Nothing matched, so the property is not reassigned and no update is
                            // raised.
                            if (!modified) {
                                break;
                            }
                            p.SetValue(this, coll);
                            OnPropertiesUpdated(this, null);
                        } else {
                            ITrl current = p.GetValue(this) as ITrl;
                            if (current == null || current.Location != args.OldLocation) {
                                break;
                            }
                            if (args.NewLocation == null) {
                                p.SetValue(this, null);
                            } else {
                                p.SetValue(this, TrlScheme.CreateTrl(args.NewLocation, current.Connection));
                            }
                            OnPropertiesUpdated(this, null);
                        }
                        break;
                    }
                }
            }
        }

        #endregion TRL update

        #region Property Exceptions

        /// <summary>
        /// Public form that links no other properties.
        /// </summary>
        public void InvalidValue(string propertyname, Exception exc) {
            InvalidValue(propertyname, exc, null);
        }

        /// <summary>
        /// A non-null exception is recorded, and the first one for a property raises an update. An
        /// IgnoredException is not recorded for a property with a RequiredEditor, and it never
        /// replaces an exception already recorded. A null exception clears the property's entry
        /// and, recursively, those of its linked properties (skipping itself), then raises an
        /// update.
        /// </summary>
        internal void InvalidValue(string propertyname, Exception exc, string[] otherProperties) {
            bool raisePropertyUpdate = false;
            if (exc != null) {
                if (exceptions == null) {
                    exceptions = new Dictionary<string, Exception>();
                }
                if (!exceptions.ContainsKey(propertyname)) {
                    if (exc is IgnoredException) {
                        foreach (PropertyDescriptor prop in GetProperties()) {
                            if (prop.Name == propertyname) {
                                foreach (Attribute a in prop.Attributes) {
                                    EditorAttribute edAtt = a as EditorAttribute;
                                    if (edAtt != null && edAtt.EditorTypeName == typeof(RequiredEditor).AssemblyQualifiedName) {
                                        return;
                                    }
                                }
                            }
                        }
                    }
                    raisePropertyUpdate = true;
                } else if (exc is IgnoredException) {
                    return;
                }
                // Replacing an existing exception stores the new one but raises no update.
                exceptions[propertyname] = NotificationManager.PreProcessException(exc);
                if (otherProperties != null) {
                    if (exceptionOtherProperties == null) {
                        exceptionOtherProperties = new Dictionary<string, string[]>();
                    }
                    exceptionOtherProperties[propertyname] = otherProperties;
                }
            } else if (exceptions != null && exceptions.ContainsKey(propertyname)) {
                exceptions.Remove(propertyname);
                if (exceptionOtherProperties != null && exceptionOtherProperties.ContainsKey(propertyname)) {
                    string[] others = exceptionOtherProperties[propertyname];
                    foreach (string s in others) {
                        if (s != propertyname) {
                            InvalidValue(s, null, null);
                        }
                    }
                    exceptionOtherProperties.Remove(propertyname);
                }
                raisePropertyUpdate = true;
            }
            if (raisePropertyUpdate) {
                OnPropertiesUpdated(this, null);
            }
        }

        #endregion Property Exceptions

        #region IDisposable Members

        /// <summary>
        /// Disposes the handler list when called from Dispose; with disposing false nothing is
        /// released.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            if (disposing) {
                if (events != null) {
                    events.Dispose();
                }
            }
        }

        public void Dispose() {
            Dispose(true);
        }

        #endregion

        /// <summary>
        /// Orders descriptors by ascending SortOrder, then by DisplayName using culture-sensitive
        /// string comparison.
        /// </summary>
        private class PropertySorter: IComparer {

            #region IComparer Members

            public int Compare(object x, object y) {
                GlobalizedPropertyDescriptor xd = (GlobalizedPropertyDescriptor)x;
                GlobalizedPropertyDescriptor yd = (GlobalizedPropertyDescriptor)y;

                if (xd.SortOrder == yd.SortOrder) {
                    return string.Compare(xd.DisplayName, yd.DisplayName);
                } else {
                    return xd.SortOrder - yd.SortOrder;
                }
            }

            #endregion IComparer Members

        }
    }
}
