/*
 * Fetches spot price history for an account and region with an unfiltered request, returning it as
 * raw XML or as wrapper objects. Both paths share GetResponse, which turns service errors into
 * TelroRiaException.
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
	public class SpotPriceHistory : Ec2ClassWrapperBase
	{
		private SpotPriceHistory(Amazon.EC2.Model.SpotPriceHistory hist, AmazonAccount acct)
			:base(acct)
		{
			this.InstanceType = hist.InstanceType;
			this.ProductDescription = hist.ProductDescription;
			this.SpotPrice = hist.SpotPrice;
			// The timestamp is parsed with DateTime.Parse under the current culture, so an
			// unparsable value throws FormatException while the wrappers are enumerated; the price
			// stays a string.
			this.Timestamp = DateTime.Parse(hist.Timestamp);
		}

		public string InstanceType
		{
			get;
			set;
		}

		public string ProductDescription
		{
			get;
			set;
		}

		public string SpotPrice
		{
			get;
			set;
		}

		public DateTime Timestamp
		{
			get;
			set;
		}

		private static DescribeSpotPriceHistoryResponse GetResponse(AmazonAccount acct, string regionEndPoint)
		{
			try
			{
				AmazonEC2 cli = acct.GetAmazonAPIClient(regionEndPoint);
				DescribeSpotPriceHistoryRequest request = new DescribeSpotPriceHistoryRequest();
				return cli.DescribeSpotPriceHistory(request);
			}
			catch (AmazonEC2Exception wax)
			{
				throw new TelroRiaException(wax);
			}
		}

		public static XElement GetSpotPriceHistoryXML(AmazonAccount acct, string regionEndPoint)
		{
			return XElement.Parse(GetResponse(acct, regionEndPoint).ToXML());
		}

		public static IEnumerable<SpotPriceHistory> GetSpotPriceHistory(AmazonAccount acct, string regionEndPoint)
		{
			// Mapping is deferred, so each enumeration of the result builds fresh objects from the
			// one response.
			return GetResponse(acct, regionEndPoint).DescribeSpotPriceHistoryResult.SpotPriceHistory.Select(sh => new SpotPriceHistory(sh, acct));
		}
	}
}
