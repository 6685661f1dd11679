// Stand-in for the AWS SDK for .NET v1: security groups and their ingress rules.
using System.Collections.Generic;

namespace Amazon.EC2.Model
{
    public class SecurityGroup
    {
        public string OwnerId { get; set; }
        public string GroupName { get; set; }
        public string GroupDescription { get; set; }
        public List<IpPermission> IpPermission { get; set; } = new List<IpPermission>();
    }

    public class IpPermission
    {
        public string IpProtocol { get; set; }
        public decimal FromPort { get; set; }
        public decimal ToPort { get; set; }
        public List<string> IpRange { get; set; } = new List<string>();
    }

    public class DescribeSecurityGroupsRequest
    {
    }

    public class DescribeSecurityGroupsResponse : AmazonWebServiceResponse
    {
        public DescribeSecurityGroupsResult DescribeSecurityGroupsResult { get; set; }
    }

    public class DescribeSecurityGroupsResult
    {
        public List<SecurityGroup> SecurityGroup { get; set; }
    }

    public class CreateSecurityGroupRequest
    {
        public string GroupName { get; set; }
        public string GroupDescription { get; set; }
    }

    public class DeleteSecurityGroupRequest
    {
        public string GroupName { get; set; }
    }

    /// <summary>One rule: a protocol and port range from a CIDR range, or all traffic from another group.</summary>
    public class AuthorizeSecurityGroupIngressRequest
    {
        public string GroupName { get; set; }
        public string IpProtocol { get; set; }
        public decimal FromPort { get; set; }
        public decimal ToPort { get; set; }
        public string CidrIp { get; set; }
        public string SourceSecurityGroupName { get; set; }
        public string SourceSecurityGroupOwnerId { get; set; }
    }

    public class RevokeSecurityGroupIngressRequest
    {
        public string GroupName { get; set; }
        public string IpProtocol { get; set; }
        public decimal FromPort { get; set; }
        public decimal ToPort { get; set; }
        public string CidrIp { get; set; }
    }
}
