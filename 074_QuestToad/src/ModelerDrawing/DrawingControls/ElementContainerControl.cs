using System;
using System.Drawing;
using System.Windows.Forms;

namespace Quest.Toad.ModelerDrawing.DrawingControls
{
	/// <summary>
	/// The frame of one diagram box (a table or a subquery): a title bar with icon and caption
	/// above the box's content. The title moves the box, the lower right corner resizes it, and
	/// clicks select the box and ask the diagram for its menu or its properties.
	/// </summary>
	public class ElementContainerControl : Control
	{
		private const int GripSize = 8;

		private readonly object m_owner;
		private Control m_content;
		private Point m_dragStart;
		private Rectangle m_dragBounds;
		private bool m_moving;
		private bool m_resizing;

		public ElementContainerControl(object owner)
		{
			m_owner = owner;
			SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
			BackColor = SystemColors.Window;
		}

		/// <summary>
		/// True while the content changes the owner's columns, so each change does not redraw the
		/// whole diagram.
		/// </summary>
		public bool LockView { get; set; }

		public object Owner
		{
			get { return m_owner; }
		}

		private DiagramControl Diagram
		{
			get
			{
				TableObject table = m_owner as TableObject;
				return table != null ? table.Diagram : ((SubQueryObject)m_owner).Diagram;
			}
		}

		private int TitleHeight
		{
			get { return Font.Height + 4; }
		}

		public void SetContent(Control content)
		{
			if (m_content == content)
				return;
			if (m_content != null)
				Controls.Remove(m_content);
			m_content = content;
			if (m_content != null)
			{
				Controls.Add(m_content);
				LayoutContent();
			}
		}

		/// <summary>
		/// Places the frame at a location and size given at 100 percent zoom.
		/// </summary>
		internal void PlaceAt(Point location, Size size)
		{
			DiagramControl diagram = Diagram;
			int zoom = diagram == null ? 100 : diagram.Zoom;
			Bounds = new Rectangle(location.X * zoom / 100, location.Y * zoom / 100, Math.Max(40, size.Width * zoom / 100), Math.Max(30, size.Height * zoom / 100));
			if (diagram != null && Font.Size != diagram.Font.Size * zoom / 100)
				Font = new Font(diagram.Font.FontFamily, Math.Max(1f, diagram.Font.Size * zoom / 100));
		}

		/// <summary>
		/// The diagram Y of a column's row, for the lines of relations; the title's middle when
		/// the column is not listed.
		/// </summary>
		public int GetColumnTop(ColumnObject column)
		{
			ElementBaseControl control = m_content as ElementBaseControl;
			if (column == null || control == null)
				return Top + TitleHeight / 2;
			return Top + control.Top + control.GetColumnTop(column);
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout(levent);
			LayoutContent();
		}

		private void LayoutContent()
		{
			if (m_content != null)
				m_content.Bounds = new Rectangle(1, TitleHeight, Math.Max(0, Width - 2), Math.Max(0, Height - TitleHeight - 1));
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			DiagramControl diagram = Diagram;
			bool active = diagram != null && diagram.IsSelected(m_owner);
			Rectangle title = new Rectangle(0, 0, Width, TitleHeight);
			using (Brush back = new SolidBrush(active ? SystemColors.ActiveCaption : SystemColors.InactiveCaption))
				e.Graphics.FillRectangle(back, title);
			int x = 2;
			TableObject table = m_owner as TableObject;
			if (table != null && table.Icon != null)
			{
				e.Graphics.DrawImage(table.Icon, new Rectangle(2, 2, TitleHeight - 4, TitleHeight - 4));
				x += TitleHeight;
			}
			string caption = Caption();
			using (Brush fore = new SolidBrush(active ? SystemColors.ActiveCaptionText : SystemColors.InactiveCaptionText))
			using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap))
			{
				format.LineAlignment = StringAlignment.Center;
				format.Trimming = StringTrimming.EllipsisCharacter;
				e.Graphics.DrawString(caption, Font, fore, new Rectangle(x, 0, Width - x, TitleHeight), format);
			}
			ControlPaint.DrawBorder(e.Graphics, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
			ControlPaint.DrawSizeGrip(e.Graphics, BackColor, Width - GripSize, Height - GripSize, GripSize, GripSize);
		}

		/// <summary>
		/// A table shows "name alias" when it has an alias; a subquery shows its name.
		/// </summary>
		private string Caption()
		{
			TableObject table = m_owner as TableObject;
			if (table == null)
				return m_owner.ToString();
			if (string.IsNullOrEmpty(table.Alias) || table.Alias == table.Name)
				return table.Name;
			return table.Name + " " + table.Alias;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			DiagramControl diagram = Diagram;
			if (diagram == null)
				return;
			diagram.SelectObject(m_owner, (ModifierKeys & Keys.Control) != 0);
			if (e.Button == MouseButtons.Left)
			{
				m_dragStart = PointToScreen(e.Location);
				m_dragBounds = Bounds;
				m_resizing = e.X >= Width - GripSize && e.Y >= Height - GripSize;
				m_moving = !m_resizing && e.Y < TitleHeight;
				BringToFront();
			}
			else if (e.Button == MouseButtons.Right)
			{
				diagram.ShowPopupFor(m_owner, this, e.Location);
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (!m_moving && !m_resizing)
			{
				Cursor = e.X >= Width - GripSize && e.Y >= Height - GripSize ? Cursors.SizeNWSE : Cursors.Default;
				return;
			}
			Point screen = PointToScreen(e.Location);
			int dx = screen.X - m_dragStart.X;
			int dy = screen.Y - m_dragStart.Y;
			if (m_moving)
				Location = new Point(Math.Max(0, m_dragBounds.X + dx), Math.Max(0, m_dragBounds.Y + dy));
			else
				Size = new Size(Math.Max(40, m_dragBounds.Width + dx), Math.Max(30, m_dragBounds.Height + dy));
			if (Diagram != null)
				Diagram.RefreshView();
		}

		/// <summary>
		/// The new place and size go back to the owner at 100 percent zoom.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (!m_moving && !m_resizing)
				return;
			m_moving = m_resizing = false;
			DiagramControl diagram = Diagram;
			int zoom = diagram == null ? 100 : diagram.Zoom;
			Point location = new Point(Left * 100 / zoom, Top * 100 / zoom);
			Size size = new Size(Width * 100 / zoom, Height * 100 / zoom);
			TableObject table = m_owner as TableObject;
			if (table != null)
			{
				table.Location = location;
				table.Size = size;
			}
			else
			{
				((SubQueryObject)m_owner).Location = location;
				((SubQueryObject)m_owner).Size = size;
			}
			if (diagram != null)
				diagram.OnObjectMoved(m_owner);
		}

		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick(e);
			OnContentDoubleClick();
		}

		internal void OnContentDoubleClick()
		{
			DiagramControl diagram = Diagram;
			if (diagram != null)
				diagram.PerformAction(m_owner, diagram.DoubleClickAction);
		}

		internal void OnContentMouseDown(MouseEventArgs e)
		{
			DiagramControl diagram = Diagram;
			if (diagram == null)
				return;
			diagram.SelectObject(m_owner, false);
			if (e.Button == MouseButtons.Right)
				diagram.ShowPopupFor(m_owner, m_content, e.Location);
		}
	}
}
