/*
 * Exposes a WCF endpoint that lets an external caller start a database-tree command. Each call
 * gets its own service instance, calls may run concurrently, and they are not marshalled onto a
 * synchronization context, so the work goes straight to the shared CommandService.
 */
using Torritix.Common.Communication;
using ServiceModel = System.ServiceModel;
using Quest.Toad.ActionManagement.Commands;

namespace Quest.Toad.Communication
{
    [ServiceModel.ServiceBehavior(InstanceContextMode = ServiceModel.InstanceContextMode.PerCall,
                      ConcurrencyMode = ServiceModel.ConcurrencyMode.Multiple,
                      IncludeExceptionDetailInFaults = true,
                      UseSynchronizationContext = false)]
    public class ToadExtCommandService : IToadExtCommandContract
    {
        public void StartDBCommand(EnumToadExtCommands enumToadExtCommands, string sConnectionString,
            string sSchemaName = null)
        {
            CommandService cmdSvc = (CommandService)ToadServiceManager.GetService<CommandService>();
            cmdSvc.StartDBCommand(EnumToadCommandCategories.DBTree, enumToadExtCommands,
                sConnectionString, sSchemaName);
        }
    }
}
