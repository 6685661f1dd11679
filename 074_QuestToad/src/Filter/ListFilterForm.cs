using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraTab;
using Quest.Toad.Gui;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.Filter
{
	/// <summary>
	/// Base of the dialogs that edit the filter of an object list (DefaultFilterForm,
	/// SqlFilterForm): the form puts its editing tabs above the OK and Cancel buttons, a Preview
	/// tab lists the objects that pass the filter being edited, and OK keeps the filter only when
	/// the list can be read with it.
	/// </summary>
	public abstract class ListFilterForm : BaseModalForm, IFilterEditor
	{
		private readonly Panel buttons = new Panel();
		private readonly ListBox previewList = new ListBox();
		private XtraTabPage previewPage;
		private ITrl trl;

		protected ListFilterForm()
		{
			ClientSize = new Size(420, 400);
			FormBorderStyle = FormBorderStyle.Sizable;
			buttons.Dock = DockStyle.Bottom;
			buttons.Size = new Size(ClientSize.Width, 40);
			Button ok = new Button();
			ok.Text = Global.GetString(typeof(ListFilterForm), "OK");
			ok.SetBounds(252, 8, 75, 25);
			ok.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			ok.Click += ok_Click;
			Button cancel = new Button();
			cancel.Text = Global.GetString(typeof(ListFilterForm), "Cancel");
			cancel.DialogResult = DialogResult.Cancel;
			cancel.SetBounds(333, 8, 75, 25);
			cancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			buttons.Controls.AddRange(new Control[] { ok, cancel });
			Controls.Add(buttons);
			AcceptButton = ok;
			CancelButton = cancel;
			previewList.Dock = DockStyle.Fill;
			previewList.IntegralHeight = false;
		}

		/// <summary>Starts the editing from this filter (the form edits a copy).</summary>
		public abstract void SetFilterInfo(FilterInfo info);

		/// <summary>The filter as edited.</summary>
		public abstract FilterInfo GetFilterInfo();

		public FilterEditorType EditorType
		{
			get { return FilterEditorType.Default; }
		}

		/// <summary>The filter the user set for the list, starting from defaultValues; null if cancelled.</summary>
		public FilterInfo DisplayDialog(ITrl trl, FilterInfo defaultValues)
		{
			this.trl = trl;
			Text = Global.GetString(typeof(ListFilterForm), "Filter {0}", trl.Name);
			SetFilterInfo(defaultValues);
			return ShowDialog(Global.MainForm) == DialogResult.OK ? GetFilterInfo() : null;
		}

		/// <summary>Adds the Preview tab: the names of the list's objects that pass the filter.</summary>
		protected void AddPreviewTab(XtraTabControl tabs)
		{
			previewPage = tabs.TabPages.Add(Global.GetString(typeof(ListFilterForm), "Preview"));
			previewPage.Controls.Add(previewList);
			tabs.SelectedPageChanged += tabs_SelectedPageChanged;
		}

		/// <summary>
		/// Reads the list once with the custom condition, so that a condition the server refuses
		/// throws here, before it is kept.
		/// </summary>
		protected void CheckCustomSql(string sql)
		{
			ITrlFilter filter = trl as ITrlFilter;
			if (filter == null)
				return;
			SqlFilterInfo check = new SqlFilterInfo();
			check.UseCustomSql = true;
			check.CustomSql = sql;
			filter.GetFilteredTrlCount(check);
		}

		private void tabs_SelectedPageChanged(object sender, TabPageChangedEventArgs e)
		{
			if (e.Page != previewPage)
				return;
			previewList.Items.Clear();
			ITrlFilter filter = trl as ITrlFilter;
			if (filter == null)
				return;
			try
			{
				foreach (ITrl item in filter.GetFilteredTrls(GetFilterInfo()))
					previewList.Items.Add(item.Name);
			}
			catch (Exception ex)
			{
				previewList.Items.Add(ex.Message);
			}
		}

		private void ok_Click(object sender, EventArgs e)
		{
			try
			{
				GetFilterInfo();
			}
			catch (Exception ex)
			{
				Global.DisplayMessage(Text, "{0}", ex.Message);
				return;
			}
			DialogResult = DialogResult.OK;
		}
	}
}
