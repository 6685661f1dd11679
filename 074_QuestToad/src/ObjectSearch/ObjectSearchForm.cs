using System.Windows.Forms;
using Quest.Toad.Gui;
using Quest.Toad.Util;

namespace Quest.Toad.ObjectSearch
{
	/// <summary>The object search as a document: the search control on the document's connection.</summary>
	public class ObjectSearchForm : DocumentForm
	{
		private readonly ObjectSearchControl searchControl = new ObjectSearchControl();

		public ObjectSearchForm()
		{
			Caption = Global.GetString(typeof(ObjectSearchForm), "Object Search");
			Connection = Global.CurrentConnection;
			searchControl.Dock = DockStyle.Fill;
			Controls.Add(searchControl);
			searchControl.SearchForm = this;
		}
	}
}
