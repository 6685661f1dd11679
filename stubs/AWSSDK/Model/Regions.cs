// Stand-in for the AWS SDK for .NET v1: regions, availability zones, subnets and customer gateways.
using System.Collections.Generic;

namespace Amazon.EC2.Model
{
    public class Region
    {
        public string RegionName { get; set; }
        public string Endpoint { get; set; }
    }

    public class AvailabilityZone
    {
        public string ZoneName { get; set; }
        public string ZoneState { get; set; }
        public string RegionName { get; set; }
        public List<string> Message { get; set; } = new List<string>();
    }

    public class Subnet
    {
        public string SubnetId { get; set; }
        public string SubnetState { get; set; }
        public string VpcId { get; set; }
        public string CidrBlock { get; set; }
        public decimal AvailableIpAddressCount { get; set; }
        public string AvailabilityZone { get; set; }
    }

    public class CustomerGateway
    {
        public string CustomerGatewayId { get; set; }
        public string CustomerGatewayState { get; set; }
        public string Type { get; set; }
        public string IpAddress { get; set; }
        public string BgpAsn { get; set; }
    }

    public class DescribeRegionsRequest
    {
    }

    public class DescribeRegionsResponse : AmazonWebServiceResponse
    {
        public DescribeRegionsResult DescribeRegionsResult { get; set; }
    }

    public class DescribeRegionsResult
    {
        public List<Region> Region { get; set; }
    }

    public class DescribeAvailabilityZonesRequest
    {
    }

    public class DescribeAvailabilityZonesResponse : AmazonWebServiceResponse
    {
        public DescribeAvailabilityZonesResult DescribeAvailabilityZonesResult { get; set; }
    }

    public class DescribeAvailabilityZonesResult
    {
        public List<AvailabilityZone> AvailabilityZone { get; set; }
    }

    public class DescribeSubnetsRequest
    {
    }

    public class DescribeSubnetsResponse : AmazonWebServiceResponse
    {
        public DescribeSubnetsResult DescribeSubnetsResult { get; set; }
    }

    public class DescribeSubnetsResult
    {
        public List<Subnet> Subnet { get; set; }
    }

    public class DescribeCustomerGatewaysRequest
    {
    }

    public class DescribeCustomerGatewaysResponse : AmazonWebServiceResponse
    {
        public DescribeCustomerGatewaysResult DescribeCustomerGatewaysResult { get; set; }
    }

    public class DescribeCustomerGatewaysResult
    {
        public List<CustomerGateway> CustomerGateway { get; set; }
    }
}
