using System;
using Amazon.EC2;

namespace TelroRia.ModelExtensions
{
    /// <summary>
    /// An error from the EC2 service, handed to the console with the service's message.
    /// </summary>
    public class TelroRiaException : Exception
    {
        public TelroRiaException(AmazonEC2Exception ex)
            : base(ex.Message, ex)
        {
        }
    }
}
