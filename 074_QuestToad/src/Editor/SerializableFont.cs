using System;
using System.Drawing;

namespace Quest.Toad.Editor
{
	/// <summary>
	/// A font kept in the settings by its family name, size and style (the editor's default is
	/// Courier New 10).
	/// </summary>
	[Serializable]
	public class SerializableFont
	{
		private string familyName = "Courier New";
		private float size = 10;
		private FontStyle style = FontStyle.Regular;

		public SerializableFont()
		{
		}

		public SerializableFont(string familyName, float size, FontStyle style)
		{
			this.familyName = familyName;
			this.size = size;
			this.style = style;
		}

		public SerializableFont(Font font)
			: this(font.FontFamily.Name, font.Size, font.Style)
		{
		}

		public string FamilyName
		{
			get { return familyName; }
			set { familyName = value; }
		}

		public float Size
		{
			get { return size; }
			set { size = value; }
		}

		public FontStyle Style
		{
			get { return style; }
			set { style = value; }
		}

		public Font CreateFont()
		{
			return new Font(familyName, size, style);
		}
	}
}
