/*
 * Edits one job step on top of PLPropertiesControl. Either constructor builds the PL JobStep from
 * the connection, the job name, the step's name or id, and the new-step flag. Apply and
 * GenerateScript forward to that object.
 */
using System.Data.SqlClient;
using Quest.JobManagement.Events;

namespace Quest.DBAdmin.MsSql.SqlNsJM.UI
{
    /// <summary>
    /// Job step properties over the PL JobStep.
    /// </summary>
    public class JobStepControl : PLPropertiesControl
    {
        public static bool ShowHelp;
        private PL.JobStep.JobStep m_pl;

        public JobStepControl(SqlConnection connection, string jobName, string stepName, bool isNewStep, bool withStepsList)
            : base(connection, isNewStep, SQLServerObjects.JobStep, Utils.HelpTopics.NewJobStep)
        {
            m_pl = new PL.JobStep.JobStep(connection, jobName, stepName, isNewStep);
        }

        /// <summary>
        /// Same as the constructor above, but names the step by its id.
        /// </summary>
        public JobStepControl(SqlConnection connection, string jobName, int stepID, bool isNewStep, bool withStepsList)
            : base(connection, isNewStep, SQLServerObjects.JobStep, Utils.HelpTopics.NewJobStep)
        {
            m_pl = new PL.JobStep.JobStep(connection, jobName, stepID, isNewStep);
        }

        protected override object PL { get { return m_pl; } }
        protected override string ObjectName { get { return m_pl.Name; } }
        protected override void Apply() { m_pl.ApplyingChanges(); }
        /// <summary>
        /// Passes true, the base's new flag and the step's current name to the step's script
        /// builder.
        /// </summary>
        public override string GenerateScript(bool SilentMode) { return m_pl.GenerateScript(true, m_isNew, m_pl.Name); }
    }
}
