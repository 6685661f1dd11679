// Stand-in for the QAIT launcher SDK: the boulder file, the launch context the launcher writes for
// an adapter. Read here as XML: <Boulder><AdditionalContext><Context Name="...">value</Context>...
using System.Xml.Linq;
using System.Linq;

namespace QAITBoulder
{
    public class BoulderClass
    {
        public readonly AdditionalContext AdditionalContext;

        private BoulderClass(XElement root)
        {
            AdditionalContext = new AdditionalContext(root.Element("AdditionalContext"));
        }

        public static BoulderClass GetBoulderFromFile(string fileName)
        {
            return new BoulderClass(XDocument.Load(fileName).Root);
        }
    }

    public class AdditionalContext
    {
        private readonly XElement element;

        internal AdditionalContext(XElement element)
        {
            this.element = element;
        }

        /// <summary>The value of the named context item, or null when there is none.</summary>
        public object GetContextByName(string name)
        {
            XElement item = element == null ? null : element.Elements("Context").FirstOrDefault(e => (string)e.Attribute("Name") == name);
            return item == null ? null : item.Value;
        }
    }
}
