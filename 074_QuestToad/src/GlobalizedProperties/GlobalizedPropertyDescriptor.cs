using System;
using System.ComponentModel;
using System.Reflection;
using Quest.Toad.Util;

namespace Quest.Toad.GlobalizedProperties
{
	/// <summary>
	/// Wraps a property of a GlobalizedObject for the property grid: its GlobalizedName as display
	/// name (through Global.GetString), its PropertyOrder as sort order, a forced read-only state
	/// and the error last recorded for it.
	/// </summary>
	public class GlobalizedPropertyDescriptor : PropertyDescriptor
	{
		private readonly GlobalizedObject globalizedObject;
		private readonly PropertyDescriptor basePropertyDescriptor;
		private bool forceReadOnly;
		private Exception exception;

		public GlobalizedPropertyDescriptor(GlobalizedObject globalizedObject, PropertyDescriptor basePropertyDescriptor)
			: base(basePropertyDescriptor)
		{
			this.globalizedObject = globalizedObject;
			this.basePropertyDescriptor = basePropertyDescriptor;
		}

		/// <summary>Replaces the property's attributes (a filter descriptor adds its own).</summary>
		protected void SetAttributes(Attribute[] attributes)
		{
			AttributeArray = attributes;
		}

		public GlobalizedObject GlobalizedObject
		{
			get { return globalizedObject; }
		}

		public PropertyDescriptor BasePropertyDescriptor
		{
			get { return basePropertyDescriptor; }
		}

		/// <summary>The error recorded for the property's last value, or null.</summary>
		public Exception Exception
		{
			get { return exception; }
			set { exception = value; }
		}

		public void SetForceReadOnly(bool value)
		{
			forceReadOnly = value;
		}

		/// <summary>The PropertyOrder of the property; properties without one come after those with one.</summary>
		public int SortOrder
		{
			get
			{
				PropertyOrderAttribute order = (PropertyOrderAttribute)Attributes[typeof(PropertyOrderAttribute)];
				return order != null ? order.Order : 10000;
			}
		}

		public override string DisplayName
		{
			get
			{
				GlobalizedNameAttribute name = (GlobalizedNameAttribute)Attributes[typeof(GlobalizedNameAttribute)];
				return name != null
					? Global.GetString(FindAttributeType(ComponentType, Name, typeof(GlobalizedNameAttribute)), name.Value)
					: base.DisplayName;
			}
		}

		public override string Description
		{
			get
			{
				GlobalizedDescriptionAttribute description = (GlobalizedDescriptionAttribute)Attributes[typeof(GlobalizedDescriptionAttribute)];
				return description != null
					? Global.GetString(FindAttributeType(ComponentType, Name, typeof(GlobalizedDescriptionAttribute)), description.Value)
					: base.Description;
			}
		}

		public override string Category
		{
			get
			{
				GlobalizedCategoryAttribute category = (GlobalizedCategoryAttribute)Attributes[typeof(GlobalizedCategoryAttribute)];
				return category != null
					? Global.GetString(FindAttributeType(ComponentType, Name, typeof(GlobalizedCategoryAttribute)), category.Category)
					: base.Category;
			}
		}

		/// <summary>
		/// The class (of type and its bases) whose member declares the attribute: the text of the
		/// attribute is looked up under that class.
		/// </summary>
		public static Type FindAttributeType(Type type, string memberName, Type attributeType)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				foreach (MemberInfo member in t.GetMember(memberName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly))
				{
					if (member.IsDefined(attributeType, false))
					{
						return t;
					}
				}
			}
			return type;
		}

		public override Type ComponentType
		{
			get { return basePropertyDescriptor.ComponentType; }
		}

		public override bool IsReadOnly
		{
			get { return forceReadOnly || basePropertyDescriptor.IsReadOnly; }
		}

		public override Type PropertyType
		{
			get { return basePropertyDescriptor.PropertyType; }
		}

		public override bool CanResetValue(object component)
		{
			return basePropertyDescriptor.CanResetValue(component);
		}

		public override object GetValue(object component)
		{
			return basePropertyDescriptor.GetValue(component);
		}

		public override void ResetValue(object component)
		{
			basePropertyDescriptor.ResetValue(component);
		}

		public override void SetValue(object component, object value)
		{
			basePropertyDescriptor.SetValue(component, value);
		}

		public override bool ShouldSerializeValue(object component)
		{
			return basePropertyDescriptor.ShouldSerializeValue(component);
		}
	}
}
