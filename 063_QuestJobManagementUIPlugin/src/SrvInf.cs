/*
 * Groups a server name, login credentials and two credential-handling flags into one value.
 */
namespace Quest.JobManagement.UI.Plugin
{
    public struct SrvInf
    {
        public string Name;
        public string Login;
        public string Password;
        public string Domain;
        public bool IsSavePwd;
        public bool UseCurrentCrd;

    }
}
