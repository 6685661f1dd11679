// Stand-in for the AWS SDK for .NET v1: machine images and bundle tasks.
using System.Collections.Generic;

namespace Amazon.EC2.Model
{
    public class Image
    {
        public string ImageId { get; set; }
        public string ImageLocation { get; set; }
        public string ImageState { get; set; }
        public string ImageType { get; set; }
        public string OwnerId { get; set; }
        public string Visibility { get; set; }
        public List<string> ProductCode { get; set; } = new List<string>();
        public string Architecture { get; set; }
        public string KernelId { get; set; }
        public string RamdiskId { get; set; }
        public string Platform { get; set; }
        public List<Tag> Tag { get; set; } = new List<Tag>();
    }

    public class BundleTask
    {
        public string InstanceId { get; set; }
        public string BundleId { get; set; }
        public string BundleState { get; set; }
        public string StartTime { get; set; }
        public string UpdateTime { get; set; }
        public string Progress { get; set; }
        public BundleTaskError BundleTaskError { get; set; }
    }

    public class BundleTaskError
    {
        public string Code { get; set; }
        public string Message { get; set; }
    }

    /// <summary>
    /// Only image IDs can be set here; the SDK's request also takes owners, executable-by users and
    /// filters.
    /// </summary>
    public class DescribeImagesRequest
    {
        public List<string> ImageId { get; set; } = new List<string>();
    }

    public class DescribeImagesResponse : AmazonWebServiceResponse
    {
        public DescribeImagesResult DescribeImagesResult { get; set; }
    }

    public class DescribeImagesResult
    {
        public List<Image> Image { get; set; }
    }

    /// <summary>
    /// Empty in this stub, unlike the SDK's request, which takes bundle IDs and filters.
    /// </summary>
    public class DescribeBundleTasksRequest
    {
    }

    public class DescribeBundleTasksResponse : AmazonWebServiceResponse
    {
        public DescribeBundleTasksResult DescribeBundleTasksResult { get; set; }
    }

    public class DescribeBundleTasksResult
    {
        public List<BundleTask> BundleTask { get; set; }
    }
}
