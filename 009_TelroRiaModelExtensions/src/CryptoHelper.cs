using System;
using System.IO;
using System.Text;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Encodings;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.OpenSsl;

namespace TelroRia.ModelExtensions
{
    internal static class CryptoHelper
    {
        /// <summary>
        /// EC2 encrypts a Windows instance's administrator password with the public key of the
        /// instance's key pair (RSA, PKCS#1 padding) and hands it out base64 encoded; the private
        /// key of that pair, as PEM text, decrypts it.
        /// </summary>
        public static string DecryptAdministratorPassword(string encrypted, string privateKey)
        {
            object pem = new PemReader(new StringReader(privateKey)).ReadObject();
            AsymmetricKeyParameter key = pem is AsymmetricCipherKeyPair ? ((AsymmetricCipherKeyPair)pem).Private : (AsymmetricKeyParameter)pem;

            var cipher = new Pkcs1Encoding(new RsaEngine());
            cipher.Init(false, key);
            byte[] data = Convert.FromBase64String(encrypted);
            return Encoding.UTF8.GetString(cipher.ProcessBlock(data, 0, data.Length));
        }
    }
}
