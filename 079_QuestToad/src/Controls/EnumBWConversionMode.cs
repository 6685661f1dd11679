/*
 * Choices of BW conversion: none, only the base image, or all.
 */
namespace Quest.Toad.Controls
{
	#region Enumerations

	public enum EnumBWConversionMode
	{
		None,
		OnlyBaseImage,
		All
	}

	#endregion
}
