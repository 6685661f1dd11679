/*
 * Wraps EC2 machine images and a separate list of hub image IDs. GetAllImages and GetImage query
 * describe-images through a region endpoint and copy each image, with its tags, into this class;
 * IsFavorite reads those tags. HubImageId instead downloads an XML document over HTTP on every
 * access and turns each image element into a key/value pair. Any failure there is reported through
 * the exception class declared at the end.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml.Linq;
using Amazon.EC2;
using Amazon.EC2.Model;

namespace TelroRia.ModelExtensions
{
    public class MachineImage : Ec2ClassWrapperBase
    {
        private MachineImage(Image image, AmazonAccount acct)
            : base(acct)
        {
            Architecture = image.Architecture;
            ImageId = image.ImageId;
            ImageLocation = image.ImageLocation;
            ImageState = image.ImageState;
            ImageType = image.ImageType;
            KernelId = image.KernelId;
            OwnerId = image.OwnerId;
            Platform = image.Platform;
            // Product codes are joined into one string, e.g. codes "a" and "b" give "a, b"; a null
            // list gives an empty string.
            ProductCode = image.ProductCode != null ? string.Join(", ", image.ProductCode.ToArray()) : string.Empty;
            RamdiskId = image.RamdiskId;
            Visibility = image.Visibility.Trim();
            // Tags are copied into a list once, at construction, so later tag changes on the
            // service are not seen by this instance. The setter is private, so callers can change
            // only the list's contents.
            Tags = image.Tag.Select(t => new Tag(t, acct)).ToList();
        }

        public string Architecture { get; set; }

        public string ImageId { get; set; }

        public string ImageLocation { get; set; }

        public string ImageState { get; set; }

        public string ImageType { get; set; }

        public string KernelId { get; set; }

        public string OwnerId { get; set; }

        public string Platform { get; set; }

        public string ProductCode { get; set; }

        public string RamdiskId { get; set; }

        public string Visibility { get; set; }

        public List<Tag> Tags { get; private set; }

        public bool IsFavorite
        {
            get
            {
                if (Tags == null)
                {
                    return false;
                }
                // Only the tag key is checked, and case is ignored, so a key of "Favorite" or
                // "FAVORITE" marks the image; the tag value plays no part.
                return Tags.Any(t => t.Key.Equals("favorite", StringComparison.InvariantCultureIgnoreCase));
            }
        }

        public static List<KeyValuePair<string, string>> HubImageId
        {
            get
            {
                try
                {
                    XElement xmlDocument = GetHubImageXmlDocument();
                    if (xmlDocument != null)
                    {
                        // Each image element becomes a pair. The key is its "tcd" attribute, which
                        // is null when the attribute is absent, and the value is the element's
                        // text. Duplicates are kept because the result is a list, not a
                        // dictionary.
                        return xmlDocument.Descendants("image")
                                          .Select(x => new KeyValuePair<string, string>((string)x.Attribute("tcd"), (string)x))
                                          .ToList();
                    }

                    throw new QuestNoValidDataHubAMIImage("Could not retrieve valid hub AMI's");
                }
                catch (Exception ex)
                {
                    // Every failure is rethrown as the same exception type carrying only the
                    // original message. This includes the throw just above and any network or
                    // parse error.
                    throw new QuestNoValidDataHubAMIImage(ex.Message);
                }
            }
        }

        private static XElement GetHubImageXmlDocument()
        {
            // The document is fetched synchronously and read to the end before parsing, so the
            // call blocks until the download finishes. HTTP or XML errors propagate to the caller.
            var request = WebRequest.Create("http://hubimages.example/hubimages.xml");
            var response = request.GetResponse();
            var readStream = new StreamReader(response.GetResponseStream());
            XElement amis = XElement.Parse(readStream.ReadToEnd());

            return amis;
        }

        /// <summary>
        /// Gets all the images available on AWS for the given account access credentials. This includes public, shared and private images to the given account.
        /// </summary>
        /// <param name="acct">The AmazonAccount instance</param>
        /// <returns>IEnumerable of MachineImage instances</returns>
        public static IEnumerable<MachineImage> GetAllImages(AmazonAccount acct, string regionEndPoint)
        {
            try
            {
                AmazonEC2 ec2 = acct.GetAmazonAPIClient(regionEndPoint);
                var request = new DescribeImagesRequest();
                DescribeImagesResponse response = ec2.DescribeImages(request);

                // Only images whose ID begins with "ami" are kept, e.g. "ami-eaf00e83" passes. The
                // filter and projection run only when the caller enumerates.
                var images = response.DescribeImagesResult.Image.Where(img => img.ImageId.StartsWith("ami")).Select(img => new MachineImage(img, acct));

                return images;
            }
            catch (AmazonEC2Exception awsEc2EX)
            {
                throw new TelroRiaException(awsEc2EX);
            }
        }

        /// <summary>
        /// Gets the Machine image for the given ImageId
        /// </summary>
        /// <param name="acct">The Amazon Account</param>
        /// <param name="regionEndPoint">The Region End Point</param>
        /// <param name="imageId">The image ID. e.g ami-eaf00e83</param>
        /// <returns></returns>
        public static MachineImage GetImage(AmazonAccount acct, string regionEndPoint, string ImageId)
        {
            try
            {
                AmazonEC2 ec2 = acct.GetAmazonAPIClient(regionEndPoint);

                var request = new DescribeImagesRequest();
                request.ImageId.Add(ImageId);

                DescribeImagesResponse response = ec2.DescribeImages(request);

                // SingleOrDefault gives null when no image matches and throws
                // InvalidOperationException if more than one comes back. That exception is not an
                // AmazonEC2Exception, so it passes through unwrapped.
                return response.DescribeImagesResult.Image.Select(img => new MachineImage(img, acct)).SingleOrDefault();
            }
            catch (AmazonEC2Exception awsEc2EX)
            {
                throw new TelroRiaException(awsEc2EX);
            }
        }
    }

    public class QuestNoValidDataHubAMIImage:
        Exception
    {
        public QuestNoValidDataHubAMIImage(string message)
            : base(message)
        {
        }
    }
}
