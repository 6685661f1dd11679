// Stand-in for the AWS SDK for .NET v1: key pairs.
using System.Collections.Generic;

namespace Amazon.EC2.Model
{
    public class KeyPair
    {
        public string KeyName { get; set; }
        public string KeyFingerprint { get; set; }
        public string KeyMaterial { get; set; }
    }

    public class DescribeKeyPairsRequest
    {
    }

    public class DescribeKeyPairsResponse : AmazonWebServiceResponse
    {
        public DescribeKeyPairsResult DescribeKeyPairsResult { get; set; }
    }

    public class DescribeKeyPairsResult
    {
        public List<KeyPair> KeyPair { get; set; }
    }

    public class CreateKeyPairRequest
    {
        public string KeyName { get; set; }
    }

    public class CreateKeyPairResponse : AmazonWebServiceResponse
    {
        public CreateKeyPairResult CreateKeyPairResult { get; set; }
    }

    public class CreateKeyPairResult
    {
        public KeyPair KeyPair { get; set; }
    }

    public class DeleteKeyPairRequest
    {
        public string KeyName { get; set; }
    }
}
