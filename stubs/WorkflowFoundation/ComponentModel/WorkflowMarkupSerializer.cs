// Stand-in for Windows Workflow Foundation 3 (System.Workflow.ComponentModel.Serialization): the
// workflow markup (.xoml). An object is an element named after its type, in the namespace
// "clr-namespace:<namespace>;Assembly=<assembly>" (the stand-in's own types in the workflow
// namespace); x:Name is the activity's name, x:Class the class the markup compiles to; simple
// properties are attributes, other properties <Type.Property> elements (lists: one element an
// item), a composite's children its child elements.
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;

namespace System.Workflow.ComponentModel.Serialization
{
    public class WorkflowMarkupSerializationException : Exception
    {
        public WorkflowMarkupSerializationException(string message) : base(message) { }
        public WorkflowMarkupSerializationException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class WorkflowMarkupSerializationManager : IDesignerSerializationManager
    {
        readonly IDesignerSerializationManager manager;
        public WorkflowMarkupSerializationManager(IDesignerSerializationManager manager) { this.manager = manager; }
        public IDesignerSerializationManager SerializationManager => manager;
        public ContextStack Context => manager?.Context;
        public PropertyDescriptorCollection Properties => manager?.Properties;
        /// <summary>
        /// Handlers added to these two events are dropped by the empty accessors, so they never
        /// run, while the real manager passes them on to the manager it wraps.
        /// </summary>
        public event ResolveNameEventHandler ResolveName { add { } remove { } }
        public event EventHandler SerializationComplete { add { } remove { } }
        public void AddSerializationProvider(IDesignerSerializationProvider provider) => manager?.AddSerializationProvider(provider);
        /// <summary>
        /// This stub ignores the arguments, name and addToContainer and always calls the type's
        /// parameterless constructor, while the real manager hands the call to the manager it
        /// wraps.
        /// </summary>
        public object CreateInstance(Type type, ICollection arguments, string name, bool addToContainer) => Activator.CreateInstance(type);
        public object GetInstance(string name) => manager?.GetInstance(name);
        public string GetName(object value) => manager?.GetName(value);
        public object GetSerializer(Type objectType, Type serializerType) => manager?.GetSerializer(objectType, serializerType);
        public Type GetType(string typeName) => manager?.GetType(typeName) ?? Type.GetType(typeName);
        public void RemoveSerializationProvider(IDesignerSerializationProvider provider) => manager?.RemoveSerializationProvider(provider);
        public void ReportError(object errorInformation) => manager?.ReportError(errorInformation);
        public void SetName(object instance, string name) => manager?.SetName(instance, name);
        public object GetService(Type serviceType) => manager?.GetService(serviceType);
    }

    public class WorkflowMarkupSerializer
    {
        public const string WorkflowNamespace = "http://schemas.microsoft.com/winfx/2006/xaml/workflow";
        public const string XamlNamespace = "http://schemas.microsoft.com/winfx/2006/xaml";
        public static readonly DependencyProperty XClassProperty = new DependencyProperty("Class", typeof(WorkflowMarkupSerializer));

        public WorkflowMarkupSerializer() { }

        protected internal virtual bool CanSerializeToString(WorkflowMarkupSerializationManager serializationManager, object value)
        {
            if (value == null) return false;
            var converter = TypeDescriptor.GetConverter(value.GetType());
            return value is string || value is Type || (converter.CanConvertTo(typeof(string)) && converter.CanConvertFrom(typeof(string)));
        }

        protected internal virtual string SerializeToString(WorkflowMarkupSerializationManager serializationManager, object value)
        {
            if (value is string s) return s;
            if (value is Type t) return t.AssemblyQualifiedName;
            return TypeDescriptor.GetConverter(value.GetType()).ConvertToInvariantString(value);
        }

        protected internal virtual object DeserializeFromString(WorkflowMarkupSerializationManager serializationManager, Type propertyType, string value)
        {
            if (propertyType == typeof(string) || propertyType == typeof(object)) return value;
            if (propertyType == typeof(Type)) return Type.GetType(value);
            return TypeDescriptor.GetConverter(propertyType).ConvertFromInvariantString(value);
        }

        public void Serialize(XmlWriter writer, object obj) => Serialize(new System.ComponentModel.Design.Serialization.DesignerSerializationManager(), writer, obj);

