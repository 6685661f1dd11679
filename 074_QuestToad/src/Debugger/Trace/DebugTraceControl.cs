/*
 * Tool window that lists the available debug traces and offers two actions on the selected one.
 * Both buttons act only when a trace is selected. Deleting removes the trace and then rebuilds the
 * list, which the constructor also does once at the start.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Quest.Toad.Gui;
using Quest.Toad.Util;

namespace Quest.Toad.Debugger.Trace
{
	/// <summary>
	/// Tool window listing the recorded debug traces (object and time), from which one can show a
	/// trace's coverage report or delete it.
	/// </summary>
	public class DebugTraceControl : ToolWinControl
	{
		private readonly ListBoxControl traceList = new ListBoxControl();
		private readonly FlowLayoutPanel buttons = new FlowLayoutPanel();

		public DebugTraceControl()
		{
			Caption = Global.GetString(typeof(DebugTraceControl), "Debug Traces");
			traceList.Dock = DockStyle.Fill;
			// The items are the trace objects themselves, and the list shows their Location
			// property.
			traceList.DisplayMember = "Location";
			buttons.Dock = DockStyle.Top;
			buttons.Height = 30;
			// The report is produced against the application's current connection, not against one
			// stored with the trace.
			AddButton(Global.GetString(typeof(DebugTraceControl), "Coverage Report"), delegate
			{
				DebugTrace trace = traceList.SelectedItem as DebugTrace;
				if (trace != null)
				{
					trace.ShowCoverageReport(Global.CurrentConnection);
				}
			});
			AddButton(Global.GetString(typeof(DebugTraceControl), "Delete"), delegate
			{
				DebugTrace trace = traceList.SelectedItem as DebugTrace;
				if (trace != null)
				{
					DebugTrace.RemoveTrace(trace);
					DoRefresh();
				}
			});
			Controls.Add(traceList);
			Controls.Add(buttons);
			DoRefresh();
		}

		private void AddButton(string text, EventHandler click)
		{
			SimpleButton button = new SimpleButton();
			button.Text = text;
			button.AutoSize = true;
			button.Click += click;
			buttons.Controls.Add(button);
		}

		/// <summary>Lists the traces again.</summary>
		public void DoRefresh()
		{
			traceList.Items.Clear();
			// The list is rebuilt from scratch each time, so any selection is lost.
			foreach (DebugTrace trace in DebugTrace.AvailableTraces)
			{
				traceList.Items.Add(trace);
			}
		}
	}
}
