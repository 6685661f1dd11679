// Stand-in for the AWS SDK for .NET v1: resource tags.
using System.Collections.Generic;

namespace Amazon.EC2.Model
{
    public class Tag
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }

    /// <summary>A tag with the resource it is on.</summary>
    public class ResourceTag
    {
        public string ResourceId { get; set; }
        public string ResourceType { get; set; }
        public string Key { get; set; }
        public string Value { get; set; }
    }

    /// <summary>A tag to delete; it is deleted only while its value matches.</summary>
    public class DeleteTags
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }

    public class CreateTagsRequest
    {
        public List<string> ResourceId { get; set; } = new List<string>();
        public List<Tag> Tag { get; set; } = new List<Tag>();
    }

    public class DeleteTagsRequest
    {
        public List<string> ResourceId { get; set; } = new List<string>();
        public List<DeleteTags> Tag { get; set; } = new List<DeleteTags>();
    }

    public class DescribeTagsRequest
    {
    }

    public class DescribeTagsResponse : AmazonWebServiceResponse
    {
        public DescribeTagsResult DescribeTagsResult { get; set; }
    }

    public class DescribeTagsResult
    {
        public List<ResourceTag> ResourceTag { get; set; }
    }
}
