/*
 * Key kinds: a personal key or the default key.
 */
namespace Quest.Toad.Publishing
{
    public enum KeyType
    {
        Personal,
        Default
    }
}
