/*
 * Builds an inventory XML document from a fixed template and appends datacenter object contents
 * beneath /Esx/Inventory/Datacenters, using the document and the append logic of the base class.
 */
using System.Xml;

namespace LorleFen.Spotlight.DatasourceEsx.EsxWebService
{
    internal class EsxWebServiceXmlInventory : EsxWebServiceXmlBase
    {
        private const string xmlTemplate = "<Esx XmlVersion=\"1\">" +
                 " <Inventory>   <Datacenters>   </Datacenters>" +
                 " </Inventory></Esx>";
        internal override string GetXmlTemplate() { return xmlTemplate; }

        internal XmlNode GetDatacentersNode()
        {
            // This absolute path must match the template above; if it did not, SelectSingleNode
            // would return null.
            XmlNode node = doc.DocumentElement.SelectSingleNode("/Esx/Inventory/Datacenters");
            return node;
        }

        public XmlNode AppendDatacenter(Vim25Api.ObjectContent datacenter)
        {
            return AppendObjectContent(datacenter, GetDatacentersNode());
        }
    }
}
