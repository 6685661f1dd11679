/*
 * Builds service definition controls, writes a control's settings into XML, and recreates services
 * from XML elements.
 */
using System.Windows.Forms;
using System.Xml;

namespace Quest.Toad.ServiceManager
{
    public interface IServiceFactory
    {
        Control GetServiceDefinitionControl(IService service);
        bool CreateServiceXml(Control control, XmlElement elemRoot);
        IService CreateService(XmlElement elem);
    }
}
