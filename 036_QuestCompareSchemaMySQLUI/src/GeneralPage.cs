/*
 * Binds check boxes to the flags of the general options object; the flags are read when the page
 * loads and written back on save.
 */
namespace Quest.Compare.Schema.MySQL.UI
{
    /// <summary>
    /// General options of the schema compare: start-up, messages, view.
    /// </summary>
    public class GeneralPage : OptionCheckPage
    {
        public GeneralPage(OptionsEventArgs args) : base(args)
        {
            // Fetched once here, and the lambdas keep this object, so the page does not see a
            // later replacement of GeneralPageOptions.
            GeneralOptions o = Options.Instance.GeneralPageOptions;
            AddOption("Connect on startup", () => o.ConnectOnStartup, v => o.ConnectOnStartup = v);
            AddOption("Show messages", () => o.ShowMessages, v => o.ShowMessages = v);
            AddOption("Show object details", () => o.ObjectDetails, v => o.ObjectDetails = v);
            AddOption("Show toolbar screen tips", () => o.ToolBarScreenTips, v => o.ToolBarScreenTips = v);
            AddOption("Highlight script syntax", () => o.ViewUseScriptHighlighting, v => o.ViewUseScriptHighlighting = v);
            AddOption("Show status bar", () => o.ShowStatusBar, v => o.ShowStatusBar = v);
            AddOption("Show recently used files", () => o.ShowRecentlyUsed, v => o.ShowRecentlyUsed = v);
        }
    }
}
