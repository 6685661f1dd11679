/*
 * Kinds of credential: a client user, a server user or a role.
 */
namespace Quest.Toad.Security
{
    public enum CredentialType
    {
        ClientUser,
        ServerUser,
        Role
    }

}
