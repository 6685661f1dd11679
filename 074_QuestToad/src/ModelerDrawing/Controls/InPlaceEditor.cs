using System;
using System.Drawing;
using System.Windows.Forms;

namespace Quest.Toad.ModelerDrawing.Controls
{
	/// <summary>
	/// A text box shown over part of its parent to edit one value: Enter or leaving it applies
	/// the text, Escape drops it.
	/// </summary>
	public class InPlaceEditor : Control
	{
		private readonly InPlaceTextBox m_textBox;
		private bool m_editing;

		public event InPlaceEditorEventHandler EditApply;
		public event InPlaceEditorEventHandler EditCancel;

		public InPlaceEditor()
		{
			m_textBox = new InPlaceTextBox(this);
			m_textBox.Dock = DockStyle.Fill;
			Controls.Add(m_textBox);
			Visible = false;
		}

		/// <summary>
		/// True while the editor is being shown, when the focus moves without ending the edit.
		/// </summary>
		public bool IsShowMode { get; private set; }

		public override string Text
		{
			get { return m_textBox.Text; }
			set { m_textBox.Text = value; }
		}

		public void ShowEditor(Rectangle bounds)
		{
			IsShowMode = true;
			try
			{
				Bounds = bounds;
				Visible = true;
				BringToFront();
				m_textBox.Focus();
				m_textBox.SelectAll();
				m_editing = true;
			}
			finally
			{
				IsShowMode = false;
			}
		}

		public void EndEdit()
		{
			if (!m_editing)
				return;
			m_editing = false;
			Visible = false;
			if (EditApply != null)
				EditApply(this, new InPlaceEditorEventArgs(this));
		}

		public void CancelEdit()
		{
			if (!m_editing)
				return;
			m_editing = false;
			Visible = false;
			if (EditCancel != null)
				EditCancel(this, new InPlaceEditorEventArgs(this));
		}
	}
}
