/*
 * Command that gives the root manager new connection options for the source or the target server.
 * The options and the side flag are stored as command data at construction. On execution the flag
 * picks SetSourceServer or SetTargetServer, and ER_SUCCESS is the only result returned.
 */
using System;
using Quest.Compare.General.SysInterfaces;
using Quest.Compare.Schema.Common.PlInterfaces;

namespace Quest.Compare.Schema.Common.Pl
{
    public class CNSCmdSetConnectParams : CNSCommand
    {
        /// <summary>
        /// These values index the command data array, so ConnectionOpts must stay 0 and IsSource 1
        /// to match the constructor.
        /// </summary>
        public enum Data
        {
            ConnectionOpts,
            IsSource
        }

        /// <param name="connectionopts"></param>
        /// <param name="bSource"></param>
        public CNSCmdSetConnectParams(ConnectionOptions connectionopts, Boolean bSource) :
            base(new Object[] { connectionopts, bSource })
        {
        }

        /// <param name="icmdqueue"></param>
        /// <returns></returns>
        protected override ExecuteResult CommandExecution(ICommandQueue icmdqueue)
        {
            ICNSRootManager queue = ((ICNSCommandQueue)icmdqueue).GetDBManager();
            Object[] parameters = GetCommandData();

           

           if ((Boolean)parameters[(int)Data.IsSource])
            {
                queue.SetSourceServer((ConnectionOptions)parameters[(int)Data.ConnectionOpts]);
            }
            else
            {
                queue.SetTargetServer((ConnectionOptions)parameters[(int)Data.ConnectionOpts]);
            }
            return ExecuteResult.ER_SUCCESS;
        }
    }
}
