namespace Quest.Toad.Automation
{
    /// <summary>
    /// Output window icons of script log messages (the image indices LogMessage takes: 494 information, 330 error, 331 warning).
    /// </summary>
    public static class ActionResult
    {
        public const int Success = 494;
    }
}
