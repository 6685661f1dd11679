using System.Security;
using Microsoft.SharePoint.Client;

namespace Quest.Toad.SharePoint
{
	/// <summary>
	/// The calls the SharePoint list export makes on a site: connect, create a list, add its
	/// fields and read them back.
	/// </summary>
	public static class SharePointUtil
	{
		public static ClientContext GetClientContext(string site)
		{
			return new ClientContext(site);
		}

		/// <summary>Creates the list with the given title from the template and returns it.</summary>
		public static List CreateList(ClientContext clientContext, string title, ListTemplateType template)
		{
			ListCreationInformation information = new ListCreationInformation();
			information.Title = title;
			information.TemplateType = (int)template;
			List list = clientContext.Web.Lists.Add(information);
			clientContext.ExecuteQuery();
			return list;
		}

		/// <summary>Adds a field of the given type, shown in the list's default view.</summary>
		public static void AddSPColumn(ClientContext clientContext, List list, string name, FieldType type)
		{
			string xml = "<Field DisplayName=\"" + SecurityElement.Escape(name) + "\" Type=\"" + type + "\" />";
			list.Fields.AddFieldAsXml(xml, true, AddFieldOptions.DefaultValue);
			clientContext.ExecuteQuery();
		}

		public static FieldCollection GetFieldNames(ClientContext clientContext, List list)
		{
			clientContext.Load(list.Fields);
			clientContext.ExecuteQuery();
			return list.Fields;
		}
	}
}
