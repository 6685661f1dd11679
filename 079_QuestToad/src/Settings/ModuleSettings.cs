using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.Serialization;
using Quest.Toad.Plugin;

namespace Quest.Toad.Settings
{
	/// <summary>
	/// Base of the settings objects of the modules. The host keeps one instance per type and
	/// stores each in its own file; the values are written field by field, so a stored file that
	/// lacks a newer field, or holds one that was removed, still loads.
	/// </summary>
	[Serializable]
	public abstract class ModuleSettings : ISerializable
	{
		protected ModuleSettings()
		{
		}

		/// <summary>
		/// Deserialization constructor: restores the stored fields; the others keep their
		/// initial values.
		/// </summary>
		protected ModuleSettings(SerializationInfo sinfo, StreamingContext context)
		{
			CustomDeserializer(this, sinfo, context);
		}

		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			CustomSerializer(this, info, context);
		}

		/// <summary>
		/// The shared settings object of the given type, from the host (created with its
		/// defaults on first use).
		/// </summary>
		public static ModuleSettings GetInstance(Type type)
		{
			return (ModuleSettings)PluginImplementation.ModuleSettingsFetch(type);
		}

		/// <summary>
		/// Value of the named property of the settings object of the given type; a null type
		/// means the application settings.
		/// </summary>
		public static object GetSetting(Type type, string name)
		{
			object settings = PluginImplementation.ModuleSettingsFetch(type);
			PropertyInfo pi = settings.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
			return pi.GetValue(settings, null);
		}

		/// <summary>
		/// Writes every serializable field of obj (its own and its base classes') under the
		/// field's name.
		/// </summary>
		public static void CustomSerializer(object obj, SerializationInfo sinfo, StreamingContext context)
		{
			foreach (FieldInfo fi in SerializableFields(obj.GetType()).Values)
			{
				object value = fi.GetValue(obj);
				// A date is written as its binary value: Mono's SOAP formatter cannot read back
				// the dates it writes.
				if (value is DateTime)
					sinfo.AddValue(fi.Name, ((DateTime)value).ToBinary());
				// Mono can't serialize a synchronized Hashtable's wrapper: its contents are written,
				// and the deserializer wraps them again.
				else if (value is Hashtable && ((Hashtable)value).IsSynchronized)
					sinfo.AddValue(fi.Name, new Hashtable((Hashtable)value), fi.FieldType);
				// An enum is written as its name: Mono's SOAP formatter reads an enum back as its
				// first member.
				else if (fi.FieldType.IsEnum)
					sinfo.AddValue(fi.Name, value.ToString());
				// A decimal is written as text: Mono's SOAP formatter reads a decimal back as 0.
				else if (fi.FieldType == typeof(decimal))
					sinfo.AddValue(fi.Name, ((decimal)value).ToString(CultureInfo.InvariantCulture));
				else if (value == null || value.GetType().IsSerializable)
					sinfo.AddValue(fi.Name, value, fi.FieldType);
			}
		}

		/// <summary>
		/// Restores the fields that sinfo holds; fields it lacks keep their values.
		/// </summary>
		public static void CustomDeserializer(object obj, SerializationInfo sinfo, StreamingContext context)
		{
			Dictionary<string, FieldInfo> fields = SerializableFields(obj.GetType());
			foreach (SerializationEntry entry in sinfo)
			{
				FieldInfo fi;
				if (!fields.TryGetValue(entry.Name, out fi))
					continue;
				try
				{
					if (fi.FieldType == typeof(DateTime))
						fi.SetValue(obj, DateTime.FromBinary(sinfo.GetInt64(entry.Name)));
					else if (fi.FieldType == typeof(Hashtable) && fi.GetValue(obj) is Hashtable && ((Hashtable)fi.GetValue(obj)).IsSynchronized)
						fi.SetValue(obj, Hashtable.Synchronized((Hashtable)sinfo.GetValue(entry.Name, fi.FieldType)));
					else if (fi.FieldType.IsEnum)
						fi.SetValue(obj, Enum.Parse(fi.FieldType, sinfo.GetString(entry.Name)));
					else if (fi.FieldType == typeof(decimal))
						fi.SetValue(obj, decimal.Parse(sinfo.GetString(entry.Name), CultureInfo.InvariantCulture));
					else
						fi.SetValue(obj, sinfo.GetValue(entry.Name, fi.FieldType));
				}
				catch (InvalidCastException)
				{
				}
				catch (FormatException)
				{
				}
			}
		}

		/// <summary>
		/// Saves this module's settings now, rather than at the program's exit.
		/// </summary>
		public void Save()
		{
			PluginImplementation.SaveModuleSettingsFetch(GetType());
		}

		private static bool IsBehindNonSerializedProperty(Type type, FieldInfo field)
		{
			PropertyInfo property = type.GetProperty(field.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly | BindingFlags.IgnoreCase);
			return property != null && property.IsDefined(typeof(NonSerializedPropertyAttribute), true);
		}

		private static Dictionary<string, FieldInfo> SerializableFields(Type type)
		{
			Dictionary<string, FieldInfo> fields = new Dictionary<string, FieldInfo>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo fi in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (fi.IsNotSerialized || typeof(Delegate).IsAssignableFrom(fi.FieldType) || fields.ContainsKey(fi.Name) || IsBehindNonSerializedProperty(t, fi))
						continue;
					fields.Add(fi.Name, fi);
				}
			}
			return fields;
		}
	}
}
