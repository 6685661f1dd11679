using System.Windows.Forms;

namespace Quest.Compare.General.UI
{
	/// <summary>
	/// A syntax editor under a title bar header that names the text it shows.
	/// </summary>
	public class SyntaxEditorWHeader : UserControl
	{
		private TitleBarHeader m_header;
		private SyntaxEditorAdv m_syntaxeditor;

		public SyntaxEditorWHeader()
		{
			m_syntaxeditor = new SyntaxEditorAdv();
			m_syntaxeditor.Dock = DockStyle.Fill;
			m_header = new TitleBarHeader(null);
			m_header.Dock = DockStyle.Top;
			m_header.Height = 16;
			Controls.Add(m_syntaxeditor);
			Controls.Add(m_header);
		}

		public TitleBarHeader Header
		{
			get { return m_header; }
		}

		public SyntaxEditorAdv SyntaxEditor
		{
			get { return m_syntaxeditor; }
		}

		public DevExpress.XtraBars.BarManager Manager
		{
			get { return m_header.Manager; }
			set { m_header.Manager = value; }
		}
	}
}
