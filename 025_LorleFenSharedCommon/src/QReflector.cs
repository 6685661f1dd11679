/*
 * Builds a text listing of an object's readable public and non-public instance properties as "name
 * = value" lines under a "Properties:" header; the two shorter overloads forward to the full one
 * with no indenting and nothing omitted.
 */
using System;
using System.Text;
using System.Reflection;
using System.Diagnostics;

namespace LorleFen.Shared.Common
{
	public class QReflector
	{

		#region " GetPropertiesOfObject methoods"
		public static string GetPropertyValuesOfObject(object obj)
		{
			return GetPropertyValuesOfObject(obj, false, null);
		}

		public static string GetPropertyValuesOfObject(object obj, bool autoIndent)
		{
			return GetPropertyValuesOfObject(obj, autoIndent, null);
		}

		public static string GetPropertyValuesOfObject(object obj, bool autoIndent, params string[] propertyNamesToOmit)
		{
			// Each earlier stack frame running this same overload adds one tab, so a call made
			// once from inside another listing gets depth 2 and two tabs.
			int depth = 1;
			if (autoIndent)
			{
				// Add an extra tab for each occurance of this method within the current stack.  
				//  This gives an illusion of subsequent properties being properties of the current property.
				StackTrace stackTrace = new StackTrace();
				StackFrame frame = stackTrace.GetFrame(0);
				MethodBase method = frame.GetMethod();
				for (int i = 1; i < stackTrace.FrameCount; ++i)
				{
					frame = stackTrace.GetFrame(i);
					if (frame.GetMethod() == method)
						++depth;
				}
			}
			
			string indent = "".PadLeft(depth, '\t');
			StringBuilder propertyValues = new StringBuilder();
			propertyValues.Append(indent + "Properties:\r\n");
			foreach (PropertyInfo propertyInfo in obj.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				// A null list omits nothing; names must match exactly.
				if (propertyNamesToOmit == null || Array.IndexOf(propertyNamesToOmit, propertyInfo.Name) <= -1)
				{
					if (propertyInfo.CanRead)
					{
						// Trailing line breaks are trimmed so a multi-line value, such as a nested
						// listing, leaves no blank line.
						string propertiesValue = Convert.ToString(propertyInfo.GetValue(obj, null)).TrimEnd(new char[] { '\r', '\n' });
						propertyValues.AppendLine(string.Format(indent + "{0} = {1}",propertyInfo.Name, propertiesValue));
					}
				}
			}
			return propertyValues.ToString().TrimEnd(new char[] { '\r', '\n' });
		}

		#endregion
	}
}
