namespace Quest.Toad.WebBrowser
{
    /// <summary>
    /// How far the browser control's Refresh2 reloads a page.
    /// </summary>
    public enum RefreshConstants
    {
        REFRESH_NORMAL = 0,
        REFRESH_IFEXPIRED = 1,
        REFRESH_COMPLETELY = 3
    }
}
