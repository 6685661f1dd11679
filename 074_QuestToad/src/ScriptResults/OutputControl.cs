using System;
using System.Windows.Forms;
using Quest.Toad.Gui;
using Quest.Toad.Notification;
using Quest.Toad.Util;

namespace Quest.Toad.ScriptResults
{
	/// <summary>
	/// The output tool window: lists the messages sent through NotificationManager.SendOutput
	/// (time, category, text), all of them or those of one category. Double-clicking a message
	/// that carries a link runs its link handler.
	/// </summary>
	public class OutputControl : ToolWinControl
	{
		private readonly ListView messages = new ListView();
		private string outputCategory;

		public OutputControl()
		{
			Caption = Global.GetString(typeof(OutputControl), "Output");
			messages.Dock = DockStyle.Fill;
			messages.View = View.Details;
			messages.FullRowSelect = true;
			messages.HideSelection = false;
			messages.Columns.Add(Global.GetString(typeof(OutputControl), "Time"), 70);
			messages.Columns.Add(Global.GetString(typeof(OutputControl), "Category"), 120);
			messages.Columns.Add(Global.GetString(typeof(OutputControl), "Message"), 600);
			messages.DoubleClick += new EventHandler(messages_DoubleClick);
			Controls.Add(messages);
			if (!Global.InDesignMode)
			{
				NotificationManager.OutputEvent += new OutputHandler(OutputNotification);
			}
		}

		/// <summary>When true, the newest message is scrolled into view as it arrives.</summary>
		public bool ScrollAfterEachRow { get; set; }

		/// <summary>Shows only the messages of the category with this caption (all for null).</summary>
		public void SetOutputCategory(string category)
		{
			outputCategory = category;
		}

		public void Clear()
		{
			messages.Items.Clear();
		}

		private void OutputNotification(object sender, OutputEventArgs args)
		{
			if (IsDisposed)
				return;
			if (InvokeRequired)
			{
				if (IsHandleCreated)
					BeginInvoke(new OutputHandler(OutputNotification), sender, args);
				return;
			}
			string category = args.Category != null ? args.Category.Caption : string.Empty;
			if (outputCategory != null && outputCategory != category)
				return;
			ListViewItem item = new ListViewItem(new string[] { DateTime.Now.ToLongTimeString(), category, args.Text ?? string.Empty });
			item.Tag = args;
			messages.Items.Add(item);
			if (ScrollAfterEachRow)
				item.EnsureVisible();
		}

		private void messages_DoubleClick(object sender, EventArgs e)
		{
			if (messages.SelectedItems.Count == 0)
				return;
			OutputEventArgs args = (OutputEventArgs)messages.SelectedItems[0].Tag;
			if (args.LinkHandler != null)
				args.LinkHandler(this, new OutputLinkArgs(args.Text, args.LinkLocation, args.Tag));
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && !Global.InDesignMode)
			{
				NotificationManager.OutputEvent -= new OutputHandler(OutputNotification);
			}
			base.Dispose(disposing);
		}
	}
}