        public void Serialize(IDesignerSerializationManager serializationManager, XmlWriter writer, object obj)
        {
            var prefixes = new Dictionary<string, string>();
            var manager = new WorkflowMarkupSerializationManager(serializationManager);
            // Prefixes ta0, ta1... go to the namespaces in the order the steps first use them, the
            // root's last (a script's first step, its description, gives ta0).
            if (obj is CompositeActivity composite)
                foreach (Activity child in composite.Activities) Write(manager, child, prefixes);
            var root = Write(manager, obj, prefixes);
            foreach (var p in prefixes) root.Add(new XAttribute(XNamespace.Xmlns + p.Value, p.Key));
            root.Add(new XAttribute(XNamespace.Xmlns + "x", XamlNamespace));
            root.Add(new XAttribute("xmlns", WorkflowNamespace));
            if (obj is DependencyObject d && d.GetValue(XClassProperty) != null)
            {
                var xclass = d.GetValue(XClassProperty);
                root.Add(new XAttribute(XName.Get("Class", XamlNamespace), xclass is Type t ? t.FullName : xclass.ToString()));
            }
            root.WriteTo(writer);
            writer.Flush();
        }

        static XNamespace NamespaceOf(Type type, Dictionary<string, string> prefixes)
        {
            var asm = type.Assembly.GetName().Name;
            if (asm.StartsWith("System.Workflow.")) return WorkflowNamespace;
            var uri = "clr-namespace:" + type.Namespace + ";Assembly=" + asm;
            if (!prefixes.ContainsKey(uri)) prefixes[uri] = "ta" + prefixes.Count;
            return uri;
        }

        /// <summary>The serializer for a value's type named by its [DesignerSerializer(..., typeof(WorkflowMarkupSerializer))].</summary>
        static WorkflowMarkupSerializer SerializerFor(Type type)
        {
            foreach (DesignerSerializerAttribute a in type.GetCustomAttributes(typeof(DesignerSerializerAttribute), true))
                if (a.SerializerBaseTypeName != null && a.SerializerBaseTypeName.StartsWith(typeof(WorkflowMarkupSerializer).FullName))
                {
                    var t = Type.GetType(a.SerializerTypeName) ?? type.Assembly.GetType(a.SerializerTypeName.Split(',')[0]);
                    if (t != null) return (WorkflowMarkupSerializer)Activator.CreateInstance(t);
                }
            return new WorkflowMarkupSerializer();
        }

        static IEnumerable<PropertyDescriptor> Serializable(object obj)
        {
            foreach (PropertyDescriptor p in TypeDescriptor.GetProperties(obj))
            {
                if (p.SerializationVisibility == DesignerSerializationVisibility.Hidden || p.Name == "Name") continue;
                if (p.ComponentType == typeof(DependencyObject)) continue;
                if (p.IsReadOnly && p.SerializationVisibility != DesignerSerializationVisibility.Content) continue;
                yield return p;
            }
        }

        XElement Write(WorkflowMarkupSerializationManager manager, object obj, Dictionary<string, string> prefixes)
        {
            var type = obj.GetType();
            var ns = NamespaceOf(type, prefixes);
            var e = new XElement(ns + type.Name);
            if (obj is Activity a && a.Name != null) e.Add(new XAttribute(XName.Get("Name", XamlNamespace), a.Name));
            foreach (var p in Serializable(obj))
            {
                if (p.Name == "Activities" && obj is CompositeActivity) continue;
                object value;
                try { value = p.GetValue(obj); } catch { continue; }
                if (value == null) continue;
                var def = (DefaultValueAttribute)p.Attributes[typeof(DefaultValueAttribute)];
                if (def != null && Equals(def.Value, value)) continue;
                var serializer = SerializerFor(value.GetType());
                if (!(value is IList) && serializer.CanSerializeToString(manager, value))
                {
                    e.Add(new XAttribute(p.Name, serializer.SerializeToString(manager, value)));
                    continue;
                }
                var pe = new XElement(ns + (type.Name + "." + p.Name));
                if (value is IList list)
                {
                    foreach (var item in list)
                        if (item != null) pe.Add(Write(manager, item, prefixes));
                }
                else if (value.GetType().GetConstructor(Type.EmptyTypes) != null)
                    pe.Add(Write(manager, value, prefixes));
                else continue;
                e.Add(pe);
            }
            if (obj is CompositeActivity c)
                foreach (Activity child in c.Activities) e.Add(Write(manager, child, prefixes));
            return e;
        }

        public object Deserialize(XmlReader reader) => Deserialize(new System.ComponentModel.Design.Serialization.DesignerSerializationManager(), reader);

        public object Deserialize(IDesignerSerializationManager serializationManager, XmlReader reader)
        {
            var manager = new WorkflowMarkupSerializationManager(serializationManager);
            try
            {
                var root = XElement.Load(reader, LoadOptions.SetLineInfo);
                var obj = Activator.CreateInstance(ResolveType(root.Name, null));
                Read(manager, obj, root);
                var xclass = root.Attribute(XName.Get("Class", XamlNamespace));
                if (xclass != null && obj is DependencyObject d) d.SetValue(XClassProperty, xclass.Value);
                return obj;
            }
            catch (Exception ex)
            {
                var error = ex as WorkflowMarkupSerializationException ?? new WorkflowMarkupSerializationException(ex.Message, ex);
                if (serializationManager == null) throw error;
                try { serializationManager.ReportError(error); }
                catch (InvalidOperationException) { throw error; }
                return null;
            }
        }

