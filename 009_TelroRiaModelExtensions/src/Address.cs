/*
 * Wraps elastic IP address calls to EC2: listing addresses as objects or XML, allocating a new
 * one, associating it with an instance, disassociating it and releasing it. Every operation gets a
 * client from the account for the given region endpoint and sends a single request, and nothing is
 * cached between calls. The public IP string returned on allocation is the handle the other
 * operations take. Service errors surface as TelroRiaException.
 */
#region using

using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Amazon.EC2;
using Amazon.EC2.Model;

#endregion

namespace TelroRia.ModelExtensions
{
	public class Address : Ec2ClassWrapperBase
	{
		#region private constructor

		/// <summary>
		/// Copies only the instance id and public IP from the SDK object; the account is handed to
		/// the base class.
		/// </summary>
		private Address(Amazon.EC2.Model.Address a, AmazonAccount acct)
			: base(acct)
		{
			this.InstanceId = a.InstanceId;
			this.PublicIp = a.PublicIp;
		}

		#endregion private constructor

		#region properties

		public string InstanceId
		{ get; set; }

		public string PublicIp
		{ get; set; }

		#endregion properties

		public static IEnumerable<Address> GetAddresses(AmazonAccount acct, string regionEndPoint)
		{
			// The request is sent when this method runs, but the Select is deferred, so new
			// Address objects are built on each enumeration of the result.
			return GetResponse(acct, regionEndPoint).DescribeAddressesResult.Address.Select(a=>new Address(a, acct));
		}

		public static XElement GetAddressesXML(AmazonAccount acct, string regionEndPoint)
		{
			// Returns the raw response re-parsed as XML rather than mapped objects; XElement.Parse
			// throws if the text is not well-formed.
			return XElement.Parse(GetResponse(acct, regionEndPoint).ToXML());
		}

		/// <summary>
		/// Service errors are rethrown as TelroRiaException so callers handle one exception type;
		/// other exceptions pass through unchanged.
		/// </summary>
		private static DescribeAddressesResponse GetResponse(AmazonAccount acct, string regionEndPoint)
		{
			try
			{
				AmazonEC2 cli = acct.GetAmazonAPIClient(regionEndPoint);
				DescribeAddressesRequest request = new DescribeAddressesRequest();
				return cli.DescribeAddresses(request);
			}
			catch (AmazonEC2Exception wax)
			{
				throw new TelroRiaException(wax);
			}
		}

		public static void AssociateAdddress(AmazonAccount acct, string regionEndPoint, string instanceID, string publicip)
		{
			try
			{
				AmazonEC2 cli = acct.GetAmazonAPIClient(regionEndPoint);
				AssociateAddressRequest request = new AssociateAddressRequest();
				request.InstanceId = instanceID;
				request.PublicIp = publicip;
				cli.AssociateAddress(request);
			}
			catch (AmazonEC2Exception wax)
			{
				throw new TelroRiaException(wax);
			}
		}

		public static void DisassociateAddress(AmazonAccount acct, string regionEndPoint, string publicIP)
		{
			try
			{
				AmazonEC2 cli = acct.GetAmazonAPIClient(regionEndPoint);
				DisassociateAddressRequest request = new DisassociateAddressRequest();
				request.PublicIp = publicIP;
				cli.DisassociateAddress(request);
			}
			catch (AmazonEC2Exception wax)
			{
				throw new TelroRiaException(wax);
			}
		}

		public static string CreateNewAddress(AmazonAccount acct, string regionEndPoint)
		{
			try
			{
				AmazonEC2 cli = acct.GetAmazonAPIClient(regionEndPoint);
				AllocateAddressRequest request = new AllocateAddressRequest();
				AllocateAddressResponse response = cli.AllocateAddress(request);
				// The returned public IP string is the key that AssociateAdddress,
				// DisassociateAddress and ReleaseAddress take.
				return response.AllocateAddressResult.PublicIp;
			}
			catch (AmazonEC2Exception wax)
			{
				throw new TelroRiaException(wax);
			}
		}

		public static void ReleaseAddress(AmazonAccount acct, string regionEndPoint, Address address)
		{
			try
			{
				AmazonEC2 cli = acct.GetAmazonAPIClient(regionEndPoint);
				ReleaseAddressRequest request = new ReleaseAddressRequest();
				// Only PublicIp is read from the passed object; its InstanceId plays no part in
				// the release.
				request.PublicIp = address.PublicIp;
				cli.ReleaseAddress(request);
			}
			catch (AmazonEC2Exception wax)
			{
				throw new TelroRiaException(wax);
			}
		}
	}
}
