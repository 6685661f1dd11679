/*
 * Wraps the EC2 availability-zone listing for one region endpoint. GetAvailabilityZones gets a
 * client from the account and makes one describe call. It then projects each returned zone into
 * this class, and each wrapper keeps the account.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Amazon.EC2;
using Amazon.EC2.Model;

namespace TelroRia.ModelExtensions
{
    public class AvailabilityZone : Ec2ClassWrapperBase
    {
        private AvailabilityZone(Amazon.EC2.Model.AvailabilityZone az, AmazonAccount acct)
            : base(acct)
        {
            // The message list becomes one string with one entry per line; a null list becomes an
            // empty string, not null.
            Message = az.Message != null ? string.Join(Environment.NewLine, az.Message.ToArray()) : string.Empty;
            RegionName = az.RegionName;
            ZoneName = az.ZoneName;
            ZoneState = az.ZoneState;
        }

        public string Message { get; set; }

        public string RegionName { get; set; }

        public string ZoneName { get; set; }

        public string ZoneState { get; set; }

        public static IEnumerable<AvailabilityZone> GetAvailabilityZones(AmazonAccount acct, string regionEndPoint)
        {
            try
            {
                AmazonEC2 ec2 = acct.GetAmazonAPIClient(regionEndPoint);

                var request = new DescribeAvailabilityZonesRequest();

                DescribeAvailabilityZonesResponse response = ec2.DescribeAvailabilityZones(request);

                // The service call runs here, but the projection is deferred, so new wrappers are
                // built each time the caller enumerates the result.
                return response.DescribeAvailabilityZonesResult.AvailabilityZone.Select(az => new AvailabilityZone(az, acct));
            }
            catch (AmazonEC2Exception awsEc2EX)
            {
                throw new TelroRiaException(awsEc2EX);
            }

        }
    }
}
