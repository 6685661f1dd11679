/*
 * Prints one image. The image goes whole on a single page, or, when it is too large and FitToPage
 * is off, as horizontal strips on successive pages. BeginPrint resets the strip offset and page
 * counter. Each PrintPage call draws the next strip through the transform from BestFitRectangles,
 * then adds a centred page number when there is a bottom margin.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;

namespace Quest.Toad.Printing
{
	public sealed class ImagePrintDocument : PrintDocument
	{
		private bool fitToPage = true;

		private Image image;
		private int yOffset;
		private int pagenum;

		public Image Image
		{
			set { image = value; }
			get { return image; }
		}

		public bool FitToPage
		{
			get { return fitToPage; }
			set { fitToPage = value; }
		}

		public ImagePrintDocument(Image image)
		{
			this.image = image;
			this.BeginPrint += ImagePrintDocument_BeginPrint;
			this.PrintPage += ImagePrintDocument_PrintPage;
		}

		private void ImagePrintDocument_BeginPrint(object sender, PrintEventArgs e)
		{
			yOffset = 0;
			pagenum = 1;
		}

		private void ImagePrintDocument_PrintPage(object sender, PrintPageEventArgs e)
		{
			// The image fits only when both its width and height are within the margin bounds; a
			// fitting image is drawn at its own size. An oversize image with FitToPage set is
			// scaled by the smaller ratio: 1300x1200 into 650x900 gives 0.5 and 0.75, so it is
			// drawn 650x600.
			bool fitPageCandidate = image.Width <= e.MarginBounds.Width && !(image.Height > e.MarginBounds.Height);

			if (fitPageCandidate || fitToPage)
			{
				if (image != null)
				{
					if (fitPageCandidate)
						e.Graphics.DrawImage(image, new Point(e.MarginBounds.X, e.MarginBounds.Y));
					else
					{
						double xRatio = e.MarginBounds.Width / (double)image.Width;
						double yRatio = e.MarginBounds.Height / (double)image.Height;
						double ratio;
						if (xRatio <= yRatio)
							ratio = xRatio;
						else
							ratio = yRatio;
						Rectangle rect = new Rectangle(e.MarginBounds.X, e.MarginBounds.Y, (int)(image.Width * ratio),
							(int)(image.Height * ratio));
						e.Graphics.DrawImage(image, rect);
					}
				}
				e.HasMorePages = false;
				return;
			}

			bool bFinished = false;
			int height;
			// Example: an image 2000 pixels high with a 900 margin prints strips of 900, 900 and
			// 200 rows, and yOffset reaching 2000 ends the job.
			if (yOffset + e.MarginBounds.Height >= image.Height)
				height = image.Height - yOffset;
			else
				height = e.MarginBounds.Height;

			// Maps a world box as wide as the image and as tall as a full margin into the margin
			// bounds, centred and with its aspect kept, so every strip uses the same scale.
			BestFitRectangles(e.Graphics, 0, image.Width, 0, e.MarginBounds.Height, e.MarginBounds.Left, e.MarginBounds.Right,
				e.MarginBounds.Top, e.MarginBounds.Bottom);
			Rectangle r = new Rectangle(0, yOffset, image.Width, height);
			e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
			e.Graphics.DrawImage(image, 0, 0, r, GraphicsUnit.Pixel);

			yOffset += height;
			if (yOffset >= image.Height)
				bFinished = true;

			// Clearing the strip transform puts the page number in page coordinates, centred
			// across the page and a top-margin distance above its bottom.
			e.Graphics.ResetTransform();
			if (e.PageSettings.Margins.Bottom > 0)
			{
				using (Font font = new Font("Times new Roman", 18, FontStyle.Regular, GraphicsUnit.World))
				using (StringFormat format = new StringFormat())
				{
					format.Alignment = StringAlignment.Center;
					format.LineAlignment = StringAlignment.Center;
					e.Graphics.DrawString(pagenum.ToString(), font, Brushes.Black, e.PageBounds.Width / 2,
						e.PageBounds.Height - e.MarginBounds.Y, format);
				}
			}
			pagenum++;
			e.HasMorePages = !bFinished;
		}

		private void MapPoints(Graphics g, float wxmin, float wxmax,
			float wymin, float wymax, float dxmin, float dxmax,
			float dymin, float dymax)
		{
			RectangleF world = new RectangleF(wxmin, wymin,
				wxmax - wxmin, wymax - wymin);
			PointF[] device_points ={
				new PointF(dxmin, dymin),
				new PointF(dxmax, dymin),
				new PointF(dxmin, dymax)
			};
			g.Transform = new Matrix(world, device_points);
		}

		private void BestFitRectangles(Graphics g, float wxmin, float wxmax, float wymin,
			float wymax, float dxmin, float dxmax, float dymin, float dymax)
		{
			float world_cx = (dxmax + dxmin) / 2;
			float world_cy = (dymax + dymin) / 2;
			float world_wid = wxmax - wxmin;
			float world_hgt = wymax - wymin;
			float device_wid = dxmax - dxmin;
			float device_hgt = dymax - dymin;
			float wid, hgt;

			if ((world_wid / world_hgt) > (device_wid / device_hgt))
			{
				hgt = device_wid * world_hgt / world_wid;
				wid = device_wid;
			}
			else
			{
				wid = device_hgt * world_wid / world_hgt;
				hgt = device_hgt;
			}

			dxmin = world_cx - (wid / 2);
			dxmax = world_cx + (wid / 2);
			dymin = world_cy - (hgt / 2);
			dymax = world_cy + (hgt / 2);
			MapPoints(g, wxmin, wxmax, wymin, wymax, dxmin, dxmax, dymin, dymax);
		}
	}
}
