/*
 * RSA key holder built on BouncyCastle that imports and exports keys in the XML layout of the
 * platform's RSA ToXmlString, and encrypts, decrypts, signs and verifies with them. Key state
 * lives in two fields: an import fills either the public half only or both halves. Every operation
 * first calls VerifyHasKey, which generates a new 1024-bit pair when no public key exists. A new
 * instance used without an import therefore works with a random key that is lost unless it is
 * exported. Decrypting and signing need the private half; encrypting and verifying use the public
 * half.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Security.Cryptography;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Encodings;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.Crypto.Signers;

namespace Quest.Toad.Util
{
    /// <summary>
    /// RSA encrypt/decrypt class
    /// </summary>
    public class EphemeralRSAProvider
    {
        #region Fields
        /// <summary>
        /// Null whenever only a public key was imported; PublicOnly and the private-key checks
        /// depend on that.
        /// </summary>
        private RsaPrivateCrtKeyParameters privateKey;
        /// <summary>
        /// Null until a key is imported or generated; VerifyHasKey treats null here as having no
        /// key.
        /// </summary>
        private RsaKeyParameters publicKey;
        #endregion

        #region from ICryptoProvider

        /// <summary>
        /// Create key from XML serialization
        /// </summary>
        /// <param name="xmlString">XML string, actually it is .NET RSACryptoServiceProvider.ToXmlString(...) data</param>
        public void FromXmlString(String xmlString)
        {
            if (xmlString == null)
            {
                throw new ArgumentNullException("xmlString");
            }

            // Both halves are cleared before parsing, so if parsing throws the instance holds no
            // key and the next operation generates a new pair.
            publicKey = null;
            privateKey = null;

            XmlDocument doc = new XmlDocument();
            // No resolver, so external references inside the key XML are not followed.
            doc.XmlResolver = null;
            doc.LoadXml( xmlString );
            RSAParameters p = new RSAParameters();
            if (null == doc.DocumentElement || doc.DocumentElement.Name != @"RSAKeyValue")
            {
                throw new Org.BouncyCastle.Security.InvalidKeyException("Invalid root element of XML key");
            }

            // Any private component marks the key as private. Element order does not matter, and
            // unknown element names are ignored.
            bool hasPrivateKey = false;
            foreach (XmlElement node in doc.DocumentElement.ChildNodes)
            {
                string keyValue = node.InnerText;

                // it really needs to cut some chars, all else BCL will fail on convert to BigInteger
                keyValue = keyValue.Trim(new[] { '\r', '\n', '\t', ' ' });

                switch (node.Name)
                {
                    case ("Modulus"):
                        p.Modulus = Convert.FromBase64String(keyValue);
                        break;
                    case ("Exponent"):
                        p.Exponent = Convert.FromBase64String(keyValue);
                        break;
                    case ("P"):
                        hasPrivateKey = true;
                        p.P = Convert.FromBase64String(keyValue);
                        break;
                    case ("Q"):
                        hasPrivateKey = true;
                        p.Q = Convert.FromBase64String(keyValue);
                        break;
                    case ("DP"):
                        hasPrivateKey = true;
                        p.DP = Convert.FromBase64String(keyValue);
                        break;
                    case ("DQ"):
                        hasPrivateKey = true;
                        p.DQ = Convert.FromBase64String(keyValue);
                        break;
                    case ("InverseQ"):
                        hasPrivateKey = true;
                        p.InverseQ = Convert.FromBase64String(keyValue);
                        break;
                    case ("D"):
                        hasPrivateKey = true;
                        p.D = Convert.FromBase64String(keyValue);
                        break;
                }
            }

            // Public-only input is converted with GetRsaPublicKey; otherwise GetRsaKeyPair
            // converts the CRT components and both halves are kept.
            if (!hasPrivateKey)
            {
                publicKey = DotNetUtilities.GetRsaPublicKey(p);
            }
            else
            {
                var keypair = DotNetUtilities.GetRsaKeyPair(p);
                privateKey = (RsaPrivateCrtKeyParameters)keypair.Private;
                publicKey = (RsaKeyParameters)keypair.Public;
            }
        }

        /// <summary>
        /// Serialize key to the XML
        /// </summary>
        /// <param name="privKey"></param>
        /// <returns></returns>
        public String ToXmlString(Boolean privKey)
        {
            // On an empty instance this generates a key first, so exporting the public key never
            // fails for lack of one.
            VerifyHasKey();

            if (privateKey == null)
            {
                if (privKey)
                {
                    throw new Org.BouncyCastle.Security.InvalidKeyException("Doesn't have private key available");
                }
            }

            // Elements are written in the order Modulus, Exponent, P, Q, DP, DQ, InverseQ, D, all
            // Base64, which FromXmlString reads back, so an exported key can be imported again.
            RSAParameters p = privKey ? DotNetUtilities.ToRSAParameters(privateKey) : DotNetUtilities.ToRSAParameters(publicKey);

            StringBuilder sb = new StringBuilder();
            sb.Append("<RSAKeyValue>");
            sb.Append("<Modulus>" + Convert.ToBase64String(p.Modulus) + "</Modulus>");
            sb.Append("<Exponent>" + Convert.ToBase64String(p.Exponent) + "</Exponent>");
            if (privKey)
            {
                sb.Append("<P>" + Convert.ToBase64String(p.P) + "</P>");
                sb.Append("<Q>" + Convert.ToBase64String(p.Q) + "</Q>");
                sb.Append("<DP>" + Convert.ToBase64String(p.DP) + "</DP>");
                sb.Append("<DQ>" + Convert.ToBase64String(p.DQ) + "</DQ>");
                sb.Append("<InverseQ>" + Convert.ToBase64String(p.InverseQ) + "</InverseQ>");
                sb.Append("<D>" + Convert.ToBase64String(p.D) + "</D>");
            }
            sb.Append("</RSAKeyValue>");

            return sb.ToString();
        }


        #endregion

        #region private utils
        /// <summary>
        /// Verification key
        /// </summary>
        private void VerifyHasKey()
        {
            // no key file provided, let's generate one
            if (publicKey == null)
            {
                // Runs only while publicKey is null, including after a failed import; the pair
                // comes from a fresh SecureRandom and fills both fields.
                RsaKeyPairGenerator r = new RsaKeyPairGenerator();
                r.Init(new KeyGenerationParameters(new SecureRandom(), 1024));
                AsymmetricCipherKeyPair keys = r.GenerateKeyPair();

                privateKey = (RsaPrivateCrtKeyParameters)keys.Private;
                publicKey = (RsaKeyParameters)keys.Public;
            }
        }
        #endregion

        #region from ILicenseCryptoProvider

        /// <summary>
        /// Is private key omited (public key passed)
        /// </summary>
        public bool PublicOnly { get { return privateKey == null; } }

        /// <summary>
        /// Encrypt bytes chunk
        /// </summary>
        /// <param name="data"></param>
        /// <param name="padding"></param>
        /// <returns></returns>
        public byte[] Encrypt(byte[] data, bool padding)
        {
            VerifyHasKey();

            // The padding flag selects OAEP when true and PKCS#1 v1.5 when false, so encrypting
            // and decrypting must pass the same flag. ProcessBlock handles a single block and
            // nothing here splits longer input.
            IAsymmetricBlockCipher engine = padding ? (IAsymmetricBlockCipher)new OaepEncoding(new RsaEngine()) : new Pkcs1Encoding(new RsaEngine());
            engine.Init(true, publicKey);

            return engine.ProcessBlock(data, 0, data.Length);
        }

        /// <summary>
        /// Decrypt bytes chunk
        /// </summary>
        /// <param name="data"></param>
        /// <param name="padding"></param>
        /// <returns></returns>
        public byte[] Decrypt(byte[] data, bool padding)
        {
            VerifyHasKey();

            if (privateKey == null)
            {
                throw new Org.BouncyCastle.Security.InvalidKeyException("Need private key for decrypting RSA");
            }

            // Must use the same padding choice as Encrypt; with the other one, decoding does not
            // reproduce the original bytes.
            IAsymmetricBlockCipher engine = padding ? (IAsymmetricBlockCipher)new OaepEncoding(new RsaEngine()) : new Pkcs1Encoding(new RsaEngine());
            engine.Init(false, privateKey);

            return engine.ProcessBlock(data, 0, data.Length);
        }

        /// <summary>
        /// Make a sign
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public byte[] SignData(byte[] data)
        {
            // Wraps the bytes in a MemoryStream and signs through the stream overload.
            return SignData(new MemoryStream(data));
        }

        /// <summary>
        /// Make a signature
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public byte[] SignData(Stream data)
        {
            VerifyHasKey();

            if (privateKey == null)
            {
                throw new Org.BouncyCastle.Security.InvalidKeyException("Need private key for signing RSA");
            }

            // SHA-1 digest signed in PKCS#1 form; VerifyHash builds the same signer, so signatures
            // from one are checked by the other.
            ISigner rsaDig = new RsaDigestSigner(new Sha1Digest());
            rsaDig.Init(true, privateKey);

            // Reads from the stream's current position to its end in 1024-byte chunks. Nothing
            // rewinds it, so a stream already at its end signs empty content.
            byte[] b = new byte[1024];
            int cnt;
            while ((cnt = data.Read(b, 0, b.Length)) > 0)
            {
                rsaDig.BlockUpdate(b, 0, cnt);
            }

            return rsaDig.GenerateSignature();
        }

        /// <summary>
        /// Verify the hash
        /// </summary>
        /// <param name="data">Data to verify</param>
        /// <param name="signature">Signature to verify</param>
        /// <returns></returns>
        public bool VerifyHash(Stream data, byte[] signature)
        {
            // Needs only the public key, so it works after a public-only import. On an empty
            // instance it generates a fresh pair first, and any existing signature then does not
            // match.
            VerifyHasKey();

            ISigner rsaDig = new RsaDigestSigner(new Sha1Digest());
            rsaDig.Init(false, publicKey);

            // Same chunked read as SignData, starting at the stream's current position.
            byte[] b = new byte[1024];
            int cnt;
            while ((cnt = data.Read(b, 0, b.Length)) > 0)
            {
                rsaDig.BlockUpdate(b, 0, cnt);
            }

            return rsaDig.VerifySignature(signature);
        }
        #endregion
    }
}
