// Stand-in for the SharePoint client object model (no SharePoint server is here; objects keep what they are given).
namespace Microsoft.SharePoint.Client
{
    public class FieldCollection : System.Collections.ObjectModel.Collection<Field>
    {
        /// <summary>Adds the field the schema describes (&lt;Field DisplayName=".." Type=".." /&gt;); its internal name is the display name without spaces.</summary>
        public Field AddFieldAsXml(string schemaXml, bool addToDefaultView, AddFieldOptions options)
        {
            var element = System.Xml.Linq.XElement.Parse(schemaXml);
            string title = (string)element.Attribute("DisplayName");
            var field = new Field { Title = title, InternalName = (string)element.Attribute("Name") ?? title.Replace(" ", "_x0020_") };
            Add(field);
            return field;
        }
    }
}
