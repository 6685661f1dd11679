// Stand-in for the AWS SDK for .NET v1: what every EC2 response can do.
using System.IO;
using System.Xml.Serialization;

namespace Amazon.EC2.Model
{
    public abstract class AmazonWebServiceResponse
    {
        /// <summary>The response and all it holds, as XML.</summary>
        public string ToXML()
        {
            using (var writer = new StringWriter())
            {
                new XmlSerializer(GetType()).Serialize(writer, this);
                return writer.ToString();
            }
        }
    }
}
