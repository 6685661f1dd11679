/*
 * Lists the subnets visible through one region endpoint, as wrappers that keep the account or as
 * the parsed response XML. Both public methods go through GetResponse, which sends a describe
 * request with no filters and wraps SDK service errors in TelroRiaException. Each call therefore
 * contacts the service once.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml.Linq;
using Amazon.EC2;
using Amazon.EC2.Model;

namespace TelroRia.ModelExtensions
{
    public class Subnet : Ec2ClassWrapperBase
    {
        private Subnet(Amazon.EC2.Model.Subnet sn, AmazonAccount acct)
            : base(acct)
        {
            AvailabilityZone = sn.AvailabilityZone;
            AvailableIpAddressCount = sn.AvailableIpAddressCount;
            CidrBlock = sn.CidrBlock;
            SubnetId = sn.SubnetId;
            SubnetState = sn.SubnetState;
            VpcId = sn.VpcId;
        }

        public string AvailabilityZone { get; set; }

        public decimal AvailableIpAddressCount { get; set; }

        public string CidrBlock { get; set; }

        public string SubnetId { get; set; }

        public string SubnetState { get; set; }

        public string VpcId { get; set; }

        public static IEnumerable<Subnet> GetSubnets(AmazonAccount acct, string regionEndPoint)
        {
            // The projection is deferred, so Subnet objects are built only when the caller
            // enumerates, and again on each later enumeration.
            return GetResponse(acct, regionEndPoint).DescribeSubnetsResult.Subnet.Select(s => new Subnet(s, acct));
        }

        public static XElement GetSubnetsXML(AmazonAccount acct, string regionEndPoint)
        {
            // Parsing the response's own XML returns the full payload, including fields this class
            // does not copy.
            return XElement.Parse(GetResponse(acct, regionEndPoint).ToXML());
        }

        private static DescribeSubnetsResponse GetResponse(AmazonAccount acct, string regionEndPoint)
        {
            try
            {
                var ec2 = acct.GetAmazonAPIClient(regionEndPoint);
                var request = new DescribeSubnetsRequest();

                return ec2.DescribeSubnets(request);
            }
            catch (AmazonEC2Exception ex)
            {
                throw new TelroRiaException(ex);
            }
        }
    }
}
