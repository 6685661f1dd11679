using System.ServiceModel;

namespace Torritix.Common.Communication
{
	/// <summary>
	/// The commands other programs send to a running Toad (ToadExtCommandService, hosted by
	/// ToadServiceHost): do a command on the database a connection string names.
	/// </summary>
	[ServiceContract]
	public interface IToadExtCommandContract
	{
		[OperationContract]
		void StartDBCommand(EnumToadExtCommands enumToadExtCommands, string sConnectionString, string sSchemaName = null);
	}
}
