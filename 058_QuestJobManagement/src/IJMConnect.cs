/*
 * Minimal connection contract: server, login, password, Windows-authentication flag and a
 * read-only connection string.
 */
namespace Quest.JobManagement
{
	public interface IJMConnect
	{
		string Server {get; set; }
		string Login {get; set; }
		string Password {get; set; }
		bool IsWinAuthentication {get; set;}
		string ConnStr {get;}
	}
}
