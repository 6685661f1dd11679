/*
 * Lists the reserved instance offerings for an account at one region endpoint and copies each SDK
 * offering's fields into a wrapper bound to that account. The describe request is sent without
 * filters, and any AmazonEC2Exception from getting the client or from the call is rethrown as
 * TelroRiaException.
 */
using System.Collections.Generic;
using System.Linq;
using Amazon.EC2.Model;
using Amazon.EC2;
using System.Xml.Serialization;

namespace TelroRia.ModelExtensions
{
    public class ReservedInstancesOffering:Ec2ClassWrapperBase
    {

        /// <summary>
        /// Private, so wrappers are only built from SDK results inside
        /// GetReservedInstancesOfferings; the fields are copied once and are never refreshed from
        /// EC2.
        /// </summary>
        private ReservedInstancesOffering(Amazon.EC2.Model.ReservedInstancesOffering ro, AmazonAccount acct):base(acct)
        {
            this.AvailabilityZone = ro.AvailabilityZone;
            this.Duration = ro.Duration;
            this.FixedPrice = ro.FixedPrice;
            this.InstanceType = ro.InstanceType;
            this.ProductDescription = ro.ProductDescription;
            this.ReservedInstancesOfferingId = ro.ReservedInstancesOfferingId;
            this.UsagePrice = ro.UsagePrice;
        }

        public string AvailabilityZone { get; set; }
        public decimal Duration { get; set; }
        public string FixedPrice { get; set; }
        public string InstanceType { get; set; }
        public string ProductDescription { get; set; }
        public string ReservedInstancesOfferingId { get; set; }
        public string UsagePrice { get; set; }


        public static IEnumerable<ReservedInstancesOffering> GetReservedInstancesOfferings(AmazonAccount acct, string regionEndPoint)
        {

            try
            {
                AmazonEC2 client = acct.GetAmazonAPIClient(regionEndPoint);
                DescribeReservedInstancesOfferingsRequest req = new DescribeReservedInstancesOfferingsRequest();
                DescribeReservedInstancesOfferingsResponse resp = client.DescribeReservedInstancesOfferings(req);

                // The EC2 call has already run, but the projection is deferred: wrappers are built
                // each time the result is enumerated, outside this try, and each enumeration
                // yields new objects.
                return from r in resp.DescribeReservedInstancesOfferingsResult.ReservedInstancesOffering
                       select new ReservedInstancesOffering(r, acct);
                
            }
            catch (AmazonEC2Exception e)
            {
                throw new TelroRiaException(e);
            }


        }



    }
}
