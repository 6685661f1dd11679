using System.Collections.Generic;
using System.Linq;

namespace TelroRia.ModelExtensions
{
    /// <summary>
    /// One ingress rule of a security group: protocol, port range and the CIDR ranges it admits.
    /// </summary>
    public class IpPermission : Ec2ClassWrapperBase
    {
        public IpPermission(Amazon.EC2.Model.IpPermission ip, AmazonAccount acct)
            : base(acct)
        {
            this.IpProtocol = ip.IpProtocol;
            this.FromPort = ip.FromPort;
            this.ToPort = ip.ToPort;
            this.IpRange = ip.IpRange.ToList();
        }

        public string IpProtocol { get; set; }
        public decimal FromPort { get; set; }
        public decimal ToPort { get; set; }
        public IEnumerable<string> IpRange { get; set; }
    }
}
