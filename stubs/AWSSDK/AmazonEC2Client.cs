// Stand-in for the AWS SDK for .NET v1: the EC2 client. Each call is handed on to the served
// AWSSDK.EC2 (v4) client at the configured endpoint, and its answer is turned back into the v1
// shapes; errors the service answers, and an endpoint that can't be reached, come back as
// AmazonEC2Exception.
extern alias EC2v4;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Amazon.EC2.Model;
using Amazon.Runtime;
using V4 = EC2v4::Amazon.EC2.Model;

namespace Amazon.EC2
{
    public class AmazonEC2Client : AmazonEC2
    {
        private readonly EC2v4::Amazon.EC2.AmazonEC2Client client;

        public AmazonEC2Client(string awsAccessKeyId, string awsSecretAccessKey, AmazonEC2Config config)
        {
            client = new EC2v4::Amazon.EC2.AmazonEC2Client(new BasicAWSCredentials(awsAccessKeyId, awsSecretAccessKey),
                new EC2v4::Amazon.EC2.AmazonEC2Config { ServiceURL = config.ServiceURL, AuthenticationRegion = config.RegionName });
        }

        private T Call<T>(Func<EC2v4::Amazon.EC2.AmazonEC2Client, T> call)
        {
            try
            {
                return call(client);
            }
            catch (AmazonServiceException ex)
            {
                throw new AmazonEC2Exception(ex.Message, ex);
            }
        }

        private static List<TOut> Map<TIn, TOut>(IEnumerable<TIn> items, Func<TIn, TOut> convert)
        {
            return items == null ? new List<TOut>() : items.Select(convert).ToList();
        }

        private static string Time(DateTime? time)
        {
            return time?.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture);
        }

        // ---- instances

        public DescribeInstancesResponse DescribeInstances(DescribeInstancesRequest request)
        {
            // Only the instance ids are sent; the request's filters are dropped here, unlike the
            // v1 client, which sends them.
            var r = Call(c => c.DescribeInstances(new V4.DescribeInstancesRequest { InstanceIds = request.InstanceId }));
            return new DescribeInstancesResponse { DescribeInstancesResult = new DescribeInstancesResult { Reservation = Map(r.Reservations, Convert) } };
        }

        public RunInstancesResponse RunInstances(RunInstancesRequest request)
        {
            // Only image, key, groups, type and counts are sent; other launch settings of the
            // request, such as user data and placement, are dropped here, while the v1 client
            // sends them.
            var r = Call(c => c.RunInstances(new V4.RunInstancesRequest
            {
                ImageId = request.ImageId,
                KeyName = request.KeyName,
                SecurityGroups = request.SecurityGroup,
                InstanceType = request.InstanceType,
                MinCount = (int)request.MinCount,
                MaxCount = (int)request.MaxCount
            }));
            return new RunInstancesResponse { RunInstancesResult = new RunInstancesResult { Reservation = Convert(r.Reservation) } };
        }

        public TerminateInstancesResponse TerminateInstances(TerminateInstancesRequest request)
        {
            var r = Call(c => c.TerminateInstances(new V4.TerminateInstancesRequest { InstanceIds = request.InstanceId }));
            return new TerminateInstancesResponse { TerminateInstancesResult = new TerminateInstancesResult { TerminatingInstance = Map(r.TerminatingInstances, Convert) } };
        }

        public StartInstancesResponse StartInstances(StartInstancesRequest request)
        {
            var r = Call(c => c.StartInstances(new V4.StartInstancesRequest { InstanceIds = request.InstanceId }));
            return new StartInstancesResponse { StartInstancesResult = new StartInstancesResult { StartingInstances = Map(r.StartingInstances, Convert) } };
        }

        public StopInstancesResponse StopInstances(StopInstancesRequest request)
        {
            var r = Call(c => c.StopInstances(new V4.StopInstancesRequest { InstanceIds = request.InstanceId }));
            return new StopInstancesResponse { StopInstancesResult = new StopInstancesResult { StoppingInstances = Map(r.StoppingInstances, Convert) } };
        }

        public void RebootInstances(RebootInstancesRequest request)
        {
            Call(c => c.RebootInstances(new V4.RebootInstancesRequest { InstanceIds = request.InstanceId }));
        }

