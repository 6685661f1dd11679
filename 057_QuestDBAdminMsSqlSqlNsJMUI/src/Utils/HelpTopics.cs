namespace Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils
{
    /// <summary>
    /// Help pages of the dialogs; the helper maps each to its page file.
    /// </summary>
    public enum HelpTopics
    {
        ConnectionDialog,
        NewOperator,
        PropertiesOperator,
        PropertiesOperatorHistory,
        PropertiesOperatorNotification,
        PropertiesJobAlertNotifications,
        PropertiesJobAlert,
        NewJobAlert,
        PropertiesJobAlertResponse,
        NewJobAlertResponse,
        JobGeneral,
        JobSteps,
        JobSchedules,
        JobAlerts,
        JobNotifications,
        JobHistory,
        NewJobStep,
        NewJobStepAdvanced,
        NewJobSchedule
    }
}
