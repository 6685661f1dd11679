/*
 * Image list indices for the normal, selected and state images.
 */
namespace Quest.Toad.Trl
{
	public interface ITrlImages
	{
		int ImageIndex{get;}
		int SelectedImageIndex{get;}
		int StateImageIndex{get;}
	}
}
