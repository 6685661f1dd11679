/*
 * Lists, creates and deletes EC2 key pairs for an account and region endpoint through the
 * account's API client, and turns EC2 service errors into TelroRiaException. Listing keeps a
 * single static cache entry for the last account and endpoint asked for, and a request for another
 * pair replaces it. Create and delete leave the cache as it is, so a later listing for the same
 * account and endpoint returns the earlier list until ClearCache runs.
 */
using System.Collections.Generic;
using System.Linq;
using Amazon.EC2;
using Amazon.EC2.Model;

namespace TelroRia.ModelExtensions
{
    /// <summary>
    /// An EC2 key pair. The private key material is only known right after CreateKeyPair; listed
    /// pairs carry name and fingerprint.
    /// </summary>
    public class KeyPair : Ec2ClassWrapperBase
    {
        /// <summary>
        /// One entry shared by every caller in the process; it is null until the first successful
        /// listing and again after ClearCache.
        /// </summary>
        private static KeyPairCache _cache;

        private class KeyPairCache
        {
            internal AmazonAccount Acct { get; set; }
            internal string RegionEndPoint { get; set; }
            internal List<KeyPair> KeyPairs { get; set; }
        }

        private KeyPair(Amazon.EC2.Model.KeyPair kp, AmazonAccount acct)
            : base(acct)
        {
            this.KeyName = kp.KeyName;
            this.KeyFingerPrint = kp.KeyFingerprint;
            this.KeyMaterial = kp.KeyMaterial;
        }

        public string KeyName { get; set; }
        public string KeyFingerPrint { get; set; }
        public string KeyMaterial { get; set; }

        public static void ClearCache()
        {
            _cache = null;
        }

        /// <summary>
        /// Served from the cache while the account and endpoint are the same as last time.
        /// </summary>
        public static List<KeyPair> GetKeyPairs(AmazonAccount acct, string regionEndPoint)
        {
            // Accounts are matched by AccountName, not by reference. Example: listing for account
            // A at endpoint X, then for B at X, replaces the entry, so going back to A calls EC2
            // again.
            if (_cache != null && _cache.Acct.AccountName.Equals(acct.AccountName) && _cache.RegionEndPoint.Equals(regionEndPoint))
            {
                return _cache.KeyPairs;
            }
            try
            {
                AmazonEC2 cli = acct.GetAmazonAPIClient(regionEndPoint);
                // The cache stores this same list object, so a caller that changes it changes what
                // later cached calls return.
                var items = cli.DescribeKeyPairs(new DescribeKeyPairsRequest()).DescribeKeyPairsResult.KeyPair.Select(kp => new KeyPair(kp, acct)).ToList();
                _cache = new KeyPairCache() { Acct = acct, RegionEndPoint = regionEndPoint, KeyPairs = items };
                return items;
            }
            catch (AmazonEC2Exception wax)
            {
                // Only AmazonEC2Exception is wrapped; any other exception passes out unchanged,
                // and a failed call leaves the cache as it was.
                throw new TelroRiaException(wax);
            }
        }

        public static KeyPair CreateKeyPair(AmazonAccount acct, string keyName, string regionEndPoint)
        {
            try
            {
                AmazonEC2 cli = acct.GetAmazonAPIClient(regionEndPoint);
                CreateKeyPairRequest request = new CreateKeyPairRequest();
                request.KeyName = keyName;
                // The returned pair carries the key material from the create response, and it is
                // not added to the cache.
                return new KeyPair(cli.CreateKeyPair(request).CreateKeyPairResult.KeyPair, acct);
            }
            catch (AmazonEC2Exception wax)
            {
                throw new TelroRiaException(wax);
            }
        }

        public static void DeleteKeyPair(AmazonAccount acct, string regionEndPoint, string keyName)
        {
            try
            {
                AmazonEC2 cli = acct.GetAmazonAPIClient(regionEndPoint);
                DeleteKeyPairRequest request = new DeleteKeyPairRequest();
                request.KeyName = keyName;
                cli.DeleteKeyPair(request);
            }
            catch (AmazonEC2Exception wax)
            {
                throw new TelroRiaException(wax);
            }
        }
    }
}
