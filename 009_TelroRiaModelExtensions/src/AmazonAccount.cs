using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Amazon.EC2;
using Microsoft.Win32;

namespace TelroRia.ModelExtensions
{
    /// <summary>
    /// A named pair of AWS credentials. Accounts are kept per user in the registry, one key per
    /// account name, the secret key encrypted for the current user.
    /// </summary>
    public class AmazonAccount
    {
        private const string StoreKey = @"Software\TelroRia\AmazonAccounts";

        public AmazonAccount(string accountName, string accessKey, string secretKey)
        {
            AccountName = accountName;
            AccessKey = accessKey;
            SecretKey = secretKey;
        }

        public string AccountName { get; private set; }
        public string AccessKey { get; private set; }
        public string SecretKey { get; private set; }

        /// <summary>
        /// A client on these credentials for the given region endpoint.
        /// </summary>
        public AmazonEC2 GetAmazonAPIClient(string regionEndPoint)
        {
            return new AmazonEC2Client(AccessKey, SecretKey, new AmazonEC2Config() { ServiceURL = regionEndPoint });
        }

        /// <summary>
        /// True when the service accepts the credentials (the region list can be read with them).
        /// </summary>
        public bool ValidateAccount()
        {
            try
            {
                return Region.GetRegions(this).Any();
            }
            catch (TelroRiaException)
            {
                return false;
            }
        }

        public static IEnumerable<AmazonAccount> GetAllAccounts()
        {
            using (RegistryKey store = Registry.CurrentUser.CreateSubKey(StoreKey))
            {
                return store.GetSubKeyNames().Select(name =>
                {
                    using (RegistryKey key = store.OpenSubKey(name))
                    {
                        byte[] secret = ProtectedData.Unprotect(Convert.FromBase64String((string)key.GetValue("SecretKey")), null, DataProtectionScope.CurrentUser);
                        return new AmazonAccount(name, (string)key.GetValue("AccessKey"), Encoding.UTF8.GetString(secret));
                    }
                }).ToList();
            }
        }

        public static AmazonAccount AddNewAccount(string accountName, string accessKey, string secretKey)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(StoreKey + @"\" + accountName))
            {
                key.SetValue("AccessKey", accessKey);
                key.SetValue("SecretKey", Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(secretKey), null, DataProtectionScope.CurrentUser)));
            }
            return new AmazonAccount(accountName, accessKey, secretKey);
        }

        public static void RemoveAccount(AmazonAccount acct)
        {
            Registry.CurrentUser.DeleteSubKeyTree(StoreKey + @"\" + acct.AccountName, false);
        }

        public override string ToString()
        {
            return AccountName;
        }
    }
}
