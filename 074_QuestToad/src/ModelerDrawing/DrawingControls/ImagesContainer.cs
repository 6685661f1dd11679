using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Quest.Toad.ModelerDrawing.DrawingControls
{
	/// <summary>
	/// The glyphs the diagram draws on relation lines, in black on white so that callers recolour
	/// them; made once, on first use.
	/// </summary>
	internal static class ImagesContainer
	{
		private static ImageList relationTypes;
		private static ImageList relationTypesV;

		/// <summary>
		/// Join type glyphs for a vertical line stub, by RelationType value.
		/// </summary>
		public static ImageList RelationTypes
		{
			get
			{
				if (relationTypes == null)
					relationTypes = MakeRelationTypes(false);
				return relationTypes;
			}
		}

		/// <summary>
		/// Join type glyphs for a horizontal line stub, by RelationType value.
		/// </summary>
		public static ImageList RelationTypesV
		{
			get
			{
				if (relationTypesV == null)
					relationTypesV = MakeRelationTypes(true);
				return relationTypesV;
			}
		}

		public static Image GetRelationTypeImage(RelationType type)
		{
			return RelationTypes.Images[(int)type];
		}

		public static Image GetRelationTypeImageV(RelationType type)
		{
			return RelationTypesV.Images[(int)type];
		}

		/// <summary>
		/// The operator written small inside the join glyph; an equal condition draws nothing.
		/// </summary>
		public static Image GetRelationConditionImage(RelationCondition condition)
		{
			Bitmap bmp = NewGlyph();
			if (condition != RelationCondition.Equal)
			{
				using (Graphics g = Graphics.FromImage(bmp))
				using (Font font = new Font(FontFamily.GenericSansSerif, 6f))
				{
					g.Clear(Color.Transparent);
					g.DrawString(RelationConditionName.GetName(condition), font, Brushes.Black, 1, 4);
				}
			}
			else
			{
				bmp.MakeTransparent(Color.White);
			}
			return bmp;
		}

		/// <summary>
		/// The end glyph of a line, drawn pointing left, at the table it ends on.
		/// </summary>
		public static Image GetRelationPointImage(RelationLinePointType type)
		{
			Bitmap bmp = NewGlyph();
			using (Graphics g = Graphics.FromImage(bmp))
			{
				switch (type)
				{
					case RelationLinePointType.ArrowSingle:
						g.DrawLines(Pens.Black, new Point[] { new Point(12, 3), new Point(0, 7), new Point(12, 11) });
						break;
					case RelationLinePointType.ArrowBorder:
						g.DrawPolygon(Pens.Black, new Point[] { new Point(12, 3), new Point(0, 7), new Point(12, 11) });
						break;
					case RelationLinePointType.ArrowSolid:
						g.FillPolygon(Brushes.Black, new Point[] { new Point(12, 3), new Point(0, 7), new Point(12, 11) });
						break;
					case RelationLinePointType.One:
						g.DrawLine(Pens.Black, 6, 2, 6, 12);
						break;
					case RelationLinePointType.Many:
						g.DrawLines(Pens.Black, new Point[] { new Point(0, 2), new Point(10, 7), new Point(0, 12) });
						break;
					case RelationLinePointType.Key:
						g.DrawEllipse(Pens.Black, 0, 4, 6, 6);
						g.DrawLine(Pens.Black, 6, 7, 14, 7);
						break;
					case RelationLinePointType.CircleBorder:
						g.DrawEllipse(Pens.Black, 2, 3, 8, 8);
						break;
					case RelationLinePointType.CircleSolid:
						g.FillEllipse(Brushes.Black, 2, 3, 8, 8);
						break;
				}
			}
			return bmp;
		}

		/// <summary>
		/// Gives a copy with every pixel of one colour set to another; the image handed in, which
		/// may be a shared glyph, is left as it is.
		/// </summary>
		public static void ReplaceImageColor(ref Bitmap image, Color oldColor, Color newColor)
		{
			Bitmap copy = new Bitmap(image);
			int old = oldColor.ToArgb();
			for (int y = 0; y < copy.Height; y++)
			{
				for (int x = 0; x < copy.Width; x++)
				{
					if (copy.GetPixel(x, y).ToArgb() == old)
						copy.SetPixel(x, y, newColor);
				}
			}
			image = copy;
		}

		private static Bitmap NewGlyph()
		{
			Bitmap bmp = new Bitmap(16, 16);
			using (Graphics g = Graphics.FromImage(bmp))
				g.Clear(Color.White);
			return bmp;
		}

		/// <summary>
		/// Two circles, the kept side or sides filled: none for no join, the middle for an inner
		/// join, the first circle for a left join, the second for a right join, both for full.
		/// </summary>
		private static ImageList MakeRelationTypes(bool vertical)
		{
			ImageList list = new ImageList();
			list.ImageSize = new Size(16, 16);
			foreach (RelationType type in Enum.GetValues(typeof(RelationType)))
			{
				Bitmap bmp = NewGlyph();
				using (Graphics g = Graphics.FromImage(bmp))
				{
					Rectangle first = vertical ? new Rectangle(3, 0, 9, 9) : new Rectangle(0, 3, 9, 9);
					Rectangle second = vertical ? new Rectangle(3, 6, 9, 9) : new Rectangle(6, 3, 9, 9);
					if (type == RelationType.LeftJoin || type == RelationType.FullJoin)
						g.FillEllipse(Brushes.Black, first);
					if (type == RelationType.RightJoin || type == RelationType.FullJoin)
						g.FillEllipse(Brushes.Black, second);
					g.DrawEllipse(Pens.Black, first);
					g.DrawEllipse(Pens.Black, second);
				}
				list.Images.Add(bmp);
			}
			return list;
		}
	}
}
