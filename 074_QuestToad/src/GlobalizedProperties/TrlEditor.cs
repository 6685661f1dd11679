using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using Quest.Toad.Trl;

namespace Quest.Toad.GlobalizedProperties
{
	/// <summary>
	/// Drop-down editor of a property marked [TrlEditor(context, ...)]: lists the objects of the
	/// context property (an object's children of the given type and path, or a list of objects),
	/// shown as the display type says. A change is handed on to the properties whose context is
	/// the property changed (Linker ones follow it to the same-named object).
	/// </summary>
	public sealed class TrlEditor : BaseListEditor
	{
		private static object GetContext(string contextName, object component)
		{
			if (component == null || string.IsNullOrEmpty(contextName))
				return null;
			PropertyInfo pi = component.GetType().GetProperty(contextName);
			return pi == null ? null : pi.GetValue(component, null);
		}

		/// <summary>The context the attribute names on the component: an object or a list of objects.</summary>
		public static object GetContextTrl(TrlEditorAttribute attribute, object component)
		{
			return attribute == null ? null : GetContext(attribute.Context, component);
		}

		/// <summary>The objects offered: a list as it is, else the children (of type, below path) of the object.</summary>
		private static TrlCollection Children(object context, string type, string path)
		{
			TrlCollection list = context as TrlCollection;
			if (list != null)
				return list;
			ITrl trl = context as ITrl;
			if (trl == null)
				return new TrlCollection();
			if (!string.IsNullOrEmpty(type))
			{
				TrlParser parser = new TrlParser(trl);
				parser.Type = type;
				trl = parser.CreateTrl(trl.Connection);
			}
			if (!string.IsNullOrEmpty(path) && trl != null)
				trl = TrlScheme.CreateTrl(trl.Location.TrimEnd('/') + path, trl.Connection);
			ITrlList children = trl as ITrlList;
			return children != null ? children.GetTrls() : new TrlCollection();
		}

		private static string DisplayName(ITrl trl, TrlDisplayType displayType)
		{
			switch (displayType)
			{
				case TrlDisplayType.Description:
					return trl.Description;
				case TrlDisplayType.ObjectName:
					return TrlScheme.ObjectName(trl);
				case TrlDisplayType.Database:
					return trl.Parser.Schema ?? trl.Name;
				case TrlDisplayType.NameComment:
					return string.IsNullOrEmpty(trl.Description) || trl.Description == trl.Name ? trl.Name : trl.Name + " (" + trl.Description + ")";
				default:
					return trl.Name;
			}
		}

		private static ArrayList Items(TrlCollection trls, TrlDisplayType displayType)
		{
			ArrayList items = new ArrayList();
			foreach (ITrl trl in trls)
				items.Add(new ListItem(DisplayName(trl, displayType), trl));
			return items;
		}

		/// <summary>The objects a [TrlCollectionEditor] property offers.</summary>
		public static ArrayList GetItems(TrlCollectionEditorAttribute attribute, ITypeDescriptorContext context)
		{
			return Items(Children(GetContext(attribute.Context, context.Instance), attribute.Type, attribute.Path), attribute.DisplayType);
		}

		private static TrlEditorAttribute Attribute(PropertyDescriptor descriptor)
		{
			return descriptor == null ? null : (TrlEditorAttribute)descriptor.Attributes[typeof(TrlEditorAttribute)];
		}

		protected override ArrayList GetItems(ITypeDescriptorContext context, object value)
		{
			TrlEditorAttribute attribute = Attribute(context.PropertyDescriptor);
			if (attribute == null)
				return new ArrayList();
			return Items(Children(GetContextTrl(attribute, context.Instance), attribute.Type, attribute.Path), attribute.DisplayType);
		}

		protected override bool CompareItem(object value, object item)
		{
			ITrl trl = value as ITrl;
			ListItem listItem = item as ListItem;
			return trl != null && listItem != null && listItem.Value is ITrl && ((ITrl)listItem.Value).Location == trl.Location;
		}

		protected override object ApplyItem(ITypeDescriptorContext context, object item)
		{
			object value = ((ListItem)item).Value;
			context.PropertyDescriptor.SetValue(context.Instance, value);
			if (context.Instance != null)
				PropogateChange(context, context.PropertyDescriptor.Name, context.Instance.GetType().GetProperties());
			return value;
		}

		/// <summary>
		/// Hands a change of the property on: the Linker properties whose context it is take the
		/// object of the same name in the new context (or none), and so on down; the object's
		/// properties are then shown again.
		/// </summary>
		public static void PropogateChange(ITypeDescriptorContext context, string propertyName, PropertyInfo[] properties)
		{
			object component = context.Instance;
			foreach (PropertyInfo pi in properties)
			{
				TrlEditorAttribute attribute = (TrlEditorAttribute)System.Attribute.GetCustomAttribute(pi, typeof(TrlEditorAttribute));
				if (attribute == null || !attribute.Linker || attribute.Context != propertyName || !pi.CanWrite)
					continue;
				ITrl old = pi.GetValue(component, null) as ITrl;
				ITrl follow = null;
				if (old != null)
				{
					foreach (ITrl trl in Children(GetContextTrl(attribute, component), attribute.Type, attribute.Path))
					{
						if (trl.Name == old.Name)
						{
							follow = trl;
							break;
						}
					}
				}
				pi.SetValue(component, follow, null);
				PropogateChange(context, pi.Name, properties);
			}
			GlobalizedObject globalized = component as GlobalizedObject;
			if (globalized != null)
				globalized.OnPropertiesUpdated(globalized, EventArgs.Empty);
		}
	}
}