        /// <summary>Loads a markup's root element onto an existing root activity (the compiled
        /// class's constructor does this with the markup it was compiled from).</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void LoadInto(Activity target, string markup, string[] references)
        {
            var root = XElement.Parse(markup);
            new WorkflowMarkupSerializer().Read(new WorkflowMarkupSerializationManager(null), target, root, references);
        }

        internal static Type ResolveType(XName name, string[] references)
        {
            var uri = name.NamespaceName;
            Type type = null;
            if (uri == WorkflowNamespace)
            {
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                    if (asm.GetName().Name.StartsWith("System.Workflow.") && (type = asm.GetTypes().FirstOrDefault(t => t.Name == name.LocalName && t.IsPublic)) != null)
                        return type;
            }
            else if (uri.StartsWith("clr-namespace:"))
            {
                var parts = uri.Substring("clr-namespace:".Length).Split(';');
                var ns = parts[0];
                // Assembly=Name or Assembly=Name, Version=..., Culture=..., PublicKeyToken=...
                var asmName = parts.Length > 1 ? parts[1].Substring(parts[1].IndexOf('=') + 1).Split(',')[0].Trim() : null;
                var full = ns + "." + name.LocalName;
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                    if ((asmName == null || asm.GetName().Name == asmName) && (type = asm.GetType(full)) != null)
                        return type;
                if (references != null)
                    foreach (var path in references)
                        if (!string.IsNullOrEmpty(path) && System.IO.Path.GetFileNameWithoutExtension(path) == asmName && System.IO.File.Exists(path)
                            && (type = Assembly.LoadFrom(path).GetType(full)) != null)
                            return type;
                if (asmName != null && (type = Type.GetType(full + ", " + asmName)) != null) return type;
            }
            throw new WorkflowMarkupSerializationException(string.Format("Could not resolve type '{0}' in namespace '{1}'.", name.LocalName, uri));
        }

        void Read(WorkflowMarkupSerializationManager manager, object obj, XElement e, string[] references = null)
        {
            var props = TypeDescriptor.GetProperties(obj);
            foreach (var at in e.Attributes())
            {
                if (at.IsNamespaceDeclaration) continue;
                if (at.Name.NamespaceName == XamlNamespace)
                {
                    if (at.Name.LocalName == "Name" && obj is Activity a) a.Name = at.Value;
                    continue;
                }
                var p = props[at.Name.LocalName];
                if (p == null) throw new WorkflowMarkupSerializationException(string.Format("'{0}' has no property '{1}'.", obj.GetType().Name, at.Name.LocalName));
                // Of the markup extensions, only {x:Null} is recognised here. Others, such as
                // {ActivityBind ...}, reach the type converter as plain text, while Windows
                // Workflow Foundation 3 evaluates them into objects.
                p.SetValue(obj, at.Value == "{x:Null}" ? null : SerializerFor(p.PropertyType).DeserializeFromString(manager, p.PropertyType, at.Value));
            }
            foreach (var child in e.Elements())
            {
                var dot = child.Name.LocalName.IndexOf('.');
                if (dot >= 0)
                {
                    var p = props[child.Name.LocalName.Substring(dot + 1)];
                    if (p == null) continue;
                    // An x:Array element holds the items of an array or list property.
                    var itemElements = child.Elements().Count() == 1 && child.Elements().First().Name == XName.Get("Array", XamlNamespace)
                        ? child.Elements().First().Elements() : child.Elements();
                    var items = itemElements.Select(ce => ReadObject(manager, ce, references)).ToList();
                    var current = p.GetValue(obj);
                    if (p.PropertyType.IsArray && !p.IsReadOnly)
                    {
                        var array = Array.CreateInstance(p.PropertyType.GetElementType(), items.Count);
                        for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
                        p.SetValue(obj, array);
                    }
                    else if (current is IList list && !(current is Array))
                    {
                        list.Clear();
                        foreach (var item in items) list.Add(item);
                    }
                    else if (typeof(IList).IsAssignableFrom(p.PropertyType) && !p.IsReadOnly)
                    {
                        var l = (IList)Activator.CreateInstance(p.PropertyType);
                        foreach (var item in items) l.Add(item);
                        p.SetValue(obj, l);
                    }
                    else if (items.Count > 0 && !p.IsReadOnly) p.SetValue(obj, items[0]);
                }
                else if (obj is CompositeActivity c)
                    c.Activities.Add((Activity)ReadObject(manager, child, references));
            }
        }

        object ReadObject(WorkflowMarkupSerializationManager manager, XElement e, string[] references)
        {
            var obj = Activator.CreateInstance(ResolveType(e.Name, references));
            Read(manager, obj, e, references);
            return obj;
        }
    }
}
