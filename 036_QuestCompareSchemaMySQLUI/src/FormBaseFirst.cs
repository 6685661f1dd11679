namespace Quest.Compare.Schema.MySQL.UI
{
    /// <summary>
    /// Dialog opened on its own, before any comparison exists (the options).
    /// </summary>
    public class FormBaseFirst : FormBaseSC
    {
    }
}
