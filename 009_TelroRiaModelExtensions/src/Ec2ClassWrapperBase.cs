namespace TelroRia.ModelExtensions
{
    /// <summary>
    /// Base of the EC2 wrappers: each keeps the account it was read with, so later calls on it go
    /// through the same credentials. The account may be null (the fixed region list).
    /// </summary>
    public abstract class Ec2ClassWrapperBase
    {
        protected Ec2ClassWrapperBase(AmazonAccount acct)
        {
            AmazonAccount = acct;
        }

        public AmazonAccount AmazonAccount { get; private set; }
    }
}
