// Stand-in for the AWS SDK for .NET v1: reserved instance offerings and spot prices.
using System.Collections.Generic;

namespace Amazon.EC2.Model
{
    public class ReservedInstancesOffering
    {
        public string ReservedInstancesOfferingId { get; set; }
        public string InstanceType { get; set; }
        public string AvailabilityZone { get; set; }
        public decimal Duration { get; set; }
        public string UsagePrice { get; set; }
        public string FixedPrice { get; set; }
        public string ProductDescription { get; set; }
    }

    public class SpotPriceHistory
    {
        public string InstanceType { get; set; }
        public string ProductDescription { get; set; }
        public string SpotPrice { get; set; }
        public string Timestamp { get; set; }
    }

    public class SpotDatafeedSubscription
    {
        public string OwnerId { get; set; }
        public string Bucket { get; set; }
        public string Prefix { get; set; }
        public string State { get; set; }
    }

    public class DescribeReservedInstancesOfferingsRequest
    {
    }

    public class DescribeReservedInstancesOfferingsResponse : AmazonWebServiceResponse
    {
        public DescribeReservedInstancesOfferingsResult DescribeReservedInstancesOfferingsResult { get; set; }
    }

    public class DescribeReservedInstancesOfferingsResult
    {
        public List<ReservedInstancesOffering> ReservedInstancesOffering { get; set; }
    }

    public class DescribeSpotPriceHistoryRequest
    {
    }

    public class DescribeSpotPriceHistoryResponse : AmazonWebServiceResponse
    {
        public DescribeSpotPriceHistoryResult DescribeSpotPriceHistoryResult { get; set; }
    }

    public class DescribeSpotPriceHistoryResult
    {
        public List<SpotPriceHistory> SpotPriceHistory { get; set; }
    }

    public class DescribeSpotDatafeedSubscriptionRequest
    {
    }

    public class DescribeSpotDatafeedSubscriptionResponse : AmazonWebServiceResponse
    {
        public DescribeSpotDatafeedSubscriptionResult DescribeSpotDatafeedSubscriptionResult { get; set; }
    }

    public class DescribeSpotDatafeedSubscriptionResult
    {
        public SpotDatafeedSubscription SpotDatafeedSubscription { get; set; }
    }
}