        public GetPasswordDataResponse GetPasswordData(GetPasswordDataRequest request)
        {
            var r = Call(c => c.GetPasswordData(new V4.GetPasswordDataRequest { InstanceId = request.InstanceId }));
            return new GetPasswordDataResponse { GetPasswordDataResult = new GetPasswordDataResult { PasswordData = new PasswordData { Data = r.PasswordData } } };
        }

        public GetConsoleOutputResponse GetConsoleOutput(GetConsoleOutputRequest request)
        {
            var r = Call(c => c.GetConsoleOutput(new V4.GetConsoleOutputRequest { InstanceId = request.InstanceId }));
            return new GetConsoleOutputResponse { GetConsoleOutputResult = new GetConsoleOutputResult { ConsoleOutput = new ConsoleOutput { Output = r.Output } } };
        }

        public DescribeInstanceAttributeResponse DescribeInstanceAttribute(DescribeInstanceAttributeRequest request)
        {
            var a = Call(c => c.DescribeInstanceAttribute(new V4.DescribeInstanceAttributeRequest { InstanceId = request.InstanceId, Attribute = request.Attribute })).InstanceAttribute;
            return new DescribeInstanceAttributeResponse
            {
                DescribeInstanceAttributeResult = new DescribeInstanceAttributeResult
                {
                    InstanceAttribute = new InstanceAttribute
                    {
                        InstanceId = a.InstanceId,
                        DisableApiTermination = a.DisableApiTermination ?? false,
                        InstanceInitiatedShutdownBehavior = a.InstanceInitiatedShutdownBehavior,
                        InstanceType = a.InstanceType,
                        KernelId = a.KernelId,
                        RamdiskId = a.RamdiskId,
                        RootDeviceName = a.RootDeviceName,
                        UserData = a.UserData
                    }
                }
            };
        }

        /// <summary>
        /// The groups of a reservation; where the service names them only on its instances (VPC
        /// launches), those of its instances.
        /// </summary>
        private static Reservation Convert(V4.Reservation r)
        {
            var groups = Map(r.Groups, g => g.GroupName);
            if (groups.Count == 0)
            {
                groups = Map(r.Instances, i => i.SecurityGroups).Where(g => g != null).SelectMany(g => g).Select(g => g.GroupName).Distinct().ToList();
            }
            return new Reservation
            {
                ReservationId = r.ReservationId,
                OwnerId = r.OwnerId,
                RequesterId = r.RequesterId,
                GroupName = groups,
                RunningInstance = Map(r.Instances, Convert)
            };
        }

        private static RunningInstance Convert(V4.Instance i)
        {
            return new RunningInstance
            {
                InstanceId = i.InstanceId,
                ImageId = i.ImageId,
                InstanceState = Convert(i.State),
                PrivateDnsName = i.PrivateDnsName,
                PublicDnsName = i.PublicDnsName,
                StateTransitionReason = i.StateTransitionReason,
                KeyName = i.KeyName,
                AmiLaunchIndex = i.AmiLaunchIndex?.ToString(CultureInfo.InvariantCulture),
                InstanceType = i.InstanceType?.Value,
                Placement = i.Placement == null ? null : new Placement { AvailabilityZone = i.Placement.AvailabilityZone },
                KernelId = i.KernelId,
                RamdiskId = i.RamdiskId,
                Platform = i.Platform?.Value,
                Monitoring = i.Monitoring == null ? null : new Monitoring { MonitoringState = i.Monitoring.State?.Value },
                SubnetId = i.SubnetId,
                VpcId = i.VpcId,
                PrivateIpAddress = i.PrivateIpAddress,
                IpAddress = i.PublicIpAddress,
                LaunchTime = Time(i.LaunchTime),
                Tag = Map(i.Tags, Convert)
            };
        }

        private static InstanceState Convert(V4.InstanceState s)
        {
            return s == null ? null : new InstanceState { Name = s.Name?.Value };
        }

        private static InstanceStateChange Convert(V4.InstanceStateChange c)
        {
            return new InstanceStateChange { InstanceId = c.InstanceId, CurrentState = Convert(c.CurrentState) };
        }

        // ---- volumes

        public DescribeVolumesResponse DescribeVolumes(DescribeVolumesRequest request)
        {
            var r = Call(c => c.DescribeVolumes(new V4.DescribeVolumesRequest
            {
                VolumeIds = request.VolumeId,
                Filters = Map(request.Filter, f => new V4.Filter { Name = f.Name, Values = f.Value })
            }));
            return new DescribeVolumesResponse { DescribeVolumesResult = new DescribeVolumesResult { Volume = Map(r.Volumes, Convert) } };
        }

