/*
 * Serializes SmtpServerAuthentication to and from a single comma-separated markup string, such as
 * "Version=1,AuthenticationMethod=None,UserName=admin". The password is passed through
 * Encryption.Encrypt using a shared DES provider that the static constructor builds once. The
 * serializer is also its own IDesignerSerializationProvider and hands itself out only for
 * SmtpServerAuthentication. SmtpAuthenticationMethodConverter maps two AuthenticationMethod values
 * to and from the display strings "None" and "Authenticate".
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Workflow.ComponentModel.Serialization;
using Quest.Toad.Util;

namespace Quest.Toad.Workflow.Activities
{
    /// <summary>
    /// Serizlizes the activities custom types to custom strings.
    /// </summary>
    public class SmtpServerAuthenticationSerializer : WorkflowMarkupSerializer, IDesignerSerializationProvider
    {
        /// <summary>
        /// Increment this if the serialization ever changes.  
        /// Or use Version Major for backwards compatible changes and Version Minor for breaking changes 
        /// if there is ever need for finer grained serialization changes.
        /// </summary>
        public const int SerializationVersion = 1;

        // These tags must be unique and can't be substrings of each other. The order doesn't matter.
        private const string VersionTag = "Version=";
        /// <summary>
        /// Deserialization matches tags with a case-insensitive StartsWith, which is why no tag may
        /// be a prefix of another.
        /// </summary>
        private const string AuthenticationMethodTag = "AuthenticationMethod=";
        private const string UserNameTag = "UserName=";
        private const string PasswordTag = "Password=";
        /// <summary>
        /// Used as the Split count. At most four pieces come back, and any commas after the third
        /// one stay inside the last piece.
        /// </summary>
        private const int NumTags = 4;

        private const string Delim = ",";
        private static readonly DESCryptoServiceProvider CryptoProvider;

        static SmtpServerAuthenticationSerializer()
        {
            // A failure here is reported through Global.DisplayMessage instead of escaping the
            // type initializer.
            try
            {
                CryptoProvider = new DESCryptoServiceProvider();
                // DES accepts only an 8-byte Key and IV; bytes of any other length make these
                // setters throw into the catch below.
                CryptoProvider.Key = Encoding.ASCII.GetBytes("<DESKEY>");
                CryptoProvider.IV = Encoding.ASCII.GetBytes("<DES_IV>");
            }
            catch (Exception ex)
            {
                Global.DisplayMessage("Automation", ex);
            }
        }

        /// <summary>
        /// Gets a value indicating if this serializer can handle this SmtpServerAuthentication value.
        /// </summary>
        /// <param name="serializationManager"></param>
        /// <param name="value">The value containing properties to serialize.</param>
        /// <returns>Returns true if the object is an SmtpServerAuthentication, otherwise false.</returns>
        protected override bool CanSerializeToString(WorkflowMarkupSerializationManager serializationManager, Object value)
        {
            // Only SmtpServerAuthentication instances are written through the string form below.
            return value is SmtpServerAuthentication;
        }

        /// <summary>
        /// Serializes the specified SmtpServerAuthentication value into an aggregate string containing all the properties.
        /// </summary>
        /// <param name="serializationManager"></param>
        /// <param name="value">The SmtpServerAuthentication with the properties to serialize.</param>
        /// <returns>A string that contains all the serialized properties.  Version=#, AuthenticationMethod=Value, UserName=Value, Password=Value</returns>
        protected override string SerializeToString(WorkflowMarkupSerializationManager serializationManager, Object value)
        {
            SmtpServerAuthentication email = value as SmtpServerAuthentication;

            // A null value is written as the markup null extension, which DeserializeFromString
            // detects by looking for "x:Null".
            if (email == null) return "{x:Null}";

            StringBuilder sb = new StringBuilder();

            sb.Append(VersionTag);
            sb.Append(SerializationVersion);
            sb.Append(Delim);

            sb.Append(AuthenticationMethodTag);
            // Appending the enum writes its member name, which Enum.Parse reads back during
            // deserialization.
            sb.Append(email.AuthenticationMethod);
            sb.Append(Delim);

            // UserName and Password are written only when they are non-empty, so Version and
            // AuthenticationMethod are the only entries always present.
            if (!string.IsNullOrEmpty(email.UserName))
            {
                sb.Append(UserNameTag);
                sb.Append(email.UserName);
                sb.Append(Delim);
            }

            if (!string.IsNullOrEmpty(email.Password))
            {
                sb.Append(PasswordTag);
                sb.Append(Obfuscate(email.Password));
                sb.Append(Delim);
            }

            // There is always a trailing comma to remove, because the AuthenticationMethod entry
            // ends with one. For example, "Version=1,AuthenticationMethod=None," becomes
            // "Version=1,AuthenticationMethod=None".
            sb.Remove(sb.Length - 1, 1); // Trim tailing delimiter since Deserialize will add one back.

            return sb.ToString();
        }

        /// <summary>
        /// This method is called to create the associated markup object, and deserialize the provided 
        /// xaml markup into the instance.
        /// </summary>
        /// <param name="serializationManager">The serialization manager.</param>
        /// <param name="propertyType">The type of the property to set the return value to.</param>
        /// <param name="value">The string value containing the serialized properties.</param>
        /// <returns>Returns an instance of the object populatd with all the deserialized properties.</returns>
        /// <remarks>Version is the only property guaranteed to always be serialized.  The Version should be incremented if/whenever
        /// the serialization of the properties ever change, e.g. to accomodate an additional property.</remarks>
        protected override object DeserializeFromString(WorkflowMarkupSerializationManager serializationManager, Type propertyType, string value)
        {
            SmtpServerAuthentication email = null;

            // Any string that contains "x:Null" returns null without being parsed.
            if (!value.Contains("x:Null"))
            {
                string[] tagValues = value.Split(Delim.ToCharArray(), NumTags); // Split into maximum possible number of tags.

                if (tagValues.Length > 0)
                {
                    email = new SmtpServerAuthentication();
                    email.IsNewInstance = false;

                    foreach (string tag in tagValues)
                    {
                        // Trim allows spaces after each comma. Entries may come in any order, and
                        // a piece that matches no tag is ignored.
                        var pair = tag.Trim();

                        if (pair.StartsWith(VersionTag, StringComparison.OrdinalIgnoreCase))
                        {
                            string versionValue = pair.Substring(VersionTag.Length);
                            int version;
                            if (int.TryParse(versionValue, out version))
                            {
                                // Any version other than SerializationVersion, higher or lower,
                                // throws, so older and newer strings are both rejected.
                                if (version != SerializationVersion)
                                    throw new ApplicationException("Automation: SMTP authentication appears to have been serialized with a newer version of Toad.");
                            }
                            else
                            {
                                throw new ApplicationException("Automation: Could not parse SMTP authentication serialization version.");
                            }
                        }
                        else if (pair.StartsWith(AuthenticationMethodTag, StringComparison.OrdinalIgnoreCase))
                        {
                            // The name is parsed ignoring case; an unknown name throws from
                            // Enum.Parse, and nothing here catches it.
                            email.AuthenticationMethod = (AuthenticationMethod)Enum.Parse(typeof(AuthenticationMethod), pair.Substring(AuthenticationMethodTag.Length), true);
                        }
                        else if (pair.StartsWith(UserNameTag, StringComparison.OrdinalIgnoreCase))
                        {
                            email.UserName = pair.Substring(UserNameTag.Length);
                        }
                        else if (pair.StartsWith(PasswordTag, StringComparison.OrdinalIgnoreCase))
                        {
                            email.Password = DeObfuscate(pair.Substring(PasswordTag.Length));
                        }
                    }
                }
            }
            return email;
        }

        /// <summary>
        /// Empty input returns string.Empty without using the provider, so an empty password makes
        /// the round trip unchanged.
        /// </summary>
        private static string Obfuscate(string valueToObfuscate)
        {
            if (string.IsNullOrEmpty(valueToObfuscate)) return string.Empty;

            return Encryption.Encrypt(valueToObfuscate, CryptoProvider);
        }

        private static string DeObfuscate(string valueToDeobfuscate)
        {
            if (string.IsNullOrEmpty(valueToDeobfuscate)) return string.Empty;

            return Encryption.Decrypt(valueToDeobfuscate, CryptoProvider);
        }

        #region IDesignerSerializationProvider Members

        /// <summary>
        /// Returning null for any other type follows the provider contract and lets the manager
        /// consult other providers.
        /// </summary>
        public object GetSerializer(IDesignerSerializationManager manager, object currentSerializer, Type objectType, Type serializerType)
        {
            if (objectType == typeof(SmtpServerAuthentication))
                return this; // The instance of the Serializer installed for WorkflowMarkupSerializer

            return null;
        }

        #endregion

    }

    /// <summary>
    /// Shows AuthenticationMethod in a property grid as the two labels "None" and "Authenticate".
    /// </summary>
    public class SmtpAuthenticationMethodConverter : EnumConverter
    {
        public SmtpAuthenticationMethodConverter() : base (typeof(AuthenticationMethod))
        {
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(AuthenticationMethod);
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Only None and AutomaticWithSSLOnConnect have labels. For example,
            // AutomaticWithSSLOnConnect becomes "Authenticate". Any other enum value, or a
            // destination other than string, falls through to the NotSupportedException.
            if (destinationType == typeof(string) && value is AuthenticationMethod)
            {
                AuthenticationMethod allowedCheckCertificate = (AuthenticationMethod)value;
                if (allowedCheckCertificate == AuthenticationMethod.None) return "None";
                if (allowedCheckCertificate == AuthenticationMethod.AutomaticWithSSLOnConnect) return "Authenticate";
            }
            throw new NotSupportedException(Global.GetString(typeof(SmtpAuthenticationMethodConverter),
                "SmtpServerAuthenticationConverter cannot convert {0} to a {1}.", value, destinationType.Name));
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {
                string valueString = value as string;
                // Matching is exact and case-sensitive, so "authenticate" reaches the exception.
                if (string.Equals("None", valueString)) return AuthenticationMethod.None;
                if (string.Equals("Authenticate", valueString)) return AuthenticationMethod.AutomaticWithSSLOnConnect;
            }
            throw new NotSupportedException(Global.GetString(typeof(SmtpAuthenticationMethodConverter),
                "SmtpServerAuthenticationConverter cannot convert {0} to an AuthenticationMethod.", value));
        }
    }
}
