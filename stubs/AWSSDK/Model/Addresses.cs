// Stand-in for the AWS SDK for .NET v1: elastic IP addresses.
using System.Collections.Generic;

namespace Amazon.EC2.Model
{
    public class Address
    {
        public string PublicIp { get; set; }
        public string InstanceId { get; set; }
    }

    /// <summary>
    /// Empty in this stub, so no addresses or filters can be named, unlike the SDK's request, which
    /// accepts them.
    /// </summary>
    public class DescribeAddressesRequest
    {
    }

    public class DescribeAddressesResponse : AmazonWebServiceResponse
    {
        public DescribeAddressesResult DescribeAddressesResult { get; set; }
    }

    public class DescribeAddressesResult
    {
        public List<Address> Address { get; set; }
    }

    public class AllocateAddressRequest
    {
    }

    public class AllocateAddressResponse : AmazonWebServiceResponse
    {
        public AllocateAddressResult AllocateAddressResult { get; set; }
    }

    public class AllocateAddressResult
    {
        public string PublicIp { get; set; }
    }

    public class AssociateAddressRequest
    {
        public string InstanceId { get; set; }
        public string PublicIp { get; set; }
    }

    public class DisassociateAddressRequest
    {
        public string PublicIp { get; set; }
    }

    public class ReleaseAddressRequest
    {
        public string PublicIp { get; set; }
    }
}
