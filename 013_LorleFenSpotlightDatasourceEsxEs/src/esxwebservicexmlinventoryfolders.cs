/*
 * Builds folder XML on a bare Esx root element. Object contents are copied through the base class,
 * except any property whose name matches the common parent property, compared without regard to
 * case.
 */
using System;
using System.Xml;
using LorleFen.Spotlight.DatasourceEsx.EsxWebService;

namespace LorleFen.Spotlight.DatasourceEsx.EsxWebService
{
    internal class EsxWebServiceXmlInventoryFolders : EsxWebServiceXmlBase
    {
        private const string xmlTemplate = "<Esx XmlVersion=\"1\">" +
         "</Esx>";
        internal override string GetXmlTemplate() { return xmlTemplate; }

        internal override void AppendObjectContentProperty(XmlNode objectContentNode, Vim25Api.DynamicProperty dynamicProperty)
        {
            if (dynamicProperty.name.Equals(EsxWebServiceConstants.CommonProperties.parent.ToString(), StringComparison.InvariantCultureIgnoreCase))
            {
                // Returning early leaves the parent property out of the node; every other property
                // goes to the base implementation unchanged.
                return;
            }
            base.AppendObjectContentProperty(objectContentNode, dynamicProperty);
        }

    }
}