        public CreateVolumeResponse CreateVolume(CreateVolumeRequest request)
        {
            var r = Call(c => c.CreateVolume(new V4.CreateVolumeRequest
            {
                Size = int.Parse(request.Size, CultureInfo.InvariantCulture),
                AvailabilityZone = request.AvailabilityZone
            }));
            return new CreateVolumeResponse { CreateVolumeResult = new CreateVolumeResult { Volume = Convert(r.Volume) } };
        }

        public AttachVolumeResponse AttachVolume(AttachVolumeRequest request)
        {
            var r = Call(c => c.AttachVolume(new V4.AttachVolumeRequest { VolumeId = request.VolumeId, InstanceId = request.InstanceId, Device = request.Device }));
            return new AttachVolumeResponse { AttachVolumeResult = new AttachVolumeResult { Attachment = Convert(r.Attachment) } };
        }

        public void DetachVolume(DetachVolumeRequest request)
        {
            Call(c => c.DetachVolume(new V4.DetachVolumeRequest { VolumeId = request.VolumeId, InstanceId = request.InstanceId, Device = request.Device }));
        }

        public void DeleteVolume(DeleteVolumeRequest request)
        {
            Call(c => c.DeleteVolume(new V4.DeleteVolumeRequest { VolumeId = request.VolumeId }));
        }

        private static Volume Convert(V4.Volume v)
        {
            return new Volume
            {
                VolumeId = v.VolumeId,
                Size = v.Size?.ToString(CultureInfo.InvariantCulture),
                SnapshotId = v.SnapshotId,
                AvailabilityZone = v.AvailabilityZone,
                Status = v.State?.Value,
                CreateTime = Time(v.CreateTime),
                Attachment = Map(v.Attachments, Convert),
                Tag = Map(v.Tags, Convert)
            };
        }

        private static Attachment Convert(V4.VolumeAttachment a)
        {
            return new Attachment
            {
                InstanceId = a.InstanceId,
                Device = a.Device,
                AttachTime = Time(a.AttachTime),
                DeleteOnTermination = a.DeleteOnTermination ?? false
            };
        }

        // ---- security groups

        public DescribeSecurityGroupsResponse DescribeSecurityGroups(DescribeSecurityGroupsRequest request)
        {
            // The request isn't read, so every security group comes back; the v1 client limits the
            // listing to the group names in the request.
            var r = Call(c => c.DescribeSecurityGroups(new V4.DescribeSecurityGroupsRequest()));
            return new DescribeSecurityGroupsResponse
            {
                DescribeSecurityGroupsResult = new DescribeSecurityGroupsResult
                {
                    SecurityGroup = Map(r.SecurityGroups, g => new SecurityGroup
                    {
                        OwnerId = g.OwnerId,
                        GroupName = g.GroupName,
                        GroupDescription = g.Description,
                        IpPermission = Map(g.IpPermissions, p => new IpPermission
                        {
                            IpProtocol = p.IpProtocol,
                            FromPort = p.FromPort ?? 0,
                            ToPort = p.ToPort ?? 0,
                            IpRange = Map(p.Ipv4Ranges, ip => ip.CidrIp)
                        })
                    })
                }
            };
        }

        public void CreateSecurityGroup(CreateSecurityGroupRequest request)
        {
            Call(c => c.CreateSecurityGroup(new V4.CreateSecurityGroupRequest { GroupName = request.GroupName, Description = request.GroupDescription }));
        }

        public void DeleteSecurityGroup(DeleteSecurityGroupRequest request)
        {
            Call(c => c.DeleteSecurityGroup(new V4.DeleteSecurityGroupRequest { GroupName = request.GroupName }));
        }

        public void AuthorizeSecurityGroupIngress(AuthorizeSecurityGroupIngressRequest request)
        {
            Call(c => c.AuthorizeSecurityGroupIngress(new V4.AuthorizeSecurityGroupIngressRequest
            {
                GroupName = request.GroupName,
                IpPermissions = new List<V4.IpPermission> { Permission(request.IpProtocol, request.FromPort, request.ToPort, request.CidrIp, request.SourceSecurityGroupName, request.SourceSecurityGroupOwnerId) }
            }));
        }

