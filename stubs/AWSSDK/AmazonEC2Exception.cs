// Stand-in for the AWS SDK for .NET v1: an error answered by the EC2 service.
using System;

namespace Amazon.EC2
{
    public class AmazonEC2Exception : Exception
    {
        public AmazonEC2Exception(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
