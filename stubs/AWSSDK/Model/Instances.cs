// Stand-in for the AWS SDK for .NET v1: instances, their reservations and state changes.
using System.Collections.Generic;

namespace Amazon.EC2.Model
{
    public class Reservation
    {
        public string ReservationId { get; set; }
        public string OwnerId { get; set; }
        public string RequesterId { get; set; }
        public List<string> GroupName { get; set; } = new List<string>();
        public List<RunningInstance> RunningInstance { get; set; } = new List<RunningInstance>();
    }

    public class RunningInstance
    {
        public string InstanceId { get; set; }
        public string ImageId { get; set; }
        public InstanceState InstanceState { get; set; }
        public string PrivateDnsName { get; set; }
        public string PublicDnsName { get; set; }
        public string StateTransitionReason { get; set; }
        public string KeyName { get; set; }
        public string AmiLaunchIndex { get; set; }
        public string InstanceType { get; set; }
        public Placement Placement { get; set; }
        public string KernelId { get; set; }
        public string RamdiskId { get; set; }
        public string Platform { get; set; }
        public Monitoring Monitoring { get; set; }
        public string SubnetId { get; set; }
        public string VpcId { get; set; }
        public string PrivateIpAddress { get; set; }
        public string IpAddress { get; set; }
        public string LaunchTime { get; set; }
        public List<Tag> Tag { get; set; } = new List<Tag>();
    }

    public class InstanceState
    {
        public string Name { get; set; }
    }

    public class Placement
    {
        public string AvailabilityZone { get; set; }
    }

    public class Monitoring
    {
        public string MonitoringState { get; set; }
    }

    public class InstanceStateChange
    {
        public string InstanceId { get; set; }
        public InstanceState CurrentState { get; set; }
    }

    public class PasswordData
    {
        public string Data { get; set; }
    }

    public class ConsoleOutput
    {
        public string Output { get; set; }
    }

    public class InstanceAttribute
    {
        public string InstanceId { get; set; }
        public bool DisableApiTermination { get; set; }
        public string InstanceInitiatedShutdownBehavior { get; set; }
        public string InstanceType { get; set; }
        public string KernelId { get; set; }
        public string RamdiskId { get; set; }
        public string RootDeviceName { get; set; }
        public string UserData { get; set; }
    }

    /// <summary>
    /// Only instance IDs can be set in this stub; the SDK's request also accepts filters.
    /// </summary>
    public class DescribeInstancesRequest
    {
        public List<string> InstanceId { get; set; } = new List<string>();
    }

    public class DescribeInstancesResponse : AmazonWebServiceResponse
    {
        public DescribeInstancesResult DescribeInstancesResult { get; set; }
    }

    public class DescribeInstancesResult
    {
        public List<Reservation> Reservation { get; set; }
    }

    /// <summary>
    /// Holds only the image, key, security groups, type and counts. The SDK's request carries many
    /// more launch settings, such as user data and placement, which this stub cannot pass.
    /// </summary>
    public class RunInstancesRequest
    {
        public string ImageId { get; set; }
        public string KeyName { get; set; }
        public List<string> SecurityGroup { get; set; } = new List<string>();
        public string InstanceType { get; set; }
        public decimal MinCount { get; set; }
        public decimal MaxCount { get; set; }
    }

    public class RunInstancesResponse : AmazonWebServiceResponse
    {
        public RunInstancesResult RunInstancesResult { get; set; }
    }

    public class RunInstancesResult
    {
        public Reservation Reservation { get; set; }
    }

    public class TerminateInstancesRequest
    {
        public List<string> InstanceId { get; set; } = new List<string>();
    }

    public class TerminateInstancesResponse : AmazonWebServiceResponse
    {
        public TerminateInstancesResult TerminateInstancesResult { get; set; }
    }

    public class TerminateInstancesResult
    {
        public List<InstanceStateChange> TerminatingInstance { get; set; }
    }

    public class StartInstancesRequest
    {
        public List<string> InstanceId { get; set; } = new List<string>();
    }

    public class StartInstancesResponse : AmazonWebServiceResponse
    {
        public StartInstancesResult StartInstancesResult { get; set; }
    }

    public class StartInstancesResult
    {
        public List<InstanceStateChange> StartingInstances { get; set; }
    }

    public class StopInstancesRequest
    {
        public List<string> InstanceId { get; set; } = new List<string>();
    }

    public class StopInstancesResponse : AmazonWebServiceResponse
    {
        public StopInstancesResult StopInstancesResult { get; set; }
    }

    public class StopInstancesResult
    {
        public List<InstanceStateChange> StoppingInstances { get; set; }
    }

    public class RebootInstancesRequest
    {
        public List<string> InstanceId { get; set; } = new List<string>();
    }

    public class GetPasswordDataRequest
    {
        public string InstanceId { get; set; }
    }

    public class GetPasswordDataResponse : AmazonWebServiceResponse
    {
        public GetPasswordDataResult GetPasswordDataResult { get; set; }
    }

    public class GetPasswordDataResult
    {
        public PasswordData PasswordData { get; set; }
    }

    public class GetConsoleOutputRequest
    {
        public string InstanceId { get; set; }
    }

    public class GetConsoleOutputResponse : AmazonWebServiceResponse
    {
        public GetConsoleOutputResult GetConsoleOutputResult { get; set; }
    }

    public class GetConsoleOutputResult
    {
        public ConsoleOutput ConsoleOutput { get; set; }
    }

    public class DescribeInstanceAttributeRequest
    {
        public string InstanceId { get; set; }
        public string Attribute { get; set; }
    }

    public class DescribeInstanceAttributeResponse : AmazonWebServiceResponse
    {
        public DescribeInstanceAttributeResult DescribeInstanceAttributeResult { get; set; }
    }

    public class DescribeInstanceAttributeResult
    {
        public InstanceAttribute InstanceAttribute { get; set; }
    }
}
