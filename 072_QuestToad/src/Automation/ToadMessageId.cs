namespace Quest.Toad.Automation
{
    /// <summary>
    /// Output window icons of script log messages (the image indices LogMessage takes: 494 information, 330 error, 331 warning).
    /// </summary>
    public enum ToadMessageId
    {
        Debug = 494,
        Exception = 330
    }
}
