using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using Quest.Toad.ConnectionManager;
using Quest.Toad.Db;
using Quest.Toad.Util;
using Quest.Toad.Util.Iterators;

namespace Quest.Toad.ServiceManager
{
	/// <summary>
	/// The defined services, kept in Services.xml in the application data folder. Their factories
	/// are the facilities of type Service that plug-ins offer; a factory makes a service from
	/// its XML and the control that edits it.
	/// </summary>
	public sealed class ServiceManager
	{
		private const string FactoryPath = "Module/Service";
		private static ServiceManager instance;
		private readonly List<Service> services = new List<Service>();

		public event EventHandler ServicesUpdated;

		private ServiceManager()
		{
			if (!File.Exists(FileName))
				return;
			XmlDocument doc = new XmlDocument();
			doc.Load(FileName);
			foreach (XmlElement elem in doc.DocumentElement.SelectNodes("Service"))
			{
				IServiceFactory factory = GetFactory(elem.GetAttribute("Type"));
				if (factory != null)
					services.Add(new Service(elem.GetAttribute("Type"), factory.CreateService(elem), elem.OuterXml, int.Parse(elem.GetAttribute("ID"), CultureInfo.InvariantCulture)));
			}
		}

		public static ServiceManager Instance
		{
			get
			{
				if (instance == null)
					instance = new ServiceManager();
				return instance;
			}
		}

		private static string FileName
		{
			get { return Path.Combine(Global.ApplicationDataDirectory, "Services.xml"); }
		}

		public List<Service> Services
		{
			get { return services; }
		}

		/// <summary>
		/// The factories: type path and description.
		/// </summary>
		public static IEnumerable<KeyValuePair<string, string>> GetFactories()
		{
			foreach (Facility facility in FacilityFactory.GetFacilities(FactoryPath))
				yield return new KeyValuePair<string, string>(facility.Address.ToString(), facility.Description);
		}

		public static IServiceFactory GetFactory(string typePath)
		{
			foreach (Facility facility in FacilityFactory.GetFacilities(FactoryPath))
			{
				if (facility.Address.ToString() == typePath)
					return (IServiceFactory)facility.Instance;
			}
			return null;
		}

		public int GetNextID()
		{
			int id = 0;
			foreach (Service service in services)
				id = Math.Max(id, service.ID);
			return id + 1;
		}

		public void StartService(IService service)
		{
			service.Start();
			OnServicesUpdated();
		}

		public void PauseService(IService service)
		{
			service.Pause();
			OnServicesUpdated();
		}

		public void StopService(IService service)
		{
			service.Stop();
			OnServicesUpdated();
		}

		/// <summary>
		/// Closes the open connections whose server runs as part of the service (it was paused or
		/// stopped); with force, no listener can keep a connection open.
		/// </summary>
		public void CloseConnections(IService service, bool force)
		{
			foreach (Connection connection in new IterIsolate(ConnectionHierarchy.Instance.Connections))
			{
				IService other = Provider.ConnectionService(connection.ConnectOptions, false);
				if (other == null || !service.PartOfService(other))
					continue;
				if (force)
					connection.ForceClose();
				else
					connection.Close();
			}
		}

		public void SaveServices()
		{
			XmlDocument doc = new XmlDocument();
			doc.AppendChild(doc.CreateElement("Services"));
			foreach (Service service in services)
			{
				XmlDocument one = new XmlDocument();
				one.LoadXml(service.Xml);
				doc.DocumentElement.AppendChild(doc.ImportNode(one.DocumentElement, true));
			}
			doc.Save(FileName);
			OnServicesUpdated();
		}

		private void OnServicesUpdated()
		{
			if (ServicesUpdated != null)
				ServicesUpdated(this, EventArgs.Empty);
		}
	}
}
