/*
 * Draws one table item as a single row and turns mouse, focus and edit input into changes on that
 * item and its diagram. setTableItem binds the item and subscribes to its Changed event, so each
 * change repaints the row and refreshes its tooltip. OnPaint picks the draw state and colours,
 * raises DrawItem, and falls back to the default drawing unless a handler marks it Handled. Mouse
 * down activates the owning table and item, and Edit overlays an in-place editor whose apply
 * writes the text back to the item's Alias.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace Quest.Toad.ModelerDrawing.Controls
{
	/// <summary>
	/// Zobrazovací objekt reprezentující tuto tabulku v diagramu.
	/// </summary>
	public class DefaultTableItemControl: UserControl
	{
		private IContainer components;
		private ToolTip m_toolTip;

		/// <summary>
		/// <see cref="TableItemObject"/>, která je touto tabulkou value.
		/// </summary>
		private DrawingControls.TableItemObject m_item;
		private bool m_editMode;
		private InPlaceEditor m_editor;

		/// <summary>
		/// Key for this event's handlers in the inherited Events list; being static, every instance
		/// uses the same key object.
		/// </summary>
		private static object DrawItemEvent = new object();

		/// <summary>
		/// Selected-row colours come from the system highlight; OnPaint falls back to ForeColor and
		/// BackColor when either is Color.Empty.
		/// </summary>
		private Color m_activeForeColor = Color.FromKnownColor(KnownColor.HighlightText);
		private Color m_activeBackColor = Color.FromKnownColor(KnownColor.Highlight);

		public DefaultTableItemControl()
		{
			InitializeComponent();
			this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DefaultTableItemControl));
			this.m_toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// DefaultTableItemControl
			// 
			this.Name = "DefaultTableItemControl";
			resources.ApplyResources(this, "$this");
			this.ResumeLayout(false);

		}

		#endregion

		/// <summary>
		/// <see cref="TableItemObject" />, který je touto tabulkou value.
		/// </summary>
		public DrawingControls.TableItemObject TableItem
		{
			get
			{
				return this.m_item;
			}
		}

		/// <summary>
		/// <see cref="TableObject"/> ve které je tato tabulka obsažena.
		/// </summary>
		public DrawingControls.TableObject Table
		{
			get
			{
				if (this.m_item == null)
				{
					return null;
				}
				else
				{
					return this.m_item.Table;
				}
			}
		}

		/// <summary>
		/// Diagram, ve kterém je tahle tabulka vykreslena.
		/// </summary>
		public DrawingControls.DiagramControl Diagram
		{
			get
			{
				if (this.m_item == null)
				{
					return null;
				}
				else if (this.m_item.Table == null)
				{
					return null;
				}
				else
				{
					return this.m_item.Table.Diagram;
				}
			}
		}

		public bool EditMode
		{
			get
			{
				return this.m_editMode;
			}
		}

		public event DrawingControls.DrawTableItemEventHandler DrawItem
		{
			add
			{
				this.Events.AddHandler(DrawItemEvent, value);
			}
			remove
			{
				this.Events.RemoveHandler(DrawItemEvent, value);
			}
		}

		/// <summary>
		/// The editor is created and wired only on the first call, so later calls reuse it without
		/// attaching handlers twice. It reads the item's Alias, so setTableItem must have run, and
		/// it covers the whole client area; EditMode stays true until apply or cancel.
		/// </summary>
		public void Edit()
		{
			if (this.m_editor == null)
			{
				this.m_editor = new InPlaceEditor();
				this.Controls.Add(this.m_editor);
				this.m_editor.EditApply += new InPlaceEditorEventHandler(this.editor_EditApply);
				this.m_editor.EditCancel += new InPlaceEditorEventHandler(this.editor_EditCancel);
			}

			this.m_editor.Text = this.m_item.Alias;
			Rectangle r = this.ClientRectangle;
			this.m_editor.ShowEditor(r);
			this.m_editMode = true;
		}

		protected virtual void OnDrawItem(DrawingControls.DrawTableItemEventArgs e)
		{
			DrawingControls.DrawTableItemEventHandler eh = (DrawingControls.DrawTableItemEventHandler)this.Events[DrawItemEvent];
			if (eh != null)
			{
				eh(this, e);
			}
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			resizeControl();
		}

		protected override void OnCreateControl()
		{
			base.OnCreateControl();
			resizeControl();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Font fnt;
			Color foreColor;
			Color backColor;
			DrawItemState drawState;

			// The row is selected only when the owning table's ActiveItem is this item; the item's
			// FontColor is applied only to unselected rows.
			if (this.Table != null && this.Table.ActiveItem == this.m_item)
			{
				drawState = DrawItemState.Selected;
				if (this.m_activeForeColor != Color.Empty)
				{
					foreColor = this.m_activeForeColor;
				}
				else
				{
					foreColor = this.ForeColor;
				}
				if (this.m_activeBackColor != Color.Empty)
				{
					backColor = this.m_activeBackColor;
				}
				else
				{
					backColor = this.BackColor;
				}
			}
			else
			{
				drawState = DrawItemState.None;
				foreColor = this.ForeColor;
				backColor = this.BackColor;

				if (this.m_item.FontColor != Color.Empty)
				{
					foreColor = this.m_item.FontColor;
				}
			}

			// A new font per paint adds the item's FontStyle to the control font and is disposed
			// once drawing ends.
			fnt = new Font(this.Font, this.m_item.FontStyle);

			// -1 tells handlers the row belongs to no table; otherwise it is the item's position
			// in Table.Items.
			int index = -1;
			if (this.Table != null)
			{
				index = this.Table.Items.IndexOf(this.m_item);
			}

			DrawingControls.DrawTableItemEventArgs dia = new DrawingControls.DrawTableItemEventArgs(this.m_item, e.Graphics, fnt, this.ClientRectangle, index, drawState, foreColor, backColor);

			// volání vykreslení, pokud je RETURNED TRUE Handled ... uživatel si NAKRESLIL SÁM, a tak POKRAČUJEM ...
			OnDrawItem(dia);
			if (!dia.Handled)
			{
				// DrawDefault text ...
				dia.DrawDefault();
			}
			fnt.Dispose();
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Without an item whose table sits in a diagram, clicks do nothing here but still
			// reach the base handler. Table and item are activated for every button before any
			// button-specific action.
			if (this.m_item != null && this.Diagram != null)
			{
				// diagram (table activation)
				this.Diagram.ActiveObject = this.Table;
				// control aktivace údaje ...
				this.Table.ManagedControl.SetActiveItem(this.m_item);

				if (e.Button == MouseButtons.Left && e.Clicks > 1)
				{
					// More than one click is a double click; its diagram action runs unless that
					// action is ShowEditor and the diagram disallows editing.
					if (this.Diagram != null && (this.Diagram.DoubleClickAction != Quest.Toad.ModelerDrawing.DrawingControls.DiagramAction.ShowEditor || this.Diagram.AllowEdit))
					{
						this.Diagram.PerformAction(this.m_item, this.Diagram.DoubleClickAction);
					}
				}
				else if (e.Button == MouseButtons.Right)
				{
					// Show popup tady ...
					DrawingControls.ShowPopupEventArgs args = new Quest.Toad.ModelerDrawing.DrawingControls.ShowPopupEventArgs(this.m_item);
					args.PopupMenu = this.Diagram.getDefaultPopup(this.m_item);
					this.Diagram.OnShowPopup(args);
				}
			}

			base.OnMouseDown(e);
		}

		protected override void OnGotFocus(EventArgs e)
		{
			// Focus changes touch the table's active item only when this row already is it, so
			// focus on an unselected row leaves the selection alone.
			if (this.Table != null && this.Table.ActiveItem == this.m_item)
			{
				this.Table.ManagedControl.SetActiveItem(this.m_item);
			}

			base.OnGotFocus(e);
		}

		protected override void OnLostFocus(EventArgs e)
		{
			if (this.Table != null && this.Table.ActiveItem == this.m_item)
			{
				this.Table.ManagedControl.SetActiveItem(null);
			}

			base.OnLostFocus(e);
		}

		private void resizeControl()
		{
			if (this.IsHandleCreated)
			{
				Graphics gr = this.CreateGraphics();
				SizeF sizef = gr.MeasureString("A", this.Font);

				// Height is the measured height of a sample letter, rounded up unless its fraction
				// is under 0.1, plus 2 pixels: 13.2 gives (int)14.1 = 14, then 16. Before the
				// handle exists nothing happens, which is why OnCreateControl calls this again.
				this.Height = (int)(sizef.Height + 0.9) + 2;
			}
		}

		protected internal void setTableItem(DrawingControls.TableItemObject item)
		{
			// The previous item's subscription is dropped so its changes no longer repaint this
			// control.
			if (this.m_item != null)
			{
				this.m_item.Changed -= new EventHandler(this.m_item_Changed);
			}

			this.m_item = item;
			this.m_item.Changed += new EventHandler(this.m_item_Changed);
			this.updateItem();
		}

		/// <summary>
		/// Runs on binding and on every Changed event; overridable for extra refresh work.
		/// </summary>
		protected virtual void updateItem()
		{
			this.Invalidate();
			this.m_toolTip.SetToolTip(this, this.m_item.ToolTip);
		}

		private void m_item_Changed(object sender, EventArgs e)
		{
			this.updateItem();
		}

		#region Editor events

		private void editor_EditApply(object sender, InPlaceEditorEventArgs e)
		{
			// Apply stores the edited text as the item's Alias; cancel only leaves edit mode and
			// keeps the old alias.
			this.m_item.Alias = e.Editor.Text;
			this.m_editMode = false;
		}

		private void editor_EditCancel(object sender, InPlaceEditorEventArgs e)
		{
			this.m_editMode = false;
		}

		#endregion
	}
}
