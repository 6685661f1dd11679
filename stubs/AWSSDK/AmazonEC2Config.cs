// Stand-in for the AWS SDK for .NET v1: the settings of an EC2 client.
using System;

namespace Amazon.EC2
{
    public class AmazonEC2Config
    {
        private string serviceURL = "https://ec2.amazonaws.com";

        /// <summary>
        /// The endpoint the client calls. The setting AWS_ENDPOINT_URL (environment), when given,
        /// stands for every EC2 endpoint, so that one local EC2 service answers for all regions.
        /// </summary>
        public string ServiceURL
        {
            get { return Environment.GetEnvironmentVariable("AWS_ENDPOINT_URL") ?? serviceURL; }
            set { serviceURL = value; }
        }
    }
}
