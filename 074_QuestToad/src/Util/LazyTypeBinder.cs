using System;
using System.Reflection;
using System.Runtime.Serialization;

namespace Quest.Toad.Util
{
	/// <summary>
	/// Finds the types of stored settings and documents by assembly simple name among the
	/// assemblies loaded so far (plug-ins load late), so a file written by another build or
	/// version still reads back.
	/// </summary>
	public sealed class LazyTypeBinder : SerializationBinder
	{
		public override Type BindToType(string assemblyName, string typeName)
		{
			string simpleName = new AssemblyName(assemblyName).Name;
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (assembly.GetName().Name == simpleName)
				{
					Type type = assembly.GetType(typeName);
					if (type != null)
						return type;
				}
			}
			return Type.GetType(typeName + ", " + assemblyName);
		}
	}
}
