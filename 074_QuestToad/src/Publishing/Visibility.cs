/*
 * Visibility levels for published items: public, private or shared.
 */
namespace Quest.Toad.Publishing
{
    public enum Visibility
    {
        PUBLIC,
       PRIVATE,
       SHARED
    };
}
