/*
 * Reads the account's spot-instance data-feed subscription for one region, either as raw XML or as
 * an object holding bucket, owner, prefix and state. Both public methods go through one describe
 * call, and the private constructor is reached only through GetSpotDatafeedSubscription.
 */
using Amazon.EC2.Model;
using Amazon.EC2;
using System.Xml.Linq;

namespace TelroRia.ModelExtensions
{
    public class SpotDatafeedSubscription: Ec2ClassWrapperBase
    {
        /// <summary>
        /// The model type is named in full because inside this class the bare name
        /// SpotDatafeedSubscription refers to the wrapper itself.
        /// </summary>
        private SpotDatafeedSubscription(Amazon.EC2.Model.SpotDatafeedSubscription df, AmazonAccount acct): base(acct)
        {
            this.Bucket = df.Bucket;
            this.OwnerId = df.OwnerId;
            this.Prefix = df.Prefix;
            this.State = df.State;
        }

        public string Bucket { get; set; }
        public string OwnerId { get; set; }
        public string Prefix { get; set;}
        public string State { get; set; }

        /// <summary>
        /// Service errors are rethrown as TelroRiaException, matching the other wrappers.
        /// </summary>
        private static DescribeSpotDatafeedSubscriptionResponse GetResponse(AmazonAccount acct, string regionEndPoint)
        {
            try
            {
                AmazonEC2 service = acct.GetAmazonAPIClient(regionEndPoint);
                DescribeSpotDatafeedSubscriptionRequest request = new DescribeSpotDatafeedSubscriptionRequest();

                return service.DescribeSpotDatafeedSubscription(request);
            }
            catch (AmazonEC2Exception ex)
            {
                throw new TelroRiaException(ex);
            }
        }

        public static XElement GetSpotDatafeedSubscriptionXML(AmazonAccount acct, string regionEndPoint)
        {
            DescribeSpotDatafeedSubscriptionResponse resp = GetResponse(acct, regionEndPoint);
            // The response is parsed as sent, without building a wrapper object.
            return XElement.Parse (resp.ToXML());
        }
        public static SpotDatafeedSubscription GetSpotDatafeedSubscription(AmazonAccount acct, string regionEndPoint)
        {
            DescribeSpotDatafeedSubscriptionResponse resp = GetResponse(acct, regionEndPoint);
            // The subscription is passed on without a null check, so a response without one makes
            // the constructor throw NullReferenceException.
            return new SpotDatafeedSubscription(resp.DescribeSpotDatafeedSubscriptionResult.SpotDatafeedSubscription, acct);
        }
    }
}