        public void RevokeSecurityGroupIngress(RevokeSecurityGroupIngressRequest request)
        {
            // The request's source group is never passed on here, while the v1 client sends it
            // with the revoke.
            Call(c => c.RevokeSecurityGroupIngress(new V4.RevokeSecurityGroupIngressRequest
            {
                GroupName = request.GroupName,
                IpPermissions = new List<V4.IpPermission> { Permission(request.IpProtocol, request.FromPort, request.ToPort, request.CidrIp, null, null) }
            }));
        }

        /// <summary>A rule from a protocol, ports and CIDR range, or, without a protocol, all traffic from a group.</summary>
        private static V4.IpPermission Permission(string protocol, decimal fromPort, decimal toPort, string cidrIp, string sourceGroup, string sourceOwner)
        {
            // A missing protocol becomes -1, which EC2 reads as all protocols, and the ports are
            // left out; the v1 client adds no such value.
            var p = new V4.IpPermission { IpProtocol = protocol ?? "-1" };
            if (protocol != null)
            {
                p.FromPort = (int)fromPort;
                p.ToPort = (int)toPort;
            }
            if (cidrIp != null)
            {
                p.Ipv4Ranges = new List<V4.IpRange> { new V4.IpRange { CidrIp = cidrIp } };
            }
            if (sourceGroup != null)
            {
                p.UserIdGroupPairs = new List<V4.UserIdGroupPair> { new V4.UserIdGroupPair { GroupName = sourceGroup, UserId = sourceOwner } };
            }
            return p;
        }

        // ---- elastic IP addresses

        public DescribeAddressesResponse DescribeAddresses(DescribeAddressesRequest request)
        {
            // Every address comes back; the v1 client limits the listing to the public IPs in the
            // request.
            var r = Call(c => c.DescribeAddresses(new V4.DescribeAddressesRequest()));
            return new DescribeAddressesResponse { DescribeAddressesResult = new DescribeAddressesResult { Address = Map(r.Addresses, a => new Address { PublicIp = a.PublicIp, InstanceId = a.InstanceId }) } };
        }

        public AllocateAddressResponse AllocateAddress(AllocateAddressRequest request)
        {
            var r = Call(c => c.AllocateAddress(new V4.AllocateAddressRequest()));
            return new AllocateAddressResponse { AllocateAddressResult = new AllocateAddressResult { PublicIp = r.PublicIp } };
        }

        public void AssociateAddress(AssociateAddressRequest request)
        {
            Call(c => c.AssociateAddress(new V4.AssociateAddressRequest { InstanceId = request.InstanceId, PublicIp = request.PublicIp }));
        }

        public void DisassociateAddress(DisassociateAddressRequest request)
        {
            Call(c => c.DisassociateAddress(new V4.DisassociateAddressRequest { PublicIp = request.PublicIp }));
        }

        public void ReleaseAddress(ReleaseAddressRequest request)
        {
            Call(c => c.ReleaseAddress(new V4.ReleaseAddressRequest { PublicIp = request.PublicIp }));
        }

        // ---- key pairs

        public DescribeKeyPairsResponse DescribeKeyPairs(DescribeKeyPairsRequest request)
        {
            // Every key pair comes back; the v1 client limits the listing to the key names in the
            // request.
            var r = Call(c => c.DescribeKeyPairs(new V4.DescribeKeyPairsRequest()));
            return new DescribeKeyPairsResponse { DescribeKeyPairsResult = new DescribeKeyPairsResult { KeyPair = Map(r.KeyPairs, k => new KeyPair { KeyName = k.KeyName, KeyFingerprint = k.KeyFingerprint }) } };
        }

        public CreateKeyPairResponse CreateKeyPair(CreateKeyPairRequest request)
        {
            var k = Call(c => c.CreateKeyPair(new V4.CreateKeyPairRequest { KeyName = request.KeyName })).KeyPair;
            return new CreateKeyPairResponse { CreateKeyPairResult = new CreateKeyPairResult { KeyPair = new KeyPair { KeyName = k.KeyName, KeyFingerprint = k.KeyFingerprint, KeyMaterial = k.KeyMaterial } } };
        }

        public void DeleteKeyPair(DeleteKeyPairRequest request)
        {
            Call(c => c.DeleteKeyPair(new V4.DeleteKeyPairRequest { KeyName = request.KeyName }));
        }

