/*
 * Declares no named values, so any value is an unnamed integer.
 */
namespace QExplain2
{
    public enum TxViewShowColumnStyle
    {
    }
}
