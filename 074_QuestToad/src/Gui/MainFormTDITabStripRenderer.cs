/*
 * Paints the document tabs of a tab strip, replacing the base renderer's tab drawing.
 * DrawTabStripTab builds a GraphicsPath outline for each tab from the strip's orientation and tab
 * alignment, fills and strokes it, then lays out the icon, an optional context image at the far
 * end, and the caption in the space left over. When the first child of a page's first control
 * implements ITabProgress, horizontal tabs add a percent to the caption, and
 * DrawTabHeaderHorizontal lays a partial fill from GetProcessPath over the tab in a colour shifted
 * by Invert. Pens are kept per colour in m_pensCache and reused across paints, while brushes are
 * created per call and disposed after use. Unselected backgrounds are left unfilled when
 * CheckSystemControlColors finds an all-black or all-white system scheme.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ActiproSoftware.UIStudio.TabStrip;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Quest.Toad.Gui;

namespace Quest.Toad.Gui
{
	/// <summary>
	/// Overrides only DrawTabStripTab of the base renderer; the other members here are helpers it
	/// calls.
	/// </summary>
	internal class MainFormTDITabStripRenderer : VisualStudio2005DocumentWindowTabStripRenderer
	{
		public sealed class EmptyTabProgress : ITabProgress
		{
			/// <summary>
			/// The constructor is private, so this field holds the only instance.
			/// </summary>
			public static readonly ITabProgress Instance = new EmptyTabProgress();
			private EmptyTabProgress()
			{
			}
			#region Implementation of ITabProgress

			/// <summary>
			/// Always hidden at 0%, so tabs without a real progress source draw no overlay and no
			/// percent suffix.
			/// </summary>
			public bool TabProgressVisible { get { return false; } }
			public int TabProgressPercent { get { return 0; } }

			#endregion
		}

		/// <summary>
		/// Draws the image at its own size when enabled; otherwise ControlPaint draws a greyed
		/// copy, using white as the background colour.
		/// </summary>
		private static void DrawImage(bool enabled, Image image, Graphics graphics, int x, int y)
		{
			if (enabled)
			{
				graphics.DrawImage(image, x, y, image.Width, image.Height);
			}
			else
			{
				ControlPaint.DrawImageDisabled(graphics, image, x, y, Color.White);
			}
		}

		/// <summary>
		/// Returns true only when Control and Window are both pure black (channel sum 0) or both
		/// pure white (sum 765 = 3 × 255). For example, Control (255,255,255) with Window
		/// (255,255,255) gives true, but Control black with Window white gives false. When it
		/// returns true, callers leave unselected tab backgrounds unfilled.
		/// </summary>
		public static bool CheckSystemControlColors()
		{
			if (SystemColors.Control.R + SystemColors.Control.G + SystemColors.Control.B == 0)
			{
				if (SystemColors.Window.R + SystemColors.Window.G + SystemColors.Window.B == 0)
				{
					return true;
				}
			}
			if (SystemColors.Control.R + SystemColors.Control.G + SystemColors.Control.B == 765)
			{
				if (SystemColors.Window.R + SystemColors.Window.G + SystemColors.Window.B == 765)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns true for the three ellipsis trimming modes. The horizontal caption code switches
		/// an overflowing caption to Near alignment only when this returns false.
		/// </summary>
		internal static bool NeedChangeTextAlignToNear(StringTrimming trimming)
		{
			switch (trimming)
			{
				case StringTrimming.EllipsisCharacter:
				case StringTrimming.EllipsisWord:
				case StringTrimming.EllipsisPath:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Builds the region for a progress fill covering the left percent of a horizontal tab
		/// path; the caller owns and disposes the result. At 100 or more the whole path is cloned.
		/// At 0, or with a negative value (the cutoff falls left of the first point), it returns
		/// null. The vertical branch always returns null.
		/// </summary>
		static GraphicsPath GetProcessPath(Orientation orientation, GraphicsPath path, int percent)
		{
			if (percent >= 100)
			{
				return (GraphicsPath)path.Clone();
			}
			if (percent == 0)
			{
				return null;
			}
			switch (orientation)
			{
				case Orientation.Horizontal:
					{
						// The first point and the second-to-last point give the horizontal span.
						// For the top-aligned tab these are (Left, Top-1) and (Right-1, Bottom-3).
						var L = path.PathPoints[0];
						var R = path.PathPoints[path.PathPoints.Length - 2];
						// Absolute x of the cutoff. For example, L.X=100, R.X=199 and percent=40
						// give 100 + 99*40/100 = 139.6.
						var width = L.X + (R.X - L.X) * percent / 100.0F;
						var points = new List<PointF>(path.PathPoints.Length);
						var types = new List<Byte>(path.PathTypes.Length);
						PointF? middle = null;
						PointF? prev = null;
						PointF? next = null;
						// The tab paths list their points left to right, so this loop copies every
						// point before the cutoff. It stops at the first point lying exactly on
						// the cutoff (middle) or past it (next).
						for (int i = 0; i != path.PathPoints.Length; ++i)
						{
							var point = path.PathPoints[i];
							var type = path.PathTypes[i];
							if (point.X == width)
							{
								middle = point;
								break;
							}
							if (point.X > width)
							{
								next = point;
								break;
							}
							else
							{
								prev = point;
								points.Add(point);
								types.Add(type);
							}
						}
						// With no point exactly on the cutoff, the cut point must be found from
						// the neighbouring points.
						if (!middle.HasValue)
						{
							// Even the first point lies past the cutoff, so there is nothing to
							// fill.
							if (!prev.HasValue)
							{
								return null;
							}
							else if (!next.HasValue)
							{
								// Every point lies before the cutoff, so the whole outline is
								// used.
								return (GraphicsPath)path.Clone();
							}
							else
							{
								// Linear interpolation along the segment from prev to next at x =
								// width. For example, prev (110,30), next (114,28) and width 112
								// give yk = 2/2 = 1 and y = (30+28)/2 = 29.
								var yk = (width - prev.Value.X) / (next.Value.X - width);
								var y = (prev.Value.Y + next.Value.Y * yk) / (1.0F + yk);
								middle = new PointF(width, y);
							}
						}
						// The cut point closes the copied edge as a straight line.
						points.Add(middle.Value);
						types.Add((Byte)PathPointType.Line);
						// When the cut point is at a different height from the start, a vertical
						// edge is added back to the starting row. CloseFigure then runs along that
						// row to the first point, so the filled area ends in a straight vertical
						// cut. For example, a top tab starting at Top-1 with its cut at Bottom-1
						// gains (cut X, Top-1).
						if (points[0].Y != middle.Value.Y)
						{
							points.Add(new PointF(middle.Value.X, points[0].Y));
							types.Add((Byte)PathPointType.Line);
						}
						// Point types are copied from the source, so the first entry keeps its
						// Start type.
						var gp = new GraphicsPath(points.ToArray(), types.ToArray());
						gp.CloseFigure();
						return gp;
					}
				case Orientation.Vertical:
					{
						return null;
					}
				default:
					// Reached only for a value outside the two Orientation members.
					throw new ApplicationException("Wrong logical branch.");
			}
		}


		/// <summary>
		/// Draws nothing unless the page belongs to a strip with a Pages collection. Vertical
		/// strips draw rotated images and text; horizontal strips also show progress.
		/// </summary>
		public override void DrawTabStripTab(PaintEventArgs e, Rectangle bounds, TabStripTab tabStripTab)
		{
			// Obtain the tab page
			TabStripPage tab = tabStripTab.TabStripPage;
			if ((tab != null) && (tab.TabStrip != null) && (tab.TabStrip.Pages != null))
			{
				ITabProgress tabProgress = null;
				// The progress source is the first child of the page's first control; each level
				// is checked for existence before it is read.
				if ((tabStripTab.TabStripPage.Controls.Count != 0) && (tabStripTab.TabStripPage.Controls[0] != null) &&
					 (tabStripTab.TabStripPage.Controls[0].Controls.Count != 0) && (tabStripTab.TabStripPage.Controls[0].Controls[0] != null))
				{
					tabProgress = tabStripTab.TabStripPage.Controls[0].Controls[0] as ITabProgress;
				}
				// From here on tabProgress is never null.
				tabProgress = tabProgress ?? EmptyTabProgress.Instance;
				// Get tab page index
				var index = tab.TabStrip.Pages.IndexOf(tab);

				// Get the tab image, if one exists
				var img = tab.GetImage();

				// Define pens
				var selectedBorderPen = GetPen(TabStripTabSelectedBorderColor);
				// Pens come from the cache and must not be disposed here, because later paints
				// reuse them.
				var unselectedBorderPen = GetPen(TabStripTabUnselectedBorderColor);

				// Depending on the tab alignment ...
				switch (tab.TabStrip.Orientation)
				{
					// Tabs stacked down the left or right side, with images and text rotated 90°.
					case Orientation.Vertical:
						{
							// Clip away the overlap with the previous tab for unselected tabs
							if ((index != 0) && (!tab.IsSelected))
							{
								// The clip is cut to bounds minus the top TabStripTabOverlap rows,
								// so an unselected tab does not paint over the slanted edge of the
								// tab above it. The first tab and the selected tab are not
								// clipped.
								e.Graphics.SetClip(
									 Rectangle.Intersect(Rectangle.Truncate(e.Graphics.ClipBounds),
												new Rectangle(bounds.Left, bounds.Top + TabStripTabOverlap, bounds.Width, bounds.Height - TabStripTabOverlap))
				);
							}

							// Draw tab header
							var children = new[]
		                {
		                    new Point(bounds.Left - 1, bounds.Top),
		                    new Point(bounds.Right - 3, bounds.Top + bounds.Width - 2),
		                    new Point(bounds.Right - 1, bounds.Top + bounds.Width + 2),
		                    new Point(bounds.Right - 1, bounds.Bottom - 3),
		                    new Point(bounds.Right - 3, bounds.Bottom - 1),
		                    new Point(bounds.Left - 1, bounds.Bottom - 1),
		                };
							var types = new Byte[] { (Byte)PathPointType.Start, (Byte)PathPointType.Line, (Byte)PathPointType.Line, (Byte)PathPointType.Line, (Byte)PathPointType.Line, (Byte)PathPointType.Line };
							// Right alignment: the outline slants from the top-left across the
							// first Width rows to the right edge, runs down with a cut corner at
							// the bottom, and ends at the left edge.
							if (tab.TabStrip.TabAlignment == TabStripTabAlignment.Right)
							{
								children = new[]
		                    {
		                        new Point(bounds.Left - 1, bounds.Top),
		                        new Point(bounds.Right - 3, bounds.Top + bounds.Width - 2),
		                        new Point(bounds.Right - 1, bounds.Top + bounds.Width + 2),
		                        new Point(bounds.Right - 1, bounds.Bottom - 3),
		                        new Point(bounds.Right - 3, bounds.Bottom - 1),
		                        new Point(bounds.Left - 1, bounds.Bottom - 1),
		                    };
								types = new Byte[] { (Byte)PathPointType.Start, (Byte)PathPointType.Line, (Byte)PathPointType.Line, (Byte)PathPointType.Line, (Byte)PathPointType.Line, (Byte)PathPointType.Line };
							}
							else
							{
								// Left alignment mirrors the right-aligned outline.
								children = new[]
		                    {
		                        new Point(bounds.Right, bounds.Top),
		                        new Point(bounds.Left + 2, bounds.Top + bounds.Width - 2),
		                        new Point(bounds.Left, bounds.Top + bounds.Width + 2),
		                        new Point(bounds.Left, bounds.Bottom - 3),
		                        new Point(bounds.Left + 2, bounds.Bottom - 1),
		                        new Point(bounds.Right, bounds.Bottom - 1),
		                    };

							}
							// CloseFigure adds the segment from the last point back to the first,
							// along the side that faces the page content.
							var tabPath = new GraphicsPath(children, types);
							tabPath.CloseFigure();

							// A selected tab is filled with the page's own fill if set, otherwise
							// the strip default, oriented to the side the tab hangs from. It is
							// then outlined with the selected pen.
							if (tab.IsSelected)
							{
								var brush = (tab.TabSelectedBackgroundFill != null ? tab.TabSelectedBackgroundFill.GetBrush(bounds, (tab.TabStrip.TabAlignment == TabStripTabAlignment.Right ? ActiproSoftware.Drawing.Sides.Right : ActiproSoftware.Drawing.Sides.Left)) : TabStripTabSelectedBackgroundFill.GetBrush(bounds, (tab.TabStrip.TabAlignment == TabStripTabAlignment.Right ? ActiproSoftware.Drawing.Sides.Right : ActiproSoftware.Drawing.Sides.Left)));
								e.Graphics.FillPath(brush, tabPath);
								// GetBrush returns a new brush, so it is disposed right after the
								// fill.
								brush.Dispose();
								e.Graphics.DrawPath(selectedBorderPen, tabPath);
							}
							else
							{
								// An unselected tab is filled only when the system colours are not
								// all black or all white, and only if the page or the strip
								// defines an unselected fill; the page's fill wins.
								if (!CheckSystemControlColors())
								{
									var brush = (tab.TabUnselectedBackgroundFill != null ? tab.TabUnselectedBackgroundFill.GetBrush(bounds, (tab.TabStrip.TabAlignment == TabStripTabAlignment.Right ? ActiproSoftware.Drawing.Sides.Right : ActiproSoftware.Drawing.Sides.Left)) : TabStripTabUnselectedBackgroundFill != null ? TabStripTabUnselectedBackgroundFill.GetBrush(bounds, (tab.TabStrip.TabAlignment == TabStripTabAlignment.Right ? ActiproSoftware.Drawing.Sides.Right : ActiproSoftware.Drawing.Sides.Left)) : null);
									if (brush != null)
									{
										e.Graphics.FillPath(brush, tabPath);

										brush.Dispose();
									}
								}
								e.Graphics.DrawPath(unselectedBorderPen, tabPath);
								// After the outline, an unselected tab gets a line in the selected
								// border colour along the edge that faces the content. This is the
								// left edge for right alignment and the right edge otherwise.
								if (tab.TabStrip.TabAlignment == TabStripTabAlignment.Right)
									e.Graphics.DrawLine(selectedBorderPen, bounds.Left, bounds.Top, bounds.Left, bounds.Bottom - 1);
								else
									e.Graphics.DrawLine(selectedBorderPen, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1);
							}
							// The path is disposed once filling and stroking are done.
							tabPath.Dispose();

							// Draw tab image
							bounds.Y = bounds.Y + bounds.Width + 2 - TabStripTabTextMargin;
							// Together with the line above, this moves the top below the slanted
							// header (Width + 2 - TabStripTabTextMargin pixels) and shrinks the
							// height by the same amount, so Bottom stays fixed. For example, Width
							// 20 and a margin of 4 move the top down 18 and cut the height by 18.
							bounds.Height = bounds.Height - (bounds.Width + 2 - TabStripTabTextMargin);
							// Text starts one pixel below the new top, and further down by the
							// image height plus TabStripTabImageMargin when there is an image.
							var textStartY = bounds.Top + 1;
							if (img != null)
								textStartY += (TabStripTabImageMargin + img.Height);

							// When the image is smaller than the height and there is a caption, draw the image centered in the cap
							var hasCaption = !String.IsNullOrEmpty(tab.Text);
							// The image is drawn only when it is shorter than the remaining
							// height.
							if ((img != null) && (img.Height < bounds.Height))
							{
								if (hasCaption)
								{
									if (tab.Enabled)
									{
										// After a 90° turn the image's height becomes its
										// on-screen width, so img.Height is used to centre it
										// across the tab.
										ActiproSoftware.Drawing.DrawingHelper.DrawImage(e.Graphics, img,
											bounds.Left + (bounds.Width - img.Height) / 2,
											bounds.Top + TabStripTabImageMargin + 1,
											img.Width, img.Height, 1F, RotateFlipType.Rotate90FlipNone);
									}
									else
									{
										// A clone is rotated so the page's own image stays
										// unchanged; the finally block disposes the clone even if
										// drawing throws.
										var disabledImage = (Image)img.Clone();
										try
										{
											disabledImage.RotateFlip(RotateFlipType.Rotate90FlipNone);
											ControlPaint.DrawImageDisabled(e.Graphics, disabledImage,
																			   bounds.Left + (bounds.Width - disabledImage.Width) / 2,
																			   bounds.Top + TabStripTabImageMargin + 1, Color.White);
										}
										finally
										{
											if (disabledImage != null)
												disabledImage.Dispose();
										}
									}
								}
								else// No text - center horizontal and vertically
								{
									if (tab.Enabled)
									{
										ActiproSoftware.Drawing.DrawingHelper.DrawImage(e.Graphics, img,
												 bounds.Left + (bounds.Width - img.Height) / 2,
												 bounds.Top + (bounds.Height - img.Height) / 2,
												 img.Width, img.Height, 1F, RotateFlipType.Rotate90FlipNone);
									}
									else
									{
										// Same as the captioned case, but centred both ways; the
										// rotated clone's own Width and Height are used for
										// centring.
										var disabled = (Image)img.Clone();
										disabled.RotateFlip(RotateFlipType.Rotate90FlipNone);
										ControlPaint.DrawImageDisabled(e.Graphics, disabled,
																		   bounds.Left + (bounds.Width - disabled.Width) / 2,
																		   bounds.Top + (bounds.Height - disabled.Height) / 2,
																		   Color.White);
										disabled.Dispose();
									}

								}
							}

							// Draw caption text when one exists and is not collapsed
							if (hasCaption)
							{
								// If there is an image, it should be rendered
								var contextImageStart = 0;
								// The context image sits at the bottom end of the tab, rotated. It
								// is drawn only if its top edge lies below where the text starts.
								if (tab.ContextImage != null)
								{
									contextImageStart = tab.ContextImage.Width;
									if (textStartY < bounds.Bottom - contextImageStart)
									{

										ActiproSoftware.Drawing.DrawingHelper.DrawImage(e.Graphics, tab.ContextImage,
											bounds.Left + (bounds.Width - tab.ContextImage.Height) / 2 + 1,
											bounds.Bottom - contextImageStart - TabStripTabImageMargin,
											tab.ContextImage.Width, tab.ContextImage.Height,
											1F, RotateFlipType.Rotate90FlipNone
											);
									}
								}

								// The caption is drawn only if more than TabStripTabTextMargin + 1
								// pixels remain between the text start and the context image.
								if (textStartY + TabStripTabTextMargin < bounds.Bottom - contextImageStart - 1)
								{
									Font font;
									// With ForceUnselectedFont every tab uses the unselected font;
									// otherwise every tab, selected or not, uses the selected
									// font. A page font overrides the strip default.
									if (tab.TabStrip.ForceUnselectedFont)
										font = tab.TabUnselectedFont ?? TabStripTabUnselectedFont;
									else
										font = tab.TabSelectedFont ?? TabStripTabSelectedFont;
									StringFormat fmt = ActiproSoftware.Drawing.DrawingHelper.GetStringFormat(StringAlignment.Center, StringAlignment.Center, this.TabStripTabTextStringTrimming, false, true);

									// The text area runs from textStartY to just above the context
									// image; its height is clamped at 0 so it never goes negative.
									Rectangle rect = new Rectangle(bounds.Left + 1, textStartY + 1, bounds.Width - 2, Math.Max(0, bounds.Bottom - textStartY - contextImageStart - 1));
									// Disabled tabs use the disabled colour; enabled tabs use the
									// selected or unselected colour. A page colour wins over the
									// strip default unless it is Color.Empty.
									ActiproSoftware.Drawing.DrawingHelper.DrawString(e.Graphics, tab.Text, font,
										(tab.Enabled ? (tab.IsSelected ? ((tab.TabSelectedForeColor != Color.Empty) ? tab.TabSelectedForeColor : TabStripTabSelectedForeColor) : ((tab.TabUnselectedForeColor != Color.Empty) ? tab.TabUnselectedForeColor : TabStripTabUnselectedForeColor)) : ((tab.TabDisabledForeColor != Color.Empty) ? tab.TabDisabledForeColor : TabStripTabDisabledForeColor)),
										 (RectangleF)rect, fmt);

									fmt.Dispose();
								}
							}

							break;
						}
					// Tabs laid out side by side along the top or bottom.
					case Orientation.Horizontal:
						{
							// Clip away the overlap with the previous tab for unselected tabs
							if ((index != 0) && (!tab.IsSelected))
							{
								// The left TabStripTabOverlap columns are clipped away, for the
								// same reason as the vertical case.
								e.Graphics.SetClip(
									Rectangle.Intersect(Rectangle.Truncate(e.Graphics.ClipBounds),
									 new Rectangle(bounds.Left + TabStripTabOverlap, bounds.Top, bounds.Width - TabStripTabOverlap, bounds.Height)));
							}
							// Draw tab header
							switch (tab.TabStrip.TabAlignment)
							{
								// Top alignment: the outline slants down from the top-left across
								// the first Height columns, runs along the bottom with a cut
								// corner, and rises up the right edge. The top row is passed as
								// the content-facing border line.
								case TabStripTabAlignment.Top:
									using (var tabPath = new GraphicsPath(
											   new[]
		                                    {
		                                        new Point(bounds.Left, bounds.Top - 1), new Point(bounds.Left + bounds.Height - 2, bounds.Bottom - 3),
		                                        new Point(bounds.Left + bounds.Height + 2, bounds.Bottom - 1), new Point(bounds.Right - 3, bounds.Bottom - 1),
		                                        new Point(bounds.Right - 1, bounds.Bottom - 3), new Point(bounds.Right - 1, bounds.Top - 1),
		                                    }, new Byte[] { (Byte)PathPointType.Start, (Byte)PathPointType.Line, (Byte)PathPointType.Line, (Byte)PathPointType.Line, (Byte)PathPointType.Line, (Byte)PathPointType.Line }))
									{
										tabPath.CloseFigure();
										DrawTabHeaderHorizontal(tabProgress, tab, e.Graphics, tabPath, bounds, selectedBorderPen, unselectedBorderPen, ActiproSoftware.Drawing.Sides.Top, new Point(bounds.Left, bounds.Top), new Point(bounds.Right - 1, bounds.Top));
									}
									break;
								// Bottom, Left and Right alignments all use the upward-slanting
								// outline, with the bottom row as the content-facing border line.
								case TabStripTabAlignment.Bottom:
								case TabStripTabAlignment.Left:
								case TabStripTabAlignment.Right:
									using (var tabPath =
											   new GraphicsPath(
												   new[]
		                                        {
		                                            new Point(bounds.Left, bounds.Bottom), new Point(bounds.Left + bounds.Height - 2, bounds.Top + 2),
		                                            new Point(bounds.Left + bounds.Height + 2, bounds.Top), new Point(bounds.Right - 3, bounds.Top),
		                                            new Point(bounds.Right - 1, bounds.Top + 2), new Point(bounds.Right - 1, bounds.Bottom),
		                                        }, new Byte[] { (Byte)PathPointType.Start, (Byte)PathPointType.Line, (Byte)PathPointType.Line, (Byte)PathPointType.Line, (Byte)PathPointType.Line, (Byte)PathPointType.Line }))
									{
										tabPath.CloseFigure();
										DrawTabHeaderHorizontal(tabProgress, tab, e.Graphics, tabPath, bounds, selectedBorderPen, unselectedBorderPen, ActiproSoftware.Drawing.Sides.Bottom, new Point(bounds.Left, bounds.Bottom - 1), new Point(bounds.Right - 1, bounds.Bottom - 1));
									}
									break;
								default:
									// Reached only for an alignment value not listed above.
									throw new ApplicationException("Wrong logical branch.");
							}

							// Draw tab image
							bounds.X = bounds.X + bounds.Height + 2 - TabStripTabTextMargin;
							// As in the vertical case, this shifts the left edge past the slant
							// and keeps Right fixed.
							bounds.Width = bounds.Width - (bounds.Height + 2 - TabStripTabTextMargin);
							// Text starts one pixel in, and further right by the image width plus
							// TabStripTabImageMargin when there is an image.
							var textStart = bounds.Left + 1;
							if (img != null)
								textStart += (TabStripTabImageMargin + img.Width);

							// When the image is smaller than the width and there is a caption, draw the image at the left position of the cap
							var text = tabProgress.TabProgressVisible ? string.Format("{0}({1}%)", tab.Text, tabProgress.TabProgressPercent) : tab.Text;
							// While progress is visible the caption is, for example, "Query(42%)",
							// so hasCaption is true even when Text is empty.
							var hasCaption = !String.IsNullOrEmpty(text);
							// The image is drawn only when it is narrower than the remaining
							// width: left-placed when there is a caption, centred when there is
							// not.
							if ((img != null) && (img.Width < bounds.Width))
							{
								if (hasCaption)
								{
									DrawImage(tab.Enabled, img, e.Graphics, bounds.Left + TabStripTabImageMargin + 1, bounds.Top + (bounds.Height - img.Height) / 2);
								}
								else // No text - center horizontal and vertically
								{
									DrawImage(tab.Enabled, img, e.Graphics, bounds.Left + (bounds.Width - img.Width) / 2, bounds.Top + (bounds.Height - img.Height) / 2);
								}
							}

							// Draw caption text when one exists and is not collapsed
							if (hasCaption)
							{
								var contextImageStart = 0;
								if (tab.ContextImage != null)
								{
									// The context image is right-aligned and vertically centred.
									// It is drawn only if its left edge lies right of the text
									// start.
									contextImageStart = tab.ContextImage.Width;
									// If there is an image, it should be rendered
									if (textStart < (bounds.Right - contextImageStart))
									{
										e.Graphics.DrawImage(tab.ContextImage,
											bounds.Right - contextImageStart - TabStripTabImageMargin,
											bounds.Top + ((bounds.Height - tab.ContextImage.Height) / 2) + 1,
											tab.ContextImage.Width,
											tab.ContextImage.Height);
									}
								}

								// The caption is drawn only if more than TabStripTabTextMargin + 1
								// pixels remain before the context image.
								if (textStart + TabStripTabTextMargin < (bounds.Right - contextImageStart - 1))
								{
									Font font;
									if (tab.TabStrip.ForceUnselectedFont)
										font = tab.TabUnselectedFont ?? TabStripTabUnselectedFont;
									else
										font = tab.TabSelectedFont ?? TabStripTabSelectedFont;
									// The finally block below disposes the format even if
									// measuring or drawing throws.
									StringFormat fmt = ActiproSoftware.Drawing.DrawingHelper.GetStringFormat(StringAlignment.Center, StringAlignment.Center, this.TabStripTabTextStringTrimming, false, false);
									try
									{
										// The text area ends 3 pixels before the context image,
										// with its width clamped at 0, and sits 1 pixel inside the
										// top and bottom.
										Rectangle rect = new Rectangle(textStart + 1, bounds.Top + 1, Math.Max(0, bounds.Right - textStart - contextImageStart - 3), (bounds.Height - 2));
										// A caption with progress is right-aligned and trimmed at
										// word boundaries.
										if (tabProgress.TabProgressVisible)
										{
											fmt.Alignment = StringAlignment.Far;
											fmt.Trimming = StringTrimming.Word;
										}
										// If the measured caption is wider than its rectangle and
										// trimming is not an ellipsis mode, alignment becomes Near
										// so the start of the text stays in view. This also
										// overrides the Far alignment set for progress.
										var sizeF = ActiproSoftware.Drawing.DrawingHelper.MeasureString(e.Graphics, text, font, fmt);
										if (sizeF.Width > rect.Width &&
										!NeedChangeTextAlignToNear(this.TabStripTabTextStringTrimming))
										{
											fmt.Alignment = StringAlignment.Near;
										}
										// This picks a Color, using the same precedence as the
										// vertical caption.
										var brush = (tab.Enabled ? tab.IsSelected ? tab.TabSelectedForeColor != Color.Empty ? tab.TabSelectedForeColor : TabStripTabSelectedForeColor : tab.TabUnselectedForeColor != Color.Empty ? tab.TabUnselectedForeColor : TabStripTabUnselectedForeColor : tab.TabDisabledForeColor != Color.Empty ? tab.TabDisabledForeColor : TabStripTabDisabledForeColor);
										ActiproSoftware.Drawing.DrawingHelper.DrawString(e.Graphics, text, font, brush, (RectangleF)rect, fmt);
									}
									finally
									{
										fmt.Dispose();
									}
								}
							}

							break;
						}
					default:
						throw new ApplicationException("Wrong logical branch.");
				}

			}
		}

		/// <summary>
		/// One Pen per colour, created on first request and reused on every later paint. Callers
		/// must not dispose pens taken from here.
		/// </summary>
		private readonly Dictionary<Color, Pen> m_pensCache = new Dictionary<Color, Pen>();

		/// <summary>
		/// Returns the cached pen for the colour, creating and storing one on first use.
		/// </summary>
		private Pen GetPen(Color color)
		{
			Pen pen;
			if (!m_pensCache.TryGetValue(color, out pen))
			{
				pen = new Pen(color);
				m_pensCache.Add(color, pen);
			}
			return pen;
		}

		/// <summary>
		/// Fills the tab, overlays any progress fill, then strokes the outline. The border is drawn
		/// last so the fills cannot cover it. The two points give the content-facing edge, which is
		/// drawn in the selected colour on unselected tabs.
		/// </summary>
		private void DrawTabHeaderHorizontal(ITabProgress tabProgress, TabStripPage tabStripPage, Graphics graphics, GraphicsPath tabPath, Rectangle bounds, 
			Pen selectedBorderPen, Pen unselectedBorderPen, ActiproSoftware.Drawing.Sides side, Point borderLinePoint1, Point borderLinePoint2)
		{
			Brush background = null;
			try
			{
				// This may be null for an unselected tab when no fill applies or the system
				// colours are all black or all white.
				background = GetBackgroundBrush(tabStripPage, bounds, side);
				if (!ReferenceEquals(background, null))
				{
					graphics.FillPath(background, tabPath);
				}
				if (tabProgress.TabProgressVisible)
				{
					if (ReferenceEquals(background, null))
					{
						// With no background, the progress colour is derived from the
						// SystemColors.Control colour instead. This brush is disposed in the
						// finally block like any other background.
						background = new SolidBrush(SystemColors.Control);
					}
					// At 0% the indicator is null and nothing is filled; the using statement
					// accepts the null.
					using (var indicator = GetProcessPath(Orientation.Horizontal, tabPath, tabProgress.TabProgressPercent))
					{
						if (!ReferenceEquals(indicator, null))
						{
							// Invert returns a new brush, which is disposed once the indicator is
							// filled.
							using (var brush = Invert(background))
							{
								graphics.FillPath(brush, indicator);
							}
						}
					}
				}
			}
			finally
			{
				if (!ReferenceEquals(background, null))
				{
					background.Dispose();
				}
			}
			if (tabStripPage.IsSelected)
			{
				graphics.DrawPath(selectedBorderPen, tabPath);
			}
			else
			{
				graphics.DrawPath(unselectedBorderPen, tabPath);
				graphics.DrawLine(selectedBorderPen, borderLinePoint1, borderLinePoint2);
			}
		}

		/// <summary>
		/// Returns a new brush that the caller must dispose. It can be null for unselected tabs.
		/// </summary>
		public Brush GetBackgroundBrush(TabStripPage tabStripPage, Rectangle bounds, ActiproSoftware.Drawing.Sides side)
		{
			if (!tabStripPage.IsSelected)
			{
				return GetUnselectedBackgroundBrush(tabStripPage, bounds, side);
			}
			return GetSelectedBackgroundBrush(tabStripPage, bounds, side);
		}

		/// <summary>
		/// Returns a new brush of the same kind, with each colour shifted by Invert(Color). Solid,
		/// linear-gradient, hatch and path-gradient brushes are handled; kinds not matched below
		/// throw NotSupportedException.
		/// </summary>
		public Brush Invert(Brush brush)
		{
			brush = (Brush)brush.Clone();
			if (brush is SolidBrush)
			{
				var result = (SolidBrush)brush.Clone();
				result.Color = Invert(result.Color);
				return result;
			}
			else if (brush is LinearGradientBrush)
			{
				var bb = (LinearGradientBrush)brush.Clone();
				bb.LinearColors = Invert(bb.LinearColors);
				return bb;
			}
			else
			{
				var bb = brush as HatchBrush;
				if (!ReferenceEquals(bb, null))
				{
					return new HatchBrush(bb.HatchStyle, Invert(bb.ForegroundColor), Invert(bb.BackgroundColor));
				}
				else if (brush is PathGradientBrush)
				{
					var pgb = (PathGradientBrush)brush.Clone();
					pgb.CenterColor = Invert(pgb.CenterColor);
					pgb.InterpolationColors.Colors = Invert(pgb.InterpolationColors.Colors);
					pgb.SurroundColors = Invert(pgb.SurroundColors);
					return pgb;
				}
				else
				{
					var tb = brush as TextureBrush;
					if (!ReferenceEquals(tb, null))
					{
						
						return tb;
					}
					throw new NotSupportedException("Not supported brush depected");
				}

			}
		}

		/// <summary>
		/// Builds a new array of shifted colours and leaves the input array unchanged.
		/// </summary>
		public Color[] Invert(Color[] colors)
		{
			var result = new Color[colors.Length];
			for (int i = 0; i < colors.Length; i++)
			{
				result[i] = Invert(colors[i]);
			}
			return result;
		}

		/// <summary>
		/// Keeps alpha and shifts every channel by 100 in the direction of more contrast, clamped
		/// to 0–255. For example, (240,240,240) has sum 720 &gt; 400 and becomes (140,140,140);
		/// (50,60,70) has sum 180 and becomes (150,160,170); (255,80,80) becomes (155,0,0).
		/// Color.Empty stays Empty.
		/// </summary>
		public Color Invert(Color color)
		{
			if (color != Color.Empty)
			{
				if (color.R + color.B + color.G > 400)
				{
					return Color.FromArgb(color.A, Math.Max(color.R - 100, 0), Math.Max(color.G - 100, 0), Math.Max(color.B - 100, 0));
				}
				else
				{
					return Color.FromArgb(color.A, Math.Min(color.R + 100, 255), Math.Min(color.G + 100, 255), Math.Min(color.B + 100, 255));
				}
			}
			return Color.Empty;
		}

		/// <summary>
		/// The page's selected fill overrides the strip default, which is assumed to be set.
		/// </summary>
		public Brush GetSelectedBackgroundBrush(TabStripPage tabStripPage, Rectangle bounds, ActiproSoftware.Drawing.Sides side)
		{
			if (tabStripPage.TabSelectedBackgroundFill == null)
			{
				return TabStripTabSelectedBackgroundFill.GetBrush(bounds, side);
			}
			return tabStripPage.TabSelectedBackgroundFill.GetBrush(bounds, side);
		}
		/// <summary>
		/// Returns null when CheckSystemControlColors is true or neither the page nor the strip
		/// defines an unselected fill; the page's fill wins.
		/// </summary>
		public Brush GetUnselectedBackgroundBrush(TabStripPage tabStripPage, Rectangle bounds, ActiproSoftware.Drawing.Sides side)
		{
			Brush fillColor = null;
			if (!CheckSystemControlColors())
			{
				fillColor = (tabStripPage.TabUnselectedBackgroundFill != null ? tabStripPage.TabUnselectedBackgroundFill.GetBrush(bounds, side) : TabStripTabUnselectedBackgroundFill != null ? TabStripTabUnselectedBackgroundFill.GetBrush(bounds, side) : null);
			}
			return fillColor;
		}

	}
}
