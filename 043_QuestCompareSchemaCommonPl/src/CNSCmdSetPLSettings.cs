/*
 * Command that installs the given settings as the root manager's PlSettings when the queue
 * executes it. The constructor stores the result of Clone() rather than the caller's object, so
 * the settings must implement ICloneable.
 */
using System;
using Quest.Compare.General.SysInterfaces;
using Quest.Compare.Schema.Common.PlInterfaces;

namespace Quest.Compare.Schema.Common.Pl
{
    public class CNSCmdSetPLSettings : CNSCommand
    {
        public enum Data
        {
            PLSettings
        }

        /// <param name="icnsplsettings"></param>
        public CNSCmdSetPLSettings(ICNSPlSettings icnsplsettings) :
            base(new Object[] { ((ICloneable)icnsplsettings).Clone() })
        {
        }

        /// <param name="icmdqueue"></param>
        /// <returns></returns>
        protected override ExecuteResult CommandExecution(ICommandQueue icmdqueue)
        {
            ICNSRootManager queue = ((CNSCommandQueue)icmdqueue).GetDBManager();

            Object[] parameters = GetCommandData();

            // The as cast yields null for a missing or wrongly typed entry; the command then
            // returns ER_FAIL without touching the root manager.
            ICNSPlSettings icnsplsettings = parameters[(int)Data.PLSettings] as ICNSPlSettings;
            if (icnsplsettings == null)
            {
                return ExecuteResult.ER_FAIL;
            }
            queue.PlSettings = icnsplsettings;

            return ExecuteResult.ER_SUCCESS;
        }
    }
}
