/*
 * Holds a keyword together with its display formatting: fore and back colours, which start as
 * Color.Empty, and bold, italic and underline flags. The word is fixed at construction, while the
 * two underline flags exclude each other.
 */
using System.Drawing;
using Quest.Compare.General.Sys;

namespace Quest.Compare.General.UI
{
	public class KeyWordItem
	{
		#region Declare
		bool m_bold = false;
		Color m_foreColor = Color.Empty;
		Color m_backColor = Color.Empty;
		bool m_italic = false;
		bool m_underline = false;
		bool m_underwave = false;
		string m_word;
		#endregion

		#region Constructors
		public KeyWordItem(string Word) : base()
		{
			m_word = Word;
		}
		#endregion

		#region Properties

		public string Word
		{
			get { return m_word; }
		}

		public Color ForeColor
		{
			get { return m_foreColor; }
			set { m_foreColor = value; }
		}

		public Color BackColor 
		{
			get { return m_backColor; }
			set { m_backColor = value; } 
		}

		public bool IsBold
		{
			get { return m_bold; }
			set { m_bold = value; } 
		}

		public bool IsItalic
		{
			get { return m_italic; }
			set { m_italic = value; } 
		}

		public bool IsUnderLine
		{
			get { return m_underline; }
			set
			{
				// Setting either underline flag to true clears the other, so at most one underline
				// style is on. Setting a flag to false leaves the other one unchanged.
				m_underline = value;
				if (m_underline)
					m_underwave = false;
			}
		}

		public bool IsUnderWave
		{
			get { return m_underwave; }
			set
			{
				m_underwave = value;
				if (m_underwave)
					m_underline = false;
			}
		}
		#endregion
    }
}
