/*
 * Returns the content item and the property item separately.
 */
namespace Quest.Toad.Trl
{
    public interface ITrlContents
    {
        ITrl GetContentTrl();

        ITrl GetPropertyTrl();
    }
}
