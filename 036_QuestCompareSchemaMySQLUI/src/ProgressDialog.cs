using System;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using Quest.Compare.General.Sys;
using Quest.Compare.General.SysInterfaces;
using Quest.Compare.General.SysInterfaces.Progress;
using Quest.Compare.General.UI.Progress;
using Quest.Compare.General.UI;
using Quest.Compare.General.Sys.ThreadUtils;

namespace Quest.Compare.Schema.MySQL.UI
{
    /// <summary>
    /// This class provides progress and status
    /// </summary>
    public class ProgressDialog : CommandProgress, IProgressStatus, ICommandProgress, ISynchronizedObj
    {
        #region Members
        /// <summary>
        /// Owner for the modal progress form.
        /// </summary>
        private Control m_parent;
        /// <summary>
        /// Instance dialog
        /// </summary>
        private FormProgressEx m_FProgressDialog;
        #endregion

        #region Constructor
        /// <summary>
        /// ctor with parent
        /// </summary>
        public ProgressDialog(Control parent)
		{
            m_parent = parent;
		}
        #endregion

        #region ICommandProgress
        /// <summary>
        /// set message
        /// </summary>
        /// <param name="sMessage">new message</param>
        public override void SetMessage(string sMessage)
        {
            base.SetMessage(sMessage);
            // Every ICommandProgress setter updates the base state first, then the form, so the
            // base keeps its values even when the form cannot show them.
            FProgressDialog.SetText(sMessage);
        }

        /// <summary>
        /// set description
        /// </summary>
        /// <param name="sDescription">new description</param>
        public override void SetDescription(string sDescription)
        {
            // The description is kept only in the base state; the form does not show it.
            base.SetDescription(sDescription);
        }

        /// <summary>
        /// set caption
        /// </summary>
        /// <param name="sCaption">new caption</param>
        public override void SetCaption(string sCaption)
        {
            base.SetCaption(sCaption);
            // Each call needs Init to have run first: FProgressDialog is null before that and the
            // call throws.
            FProgressDialog.SetMainText(sCaption);
        }

        /// <summary>
        /// set index interval
        /// </summary>
        /// <param name="intervalIndex">interval with current index</param>
        public override void SetIndexInterval(Interval intervalIndex)
        {
            base.SetIndexInterval(intervalIndex);
            // Position is set after the range, so a current index inside the new range is not
            // clipped by the old one.
            FProgressDialog.SetRange(intervalIndex.Begin,intervalIndex.End);
            FProgressDialog.Position = intervalIndex.Current;
        }
        /// <summary>
        /// set index interval
        /// </summary>
        /// <param name="nBeginIndex">begin interval</param>
        /// <param name="nEndIndex">end interval</param>
        public override void SetIndexInterval(int nBeginIndex, int nEndIndex)
        {
            base.SetIndexInterval(nBeginIndex, nEndIndex);
            FProgressDialog.SetRange(nBeginIndex, nEndIndex);
        }
        /// <summary>
        /// set Index
        /// </summary>
        /// <param name="nIndex">new index</param>
        public override void SetCurrentIndex(int nIndex)
        {
            base.SetCurrentIndex(nIndex);
            FProgressDialog.Position = nIndex;
        }
        /// <summary>
        /// set index step
        /// </summary>
        /// <param name="nStep">new step</param>
        public override void SetCurrentStep(int nStep)
        {
            base.SetCurrentStep(nStep);
            // The step number is passed on as the icon id, so steps map one to one to icons.
            FProgressDialog.SetIconId(nStep);
        }
        #endregion

        #region Events

        /// <summary>
        /// The synchronized accessors lock the instance, so threads can add and remove handlers at
        /// the same time without losing one.
        /// </summary>
        private event EventHandlerAdv m_Abort;
        /// <summary>
        /// event Abort
        /// </summary>
        public event EventHandlerAdv Abort
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add{m_Abort = (EventHandlerAdv) Delegate.Combine(m_Abort, value);}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove{m_Abort = (EventHandlerAdv) Delegate.Remove(m_Abort, value);}
		}
        #endregion

        #region IProgressStatus Members
        /// <summary>
        /// get/set AbortEnable
        /// </summary>
        public bool AbortEnable
        {
            get
            {
                // Reports whether the cancel button is enabled; the setter does nothing, so
                // callers cannot change it here.
                return FProgressDialog.ProgressControl.btn_cancel.Enabled;
            }
            set
            {
            }
        }
        /// <summary>
        /// init object
        /// </summary>
        public void Init()
        {
            // The form is made on the calling thread and then shown modally on a fire and forget
            // thread, so Init returns at once while the dialog runs.
            FProgressDialog = new FormProgressEx();
            ThreadUtil.FireAndForget(new MethodInvoker(ShowDialog));
        }
        void ShowDialog()
        {
            FProgressDialog.ShowDialog(m_parent);
        }
        /// <summary>
        /// deinit object
        /// </summary>
        public void Deinit()
        {
            // End is the only way to close the dialog from here; until Init runs the form is null
            // and this throws.
            FProgressDialog.End();
        }
        /// <summary>
        /// repaint progress control
        /// </summary>
        public void RepaintProgress()
        {
            m_FProgressDialog.Refresh();
        }
        /// <summary>
        /// get/set progress image helper
        /// </summary>
        public IProgressHelper ProgressImageHelper
        {
            get
            {
                // No image helper is supported: it always returns null and the setter ignores its
                // value.
                return null;
            }
            set
            {
            }
        }
        #endregion

        /// <summary>
        /// get/set FProgressDialog
        /// </summary>
        public FormProgressEx FProgressDialog
        {
            get { return m_FProgressDialog; }
            set
            {
                if (m_FProgressDialog != value)
                {
                    m_FProgressDialog = value;
                }
            }
        }

        /// <summary>
        /// convert index to percents
        /// </summary>
        private int IndexToPercents(int nIndex)
        {
            // Maps 0..int.MaxValue onto 0..100 with rounding: int.MaxValue / 2 gives 50,
            // int.MaxValue gives 100.
            return (int)(nIndex / (double)int.MaxValue * 100.0 + 0.5);
        }

        /// <summary>
        /// convert percents to index
        /// </summary>
        private int PercentsToIndex(int nPercents)
        {
            // Inverse of IndexToPercents: 50 gives about 1073741824, 100 gives int.MaxValue.
            return (int)(int.MaxValue / 100.0 * nPercents + 0.5);
        }
    }
}
