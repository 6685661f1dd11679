/*
 * An immutable user name plus manage flag with value equality, so instances with the same name and
 * flag compare equal and hash alike.
 */
namespace Quest.Toad.Publishing
{
    public class VisibilityObject
    {
        public readonly string UserName;
        public readonly bool CanManage;
        public VisibilityObject(string userName, bool canManage)
        {
            UserName = userName;
            CanManage = canManage;
        }

        public override bool Equals(object obj)
        {
            VisibilityObject other = obj as VisibilityObject;
            // The string comparison is ordinal and case-sensitive, and two null names count as
            // equal.
            if ((other != null) && (CanManage == other.CanManage) && (UserName == other.UserName))
            {
                return true;
            }
            return false;

        }

        public override int GetHashCode()
        {
            // A null name hashes as an empty string, so hashing never throws on it.
            return (UserName ?? string.Empty).GetHashCode() ^ CanManage.GetHashCode();
        }
    }
}
