/*
 * Lists the customer gateways visible through one region endpoint, as typed objects or as the raw
 * response XML. Both public methods share GetResponse, so each call makes its own describe
 * request. Unlike the other wrappers here, this class keeps no account reference.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml.Linq;
using Amazon.EC2;
using Amazon.EC2.Model;

namespace TelroRia.ModelExtensions
{
    public class CustomerGateway
    {
        private CustomerGateway(Amazon.EC2.Model.CustomerGateway g)
        {
            BgpAsn = g.BgpAsn;
            CustomerGatewayId = g.CustomerGatewayId;
            CustomerGatewayState = g.CustomerGatewayState;
            IpAddress = g.IpAddress;
            Type = g.Type;
        }

        public string BgpAsn { get; set; }

        public string CustomerGatewayId { get; set; }

        public string CustomerGatewayState { get; set; }

        public string IpAddress { get; set; }

        public string Type { get; set; }

        /// <summary>
        /// The describe request has no filters, so every gateway the account can see is returned.
        /// SDK service errors are rethrown wrapped in TelroRiaException.
        /// </summary>
        private static DescribeCustomerGatewaysResponse GetResponse(AmazonAccount acct, string regionEndPoint)
        {
            try
            {
                var request = new DescribeCustomerGatewaysRequest();
                AmazonEC2 ec2 = acct.GetAmazonAPIClient(regionEndPoint);

                return ec2.DescribeCustomerGateways(request);
            }
            catch (AmazonEC2Exception ex)
            {
                throw new TelroRiaException(ex);
            }
        }

        public static XElement GetCustomerGatewaysXML(AmazonAccount acct, string regionEndPoint)
        {
            // Parses the response's own XML serialization into an XElement, giving the caller the
            // full payload rather than only the fields copied into this class.
            return XElement.Parse(GetResponse(acct, regionEndPoint).ToXML());
        }

        public static IEnumerable<CustomerGateway> GetCustomerGateways(AmazonAccount acct, string regionEndPoint)
        {
            return GetResponse(acct, regionEndPoint).DescribeCustomerGatewaysResult.CustomerGateway.Select(cg => new CustomerGateway(cg));
        }
    }
}
