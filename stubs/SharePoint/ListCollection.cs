// Stand-in for the SharePoint client object model (no SharePoint server is here; objects keep what they are given).
namespace Microsoft.SharePoint.Client
{
    public class ListCollection : System.Collections.ObjectModel.Collection<List>
    {
        /// <summary>Makes a list with the given title (the title fields every list has).</summary>
        public List Add(ListCreationInformation parameters)
        {
            var list = new List { Title = parameters.Title, TemplateType = parameters.TemplateType };
            list.Fields.Add(new Field { Title = "Title", InternalName = "Title" });
            Add(list);
            return list;
        }

        public List GetByTitle(string title)
        {
            foreach (var list in this)
                if (string.Equals(list.Title, title, System.StringComparison.OrdinalIgnoreCase))
                    return list;
            throw new System.ArgumentException("List '" + title + "' does not exist at site.");
        }
    }
}
