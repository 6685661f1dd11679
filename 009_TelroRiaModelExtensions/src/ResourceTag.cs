/*
 * Reads and deletes EC2 resource tags and derives two views from them: a display name for an
 * instance and a sorted list of categories. Every read sends a fresh unfiltered DescribeTags
 * request for the account and region, except GetCategories, which fills a static list once and
 * then serves it. Objects made with NewTag exist only locally until passed to DeleteTag.
 */
#region using

using System;
using System.Collections.Generic;
using System.Linq;
using Amazon.EC2;
using Amazon.EC2.Model;

#endregion

namespace TelroRia.ModelExtensions
{
	public class ResourceTag : Ec2ClassWrapperBase
	{
		#region constructors

		private ResourceTag(Amazon.EC2.Model.ResourceTag tag, AmazonAccount acct)
			: base(acct)
		{
			this.Key = tag.Key;
			this.Value = tag.Value;
			this.ResourceId = tag.ResourceId;
			this.ResourceType = tag.ResourceType;
		}

		private ResourceTag(AmazonAccount acct, string resourceID, string resourceType, string key, string value)
			:base(acct)
		{
			this.ResourceId = resourceID;
			this.ResourceType = resourceType;
			this.Key = key;
			this.Value = value;
		}

		#endregion constructors

		/// <summary>
		/// Shared by all callers and not keyed by account or region: once filled, GetCategories
		/// returns it whatever arguments it gets, until ClearCategoryCache sets it back to null.
		/// </summary>
		private static List<string> _categoryCache = null;

		public static void ClearCategoryCache()
		{
			_categoryCache = null;
		}

		public static ResourceTag NewTag(AmazonAccount acct, string resourceID, string resourceType, string key, string value)
		{
			return new ResourceTag(acct, resourceID, resourceType, key, value);
		}

		public static string GetInstanceNameForInstanceID(AmazonAccount acct, string regionEndPoint, string InstanceId)
		{
			IEnumerable<ResourceTag> tags = GetTags(acct, regionEndPoint);
			// Fetches every tag on each call, then matches the resource id exactly and the key
			// case-insensitively through ToLower; a tag keyed "Instance Name" with value "web1"
			// yields "web1", and with no such tag or an empty value the id itself is returned.
			string s = tags.Where(t => { if (t.ResourceId == InstanceId && t.Key.ToLower() == "instance name") return true; return false; }).Select(t => { return t.Value; }).FirstOrDefault();
			if (!string.IsNullOrEmpty(s))
				return s;
			else
				return InstanceId;		
		}

		public string Key
		{ get; set; }

		public string Value
		{ get; set; }

		public string ResourceId
		{ get; set; }

		public string ResourceType
		{ get; set; }

		public static IEnumerable<ResourceTag> GetTags(AmazonAccount acct, string regionEndPoint)
		{
			return GetResponse(acct, regionEndPoint).DescribeTagsResult.ResourceTag.Select(t => new ResourceTag(t, acct));
		}

		public static IEnumerable<string> GetCategories(AmazonAccount acct, string regionEndPoint)
		{
			if (_categoryCache == null)
			{
				// Splits each category value on ';', dropping empty pieces, then removes
				// duplicates and sorts: values "b;a" and "a;;c" give a, b, c.
				_categoryCache = GetResponse(acct, regionEndPoint).DescribeTagsResult.ResourceTag.Where(t => t.Key.ToLower() == "category")
					.SelectMany(t => t.Value.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries), (t, cat) => cat)
					.Distinct().OrderBy(c => c).ToList();

			}
			return _categoryCache;
		}

		private static DescribeTagsResponse GetResponse(AmazonAccount acct, string regionEndPoint)
		{
			try
			{
				AmazonEC2 cli = acct.GetAmazonAPIClient(regionEndPoint);
				DescribeTagsRequest request = new DescribeTagsRequest();
				return cli.DescribeTags(request);
			}
			catch (AmazonEC2Exception wax)
			{
				throw new TelroRiaException(wax);
			}
		}

        public static void DeleteTag(AmazonAccount acct, string regionEndPoint, ResourceTag tag)
        {
            try
            {
                AmazonEC2 cli = acct.GetAmazonAPIClient(regionEndPoint);
                DeleteTagsRequest request = new DeleteTagsRequest();
                // The delete names one resource and sends both the tag's key and its value.
                request.ResourceId = new List<string> { tag.ResourceId };
                request.Tag = new List<DeleteTags>() { new DeleteTags() { Key = tag.Key, Value = tag.Value } };
                cli.DeleteTags(request);
            }
            catch (AmazonEC2Exception wax)
            {
                throw new TelroRiaException(wax);
            }
        }
	}
}
