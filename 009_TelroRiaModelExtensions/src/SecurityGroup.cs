/*
 * Wraps the EC2 security groups of one account and region endpoint. It reads them with
 * DescribeSecurityGroups, turns each SDK group and its IpPermission list into wrapper objects, and
 * sends create, delete, authorize and revoke requests. Every API call gets a client from the
 * account for the given endpoint and rethrows AmazonEC2Exception as TelroRiaException.
 * GetSecurityGroups keeps a static cache with one entry, keyed by account name and endpoint. The
 * create paths clear that cache, and HubSecurityGroupExists and CreateHubSecurityGroup read
 * through it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Amazon.EC2.Model;
using Amazon.EC2;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.Data;

namespace TelroRia.ModelExtensions
{
    public class SecurityGroup : Ec2ClassWrapperBase
    {
        /// <summary>
        /// This field is shared by every caller in the process and holds only the most recent
        /// account and endpoint pair; null means the next GetSecurityGroups call queries EC2.
        /// </summary>
        private static SecurityGroupCache _cache = null;

        /// <summary>
        /// base(acct) runs before this body, which matters because GetIpPermissions reads
        /// this.AmazonAccount.
        /// </summary>
        private SecurityGroup(Amazon.EC2.Model.SecurityGroup sg, AmazonAccount acct)
            : base(acct)
        {
            this.GroupDescription = sg.GroupDescription;
            this.GroupName = sg.GroupName;
            this.IpPermissions = GetIpPermissions(sg.IpPermission);
            this.OwnerId = sg.OwnerId;
        }

        /// <summary>
        /// Builds a new list with one IpPermission wrapper per SDK entry, kept in the same order;
        /// Select throws ArgumentNullException if list is null.
        /// </summary>
        private List<IpPermission> GetIpPermissions(List<Amazon.EC2.Model.IpPermission> list)
        {
            return list.Select(ip => new IpPermission(ip, this.AmazonAccount)).ToList();
        }

        /// <summary>
        /// Holds a single cache entry: the account and endpoint that the Groups list was fetched
        /// for.
        /// </summary>
        private class SecurityGroupCache
        {
            public AmazonAccount acct { get; set; }
            public string regionEndPoint { get; set; }
            public List<SecurityGroup> Groups {get;set;}
        }

        /// <summary>
        /// Makes the next GetSecurityGroups call, for any account, query EC2 again.
        /// </summary>
        public static void ClearCache()
        {
            _cache = null;
        }

        public string GroupDescription { get; set; }
        public string GroupName { get; set; }
        public List<IpPermission> IpPermissions { get; set; }
        public string OwnerId { get; set; }

        /// <summary>
        /// The request sets no filters, so every group visible to the account at that endpoint is
        /// returned.
        /// </summary>
        private static DescribeSecurityGroupsResponse GetResponse(AmazonAccount acct, string regionEndPoint)
        {
            try
            {
                AmazonEC2 client = acct.GetAmazonAPIClient(regionEndPoint);
                DescribeSecurityGroupsRequest req = new DescribeSecurityGroupsRequest();
                DescribeSecurityGroupsResponse resp = client.DescribeSecurityGroups(req);
                return resp;
            }
            catch (AmazonEC2Exception e)
            {
                throw new TelroRiaException(e);
            }
         }

        /// <summary>
        /// Identifies this group only by GroupName and takes the protocol and ports from ip, while
        /// the CIDR comes from ipRange instead of from ip.
        /// </summary>
        public void RevokePermission( string regionEndPoint,IpPermission ip, string ipRange)
        {
            try
            {
                AmazonEC2 client = AmazonAccount.GetAmazonAPIClient(regionEndPoint);
                RevokeSecurityGroupIngressRequest req = new RevokeSecurityGroupIngressRequest();
                req.GroupName = this.GroupName;
                req.IpProtocol = ip.IpProtocol;
                req.FromPort = ip.FromPort;
                req.ToPort = ip.ToPort;
                req.CidrIp = ipRange;
                client.RevokeSecurityGroupIngress(req);

            }
            catch (AmazonEC2Exception e)
            {
                throw new TelroRiaException(e);
            }

        }


        /// <summary>
        /// Deletes by GroupName through this wrapper's own account, at whatever endpoint is passed
        /// in.
        /// </summary>
        public void DeleteSecurityGroup(string regionEndPoint)
        {
            try
            {
                AmazonEC2 client = AmazonAccount.GetAmazonAPIClient(regionEndPoint);
                DeleteSecurityGroupRequest req = new DeleteSecurityGroupRequest();
                req.GroupName = this.GroupName;
                client.DeleteSecurityGroup(req);
            }
            catch (AmazonEC2Exception e)
            {
                throw new TelroRiaException(e);
            }
        }



        /// <summary>
        /// Always fetches a fresh response, bypassing the cache, and parses its XML form.
        /// </summary>
        public static XElement GetSecurityGroupsXML(AmazonAccount acct, string regionEndPoint)
        {
            return XElement.Parse(GetResponse(acct, regionEndPoint).ToXML());
        }

        /// <summary>
        /// A cache hit needs both the account name and the endpoint to match. On a hit the same
        /// list instance is returned, so a change one caller makes to it is seen by later callers.
        /// Example: a call for account A at endpoint X fills the cache, a call for A at Y refetches
        /// and replaces the entry, and a later call for A at X fetches again.
        /// </summary>
        public static List<SecurityGroup> GetSecurityGroups(AmazonAccount acct, string regionEndPoint)
        {
            if ( _cache != null && _cache.acct.AccountName.Equals(acct.AccountName) && _cache.regionEndPoint.Equals(regionEndPoint))
            {
                return _cache.Groups;
            }

            // ToList builds all the wrappers now, so the cached list is not re-evaluated on each
            // read.
            List<SecurityGroup> list = (from sg in GetResponse(acct, regionEndPoint).DescribeSecurityGroupsResult.SecurityGroup
                                        select new SecurityGroup(sg, acct)).ToList();

            _cache = new SecurityGroupCache();
            _cache.acct = acct;
            _cache.regionEndPoint = regionEndPoint;
            _cache.Groups = list;
            return list;
        }

        /// <summary>
        /// The cache is cleared only after the create succeeds, so the new group appears on the
        /// next GetSecurityGroups call; if the create throws, the cache is kept.
        /// </summary>
        public static void AddNewSecurityGroup(AmazonAccount acct, string regionEndPoint, string securityGroupName, string description)
        {
            try
            {
                AmazonEC2 client = acct.GetAmazonAPIClient(regionEndPoint);
                CreateSecurityGroupRequest req = new CreateSecurityGroupRequest();
                req.GroupName = securityGroupName;
                req.GroupDescription = description;
                client.CreateSecurityGroup(req);
                ClearCache();
            }
            catch (AmazonEC2Exception e)
            {
                throw new TelroRiaException(e);
            }

        }

        /// <summary>
        /// Adds one ingress rule to the group named groupName for the given protocol, the port
        /// range fromPort to toPort, and ipAddress as the CIDR.
        /// </summary>
        public static void AddIPAddressPermission(AmazonAccount acct, string regionEndPoint, string groupName, string protocol, int fromPort, int toPort, string ipAddress)
        {
            try
            {
                AmazonEC2 client = acct.GetAmazonAPIClient(regionEndPoint);
                AuthorizeSecurityGroupIngressRequest req = new AuthorizeSecurityGroupIngressRequest();
                req.GroupName = groupName;
                req.IpProtocol = protocol;
                req.FromPort = fromPort;
                req.ToPort = toPort;
                req.CidrIp = ipAddress;
                client.AuthorizeSecurityGroupIngress(req);

            }
            catch (AmazonEC2Exception e)
            {
                throw new TelroRiaException(e);
            }

        }


        /// <summary>
        /// Grants ingress from the group named groupToAuthorise and owned by ownerID; the request
        /// sets no protocol and no ports.
        /// </summary>
        public static void AddGroupPermission(AmazonAccount acct, string regionEndPoint, string groupName, string groupToAuthorise, string ownerID)
        {
            try
            {
                AmazonEC2 client = acct.GetAmazonAPIClient(regionEndPoint);
                AuthorizeSecurityGroupIngressRequest req = new AuthorizeSecurityGroupIngressRequest();
                req.GroupName = groupName;
                req.SourceSecurityGroupOwnerId = ownerID;
                req.SourceSecurityGroupName = groupToAuthorise;
                client.AuthorizeSecurityGroupIngress(req);

            }
            catch (AmazonEC2Exception e)
            {
                throw new TelroRiaException(e);
            }

        }

        /// <summary>
        /// A fixed name that both the check and the create use to find the hub group.
        /// </summary>
        public static string HubSecName
        {
            get { return "QuestDataHubSecGroup"; }
        }

        /// <summary>
        /// Reads through the cache. SingleOrDefault returns null when no group has the hub name and
        /// throws InvalidOperationException when more than one does.
        /// </summary>
        public static bool HubSecurityGroupExists(AmazonAccount acct, string regionEndPoint)
        {
            SecurityGroup sg = GetSecurityGroups(acct, regionEndPoint).Where(o => o.GroupName == HubSecName).SingleOrDefault();
            return (sg == null) ? false : true;
        }

        /// <summary>
        /// If a group with the hub name already exists, no request is sent and the name is
        /// returned. Otherwise the group is created and given three single-port TCP rules.
        /// </summary>
        public static String CreateHubSecurityGroup(AmazonAccount acct, string regionEndPoint)
        {
            if (!HubSecurityGroupExists(acct, regionEndPoint))
            {
                try
                {

                    AmazonEC2 client = acct.GetAmazonAPIClient(regionEndPoint);
                    CreateSecurityGroupRequest req = new CreateSecurityGroupRequest();
                    req.GroupName = HubSecName;
                    req.GroupDescription = "Security Group for use with Quest Data Hub";
                    client.CreateSecurityGroup(req);
                    // The cache is cleared right after creation, so a later failed authorize
                    // cannot leave it reporting the group as missing.
                    ClearCache();


                    // One request object is reused for all three rules. Each call sends the
                    // property values as they stand at that moment, so only the port changes
                    // between calls.
                    AuthorizeSecurityGroupIngressRequest authReq = new AuthorizeSecurityGroupIngressRequest();
                    authReq.GroupName = HubSecName;
                    authReq.IpProtocol = "tcp";
                    authReq.FromPort = 3306;
                    authReq.ToPort = 3306;
                    authReq.CidrIp = "0.0.0.0/0";
                    client.AuthorizeSecurityGroupIngress(authReq);

                    authReq.GroupName = HubSecName;
                    authReq.IpProtocol = "tcp";
                    authReq.FromPort = 3566;
                    authReq.ToPort = 3566;
                    authReq.CidrIp = "0.0.0.0/0";
                    client.AuthorizeSecurityGroupIngress(authReq);

                    authReq.GroupName = HubSecName;
                    authReq.IpProtocol = "tcp";
                    authReq.FromPort = 3389;
                    authReq.ToPort = 3389;
                    authReq.CidrIp = "0.0.0.0/0";
                    client.AuthorizeSecurityGroupIngress(authReq);

                }
                catch (AmazonEC2Exception e)
                {
                    // If an authorize call fails after the create, the group keeps the rules added
                    // so far and the error is rethrown.
                    throw new TelroRiaException(e);
                }
            }

            // Returned both when the group was created here and when it already existed.
            return HubSecName;

        }

        public override string ToString()
        {
            return this.GroupName;
        }
     
    }
}
