using System;
using System.IO;
using System.Reflection;
using System.Xml;
using Quest.Toad.Util.Facilities;

namespace Quest.Toad.Util
{
	/// <summary>
	/// An implementation offered by a plug-in's facility file: its class (in the assembly the
	/// file names, relative to the file), an optional parameter and description. The class is
	/// loaded, and one shared instance made, on first use.
	/// </summary>
	public sealed class Facility : IComparable
	{
		private readonly FacilityAddress address;
		private readonly FacilityGroup parent;
		private readonly string className;
		private readonly string assemblyFile;
		private readonly string parameter;
		private readonly bool isDefault;
		private string description;
		private Type implementationType;
		private object instance;

		public Facility(XmlElement elem, string relativePath, FacilityGroup parent)
		{
			this.parent = parent;
			address = new FacilityAddress(elem.GetAttribute("Type"), elem.GetAttribute("Name"));
			className = elem.GetAttribute("Class");
			if (elem.HasAttribute("Assembly"))
				assemblyFile = System.IO.Path.Combine(relativePath, elem.GetAttribute("Assembly"));
			parameter = elem.HasAttribute("Parameter") ? elem.GetAttribute("Parameter") : null;
			description = elem.HasAttribute("Description") ? elem.GetAttribute("Description") : null;
			isDefault = elem.GetAttribute("Default") == "Yes";
		}

		public FacilityAddress Address { get { return address; } }
		public string Name { get { return address.Name; } }
		public string Type { get { return address.Type; } }
		public FacilityGroup Parent { get { return parent; } }
		public string ClassName { get { return className; } }
		public string Parameter { get { return parameter; } }
		public bool Default { get { return isDefault; } }
		public bool Signed { get; set; }

		public string Description
		{
			get { return description ?? Name; }
			set { description = value; }
		}

		/// <summary>"GroupType:GroupName/.../Type:Name".</summary>
		public string Path
		{
			get
			{
				string parentPath = parent != null ? parent.Path : null;
				return string.IsNullOrEmpty(parentPath) ? address.ToString() : parentPath + "/" + address;
			}
		}

		public bool Loaded
		{
			get { return implementationType != null; }
		}

		/// <summary>The class, loaded from its assembly (ToadCore's when the file names none).</summary>
		public Type ImplementationType
		{
			get
			{
				if (implementationType == null)
					Load();
				return implementationType;
			}
		}

		public void Load()
		{
			if (implementationType != null)
				return;
			Assembly assembly = assemblyFile != null
				? Global.AssemblyLoader.LoadAssembly(new FileInfo(assemblyFile).FullName, true)
				: typeof(Facility).Assembly;
			if (assembly == null)
				throw new FileNotFoundException(string.Format("Facility {0}: assembly {1} not loaded", Path, assemblyFile));
			implementationType = assembly.GetType(className, true);
		}

		/// <summary>A new object of the class.</summary>
		public object CreateInstance()
		{
			return Activator.CreateInstance(ImplementationType);
		}

		/// <summary>The shared object of the class.</summary>
		public object Instance
		{
			get
			{
				if (instance == null)
					instance = CreateInstance();
				return instance;
			}
		}

		/// <summary>Facilities sort by their address (type, then name).</summary>
		public int CompareTo(object obj)
		{
			return address.CompareTo(((Facility)obj).address);
		}

		public override string ToString()
		{
			return Description;
		}
	}
}
