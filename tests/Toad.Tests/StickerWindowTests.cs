using System.Windows.Forms;
using Quest.Toad.Gui.StickerWindow;
using Quest.Toad.Util;
using Xunit;

namespace Toad.Tests
{
	/// <summary>
	/// A sticker window over a document, made by the main window's controller as a document's
	/// task progress makes it.
	/// </summary>
	public class StickerWindowTests
	{
		/// <summary>
		/// A shown sticker window (bordered, with no caption, as a document's task shows it) closes
		/// when asked, and what runs after its close runs once.
		/// </summary>
		[Fact]
		public void AShownStickerWindowClosesWhenAsked()
		{
			QueryBuilderTests.Connection();
			using (Form document = new Form())
			using (Panel content = new Panel())
			{
				IStickerWindowController controller = ((Quest.Toad.Gui.IMainForm)Global.MainForm).GenerateStickerWindowController(document);
				int closed = 0;
				StickerWindowConfig config = new StickerWindowConfig { Caption = new CaptionConfig { ShowCaption = DefaultBoolean.False } };
				controller.Show(content, config, (CloseStickerWindowDelegate<Panel>)((control, state) => closed++));
				Assert.True(controller.IsActive);

				Assert.True(controller.Close());
				Assert.False(controller.IsActive);
				Assert.Equal(1, closed);
				Assert.Empty(document.Controls);
			}
		}
	}
}
