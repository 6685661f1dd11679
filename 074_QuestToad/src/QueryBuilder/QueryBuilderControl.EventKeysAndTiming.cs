/*
 * Adds several pieces to the query builder control: keys for its stored event handlers, the
 * default difference colours, the running-time display for query execution, and two menu handlers.
 * StartExecutionTiming and StopExecutionTiming bracket an execution, and each timer tick turns the
 * recorded start time into a status message.
 */
using System;
using System.Drawing;
using DevExpress.XtraBars;
using Quest.Toad.Util;
using Quest.Toad.VirtualViews;

namespace Quest.Toad.QueryBuilder
{
    public sealed partial class QueryBuilderControl
    {
        // Keys of the handlers in the component's Events list.
        private static readonly object unionAddedEvent = new object();
        private static readonly object unionUpdatedEvent = new object();
        private static readonly object unionRemovedEvent = new object();
        private static readonly object unionChangedEvent = new object();
        private static readonly object subQueryAddedEvent = new object();
        private static readonly object subQueryUpdatedEvent = new object();
        private static readonly object subQueryRemovedEvent = new object();
        private static readonly object subQueryChangedEvent = new object();
        private static readonly object connectionChangingEvent = new object();
        private static readonly object connectionChangedEvent = new object();

        // Colours of the difference highlighting until the user picks others.
        private static readonly Color DefaultInsColor = Color.PaleGreen;
        private static readonly Color DefaultDelColor = Color.LightSalmon;
        private static readonly Color DefaultModColor = Color.PaleTurquoise;
        private static readonly Color DefaultCharDiffColor = Color.Yellow;

        private void StartExecutionTiming()
        {
            // Recorded before the timer starts, so every tick measures from the start of this run.
            startedExecution = DateTime.Now;
            execution_timer.Start();
        }

        private void StopExecutionTiming()
        {
            // Only stops the ticks; the last elapsed-time caption stays on the status bar.
            execution_timer.Stop();
        }

        /// <summary>
        /// Shows how long the running query has taken so far.
        /// </summary>
        private void execution_timer_Tick(object sender, EventArgs e)
        {
            TimeSpan elapsed = DateTime.Now - startedExecution;
            // hh shows only the hours part, so whole days are dropped: 90 seconds shows 00:01:30,
            // and 25 hours shows 01:00:00.
            bsiMessage.Caption = Global.GetString(typeof(QueryBuilderControl), "Executing... {0}", elapsed.ToString(@"hh\:mm\:ss"));
        }

        private void mnDeleteFromOutput_Click(object sender, EventArgs e)
        {
            Quest.Toad.ModelerDrawing.DrawingControls.ColumnObject columnObject = GetActiveColumnObject();
            // Does nothing when no column object is active.
            if (columnObject != null)
            {
                RemoveColumnFromCriteriaGrid(columnObject);
            }
        }

        /// <summary>
        /// Saves the query's SQL as a Toad View.
        /// </summary>
        private void bbiAddVirtualView_ItemClick(object sender, ItemClickEventArgs e)
        {
            // No form is shown for empty text; the form is disposed after it closes.
            if (!string.IsNullOrEmpty(EditorText))
            {
                using (VirtualViewsConfirmationForm form = new VirtualViewsConfirmationForm(EditorText, SelectedDatabase, Connection.Name, Connection))
                {
                    form.ShowDialog();
                }
            }
        }
    }
}
