// Stand-in for the AWS SDK for .NET v1: the EC2 operations the callers use.
using Amazon.EC2.Model;

namespace Amazon.EC2
{
    /// <summary>
    /// Declares only some of the v1 AmazonEC2 operations, and RebootInstances, DetachVolume,
    /// DeleteVolume and the other void members return nothing here, whereas v1 returns a response
    /// object from every operation.
    /// </summary>
    public interface AmazonEC2
    {
        DescribeInstancesResponse DescribeInstances(DescribeInstancesRequest request);
        RunInstancesResponse RunInstances(RunInstancesRequest request);
        TerminateInstancesResponse TerminateInstances(TerminateInstancesRequest request);
        StartInstancesResponse StartInstances(StartInstancesRequest request);
        StopInstancesResponse StopInstances(StopInstancesRequest request);
        void RebootInstances(RebootInstancesRequest request);
        GetPasswordDataResponse GetPasswordData(GetPasswordDataRequest request);
        GetConsoleOutputResponse GetConsoleOutput(GetConsoleOutputRequest request);
        DescribeInstanceAttributeResponse DescribeInstanceAttribute(DescribeInstanceAttributeRequest request);

        DescribeVolumesResponse DescribeVolumes(DescribeVolumesRequest request);
        CreateVolumeResponse CreateVolume(CreateVolumeRequest request);
        AttachVolumeResponse AttachVolume(AttachVolumeRequest request);
        void DetachVolume(DetachVolumeRequest request);
        void DeleteVolume(DeleteVolumeRequest request);

        DescribeSecurityGroupsResponse DescribeSecurityGroups(DescribeSecurityGroupsRequest request);
        void CreateSecurityGroup(CreateSecurityGroupRequest request);
        void DeleteSecurityGroup(DeleteSecurityGroupRequest request);
        void AuthorizeSecurityGroupIngress(AuthorizeSecurityGroupIngressRequest request);
        void RevokeSecurityGroupIngress(RevokeSecurityGroupIngressRequest request);

        DescribeAddressesResponse DescribeAddresses(DescribeAddressesRequest request);
        AllocateAddressResponse AllocateAddress(AllocateAddressRequest request);
        void AssociateAddress(AssociateAddressRequest request);
        void DisassociateAddress(DisassociateAddressRequest request);
        void ReleaseAddress(ReleaseAddressRequest request);

        DescribeKeyPairsResponse DescribeKeyPairs(DescribeKeyPairsRequest request);
        CreateKeyPairResponse CreateKeyPair(CreateKeyPairRequest request);
        void DeleteKeyPair(DeleteKeyPairRequest request);

        DescribeTagsResponse DescribeTags(DescribeTagsRequest request);
        void CreateTags(CreateTagsRequest request);
        void DeleteTags(DeleteTagsRequest request);

        DescribeRegionsResponse DescribeRegions(DescribeRegionsRequest request);
        DescribeAvailabilityZonesResponse DescribeAvailabilityZones(DescribeAvailabilityZonesRequest request);
        DescribeImagesResponse DescribeImages(DescribeImagesRequest request);
        DescribeSubnetsResponse DescribeSubnets(DescribeSubnetsRequest request);
        DescribeCustomerGatewaysResponse DescribeCustomerGateways(DescribeCustomerGatewaysRequest request);
        DescribeBundleTasksResponse DescribeBundleTasks(DescribeBundleTasksRequest request);
        DescribeReservedInstancesOfferingsResponse DescribeReservedInstancesOfferings(DescribeReservedInstancesOfferingsRequest request);
        DescribeSpotDatafeedSubscriptionResponse DescribeSpotDatafeedSubscription(DescribeSpotDatafeedSubscriptionRequest request);
        DescribeSpotPriceHistoryResponse DescribeSpotPriceHistory(DescribeSpotPriceHistoryRequest request);
    }
}
