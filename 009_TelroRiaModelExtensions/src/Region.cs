using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Amazon.EC2;
using Amazon.EC2.Model;

namespace TelroRia.ModelExtensions
{
    public class Region : Ec2ClassWrapperBase
    {
        private Region(Amazon.EC2.Model.Region r, AmazonAccount acct)
            : base(acct)
        {
            EndPoint = string.Format("https://{0}", r.Endpoint);
            RegionName = r.RegionName;
        }

        /// <summary>
        /// Used only by the fixed SimpleDB list, so these instances carry a null account.
        /// </summary>
        private Region(string regionName, string endPoint)
            : base(null)
        {
            RegionName = regionName;
            EndPoint = string.Format("https://{0}", endPoint);
        }

        public string EndPoint { get; set; }

        public string RegionName { get; set; }

        /// <summary>
        /// Gets all the Regions available at AWS for the given credentials
        /// </summary>
        /// <param name="acct">The AmazonAccount instance</param>
        /// <returns>An IEnumerable of Region instances</returns>
        public static IEnumerable<Region> GetRegions(AmazonAccount acct)
        {
            try
            {
                // This method takes no region, so the region list is fetched through the library's
                // default endpoint.
                AmazonEC2 ec2 = acct.GetAmazonAPIClient(DefaultEndPoint);
                var request = new DescribeRegionsRequest();
                DescribeRegionsResponse response = ec2.DescribeRegions(request);

                return response.DescribeRegionsResult.Region.Select(r => new Region(r, acct));
            }
            catch (AmazonEC2Exception awsEc2EX)
            {
                throw new TelroRiaException(awsEc2EX);
            }
        }

        /// <summary>
        /// Gets the list of Simple DB Service regions
        /// </summary>
        /// <returns>An IEnumerable of Simple DB Service Region info</returns>
        public static IEnumerable<Region> GetSimpleDBRegions()
        {
            yield return new Region("us-east-1", "sdb.amazonaws.com");
            yield return new Region("us-west-1", "sdb.us-west-1.amazonaws.com");
            yield return new Region("eu-west-1", "sdb.eu-west-1.amazonaws.com");
            yield return new Region("ap-southeast-1", "sdb.ap-southeast-1.amazonaws.com");

        }

        public static string DefaultEndPoint
        {
            get
            {
                // A new config is created on every read, so the value is always the library's
                // built-in default service URL, not settings from any other config object.
                var config = new AmazonEC2Config();
                return config.ServiceURL;
            }
        }

        public override string ToString()
        {
            return RegionName;
        }
    }
}
