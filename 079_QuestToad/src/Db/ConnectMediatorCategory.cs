/*
 * Represents a named category with a colour, and converts it to and from a text form: eight hex
 * digits for red, green, blue and alpha, then a colon, then the name. Equality and hash codes both
 * come from that text, so two instances match only when the name and all four channels match.
 * Sorting, by contrast, looks at the name alone. The colour also feeds a channel-averaging blend
 * and a small filled-circle image.
 */
using System;
using System.Drawing;
using System.Globalization;

namespace Quest.Toad.Db
{
	[Serializable]
	public class ConnectMediatorCategory : IComparable
	{
		private string name;
		private Color color;

		public string Name
		{
			get { return this.name; }
			set
			{
				this.name = value;
				if (this.name == null)
				{
					this.name = string.Empty;
				}
			}
		}

		public Color Color
		{
			get { return this.color; }
			set { this.color = value; }
		}

		public Color BlendColor(Color majorColor)
		{
			// Averages each RGB channel with this colour and forces full opacity; for example, red
			// 200 and red 100 give 150.
			return Color.FromArgb(255, (majorColor.R + this.color.R) / 2, (majorColor.G + this.color.G) / 2, (majorColor.B + this.color.B) / 2);
		}

		public ConnectMediatorCategory(string name, Color color)
		{
			this.name = name;
			if (name == null)
			{
				this.name = string.Empty;
			}
			this.color = color;
		}

		public ConnectMediatorCategory(string fromString)
		{
			// Index 8 must hold the colon, and input shorter than nine characters makes Substring
			// throw before this check runs. For example, "FF000080:Work" gives red 255, green 0,
			// blue 0, alpha 128 and the name "Work", the same order ToString writes.
			if (fromString.Substring(8, 1) != ":")
				throw new ArgumentException("Invalid category name", "fromString");

			byte r = byte.Parse(fromString.Substring(0, 2), NumberStyles.HexNumber);
			byte g = byte.Parse(fromString.Substring(2, 2), NumberStyles.HexNumber);
			byte b = byte.Parse(fromString.Substring(4, 2), NumberStyles.HexNumber);
			byte a = byte.Parse(fromString.Substring(6, 2), NumberStyles.HexNumber);
    		this.color = Color.FromArgb(a, r, g, b);

			this.name = fromString.Substring(9, fromString.Length - 9);
		}

		public override bool Equals(Object obj)
		{
			if (null == (obj as ConnectMediatorCategory))
				return false;
			ConnectMediatorCategory category = (ConnectMediatorCategory)obj;
			return ToString() == category.ToString();
		}

		public override int GetHashCode()
		{
			return ToString().GetHashCode();
		}

		public int CompareTo(Object obj)
		{
			ConnectMediatorCategory category = (ConnectMediatorCategory)obj;
			// Compares names only, so two categories with different colours can sort as equal yet
			// not be Equal; a null argument fails here when its name is read.
			return name.CompareTo(category.name);
		}

		public override string ToString()
		{
			return string.Format("{0:X2}{1:X2}{2:X2}{3:X2}:{4}", color.R, color.G, color.B, color.A, name);
		}

		public Image CreateImage()
		{
			return CreateImage(16, 2);
		}

		public Image CreateImage(int size, int border)
		{
			// The circle is inset by the border on every side, so the default 16 and 2 give a
			// 12-pixel circle; the caller receives the bitmap and must dispose it.
			Rectangle rect = new Rectangle(border, border, size - 2 * border, size - 2 * border);
			Bitmap bitmap = new Bitmap(size, size);
			using (Graphics graph = Graphics.FromImage(bitmap))
			using (SolidBrush brush = new SolidBrush(Color))
			{
				graph.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
				graph.FillEllipse(brush, rect);
			}
			return bitmap;
		}
	}
}