        // ---- tags

        public DescribeTagsResponse DescribeTags(DescribeTagsRequest request)
        {
            // Every tag comes back; the v1 client sends the request's filters.
            var r = Call(c => c.DescribeTags(new V4.DescribeTagsRequest()));
            return new DescribeTagsResponse
            {
                DescribeTagsResult = new DescribeTagsResult
                {
                    ResourceTag = Map(r.Tags, t => new ResourceTag { ResourceId = t.ResourceId, ResourceType = t.ResourceType?.Value, Key = t.Key, Value = t.Value })
                }
            };
        }

        public void CreateTags(CreateTagsRequest request)
        {
            Call(c => c.CreateTags(new V4.CreateTagsRequest { Resources = request.ResourceId, Tags = Map(request.Tag, t => new V4.Tag { Key = t.Key, Value = t.Value }) }));
        }

        public void DeleteTags(DeleteTagsRequest request)
        {
            Call(c => c.DeleteTags(new V4.DeleteTagsRequest { Resources = request.ResourceId, Tags = Map(request.Tag, t => new V4.Tag { Key = t.Key, Value = t.Value }) }));
        }

        private static Tag Convert(V4.Tag t)
        {
            return new Tag { Key = t.Key, Value = t.Value };
        }

        // ---- regions, zones, images and the rest of the listings

        public DescribeRegionsResponse DescribeRegions(DescribeRegionsRequest request)
        {
            // Every region comes back; the v1 client limits the listing to the region names in the
            // request.
            var r = Call(c => c.DescribeRegions(new V4.DescribeRegionsRequest()));
            return new DescribeRegionsResponse { DescribeRegionsResult = new DescribeRegionsResult { Region = Map(r.Regions, g => new Region { RegionName = g.RegionName, Endpoint = g.Endpoint }) } };
        }

        public DescribeAvailabilityZonesResponse DescribeAvailabilityZones(DescribeAvailabilityZonesRequest request)
        {
            // Every zone comes back; the v1 client limits the listing to the zone names in the
            // request.
            var r = Call(c => c.DescribeAvailabilityZones(new V4.DescribeAvailabilityZonesRequest()));
            return new DescribeAvailabilityZonesResponse
            {
                DescribeAvailabilityZonesResult = new DescribeAvailabilityZonesResult
                {
                    AvailabilityZone = Map(r.AvailabilityZones, z => new AvailabilityZone { ZoneName = z.ZoneName, ZoneState = z.State?.Value, RegionName = z.RegionName, Message = Map(z.Messages, m => m.Message) })
                }
            };
        }

        public DescribeImagesResponse DescribeImages(DescribeImagesRequest request)
        {
            // Only image ids are sent; owners and executable-by users of the request are dropped
            // here, while the v1 client sends them.
            var r = Call(c => c.DescribeImages(new V4.DescribeImagesRequest { ImageIds = request.ImageId }));
            return new DescribeImagesResponse
            {
                DescribeImagesResult = new DescribeImagesResult
                {
                    Image = Map(r.Images, i => new Image
                    {
                        ImageId = i.ImageId,
                        ImageLocation = i.ImageLocation,
                        ImageState = i.State?.Value,
                        ImageType = i.ImageType?.Value,
                        OwnerId = i.OwnerId,
                        Visibility = i.Public == true ? "public" : "private",
                        ProductCode = Map(i.ProductCodes, p => p.ProductCodeId),
                        Architecture = i.Architecture?.Value,
                        KernelId = i.KernelId,
                        RamdiskId = i.RamdiskId,
                        Platform = i.Platform?.Value,
                        Tag = Map(i.Tags, Convert)
                    })
                }
            };
        }

        public DescribeSubnetsResponse DescribeSubnets(DescribeSubnetsRequest request)
        {
            // Every subnet comes back; the v1 client limits the listing to the subnet ids in the
            // request.
            var r = Call(c => c.DescribeSubnets(new V4.DescribeSubnetsRequest()));
            return new DescribeSubnetsResponse
            {
                DescribeSubnetsResult = new DescribeSubnetsResult
                {
                    Subnet = Map(r.Subnets, s => new Subnet
                    {
                        SubnetId = s.SubnetId,
                        SubnetState = s.State?.Value,
                        VpcId = s.VpcId,
                        CidrBlock = s.CidrBlock,
                        AvailableIpAddressCount = s.AvailableIpAddressCount ?? 0,
                        AvailabilityZone = s.AvailabilityZone
                    })
                }
            };
        }

