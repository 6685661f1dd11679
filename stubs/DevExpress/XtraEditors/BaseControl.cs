// Stand-in for DevExpress: the base of the suite's controls: painting style, border and tool tips.
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
    public class BaseControl : Control, ISupportLookAndFeel, ISupportInitialize
    {
        string toolTip;
        ToolTipController toolTipController;

        public BaseControl()
        {
            LookAndFeel = new UserLookAndFeel(this);
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        public UserLookAndFeel LookAndFeel { get; }
        public bool IgnoreChildren => false;
        public virtual BorderStyles BorderStyle { get; set; } = BorderStyles.Default;
        public string ToolTip { get => toolTip; set { toolTip = value; ActiveToolTipController.SetToolTip(this, value); } }
        /// <summary>
        /// ToolTipTitle, ToolTipIconType and SuperTip are only stored here and never shown, unlike
        /// DevExpress, which shows them in the control's tool tip.
        /// </summary>
        public string ToolTipTitle { get; set; }
        public ToolTipIconType ToolTipIconType { get; set; }
        public SuperToolTip SuperTip { get; set; }
        public ToolTipController ToolTipController
        {
            get => toolTipController;
            set { toolTipController = value; value?.AddClientControl(this); if (toolTip != null) ActiveToolTipController.SetToolTip(this, toolTip); }
        }
        protected ToolTipController ActiveToolTipController => toolTipController ?? ToolTipController.DefaultController;
        public bool IsLoading { get; private set; }
        public bool ShowToolTips { get; set; } = true;
        public bool UseDisabledStatePainter { get; set; } = true;

        /// <summary>The painter custom editors replace; the controls here paint through WinForms.</summary>
        protected virtual Drawing.BaseControlPainter Painter => null;

        public virtual void BeginInit() { IsLoading = true; }
        public virtual void EndInit() { IsLoading = false; }
    }
}
