/*
 * Holds a key/value tag and applies lists of them to EC2 resources. NewTag only builds a local
 * object; AddTags converts the wrappers back to SDK tags and sends one CreateTags request that
 * applies every tag to every listed resource id.
 */
#region using

using System.Collections.Generic;
using System.Linq;
using Amazon.EC2;
using Amazon.EC2.Model;

#endregion

namespace TelroRia.ModelExtensions
{
	public class Tag : Ec2ClassWrapperBase
	{
		/// <summary>
		/// Internal so other wrappers, such as Volume, can build tags from SDK data.
		/// </summary>
		internal Tag(Amazon.EC2.Model.Tag tag, AmazonAccount acct)
			:base(acct)
		{
			this.Key = tag.Key;
			this.Value = tag.Value;
		}

		private Tag(AmazonAccount acct, string Key, string Value)
			:base(acct)
		{
			this.Key = Key;
			this.Value = Value;
		}

		public string Key
		{
			get;
			set;
		}

		public string Value
		{
			get;
			set;
		}

		public static void AddTags(AmazonAccount acct, string regionEndPoint, List<string> resourceIds, List<Tag> tags)
		{
			try
			{
				AmazonEC2 cli = acct.GetAmazonAPIClient(regionEndPoint);
				CreateTagsRequest request = new CreateTagsRequest();
				request.ResourceId = resourceIds;
				request.Tag = tags.Select(t=>new Amazon.EC2.Model.Tag() {Key= t.Key, Value = t.Value }).ToList();
				cli.CreateTags(request);
			}
			catch (AmazonEC2Exception wax)
			{
				throw new TelroRiaException(wax);
			}
		}

		public static Tag NewTag(AmazonAccount acct, string Key, string Value)
		{
			return new Tag(acct, Key, Value);
		}
	}
}
