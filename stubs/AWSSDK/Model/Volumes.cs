// Stand-in for the AWS SDK for .NET v1: EBS volumes and their attachments.
using System.Collections.Generic;

namespace Amazon.EC2.Model
{
    public class Volume
    {
        public string VolumeId { get; set; }
        public string Size { get; set; }
        public string SnapshotId { get; set; }
        public string AvailabilityZone { get; set; }
        public string Status { get; set; }
        public string CreateTime { get; set; }
        public List<Attachment> Attachment { get; set; } = new List<Attachment>();
        public List<Tag> Tag { get; set; } = new List<Tag>();
    }

    public class Attachment
    {
        public string InstanceId { get; set; }
        public string Device { get; set; }
        public string AttachTime { get; set; }
        public bool DeleteOnTermination { get; set; }
    }

    public class Filter
    {
        public string Name { get; set; }
        public List<string> Value { get; set; } = new List<string>();
    }

    public class DescribeVolumesRequest
    {
        public List<string> VolumeId { get; set; } = new List<string>();
        public List<Filter> Filter { get; set; } = new List<Filter>();
    }

    public class DescribeVolumesResponse : AmazonWebServiceResponse
    {
        public DescribeVolumesResult DescribeVolumesResult { get; set; }
    }

    public class DescribeVolumesResult
    {
        public List<Volume> Volume { get; set; }
    }

    public class CreateVolumeRequest
    {
        public string Size { get; set; }
        public string AvailabilityZone { get; set; }
    }

    public class CreateVolumeResponse : AmazonWebServiceResponse
    {
        public CreateVolumeResult CreateVolumeResult { get; set; }
    }

    public class CreateVolumeResult
    {
        public Volume Volume { get; set; }
    }

    public class AttachVolumeRequest
    {
        public string VolumeId { get; set; }
        public string InstanceId { get; set; }
        public string Device { get; set; }
    }

    public class AttachVolumeResponse : AmazonWebServiceResponse
    {
        public AttachVolumeResult AttachVolumeResult { get; set; }
    }

    public class AttachVolumeResult
    {
        public Attachment Attachment { get; set; }
    }

    public class DetachVolumeRequest
    {
        public string VolumeId { get; set; }
        public string InstanceId { get; set; }
        public string Device { get; set; }
    }

    public class DeleteVolumeRequest
    {
        public string VolumeId { get; set; }
    }
}
