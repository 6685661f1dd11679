namespace Quest.Toad.Gui.Localization
{
	/// <summary>
	/// Texts of the toolbar customization (through Global.GetString, like every other text).
	/// </summary>
	public class BarLocalizer : DevExpress.XtraBars.Localization.BarLocalizer
	{
	}
}
