namespace Quest.DataCompare.UI.GeneralUI
{
    /// <summary>
    /// Who drives the data compare UI: the program's document (Text) or automation without windows (Link).
    /// </summary>
    public enum UsedBy
    {
        Text,
        Link,
        AllApplication,
        DataCompare,
        DataGenerator,
        Plugin,
        Single,
        TOAD
    }
}
