/*
 * Reads one attribute of one EC2 instance through a region endpoint. GetResponse turns the enum
 * choice into the attribute name the describe call expects, sends the request, and converts SDK
 * service errors into TelroRiaException. The two public methods return either the parsed response
 * XML or a wrapper copied from the result, and each makes its own request.
 */
using System.Xml.Linq;
using Amazon.EC2;
using Amazon.EC2.Model;

namespace TelroRia.ModelExtensions
{
    public class InstanceAttribute : Ec2ClassWrapperBase
    {
        /// <summary>
        /// Every field is copied from the result whatever attribute was requested, so only the
        /// requested attribute reflects the query; the other properties hold whatever the result
        /// object carries for them.
        /// </summary>
        private InstanceAttribute(Amazon.EC2.Model.InstanceAttribute att, AmazonAccount acct)
            : base(acct)
        {
            DisableApiTermination = att.DisableApiTermination;
            InstanceId = att.InstanceId;
            InstanceInitiatedShutdownBehavior = att.InstanceInitiatedShutdownBehavior;
            InstanceType = att.InstanceType;
            KernelId = att.KernelId;
            RamdiskId = att.RamdiskId;
            RootDeviceName = att.RootDeviceName;
            UserData = att.UserData;
        }

        public bool DisableApiTermination { get; set; }

        public string InstanceId { get; set; }

        public string InstanceInitiatedShutdownBehavior { get; set; }

        public string InstanceType { get; set; }

        public string KernelId { get; set; }

        public string RamdiskId { get; set; }

        public string RootDeviceName { get; set; }

        public string UserData { get; set; }

        /// <summary>
        /// The attribute is sent as a string, so each enum value must map to the exact name the
        /// service accepts.
        /// </summary>
        private static DescribeInstanceAttributeResponse GetResponse(AmazonAccount acct, string regionEndPoint, string InstanceId, InstanceAttributeType attType)
        {
            try
            {
                var ec2 = acct.GetAmazonAPIClient(regionEndPoint);
                var request = new DescribeInstanceAttributeRequest();
                request.InstanceId = InstanceId;

                // Each enum member maps to one lower-camel-case name. For example, InstanceType
                // sends "instanceType" and InstanceInitiatedShutdownBehaviour sends
                // "instanceInitiatedShutdownBehavior"; the enum spells Behaviour, but the sent
                // name uses Behavior.
                switch (attType)
                {
                    case InstanceAttributeType.InstanceType:
                        request.Attribute = "instanceType";
                        break;
                    case InstanceAttributeType.Kernel:
                        request.Attribute = "kernel";
                        break;
                    case InstanceAttributeType.RamDisk:
                        request.Attribute = "ramdisk";
                        break;
                    case InstanceAttributeType.UserData:
                        request.Attribute = "userData";
                        break;
                    case InstanceAttributeType.DisableAPITermination:
                        request.Attribute = "disableApiTermination";
                        break;
                    case InstanceAttributeType.InstanceInitiatedShutdownBehaviour:
                        request.Attribute = "instanceInitiatedShutdownBehavior";
                        break;
                    case InstanceAttributeType.RootDeviceName:
                        request.Attribute = "rootDeviceName";
                        break;
                    case InstanceAttributeType.BlockDeviceMapping:
                        request.Attribute = "blockDeviceMapping";
                        break;
                    // Any enum value not listed above asks for "instanceId" instead of failing.
                    default:
                        request.Attribute = "instanceId";
                        break;
                }
                return ec2.DescribeInstanceAttribute(request);
            }
            catch (AmazonEC2Exception ex)
            {
                throw new TelroRiaException(ex);
            }
        }

        public static XElement GetInstanceAttributeXML(AmazonAccount acct, string regionEndPoint, string InstanceId, InstanceAttributeType attType)
        {
            return XElement.Parse(GetResponse(acct, regionEndPoint, InstanceId, attType).ToXML());
        }

        public static InstanceAttribute GetInstanceAttribute(AmazonAccount acct, string regionEndPoint, string InstanceId, InstanceAttributeType attType)
        {
            return new InstanceAttribute(GetResponse(acct, regionEndPoint, InstanceId, attType).DescribeInstanceAttributeResult.InstanceAttribute, acct);
        }
    }
}
