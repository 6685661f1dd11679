namespace Quest.Toad.Automation
{
    /// <summary>
    /// Output window icons of script log messages (the image indices LogMessage takes: 494 information, 330 error, 331 warning).
    /// </summary>
    public static class LogEvent
    {
        public const int Notification = 494;
        public const int Information = 494;
    }
}
