/*
 * Reads attributes placed on enum fields: script strings, values of a caller-chosen
 * StringValueAttribute subtype, and globalized display names. Each helper walks the enum's public
 * static fields with reflection and converts the given value and each field to int. It then
 * matches fields by exact value or, for [Flags] enums, by bit inclusion. The enum must therefore
 * have an int-compatible underlying type, because each field value is unboxed directly as int.
 */
using System;
using System.Text;
using System.Drawing.Design;
using System.Collections.Generic;
using System.Reflection;

namespace Quest.Compare.General.Sys
{
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
	public sealed class GlobalizedNameAttribute : Attribute
	{
        private string resourceValue = "";

		public GlobalizedNameAttribute(string value)
		{
			this.resourceValue = value;			
		}

        public string Value
		{
			get {return this.resourceValue;}
			set {this.resourceValue = value;}
		}
	}

	public static class AttributesUtils
	{
		#region Methods
		
		/// <summary>
		/// Returns the first matching field's ScriptString, or an empty string when no field with
		/// that value carries one.
		/// </summary>
		public static string GetScriptString(Enum eValue)
		{
			string sValue = string.Empty;
			Type EnumType = eValue.GetType();
			int nValue = Convert.ToInt32(eValue);

			foreach ( FieldInfo fi in EnumType.GetFields())
			{
				if (fi.IsStatic && !fi.IsSpecialName)
				{
					// The filter on static, non-special-name fields skips the enum's instance
					// value__ field, which leaves only the declared members.
					int nFieldValue = (int)fi.GetValue(null);
					if (nFieldValue == nValue)
					{
						ScriptStringAttribute[] attrs = (ScriptStringAttribute[]) fi.GetCustomAttributes(typeof(ScriptStringAttribute), false);
						if (attrs.Length > 0)
						{
							sValue = attrs[0].Value;
							break;
						}
					}
				}
			}
			return sValue;
		}
		
		/// <summary>
		/// Same lookup as GetScriptString, but for any attribute deriving from
		/// StringValueAttribute, chosen by the caller.
		/// </summary>
		public static string GetStringValueAttributeValue<TAttribute>(Enum eValue)
            where TAttribute : Quest.Compare.General.SysInterfaces.StringValueAttribute
		{
			string sValue = string.Empty;
			Type EnumType = eValue.GetType();
			int nValue = Convert.ToInt32(eValue);

			foreach (FieldInfo fi in EnumType.GetFields())
			{
				if (fi.IsStatic && !fi.IsSpecialName)
				{
					int nFieldValue = (int)fi.GetValue(null);
					if (nFieldValue == nValue)
					{
						TAttribute[] attrs = (TAttribute[])fi.GetCustomAttributes(typeof(TAttribute), false);
						if (attrs.Length > 0)
						{
							sValue = attrs[0].Value;
							break;
						}
					}
				}
			}
			return sValue;
		}

		/// <summary>
		/// For a [Flags] value, collects the script string of every field whose bits are all set in
		/// the value. For example, fields 1 and 4 both match the value 5. A zero-valued field
		/// matches any flags value, since 0 &amp; n == 0. The result is never empty: it becomes a
		/// single empty string when nothing matched.
		/// </summary>
		public static string[] GetScriptStringsArray(Enum eValue)
		{
			List<string> list = new List<string>();
			Type EnumType = eValue.GetType();
			bool bMultiple = false;
			
			// We have to check if the enumeration supports multiple values
			object[] ObjArray = EnumType.GetCustomAttributes(typeof(FlagsAttribute), false);
			bMultiple = ObjArray.Length > 0;
			
			int nValue = Convert.ToInt32(eValue);
			foreach ( FieldInfo fi in EnumType.GetFields())
			{
				if (fi.IsStatic && !fi.IsSpecialName)
				{
					int nFieldValue = (int)fi.GetValue(null);
					if (nFieldValue == nValue || (bMultiple && (nFieldValue & nValue) == nFieldValue))
					{
						// ok we are ready to add
						ScriptStringAttribute[] attrs = (ScriptStringAttribute[]) fi.GetCustomAttributes(typeof(ScriptStringAttribute), false);
						if (attrs.Length > 0)
						{
							list.Add(attrs[0].Value);
						}
						if (!bMultiple)
							break;
					}
				}
			}
			if (list.Count == 0)
				list.Add(string.Empty);

			return list.ToArray();
		}
		
		/// <summary>
		/// Builds a display name by joining the resource strings of matching fields with ", ". A
		/// matching field without GlobalizedName contributes its own field name. If no field
		/// matched, the method falls back to Enum.GetName.
		/// </summary>
		public static string GetGlobalizedName(Enum eValue)
		{
			Type EnumType = eValue.GetType();
			StringBuilder sb = new StringBuilder();
			bool bGlobalized = false;
			// If the type is flag then we have to include all the flags
			bool bFlag = EnumType.GetCustomAttributes(typeof(FlagsAttribute), false).Length > 0; 
			int nValue = Convert.ToInt32(eValue);

			foreach (FieldInfo fi in eValue.GetType().GetFields())
			{
				if (fi.IsStatic && !fi.IsSpecialName)
				{
				    int nFieldValue = (int)fi.GetValue(null);
				    // testing for nFieldValue != 0 to keep from getting empty strings
				    if (nFieldValue == nValue || (bFlag && ((nFieldValue & nValue) == nFieldValue)) && nFieldValue != 0)
				    {
						bool bHaveGlobalized = false;
						foreach (Attribute attr in fi.GetCustomAttributes(true))
						{
						    if (attr is GlobalizedNameAttribute)
						    {
								if(sb.Length>0)
									sb.Append(", ");
							    // The attribute's Value is used as a resource key passed to
							    // Resources.GetResString, not shown as text directly.
							    sb.Append(Resources.GetResString(((GlobalizedNameAttribute)attr).Value));
							    bHaveGlobalized = bGlobalized = true;
						    }
						}
						if (!bHaveGlobalized)
							sb.Append(fi.Name);
						bGlobalized = true;
						
						if (!bFlag)
							break;
					}
				}
			}

			return bGlobalized ? sb.ToString() : Enum.GetName(eValue.GetType(), eValue);
		}
	    #endregion
	}

	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
	public class ScriptStringAttribute : System.Attribute
	{
        private string _sValue = string.Empty;
		
		public ScriptStringAttribute(string sScriptString) 
		{
			_sValue = sScriptString;
		}

        public string Value
        {
            get { return _sValue; }
        }
	}
}
