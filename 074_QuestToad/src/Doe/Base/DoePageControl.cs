using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;

namespace Quest.Toad.Doe.Base
{
	/// <summary>
	/// A page of an object editor: listed by its text and image, optionally titled at its top,
	/// with its own toolbar items; hidden pages are left out of the list.
	/// </summary>
	public class DoePageControl : Quest.Toad.Controls.BaseUserControl
	{
		private readonly Label titleLabel = new Label();
		private bool showLabel;

		public event EventHandler PageShown;

		public DoePageControl()
		{
			ShowPage = true;
			titleLabel.Dock = DockStyle.Top;
			titleLabel.Font = new Font(Font, FontStyle.Bold);
			titleLabel.Visible = false;
			Controls.Add(titleLabel);
		}

		/// <summary>The title docks before the controls the page is given, so it stays at the page's top.</summary>
		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			titleLabel.SendToBack();
		}

		/// <summary>False to leave the page out of the editor.</summary>
		public bool ShowPage { get; set; }

		/// <summary>The page's image in the shared image list.</summary>
		public int ImageIndex { get; set; }

		public string Description { get; set; }

		/// <summary>The toolbar items the editor shows while the page is active.</summary>
		public BarItem[] BarItems { get; set; }

		/// <summary>Shows the page's text as a title at its top.</summary>
		public bool ShowLabel
		{
			get { return showLabel; }
			set
			{
				showLabel = value;
				titleLabel.Visible = value;
			}
		}

		public override string Text
		{
			get { return base.Text; }
			set
			{
				base.Text = value;
				titleLabel.Text = value;
			}
		}

		/// <summary>What the editor's page list shows for the page (its items hold the pages).</summary>
		public override string ToString()
		{
			return Text;
		}

		/// <summary>The object editor the page is shown in.</summary>
		public BaseDoeForm DoeForm
		{
			get { return FindForm() as BaseDoeForm; }
		}

		/// <summary>Focuses the first control of the page in tab order.</summary>
		public void FocusFirstTabIndex()
		{
			SelectNextControl(null, true, true, true, false);
		}

		public virtual void OnPageShown(object sender, EventArgs e)
		{
			EventHandler handler = PageShown;
			if (handler != null)
				handler(sender, e);
		}
	}
}
