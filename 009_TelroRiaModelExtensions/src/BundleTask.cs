/*
 * Lists bundle tasks for an account and region, either as the raw response XML or as wrapper
 * objects whose fields are copied from the SDK result. Both public methods go through GetResponse,
 * which sends one unfiltered request per call and turns service errors into TelroRiaException.
 */
#region using

using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Amazon.EC2;
using Amazon.EC2.Model;

#endregion

namespace TelroRia.ModelExtensions
{
	public class BundleTask : Ec2ClassWrapperBase
	{
		private BundleTask(Amazon.EC2.Model.BundleTask bt, AmazonAccount acct)
			:base(acct)

		{
			this.BundleId = bt.BundleId;
			this.BundleState = bt.BundleState;
			// Error code and message stay null when the task reports no error, so callers test
			// them before use.
			if (bt.BundleTaskError != null)
			{
				this.BundleTaskErrorCode = bt.BundleTaskError.Code;
				this.BundleTaskErrorMessage = bt.BundleTaskError.Message;
			}
			this.InstanceId = bt.InstanceId;
			// Progress and both times are kept as the strings the SDK gives, without parsing.
			this.Progress = bt.Progress;
			this.StartTime = bt.StartTime;
			this.UpdateTime = bt.UpdateTime;
		}

		public string BundleId
		{
			get;
			set;
		}

		public string BundleState
		{ get; set; }

		public string BundleTaskErrorCode
		{ get; set; }

		public string BundleTaskErrorMessage
		{ get; set; }

		public string InstanceId
		{ get; set; }

		public string Progress
		{ get; set; }

		public string StartTime
		{ get; set; }

		public string UpdateTime
		{ get; set; }

		private static DescribeBundleTasksResponse GetResponse(AmazonAccount acct, string regionEndPoint)
		{
			try
			{
				DescribeBundleTasksRequest request = new DescribeBundleTasksRequest();
				AmazonEC2 cli = acct.GetAmazonAPIClient(regionEndPoint);
				return cli.DescribeBundleTasks(request);
			}
			catch (AmazonEC2Exception wax)
			{
				throw new TelroRiaException(wax);
			}
		}

		public static XElement GetBundleTasksXML(AmazonAccount acct, string regionEndPoint)
		{
			return XElement.Parse(GetResponse(acct, regionEndPoint).ToXML());
		}

		public static IEnumerable<BundleTask> GetBundleTasks(AmazonAccount acct, string regionEndPoint)
		{
			// The request runs at call time; the wrappers are made lazily on each enumeration.
			return GetResponse(acct,regionEndPoint).DescribeBundleTasksResult.BundleTask.Select(bt => new BundleTask(bt, acct));
		}
	}
}
