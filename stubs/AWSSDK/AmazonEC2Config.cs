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

        /// <summary>
        /// The region of the endpoint the caller gave (ec2.REGION.amazonaws.com; ec2.amazonaws.com
        /// is us-east-1): requests are made for it also where AWS_ENDPOINT_URL stands for the endpoint.
        /// </summary>
        internal string RegionName
        {
            get
            {
                string[] host = new Uri(serviceURL).Host.Split('.');
                return host.Length == 4 && host[0] == "ec2" ? host[1] : "us-east-1";
            }
        }
    }
}
