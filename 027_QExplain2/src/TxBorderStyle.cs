/*
 * Two border styles: bsNone is 0 and bsSingle is 1.
 */
namespace QExplain2
{
    public enum TxBorderStyle
    {
        bsNone,
        bsSingle
    }
}
