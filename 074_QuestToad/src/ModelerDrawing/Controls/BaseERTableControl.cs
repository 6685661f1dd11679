using System;
using System.Drawing;
using System.Windows.Forms;
using Quest.Toad.ModelerDrawing.DrawingControls;

namespace Quest.Toad.ModelerDrawing.Controls
{
	/// <summary>
	/// Base of the table controls that list columns: fills the list from the table, shows a
	/// column's tooltip after the mouse rests, joins tables when a column is dragged onto a column
	/// of another table, adds a double-clicked column to the query and asks the diagram for a
	/// column's menu.
	/// </summary>
	public abstract class BaseERTableControl : ElementBaseControl
	{
		protected IColumnsObjectControl columns;
		protected bool m_editMode;
		protected ImageList m_imagesColumn;
		protected ToolTip m_toolTip;
		protected Timer m_toolTipTimer;

		private Point m_dragStart;
		private ColumnObject m_dragColumn;

		protected BaseERTableControl()
		{
			m_imagesColumn = new ImageList();
			m_imagesColumn.ImageSize = new Size(16, 16);
			m_imagesColumn.Images.Add(Glyph(new Point[] { new Point(8, 4), new Point(3, 11), new Point(13, 11) }));
			m_imagesColumn.Images.Add(Glyph(new Point[] { new Point(3, 5), new Point(13, 5), new Point(8, 12) }));
			m_imagesColumn.Images.Add(Glyph(new Point[] { new Point(2, 3), new Point(14, 3), new Point(9, 8), new Point(9, 13), new Point(7, 13), new Point(7, 8) }));
			m_imagesColumn.Images.Add(Glyph(new Point[] { new Point(2, 4), new Point(14, 4), new Point(14, 7), new Point(2, 7), new Point(2, 9), new Point(14, 9), new Point(14, 12), new Point(2, 12) }));
			m_toolTip = new ToolTip();
			m_toolTipTimer = new Timer();
			m_toolTipTimer.Interval = 500;
			m_toolTipTimer.Tick += new EventHandler(m_toolTipTimer_Tick);
		}

		private static Bitmap Glyph(Point[] shape)
		{
			Bitmap bmp = new Bitmap(16, 16);
			using (Graphics g = Graphics.FromImage(bmp))
			{
				g.Clear(Color.Transparent);
				g.FillPolygon(Brushes.Black, shape);
			}
			return bmp;
		}

		/// <summary>
		/// The list control of a subclass that has not handed it over yet.
		/// </summary>
		protected virtual IColumnsObjectControl CreateColumnsComponet()
		{
			return null;
		}

		protected abstract void AddColumns();

		protected virtual void SetScrollbar()
		{
		}

		public bool IsEditMode()
		{
			return m_editMode;
		}

		protected ColumnObject GetActiveColumn()
		{
			return columns == null ? null : columns.GetActiveObject() as ColumnObject;
		}

		public override ColumnObject ActiveColumn
		{
			get { return GetActiveColumn(); }
		}

		public override void RefreshView()
		{
			if (columns == null)
				columns = CreateColumnsComponet();
			if (columns == null || Table == null)
				return;
			columns.BeginUpdateExt();
			try
			{
				AddColumns();
				SetScrollbar();
			}
			finally
			{
				columns.EndUpdateExt();
			}
			if (Diagram != null)
				columns.Editable = Diagram.AllowEdit;
		}

		public override void UpdateView()
		{
			ListBox list = columns as ListBox;
			if (list != null && Table != null && list.Items.Count != Table.Columns.Count)
				RefreshView();
			else
				base.UpdateView();
		}

		/// <summary>
		/// Lets columns of this list be dragged onto other tables or the query grid, and accepts
		/// columns dragged from other tables.
		/// </summary>
		protected void DragDropEnable(Control control)
		{
			control.AllowDrop = true;
			control.MouseDown += delegate(object sender, MouseEventArgs e)
			{
				m_dragStart = e.Location;
				m_dragColumn = e.Button == MouseButtons.Left && columns != null ? columns.GetColumnAtPoint(e.Location) as ColumnObject : null;
			};
			control.MouseMove += delegate(object sender, MouseEventArgs e)
			{
				if (m_dragColumn == null || e.Button != MouseButtons.Left || Diagram == null || !Diagram.AllowDragDrop)
					return;
				Size drag = SystemInformation.DragSize;
				if (Math.Abs(e.X - m_dragStart.X) > drag.Width || Math.Abs(e.Y - m_dragStart.Y) > drag.Height)
				{
					ColumnObject column = m_dragColumn;
					m_dragColumn = null;
					control.DoDragDrop(new DragDropData(column), DragDropEffects.Copy | DragDropEffects.Link);
				}
			};
			control.MouseUp += delegate { m_dragColumn = null; };
			control.DragOver += delegate(object sender, DragEventArgs e)
			{
				e.Effect = JoinTarget(control, e) != null ? DragDropEffects.Link : DragDropEffects.None;
			};
			control.DragDrop += delegate(object sender, DragEventArgs e)
			{
				ColumnObject target = JoinTarget(control, e);
				if (target != null)
				{
					DragDropData data = (DragDropData)e.Data.GetData(typeof(DragDropData));
					Diagram.JoinColumns(data.Column, target);
				}
			};
		}

		/// <summary>
		/// The real column under the drop point when a real column of another table is dragged.
		/// </summary>
		private ColumnObject JoinTarget(Control control, DragEventArgs e)
		{
			DragDropData data = e.Data.GetData(typeof(DragDropData)) as DragDropData;
			if (data == null || data.Column == null || data.Column.Table == Table || data.Column.Tag is string || Diagram == null || columns == null)
				return null;
			ColumnObject target = columns.GetColumnAtPoint(control.PointToClient(new Point(e.X, e.Y))) as ColumnObject;
			return target == null || target.Tag is string ? null : target;
		}

		/// <summary>
		/// A right click asks the diagram for the column's menu; a double click adds the column
		/// to the query.
		/// </summary>
		protected void ColumnPopupEnable(Control control)
		{
			control.MouseDown += delegate(object sender, MouseEventArgs e)
			{
				if (Diagram == null)
					return;
				ColumnObject column = columns == null ? null : columns.GetColumnAtPoint(e.Location) as ColumnObject;
				if (column != null)
					columns.SetActiveObject(column);
				Diagram.SelectObject(Table, false);
				if (e.Button == MouseButtons.Right && column != null)
					Diagram.ShowPopupFor(column, control, e.Location);
			};
			control.DoubleClick += delegate
			{
				ColumnObject column = GetActiveColumn();
				if (column != null && Diagram != null)
					Diagram.OnColumnSelected(new System.ComponentModel.CollectionChangeEventArgs(System.ComponentModel.CollectionChangeAction.Add, column));
			};
			control.MouseLeave += delegate { m_toolTipTimer.Stop(); };
		}

		private void m_toolTipTimer_Tick(object sender, EventArgs e)
		{
			m_toolTipTimer.Stop();
			Control control = columns as Control;
			if (control == null || Table == null)
				return;
			ColumnObject column = columns.GetColumnAtPoint(control.PointToClient(Control.MousePosition)) as ColumnObject;
			string text = column != null && !string.IsNullOrEmpty(column.ToolTip) ? column.ToolTip : Table.ToolTip;
			m_toolTip.SetToolTip(control, text ?? string.Empty);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				m_toolTipTimer.Dispose();
				m_toolTip.Dispose();
				m_imagesColumn.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
