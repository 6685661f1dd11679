namespace Quest.Toad.Automation
{
    /// <summary>
    /// Output window icons of script log messages (the image indices LogMessage takes: 494 information, 330 error, 331 warning).
    /// </summary>
    public enum MessageIds
    {
        CopyFileActivity = 494,
        InternalError = 330
    }
}
