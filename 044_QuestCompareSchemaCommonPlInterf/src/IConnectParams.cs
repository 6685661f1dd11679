/*
 * Holds the settings of one database connection: data source, login, password or Windows
 * authentication, database, schema, protocol, port, timeout and an optional alias. ToStructure
 * converts them into a ConnectionOptions value.
 */
using Quest.Compare.Schema.Common.PlInterfaces;

namespace Quest.Compare.Schema.Common.PlInterfaces
{
	public interface IConnectParams
	{
		bool IsFake	{ get; set; }
		string Path	{ get; set; }
		string  DataSource		{ get; set; } 
		string Login			{ get; set; }
		string CurrentDB		{ get; set; } 
		string CurrentSchema		{ get; set; } 
		bool WinAuth			{ get; set; }
		string Protocol 		{ get; set; } 
		string Port 			{ get; set; }
		int Timeout 			{ get; set; }  
		string Security 		{ get; set; } 
		string	Password		{ get; set; }
		bool ConnectByDBAlias	{ get; set; }
		string	DBAlias			{ get; set; }
		ConnectionOptions ToStructure();
	}
}
