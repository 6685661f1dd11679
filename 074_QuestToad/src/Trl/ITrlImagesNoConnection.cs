/*
 * A settable image index used when there is no connection.
 */
namespace Quest.Toad.Trl
{
	public interface ITrlImagesNoConnection
	{
		int ImageIndexNoConnection{get; set;}
	}
}