        public DescribeCustomerGatewaysResponse DescribeCustomerGateways(DescribeCustomerGatewaysRequest request)
        {
            var r = Call(c => c.DescribeCustomerGateways(new V4.DescribeCustomerGatewaysRequest()));
            return new DescribeCustomerGatewaysResponse
            {
                DescribeCustomerGatewaysResult = new DescribeCustomerGatewaysResult
                {
                    CustomerGateway = Map(r.CustomerGateways, g => new CustomerGateway { CustomerGatewayId = g.CustomerGatewayId, CustomerGatewayState = g.State, Type = g.Type, IpAddress = g.IpAddress, BgpAsn = g.BgpAsn })
                }
            };
        }

        public DescribeBundleTasksResponse DescribeBundleTasks(DescribeBundleTasksRequest request)
        {
            var r = Call(c => c.DescribeBundleTasks(new V4.DescribeBundleTasksRequest()));
            return new DescribeBundleTasksResponse
            {
                DescribeBundleTasksResult = new DescribeBundleTasksResult
                {
                    BundleTask = Map(r.BundleTasks, b => new BundleTask
                    {
                        InstanceId = b.InstanceId,
                        BundleId = b.BundleId,
                        BundleState = b.State?.Value,
                        StartTime = Time(b.StartTime),
                        UpdateTime = Time(b.UpdateTime),
                        Progress = b.Progress,
                        BundleTaskError = b.BundleTaskError == null ? null : new BundleTaskError { Code = b.BundleTaskError.Code, Message = b.BundleTaskError.Message }
                    })
                }
            };
        }

        public DescribeReservedInstancesOfferingsResponse DescribeReservedInstancesOfferings(DescribeReservedInstancesOfferingsRequest request)
        {
            var r = Call(c => c.DescribeReservedInstancesOfferings(new V4.DescribeReservedInstancesOfferingsRequest()));
            return new DescribeReservedInstancesOfferingsResponse
            {
                DescribeReservedInstancesOfferingsResult = new DescribeReservedInstancesOfferingsResult
                {
                    ReservedInstancesOffering = Map(r.ReservedInstancesOfferings, o => new ReservedInstancesOffering
                    {
                        ReservedInstancesOfferingId = o.ReservedInstancesOfferingId,
                        InstanceType = o.InstanceType?.Value,
                        AvailabilityZone = o.AvailabilityZone,
                        Duration = o.Duration ?? 0,
                        UsagePrice = o.UsagePrice?.ToString(CultureInfo.InvariantCulture),
                        FixedPrice = o.FixedPrice?.ToString(CultureInfo.InvariantCulture),
                        ProductDescription = o.ProductDescription?.Value
                    })
                }
            };
        }

        public DescribeSpotPriceHistoryResponse DescribeSpotPriceHistory(DescribeSpotPriceHistoryRequest request)
        {
            var r = Call(c => c.DescribeSpotPriceHistory(new V4.DescribeSpotPriceHistoryRequest()));
            return new DescribeSpotPriceHistoryResponse
            {
                DescribeSpotPriceHistoryResult = new DescribeSpotPriceHistoryResult
                {
                    SpotPriceHistory = Map(r.SpotPriceHistory, p => new SpotPriceHistory { InstanceType = p.InstanceType?.Value, ProductDescription = p.ProductDescription?.Value, SpotPrice = p.Price, Timestamp = Time(p.Timestamp) })
                }
            };
        }

        public DescribeSpotDatafeedSubscriptionResponse DescribeSpotDatafeedSubscription(DescribeSpotDatafeedSubscriptionRequest request)
        {
            var s = Call(c => c.DescribeSpotDatafeedSubscription(new V4.DescribeSpotDatafeedSubscriptionRequest())).SpotDatafeedSubscription;
            return new DescribeSpotDatafeedSubscriptionResponse
            {
                DescribeSpotDatafeedSubscriptionResult = new DescribeSpotDatafeedSubscriptionResult
                {
                    SpotDatafeedSubscription = s == null ? null : new SpotDatafeedSubscription { OwnerId = s.OwnerId, Bucket = s.Bucket, Prefix = s.Prefix, State = s.State?.Value }
                }
            };
        }
    }
}
