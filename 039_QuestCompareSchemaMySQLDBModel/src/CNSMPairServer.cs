/*
 * Server-level pair node that adds nothing to CNSMPairNode and inherits its scripting, alter and
 * engine-support behaviour.
 */
using Quest.Compare.Schema.Common.Pl;
using Quest.Compare.Schema.Common.PlInterfaces;
using Quest.Compare.General.Sys;
using Quest.Compare.General.SysInterfaces;

namespace Quest.Compare.Schema.MySQL.DBModel
{
	public class CNSMPairServer:CNSMPairNode
	{
		public CNSMPairServer() : base(){}
	}
}
