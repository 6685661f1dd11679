using System;
using Quest.Toad.Gui;

namespace Quest.Toad.Processing.Callbacks
{
    /// <summary>
    /// Implements TaskController that shows progress in DocumentForm
    /// </summary>
    public sealed class DocumentFormTaskController : TaskController
    {
        private readonly DocumentForm m_form;
        /// <summary>
        /// Creates an instance of DocumentFormTaskController
        /// </summary>
        /// <param name="form">
        /// DocumentForm to which bind task controller
        /// </param>
        public DocumentFormTaskController(DocumentForm form)
        {
            if (object.ReferenceEquals(form, null))
                throw new ArgumentNullException("form");

            this.m_form = form;
        }
        //-----------------------------------------------------
        /// <summary>
        /// Overriden. Shows progress bar in DocumentForm.
        /// </summary>
        public override IProcessControlCallBack BeginTask(TaskConfig config)
        {
            // Shown before the base call, so the tab shows the bar even when the base throws
            // because a task is already running.
            m_form.TabProgressVisible = true;

            return base.BeginTask(config);
        }
        //-----------------------------------------------------
        /// <summary>
        /// Overriden. Hides progress bar in DocumentForm
        /// </summary>
        public override void EndTask()
        {
            // Hidden unconditionally, even when no task was running and the base call does
            // nothing.
            m_form.TabProgressVisible = false;

            base.EndTask();
        }
        //-----------------------------------------------------
        /// <summary>
        /// Overriden. Sets DocumentForm percentage
        /// </summary>
        protected override void SetCurrentPercent(int percent)
        {
            // Base BeginTask calls this with 0, so the tab starts empty. The form is updated
            // before the stored value.
            m_form.TabProgressPercent = percent;

            base.SetCurrentPercent(percent);
        }
    }
}
