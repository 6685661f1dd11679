using System;

namespace Quest.Toad.ServiceManager
{
	/// <summary>
	/// A defined service: its factory's type path, the running service the factory made, the XML
	/// it was made from (as saved) and its ID, which connections name to use it.
	/// </summary>
	public class Service
	{
		private readonly string typePath;
		private readonly IService serviceDefinition;
		private readonly string xml;
		private readonly int id;

		public Service(string typePath, IService serviceDefinition, string xml, int id)
		{
			this.typePath = typePath;
			this.serviceDefinition = serviceDefinition;
			this.xml = xml;
			this.id = id;
		}

		public string TypePath
		{
			get { return typePath; }
		}

		public IService ServiceDefinition
		{
			get { return serviceDefinition; }
		}

		public string Xml
		{
			get { return xml; }
		}

		public int ID
		{
			get { return id; }
		}
	}
}
